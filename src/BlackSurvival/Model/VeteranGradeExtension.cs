/*
 * Maps a veteran grade to its localized name from the Game_RUI Veteran table and to its mastery
 * status icon. Both switches cover the same five grades and return an empty string for anything
 * else.
 */

namespace BlackSurvival.Model
{
	public static class VeteranGradeExtension
	{
		public static string GetName(this VeteranGrade veteranGrade)
		{
			switch (veteranGrade)
			{
			case VeteranGrade.NEWBIE: 		return LocalizationControl.GetTextData(eTextPath_01.Game_RUI, eTextPath_02.Veteran, "Name_Newbie");
			case VeteranGrade.APPRENTICE: 	return LocalizationControl.GetTextData(eTextPath_01.Game_RUI, eTextPath_02.Veteran, "Name_Apprentice");
			case VeteranGrade.VETERAN: 		return LocalizationControl.GetTextData(eTextPath_01.Game_RUI, eTextPath_02.Veteran, "Name_Veteran");
			case VeteranGrade.CHAMPION: 	return LocalizationControl.GetTextData(eTextPath_01.Game_RUI, eTextPath_02.Veteran, "Name_Champion");
			case VeteranGrade.MASTER: 		return LocalizationControl.GetTextData(eTextPath_01.Game_RUI, eTextPath_02.Veteran, "Name_Master");
			default: return string.Empty;
			}
		}

		public static string GetIcon(this VeteranGrade grade)
		{
			switch (grade)
			{
			// Icon numbers run 00 to 04 in grade order from NEWBIE to MASTER, so a new grade needs
			// a new sprite suffix here and a matching name key above.
			case VeteranGrade.NEWBIE: 		return "Ingame_Status_Mastery_00";
			case VeteranGrade.APPRENTICE: 	return "Ingame_Status_Mastery_01";
			case VeteranGrade.VETERAN: 		return "Ingame_Status_Mastery_02";
			case VeteranGrade.CHAMPION: 	return "Ingame_Status_Mastery_03";
			case VeteranGrade.MASTER: 		return "Ingame_Status_Mastery_04";
			default: return string.Empty;
			}
		}
	}
}
