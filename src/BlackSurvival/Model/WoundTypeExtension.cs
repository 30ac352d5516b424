/*
 * Derives a wound's icon sprite, localized name and description from one numeric index per body
 * part, while the part label is looked up by the enum's own name.
 */

namespace BlackSurvival.Model
{
	public static class WoundTypeExtension
	{
		/// <summary>
		/// Not an extension method, so it is called as WoundTypeExtension.GetIndex; unlisted wounds
		/// give 0.
		/// </summary>
		public static int GetIndex(WoundType woundType)
		{
			switch (woundType)
			{
			case WoundType.HEAD:	return 300030;
			case WoundType.CHEST:	return 300040;
			case WoundType.ARM:		return 300050;
			case WoundType.LEG:		return 300060;
			default:				return 0;
			}
		}

		public static string GetIconSprite(this WoundType woundType)
		{
			// For example HEAD gives "S300030"; the same index, as a string, is the key for
			// GetName and GetDesc.
			return string.Format("S{0}", GetIndex(woundType));
		}

		public static string GetPartName(this WoundType woundType)
		{
			return LocalizationControl.GetTextData(
				eTextPath_01.Game_LUI, 
				eTextPath_02.Status_Window, 
				woundType.ToString());
		}

		public static string GetName(this WoundType woundType)
		{
			return LocalizationControl.GetTextData(
				eTextPath_01.Concept, 
				eTextPath_02.Status_Name, 
				GetIndex(woundType).ToString());
		}

		public static string GetDesc(this WoundType woundType)
		{
			return LocalizationControl.GetTextData(
				eTextPath_01.Concept, 
				eTextPath_02.Status_Desc, 
				GetIndex(woundType).ToString());
		}
	}
}
