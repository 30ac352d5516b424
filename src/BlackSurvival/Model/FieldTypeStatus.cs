/*
 * Defines two JSON payloads with short keys. FieldTypeStatus pairs a field type number with its
 * status; FieldCharacterStatus carries one character's match result, including rank, damage and
 * kill totals, killer details, level and best weapon familiarity.
 */
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class FieldTypeStatus
    {
        [JsonProperty("ftp")]
        public int fieldType;

        [JsonProperty("stp")]
        public FieldStatusType fieldStatus;

        public FieldTypeStatus()
        {}
    }

    public class FieldCharacterStatus
    {
        [JsonProperty("unn")]
		public string userNickname;         // 캐릭터의 유저닉네임

        [JsonProperty("ast")]
		public int activeCharacterSkinType;	//FieldCharacterSkinType

        [JsonProperty("rnk")]
        public int rank;                    // 순위

        [JsonProperty("srk")]
        public int showRank;

        [JsonProperty("tdc")]
        public float totalDamageToCharacter; // 캐릭터에게 준 총 데미지

		[JsonProperty("tdm")]
		public float totalDamageToMonster;   // 몬스터에게 준 총 데미지

        [JsonProperty("ckc")]
        public int characterKillCount;

        [JsonProperty("mkc")]
        public int monsterKillCount;

        [JsonProperty("knk")]
        public string killerNickname;

        [JsonProperty("kmc")]
        public int killerMonsterClass;

        [JsonProperty("drr")]
        public DeadReasonResult deadReasonResult;

        [JsonProperty("lvl")]
        public FieldCharacterLevel fieldCharacterLevel;

        [JsonProperty("bfw")]
        public WeaponType bestFamiliarityWeaponType;

        [JsonProperty("bft")]
        public float bestFamiliarity;

		/// <summary>
		/// Read from the "sop" key; as with every field here, renaming the field leaves the JSON
		/// unchanged, but changing the key string does not.
		/// </summary>
		[JsonProperty("sop")]
		public int leagueBorder;
    }
}
