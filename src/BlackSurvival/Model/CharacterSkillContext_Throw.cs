/*
 * Available when the base rules pass and a weapon is equipped that is not itself a throwing
 * weapon; having no weapon, or holding a throwing weapon, disables it.
 */
namespace BlackSurvival.Model
{
    public class CharacterSkillContext_Throw : CharacterSkillContext
    {
        public CharacterSkillContext_Throw(CharacterSpecialtyData characterSpecialtyData) : base(characterSpecialtyData)
        {
        }

        public override bool CheckEnable(BattleUserInfo attackTarget)
        {
            if (!base.CheckEnable(attackTarget)) {
                return false;
            }

            FieldItem equipment = Ingame.inst.player.GetEquipedFieldItem(ItemType.WEAPON);

            if (equipment == null || equipment.ItemData.weaponType == WeaponType.THROW) {
                return false;
            }

            return true;
        }
    }
}
