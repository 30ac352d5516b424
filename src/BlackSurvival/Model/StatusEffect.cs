/*
 * Models one status effect as the server sends it, read through short JSON keys, and turns its
 * type into an icon sprite name and localized texts. All four methods depend only on
 * statusEffectType.
 */
namespace BlackSurvival.Model
{
    using Newtonsoft.Json;

    public class StatusEffect
    {
        /// <summary>
        /// The key "set" fills the type that every lookup below switches or indexes on.
        /// </summary>
        [JsonProperty("set")]
        public StatusEffectType statusEffectType;

        [JsonProperty("stk")]
        public int              stack;

        [JsonProperty("gdf")]
        public float            duration;       //상태효과 지속시간 float

        [JsonProperty("usd")]
        public bool             isDuration;     //상태효과 지속 여부

        /// <summary>
        /// Only the listed types have a sprite; e.g. Burn gives "ItemSkillIcon_28" and Stigma gives
        /// "Ingame_Abil_Icon_Char_044".
        /// </summary>
        public string GetIconSprite ()
        {
            switch( this.statusEffectType )
            {
                case StatusEffectType.Misfortune:
                    return "Ingame_Abil_Icon_Char_024";

                case StatusEffectType.Stigma:
                    return "Ingame_Abil_Icon_Char_044";

                case StatusEffectType.Judgement:
                    return "Ingame_Abil_Icon_Char_045";

                case StatusEffectType.Unfair_Bargain:
                    return "Ingame_Abil_Icon_Char_049";

                case StatusEffectType.Bare_Hands:
                    return "StatusEffect_Icon_5";
                
                case StatusEffectType.Burn:
                    return "ItemSkillIcon_28";
                
                case StatusEffectType.Alma:
                    return "StatusEffect_Icon_8";
                
                case StatusEffectType.LegShot:
                    return "StatusEffect_Icon_10";
                
                case StatusEffectType.Hunting_Trap:
                    return "StatusEffect_Icon_11";
                
                case StatusEffectType.Arteriotomy:
                    return "Ingame_Abil_Icon_Char_023";

                case StatusEffectType.Avoid_My_Trap:
                    return "Ingame_Abil_Icon_Char_018";

                // Any other type yields an empty name, so callers must handle the no-icon case.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// The enum's integer value is the localization index, so changing enum numbering changes
        /// which text is shown.
        /// </summary>
        public string GetName ()
        {
            return LocalizationDB.StatusEffectName( (int)this.statusEffectType );
        }

        public string GetDesc ()
        {
            return LocalizationDB.StatusEffectDesc( (int)this.statusEffectType );
        }

        /// <summary>
        /// Same index as GetName and GetDesc, read from the additional description table.
        /// </summary>
        public string GetDesc_Add ()
        {
            return LocalizationDB.StatusEffectDescAdd( (int)this.statusEffectType );
        }
    }
}
