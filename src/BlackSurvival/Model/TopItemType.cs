/*
 * Groups top-level items numbered from 0, so the default value is PROTECTOR.
 */
namespace BlackSurvival.Model
{
    
    public enum TopItemType
    {
        PROTECTOR = 0,
        HEALTH_FOOD = 1,
        STAMINA_FOOD = 2,
        WEAPON = 3,
        TRAP = 4,
        MISC = 5,
    }
    
}
