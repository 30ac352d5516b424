/*
 * Outcome of using an enhancement item on the equipped weapon.
 */
namespace BlackSurvival.Model
{
    public enum WeaponEnhanceResult
    {
        NONE = 0,
        SUCCEED = 1,
        WEAKENED = 2,
        DESTROYED = 3,
    }
}
