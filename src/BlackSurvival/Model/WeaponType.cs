/*
 * Weapon kinds, numbered as the weapon item types: TotalItemTypes.WEAPON_BLADE (101) is BLADE (1),
 * up to WEAPON_THROW (108), THROW (8). RANDOM keys a character's random-weapon mastery.
 */
namespace BlackSurvival.Model
{
    public enum WeaponType
    {
        NONE = 0,
        BLADE = 1,
        BOW = 2,
        BLADE_STAB = 3,
        BLUNT = 4,
        GUN = 5,
        STAB = 6,
        PUNCH = 7,
        THROW = 8,
        RANDOM = 9,
    }
}
