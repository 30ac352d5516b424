/// <summary>
/// Zero-based weapon indexes from PUNCH at 0 to STAB at 6, in an order unlike the TotalItemTypes
/// weapons.
/// </summary>
public enum WeaponType_GameObject_Index
{
    PUNCH,
    THROW,
    BLUNT,
    BOW,
    BLADE,
    GUN,
    STAB,
}
