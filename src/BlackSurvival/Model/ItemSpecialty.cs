/*
 * Names the special effects that items can carry. Values fall in three runs: 1 to 36, 5037 to 5044
 * and 5501 to 5520. Members are not listed in value order, because the 5037 run comes last, after
 * the higher 5501 run.
 */
namespace BlackSurvival.Model
{
    
    public enum ItemSpecialty
    {
        NONE = 0,
        STIMULATION = 1,
        OGRE_POWER = 2,
        WIND_WALK = 3,
        JEOMHYEOL = 4,
        QUEENS_HEART = 5,
        LUNAR_PROTECTION = 6,
        SILENCE = 7,
        HACK = 8,
        PASSCODE = 9,
        PREVENTION_OF_EXPLOSION = 10,
        FIND = 11,
        SUB_HP = 12,
        SUB_HP_TOP = 13,
        NEVER_BROKEN = 14,
        NIMBLE = 15,
        RAPIDSHIFT = 16,
        FLEXIBILITY = 17,
        HARDENING = 18,
        SUNSET = 19,
        BLOOD_SUCKING = 20,
        RECHARGE_THROW = 21,
        UNION_ATK_DFN = 22,
        LEG_BREAKER = 23,
        CHIPPER = 24,
        HEART_SUTRA = 25,
        STAR_LIGHT = 26,
        RETURN_THROW = 27,
        BURN = 28,
        SMOKE = 29,
        INTERGRATED_GPS = 30,
        HEARTBEAT = 31,
        RADAR = 32,
        BULLET_PROOF = 33,
        STORM_AND_GALE = 34,
        OPTICAL_CAMOUFLAGE = 35,
        BATTOJUTSU = 36,
        /// <summary>
        /// The run 5501 to 5520 has twenty members, one for each value with no gaps.
        /// </summary>
        KUNDALLA = 5501,
        VERITAS_LUX_MEA = 5502,
        SCHRODINGERS_BOX = 5503,
        PIRATE_FLAG = 5504,
        BUDDHA_SARIRA = 5505,
        SNIPING_SCOPE = 5506,
        DICE_OF_DESTINY = 5507,
        TRUE_SAMADHI_FIRE = 5508,
        MOON_STONE = 5509,
        GLACIAL_ICE = 5510,
        FLAG = 5511,
        CROSS_OF_GOLGOTHA = 5512,
        MIRROR_MARBLE = 5513,
        ANGELWING = 5514,
        UCHIWA = 5515,
        MOONLIGHT_PENDANT = 5516,
        QUIVER = 5517,
        MAGAZINE = 5518,
        DOLL = 5519,
        POWDER_OF_LIFE = 5520,
        /// <summary>
        /// This run, 5037 to 5044, is lower in value than the 5501 run although it is listed after
        /// it. Sorting or range checks by value will not follow the listing order.
        /// </summary>
        DUAL_WIELD = 5037,
        OPTICAL_WEAPON = 5038,
        TOUCH_OF_ALIEN = 5039,
        BOOM = 5040,
        DEVILS_SHOT = 5041,
        HOMING = 5042,
        MAJESTIC = 5043,
        EXPLOSION_PROOF_LEG = 5044,
        UNABLE_GRADE = -1,

    }
    
}
