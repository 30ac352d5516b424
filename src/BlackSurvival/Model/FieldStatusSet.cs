/*
 * Describes one effect active on a zone, with its type and duration, and maps that type to display
 * data. The mappings are an icon sprite name, localized text looked up by the type's integer
 * value, and the matching character or item specialty. Types without a mapping fall back to an
 * empty string or NONE.
 */
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class FieldStatusSet
    {
        [JsonProperty("stp")]
        public FieldStatusType statusType;

        [JsonProperty("tml")]
        public float duration;

        public FieldStatusSet()
        {
        }

        /// <summary>
        /// Only peace zone, smoke screen and no-search-item have icons; any other type yields an
        /// empty string.
        /// </summary>
        public string GetIconSprite()
        {
            switch (this.statusType)
            {
                case FieldStatusType.PEACE_ZONE:
                    return "Ingame_Abil_Icon_Char_046";
                case FieldStatusType.SMOKE_SCREEN:
                    return "ItemSkillIcon_29";
                case FieldStatusType.NO_SEARCH_ITEM:
                    return "Ingame_Abil_Icon_Char_051";
            }

            return string.Empty;
        }

        public int GetFieldType()
        {
            return (int) this.statusType;
        }

        public string GetName()
        {
            return LocalizationDB.FieldStatusName((int) this.statusType);
        }

        public string GetDesc()
        {
            return LocalizationDB.FieldStatusDesc((int) this.statusType);
        }

        public string GetDesc_Add()
        {
            return LocalizationDB.FieldStatusDescAdd((int) this.statusType);
        }

        /// <summary>
        /// An empty localized entry means the type has no log: actionLog is set to empty and false
        /// is returned. Otherwise the text is passed out with true.
        /// </summary>
        public bool GetActionLog(out string actionLog)
        {
            string log = LocalizationDB.FieldStatusActionLog((int) this.statusType);
            if (log == string.Empty)
            {
                actionLog = string.Empty;
                return false;
            }

            actionLog = log;
            return true;
        }

        /// <summary>
        /// Smoke screen maps to no Specialty here; it is reported through GetItemSpecialty instead.
        /// </summary>
        public Specialty GetSpecialty()
        {
            switch (this.statusType)
            {
                case FieldStatusType.PEACE_ZONE:
                    return Specialty.PEACEMAKER;
                case FieldStatusType.NO_SEARCH_ITEM:
                    return Specialty.NOEXC;
            }

            return Specialty.NONE;
        }

        public ItemSpecialty GetItemSpecialty()
        {
            switch (this.statusType)
            {
                case FieldStatusType.SMOKE_SCREEN:
                {
                    return ItemSpecialty.SMOKE;
                }
            }

            return ItemSpecialty.NONE;
        }
    }
}
