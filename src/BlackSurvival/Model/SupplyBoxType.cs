/*
 * Lists supply box kinds numbered from 1. ReadyItemType lists the same boxes from 0.
 */
namespace BlackSurvival.Model
{
    
    public enum SupplyBoxType
    {
        NONE = 0,
        LIGHT_LUNCH_BOX = 1,
        OFFENSIVE_SUPPLY_BOX = 2,
        DEFFENSIVE_SUPPLY_BOX = 3,
        ICE_BOX = 4,
    }
    
}
