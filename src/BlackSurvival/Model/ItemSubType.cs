/*
 * Lists item sub-types. The only one beyond NONE is STAMINA_FOOD_ALCOHOL at 7001.
 */
namespace BlackSurvival.Model
{
    
    public enum ItemSubType
    {
        NONE = 0,
        STAMINA_FOOD_ALCOHOL = 7001,
    }
    
}
