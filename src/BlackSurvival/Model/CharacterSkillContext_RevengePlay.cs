/*
 * Available only when the base rules pass and a battle enemy exists whose nickname equals the
 * player's lastAttackTarget; with no enemy the skill is disabled.
 */
namespace BlackSurvival.Model
{
    /* 복수(반격) 플레이 */
    public class CharacterSkillContext_RevengePlay : CharacterSkillContext
    {
        public CharacterSkillContext_RevengePlay(CharacterSpecialtyData characterSpecialtyData) : base(characterSpecialtyData)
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

            ArchLogger.Debug(Ingame.inst.player.lastAttackTarget);
            return Ingame.inst.player.lastAttackTarget == attackTarget.nickname;
        }
    }
}
