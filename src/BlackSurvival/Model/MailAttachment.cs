/*
 * One item attached to a mail, linked by mail number, giving its goods type and amount along with
 * a product id and character class.
 */
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class MailAttachment
    {
        [JsonProperty("man")]
        public long mailAttachmentNum;

        [JsonProperty("mnm")]
        public long mailNum;

        [JsonProperty("ccs")]
        public int characterClass;

        [JsonProperty("pdi")]
        public string productId;

        [JsonProperty("gtp")]
        public GoodsType goodsType;

        [JsonProperty("amt")]
        public int amount;

        /// <summary>
        /// Has no JSON key attribute, so Newtonsoft.Json binds it by its own field name.
        /// </summary>
        public bool free;
    }
}
