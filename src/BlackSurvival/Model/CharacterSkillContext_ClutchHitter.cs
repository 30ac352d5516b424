/*
 * Makes the skill available only when the base rules pass and current health divided by maximum
 * health is below 0.7; a ratio of exactly 0.7 does not qualify.
 */
namespace BlackSurvival.Model
{
    public class CharacterSkillContext_ClutchHitter : CharacterSkillContext
    {
        public CharacterSkillContext_ClutchHitter(CharacterSpecialtyData characterSpecialtyData) : base(characterSpecialtyData)
        {
        }

        public override bool CheckEnable(BattleUserInfo attackTarget)
        {
            if (!base.CheckEnable(attackTarget)) {
                return false;
            }

            var currentHealthRatio = Ingame.inst.player.GetHealth() / Ingame.inst.player.GetMaxHealth();

            return currentHealthRatio < 0.7f;
        }
    }
}
