/*
 * Maps each ready item type to its lobby icon sprite name and to its localized description. The
 * two switches list the same cases and must be kept in step when a type is added.
 */

namespace BlackSurvival.Model
{
	public static class ReadyItemTypeExtension
	{
		public static string GetSpriteName (this ReadyItemType readyItemType)
		{
			switch (readyItemType)
			{
			// NONE still returns a generic item icon, so only unlisted values yield an empty name.
			case ReadyItemType.NONE: 						return "Lobby_StartOpt_Icon_item";
			case ReadyItemType.OFFENSIVE_SUPPLY_BOX: 		return "Lobby_Shop_StartOpt_Icon__Abox";
			case ReadyItemType.DEFFENSIVE_SUPPLY_BOX: 		return "Lobby_Shop_StartOpt_Icon__Dbox";
			case ReadyItemType.ICE_BOX: 					return "Lobby_Shop_StartOpt_Icon__Ibox";
			case ReadyItemType.LIGHT_LUNCH_BOX: 			return "Lobby_Shop_StartOpt_Icon__Lunch";
			case ReadyItemType.INVENTORY_EXTENDER: 			return "Lobby_Shop_StartOpt_Icon_bag";
			default: 										return string.Empty;
			}
		}

		public static string GetDesc (this ReadyItemType readyItemType)
		{
			switch (readyItemType)
			{
			// NONE reads the ready title from the Lobby_RUI/Dual table, while every real item
			// reads its description from the Lobby_LUI/Shop table.
			case ReadyItemType.NONE: 						return LocalizationControl.GetTextData(eTextPath_01.Lobby_RUI, eTextPath_02.Dual, "Ready_Title");
			case ReadyItemType.OFFENSIVE_SUPPLY_BOX: 		return LocalizationControl.GetTextData(eTextPath_01.Lobby_LUI, eTextPath_02.Shop, "Asupplybox_Desc");
			case ReadyItemType.DEFFENSIVE_SUPPLY_BOX: 		return LocalizationControl.GetTextData(eTextPath_01.Lobby_LUI, eTextPath_02.Shop, "Dsupplybox_Desc");
			case ReadyItemType.ICE_BOX: 					return LocalizationControl.GetTextData(eTextPath_01.Lobby_LUI, eTextPath_02.Shop, "Icebox_Desc");
			case ReadyItemType.LIGHT_LUNCH_BOX: 			return LocalizationControl.GetTextData(eTextPath_01.Lobby_LUI, eTextPath_02.Shop, "Lightlunch_Desc");
			case ReadyItemType.INVENTORY_EXTENDER: 			return LocalizationControl.GetTextData(eTextPath_01.Lobby_LUI, eTextPath_02.Shop, "Backpack_Desc");
			// Unlisted types fall through to an empty description rather than a missing-key
			// lookup.
			default: 										return string.Empty;
			}
		}
	}
}
