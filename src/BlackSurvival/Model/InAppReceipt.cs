/*
 * Purchase receipt models. The store receipt maps its JSON fields by their own names.
 * developerPayload, signature and signedData are excluded from JSON and must be filled in code.
 * The iOS receipt carries the product id, the raw receipt data and the transaction id.
 */
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class InAppReceipt
    {
        [JsonProperty("orderId")] public string orderId;
        [JsonProperty("packageName")] public string packageName;
        [JsonProperty("productId")] public string productId;
        [JsonProperty("purchaseTime")] public long purchaseTime;
        [JsonProperty("purchaseState")] public int purchaseState;
        [JsonProperty("purchaseToken")] public string purchaseToken;
        [JsonIgnore] public string developerPayload;
        [JsonIgnore] public string signature;
        [JsonIgnore] public string signedData;

        public InAppReceipt()
        {
        }
    }

    public class InAppReceiptIos
    {
        public string productId;
        public string receiptData;
        public string transactionId;

        public InAppReceiptIos()
        {
        }
    }
}
