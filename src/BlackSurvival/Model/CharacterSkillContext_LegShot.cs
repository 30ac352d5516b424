/*
 * Available when the base rules pass and the equipped weapon can fire: a gun or bow with at least
 * one projectile, or a throwing weapon whatever its count. Any other weapon type, or a gun or bow
 * with no projectiles, disables it.
 */
namespace BlackSurvival.Model
{
    public class CharacterSkillContext_LegShot : CharacterSkillContext
    {
        public CharacterSkillContext_LegShot(CharacterSpecialtyData characterSpecialtyData) : base(characterSpecialtyData)
        {
        }

        public override bool CheckEnable(BattleUserInfo attackTarget)
        {
            if (!base.CheckEnable(attackTarget)) {
                return false;
            }

            if (Ingame.inst.player.GetEquipedWeaponType() == WeaponType.GUN
                && Ingame.inst.player.equipments.GetProjectileQuantity() > 0) {
                return true;
            }

            if (Ingame.inst.player.GetEquipedWeaponType() == WeaponType.BOW
                && Ingame.inst.player.equipments.GetProjectileQuantity() > 0) {
                return true;
            }

            if (Ingame.inst.player.GetEquipedWeaponType() == WeaponType.THROW) {
                return true;
            }

            return false;
        }
    }
}
