/// <summary>
/// Roulette rewards; LIGHT_LUNCH_BOX is 4 here but 0 in ShopItemType, so an int cast between the
/// two changes the box.
/// </summary>
public enum RouletteRewardType
{
    NONE,
    OFFENSIVE_SUPPLY_BOX,
    DEFFENSIVE_SUPPLY_BOX,
    ICE_BOX,
    LIGHT_LUNCH_BOX,
    GOLD,
    GEM,
    CHARACTER
}
