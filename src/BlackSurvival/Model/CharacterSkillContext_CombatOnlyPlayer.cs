/*
 * Adds one rule to the base check: a monster target disables the skill. With no target, as outside
 * battle, only the base rules decide, so the skill can still show Enable.
 */
namespace BlackSurvival.Model
{
    public class CharacterSkillContext_CombatOnlyPlayer : CharacterSkillContext
    {
        public CharacterSkillContext_CombatOnlyPlayer(CharacterSpecialtyData characterSpecialtyData) : base(characterSpecialtyData)
        {
        }

        public override bool CheckEnable(BattleUserInfo attackTarget)
        {
            if (!base.CheckEnable(attackTarget)) {
                return false;
            }

            if (attackTarget == null) {
                return true;
            }

            if (attackTarget.isMonster) {
                return false;
            }

            return true;
        }
    }
}
