/*
 * Holds a player's cumulative record, mapped from three-letter JSON keys. Every counter is an int
 * except fieldShift, which is a long. A key missing from the JSON leaves its field at 0.
 */
namespace BlackSurvival.Model
{
    using Newtonsoft.Json;

    public class UserRecord
    {
        [JsonProperty("unm")]
        public int userNum;

        [JsonProperty("btl")]
        public int battle;

        [JsonProperty("hrr")]
        public int highRankRate;

        [JsonProperty("avg")]
        public int averageRank;

        [JsonProperty("win")]
        public int win;

        [JsonProperty("hss")]
        public int hackingSuccess;

        [JsonProperty("ckl")]
        public int characterKill;

        [JsonProperty("dea")]
        public int death;

        [JsonProperty("fst")]
        public long fieldShift;

        [JsonProperty("cps")]
        public int characterPurchase;
    }
}
