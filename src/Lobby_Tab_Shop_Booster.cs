/*
 * Shows the booster tab of the lobby shop as nine fixed slots under Scroll_Shop_Booster: four gold
 * boosters, four exp boosters and one revive item. Each slot is tied by a constant index to a
 * scene object and to a product ID. InitConnectObject must run first to find those objects and set
 * the section titles. SetProductStruct then matches LobbyResult.TempProductList entries to slots
 * by product ID. OnClickShopBooster routes clicks by object name and blocks a purchase while that
 * kind of booster is still running. Otherwise it passes the slot to
 * OnClickSetItemProductAndShowSelectBuyPopUp, which applies the league rule and opens the purchase
 * popup.
 */
using UnityEngine;
using System;
using BlackSurvival.Model;

public class Lobby_Tab_Shop_Booster : MonoBehaviour
{
    // 부스터 아이템 오브젝트 인덱스
    //Lobby_Tab_Shop_Booster 스크립트와 Obj_Shop_Booster_List에 오브젝트 위치를 잘 확인하면서 해야함.
    private const byte MAX_SHOP_BOOSTER_COUNT = 9;

    /// <summary>
    /// Slot indexes run 0–3 for gold, 4–7 for exp and 8 for revive, all below
    /// MAX_SHOP_BOOSTER_COUNT. The exp range check in OnClickSetItemProductAndShowSelectBuyPopUp
    /// relies on 4 to 7 being contiguous, so keep the groups in this order.
    /// </summary>
    private const byte SHOP_BOOSTER_GOLD_OBJECT_INDEX_1   = 0;
    private const byte SHOP_BOOSTER_GOLD_OBJECT_INDEX_2   = 1;
    private const byte SHOP_BOOSTER_GOLD_OBJECT_INDEX_3   = 2;
    private const byte SHOP_BOOSTER_GOLD_OBJECT_INDEX_4   = 3;

    private const byte SHOP_BOOSTER_EXP_OBJECT_INDEX_1    = 4;
    private const byte SHOP_BOOSTER_EXP_OBJECT_INDEX_2    = 5;
    private const byte SHOP_BOOSTER_EXP_OBJECT_INDEX_3    = 6;
    private const byte SHOP_BOOSTER_EXP_OBJECT_INDEX_4    = 7;

    private const byte SHOP_BOOSTER_REVIVE_OBJECT_INDEX_1 = 8;

    /// <summary>
    /// These IDs are matched against the end of clicked button names in OnClickShopBooster and
    /// correspond to the ProductConfig cases in SetProductStruct. Each ID must pair with the same
    /// slot index in both switches.
    /// </summary>
    private const string SHOP_PRODUCT_ID_GOLD_BOOSTER_GAME_10   = "GBGM001";
    private const string SHOP_PRODUCT_ID_GOLD_BOOSTER_GAME_100  = "GBGM002";
    private const string SHOP_PRODUCT_ID_GOLD_BOOSTER_DAY_1     = "GBGM003";
    private const string SHOP_PRODUCT_ID_GOLD_BOOSTER_DAY_10    = "GBGM004";

    private const string SHOP_PRODUCT_ID_EXP_BOOSTER_GAME_10    = "EBGM001";
    private const string SHOP_PRODUCT_ID_EXP_BOOSTER_GAME_100   = "EBGM002";
    private const string SHOP_PRODUCT_ID_EXP_BOOSTER_DAY_1      = "EBGM003";
    private const string SHOP_PRODUCT_ID_EXP_BOOSTER_DAY_10     = "EBGM004";

    private const string SHOP_PRODUCT_ID_REVIVE_BOOSTER_DAY_30  = "RVIP001";

    public static Lobby_Tab_Shop_Booster Instance { get; set; }

    /// <summary>
    /// Scene objects per slot are filled once by InitConnectObject. arrShopBoosterItem holds the
    /// matching ShopItem wrappers and is rebuilt on every SetProductStruct call.
    /// </summary>
    GameObject[] arrShopBoosterItemObj;
    ShopItem[] arrShopBoosterItem;
    
    UILabel lbBoosterItem_Gold_Title;
    UILabel lbBoosterItem_Exp_Title;
    UILabel lbBoosterItem_Revive_Title;
    UIScrollView scrollView;

    /// <summary>
    /// 상점 아이템 부스터 오브젝트들 처음 한번만 연결
    /// </summary>
    public void InitConnectObject()
    {
        // Every FindChild path must exist under this object. A missing child returns null, so
        // .gameObject throws and leaves the later slots, the scroll view and the titles unset.
        arrShopBoosterItemObj = new GameObject[MAX_SHOP_BOOSTER_COUNT];

        //<<--부스터 목록별 버튼 게임 오브젝트-->>

        //====================================
        // 재료 강화 버튼 목록
        //====================================
        arrShopBoosterItemObj[ SHOP_BOOSTER_GOLD_OBJECT_INDEX_1 ]   = base.gameObject.transform.FindChild( "Scroll_Shop_Booster/Obj_Shop_Booster_Gold_1"  ).gameObject;
        arrShopBoosterItemObj[ SHOP_BOOSTER_GOLD_OBJECT_INDEX_2 ]   = base.gameObject.transform.FindChild( "Scroll_Shop_Booster/Obj_Shop_Booster_Gold_2"  ).gameObject;
        arrShopBoosterItemObj[ SHOP_BOOSTER_GOLD_OBJECT_INDEX_3 ]  = base.gameObject.transform.FindChild( "Scroll_Shop_Booster/Obj_Shop_Booster_Gold_3"  ).gameObject;
        arrShopBoosterItemObj[ SHOP_BOOSTER_GOLD_OBJECT_INDEX_4 ]  = base.gameObject.transform.FindChild( "Scroll_Shop_Booster/Obj_Shop_Booster_Gold_4"  ).gameObject;

        //====================================
        // 실험 재료 강화 버튼 목록 
        //====================================
        arrShopBoosterItemObj[ SHOP_BOOSTER_EXP_OBJECT_INDEX_1 ]    = base.gameObject.transform.FindChild( "Scroll_Shop_Booster/Obj_Shop_Booster_Diary_1" ).gameObject;
        arrShopBoosterItemObj[ SHOP_BOOSTER_EXP_OBJECT_INDEX_2 ]    = base.gameObject.transform.FindChild( "Scroll_Shop_Booster/Obj_Shop_Booster_Diary_2" ).gameObject;
        arrShopBoosterItemObj[ SHOP_BOOSTER_EXP_OBJECT_INDEX_3 ]   = base.gameObject.transform.FindChild( "Scroll_Shop_Booster/Obj_Shop_Booster_Diary_3"  ).gameObject;
        arrShopBoosterItemObj[ SHOP_BOOSTER_EXP_OBJECT_INDEX_4 ]   = base.gameObject.transform.FindChild( "Scroll_Shop_Booster/Obj_Shop_Booster_Diary_4"  ).gameObject;

        //====================================
        // 보조 연구원
        //====================================
        arrShopBoosterItemObj[ SHOP_BOOSTER_REVIVE_OBJECT_INDEX_1 ] = base.gameObject.transform.FindChild( "Scroll_Shop_Booster/Obj_Shop_Booster_Revival" ).gameObject;
        //<<--부스터 목록별 버튼 게임 오브젝트 끝-->>

        scrollView = base.gameObject.transform.FindChild("Scroll_Shop_Booster").GetComponent<UIScrollView>();
        
        //<<--부스터 목록별 구분 타이틀 라벨 오브젝트-->>
        lbBoosterItem_Gold_Title = base.transform.FindChild( "Scroll_Shop_Booster/Bg_Shop_Booster_Gold_Title/Label_Shop_Booster_Gold_Title" ).GetComponent<UILabel>();
        lbBoosterItem_Exp_Title = base.transform.FindChild( "Scroll_Shop_Booster/Bg_Shop_Booster_Diary_Title/Label_Shop_Booster_Diary_Title" ).GetComponent<UILabel>();
        lbBoosterItem_Revive_Title = base.transform.FindChild( "Scroll_Shop_Booster/Bg_Shop_Booster_Researcher_Title/Label_Shop_Booster_Researcher_Title" ).GetComponent<UILabel>();
        //<<--부스터 목록별 구분 타이틀 라벨 오브젝트 끝-->>

        lbBoosterItem_Gold_Title.text = LocalizationDB.Dynamic("Lobby_LUI/Shop/Booster_Gold");
        lbBoosterItem_Exp_Title.text  = LocalizationDB.Dynamic("Lobby_LUI/Shop/Booster_Exp");
        lbBoosterItem_Revive_Title.text = LocalizationDB.Dynamic("Lobby_LUI/Shop/Booster_Revive");
    }
    
    /// <summary>
    /// 프로덕트 아이템 정보 읽어와 상점에 출력 해주는 함수(초기화)
    /// </summary>
    public void RefeshTotalUIDataInThisPanel()
    {
        // Only slot data is rebuilt here; the scene objects found by InitConnectObject are reused.
        SetProductStruct();
    }
    
    /// <summary>
    /// 프로덕트 아이템 부스터 구조체에 상세 정보를 각 아이템에게 넣어줌
    /// </summary>
    public void SetProductStruct()
    {
        // This is handed to ModelEncoder.ConvertToModel together with each productId; the switch
        // uses only the returned ProductConfig.
        ProductConfig eProductConfig = ProductConfig.NONE;
        // A fresh array is made on each call, so a slot whose product is not in the list stays
        // null rather than keeping an earlier ShopItem.
        arrShopBoosterItem = new ShopItem[MAX_SHOP_BOOSTER_COUNT];

        // Only the first nine list entries are examined, but placement is by product ID, not by
        // position. For example, RVIP001 at list index 2 still lands in slot 8, while one at list
        // index 10 is never reached.
        for (byte idx = 0; idx < MAX_SHOP_BOOSTER_COUNT; idx++)
        {
            // This guards a list shorter than nine: the remaining indexes are skipped instead of
            // being read out of range.
            if (idx >= LobbyResult.TempProductList.Count)
            {
                continue;
            }
            
            // If two entries share an ID, the later one overwrites the slot.
            switch (ModelEncoder.ConvertToModel<BlackSurvival.Model.ProductConfig>(eProductConfig, LobbyResult.TempProductList[idx].productId))
            {   
                //====================================
                // 재료 강화 버튼 목록
                //====================================
                case BlackSurvival.Model.ProductConfig.GBGM001:
                    arrShopBoosterItem[SHOP_BOOSTER_GOLD_OBJECT_INDEX_1] = new ShopItem( arrShopBoosterItemObj [SHOP_BOOSTER_GOLD_OBJECT_INDEX_1].transform, LobbyResult.TempProductList[idx] );
                    break;
                
                case BlackSurvival.Model.ProductConfig.GBGM002:
                    arrShopBoosterItem[SHOP_BOOSTER_GOLD_OBJECT_INDEX_2] = new ShopItem( arrShopBoosterItemObj [SHOP_BOOSTER_GOLD_OBJECT_INDEX_2].transform, LobbyResult.TempProductList[idx] );
                    break;

                case BlackSurvival.Model.ProductConfig.GBGM003:
                    arrShopBoosterItem[SHOP_BOOSTER_GOLD_OBJECT_INDEX_3] = new ShopItem( arrShopBoosterItemObj [SHOP_BOOSTER_GOLD_OBJECT_INDEX_3].transform, LobbyResult.TempProductList[idx] );
                    break;

                case BlackSurvival.Model.ProductConfig.GBGM004:
                    arrShopBoosterItem[SHOP_BOOSTER_GOLD_OBJECT_INDEX_4] = new ShopItem( arrShopBoosterItemObj [SHOP_BOOSTER_GOLD_OBJECT_INDEX_4].transform, LobbyResult.TempProductList[idx] );
                    break;
                
                //====================================
                // 실험 재료 강화 버튼 목록 
                //====================================
                case BlackSurvival.Model.ProductConfig.EBGM001:
                    arrShopBoosterItem[SHOP_BOOSTER_EXP_OBJECT_INDEX_1] = new ShopItem( arrShopBoosterItemObj[SHOP_BOOSTER_EXP_OBJECT_INDEX_1].transform, LobbyResult.TempProductList[idx] );
                    break;

                case BlackSurvival.Model.ProductConfig.EBGM002:
                    arrShopBoosterItem[SHOP_BOOSTER_EXP_OBJECT_INDEX_2] = new ShopItem( arrShopBoosterItemObj[SHOP_BOOSTER_EXP_OBJECT_INDEX_2].transform, LobbyResult.TempProductList[idx] );
                    break;

                case BlackSurvival.Model.ProductConfig.EBGM003:
                    arrShopBoosterItem[SHOP_BOOSTER_EXP_OBJECT_INDEX_3] = new ShopItem( arrShopBoosterItemObj[SHOP_BOOSTER_EXP_OBJECT_INDEX_3].transform, LobbyResult.TempProductList[idx] );
                    break;

                case BlackSurvival.Model.ProductConfig.EBGM004:
                    arrShopBoosterItem[SHOP_BOOSTER_EXP_OBJECT_INDEX_4] = new ShopItem( arrShopBoosterItemObj[SHOP_BOOSTER_EXP_OBJECT_INDEX_4].transform, LobbyResult.TempProductList[idx] );
                    break;

                //====================================
                // 보조 연구원
                //====================================
                case BlackSurvival.Model.ProductConfig.RVIP001:
                    arrShopBoosterItem[SHOP_BOOSTER_REVIVE_OBJECT_INDEX_1] = new ShopItem( arrShopBoosterItemObj[SHOP_BOOSTER_REVIVE_OBJECT_INDEX_1].transform, LobbyResult.TempProductList[idx] );
                    break;

                // Products of any other kind in the list are ignored by this tab.
                default: 
                    break;
            }
        }

        // Returns the scroll view to its start after the slots are refilled.
        scrollView.ResetPosition();
    }
    
    
    /// <summary>
    /// 부스터 상품 선택별 아이템 ID 설정해주고, 선택 아이템별 구매하기 팝업창을 활성시키는 함수
    /// </summary>
    private void OnClickSetItemProductAndShowSelectBuyPopUp(byte _ItemIndex)
    {
        // This covers slots 4 through 7 inclusive. Index 7 passes because 7 < 7 + 1, while index 8
        // (revive) does not.
        if (_ItemIndex >= SHOP_BOOSTER_EXP_OBJECT_INDEX_1 && _ItemIndex < SHOP_BOOSTER_EXP_OBJECT_INDEX_4 + 1) // 실험 재료 강화 지원금 아이템 선택
        {
            // Exp boosters are refused when the league value, cast to int, is above 25. The revive
            // check below refuses 25 or below, so any league value is blocked from exactly one of
            // the two item kinds.
            if ((int)LobbyResult.user.league > 25)
            {
                PopUpControl.inst.Alert(LocalizationDB.Dynamic("구매 불가"), LocalizationDB.Dynamic("육식리그는 경험치 부스터 아이템\\n 구매가 불가능합니다."));
                return;
            }
        }

        if (_ItemIndex == SHOP_BOOSTER_REVIVE_OBJECT_INDEX_1)   // 보조 연구원 아이템 선택 시 초식리그는 구매하지 못하게 막음
        {
            if ((int)LobbyResult.user.league <= 25)
            {
                PopUpControl.inst.Alert(LocalizationDB.Dynamic("구매 불가"), LocalizationDB.Dynamic("초식리그는 보조 연구원 아이템\\n 구매가 불가능합니다."));
                return;
            }
        }

        // The chosen product is stored on Lobby_Request_Manager before the popup opens. The
        // popup's confirm callback is a parameterless method of that same manager.
        MonoBehaviourInstance<Lobby_Request_Manager>.Instance.SetSelectedCharProduct( arrShopBoosterItem[_ItemIndex].Shop_Item_Product );
        PopUpControl.inst.PurcharseSpritePopup(
            LocalizationDB.Dynamic("부스터"),
            arrShopBoosterItem[_ItemIndex].Shop_Item_Name, 
            arrShopBoosterItem[_ItemIndex].Shop_Item_PopUp_Desc, 
            arrShopBoosterItem[ _ItemIndex ].Shop_Item_Product.price, 
            arrShopBoosterItem[ _ItemIndex ].Shop_Item_Product.purchaseMethod,
            arrShopBoosterItem[_ItemIndex].GetShopItemImgName(),
            new EventDelegate.Callback( MonoBehaviourInstance<Lobby_Request_Manager>.Instance.BuyProductAfterSetProductID ) );
    }

    /// <summary>
    /// 상점 부스터 오브젝트 클릭 시 체크해준 후 OnClickSetItemProductAndShowSelectBuyPopUp에 보내 구매하기 팝업창 출력 함수
    /// </summary>
    public void OnClickShopBooster( GameObject _gameObj )
    {
        // The click sound plays before routing, even for names that match no case.
        SoundManager.Instance.PlaySoundFX( SoundFXType.UI_BTN );
        // The string that StringUtil.GetLastIndexString derives from the clicked object's name is
        // matched against "Close" and the product ID constants. Button names must therefore end in
        // a form that yields those exact IDs.
        switch ( StringUtil.GetLastIndexString( _gameObj.name ) )
        {
            case "Close":
                MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel();
                break;

            //====================================
            // 재료 강화 버튼 목록
            //====================================
            case SHOP_PRODUCT_ID_GOLD_BOOSTER_GAME_10:
                // Gold buttons go through BuyGoldBosster, which checks for a running gold booster
                // before the popup can open.
                BuyGoldBosster( SHOP_BOOSTER_GOLD_OBJECT_INDEX_1 );
                break;

            case SHOP_PRODUCT_ID_GOLD_BOOSTER_GAME_100:
                BuyGoldBosster( SHOP_BOOSTER_GOLD_OBJECT_INDEX_2 );
                break;

            case SHOP_PRODUCT_ID_GOLD_BOOSTER_DAY_1:
                BuyGoldBosster( SHOP_BOOSTER_GOLD_OBJECT_INDEX_3 );
                break;

            case SHOP_PRODUCT_ID_GOLD_BOOSTER_DAY_10:
                BuyGoldBosster( SHOP_BOOSTER_GOLD_OBJECT_INDEX_4 );
                break;

            //====================================
            // 실험 재료 강화 버튼 목록 
            //====================================
            case SHOP_PRODUCT_ID_EXP_BOOSTER_GAME_10:
                // Exp buttons go through BuyExpBooster, which checks the league rank booster
                // counters before the popup can open.
                BuyExpBooster( SHOP_BOOSTER_EXP_OBJECT_INDEX_1 );
                break;

            case SHOP_PRODUCT_ID_EXP_BOOSTER_GAME_100:
                BuyExpBooster( SHOP_BOOSTER_EXP_OBJECT_INDEX_2 );
                break;

            case SHOP_PRODUCT_ID_EXP_BOOSTER_DAY_1:
                BuyExpBooster( SHOP_BOOSTER_EXP_OBJECT_INDEX_3 );
                break;

            case SHOP_PRODUCT_ID_EXP_BOOSTER_DAY_10:
                BuyExpBooster( SHOP_BOOSTER_EXP_OBJECT_INDEX_4 );
                break;

            //====================================
            // 보조 연구원
            //====================================
            case SHOP_PRODUCT_ID_REVIVE_BOOSTER_DAY_30: // 초식리그 구매 시 나타나는 문구 : 초식리그는 보조 연구원 아이템 구매 불가능
                // A revive purchase is refused while freeReviveExpirationTime lies after the local
                // DateTime.Now. The alert shows the remaining time formatted by
                // Lobby_Data_Checker.
                if (LobbyResult.freeReviveExpirationTime > DateTime.Now)
                {
                    PopUpControl.inst.AlertNoCallback( LocalizationDB.StringFormat( "보조연구원남음", MonoBehaviourInstance<Lobby_Data_Checker>.Instance.GetBoosterItemRemainTime( LobbyResult.freeReviveExpirationTime ) ) );
                    break;
                }
                
                // Otherwise the league check in the popup method still applies to this slot.
                OnClickSetItemProductAndShowSelectBuyPopUp(SHOP_BOOSTER_REVIVE_OBJECT_INDEX_1);
                break;

            default: break;
        }
    }
    /// <summary>
    /// A new gold booster cannot be bought while either the remaining use count or the remaining
    /// timer seconds is positive. Despite its name, productID is a slot index (0–3) passed on
    /// unchanged.
    /// </summary>
    private void BuyGoldBosster(byte productID)
    {
        if (LobbyResult.user.goldBoosterRemainCount > 0 || LobbyResult.user.goldBoostTimerRemainSeconds > 0)
        {
            string alertMessage = string.Empty;
            // The count takes precedence: with 3 uses left and timer seconds also positive, the
            // count message is shown. The time message appears only when the count is zero, and it
            // reads goldBoosterExpirationTime rather than the seconds field.
            if (LobbyResult.user.goldBoosterRemainCount > 0)
            {
                alertMessage = LocalizationDB.StringFormat("특별수당횟수남음", LobbyResult.user.goldBoosterRemainCount);
            }
            else
            {
                alertMessage = LocalizationDB.StringFormat("특별수당남음", MonoBehaviourInstance<Lobby_Data_Checker>.Instance.GetBoosterItemRemainTime(LobbyResult.goldBoosterExpirationTime));
            }
            PopUpControl.inst.AlertNoCallback(alertMessage);
            return;
        }
        OnClickSetItemProductAndShowSelectBuyPopUp(productID);
    }

    /// <summary>
    /// Follows the same rule as BuyGoldBosster, but for the league rank booster counters. The slot
    /// index (4–7) also meets the league check in OnClickSetItemProductAndShowSelectBuyPopUp.
    /// </summary>
    private void BuyExpBooster(byte productID)
    {
        if (LobbyResult.user.leagueRankBoosterRemainCount > 0 || LobbyResult.user.leagueRankBoostTimerRemainSeconds > 0)
        {
            string alertMessage = string.Empty;
            if (LobbyResult.user.leagueRankBoosterRemainCount > 0)
            {
                // The count message wins over the expiration-time message, as in the gold path.
                alertMessage = LocalizationDB.StringFormat("정보수첩횟수남음", LobbyResult.user.leagueRankBoosterRemainCount);
            }
            else
            {
                alertMessage = LocalizationDB.StringFormat("정보수첩남음", MonoBehaviourInstance<Lobby_Data_Checker>.Instance.GetBoosterItemRemainTime(LobbyResult.leagueRankBoosterExpirationTime));
            }
            PopUpControl.inst.AlertNoCallback(alertMessage);
            return;
        }
        OnClickSetItemProductAndShowSelectBuyPopUp(productID);
    }
}
