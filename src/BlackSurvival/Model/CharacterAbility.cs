/*
 * A character's state in a match under short JSON keys: health and stamina with their maximums
 * (inherentMaxHealth being the maximum before wounds and effects), attack, defence, level and
 * experience, whether it is dead, and, in a finished match's history, its weapon masteries.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class CharacterAbility
    {
        [JsonProperty("hea")] public float health;
        [JsonProperty("mht")] public float maxHealth;
        [JsonProperty("imh")] public float inherentMaxHealth;
        [JsonProperty("sta")] public float stamina;
        [JsonProperty("msm")] public float maxStamina;
        [JsonProperty("off")] public float offence;
        [JsonProperty("def")] public float defence;
        [JsonProperty("lvl")] public int level;
        [JsonProperty("exp")] public float exp;
        [JsonProperty("ded")] public bool isDead;
        [JsonProperty("fam")] public List<FamiliarityStatus> familiarities;

        /// <summary>
        /// The weapon with the highest total mastery and that mastery; NONE and 0 without any.
        /// </summary>
        public void GetTopFamiliarity(out WeaponType weaponType, out float value)
        {
            weaponType = WeaponType.NONE;
            value = 0f;
            if (familiarities == null) return;
            foreach (FamiliarityStatus status in familiarities)
            {
                if (status.totalFamiliarity > value)
                {
                    weaponType = status.weaponType;
                    value = status.totalFamiliarity;
                }
            }
        }
    }
}
