/*
 * Enables the skill only when the base rules pass and the player's current field is one of four
 * waterside types: sandy beach, lighthouse, harbor or pond. The battle target is ignored, so only
 * location and countdowns decide.
 */
namespace BlackSurvival.Model
{
    public class CharacterSkillContext_CombatOnlyWaterside : CharacterSkillContext
    {
        public CharacterSkillContext_CombatOnlyWaterside(CharacterSpecialtyData characterSpecialtyData) : base(characterSpecialtyData)
        {
        }

        public override bool CheckEnable(BattleUserInfo attackTarget)
        {
            if (!base.CheckEnable(attackTarget)) {
                return false;
            }

            var fieldType = (FieldType)Ingame.inst.player.currentFieldType;

            switch (fieldType) {
                case FieldType.SANDY_BEACH:
                case FieldType.LIGHTHOUSE:
                case FieldType.HARBOR:
                case FieldType.POND:
                    return true;

                default:
                    return false;
            }
        }
    }
}
