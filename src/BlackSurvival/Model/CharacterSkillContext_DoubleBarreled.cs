/*
 * Available only when the base rules pass, a gun is equipped and at least two projectiles remain;
 * a single round or any other weapon type disables it.
 */
namespace BlackSurvival.Model
{
    public class CharacterSkillContext_DoubleBarreled : CharacterSkillContext
    {
        public CharacterSkillContext_DoubleBarreled(CharacterSpecialtyData characterSpecialtyData) : base(characterSpecialtyData)
        {
        }

        public override bool CheckEnable(BattleUserInfo attackTarget)
        {
            if (!base.CheckEnable(attackTarget)) {
                return false;
            }

            if (Ingame.inst.player.GetEquipedWeaponType() == WeaponType.GUN 
                && Ingame.inst.player.equipments.GetProjectileQuantity() >= 2) {
                return true;
            }

            return false;
        }
    }
}
