/*
 * Wraps one StatusEffect under the JSON key "statusEffect".
 */
namespace BlackSurvival.Model
{
    using Newtonsoft.Json;

    public class StatusEffectStatus
    {
        [JsonProperty("statusEffect")]
        public StatusEffect statusEffect;
    }
}
