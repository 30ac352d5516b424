/// <summary>
/// Item categories; general types run 1 to 14, while weapon subtypes start at 101, so WEAPON_THROW
/// is 108.
/// </summary>
public enum TotalItemTypes
{
    NONE = 0,
    ARM_PROTECTOR,
    CHEST_PROTECTOR,
    HEAD_PROTECTOR,
    LEG_PROTECTOR,
    TRINKET,
    HEALTH_FOOD,
    STAMINA_FOOD,
    WEAPON,
    ENHANCEMENT,
    GUN_LOADABLE,
    BOW_LOADABLE,
    TRAP,
    MISCELLANY,
    SPECIAL,

    WEAPON_BLADE = 101,
    WEAPON_BOW,
    WEAPON_BLADE_STAB,
    WEAPON_BLUNT,
    WEAPON_GUN,
    WEAPON_STAB,
    WEAPON_PUNCH,
    WEAPON_THROW
}
