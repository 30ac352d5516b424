/*
 * Names fighting styles by weapon kind, plus HACK, TRAP and RANDOM, numbered 1 to 11.
 */
namespace BlackSurvival.Model
{
    
    public enum StrategyType
    {
        NONE = 0,
        BLADE = 1,
        BOW = 2,
        BLADE_STAB = 3,
        BLUNT = 4,
        GUN = 5,
        STAB = 6,
        PUNCH = 7,
        THROW = 8,
        HACK = 9,
        TRAP = 10,
        RANDOM = 11,
    }
}
