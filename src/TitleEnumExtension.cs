/// <summary>
/// Turns title enums into lobby sprite names: a title type picks a numbered icon, a title level
/// picks the name background and a title grade picks the frame. Several pairs of title types share
/// one icon number, such as LANCER and SPEAR_OF_NEZHA. The three methods are independent, so a
/// caller combines their results to draw one title.
/// </summary>
public static class TitleEnumExtension
{
	public static string GetTitleSpriteName(this TitleType titleType)
	{
		string rackSpriteName = string.Empty;

		switch (titleType)
		{
		case TitleType.HACKING_MASTER :
			rackSpriteName = "15";
			break;
		case TitleType.SPEAR_OF_NEZHA :
		case TitleType.LANCER :
			rackSpriteName = "03";
			break;
		case TitleType.FREE_BULLET_OF_FOREST_KEEPER :
		case TitleType.COWBOY :
			rackSpriteName = "06";
			break;
		case TitleType.FIST_OF_HERCULES :
		case TitleType.BOXER :
			rackSpriteName = "04";
			break;
		case TitleType.CLUB_OF_DAGDA :
		case TitleType.PALADIN :
			rackSpriteName = "05";
			break;
		case TitleType.SWORD_MASTER :
		case TitleType.KNIGHT :
			rackSpriteName = "02";
			break;
		case TitleType.BOW_OF_RAMA :
		case TitleType.BOWMAN :
			rackSpriteName = "07";
			break;
		case TitleType.SHURIKEN_OF_HANZO :
		case TitleType.LOBBER :
			rackSpriteName = "08";
			break;
		case TitleType.EXPLORER :
			rackSpriteName = "09";
			break;
		case TitleType.LICENCE_TO_KILL :
			rackSpriteName = "14";
			break;
		case TitleType.MULTIPLE_PERSONALITY :
			rackSpriteName = "12";
			break;
		case TitleType.WINNER :
			rackSpriteName = "13";
			break;
		case TitleType.FIRST_BLOOD :
			rackSpriteName = "10";
			break;
		case TitleType.VETERAN :
			rackSpriteName = "11";
			break;

		default :
			break;
		}

		// The number is appended to a fixed prefix, e.g. KNIGHT gives "Lobby_UserTitle_Icon_02";
		// an unlisted type leaves the suffix blank, so only the prefix is returned.
		string resultKey = string.Format("Lobby_UserTitle_Icon_{0}", rackSpriteName);
		return resultKey;
	}

	public static string GetTitleNameBgSpriteName(this TitleLevel titleLevel)
	{
		switch (titleLevel)
		{
		// NONE and unlisted levels have no background and return an empty name.
		case TitleLevel.NONE: return string.Empty;
		case TitleLevel.BRONZE: return "Lobby_UserTitleName_Bronze";
		case TitleLevel.SILVER: return "Lobby_UserTitleName_Silver";
		case TitleLevel.GOLD: return "Lobby_UserTitleName_Gold";
		default : return string.Empty;
		}
	}

	public static string GetTitleGradeBgSpriteName(this TitleGrade titleGrade)
	{
		switch (titleGrade)
		{
		case TitleGrade.NONE: return string.Empty;
		case TitleGrade.ONE: return "Lobby_UserTitle_Frame01";
		case TitleGrade.TWO: return "Lobby_UserTitle_Frame02";
		case TitleGrade.THREE: return "Lobby_UserTitle_Frame03";
		case TitleGrade.FOUR: return "Lobby_UserTitle_Frame04";
		// FOUR and FIVE both return the Frame04 sprite.
		case TitleGrade.FIVE: return "Lobby_UserTitle_Frame04";
		default : return string.Empty;
		}
	}
}
