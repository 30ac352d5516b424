/*
 * Gives the result for one side of a fight, from DEAD to NOT_ATTACKED.
 */
namespace BlackSurvival.Model
{
    
    public enum FightResultType
    {
        NONE = 0,
        DEAD = 1,
        DAMAGED = 2,
        NOT_DAMAGED = 3,
        NOT_ATTACKED = 4,
    }
    
}
