/*
 * Disables this skill while the player's KEEP_PAIN context exists with a stack of zero or less;
 * otherwise the base enable check decides.
 */
using BlackSurvival.Model;

public class CharacterSkillContext_PassiveReference : CharacterSkillContext {
    public CharacterSkillContext_PassiveReference(CharacterSpecialtyData characterSpecialtyData) : base(characterSpecialtyData) { }

    public override bool CheckEnable(BattleUserInfo attackTarget) {
        // Without a KEEP_PAIN skill the lookup is null, so the stack rule does not apply at all.
        if (GetKeepPainContext() != null && GetKeepPainContext().stack <= 0) {
            return false;
        }

        if (base.CheckEnable(attackTarget) == false) {
            return false;
        }
        return true;
    }

    private CharacterSkillContext GetKeepPainContext() {
        return Ingame.inst.player.FindSkillContext(Specialty.KEEP_PAIN);
    }
}
