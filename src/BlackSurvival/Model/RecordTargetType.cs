/*
 * Names what a recorded action was aimed at: a character, monster, item, user or recovery.
 */
namespace BlackSurvival.Model
{
    
    public enum RecordTargetType
    {
        NONE = 0,
        CHARACTER = 1,
        MONSTER = 2,
        ITEM = 3,
        USER = 4,
        RECOVER = 5,
    }
    
}
