/*
 * Names the extra effect recorded on a fight hit, from weapon wear states to a critical.
 */
namespace BlackSurvival.Model
{
    
    public enum FightAddtionalEffect
    {
        NONE = 0,
        UNSHAPENED = 1,
        HALF_BROKEN = 2,
        COMPLETE_BROKEN = 3,
        CRITICAL = 4,
    }
    
}
