/*
 * Names the stages of an action log, valued 1 to 6 in the order listed.
 */
namespace BlackSurvival.Model
{
    
    public enum FlushActionLogSequence
    {
        None = 0,
        Encounter = 1,
        Counter = 2,
        Status = 3,
        UsePassive = 4,
        UseField = 5,
        FieldResult = 6,
    }
    
}
