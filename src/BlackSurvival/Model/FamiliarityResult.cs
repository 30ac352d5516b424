/*
 * Weapon familiarity effect for one fight, read from JSON under short keys. It holds the weapon
 * type, the veteran grade reached, and the increase and decrease amounts for normal, skill and
 * absolute damage.
 */
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class FamiliarityResult
    {
        [JsonProperty("wtp")] public WeaponType weaponType;
        [JsonProperty("vgd")] public VeteranGrade veteranGrade;
        [JsonProperty("ndi")] public float normalDamageIncrease;
        [JsonProperty("ndd")] public float normalDamageDecrease;
        [JsonProperty("sdi")] public float skillDamageIncrease;
        [JsonProperty("sdd")] public float skillDamageDecrease;
        [JsonProperty("adi")] public float absoulteDamageIncrease;
        [JsonProperty("add")] public float absoulteDamageDecrease;

        public FamiliarityResult()
        {
        }
    }
}
