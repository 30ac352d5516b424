/*
 * Character identity, star grade and ownership enums, each starting with NONE at 0.
 */
using BlackSurvival.Model;

namespace BlackSurvival.Model
{
    /// <summary>
    /// JACKIE to MAGNUS are 1 to 18, the same values SoundCharacter gives the same names.
    /// </summary>
    public enum CharacterClass
    {
        NONE,
        JACKIE,
        FIORA,
        ZAHIR,
        HYUNWOO,
        WILLIAM,
        ROSALIO,
        JENNY,
        JP,
        SHOU,
        NADINE,
        AYA,
        HYEJIN,
        ALEX,
        CATHY,
        BARBARA,
        ISOL,
        LEON,
        MAGNUS
    }

    public enum CharacterGrade
    {
        NONE,
        ONE_STAR,
        TWO_STAR,
        THREE_STAR,
        FOUR_STAR,
        FIVE_STAR
    }

    public enum CharacterPurchaseType
    {
        NONE,
        TRIAL,
        FREE,
        PURCHASED
    }
}
