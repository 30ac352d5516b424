/*
 * Names the weapon a monster attacks with, from claws to a hand cannon.
 */
namespace BlackSurvival.Model
{
        
    public enum MonsterWeaponType
    {
        None = 0,
        Claw = 1,
        Teeth = 2,
        Injector = 3,
        HandCannon = 4,
    }
}
