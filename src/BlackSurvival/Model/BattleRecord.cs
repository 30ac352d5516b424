/*
 * Holds a player's cumulative record, mapped from three-letter JSON keys. Every counter is an int
 * except fieldShift, which is a long. A key missing from the JSON leaves its field at 0. The record
 * screen also fills one from a character's own battle and win counts.
 */
namespace BlackSurvival.Model
{
    using Newtonsoft.Json;

    public class BattleRecord
    {
        [JsonProperty("unm")]
        public int userNum;

        [JsonProperty("btl")]
        public int totalBattle;

        [JsonProperty("hrr")]
        public int highRankBattle;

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
        /// <summary>Highest cumulative league points reached.</summary>
        [JsonProperty("blp")]
        public int bestLeaguePoint;
    }
}
