/*
 * Gives each character stance a localized name and an in-game icon sprite name; an unlisted stance
 * gets an empty string from both.
 */
using BlackSurvival.Model;

namespace BlackSurvival.Model
{
    public static class CharacterStanceExtension
    {
        public static string GetName(this CharacterStance stance)
        {
            switch (stance)
            {
                case CharacterStance.ATTACK: return LocalizationDB.Dynamic("공격중시");
                case CharacterStance.NORMAL: return LocalizationDB.Dynamic("보통태세");
                case CharacterStance.HIDE: return LocalizationDB.Dynamic("은밀행동");
            }

            return string.Empty;
        }

        /// <summary>
        /// Kept in step with GetName: ATTACK, NORMAL and HIDE are the only stances with both a name
        /// and a sprite.
        /// </summary>
        public static string GetSpriteName(this CharacterStance stance)
        {
            switch (stance)
            {
                case CharacterStance.ATTACK: return "Ingame_Main_Icon_Stance_Attack";
                case CharacterStance.NORMAL: return "Ingame_Main_Icon_Stance_Normal";
                case CharacterStance.HIDE: return "Ingame_Main_Icon_Stance_Hide";
            }

            return string.Empty;
        }
    }
}
