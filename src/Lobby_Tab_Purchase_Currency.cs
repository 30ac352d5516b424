/*
 * Shows the currency shop as ten fixed UI slots, four for gold and six for gems, and fills each
 * from LobbyResult.TempProductList. Clicking a slot opens a purchase popup. InitConnectObject must
 * run first to find the slot objects and the scroll view. RefeshTotalUIDataInThisPanel then builds
 * the ShopItem array and scrolls to the position chosen by
 * Lobby_Tab_Purchase.Selected_Currency_Type. A click is mapped by name to a product ID constant
 * and then to a slot index, and the popup's confirm callback goes to the request manager.
 */
using UnityEngine;
using BlackSurvival.Model;

public class Lobby_Tab_Purchase_Currency : MonoBehaviour
{
    /// <summary>
    /// Size of both slot arrays. The index constants below cover 0 to 9, with gold in 0 to 3 and
    /// gems in 4 to 9.
    /// </summary>
    private const byte MAX_PURCHASE_OBJECT_COUNT = 10;
	
    private const byte PURCHASE_OBJECT_INDEX_GOLD1 = 0;
    private const byte PURCHASE_OBJECT_INDEX_GOLD2 = 1;
    private const byte PURCHASE_OBJECT_INDEX_GOLD3 = 2;
    private const byte PURCHASE_OBJECT_INDEX_GOLD4 = 3;

    private const byte PURCHASE_OBJECT_INDEX_GEM1 = 4;
    private const byte PURCHASE_OBJECT_INDEX_GEM2 = 5;
    private const byte PURCHASE_OBJECT_INDEX_GEM3 = 6;
    private const byte PURCHASE_OBJECT_INDEX_GEM4 = 7;
    private const byte PURCHASE_OBJECT_INDEX_GEM5 = 8;
    private const byte PURCHASE_OBJECT_INDEX_GEM6 = 9;

    private static Lobby_Tab_Purchase_Currency instance;

    /// <summary>
    /// Compared against the key StringUtil.GetLastIndexString derives from a clicked button's name;
    /// each ID selects the slot with the same gold or gem number.
    /// </summary>
    private const string SHOP_PRODUCT_ID_GOLD1 = "GDGM001";
    private const string SHOP_PRODUCT_ID_GOLD2 = "GDGM002";
    private const string SHOP_PRODUCT_ID_GOLD3 = "GDGM003";
    private const string SHOP_PRODUCT_ID_GOLD4 = "GDGM004";

    private const string SHOP_PRODUCT_ID_GEM1 = "GMIP001";
    private const string SHOP_PRODUCT_ID_GEM2 = "GMIP002";
    private const string SHOP_PRODUCT_ID_GEM3 = "GMIP003";
    private const string SHOP_PRODUCT_ID_GEM4 = "GMIP004";
    private const string SHOP_PRODUCT_ID_GEM5 = "GMIP005";
    private const string SHOP_PRODUCT_ID_GEM6 = "GMIP006";

    /// <summary>
    /// Slot objects under the scroll view, indexed by the slot constants and filled once by
    /// InitConnectObject.
    /// </summary>
    private GameObject[] arrPurchaseItemObj;
    /// <summary>
    /// Rebuilt by each SetProductStruct call. A slot stays null when no listed product maps to it.
    /// </summary>
    private ShopItem[] arrPurchaseItem;

    public UIScrollView scrollViewPurchaseCurrency;

    public Lobby_Tab_Purchase_Currency()
    {
    }
    public static Lobby_Tab_Purchase_Currency Instance
    {
        get { return instance; }
        set { instance = value; }
    }
    public void InitConnectObject()
    {
        // Child paths are fixed. If a child is not found, FindChild returns null and the following
        // member access throws.
        scrollViewPurchaseCurrency = transform.FindChild("Scroll_Purchase_Currency").GetComponent<UIScrollView>();

        arrPurchaseItemObj = new GameObject[MAX_PURCHASE_OBJECT_COUNT];

        arrPurchaseItemObj[PURCHASE_OBJECT_INDEX_GOLD1] = transform.FindChild("Scroll_Purchase_Currency/Obj_Buy_Currency_Gold_1").gameObject;
        arrPurchaseItemObj[PURCHASE_OBJECT_INDEX_GOLD2] = transform.FindChild("Scroll_Purchase_Currency/Obj_Buy_Currency_Gold_2").gameObject;
        arrPurchaseItemObj[PURCHASE_OBJECT_INDEX_GOLD3] = transform.FindChild("Scroll_Purchase_Currency/Obj_Buy_Currency_Gold_3").gameObject;
        arrPurchaseItemObj[PURCHASE_OBJECT_INDEX_GOLD4] = transform.FindChild("Scroll_Purchase_Currency/Obj_Buy_Currency_Gold_4").gameObject;

        arrPurchaseItemObj[PURCHASE_OBJECT_INDEX_GEM1] = transform.FindChild("Scroll_Purchase_Currency/Obj_Purchase_InApp_Currency_Gem_1").gameObject;
        arrPurchaseItemObj[PURCHASE_OBJECT_INDEX_GEM2] = transform.FindChild("Scroll_Purchase_Currency/Obj_Purchase_InApp_Currency_Gem_2").gameObject;
        arrPurchaseItemObj[PURCHASE_OBJECT_INDEX_GEM3] = transform.FindChild("Scroll_Purchase_Currency/Obj_Purchase_InApp_Currency_Gem_3").gameObject;
        arrPurchaseItemObj[PURCHASE_OBJECT_INDEX_GEM4] = transform.FindChild("Scroll_Purchase_Currency/Obj_Purchase_InApp_Currency_Gem_4").gameObject;
        arrPurchaseItemObj[PURCHASE_OBJECT_INDEX_GEM5] = transform.FindChild("Scroll_Purchase_Currency/Obj_Purchase_InApp_Currency_Gem_5").gameObject;
        arrPurchaseItemObj[PURCHASE_OBJECT_INDEX_GEM6] = transform.FindChild("Scroll_Purchase_Currency/Obj_Purchase_InApp_Currency_Gem_6").gameObject;
    }

    public void RefeshTotalUIDataInThisPanel()
    {
        // Rebuilds every slot from the current product list, then repositions the scroll view.
        SetProductStruct();
        RefeshScrollView_Focus();
    }
	private void RefeshScrollView_Focus()
	{
		// Adds a SpringPanel once if absent, so the GetComponent<SpringPanel>() calls below always
		// find one.
		if (!scrollViewPurchaseCurrency.GetComponent<SpringPanel>())
		{
			scrollViewPurchaseCurrency.gameObject.AddComponent<SpringPanel>();
		}

		// GEM aims the spring at the fixed offset (0, 362), and any other purchase method aims at
		// (0, 0).
		if (Lobby_Tab_Purchase.Instance.Selected_Currency_Type == PurchaseMethod.GEM)
		{
			scrollViewPurchaseCurrency.GetComponent<SpringPanel>().target = new Vector2(0, 362);
		}
		else
		{
			scrollViewPurchaseCurrency.GetComponent<SpringPanel>().target = new Vector2(0, 0);
		}
		// Turning the component off and on makes Unity run its disable and enable handlers, so the
		// spring runs again toward the new target even if it was already enabled.
		scrollViewPurchaseCurrency.GetComponent<SpringPanel>().enabled = false;
		scrollViewPurchaseCurrency.GetComponent<SpringPanel>().enabled = true;
	}
    public void SetProductStruct()
    {
        ProductConfig products = ProductConfig.NONE;
        // A fresh array on each call, so slots filled by an earlier call do not carry over.
        arrPurchaseItem = new ShopItem[MAX_PURCHASE_OBJECT_COUNT];

        // Reads at most the first ten list entries, and shorter lists simply end early. The slot
        // comes from the product ID, not the list position: a GMIP003 entry at list index 0 still
        // lands in slot 6. A repeated ID overwrites the earlier slot, and IDs outside the ten
        // cases are skipped.
        for (byte i = 0; i < MAX_PURCHASE_OBJECT_COUNT; i++)
        {
            if (i < LobbyResult.TempProductList.Count)
            {
                switch (ModelEncoder.ConvertToModel<ProductConfig>(products, LobbyResult.TempProductList[i].productId))
                {
                    case ProductConfig.GDGM001:
                        arrPurchaseItem[PURCHASE_OBJECT_INDEX_GOLD1] = new ShopItem(arrPurchaseItemObj[PURCHASE_OBJECT_INDEX_GOLD1].transform, LobbyResult.TempProductList[i]);
                        break;

                    case ProductConfig.GDGM002:
                        arrPurchaseItem[PURCHASE_OBJECT_INDEX_GOLD2] = new ShopItem(arrPurchaseItemObj[PURCHASE_OBJECT_INDEX_GOLD2].transform, LobbyResult.TempProductList[i]);
                        break;

                    case ProductConfig.GDGM003:
                        arrPurchaseItem[PURCHASE_OBJECT_INDEX_GOLD3] = new ShopItem(arrPurchaseItemObj[PURCHASE_OBJECT_INDEX_GOLD3].transform, LobbyResult.TempProductList[i]);
                        break;

                    case ProductConfig.GDGM004:
                        arrPurchaseItem[PURCHASE_OBJECT_INDEX_GOLD4] = new ShopItem(arrPurchaseItemObj[PURCHASE_OBJECT_INDEX_GOLD4].transform, LobbyResult.TempProductList[i]);
                        break;

                    case ProductConfig.GMIP001:
                        arrPurchaseItem[PURCHASE_OBJECT_INDEX_GEM1] = new ShopItem(arrPurchaseItemObj[PURCHASE_OBJECT_INDEX_GEM1].transform, LobbyResult.TempProductList[i]);
                        break;

                    case ProductConfig.GMIP002:
                        arrPurchaseItem[PURCHASE_OBJECT_INDEX_GEM2] = new ShopItem(arrPurchaseItemObj[PURCHASE_OBJECT_INDEX_GEM2].transform, LobbyResult.TempProductList[i]);
                        break;

                    case ProductConfig.GMIP003:
                        arrPurchaseItem[PURCHASE_OBJECT_INDEX_GEM3] = new ShopItem(arrPurchaseItemObj[PURCHASE_OBJECT_INDEX_GEM3].transform, LobbyResult.TempProductList[i]);
                        break;

                    case ProductConfig.GMIP004:
                        arrPurchaseItem[PURCHASE_OBJECT_INDEX_GEM4] = new ShopItem(arrPurchaseItemObj[PURCHASE_OBJECT_INDEX_GEM4].transform, LobbyResult.TempProductList[i]);
                        break;

                    case ProductConfig.GMIP005:
                        arrPurchaseItem[PURCHASE_OBJECT_INDEX_GEM5] = new ShopItem(arrPurchaseItemObj[PURCHASE_OBJECT_INDEX_GEM5].transform, LobbyResult.TempProductList[i]);
                        break;

                    case ProductConfig.GMIP006:
                        arrPurchaseItem[PURCHASE_OBJECT_INDEX_GEM6] = new ShopItem(arrPurchaseItemObj[PURCHASE_OBJECT_INDEX_GEM6].transform, LobbyResult.TempProductList[i]);
                        break;

                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Receives a slot index from OnClickPurchaseCurrency. SetProductStruct must already have
    /// filled that slot, because its ShopItem is read without a check.
    /// </summary>
    private void OnClickSetItemProductAndShowSelectBuyPopUp(byte _ItemIndex)
    {
        // On desktop devices, indices above GEM1 (5 to 9, GEM2 to GEM6) show a localized alert and
        // return. Gold slots and GEM1 continue.
        if (SystemInfo.deviceType == DeviceType.Desktop && _ItemIndex > PURCHASE_OBJECT_INDEX_GEM1)
        {
            PopUpControl.inst.AlertNoCallback(LocalizationDB.Dynamic("준비중입니다."));
            return;
        }
        // The product is stored with the request manager before the popup opens, so the selection
        // is already set when the confirm callback BuyProductAfterSetProductID runs.
        MonoBehaviourInstance<Lobby_Request_Manager>.Instance.SetSelectedCharProduct(arrPurchaseItem[_ItemIndex].Shop_Item_Product);

        // Starts as the product's raw price number and changes only when Lobby_InAppPurchase finds
        // an item for the product ID.
        string strPrice = arrPurchaseItem[_ItemIndex].Shop_Item_Product.price.ToString();
		
		if(MonoBehaviourInstance<Lobby_InAppPurchase>.Instance.GetItemById(arrPurchaseItem[_ItemIndex].Shop_Item_Product.productId) != null)
		{
			// With Korean as the language, the raw number gets a fixed suffix; otherwise the
			// store's localizedPriceString replaces it. If no store item is found, the plain
			// number is shown in every language.
			if (LocalizationDB.language == SupportLanguage.Korean)
			{
				strPrice += "원";
			}
			else
			{
				strPrice = MonoBehaviourInstance<Lobby_InAppPurchase>.Instance.GetItemById(arrPurchaseItem[_ItemIndex].Shop_Item_Product.productId).localizedPriceString;
			}
		}

        // Name, description, price text, purchase method and image name all come from the chosen
        // slot.
        PopUpControl.inst.PurcharseSpritePopup(
            LocalizationDB.Dynamic("구매"),
            arrPurchaseItem[_ItemIndex].Shop_Item_Name,
            arrPurchaseItem[_ItemIndex].Shop_Item_PopUp_Desc,
            strPrice,
            arrPurchaseItem[_ItemIndex].Shop_Item_Product.purchaseMethod,
            arrPurchaseItem[_ItemIndex].GetShopItemImgName(),
            MonoBehaviourInstance<Lobby_Request_Manager>.Instance.BuyProductAfterSetProductID);
    }

    /// <summary>
    /// Handles the panel's buttons. Close closes the top panel through LayerControl, each product
    /// ID opens its slot's popup, and unmatched names do nothing.
    /// </summary>
    private void OnClickPurchaseCurrency(GameObject _gameObj)
    {
        SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
        switch (StringUtil.GetLastIndexString(_gameObj.name))
        {
            case "Close":
                MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel();
                break;

            case SHOP_PRODUCT_ID_GOLD1:
                OnClickSetItemProductAndShowSelectBuyPopUp(PURCHASE_OBJECT_INDEX_GOLD1);
                break;
            case SHOP_PRODUCT_ID_GOLD2:
                OnClickSetItemProductAndShowSelectBuyPopUp(PURCHASE_OBJECT_INDEX_GOLD2);
                break;
            case SHOP_PRODUCT_ID_GOLD3:
                OnClickSetItemProductAndShowSelectBuyPopUp(PURCHASE_OBJECT_INDEX_GOLD3);
                break;
            case SHOP_PRODUCT_ID_GOLD4:
                OnClickSetItemProductAndShowSelectBuyPopUp(PURCHASE_OBJECT_INDEX_GOLD4);
                break;

            case SHOP_PRODUCT_ID_GEM1:
                OnClickSetItemProductAndShowSelectBuyPopUp(PURCHASE_OBJECT_INDEX_GEM1);
                break;

            case SHOP_PRODUCT_ID_GEM2:
                OnClickSetItemProductAndShowSelectBuyPopUp(PURCHASE_OBJECT_INDEX_GEM2);
                break;

            case SHOP_PRODUCT_ID_GEM3:
                OnClickSetItemProductAndShowSelectBuyPopUp(PURCHASE_OBJECT_INDEX_GEM3);
                break;

            case SHOP_PRODUCT_ID_GEM4:
                OnClickSetItemProductAndShowSelectBuyPopUp(PURCHASE_OBJECT_INDEX_GEM4);
                break;

            case SHOP_PRODUCT_ID_GEM5:
                OnClickSetItemProductAndShowSelectBuyPopUp(PURCHASE_OBJECT_INDEX_GEM5);
                break;

            case SHOP_PRODUCT_ID_GEM6:
                OnClickSetItemProductAndShowSelectBuyPopUp(PURCHASE_OBJECT_INDEX_GEM6);
                break;
        }
    }
}
