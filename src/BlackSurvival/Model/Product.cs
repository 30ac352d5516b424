/*
 * A shop product in short JSON keys: base price and amount, current price and amount, a promotion,
 * how it is paid for, and the lowest league allowed to buy it.
 */
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class Product
    {
        [JsonProperty("pid")]
        public string productId;

        [JsonProperty("ptp")]
        public ProductType productType;

        [JsonProperty("opr")]
        public float originalPrice;

        [JsonProperty("oam")]
        public int originalAmount;

        [JsonProperty("prm")]
        public Promotion promotion;

        [JsonProperty("pmt")]
        public PurchaseMethod purchaseMethod;

        [JsonProperty("prc")]
        public float price;

        [JsonProperty("amt")]
        public int amount;

        [JsonProperty("psi")]
        public int potentialSkillId;

        [JsonProperty("cls")]
        public int characterClass;

        [JsonProperty("mpl")]
        public League minimumPurchasableLeague;

        /// <summary>
        /// Resolves the league enum through GameDB.league on every read; nothing is cached.
        /// </summary>
        public LeagueData minimumPurchasableLeagueData
        {
            get { return GameDB.league.Find(this.minimumPurchasableLeague); }
        }
    }
}
