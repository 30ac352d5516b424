/*
 * Runs one specialty as two alternating actions decided by the equipped weapon. With a gun the
 * button offers installing and reports the install specialty; without one it offers using and
 * reports the use specialty. CheckEnable, which runs on ticks and battle events, spots a weapon
 * change and rewrites the button name and icon.
 */
namespace BlackSurvival.Model
{
    public class CharacterSkillContext_ManlessRobot : CharacterSkillContext
    {
        bool previousInstallationState = false;
        /// <summary>
        /// Field initializers run before the base constructor, so these are already set when that
        /// constructor calls CheckEnable.
        /// </summary>
        SpecialtyData install = Singleton<SpecialtyDB>.inst.Find(Specialty.INSTALL_ROBOT);
        SpecialtyData use = Singleton<SpecialtyDB>.inst.Find(Specialty.USE_ROBOT);

        public CharacterSkillContext_ManlessRobot(CharacterSpecialtyData characterSpecialtyData) : base(characterSpecialtyData)
        {
            // Re-read after the base constructor, whose CheckEnable call may already have flipped
            // this flag.
            previousInstallationState = IsInstallationState();
        }

        public override bool CheckEnable(BattleUserInfo attackTarget)
        {
            if (previousInstallationState != IsInstallationState()) {
                ChangeSkillButton(GetSkillName(), GetSkillIcon());
                previousInstallationState = !previousInstallationState;
            }

            if (!base.CheckEnable(attackTarget)) {
                return false;
            }

            // With a gun, installing needs a free slot, meaning stack below maxStack; without a
            // gun, using needs stack above zero.
            if (Ingame.inst.player.GetEquipedWeaponType() == WeaponType.GUN
                && this.stack < this.maxStack) {
                return true;
            }

            if (Ingame.inst.player.GetEquipedWeaponType() != WeaponType.GUN 
                && this.stack > 0) {
                return true;
            }

            return false;
        }

        private bool IsInstallationState() {
            return Ingame.inst.player.GetEquipedWeaponType() == WeaponType.GUN;
        }

        public override string GetSkillName() {
            return IsInstallationState() ? LocalizationDB.Dynamic("무인로봇 설치") : LocalizationDB.Dynamic("무인로봇 폭파");
        }

        public override string GetSkillIcon() {
            return !IsInstallationState() ? use.GetIconSprite() : install.GetIconSprite();
        }

        public override int GetActivatedSpecialty() {
            return (int) (!IsInstallationState() ? use.specialty : install.specialty);
        }

        public override VarietyLocation GetVarietyLocation() {
            return VarietyLocation.InstalledRobot;
        }
    }
}
