/*
 * Names the kinds of action counted for records, such as wounding, making, hunting and finding.
 */
namespace BlackSurvival.Model
{
    
    public enum RecordCollectType
    {
        NONE = 0,
        WOUND = 1,
        MAKE = 2,
        DAMAGE = 3,
        HUNT = 4,
        WEAPON_BROKEN = 5,
        FIND = 6,
        USE = 7,
        GET = 8,
    }
    
}
