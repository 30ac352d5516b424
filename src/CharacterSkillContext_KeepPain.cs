/*
 * Before each enable check, refreshes the player's RELEASE skill context, then returns the base
 * result unchanged. Its curse target is the caster itself.
 */
using BlackSurvival.Model;

public class CharacterSkillContext_KeepPain : CharacterSkillContext {
    public CharacterSkillContext_KeepPain(CharacterSpecialtyData characterSpecialtyData) : base(characterSpecialtyData) { }

    public override bool CheckEnable(BattleUserInfo attackTarget) {
        // A player without a RELEASE skill gets null here, so the refresh is skipped. The lookup
        // runs again for the call.
        if (GetReleaseContext() != null) {
            GetReleaseContext().UpdateStatus();
        }

        if (base.CheckEnable(attackTarget) == false) {
            return false;
        }
        return true;
    }

    private CharacterSkillContext GetReleaseContext() {
        return Ingame.inst.player.FindSkillContext(Specialty.RELEASE);
    }

    public override CurseType CheckCurseType() {
        return CurseType.MYSELF;
    }
}
