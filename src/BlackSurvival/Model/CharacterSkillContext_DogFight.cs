/*
 * Builds on the player-only rule but needs a real target. With no enemy the skill is disabled, and
 * it is also disabled when the target's battle name equals lastTarget, as kept from server
 * snapshots.
 */
namespace BlackSurvival.Model
{
    /* 투견짓 */
    public class CharacterSkillContext_DogFight : CharacterSkillContext_CombatOnlyPlayer
    {
        public CharacterSkillContext_DogFight(CharacterSpecialtyData characterSpecialtyData) : base(characterSpecialtyData)
        {
        }

        public override bool CheckEnable(BattleUserInfo attackTarget)
        {
            if (!base.CheckEnable(attackTarget)) {
                return false;
            }

            if (attackTarget == null) {
                return false;
            }

            if (this.lastTarget == attackTarget.BattleTargetName()) {
                return false;
            }

            return true;
        }
    }
}
