/*
 * Uses the same availability rule as the player-only context: monster targets are excluded and
 * having no target is allowed. CheckCurseType returns ENEMY, so UpdateStack zeroes stack and
 * duration on every server snapshot.
 */
namespace BlackSurvival.Model
{
    public class CharacterSkillContext_CursePlayer : CharacterSkillContext
    {
        public CharacterSkillContext_CursePlayer(CharacterSpecialtyData characterSpecialtyData) : base(characterSpecialtyData)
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

        public override CurseType CheckCurseType() {
            return CurseType.ENEMY;
        }
    }
}
