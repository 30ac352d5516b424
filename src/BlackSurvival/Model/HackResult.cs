/*
 * Gives the outcome of a hack attempt, including broken PC and cooldown cases.
 */
namespace BlackSurvival.Model
{
    
    public enum HackResult
    {
        NONE = 0,
        SUCCESS = 1,
        PC_BROKEN = 2,
        DEAD = 3,
        FAIL = 4,
        COOL_TIME = 5,
    }
    
}
