/*
 * Describes a discount or bonus offer on one product, with its sale price and amount and a begin
 * and end time held as long values.
 */
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class Promotion
    {
        [JsonProperty("pid")]
        public string productId;

        [JsonProperty("ptp")]
        public PromotionType promotionType;

        [JsonProperty("dpc")]
        public int discountPercent;

        [JsonProperty("bpc")]
        public int bonusPercent;

        [JsonProperty("spr")]
        public float salePrice;

        [JsonProperty("sam")]
        public int saleAmount;

        [JsonProperty("bgd")]
        public long beginDtm;

        [JsonProperty("edt")]
        public long endDtm;
    }
}
