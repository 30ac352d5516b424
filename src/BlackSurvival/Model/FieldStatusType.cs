/*
 * Lists the kinds of condition a field can carry, such as a restricted area or smoke.
 */
namespace BlackSurvival.Model
{
    
    public enum FieldStatusType
    {
        NONE = 0,
        RESTRICT_AREA = 1,
        PEACE_ZONE = 2,
        SMOKE_SCREEN = 3,
        NO_SEARCH_ITEM = 4,
    }
    
}
