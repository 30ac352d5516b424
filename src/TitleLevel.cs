/// <summary>
/// Title tiers with explicit values, from NONE at 0 to GOLD at 3.
/// </summary>
public enum TitleLevel
{
    NONE = 0,
    BRONZE = 1,
    SILVER = 2,
    GOLD = 3,
}
