/*
 * Runs the item tab of the lobby shop: it binds six fixed item slots from the scene hierarchy,
 * fills them from the lobby product list, and routes clicks either to the nickname-change flow or
 * to a purchase confirmation popup. InitConnectObject must run first, because SetProductStruct
 * reads the bound slot objects and the scroll view, and the click handlers read the ShopItem array
 * that SetProductStruct builds. A clicked object is identified by the trailing part of its name,
 * which is matched against the product ID constants. A nickname change validates the typed name,
 * reopening the input popup after each failure, before asking the request manager to buy the
 * nickname product.
 */
using UnityEngine;
using BlackSurvival;
using UnityEngine.UI;
using DG.Tweening;
using BlackSurvival.Model;
using PathologicalGames;
using UnityEngine.Advertisements;
using Valvador.Http;
using Valvador.Http.Extension;


public class Lobby_Tab_Shop_Item : MonoBehaviour {
    //U : UISprite, L : UILabel, UI : UIButton, T: UITexture

    const byte MAX_SHOP_TIEM_COUNT = 6;

    /// <summary>
    /// Slot indices shared by arrShopItemObj and arrShopItem; each value must stay below
    /// MAX_SHOP_TIEM_COUNT or the arrays are indexed out of range.
    /// </summary>
    const byte SHOP_OBJECT_INDEX_LIGHT_LUNCH_BOX = 0;
    const byte SHOP_OBJECT_INDEX_SUPPLY_BOX_OFFENCE = 1;
    const byte SHOP_OBJECT_INDEX_SUPPLY_BOX_DEFENCE = 2;
    const byte SHOP_OBJECT_INDEX_LIGHT_ICE_BOX = 3;
    const byte SHOP_OBJECT_INDEX_LIGHT_INVENTORY_EXTENDER = 4;
    const byte SHOP_OBJECT_INDEX_LIGHT_NICKNAME_CHANGE = 5;


    // 인게임 아이템 ID : 닉변권은 차후 유저 정보의 SidBuy등의 항목이므로, 처리하는 방식이 틀리다!
    private const string SHOP_PRODUCT_ID_NICNAME = "NCGM001";
    /// <summary>
    /// These IDs are compared with the name suffix of a clicked object in OnClickShopItem, so scene
    /// object names must end in these exact strings.
    /// </summary>
    private const string SHOP_PRODUCT_ID_LIGHT_LUNCH_BOX = "SBGD001";
    private const string SHOP_PRODUCT_ID_INVENTORY_EXTENDE = "IEGD001";
    private const string SHOP_PRODUCT_ID_ICE_BOX = "SBGM003";
    private const string SHOP_PRODUCT_ID_SUPPLY_BOX_OFFENCE = "SBGM001";
    private const string SHOP_PRODUCT_ID_SUPPLY_BOX_DFFENCE = "SBGM002";

    /// <summary>
    /// Backing field for the static Instance accessor, whose public setter lets callers replace it.
    /// </summary>
    private static Lobby_Tab_Shop_Item instance;
    GameObject[] arrShopItemObj;
    ShopItem[] arrShopItem;

    UIScrollView scrollView;
    public static Lobby_Tab_Shop_Item Instance
    {
        get { return instance; }
        set { instance = value; }        
    }

    /// <summary>
    /// Looks up the six slot objects by path under Scroll_Shop_Item, plus the scroll view itself.
    /// FindChild returns null for a path that does not exist, so reading .gameObject throws if a
    /// slot object is renamed or moved in the hierarchy.
    /// </summary>
    public void InitConnectObject()
    {
        arrShopItemObj = new GameObject[MAX_SHOP_TIEM_COUNT];
        // 임시 코드는 숫자가 부여된 이름을 사용한다.(하드 코딩 아님)
        arrShopItemObj[SHOP_OBJECT_INDEX_LIGHT_LUNCH_BOX]
            = gameObject.transform.FindChild("Scroll_Shop_Item/Obj_Shop_Item_Supply_1").gameObject;
        arrShopItemObj[SHOP_OBJECT_INDEX_SUPPLY_BOX_OFFENCE]
            = gameObject.transform.FindChild("Scroll_Shop_Item/Obj_Shop_Item_Supply_2").gameObject;
        arrShopItemObj[SHOP_OBJECT_INDEX_SUPPLY_BOX_DEFENCE] 
            = gameObject.transform.FindChild("Scroll_Shop_Item/Obj_Shop_Item_Supply_3").gameObject;
        arrShopItemObj[SHOP_OBJECT_INDEX_LIGHT_ICE_BOX]
            = gameObject.transform.FindChild("Scroll_Shop_Item/Obj_Shop_Item_Supply_4").gameObject;
        arrShopItemObj[SHOP_OBJECT_INDEX_LIGHT_INVENTORY_EXTENDER]
            = gameObject.transform.FindChild("Scroll_Shop_Item/Obj_Shop_Item_Etc_1").gameObject;
        arrShopItemObj[SHOP_OBJECT_INDEX_LIGHT_NICKNAME_CHANGE]
            = gameObject.transform.FindChild("Scroll_Shop_Item/Obj_Shop_Item_Etc_2").gameObject;
        scrollView = gameObject.transform.FindChild("Scroll_Shop_Item").GetComponent<UIScrollView>();
    }

    public void RefeshTotalUIDataInThisPanel()
    {
        SetProductStruct();
    }

    /// <summary>
    /// Rebuilds the slot array from scratch. Only the first six entries of TempProductList are
    /// examined, and each one goes into the slot chosen by its product ID rather than its position,
    /// so list order does not matter and a slot with no matching product stays null. Example: a
    /// list of [NCGM001, SBGD001] fills slot 5 and then slot 0, leaving slots 1 to 4 null.
    /// </summary>
    public void SetProductStruct()
    {
        ProductConfig temp = ProductConfig.NONE;
        arrShopItem = new ShopItem[MAX_SHOP_TIEM_COUNT];
        for (byte i = 0; i < MAX_SHOP_TIEM_COUNT; i++)
        {
            if (i < LobbyResult.TempProductList.Count)
            {
                // The string productId is converted to a ProductConfig value; an ID outside the
                // six cases matches no branch, and its entry is skipped.
                switch (ModelEncoder.ConvertToModel<ProductConfig>(temp, LobbyResult.TempProductList[i].productId))
                {
                    case BlackSurvival.Model.ProductConfig.SBGD001:
                        arrShopItem[SHOP_OBJECT_INDEX_LIGHT_LUNCH_BOX]
                            = new ShopItem(arrShopItemObj[SHOP_OBJECT_INDEX_LIGHT_LUNCH_BOX].transform, LobbyResult.TempProductList[i]);
                        continue;
                    case BlackSurvival.Model.ProductConfig.SBGM001:
                        arrShopItem[SHOP_OBJECT_INDEX_SUPPLY_BOX_OFFENCE]
                            = new ShopItem(arrShopItemObj[SHOP_OBJECT_INDEX_SUPPLY_BOX_OFFENCE].transform, LobbyResult.TempProductList[i]);
                        continue;
                    case BlackSurvival.Model.ProductConfig.SBGM002:
                        arrShopItem[SHOP_OBJECT_INDEX_SUPPLY_BOX_DEFENCE]
                            = new ShopItem(arrShopItemObj[SHOP_OBJECT_INDEX_SUPPLY_BOX_DEFENCE].transform, LobbyResult.TempProductList[i]);
                        continue;
                    case BlackSurvival.Model.ProductConfig.SBGM003:
                        arrShopItem[SHOP_OBJECT_INDEX_LIGHT_ICE_BOX]
                            = new ShopItem(arrShopItemObj[SHOP_OBJECT_INDEX_LIGHT_ICE_BOX].transform, LobbyResult.TempProductList[i]);
                        continue;
                    case BlackSurvival.Model.ProductConfig.IEGD001:
                        arrShopItem[SHOP_OBJECT_INDEX_LIGHT_INVENTORY_EXTENDER] 
                            = new ShopItem(arrShopItemObj[SHOP_OBJECT_INDEX_LIGHT_INVENTORY_EXTENDER].transform, LobbyResult.TempProductList[i]);
                        continue;
                    case BlackSurvival.Model.ProductConfig.NCGM001:
                        arrShopItem[SHOP_OBJECT_INDEX_LIGHT_NICKNAME_CHANGE]
                            = new ShopItem(arrShopItemObj[SHOP_OBJECT_INDEX_LIGHT_NICKNAME_CHANGE].transform, LobbyResult.TempProductList[i]);
                        continue;
                }
            }
        }
        // Resets the scroll view after the slots are rebuilt so the list starts from its initial
        // position.
        scrollView.ResetPosition();
    }

    /// <summary>
    /// Confirm callback of the nickname input popup. The checks run in this order and stop at the
    /// first failure: line feed, invalid characters, banned words, fewer than 2 characters, over
    /// the size limit of 16 passed to IsOverSizeANSI, and spaces. Each failure alert calls
    /// OnClickShowNickNamePopUp when closed, which returns the user to the input popup. Only the
    /// invalid-character and banned-word checks clear the input first.
    /// </summary>
    public void OnClickNickNameChange()
    {
        string changeNickName = PopUpControl.inst.GetInputValue();
  
        if(StringUtil.IsIncludedLineFeed(changeNickName)){
            PopUpControl.inst.Alert(LocalizationDB.Dynamic("불가능한 닉네임"), LocalizationDB.Dynamic("개행문자 입력은 불가능합니다."), OnClickShowNickNamePopUp);
            return;
        }
        if (!(StringUtil.IsVaildStr(changeNickName)))
        {
            PopUpControl.inst.ClearInput();
            PopUpControl.inst.Alert(LocalizationDB.Dynamic("불가능한 닉네임"), LocalizationDB.Dynamic("특수문자나 공백은 불가능합니다."), OnClickShowNickNamePopUp);
            return;
        }
        if (Crosstales.BadWord.BadWordController.Instance.IsBadWord(changeNickName, "Korean_NickName"))
        {
            PopUpControl.inst.ClearInput();
            PopUpControl.inst.Alert(LocalizationDB.Dynamic("경고"), LocalizationDB.Dynamic("닉네임에 금지 단어가 포함되어 있습니다."), OnClickShowNickNamePopUp);
            return;
        }
        if (changeNickName.Length < 2)
        {
            PopUpControl.inst.Alert(LocalizationDB.Dynamic("글자수 미만"), LocalizationDB.Dynamic("최소 2글자 이상\\n 닉네임을 설정해주세요."), OnClickShowNickNamePopUp);
            return;
        }
        if (StringUtil.IsOverSizeANSI(changeNickName, 16))
        {
            PopUpControl.inst.Alert(LocalizationDB.Dynamic("글자수 초과"), LocalizationDB.Dynamic("닉네임은 최대 8글자 입니다."), OnClickShowNickNamePopUp);
            return;
        }
        if (StringUtil.IsIncludedSpaceChar(changeNickName))
        {
            PopUpControl.inst.Alert(LocalizationDB.Dynamic("불가능한 닉네임"), LocalizationDB.Dynamic("닉네임에 공백은 불가능합니다."), OnClickShowNickNamePopUp);
            return;
        }

        // Only a name that has passed every check reaches the request that buys the nickname
        // product.
        Lobby_Request_Manager.Instance.ReqeustProductListAndShowPanelAfterBuy(ProductType.NICKNAME, ProductConfig.NCGM001);
    }
    
    // 클릭(UISprite_MoneyNickBadgeBox) 또는 닉변권 구매 이후 닉네임 변경창 표시
    public void OnClickShowNickNamePopUp()
    {
        // Registers OnClickNickNameChange as the confirm action, which forms a loop with the
        // validation alerts above.
        PopUpControl.inst.InputPopup(LocalizationDB.Dynamic("닉네임 변경"), "확인", false, OnClickNickNameChange);
    }
    /// <summary>
    /// Requires the slot at _ItemIndex to have been filled by SetProductStruct, because every popup
    /// argument is read from arrShopItem. The product is stored in the request manager before the
    /// popup opens, because the popup's confirm action BuyProductAfterSetProductID buys whatever
    /// product was stored there.
    /// </summary>
    private void OnClickSetItemProductAndShowSelectBuyPopUp(byte _ItemIndex)
    {
        Lobby_Request_Manager.Instance.SetSelectedCharProduct(arrShopItem[_ItemIndex].Shop_Item_Product);
        PopUpControl.inst.PurcharseSpritePopup(LocalizationDB.Dynamic("아이템"),
                                                arrShopItem[_ItemIndex].Shop_Item_Name,
                                                arrShopItem[_ItemIndex].Shop_Item_PopUp_Desc,
                                                arrShopItem[_ItemIndex].Shop_Item_Product.price,
                                                arrShopItem[_ItemIndex].Shop_Item_Product.purchaseMethod,
                                                arrShopItem[_ItemIndex].GetShopItemImgName(),
                                                Lobby_Request_Manager.Instance.BuyProductAfterSetProductID);
    }

    /// <summary>
    /// Plays the click sound, then dispatches on the trailing part of the clicked object's name.
    /// The nickname product opens the input popup directly instead of a purchase popup. A name that
    /// matches no case does nothing beyond the sound.
    /// </summary>
    public void OnClickShopItem(GameObject _gameObj)
    {
        SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
        switch (StringUtil.GetLastIndexString(_gameObj.name))
        {
            case "Close":
                MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel();
                break;
            case SHOP_PRODUCT_ID_NICNAME:
                OnClickShowNickNamePopUp();
                break;
            case SHOP_PRODUCT_ID_LIGHT_LUNCH_BOX:
                OnClickSetItemProductAndShowSelectBuyPopUp(SHOP_OBJECT_INDEX_LIGHT_LUNCH_BOX);
                break;
            case SHOP_PRODUCT_ID_SUPPLY_BOX_OFFENCE:
                OnClickSetItemProductAndShowSelectBuyPopUp(SHOP_OBJECT_INDEX_SUPPLY_BOX_OFFENCE);
                break;
            case SHOP_PRODUCT_ID_SUPPLY_BOX_DFFENCE:
                OnClickSetItemProductAndShowSelectBuyPopUp(SHOP_OBJECT_INDEX_SUPPLY_BOX_DEFENCE);
                break;
            case SHOP_PRODUCT_ID_ICE_BOX:
                OnClickSetItemProductAndShowSelectBuyPopUp(SHOP_OBJECT_INDEX_LIGHT_ICE_BOX);
                break;
            case SHOP_PRODUCT_ID_INVENTORY_EXTENDE:
                OnClickSetItemProductAndShowSelectBuyPopUp(SHOP_OBJECT_INDEX_LIGHT_INVENTORY_EXTENDER);
                break;
        }
    }
}
