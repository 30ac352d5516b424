/// <summary>
/// Shop items; NONE is 100 and LIGHT_LUNCH_BOX is 0, so default(ShopItemType) is LIGHT_LUNCH_BOX
/// and INVENTORY_EXTENDER is 4.
/// </summary>
public enum ShopItemType
{
    NONE = 100,   
    LIGHT_LUNCH_BOX = 0,
    OFFENSIVE_SUPPLY_BOX,
    DEFFENSIVE_SUPPLY_BOX,
    ICE_BOX,
    INVENTORY_EXTENDER,
}
