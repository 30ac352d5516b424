/*
 * Gives each character skin a fixed integer code that client and server share. Codes come in
 * blocks of a hundred per character: the digits above the last two pick the character, and the
 * last two pick the skin. In every block that has one, 01 is the DEFAULT look.
 */
namespace BlackSurvival.Model
{
    
    public enum CharacterSkinType
    {
        NONE = 0,
        
        /// <summary>
        /// Example: JACKIE_CHILD = 102 is block 1, skin 02, and SHOU_CHEF = 902 is block 9, skin
        /// 02, so the character block of a code is code / 100.
        /// </summary>
        JACKIE_DEFAULT = 101,
        JACKIE_CHILD = 102,
        
        FIORA_DEFAULT = 201,
        FIORA_SCHOOL_TRANSFER = 202,
        FIORA_FENCER = 203,
        
        ZAHIR_DEFAULT = 301,
        ZAHIR_IMMORAL = 302,
        ZAHIR_ASSASSIN = 303,
        
        HYUNWOO_DEFAULT = 401,
        HYUNWOO_BACK_STREET = 402,
        HYUNWOO_GOOD_BOY = 403,
        
        WILLIAM_DEFAULT = 501,
        WILLIAM_BASEBALL = 502,
        WILLIAM_FESTIVAL = 503,
        
        ROSALIO_DEFAULT = 601,
        ROSALIO_MASCOT = 602,
        
        JENNY_DEFAULT = 701,
        JENNY_ACTOR = 702,
        JENNY_SANTA = 703,
        
        JP_DEFAULT = 801,
        JP_CHILD = 802,
        JP_GAMBLER = 803,
        
        SHOU_DEFAULT = 901,
        SHOU_CHEF = 902,
        
        NADINE_DEFAULT = 1001,
        NADINE_HABANERO = 1002,
        NADINE_CHUGA = 1003,
        
        AYA_DEFAULT = 1101,
        AYA_UNDERCOVER = 1102,
        AYA_POLICE = 1103,
        AYA_TREE = 1104,
        
        HYEJIN_DEFAULT = 1201,
        HYEJIN_SAINT = 1202,
        HYEJIN_SCHOOL_TRANSFER = 1203,
        
        ALEX_DEFAULT = 1301,
        ALEX_UNDERCOVER = 1302,
        
        CATHY_DEFAULT = 1401,
        CATHY_ARMY_DOCTOR = 1402,
        CATHY_OFFICE_LOOK = 1403,
        
        BARBARA_DEFAULT = 1501,
        BARBARA_OUTLAW_SURGEON = 1502,
        
        ISOL_DEFAULT = 1601,
        ISOL_ALTAR_SERVER = 1602,
        ISOL_RESISTANCE = 1603,
        
        LEON_DEFAULT = 1701,
        LEON_OFFICER = 1702,
        LEON_ROOM = 1703,
        
        MAGNUS_DEFAULT = 1801,
        MAGNUS_PRISONER = 1802,
        MAGNUS_MAFIA = 1803,
        
        /// <summary>
        /// Block 22 holds only this skin. Code 2201 has no name in this enum, so casting it gives
        /// an unnamed value.
        /// </summary>
        HEART_IDOL = 2202,
    }
}
