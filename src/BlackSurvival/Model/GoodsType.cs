/*
 * Lists the kinds of goods a player can hold or receive. Currencies are 1 to 3, followed by
 * characters, supply boxes, extenders, revives and PRODUCT at 12.
 */
namespace BlackSurvival.Model
{
    
    public enum GoodsType
    {
        NONE = 0,
        GOLD = 1,
        GEM = 2,
        BEARPOINT = 3,
        CHARACTER = 4,
        SUPPLY_BOX_SET = 5,
        DEFFENSIVE_SUPPLY_BOX = 6,
        OFFENSIVE_SUPPLY_BOX = 7,
        ICE_BOX = 8,
        LIGHT_SUPPLY_BOX = 9,
        INVENTORY_EXTENDER = 10,
        REVIVE = 11,
        PRODUCT = 12,
    }
    
}
