// Stand-in for the Unibill in-app billing plug-in (Unibiller, Unibill): no store behind it. Initialise
// lists the products of the game's inventory (the text resource unibillInventory.json, as Unibill reads
// it) and reports ready; every purchase is answered unpaid (failed, cancelled by the user).
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Unibill;

public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

public enum PurchaseType { Consumable, NonConsumable, Subscription }

public class PurchasableItem
{
    public string Id = "", LocalId = "", name = "";
    public string localizedTitle = "", localizedDescription = "", isoCurrencySymbol = "", localizedPriceString = "";
    public decimal priceInLocalCurrency, localizedPrice;
    public bool AvailableToPurchase;
    public PurchaseType PurchaseType;
}

namespace Unibill
{
    public enum PurchaseFailureReason { BILLER_NOT_READY, ITEM_UNAVAILABLE, USER_CANCELLED, UNKNOWN }

    public class PurchaseEvent
    {
        public PurchasableItem PurchasedItem { get; private set; }
        public string Receipt { get; private set; }
        public string TransactionId { get; private set; }
    }

    public class PurchaseFailedEvent
    {
        public PurchasableItem PurchasedItem { get; private set; }
        public PurchaseFailureReason Reason { get; private set; }
        public string Message { get; private set; }

        internal PurchaseFailedEvent(PurchasableItem item, PurchaseFailureReason reason, string message)
        {
            PurchasedItem = item; Reason = reason; Message = message;
        }
    }
}

public static class Unibiller
{
    public static Action<UnibillState> onBillerReady;
    public static Action<bool> onTransactionsRestored;
    public static Action<PurchaseFailedEvent> onPurchaseFailed;
    public static Action<PurchaseEvent> onPurchaseCompleteEvent;
    public static Action<PurchasableItem> onPurchaseDeferred;

    public static PurchasableItem[] AllPurchasableItems { get; private set; } = new PurchasableItem[0];

    public static void Initialise()
    {
        TextAsset inventory = Resources.Load<TextAsset>("unibillInventory.json");
        JObject items = inventory != null && inventory.text.Length > 0 ? (JObject)JObject.Parse(inventory.text)["purchasableItems"] : new JObject();
        AllPurchasableItems = items.Properties().Select(p => new PurchasableItem
        {
            Id = p.Name, LocalId = p.Name, name = (string)p.Value["name"], localizedTitle = (string)p.Value["name"],
            localizedDescription = (string)p.Value["description"], isoCurrencySymbol = (string)p.Value["currency"],
            priceInLocalCurrency = (decimal)p.Value["price"], localizedPrice = (decimal)p.Value["price"],
            localizedPriceString = (string)p.Value["currency"] + " " + (string)p.Value["price"], AvailableToPurchase = true,
            PurchaseType = (PurchaseType)Enum.Parse(typeof(PurchaseType), (string)p.Value["@purchaseType"]),
        }).ToArray();
        Debug.Log("[Unibill] Initialise: no store; " + AllPurchasableItems.Length + " items");
        if (onBillerReady != null) onBillerReady(UnibillState.SUCCESS);
    }

    public static void initiatePurchase(PurchasableItem item, string developerPayload = "")
    {
        Debug.Log("[Unibill] initiatePurchase " + (item != null ? item.Id : "null") + ": unpaid");
        if (onPurchaseFailed != null) onPurchaseFailed(new PurchaseFailedEvent(item, PurchaseFailureReason.USER_CANCELLED, "no payment"));
    }

    public static void restoreTransactions()
    {
        Debug.Log("[Unibill] restoreTransactions: nothing to restore");
        if (onTransactionsRestored != null) onTransactionsRestored(true);
    }

    /// <summary>
    /// Always 0 here; Unibill counts the item's recorded purchases, so an owned non-consumable
    /// reads as never bought.
    /// </summary>
    public static int GetPurchaseCount(PurchasableItem item) { return 0; }
}
