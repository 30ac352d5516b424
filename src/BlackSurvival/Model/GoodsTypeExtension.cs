/*
 * Maps a goods type to a localized name, two icon sprite names and a mail description. Each switch
 * covers a different set of types. A type a switch omits yields an empty string, except in the
 * mail description, which falls back to the reward text.
 */
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public static class GoodsTypeExtension
    {
        public static string GetName(this GoodsType goodsType)
        {
            switch (goodsType)
            {
                case GoodsType.BEARPOINT: return LocalizationDB.Dynamic("베어포인트");
                case GoodsType.GEM: return LocalizationDB.Dynamic("보석");
                case GoodsType.GOLD: return LocalizationDB.Dynamic("금화");
                case GoodsType.ICE_BOX: return LocalizationDB.Dynamic("아이스박스");
                case GoodsType.INVENTORY_EXTENDER: return LocalizationDB.Dynamic("인벤토리 확장");
                case GoodsType.DEFFENSIVE_SUPPLY_BOX: return LocalizationDB.Dynamic("D형 보급상자");
                case GoodsType.LIGHT_SUPPLY_BOX: return LocalizationDB.Dynamic("가벼운 도시락");
                case GoodsType.OFFENSIVE_SUPPLY_BOX: return LocalizationDB.Dynamic("A형 보급상자");
                case GoodsType.CHARACTER: return LocalizationDB.Dynamic("캐릭터");
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Used for mail icons: gold and gem use different sprites from GetSpriteName, and PRODUCT
        /// shows a gift box.
        /// </summary>
        public static string GetMailSpriteName(this GoodsType goodsType)
        {
            switch (goodsType)
            {
                case GoodsType.BEARPOINT: return "Common_Icon_BearPoint";
                case GoodsType.GOLD: return "Common_Mail_Icon_Gold";
                case GoodsType.GEM: return "Common_Gem";
                case GoodsType.PRODUCT: return "Lobby_Mail_Icon_Giftbox";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// ICE_BOX and INVENTORY_EXTENDER use shop item sprites; the supply boxes and CHARACTER
        /// have a name but no sprite here.
        /// </summary>
        public static string GetSpriteName(this GoodsType goodsType)
        {
            switch (goodsType)
            {
                case GoodsType.BEARPOINT: return "Common_Icon_BearPoint";
                case GoodsType.ICE_BOX: return "Lobby_Shop_Item_SBGM003";
                case GoodsType.INVENTORY_EXTENDER: return "Lobby_Shop_Item_IEGD001";
                case GoodsType.GOLD: return "Common_Icon_Gold";
                case GoodsType.GEM: return "Common_Icon_Gem";
                case GoodsType.PRODUCT: return "Lobby_Mail_Icon_Giftbox";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// NONE marks a mail with no goods and gets the notice label. Currency types read mail text
        /// by key from LocalizationControl, while the other labels come from LocalizationDB.
        /// </summary>
        public static string GetMailTypeDesc(this GoodsType goodsType, string productId = null)
        {
            switch (goodsType)
            {
                case GoodsType.NONE: return LocalizationDB.Dynamic("메일공지");
                case GoodsType.BEARPOINT: return LocalizationControl.GetTextData(eTextPath_01.Lobby_LUI, eTextPath_02.Mail, "Get_BP");
                case GoodsType.GOLD: return LocalizationControl.GetTextData(eTextPath_01.Lobby_LUI, eTextPath_02.Mail, "Get_Gold");
                case GoodsType.GEM: return LocalizationControl.GetTextData(eTextPath_01.Lobby_LUI, eTextPath_02.Mail, "Get_Jewel");
                case GoodsType.PRODUCT: return LocalizationDB.Dynamic("선물상자");
                // Every other type, including the supply boxes and CHARACTER, is described with
                // the generic reward text.
                default: return LocalizationControl.GetTextData(eTextPath_01.Lobby_LUI, eTextPath_02.Mail, "Reward");
            }

        }
    }
}
