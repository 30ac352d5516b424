/*
 * Lists ready items numbered from 0, so NONE is 100 rather than 0. The default value is
 * LIGHT_LUNCH_BOX, and each box here is one less than in SupplyBoxType.
 */
namespace BlackSurvival.Model
{
    
    public enum ReadyItemType
    {
        NONE = 100,
        LIGHT_LUNCH_BOX = 0,
        OFFENSIVE_SUPPLY_BOX = 1,
        DEFFENSIVE_SUPPLY_BOX = 2,
        ICE_BOX = 3,
        INVENTORY_EXTENDER = 4,
    }
    
}
