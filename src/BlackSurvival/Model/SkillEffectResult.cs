/*
 * Effect values of one skill under short JSON keys: specialty codes plus bonuses or penalties to
 * damage, health, stamina, stats and item gain.
 */
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class SkillEffectResult
    {
        /// <summary>
        /// Plain int here, while SkillStatus reads the same csp and isp keys as enum types.
        /// </summary>
        [JsonProperty("csp")]
        public readonly int specialty;

        [JsonProperty("isp")]
        public readonly int itemSpecialty;

        // 공격량
        [JsonProperty("pdv")]
        public readonly float plusDamageValue;

        // 받는 공격량
        [JsonProperty("mdv")]
        public readonly float minusDamageValue;

        // 체력
        [JsonProperty("phv")]
        public float plusHealthValue;

        // 스태미나
        [JsonProperty("msv")]
        public readonly float minusStaminaValue;

        // 아이템 획득
        [JsonProperty("pit")]
        public int plusItemType;

        // 아이템 획득량
        [JsonProperty("piq")]
        public int plusItemQuantity;

        [JsonProperty("psa")] // 공격력
        public float plusStatAttackValue;

        [JsonProperty("psd")] // 방어력
        public float plusStatDefenseValue;
    }
}
