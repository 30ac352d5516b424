/*
 * Connects the Unibill store plugin to the game server. Start checks that the inventory resource
 * exists, registers the Unibill callbacks and initialises the plugin, and onBillerReady caches the
 * item list that GetItemById searches. A purchase goes through PurchaseItem and MakePayload, which
 * asks the server for a token and only then calls initiatePurchase. Unibill later reports
 * completion, deferral or failure through the registered handlers. On completion the receipt is
 * parsed into an InAppReceipt and sent to Lobby_Request_Manager for the reward, while a failure
 * triggers a restore of transactions.
 */
using System.Collections;
using UnityEngine;
using Unibill;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using UniBillingSystem = global::Unibiller;
using BlackSurvival.Model;

//인앱결제 컨트롤러
public class Lobby_InAppPurchase : MonoBehaviourInstance<Lobby_InAppPurchase>
{

    /// <summary>
    /// Stays null until onBillerReady runs with a non-critical state, so any purchase requested
    /// before that finds no item and is dropped.
    /// </summary>
    private PurchasableItem[] items;

    void Start()
    {
        // Without the inventory resource the object is deactivated, no handlers are registered,
        // and no purchase can proceed.
        if (UnityEngine.Resources.Load("unibillInventory.json") == null)
        {
            ArchLogger.Error("You must define your purchasable inventory within the inventory editor!");
            this.gameObject.SetActive(false);
            return;
        }

        // Set up event handlers.
        Unibiller.onBillerReady = onBillerReady;
        Unibiller.onTransactionsRestored = onTransactionsRestored;
        Unibiller.onPurchaseFailed = onFailed;
        Unibiller.onPurchaseCompleteEvent = onPurchased;
        Unibiller.onPurchaseDeferred = onDeferred;
        // Called only after every handler is assigned, so the ready callback reaches
        // onBillerReady.
        Unibiller.Initialise();
    }

    private void onBillerReady(UnibillState state)
    {

        ArchLogger.Log("onBillerReady:" + state);

        // Every state except CRITICAL_ERROR caches the items.
        if (state != UnibillState.CRITICAL_ERROR)
        {
            items = Unibiller.AllPurchasableItems;

            ArchLogger.Log("Available items:" + items.Length);

            // Display all purchasable items.
            foreach (PurchasableItem item in Unibiller.AllPurchasableItems)
            {
                // Only available items are logged, but the cached array holds all of them.
                if (item.AvailableToPurchase)
                {
                    ArchLogger.Log(string.Join(" - ",
                        new[]
                    {
                        item.Id,
                        item.localizedTitle,
                        item.localizedDescription,
                        item.isoCurrencySymbol,
                        item.priceInLocalCurrency.ToString(),
                        item.localizedPriceString
                    }));
                }
            }
        }
    }

    private void onTransactionsRestored(bool isSuccess)
    {
        ArchLogger.Log("Transactions restored. callback isSuccess = {0}", isSuccess);


    }

    public void ResotreTransaction()
    {
        ArchLogger.Log("request ResotreTransaction()");
        Unibiller.restoreTransactions();
    }

    // Will be called once a purchase completes.
    private void onPurchased(PurchaseEvent e)
    {
        ArchLogger.Log("Purchase OK: " + e.PurchasedItem.Id);
        ArchLogger.Log("Receipt length: " + (e.Receipt != null ? e.Receipt.Length : 0));

        ArchLogger.Log(string.Format("{0} has now been purchased {1} times.",
                             e.PurchasedItem.name, Unibiller.GetPurchaseCount(e.PurchasedItem)));

        // The analytics event is sent only if the id is in the cached list; the reward request
        // below goes ahead either way.
        PurchasableItem _item = GetItemById(e.PurchasedItem.Id);
        if (_item != null)
        {
            EventLogger.inst.LogPurchase(_item, e.TransactionId);
        }
        else
        {
            ArchLogger.Error("[Lobby_InAppPurchase.onPurchased] PurchasableItem is null");
        }

        this.onPurchasedAndroid(e);
    }

    private void onPurchasedAndroid(PurchaseEvent e)
    {
        // The receipt must be a JSON object with "json", "developerPayload" and "signature" keys.
        // The "json" value is itself JSON, which is deserialized into the receipt and also kept
        // verbatim as signedData.
        JObject jsonArray = JObject.Parse(e.Receipt);


        InAppReceipt receipt = JsonConvert.DeserializeObject<InAppReceipt>(jsonArray["json"].ToString());
        receipt.developerPayload = jsonArray["developerPayload"].ToString();
        receipt.signature = jsonArray["signature"].ToString();
        receipt.signedData = jsonArray["json"].ToString();
        
        // Overwrites any productId that came from the deserialized JSON with the id from the
        // purchase event.
        receipt.productId = e.PurchasedItem.Id;
        
        MonoBehaviourInstance<Lobby_Request_Manager>.Instance.RequestIAPReward_Android(receipt);
    }

    private void onPurchasedIos(PurchaseEvent e)
    {
        InAppReceiptIos receipt = new InAppReceiptIos();
        receipt.productId = e.PurchasedItem.Id;
        receipt.transactionId = e.TransactionId;
        // The receipt string is passed on unparsed.
        receipt.receiptData = e.Receipt;

        MonoBehaviourInstance<Lobby_Request_Manager>.Instance.RequestIAPReward_Ios(receipt);
    }

    private void MakePurchasePopup(InAppReceipt _Receipt, PurchasableItem _Item)
    {
        PopUpControl.inst.Alert(LocalizationDB.Dynamic("상품 구매 처리중"), LocalizationDB.StringFormat("팝업이 사라지지 않으면 스크린샷을 찍어 문의 바랍니다\\n주문번호_{0}", _Receipt.orderId), null);
    }

    // Will be called if a purchase is deferred.
    private void onDeferred(PurchasableItem item)
    {
        EventLogger.inst.LogPurchaseOnDeferred(item);

        ArchLogger.Log("Purchase deferred blud: " + item.Id);
    }

    // Will be called when an error occurs during the purchase.
    private void onFailed(PurchaseFailedEvent e)
    {
        ArchLogger.Log("[Lobby_InAppPurchase.onFailed]");

        EventLogger.inst.LogPurchaseOnFailed(e);

        

        ArchLogger.Log("Purchase failed: id = {0}  / reason = {1}", e.PurchasedItem.Id, e.Reason.ToString());

        ArchLogger.Log(e.Reason.ToString());

        // The outcome of the restore arrives later in onTransactionsRestored.
        ResotreTransaction();
    }

    public PurchasableItem GetItemById(string _ID)
    {
        ArchLogger.Log("[GetItemById]" + _ID);

        int _index = -1;

        if (items == null || items.Length == 0)
        {
            return null;

        }


        // The loop does not break, so if ids repeat, the last match wins; for items [A, B, A] and
        // "A", index 2 is returned. Matching is case-sensitive.
        for(int i = 0 ; i < items.Length ; ++i)
        {
            if (items[i].Id == _ID)
            {
                _index = i;
            }
        }

        if (_index == -1)
        {
            return null;
        }

        return items[_index];
    }

    private IEnumerator MakePayload(PurchasableItem _Item)
    {
        using (Valvador.Http.HttpRequest req = ProductApi.MakePayload())
        {
            // Waits for the server call; the using block disposes the request once its result has
            // been processed.
            yield return this.StartCoroutine(req);

            // A null result means the token request failed, so no purchase is started and only the
            // failure is logged.
            ProductApi.PayloadResult result = ApiRequestHandler.Process<ProductApi.PayloadResult>(req);

            if (result != null)
            {
                ArchLogger.Log("[MakePayload] Success");
              EventLogger.inst.LogPurchaseMakeToken(_Item, result.iapToken);

                // The server token is passed as the second argument of initiatePurchase.
                UniBillingSystem.initiatePurchase(_Item, result.iapToken);
            }
            else
            {
                ArchLogger.Log("[MakePayload] Failed");

                EventLogger.inst.LogPurchaseMakeTokenFailed(_Item);
            }
        }
    }

    public void PurchaseItem(Product _Product)
    {
        // The product's productId must match a Unibill item id, or the purchase is dropped.
        this.PurchaseItem(_Product.productId);
    }

    /// <summary>
    /// 아이템 구매
    /// </summary>
    /// <param name="_ID"></param>
	public void PurchaseItem(string _ID)
    {
        // An unknown id yields null, which the overload below logs and ignores.
        PurchaseItem(GetItemById(_ID));
    }

    /// <summary>
    /// 아이템 구매
    /// </summary>
    /// <param name="_Item"></param>
    public void PurchaseItem(PurchasableItem _Item)
    {
        if (_Item == null) 
        {
            ArchLogger.Log("[ITEM NULL]");
            return;
        }
        
        ArchLogger.Log("[PurchaseItem] id: {0}, name: {1}", _Item.Id, _Item.name);
      
            

        // The store purchase starts only after the server token arrives, so this returns before
        // anything is bought.
        StartCoroutine(MakePayload(_Item));
        
    }
}
