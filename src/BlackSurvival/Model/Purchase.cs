/*
 * Result of a purchase: whether it was enhanced, roulette rewards, the amount spent, and a
 * character and skins.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class Purchase
    {
        [JsonProperty("ehc")]
        public bool enhanced;

        [JsonProperty("rlr")]
        public List<RouletteReward> rouletteRewards;

        [JsonProperty("spa")]
        public float spentAmount;

        [JsonProperty("cha")]
        public Character character;

        [JsonProperty("csk")]
        public List<CharacterSkin> characterSkins;
    }
}
