/*
 * Maps a casting action to the icon sprite name and the localized title shown while it runs; both
 * are plain switches with no shared state.
 */
using BlackSurvival.Model;

namespace BlackSurvival.Model
{
    public static class CastingTypeExtension
    {
        public static string GetIconSprite(this CastingType type)
        {
            switch (type)
            {
                case CastingType.HP_CURE: return "Ingame_Rest_Cure";
                case CastingType.ST_CURE: return "Ingame_Rest_Sleep";
                case CastingType.BANDAGE: return "Ingame_Rest_Emergency";
                case CastingType.BULLET_LOAD: return "Ingame_Rest_Load_Gun";
                case CastingType.ARROW_LOAD: return "Ingame_Rest_Load_Bow";
                // USE_ITEM_SKILL, TRAP, DURATION_POTENTIAL and any other value have no icon, so
                // callers get an empty name.
                default: return string.Empty;
            }
        }

        public static string GetTitle(this CastingType type)
        {
            switch (type)
            {
                case CastingType.HP_CURE: return LocalizationDB.Dynamic("치료중");
                case CastingType.ST_CURE: return LocalizationDB.Dynamic("수면중");
                case CastingType.BANDAGE: return LocalizationDB.Dynamic("응급처치중");
                // Bullet and arrow loading fall through to share one title.
                case CastingType.BULLET_LOAD:
                case CastingType.ARROW_LOAD: return LocalizationDB.Dynamic("장전중");
                case CastingType.USE_ITEM_SKILL: return LocalizationDB.Dynamic("준비중");
                case CastingType.TRAP: return LocalizationDB.Dynamic("설치중");
                case CastingType.DURATION_POTENTIAL: return LocalizationDB.Dynamic("지속중");
            }

            // Any type not listed above gets this localized fallback title rather than an empty
            // string.
            return LocalizationDB.Dynamic("움식먹는중");
        }
    }
}
