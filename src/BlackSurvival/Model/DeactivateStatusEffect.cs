/*
 * Carries only a StatusEffectType, read from the JSON key "statusEffect".
 */
namespace BlackSurvival.Model
{
    using Newtonsoft.Json;

    public class DeactivateStatusEffect
    {
        [JsonProperty("statusEffect")]
        public StatusEffectType effectType;
    }
}
