/*
 * Names each specialty at each of five levels. Every group of five shares a tens base, and the
 * last digit is the level, so code % 10 gives 1 to 5 and code / 10 gives the group. For example,
 * HOMERUN_LVL4 = 174 gives level 174 % 10 = 4 and group 17. Groups move in steps of ten, and each
 * has its own unlevelled name in Specialty.
 */
namespace BlackSurvival.Model
{
    
    public enum CharacterSpecialty
    {
        NONE = 0,
        
        /// <summary>
        /// BLOOD_CARNIVAL is Specialty 1, but its group starts at 101, not 111. The rule 100 + 10 ×
        /// Specialty + level gives 111 here, which is wrong for this group.
        /// </summary>
        BLOOD_CARNIVAL_LVL1 = 101,
        BLOOD_CARNIVAL_LVL2 = 102,
        BLOOD_CARNIVAL_LVL3 = 103,
        BLOOD_CARNIVAL_LVL4 = 104,
        BLOOD_CARNIVAL_LVL5 = 105,
        
        /// <summary>
        /// WEAPON_ENHANCE is Specialty 2 but starts at 111, ten below what that rule would give.
        /// Code 121 through 125 is left without any name.
        /// </summary>
        WEAPON_ENHANCE_LVL1 = 111,
        WEAPON_ENHANCE_LVL2 = 112,
        WEAPON_ENHANCE_LVL3 = 113,
        WEAPON_ENHANCE_LVL4 = 114,
        WEAPON_ENHANCE_LVL5 = 115,
        
        /// <summary>
        /// From here on, the group base is 100 + 10 × the Specialty value of the same name. For
        /// example, PUNISHMENT is Specialty 3, so its codes are 131 to 135.
        /// </summary>
        PUNISHMENT_LVL1 = 131,
        PUNISHMENT_LVL2 = 132,
        PUNISHMENT_LVL3 = 133,
        PUNISHMENT_LVL4 = 134,
        PUNISHMENT_LVL5 = 135,
        
        PREEMPTIVE_ATTACK_LVL1 = 141,
        PREEMPTIVE_ATTACK_LVL2 = 142,
        PREEMPTIVE_ATTACK_LVL3 = 143,
        PREEMPTIVE_ATTACK_LVL4 = 144,
        PREEMPTIVE_ATTACK_LVL5 = 145,
        
        EYE_OF_AZRAEL_LVL1 = 151,
        EYE_OF_AZRAEL_LVL2 = 152,
        EYE_OF_AZRAEL_LVL3 = 153,
        EYE_OF_AZRAEL_LVL4 = 154,
        EYE_OF_AZRAEL_LVL5 = 155,
        
        INNING_EATER_LVL1 = 161,
        INNING_EATER_LVL2 = 162,
        INNING_EATER_LVL3 = 163,
        INNING_EATER_LVL4 = 164,
        INNING_EATER_LVL5 = 165,
        
        HOMERUN_LVL1 = 171,
        HOMERUN_LVL2 = 172,
        HOMERUN_LVL3 = 173,
        HOMERUN_LVL4 = 174,
        HOMERUN_LVL5 = 175,
        
        ACT_OF_DEATH_LVL1 = 181,
        ACT_OF_DEATH_LVL2 = 182,
        ACT_OF_DEATH_LVL3 = 183,
        ACT_OF_DEATH_LVL4 = 184,
        ACT_OF_DEATH_LVL5 = 185,
        
        HACKING_LVL1 = 191,
        HACKING_LVL2 = 192,
        HACKING_LVL3 = 193,
        HACKING_LVL4 = 194,
        HACKING_LVL5 = 195,
        
        COOKING_LVL1 = 201,
        COOKING_LVL2 = 202,
        COOKING_LVL3 = 203,
        COOKING_LVL4 = 204,
        COOKING_LVL5 = 205,
        
        CLAIRVOTANT_LVL1 = 211,
        CLAIRVOTANT_LVL2 = 212,
        CLAIRVOTANT_LVL3 = 213,
        CLAIRVOTANT_LVL4 = 214,
        CLAIRVOTANT_LVL5 = 215,
        
        JUSTICE_LVL1 = 221,
        JUSTICE_LVL2 = 222,
        JUSTICE_LVL3 = 223,
        JUSTICE_LVL4 = 224,
        JUSTICE_LVL5 = 225,
        
        RING_OF_DESTINY_LVL1 = 231,
        RING_OF_DESTINY_LVL2 = 232,
        RING_OF_DESTINY_LVL3 = 233,
        RING_OF_DESTINY_LVL4 = 234,
        RING_OF_DESTINY_LVL5 = 235,
        
        THROW_LVL1 = 241,
        THROW_LVL2 = 242,
        THROW_LVL3 = 243,
        THROW_LVL4 = 244,
        THROW_LVL5 = 245,
        
        TREATMENT_LVL1 = 251,
        TREATMENT_LVL2 = 252,
        TREATMENT_LVL3 = 253,
        TREATMENT_LVL4 = 254,
        TREATMENT_LVL5 = 255,
        
        MANLESS_ROBOT_LVL1 = 261,
        MANLESS_ROBOT_LVL2 = 262,
        MANLESS_ROBOT_LVL3 = 263,
        MANLESS_ROBOT_LVL4 = 264,
        MANLESS_ROBOT_LVL5 = 265,
        
        /// <summary>
        /// TRAP takes group 27, the place that the rule gives to Specialty 17. Specialty 17 is
        /// GUERILLA_WARFARE, and Specialty has no TRAP member.
        /// </summary>
        TRAP_LVL1 = 271,
        TRAP_LVL2 = 272,
        TRAP_LVL3 = 273,
        TRAP_LVL4 = 274,
        TRAP_LVL5 = 275,
        
        MEMPRY_POWER_LVL1 = 281,
        MEMPRY_POWER_LVL2 = 282,
        MEMPRY_POWER_LVL3 = 283,
        MEMPRY_POWER_LVL4 = 284,
        MEMPRY_POWER_LVL5 = 285,
        
        STEALTH_LVL1 = 291,
        STEALTH_LVL2 = 292,
        STEALTH_LVL3 = 293,
        STEALTH_LVL4 = 294,
        STEALTH_LVL5 = 295,
        
        HUMAN_TORPEDO_LVL1 = 301,
        HUMAN_TORPEDO_LVL2 = 302,
        HUMAN_TORPEDO_LVL3 = 303,
        HUMAN_TORPEDO_LVL4 = 304,
        HUMAN_TORPEDO_LVL5 = 305,
        
        BATTLE_17VS1_LVL1 = 311,
        BATTLE_17VS1_LVL2 = 312,
        BATTLE_17VS1_LVL3 = 313,
        BATTLE_17VS1_LVL4 = 314,
        BATTLE_17VS1_LVL5 = 315,
        
        SPICY_LVL1 = 321,
        SPICY_LVL2 = 322,
        SPICY_LVL3 = 323,
        SPICY_LVL4 = 324,
        SPICY_LVL5 = 325,
        
        CUT_INJURY_LVL1 = 331,
        CUT_INJURY_LVL2 = 332,
        CUT_INJURY_LVL3 = 333,
        CUT_INJURY_LVL4 = 334,
        CUT_INJURY_LVL5 = 335,
        
        MISFORTUNE_LVL1 = 341,
        MISFORTUNE_LVL2 = 342,
        MISFORTUNE_LVL3 = 343,
        MISFORTUNE_LVL4 = 344,
        MISFORTUNE_LVL5 = 345,
        
        DOUBLE_BARRELED_LVL1 = 351,
        DOUBLE_BARRELED_LVL2 = 352,
        DOUBLE_BARRELED_LVL3 = 353,
        DOUBLE_BARRELED_LVL4 = 354,
        DOUBLE_BARRELED_LVL5 = 355,
        
        /// <summary>
        /// This is the last group, matching Specialty 26. Specialties 27 and above have no levelled
        /// codes here.
        /// </summary>
        MANY_FIND_ITEM_LVL1 = 361,
        MANY_FIND_ITEM_LVL2 = 362,
        MANY_FIND_ITEM_LVL3 = 363,
        MANY_FIND_ITEM_LVL4 = 364,
        MANY_FIND_ITEM_LVL5 = 365,
    }
    
}
