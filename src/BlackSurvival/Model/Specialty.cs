/*
 * Lists the base specialties without levels, valued 1 to 57 with one gap, plus a separate run from
 * 6001 to 6005. CharacterSpecialty's levelled codes are built around these values, with group base
 * 100 + 10 × value from PUNISHMENT on, so renumbering entries 3 to 26 breaks that match.
 */
namespace BlackSurvival.Model
{
    
    public enum Specialty
    {
        NONE = 0,
        BLOOD_CARNIVAL = 1,
        WEAPON_ENHANCE = 2,
        PUNISHMENT = 3,
        PREEMPTIVE_ATTACK = 4,
        EYE_OF_AZRAEL = 5,
        INNING_EATER = 6,
        HOMERUN = 7,
        ACT_OF_DEATH = 8,
        HACKING = 9,
        COOKING = 10,
        CLAIRVOTANT = 11,
        JUSTICE = 12,
        RING_OF_DESTINY = 13,
        THROW = 14,
        TREATMENT = 15,
        MANLESS_ROBOT = 16,
        GUERILLA_WARFARE = 17,
        MEMPRY_POWER = 18,
        STEALTH = 19,
        HUMAN_TORPEDO = 20,
        BATTLE_17VS1 = 21,
        SPICY = 22,
        CUT_INJURY = 23,
        MISFORTUNE = 24,
        DOUBLE_BARRELED = 25,
        MANY_FIND_ITEM = 26,
        RESILLIENT = 27,
        ATTRACT_BALL = 28,
        CLUTCH_HITTER = 29,
        DOG_FIGHT = 30,
        CYBERNETICS = 31,
        INSTALL_ROBOT = 32,
        USE_ROBOT = 33,
        CONTRE_ATTAQUE = 34,
        HUNTER = 35,
        REVENGE_PLAY = 36,
        RUSH = 37,
        BLITZ = 38,
        HIDE_AND_SEEK = 39,
        INFRARED_DETECT = 40,
        DRUNKEN_MASTER = 41,
        YOUNG_BEGGAR = 42,
        /// <summary>
        /// Value 43 is skipped, so casting 43 gives a value with no name.
        /// </summary>
        STIGMA = 44,
        JUDGEMENT = 45,
        PEACEMAKER = 46,
        DISSONANCES = 47,
        NO_MERCY = 48,
        UNFAIR_BARGAIN = 49,
        AANL = 50,
        NOEXC = 51,
        ALMA_LADRON = 52,
        DUENDE = 53,
        LEGSHOT = 54,
        HUNTING_TRAP = 55,
        KEEP_PAIN = 56,
        RELEASE = 57,

        /// <summary>
        /// A second run starts here, far above the first, and runs without gaps to 6005.
        /// </summary>
        BREAD_FIND = 6001,
        AMBUSH = 6002,
        DETECTION = 6003,
        COUNTER = 6004,
        ACCELATE = 6005,

    }
    
}
