/*
 * Drives the lobby's character detail tab for whichever character LobbyResult.selectedChar points
 * at. It binds NGUI widgets by child path and then draws stats, masteries, fitness, specialties,
 * the enter button and four action panels (promotion, promotion complete, buy, revival).
 * RefeshTotalUIDataInThisPanel loads the stat data for currentGrade and redraws everything.
 * RefeshUIDataInThisPanelPerSecond repeats only the time-dependent parts, such as the
 * countdown-based revival price and the ad recharge state, so a full refresh must run before it.
 * InitConnectObject must run once before any refresh, and only after Instance is assigned. Clicks
 * arrive through OnClickCharacterStatus, which opens purchase or recovery popups whose confirm
 * callbacks go to the request manager.
 */
using System;
using System.Text;
using UnityEngine;
using System.Collections.Generic;
using BlackSurvival.Model;

public class Lobby_Tab_Character_Status : MonoBehaviour
{
    /// <summary>
    /// Controls the enter button's label, sprite, visibility and press-color feedback.
    /// RefreshEnterBtnByCharStatus picks the value from the selected character's purchase type and
    /// status.
    /// </summary>
    public enum EnterBtnStatus
    {
        NONE,
        DEACTIVE,
        DEAD,
        ENTERING,
        ENTERABLE,
    }

    /// <summary>
    /// Selects which action panels appear under the stats. Each value pairs a purchase kind with
    /// alive or dead, and PURCHASED also covers free characters.
    /// </summary>
    public enum TwoBtnStatus
    {
        NONE,
        PURCHASED_DEAD,
        PURCHASED_NORMAL,
        TRIAL_DEAD,
        TRIAL_NORMAL
    }

    /// <summary>
    /// Records which revival path the player picked before the confirmation popup appears.
    /// OnClickRecoveryPopUpYes reads it to choose between buying a recovery product and playing an
    /// ad.
    /// </summary>
    public enum RecoverProductStatus
    {
        None,
        Revival_Gold,
        Revival_Free,
        Revival_Free_Ad
    }

    /// <summary>
    /// Static reference assigned from outside through Instance. The nested Mastery constructor
    /// reads it directly, so it must already point at this component when InitConnectObject builds
    /// the mastery rows.
    /// </summary>
    static Lobby_Tab_Character_Status instance;
    public static Lobby_Tab_Character_Status Instance
    {
        get { return instance; }
        set { instance = value; }
    }

    //#### Enter Button ####
    UIButtonColor colorPressedBtnEnter;
    /// <summary>
    /// <var>sprBtnEnter</var>는 Enter_Btn_Status에 따라 <var>lbBtnEnter</var>의 스프라이트 이미지를 변경시키는데 사용됩니다.
    /// </summary>
    UISprite      sprBtnEnter;
    /// <summary>
    /// <var>lbBtnEnter</var>는 Enter_Btn_Status에 따라 라벨 텍스트가 변경됩니다.
    /// </summary>
    UILabel       lbBtnEnter;
    
    /// <summary>
    /// Only ENTERABLE uses the active sprite. DEAD, ENTERING and NONE all use the deactivated
    /// sprite, and DEACTIVE hides the button instead.
    /// </summary>
    const string ENTER_BTN_SPRITE_NAME_ACTIVATE   = "Lobby_Main_Shop_Setup_CharDetail_StartOpt_Btn";
    const string ENTER_BTN_SPRITE_NAME_DEACTIVATE = "Lobby_Shop_Tuto_Btn";

    //#### Current Character Status(by CharPurchaseType and CharStatus) ####
    GameObject objBtnEnter;  // Hide at trial and dead char
    /// <summary>
    /// Holds the four action panels by index: 0 promotion, 1 promotion complete, 2 buy, 3 revival,
    /// filled in InitConnectObject. ActiveTwoBtnByCharStateAndInitYPostion walks BTN_STATE_COUNT
    /// entries, so the array and that constant must stay the same size.
    /// </summary>
    GameObject[] arrBtnByCharState;
    GameObject objBtnStatePromotion;
    GameObject objBtnStatePromotionComplate;
    GameObject objBtnStateBuy;
    GameObject objBtnStateRevival;
    /// <summary>
    /// Last values applied by the two state setters. The refresh methods switch on them between
    /// calls.
    /// </summary>
    EnterBtnStatus eEnterBtnStatus;
    TwoBtnStatus eTwoBtnStatus;
    const byte BTN_STATE_COUNT = 4;
    /// <summary>
    /// Local Y offsets for the action panels. 0 is the normal slot, and -109 moves the buy panel
    /// below the revival panel when a dead trial character needs both.
    /// </summary>
    const int ATIVE_TWO_BTN_BOTTOM_POSITION_Y = -109;
    const int ATIVE_TWO_BTN_ORIGIN_POSITION_Y = 0;

    ///  -----
    ///  Buy
    ///  -----
    UILabel lbBtnPromotionGoldPrice;
    /// <summary>
    /// Promotion and buy price labels written by SetCharBuyProductPrice and
    /// SetPriceFreeTrialForBuy. The BuyGem and BuyGold click cases parse the two buy labels back
    /// into numbers for the purchase popup.
    /// </summary>
    UILabel lbBtnPromotionGemPrice;
    UILabel lbBtnBuyGoldPrice;
    UILabel lbBtnBuyGemPrice;

    ///  -----
    ///  Recovery
    ///  -----
    UISprite btnRevivalPay;
    /// <summary>
    /// Paid revival widgets. lbBtnRevivalPay and its child price label show while paying is
    /// allowed. lbBtnRevivalPayDisabled replaces them when the league or a running revive timer
    /// blocks paying, and payCollider turns the button's clicks on or off.
    /// </summary>
    UILabel lbBtnRevivalPay;
    UILabel lbRevivalPayPrice;
    UILabel lbBtnRevivalPayDisabled;
    /// <summary>
    /// Free revival button. RefreshTwoButtonUI switches its sprite, icon and count label between a
    /// free variant and an ad-watching variant.
    /// </summary>
    UISprite btnRevivalFree;
    UILabel lbBtnRevivalFreeCount;
    UISprite iconRevivalFree;
    BoxCollider payCollider;
    const float HANDICAP_STATUS_PERCENT_IN_INJURY_STATUS = 0.8f;
    const int RECOVERING_TO_NOLMARL_STATUS_RECOVER_PRODUCT_GOLD_INDEX = 0;
    const int TO_NOLMARL_STATUS_RECOVER_PRODUCT_GEM_INDEX             = 2;

    const char TEXT_DATA_SEPERATER = '_';
    const int TEXT_DATA_PASSIVE_INDEX = 0;
    const int TEXT_DATA_FIELD_INDEX   = 1;
    const int TEXT_DATA_COMBAT_INDEX  = 2;
    const int TEXT_DATA_PASSIVE_ACITVE_ICON_COUNT = 3;
    const int TEXT_DATA_MAIN_MASTERY_COUNT        = 3;
    const int TEXT_DATA_MASTERY_COUNT             = 7;
    const int TEXT_DATA_FIELD_ACITVE_ICON_COUNT   = 4;
    const int TEXT_DATA_COMBAT_ACITVE_ICON_COUNT  = 5;

    /// <summary>
    /// Binds every widget by a fixed child path under this object. If a node in the hierarchy is
    /// renamed, Transform.FindChild returns null and the chained .gameObject or GetComponent call
    /// throws. Every refresh method and state setter dereferences these fields without null checks,
    /// so this must run first.
    /// </summary>
    public void InitConnectObject()
    {
        // Creates the tooltip list here so OnClickCloseAbilityTooltip can call Count and Clear on
        // it without a null check.
        charSpecialtyOfCurGradeListForTooltip = new List<string>();
        haveMasteryTypeList        = new List<Mastery>();

        objBtnEnter       = base.gameObject.transform.FindChild("Btn_YN_Character_Status_Enter").gameObject;
        sprBtnEnter       = base.gameObject.transform.FindChild("Btn_YN_Character_Status_Enter").GetComponent<UISprite>();
        lbBtnEnter        = sprBtnEnter.transform.FindChild("Label_Character_Status_Enter").GetComponent<UILabel>();
        colorPressedBtnEnter = objBtnEnter.GetComponent<UIButtonColor>();

        arrBtnByCharState = new GameObject[BTN_STATE_COUNT];
        objBtnStatePromotion         = base.gameObject.transform.FindChild("Obj_YN_Character_Status_Promotion").gameObject;
        objBtnStatePromotionComplate = base.gameObject.transform.FindChild("Obj_YN_Character_Status_Promotion_Complate").gameObject;
        objBtnStateBuy               = base.gameObject.transform.FindChild("Obj_YN_Character_Status_Buy").gameObject;
        objBtnStateRevival           = base.gameObject.transform.FindChild("Obj_YN_Character_Status_Revival").gameObject;
        // The order of these four assignments defines the index meaning documented on
        // arrBtnByCharState.
        arrBtnByCharState[0]         = objBtnStatePromotion;
        arrBtnByCharState[1]         = objBtnStatePromotionComplate;
        arrBtnByCharState[2]         = objBtnStateBuy;
        arrBtnByCharState[3]         = objBtnStateRevival;

        // Buy
        lbBtnPromotionGoldPrice      = objBtnStatePromotion.transform.FindChild("Btn_Character_Status_PromotionGold/Label_Character_Status_Promotion_Gold_Price").GetComponent<UILabel>();
        lbBtnPromotionGemPrice       = objBtnStatePromotion.transform.FindChild("Btn_Character_Status_PromotionGam/Label_Character_Status_Promotion_Gem_Price").GetComponent<UILabel>();
        lbBtnBuyGoldPrice            = objBtnStateBuy.transform.FindChild("Btn_Character_Status_BuyGold/Label_Character_Status_Buy_Gold_Price").GetComponent<UILabel>();
        lbBtnBuyGemPrice             = objBtnStateBuy.transform.FindChild("Btn_Character_Status_BuyGem/Label_Character_Status_Buy_Gem_Price").GetComponent<UILabel>();

        // Revival
        btnRevivalPay                = objBtnStateRevival.transform.FindChild("Btn_Character_Status_RevivalPay").GetComponent<UISprite>();
        lbBtnRevivalPay              = btnRevivalPay.transform.FindChild("Label_Character_Status_RevivalPay").GetComponent<UILabel>();
        lbRevivalPayPrice            = lbBtnRevivalPay.transform.FindChild("Label_Character_Status_RevivalPay_Price").GetComponent<UILabel>();
        lbBtnRevivalPayDisabled     = btnRevivalPay.transform.FindChild("Label_Character_Status_RevivalPay_Disabled").GetComponent<UILabel>();
        btnRevivalFree               = objBtnStateRevival.transform.FindChild("Btn_Character_Status_RevivalFree").GetComponent<UISprite>();
        lbBtnRevivalFreeCount        = btnRevivalFree.transform.FindChild("Label_Character_Status_RevivalFree_Count").GetComponent<UILabel>();
        iconRevivalFree              = btnRevivalFree.transform.FindChild("Icon_Character_Status_RevivalFree").GetComponent<UISprite>();
        // Collider of the paid revival button, toggled by RefreshTwoButtonUI to block or allow
        // paid revival clicks.
        payCollider                  = btnRevivalPay.GetComponent<BoxCollider>();

        // Character Status_Ability
        objAbility1 = base.gameObject.transform.FindChild("Obj_Character_Status_Ability/Obj_YN_Character_Status_Ability_Info_01").gameObject;
        lbAbilityName1 = objAbility1.transform.FindChild("Label_Character_Status_Ability_Info_Name").GetComponent<UILabel>();
        sprAbilityImg1 = objAbility1.transform.FindChild("Icon_Character_Status_Ability_Info").GetComponent<UISprite>();
        objAbility2 = base.gameObject.transform.FindChild("Obj_Character_Status_Ability/Obj_YN_Character_Status_Ability_Info_02").gameObject;
        lbAbilityName2 = objAbility2.transform.FindChild("Label_Character_Status_Ability_Info_Name").GetComponent<UILabel>();
        sprAbilityImg2 = objAbility2.transform.FindChild("Icon_Character_Status_Ability_Info").GetComponent<UISprite>();

        objTooltipAbility = base.gameObject.transform.FindChild("Obj_Character_Status_Ability/Obj_YN_Character_Status_Ability_ToolTip").gameObject;
        lbTootipAbilityName = objTooltipAbility.transform.FindChild("Label_Character_Status_Ability_ToolTip_Name").GetComponent<UILabel>();
        lbTootipAbilityDesc = objTooltipAbility.transform.FindChild("Label_Character_Status_Ability_ToolTip_Dec").GetComponent<UILabel>();

        // Character Status Ability
        label_offence_min = GameUtil.Bind<UILabel>(base.gameObject.transform, "Obj_Character_Status_Detail/Obj_Character_Status_Detail_AD/Label_Status_AD_Min");
        label_offence_max = GameUtil.Bind<UILabel>(base.gameObject.transform, "Obj_Character_Status_Detail/Obj_Character_Status_Detail_AD/Label_Status_AD_Max");
        label_defence_min = GameUtil.Bind<UILabel>(base.gameObject.transform, "Obj_Character_Status_Detail/Obj_Character_Status_Detail_DF/Label_Status_DF_Min"); 
        label_defence_max = GameUtil.Bind<UILabel>(base.gameObject.transform, "Obj_Character_Status_Detail/Obj_Character_Status_Detail_DF/Label_Status_DF_Max");
        label_hp_min = GameUtil.Bind<UILabel>(base.gameObject.transform, "Obj_Character_Status_Detail/Obj_Character_Status_Detail_HP/Label_Status_HP_Min"); 
        label_hp_max = GameUtil.Bind<UILabel>(base.gameObject.transform, "Obj_Character_Status_Detail/Obj_Character_Status_Detail_HP/Label_Status_HP_Max");
        label_st_min = GameUtil.Bind<UILabel>(base.gameObject.transform, "Obj_Character_Status_Detail/Obj_Character_Status_Detail_ST/Label_Status_ST_Min"); 
        label_st_max = GameUtil.Bind<UILabel>(base.gameObject.transform, "Obj_Character_Status_Detail/Obj_Character_Status_Detail_ST/Label_Status_ST_Max");
        
        bar_offence_min = GameUtil.Bind<UIProgressBar>(base.gameObject.transform, "Obj_Character_Status_Detail/Obj_Character_Status_Detail_AD/Bar_Status_AD/Bar_Status_AD_Min");
        bar_offence_max = GameUtil.Bind<UIProgressBar>(base.gameObject.transform, "Obj_Character_Status_Detail/Obj_Character_Status_Detail_AD/Bar_Status_AD/Bar_Status_AD_Max");
        bar_defence_min = GameUtil.Bind<UIProgressBar>(base.gameObject.transform, "Obj_Character_Status_Detail/Obj_Character_Status_Detail_DF/Bar_Status_DF/Bar_Status_DF_Min");
        bar_defence_max = GameUtil.Bind<UIProgressBar>(base.gameObject.transform, "Obj_Character_Status_Detail/Obj_Character_Status_Detail_DF/Bar_Status_DF/Bar_Status_DF_Max");
        bar_hp_min = GameUtil.Bind<UIProgressBar>(base.gameObject.transform, "Obj_Character_Status_Detail/Obj_Character_Status_Detail_HP/Bar_Status_HP/Bar_Status_HP_Min");
        bar_hp_max = GameUtil.Bind<UIProgressBar>(base.gameObject.transform, "Obj_Character_Status_Detail/Obj_Character_Status_Detail_HP/Bar_Status_HP/Bar_Status_HP_Max");
        bar_st_min = GameUtil.Bind<UIProgressBar>(base.gameObject.transform, "Obj_Character_Status_Detail/Obj_Character_Status_Detail_ST/Bar_Status_ST/Bar_Status_ST_Min");
        bar_st_max = GameUtil.Bind<UIProgressBar>(base.gameObject.transform, "Obj_Character_Status_Detail/Obj_Character_Status_Detail_ST/Bar_Status_ST/Bar_Status_ST_Max");

        fitness_obj        = base.gameObject.transform.FindChild("Obj_Character_Status_Fitness").gameObject;
        fitness_bar_value  = GameUtil.Bind<UISprite>(fitness_obj.transform, "Slider_Character_Status_Fitness/Bar_Slider_Character_Status_Fitness");

        grade_btn_label = GameUtil.Bind<UILabel>(base.gameObject.transform, "Select_Grade_Button/Select_Grade_Label");

        // Creates three summary mastery rows. Each Mastery constructor looks up its widgets
        // through the static instance, so Instance must already be this object.
        main_masteries = new Mastery[TEXT_DATA_MAIN_MASTERY_COUNT];

        for (int i = 0; i < TEXT_DATA_MAIN_MASTERY_COUNT; i++)
        {
            main_masteries[i] = new Mastery(i);
        }

        mastery_obj = base.transform.FindChild("Obj_Character_Status_Detail/Obj_Character_Status_Detail_Mastery_BG/Obj_Character_Status_Detail_Masteries").gameObject;
        masteryDetailWidget = base.transform.FindChild("Obj_Character_Status_Detail/Obj_Character_Status_Detail_Mastery_BG").GetComponent<UIWidget>();

        // Binds seven per-weapon value labels named Value_Mastery_1 to Value_Mastery_7.
        // InputSelectedCharMasteryFinalData writes Familiarities into them by index.
        value_mastery = new UILabel[TEXT_DATA_MASTERY_COUNT];
        for (int i = 0; i < TEXT_DATA_MASTERY_COUNT; i++)
        {
            value_mastery[i] = GameUtil.Bind<UILabel>
                (base.gameObject.transform, string.Format("Obj_Character_Status_Detail/Obj_Character_Status_Detail_Mastery_BG/Obj_Character_Status_Detail_Masteries/Value_Mastery_{0}", (i + 1)));
        }

        // Grade stays 0 until SetCurrentGrade or OnClickChangeGradeInfo changes it. The full
        // refresh passes it to GetSelectLevelAbilityData and to the grade button label.
        currentGrade = 0;
    }

    /// <summary>
    /// Set to true by SetCharBuyProductPrice when a dead character's revival price arrives with the
    /// product prices. While it is true, the per-second refresh stops recomputing the price and
    /// leaves the label alone. Only a caller using the public setter sets it back to false.
    /// </summary>
    bool isPromotionRecoverPrice;
    public bool IsPromotionRecoverPrice
    {
        set { isPromotionRecoverPrice = value; }
        get { return isPromotionRecoverPrice; }
    }

    #region <<<Status and Connect UI>>>
    /// <summary>
    /// Maps the selected character to an enter button state. Free and purchased characters may
    /// enter while RECOVERING or NORMAL, but a trial character must be NORMAL. A RECOVERING or DEAD
    /// trial character gets DEACTIVE, which hides the button. ENTERING is chosen when the data
    /// checker reports the character as already entered. Status values not listed leave the
    /// previous state in place.
    /// </summary>
    public void RefreshEnterBtnByCharStatus()
    {
        switch (LobbyResult.selectedChar.characterPurchaseType)
        {
            case CharacterPurchaseType.FREE:
            case CharacterPurchaseType.PURCHASED:
                switch (LobbyResult.selectedChar.characterStatus)
                {
                    case CharacterStatus.DEAD:
                        Enter_Btn_Status = EnterBtnStatus.DEAD;
                        break;
                    case CharacterStatus.RECOVERING:
                    case CharacterStatus.NORMAL:
                        if (MonoBehaviourInstance<Lobby_Data_Checker>.Instance.IsEnterChar(LobbyResult.selectedChar))
                        {
                            Enter_Btn_Status = EnterBtnStatus.ENTERING;
                        }
                        else
                        {
                            Enter_Btn_Status = EnterBtnStatus.ENTERABLE;
                        }
                        break;
                }
                break;
            case CharacterPurchaseType.TRIAL:
                switch (LobbyResult.selectedChar.characterStatus)
                {
                    case CharacterStatus.RECOVERING:
                    case CharacterStatus.DEAD:
                        Enter_Btn_Status = EnterBtnStatus.DEACTIVE;
                        break;
                    case CharacterStatus.NORMAL:
                        if (MonoBehaviourInstance<Lobby_Data_Checker>.Instance.IsEnterChar(LobbyResult.selectedChar))
                        {
                            Enter_Btn_Status = EnterBtnStatus.ENTERING;
                        }
                        else
                        {
                            Enter_Btn_Status = EnterBtnStatus.ENTERABLE;
                        }
                        break;
                }
                break;
            case CharacterPurchaseType.NONE:
                Enter_Btn_Status = EnterBtnStatus.NONE;
                break;
        }
    }

    /// <summary>
    /// The setter applies the visuals on every assignment, even if the value is unchanged.
    /// Press-color feedback is switched on first and then switched off again for DEAD and ENTERING,
    /// so those two do not react when pressed. DEACTIVE only hides the button and leaves its label
    /// and sprite as they were.
    /// </summary>
    public EnterBtnStatus Enter_Btn_Status
    {
        set
        {
            eEnterBtnStatus = value;
            colorPressedBtnEnter.enabled = true;

            switch (eEnterBtnStatus)
            {
                case EnterBtnStatus.DEACTIVE:
                    if (objBtnEnter.activeSelf)
                    {
                        objBtnEnter.SetActive(false);
                    }
                    break;
                case EnterBtnStatus.DEAD:
                    if (!objBtnEnter.activeSelf)
                    {
                        objBtnEnter.SetActive(true);
                    }
                    lbBtnEnter.text              = LocalizationDB.Dynamic("회복 단계부터\\n출전이 가능합니다.");
                    sprBtnEnter.spriteName       = ENTER_BTN_SPRITE_NAME_DEACTIVATE;
                    colorPressedBtnEnter.enabled = false;
                    break;
                case EnterBtnStatus.ENTERABLE:
                    if (!objBtnEnter.activeSelf)
                    {
                        objBtnEnter.SetActive(true);
                    }
                    lbBtnEnter.text        = LocalizationDB.Dynamic("출전하기");
                    sprBtnEnter.spriteName = ENTER_BTN_SPRITE_NAME_ACTIVATE;
                    break;
                case EnterBtnStatus.ENTERING:
                    if (!objBtnEnter.activeSelf)
                    {
                        objBtnEnter.SetActive(true);
                    }
                    lbBtnEnter.text              = LocalizationDB.Dynamic("출전중");
                    sprBtnEnter.spriteName       = ENTER_BTN_SPRITE_NAME_DEACTIVATE;
                    colorPressedBtnEnter.enabled = false;
                    break;
                case EnterBtnStatus.NONE:
                    if (!objBtnEnter.activeSelf)
                    {
                        objBtnEnter.SetActive(true);
                    }
                    lbBtnEnter.text        = LocalizationDB.Dynamic("출전불가");
                    sprBtnEnter.spriteName = ENTER_BTN_SPRITE_NAME_DEACTIVATE;
                    break;
            }
        }
        get
        {
            return eEnterBtnStatus;
        }
    }

    /// <summary>
    /// Same mapping idea as the enter button, applied to the action panels. Here RECOVERING matches
    /// no case for either purchase kind, so Two_Btn_Status keeps whatever it held before, as it
    /// does for any other unlisted status.
    /// </summary>
    public void RefreshTwoBtnByCharStatus()
    {
        switch (LobbyResult.selectedChar.characterPurchaseType)
        {
            case CharacterPurchaseType.FREE:
            case CharacterPurchaseType.PURCHASED:
                switch (LobbyResult.selectedChar.characterStatus)
                {
                    case CharacterStatus.DEAD:
                        Two_Btn_Status = TwoBtnStatus.PURCHASED_DEAD;
                        break;
                    case CharacterStatus.NORMAL:
                        Two_Btn_Status = TwoBtnStatus.PURCHASED_NORMAL;
                        break;
                }
                break;
            case CharacterPurchaseType.TRIAL:
                switch (LobbyResult.selectedChar.characterStatus)
                {
                    case CharacterStatus.DEAD:
                        Two_Btn_Status = TwoBtnStatus.TRIAL_DEAD;
                        break;
                    case CharacterStatus.NORMAL:
                        Two_Btn_Status = TwoBtnStatus.TRIAL_NORMAL;
                        break;
                }
                break;
            case CharacterPurchaseType.NONE:
                Two_Btn_Status = TwoBtnStatus.NONE;
                break;
        }
    }

    /// <summary>
    /// Each case first shows exactly one panel and returns all four to Y 0, then makes its own
    /// changes. The fitness bar is visible only for PURCHASED_NORMAL. A purchased, alive character
    /// gets the promotion-complete panel once the data checker reports five grades, and the
    /// promotion panel otherwise.
    /// </summary>
    public TwoBtnStatus Two_Btn_Status
    {
        set
        {
            eTwoBtnStatus = value;
            switch (eTwoBtnStatus)
            {
                case TwoBtnStatus.PURCHASED_DEAD :
                    ActiveTwoBtnByCharStateAndInitYPostion(objBtnStateRevival);
                    fitness_obj.SetActive(false);
                    break;

                case TwoBtnStatus.PURCHASED_NORMAL:
                    if (MonoBehaviourInstance<Lobby_Data_Checker>.Instance.IsFiveGradeChar(LobbyResult.selectedChar))
                    {
                        ActiveTwoBtnByCharStateAndInitYPostion(objBtnStatePromotionComplate);
                    }
                    else
                    {
                        ActiveTwoBtnByCharStateAndInitYPostion(objBtnStatePromotion);
                    }
                    
                    fitness_obj.SetActive(true);
                    break;

                case TwoBtnStatus.TRIAL_DEAD:
                    ActiveTwoBtnByCharStateAndInitYPostion(objBtnStateRevival);
                    // The previous call hid the buy panel. This call turns it back on and moves it
                    // to -109, so a dead trial character sees both revival and buy.
                    ChangePosTwoBtn(false, objBtnStateBuy);
                    fitness_obj.SetActive(false);
                    break;

                case TwoBtnStatus.TRIAL_NORMAL:
                    ActiveTwoBtnByCharStateAndInitYPostion(objBtnStateBuy);
                    fitness_obj.SetActive(false);
                    break;

                case TwoBtnStatus.NONE:
                    ActiveTwoBtnByCharStateAndInitYPostion(objBtnStateBuy);
                    // The previous call already reset Y to 0, so this only confirms the buy panel
                    // is active and at the origin slot.
                    ChangePosTwoBtn(true, objBtnStateBuy);
                    fitness_obj.SetActive(false);
                    break;
            }
        }
        get
        {
            return eTwoBtnStatus;
        }
    }

    /// <summary>
    /// Matches panels by reference. The matching panel is activated and all others are deactivated.
    /// Every panel gets Y 0 whether shown or not, which undoes an earlier -109 shift. Assigning a
    /// Vector2 to localPosition converts it with z set to 0.
    /// </summary>
    void ActiveTwoBtnByCharStateAndInitYPostion(GameObject _activeBtnObj)
    {
        for (byte i = 0; i < BTN_STATE_COUNT; i++)
        {
            if (arrBtnByCharState[i] == _activeBtnObj)
            {
                arrBtnByCharState[i].SetActive(true);
            }
            else
            {
                arrBtnByCharState[i].SetActive(false);
            }
            arrBtnByCharState[i].transform.localPosition = new Vector2(arrBtnByCharState[i].transform.localPosition.x, ATIVE_TWO_BTN_ORIGIN_POSITION_Y);
        }
    }

    /// <summary>
    /// Change position a two button in kinds of promotion, recovery button by base posito Y value.
    /// </summary>
    void ChangePosTwoBtn(bool IsOriginPostion, GameObject _activeBtnObj)
    {
        // Activates the panel if it is hidden, then changes only Y. The origin offset is used when
        // IsOriginPostion is true and the bottom offset otherwise; X is kept.
        if (!_activeBtnObj.activeSelf)
        {
            _activeBtnObj.SetActive(true);
        }

        if (IsOriginPostion)
        {
            _activeBtnObj.transform.localPosition = new Vector2(_activeBtnObj.transform.localPosition.x, ATIVE_TWO_BTN_ORIGIN_POSITION_Y);
        }
        else
        {
            _activeBtnObj.transform.localPosition = new Vector2(_activeBtnObj.transform.localPosition.x, ATIVE_TWO_BTN_BOTTOM_POSITION_Y);
        }
    }

    /// <summary>
    /// Only stores the grade; nothing is redrawn until the next full refresh.
    /// </summary>
    public void SetCurrentGrade(int num)
    {
        currentGrade = num;
    }

    /// <summary>
    /// Full redraw. charAbilData must be loaded first because the status and mastery methods read
    /// it. RefreshTwoBtnByCharStatus must run before the revival price refresh, because that
    /// refresh switches on the Two_Btn_Status it sets.
    /// </summary>
    public void RefeshTotalUIDataInThisPanel()
    {
        charAbilData     = LobbyResult.selectedChar.CharData.GetSelectLevelAbilityData(currentGrade);

        SetCharacterGradeButton(currentGrade);
        RefreshSelectedCharTitle();
        RefreshSelectedCharStatus();
        RefreshSelectedCharMasteryData();
        RefreshSelectedCharFitness();
        RefreshSelectedCharAbility();
        RefreshTwoBtnByCharStatus();
        RefreshTwoBtnRecoverPrcieByCharStatusPerSecond();
        RefreshEnterBtnByCharStatus();
    }

    public void RefreshSelectedCharTitle()
    {
        // Writes the name and title joined by " : " into the parent tab. For example, name A and
        // title B become "A : B".
        Lobby_Tab_Character.Instance.Selected_Char_Name_Title = string.Format("{0} : {1}", LobbyResult.selectedChar.CharData.Name, LobbyResult.selectedChar.CharData.Title);
    }

    public void RefreshSelectedCharMasteryData()
    {
        InputSelectedCharMasteryFinalData();
    }

    public void RefreshSelectedCharAbility()
    {
        SetUpAbilityCountAndLevelByFiveGrade();
        SetUpAbilityCountAndLevelByCurGrade();
    }

    /// <summary>
    /// Computes the fill fraction of the fitness bar. Trial characters and grade NONE show 0, and
    /// FIVE_STAR shows a full bar. Other grades divide enhanceExp by the cap stored at
    /// arrMaxFitness[(int)grade - 1]; for example, a cap of 200 with enhanceExp 50 gives 0.25.
    /// </summary>
    public void RefreshSelectedCharFitness()
    {
        if (LobbyResult.selectedChar.characterPurchaseType == CharacterPurchaseType.TRIAL)
        {
            fitness_bar_value.fillAmount = 0;
        }
        else
        {
            switch (LobbyResult.selectedChar.characterGrade)
            {
                case CharacterGrade.NONE:
                    fitness_bar_value.fillAmount = 0;
                    break;
                case CharacterGrade.FIVE_STAR:
                    fitness_bar_value.fillAmount = 1;
                    break;
                default :
                    fitness_bar_value.fillAmount = 1f / GlobalConfig.arrMaxFitness[(int)LobbyResult.selectedChar.characterGrade - 1] * LobbyResult.selectedChar.enhanceExp;
                    break;
            }
        }
    }

    /// <summary>
    /// Per-second subset of the full redraw. It does not reload charAbilData, so the stat labels
    /// keep showing the grade loaded by the last RefeshTotalUIDataInThisPanel. The ad recharge
    /// check runs first, and the action panels are re-derived before the revival price reads their
    /// state.
    /// </summary>
    public void RefeshUIDataInThisPanelPerSecond()
    {
        RefreshRechargeAd();
        RefreshSelectedCharStatus();
        RefreshTwoBtnByCharStatus();
        RefreshEnterBtnByCharStatus();
        RefreshTwoBtnRecoverPrcieByCharStatusPerSecond();
    }

    /// <summary>
    /// Only the two dead states recompute the price. Every state then reaches RefreshTwoButtonUI,
    /// which re-evaluates the league, the revive timer and ad availability on each call.
    /// </summary>
    public void RefreshTwoBtnRecoverPrcieByCharStatusPerSecond()
    {
        switch (Two_Btn_Status)
        {
            case TwoBtnStatus.PURCHASED_DEAD:
            case TwoBtnStatus.TRIAL_DEAD:
                if (IsPromotionRecoverPrice == true)
                {
                    return;
                }
                var toNormalAtTheTime        = LobbyResult.GetToNormalAtTheTime(LobbyResult.selectedChar.characterClass) + MonoBehaviourInstance<Lobby_Data_Checker>.Instance.GetCharRecoveringTimeByGrade();
                // Time left until the moment GetToNormalAtTheTime reports for the character class,
                // measured against the local clock. It becomes negative once that moment has
                // passed.
                toNormalRemainTime           = (LobbyResult.GetToNormalAtTheTime(LobbyResult.selectedChar.characterClass) - DateTime.Now);
                // Gold price grows linearly with the hours left: (hours * 1.10 + 1) * 50 + 45,
                // truncated to int. With 2 hours left: 2 * 1.10 = 2.2, plus 1 is 3.2, times 50 is
                // 160, plus 45 is 205. With no time left the price is 95, and once the moment has
                // passed the hours turn negative and the price drops below 95. The result is
                // stored on LobbyResult.
                LobbyResult.recoverProductGoldPrice = (int) ((toNormalRemainTime.TotalSeconds / 3600 * 1.10f + 1) * 50 + 45);

                lbRevivalPayPrice.text = LobbyResult.recoverProductGoldPrice.ToString();
                lbBtnRevivalPay.text   = LocalizationDB.Dynamic("부활");

                // With under one second left, the local character record is switched to NORMAL.
                // The next RefreshTwoBtnByCharStatus and RefreshEnterBtnByCharStatus calls then
                // move the UI off the dead layout.
                if (toNormalRemainTime.TotalSeconds < 1 && LobbyResult.selectedChar.characterStatus != CharacterStatus.NORMAL)
                {
                    LobbyResult.selectedChar.characterStatus = CharacterStatus.NORMAL;
                }

                break;
        }

        RefreshTwoButtonUI();
    }

    /// <summary>
    /// Ad recharge bookkeeping only matters while revival is offered, so the three alive states
    /// skip it. The default branch covers PURCHASED_DEAD and TRIAL_DEAD.
    /// </summary>
    public void RefreshRechargeAd()
    {
        switch (Two_Btn_Status)
        {
            case TwoBtnStatus.NONE                :
            case TwoBtnStatus.PURCHASED_NORMAL :
            case TwoBtnStatus.TRIAL_NORMAL        :
                break;
            default:
                MonoBehaviourInstance<Lobby_Data_Checker>.inst.CheckRemainRechargeAd();
                break;
        }
    }

    /// <summary>
    /// Three exclusive branches in priority order: herbivore league first, then a running revive
    /// timer, then the normal layout. The first two disable the paid button, switch it to the
    /// LobbyUI_2nd atlas with an explanatory icon, and give the free button a free variant. The
    /// third branch restores paid clicks and builds the ad button from the remaining ad view count.
    /// </summary>
    void RefreshTwoButtonUI(int _goldPrice = 0)
    {
        if (LobbyResult.user.league.IsHerbivoreLeague())
        {
            lbBtnRevivalPay.gameObject.SetActive(false);
            lbBtnRevivalPayDisabled.gameObject.SetActive(true);
            payCollider.enabled = false;
            lbBtnRevivalPayDisabled.text = LocalizationDB.Dynamic("초식 리그\\n유저입니다.");
            btnRevivalPay.atlas  = Resources.Load("Atlas/LobbyUI_2nd", typeof(UIAtlas)) as UIAtlas;
            btnRevivalPay.spriteName = "Lobby_CharDetail_Icon_Eatgrass";

            btnRevivalFree.spriteName = "Lobby_Shop_CharDetail_Btn_03";
            iconRevivalFree.spriteName = "Common_Icon_Ampoule";
            lbBtnRevivalFreeCount.text = LocalizationDB.Dynamic("무료");
        }
        else if (LobbyResult.user.reviveTimerRemainSeconds > 0)
        {
            lbBtnRevivalPay.gameObject.SetActive(false);
            lbBtnRevivalPayDisabled.gameObject.SetActive(true);
            payCollider.enabled = false;
            lbBtnRevivalPayDisabled.text = LocalizationDB.Dynamic("보조 연구원을\\n고용중입니다.");
            btnRevivalPay.atlas  = Resources.Load("Atlas/LobbyUI_2nd", typeof(UIAtlas)) as UIAtlas;
            btnRevivalPay.spriteName = "Lobby_CharDetail_Icon_Assistance";
            btnRevivalFree.spriteName = "Lobby_Shop_CharDetail_Btn_03";
            iconRevivalFree.spriteName = "Common_Icon_Ampoule";
            lbBtnRevivalFreeCount.text = LocalizationDB.Dynamic("무료");
        }
        else
        {
            // 유료 부활에 대한 이미지를 다시 복귀 시킵니다.
            if (btnRevivalPay.atlas.name.Equals("LobbyUI_2nd"))
            {
                // The first atlas is reloaded only when one of the earlier branches swapped in the
                // second one. Repeated calls in the normal state therefore keep the atlas already
                // in use.
                btnRevivalPay.atlas = Resources.Load("Atlas/LobbyUI_1st", typeof(UIAtlas)) as UIAtlas;
            }
            lbBtnRevivalPay.gameObject.SetActive(true);
            lbBtnRevivalPayDisabled.gameObject.SetActive(false);
            payCollider.enabled = true;
            btnRevivalPay.spriteName = "Lobby_Shop_CharDetail_Btn_01";
            btnRevivalFree.spriteName = "Lobby_Shop_CharDetail_Btn_04";
            iconRevivalFree.spriteName = "Common_Icon_Film";

            // With no ad views left, the label shows the recharge text from the data checker
            // instead of a count. Otherwise it shows remaining over maximum, for example "2/5".
            if (LobbyResult.user.GetRemainAdViewCount() <= 0)
            {
                btnRevivalFree.GrayScale(true);
                lbBtnRevivalFreeCount.text = MonoBehaviourInstance<Lobby_Data_Checker>.inst.GetCharRechargeAdButtonText(LobbyResult.user.AdRechargeTime());
            }
            else
            {
                btnRevivalFree.GrayScale(false);
                lbBtnRevivalFreeCount.text = string.Format("{0}/{1}",
                    LobbyResult.user.GetRemainAdViewCount(), LobbyResult.user.maxAdViewCount);
            }

            // Runs after the count check and overwrites its GrayScale choice. The free button's
            // final gray state and its clickability therefore both follow IsAvailableAd.
            if (!LobbyResult.user.IsAvailableAd())
            {
                btnRevivalFree.GrayScale(true);
                btnRevivalFree.GetComponent<BoxCollider>().enabled = false;
            }
            else
            {
                btnRevivalFree.GrayScale(false);
                btnRevivalFree.GetComponent<BoxCollider>().enabled = true;
            }
        }
    }

    /// <summary>
    /// Takes gold and gem prices as strings, and a price of exactly "0" becomes the localized free
    /// text. It re-derives Two_Btn_Status first, then fills the labels of the panel that state
    /// shows: promotion prices unless the character has five grades, buy prices for NONE and trial
    /// alive, and the gold price as the revival price for dead states.
    /// </summary>
    public void SetCharBuyProductPrice(string _goldPrice, string _gemPrice)
    {
        if (_goldPrice.Equals("0")) { _goldPrice = LocalizationDB.Dynamic("무료"); }
        if (_gemPrice.Equals("0"))  { _gemPrice  = LocalizationDB.Dynamic("무료"); }

        RefreshTwoBtnByCharStatus();
        Debug.Log("[Char_Status] SetCharBuyProductPrice | Two_Btn_Status =" + Two_Btn_Status);
        switch (Two_Btn_Status)
        {
            case TwoBtnStatus.PURCHASED_NORMAL:
                if (!MonoBehaviourInstance<Lobby_Data_Checker>.Instance.IsFiveGradeChar(LobbyResult.selectedChar))
                {
                    lbBtnPromotionGoldPrice.text = _goldPrice;
                    lbBtnPromotionGemPrice.text = _gemPrice;
                }
                break;
            case TwoBtnStatus.NONE:
            case TwoBtnStatus.TRIAL_NORMAL:
                lbBtnBuyGoldPrice.text = _goldPrice;
                lbBtnBuyGemPrice.text  = _gemPrice;
                break;
            case TwoBtnStatus.PURCHASED_DEAD:
            case TwoBtnStatus.TRIAL_DEAD:
                // Marks the revival price as supplied here, so
                // RefreshTwoBtnRecoverPrcieByCharStatusPerSecond stops overwriting this label with
                // its computed price.
                IsPromotionRecoverPrice = true;
                lbRevivalPayPrice.text = _goldPrice;
                RefreshTwoButtonUI();
                break;
        }
    }

    /// <summary>
    /// Writes directly into the buy labels, without the "0" to free substitution that
    /// SetCharBuyProductPrice does.
    /// </summary>
    public void SetPriceFreeTrialForBuy(string _goldPrice, string _gemPrice)
    {
        lbBtnBuyGoldPrice.text = _goldPrice;
        lbBtnBuyGemPrice.text  = _gemPrice;
    }

    /// <summary>캐릭터의 체력, 보유 무력, 방어력, 스태미나의 기본값과 상한값을 표시합니다.</summary>
    public void RefreshSelectedCharStatus()
    {
        // Labels show each base and maximum value truncated toward zero. The bars below divide
        // those same truncated values by a fixed scale.
        label_offence_min.text = string.Format("{0}", (int)Math.Truncate(charAbilData.offence));
        label_offence_max.text = string.Format("{0}", (int)Math.Truncate(charAbilData.MaxOffence));

        label_defence_min.text = string.Format("{0}", (int)Math.Truncate(charAbilData.defence));
        label_defence_max.text = string.Format("{0}", (int)Math.Truncate(charAbilData.MaxDefence));

        label_hp_min.text      = string.Format("{0}", (int)Math.Truncate(charAbilData.health));
        label_hp_max.text      = string.Format("{0}", (int)Math.Truncate(charAbilData.MaxHeath));

        label_st_min.text      = string.Format("{0}", (int)Math.Truncate(charAbilData.stamina));
        label_st_max.text      = string.Format("{0}", (int)Math.Truncate(charAbilData.MaxStamina));

        // Attack and defence use a scale of 70, and health and stamina use 250. For example, an
        // offence of 35.9 truncates to 35 and fills 35 / 70 = 0.5. The float constant promotes the
        // int, so this is not integer division.
        bar_offence_min.value = (int)Math.Truncate(charAbilData.offence) / MAX_AD_DF_VALUE;
        bar_offence_max.value = (int)Math.Truncate(charAbilData.MaxOffence) / MAX_AD_DF_VALUE;

        bar_defence_min.value = (int)Math.Truncate(charAbilData.defence) / MAX_AD_DF_VALUE;
        bar_defence_max.value = (int)Math.Truncate(charAbilData.MaxDefence) / MAX_AD_DF_VALUE;

        bar_hp_min.value = (int)Math.Truncate(charAbilData.health) / MAX_HP_ST_VALUE;
        bar_hp_max.value = (int)Math.Truncate(charAbilData.MaxHeath) / MAX_HP_ST_VALUE;

        bar_st_min.value = (int)Math.Truncate(charAbilData.stamina) / MAX_HP_ST_VALUE;
        bar_st_max.value = (int)Math.Truncate(charAbilData.MaxStamina) / MAX_HP_ST_VALUE;
    }

    /// <summary>
    /// Bar scales for health and stamina, and for attack and defence. A stat equal to the scale
    /// fills its bar exactly.
    /// </summary>
    const float MAX_HP_ST_VALUE = 250f;
    const float MAX_AD_DF_VALUE = 70f;

    public void SetCharacterGradeButton(int grade)
    {
        // Builds the grade label from the localized format key and the grade number.
        grade_btn_label.text = LocalizationDB.StringFormat("별등급", grade);
    }
    #endregion <<<Mastery>>>
        #region <<<Class Mastery>>>
        /// <summary>
        /// One summary mastery row, bound by index to Obj_Character_Status_Detail_Mastery_1 to _3.
        /// It reaches the scene through the outer class's static instance rather than a reference
        /// passed in.
        /// </summary>
        class Mastery
    {
        GameObject obj;
        UISprite type_sprite;
        UILabel value_label;
        UILabel randomObj;

        public Mastery(int num)
        {
            obj = instance.transform.FindChild(string.Format("Obj_Character_Status_Detail/Obj_Character_Status_Detail_Mastery_{0}", (num + 1))).gameObject;
            type_sprite = GameUtil.Bind<UISprite>(instance.transform, string.Format("Obj_Character_Status_Detail/Obj_Character_Status_Detail_Mastery_{0}/Spr_Character_Status_Detail_Mastery_Type", (num + 1)));
            value_label = GameUtil.Bind<UILabel>(instance.transform, string.Format("Obj_Character_Status_Detail/Obj_Character_Status_Detail_Mastery_{0}/Label_Character_Status_Detail_Mastery_Value", (num + 1)));
            randomObj   = GameUtil.Bind<UILabel>(instance.transform, string.Format("Obj_Character_Status_Detail/Obj_Character_Status_Detail_Mastery_{0}/Label_Character_Status_Detail_Mastery_Random", (num + 1)));
        }

        /// <summary>
        /// Shows the row and its value. RANDOM hides the type icon and shows the random label; any
        /// other type shows the icon named by GetIconName.
        /// </summary>
        public void Set(WeaponType type, int value)
        {
            SetActive(true);
            value_label.text = value.ToString();
            if(type == WeaponType.RANDOM)
            {
                type_sprite.gameObject.SetActive(false);
                randomObj.gameObject.SetActive(true);
            }
            else
            {
                type_sprite.gameObject.SetActive(true);
                randomObj.gameObject.SetActive(false);
                type_sprite.spriteName = type.GetIconName();
            }
        }

        public void SetActive(bool enabled)
        {
            obj.SetActive(enabled);
        }
    }

    const string OBJ_MASTERY_TYPE_NAME = "Label_Character_Status_Detail_Mastery_Type";
    const string OBJ_MASTERY_VALUE_NAME = "Label_Character_Status_Detail_Mastery_Value";

    private GameObject mastery_obj;
    private UILabel[] value_mastery;
    private UILabel   grade_btn_label;
    #endregion
    #region <<<Class Mastery>>>
    UILabel mastery_detail_button;
    /// <summary>
    /// Three summary rows created in InitConnectObject and filled by
    /// InputSelectedCharMasteryFinalData.
    /// </summary>
    Mastery[] main_masteries;
    List<Mastery> haveMasteryTypeList;

    /// <summary>
    /// Fills up to three summary rows from FindMainFamiliarities, in the dictionary's enumeration
    /// order, with values truncated to int. Rows left unused are hidden; for example, two entries
    /// hide row 3.
    /// </summary>
    void InputSelectedCharMasteryFinalData()
    {
        Dictionary<WeaponType, float> sharedDictionary = charAbilData.FindMainFamiliarities();
        int index = 0;

        foreach (WeaponType key in sharedDictionary.Keys)
        {
            if (index >= TEXT_DATA_MAIN_MASTERY_COUNT) { break; }
            main_masteries[index].Set(key, (int)sharedDictionary[key]);
            // When there are more than three main familiarities and RANDOM is among them, row 3 is
            // forced to RANDOM. This runs on every pass, so it also overrides whatever the third
            // pass wrote into row 3.
            if(sharedDictionary.Count > 3 && sharedDictionary.ContainsKey(WeaponType.RANDOM))
            {
                main_masteries[2].Set(WeaponType.RANDOM, (int)sharedDictionary[WeaponType.RANDOM]);
            }
            index++;
        }

        if (index < TEXT_DATA_MAIN_MASTERY_COUNT)
        {
            for (int i = index; i < main_masteries.Length; i++)
            {
                main_masteries[i].SetActive(false);
            }
        }

        // Copies each familiarity into the seven labels by index, truncated to int. More than
        // seven entries would index past the array. Labels beyond Count keep their earlier text.
        for (int j = 0; j < charAbilData.Familiarities.Count; j++)
        {
            value_mastery[j].text = string.Format("{0}", (int)(charAbilData.Familiarities[j]));
        }
    }
    #endregion
    #region <<<CHARACTER ABILITY>>>
    const int ABILITY_MAX_LEVEL_COUNT = 3;
    const string OBJ_ABILITY_ACTIVE_ICON_NAME = "Icon_Character_Status_Ability_Info_Grade_Active";
    const int MAX_AD_COUNT = 10;

    #region <<<Mathod set ability UI>>>
    /// <summary>
    /// Both rows start hidden and are shown as specialties are found: one specialty shows row 1
    /// only, and two or more show both. Every index from 1 upward writes into row 2, so with three
    /// specialties row 2 ends up showing the third.
    /// </summary>
    void SetUpAbilityCountAndLevelByFiveGrade()
    {
        objAbility1.SetActive(false);
        objAbility2.SetActive(false);

        for (int i = 0; i < LobbyResult.selectedChar.CharData.specialties.Count; i++)
        {
            if (i >= 1) { objAbility2.SetActive(true); }
            objAbility1.SetActive(true);
            SetupAbilityImgAndNameByFiveGrade(i, LobbyResult.selectedChar.CharData.specialties[i]);
        }
    }

    /// <summary>
    /// Trial characters get gray specialty icons; all others get full color.
    /// </summary>
    void SetUpAbilityCountAndLevelByCurGrade()
    {
        if (LobbyResult.selectedChar.characterPurchaseType == CharacterPurchaseType.TRIAL)
        {
            SetupAbilityLevelIconByCurGrade(false);
        }
        else
        {
            SetupAbilityLevelIconByCurGrade(true);
        }
    }

    /// <summary>
    /// Index 0 fills row 1 and any other index fills row 2. Each row looks up the specialty twice,
    /// once for the name and once for the icon sprite.
    /// </summary>
    void SetupAbilityImgAndNameByFiveGrade(int _abilityNumb, Specialty skillCode)
    {
        if (_abilityNumb == 0)
        {
            lbAbilityName1.text = GameDB.specialty.Find(skillCode).GetName();
            sprAbilityImg1.spriteName = GameDB.specialty.Find(skillCode).GetIconSprite();
        }
        else
        {
            lbAbilityName2.text = GameDB.specialty.Find(skillCode).GetName();
            sprAbilityImg2.spriteName = GameDB.specialty.Find(skillCode).GetIconSprite();
        }
    }

    void SetupAbilityLevelIconByCurGrade(bool isEnabled)
    {
        sprAbilityImg1.GrayScale(!isEnabled);
        sprAbilityImg2.GrayScale( !isEnabled);
    }
    #endregion <<<Mathod set ability UI>>>

    int currentGrade;
    /// <summary>
    /// Cycles the previewed grade 1, 2, 3, 4, 5, 1: at 5 it resets to 0 and is then incremented.
    /// From the initial 0 the first click gives 1. Every click runs a full redraw for the new
    /// grade.
    /// </summary>
    public void OnClickChangeGradeInfo()
    {
        if(currentGrade == 5)
        {
            currentGrade = 0;
        }
        currentGrade++;
        RefeshTotalUIDataInThisPanel();
    }

    /// <summary>
    /// Index 0 or 1 comes from the ToolTip1 or ToolTip2 case and selects a specialty, so the
    /// character needs at least that many specialties. The tooltip is activated only if it is
    /// hidden.
    /// </summary>
    void OnClickShowAbilityTooltip(int _toolTipNumb)
    {
        lbTootipAbilityName.text = GameDB.specialty.GetName(LobbyResult.selectedChar.CharData.specialties[_toolTipNumb]);
        lbTootipAbilityDesc.text = GameDB.specialty.GetDesc(LobbyResult.selectedChar.CharData.specialties[_toolTipNumb]);

        if(!objTooltipAbility.activeSelf)
            objTooltipAbility.SetActive(true);
    }

    /// <summary>
    /// Plays the click sound, sets the back key to CLOSE and empties the tooltip list. It then
    /// fades out the clicked object's parent, adding a FadeControl on first use if the parent has
    /// none.
    /// </summary>
    void OnClickCloseAbilityTooltip(GameObject _gameObj)
    {
        SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
        GlobalData.BackKeyStatusInScence = BackKeyStatus.CLOSE;

        if (charSpecialtyOfCurGradeListForTooltip.Count > 0)
        {
            charSpecialtyOfCurGradeListForTooltip.Clear();
        }

        FadeControl abilityPanel = _gameObj.transform.parent.GetComponent<FadeControl>();

        if (!abilityPanel)
        {
            abilityPanel = _gameObj.transform.parent.gameObject.AddComponent<FadeControl>();
        }
        abilityPanel.FadeOut();
    }

    //----- Ability tooltip -----//
    List<string> charSpecialtyOfCurGradeListForTooltip;

    #endregion

    #region <<<Character Status_Buy>>>
    StringBuilder m_SBAbilityInfo;
    #endregion

    #region <<<Character Status - Detail & Btns>>>
    /// <summary>
    /// Stat data for currentGrade, loaded only by RefeshTotalUIDataInThisPanel and read by the
    /// status and mastery methods.
    /// </summary>
    CharacterStat charAbilData;

    GameObject fitness_obj;
    UISprite   fitness_bar_value;

    UILabel label_offence_min;
    UILabel label_offence_max;

    UIProgressBar bar_offence_min;
    UIProgressBar bar_offence_max;

    UILabel label_defence_min;
    UILabel label_defence_max;

    UIProgressBar bar_defence_min;
    UIProgressBar bar_defence_max;

    UILabel label_hp_min;
    UILabel label_hp_max;

    UIProgressBar bar_hp_min;
    UIProgressBar bar_hp_max;

    UILabel label_st_min;
    UILabel label_st_max;

    UIProgressBar bar_st_min;
    UIProgressBar bar_st_max;
    #endregion <<Detail & Btns>>>

    #region <<<Character Status - Recovery>>>
    /// <summary>
    /// Set by OnClickCharacterStatus before a recovery popup opens, and read by
    /// OnClickRecoveryPopUpYes when the player confirms.
    /// </summary>
    RecoverProductStatus eRecoverProductStatus;
    public RecoverProductStatus Selected_Recovery_Prdouct_Status
    {
        set { eRecoverProductStatus = value; }
        get { return eRecoverProductStatus; }
    }

    /// PurchasePopUp Ani
    Transform transCharStatusParent;

    /// 부활에 대한 결제 및 기타에 대한 알림 정보를 지닌 팝업을 표시시키는 동시에 부활 애니메이션을 SetActive(true)로 표현
    public void ShowRecoverAni()
    {
        // Shows the recovery animation panel, then closes any popup still open before starting the
        // animation.
        MonoBehaviourInstance<LayerControl>.Instance.ShowPanel(Lobby_Ani_Recover.Instance.gameObject);

        if (PopUpControl.inst.IsOpen())
        {
            PopUpControl.inst.ClosePopUp();
        }

        Lobby_Ani_Recover.Instance.StartRecoveryAni();
    }

    /// <summary>
    /// Confirm callback of every recovery popup. Gold and free revival both request the
    /// CHARACTER_RECOVER product list. The ad path shows a blocking popup while matchmaking is
    /// waiting instead of playing the ad. None does nothing.
    /// </summary>
    public void OnClickRecoveryPopUpYes()
    {
        switch (Selected_Recovery_Prdouct_Status)
        {
            case RecoverProductStatus.Revival_Gold:
                MonoBehaviourInstance<Lobby_Request_Manager>
                    .Instance.ReqeustSelectedCharProductListAndShowPanelAfterBuy(ProductType.CHARACTER_RECOVER);
                break;
            case RecoverProductStatus.Revival_Free:
                MonoBehaviourInstance<Lobby_Request_Manager>
                    .Instance.ReqeustSelectedCharProductListAndShowPanelAfterBuy(ProductType.CHARACTER_RECOVER);
                break;
            case RecoverProductStatus.Revival_Free_Ad:
                if (Lobby_WaitingMatch.Instance.IsWaiting())
                {
                    Lobby_WaitingMatch.Instance.ShowBlockingPopUp();
                }
                else
                {
                    AdManager.inst.Play();
                }
                break;
        }
    }

    /// <summary>
    /// Height at or below which the mastery detail counts as collapsed in ChangeBackKeyStatus.
    /// </summary>
    const int MASTERY_DETAIL_WIDGET_MIN_HEIGHT = 70;
    const float DOWN_STATUS_PERCENT_BY_INJURY = 0.8f;
    #endregion

    #region Buy

    /// <summary>
    /// Remaining time to NORMAL from the latest price calculation, kept between per-second calls.
    /// </summary>
    System.TimeSpan toNormalRemainTime;

    /// <summary>
    /// Confirm callbacks handed to the purchase popup by the BuyGem and BuyGold cases. Each
    /// requests the character product list with its own purchase method.
    /// </summary>
    public void BuyChar_GEM()
    {
        MonoBehaviourInstance<Lobby_Request_Manager>.
            Instance.ReqeustSelectedCharProductListAndShowPanelAfterBuy(ProductType.CHARACTER, PurchaseMethod.GEM);
    }
    public void BuyChar_GOLD()
    {
        MonoBehaviourInstance<Lobby_Request_Manager>.
            Instance.ReqeustSelectedCharProductListAndShowPanelAfterBuy(ProductType.CHARACTER, PurchaseMethod.GOLD);
    }

    #endregion

    #region <---Char_Status Button--->
    /// <summary>Mastery와 Legacy 캐릭터 프로모션 팝업 그리고 출전 버튼을 동일한 메스드로 처리합니다.</summary>
    void OnClickCharacterStatus(GameObject _gameObj)
    {
        // The click sound and the back key reset to NONE happen on every click, even when no name
        // matches.
        SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
        GlobalData.BackKeyStatusInScence = BackKeyStatus.NONE;

        // BUTTON ACTION BY NAME
        string btnName = StringUtil.GetLastIndexString(_gameObj.name);

        // The action is chosen by the suffix that StringUtil.GetLastIndexString extracts from the
        // clicked object's name, so these cases depend on the button names in the hierarchy.
        if (btnName != null)
        {
            switch (btnName)
            {
                case "Enter":
                    // The enter request is sent only if the character is not already entered, is
                    // playable and is in an enterable status. Otherwise the click does nothing.
                    if (!MonoBehaviourInstance<Lobby_Data_Checker>.Instance.IsEnterChar(LobbyResult.selectedChar.characterNum) &&
                         MonoBehaviourInstance<Lobby_Data_Checker>.Instance.IsPlayableChar(LobbyResult.selectedChar) &&
                         MonoBehaviourInstance<Lobby_Data_Checker>.Instance.IsEnterableStatus(LobbyResult.selectedChar))
                    {
                        MonoBehaviourInstance<Lobby_Request_Manager>.Instance.ChangeEnterChar(LobbyResult.selectedChar.characterNum);
                    }
                    break;
                case "BuyGem":
                    // The popup gets the price parsed from the gem label that
                    // SetCharBuyProductPrice filled, with BuyChar_GEM as its confirm action.
                    PopUpControl.inst.PurcharseCharacterPopup(LocalizationDB.Dynamic("캐릭터"), 
                                                              Korean.ReplaceJosa(LocalizationDB.StringFormat("{0}(을)를 구매하시겠습니까?", LocalizationDB.CharacterSkinName(LobbyResult.selectedChar.activeCharacterSkinType)))
                                                              , Convert.ToSingle(lbBtnBuyGemPrice.text), PurchaseMethod.GEM,
                                                              LobbyResult.selectedChar.activeCharacterSkinType,
                                                              new EventDelegate.Callback(BuyChar_GEM));
                    break;
                case "BuyGold":
                    PopUpControl.inst.PurcharseCharacterPopup(LocalizationDB.Dynamic("캐릭터"),
                                                               Korean.ReplaceJosa(LocalizationDB.StringFormat("{0}(을)를 구매하시겠습니까?", LocalizationDB.CharacterSkinName(LobbyResult.selectedChar.activeCharacterSkinType))), 
                                                               Convert.ToSingle(lbBtnBuyGoldPrice.text), PurchaseMethod.GOLD,
                                                               LobbyResult.selectedChar.activeCharacterSkinType,
                                                               new EventDelegate.Callback(BuyChar_GOLD));
                    break;
                case "RevivalFree":
                    // Revival_Free stays selected for the herbivore league and for a running
                    // revive timer, where confirming requests the recovery product. Otherwise it
                    // is replaced with Revival_Free_Ad, so confirming plays an ad.
                    Selected_Recovery_Prdouct_Status = RecoverProductStatus.Revival_Free;

                    if (LobbyResult.user.league.IsHerbivoreLeague())
                    {
                        PopUpControl.inst.CustomImagePopup(ButtonCountType.TWO, 
                            LocalizationControl.GetTextData(eTextPath_01.Lobby_RUI, eTextPath_02.Recovery_PopUp, "Title"),
                            LocalizationControl.GetTextData(eTextPath_01.Lobby_RUI, eTextPath_02.Recovery_PopUp, "DeadGem"),
                            string.Format("[000000]{0}[-]", LocalizationDB.Dynamic("초식리그에서는 무료입니다.")),
                            PopupImageFormat.SPRITE, "Common_Icon_ArsBe", "확인", "취소", new EventDelegate.Callback(OnClickRecoveryPopUpYes));
                    }
                    else if (LobbyResult.user.reviveTimerRemainSeconds > 0)
                    {
                        PopUpControl.inst.CustomImagePopup(ButtonCountType.TWO,
                            LocalizationControl.GetTextData(eTextPath_01.Lobby_RUI, eTextPath_02.Recovery_PopUp, "Title"),
                            LocalizationControl.GetTextData(eTextPath_01.Lobby_RUI, eTextPath_02.Recovery_PopUp, "DeadGem"),
                             string.Format("[000000]{0}[-]",
                                 LocalizationDB.StringFormat("보조 연구원을 고용하였습니다.\\n{0}",
                                 MonoBehaviourInstance<Lobby_Data_Checker>.inst.GetBoosterItemRemainTime(LobbyResult.freeReviveExpirationTime))),
                             PopupImageFormat.SPRITE, "Common_Icon_ArsBe", "확인", "취소", new EventDelegate.Callback(OnClickRecoveryPopUpYes));
                    }
                    else 
                    {
                        Selected_Recovery_Prdouct_Status = RecoverProductStatus.Revival_Free_Ad;
                        string msg = string.Empty;

                        // When the remaining count equals the maximum, the message shows only the
                        // count. Below the maximum, a second line with the recharge countdown is
                        // added.
                        if (LobbyResult.user.GetRemainAdViewCount() >= LobbyResult.user.maxAdViewCount)
                        {
                            msg = string.Format("[000000]{0}[-]", LocalizationDB.StringFormat("광고를 시청합니다.\\n남은 지원 횟수 : {0}회", LobbyResult.user.GetRemainAdViewCount()));
                        }
                        else
                        {
                            msg = string.Format("[000000]{0}\n{1}[-]",
                                LocalizationDB.StringFormat("광고를 시청합니다.\\n남은 지원 횟수 : {0}회", LobbyResult.user.GetRemainAdViewCount()),
                                MonoBehaviourInstance<Lobby_Data_Checker>.inst.GetCharRechargeAdTimeTextPerSecond(LobbyResult.user.AdRechargeTime()));
                        }
                         
                        PopUpControl.inst.CustomImagePopup(ButtonCountType.TWO,
                             LocalizationControl.GetTextData(eTextPath_01.Lobby_RUI, eTextPath_02.Recovery_PopUp, "Title"),
                             LocalizationControl.GetTextData(eTextPath_01.Lobby_RUI, eTextPath_02.Recovery_PopUp, "DeadGem"),
                              msg,
                             PopupImageFormat.SPRITE, "Common_Icon_ArsBe", "확인", "취소", new EventDelegate.Callback(OnClickRecoveryPopUpYes));
                    }
                    break;
                case "RevivalPay":
                    // Paid revival opens its popup only for a DEAD character; clicks in any other
                    // status are ignored.
                    if (LobbyResult.selectedChar.characterStatus == CharacterStatus.DEAD)
                    {
                        Selected_Recovery_Prdouct_Status = RecoverProductStatus.Revival_Gold;
                        PopUpControl.inst.CustomImagePopup(ButtonCountType.TWO, LocalizationControl.GetTextData(eTextPath_01.Lobby_RUI, eTextPath_02.Recovery_PopUp, "Title"),
                            LocalizationControl.GetTextData(eTextPath_01.Lobby_RUI, eTextPath_02.Recovery_PopUp, "DeadGold"),
                             LocalizationControl.GetTextData(eTextPath_01.Lobby_LUI, eTextPath_02.Common, "Purchase"), 
                             PopupImageFormat.SPRITE, "Common_Icon_ArsBe", "확인", "취소", new EventDelegate.Callback(OnClickRecoveryPopUpYes));
                    }
                    break;
                case "PromotionGold":
                    // A non-empty text from IsSublatedToUpgrade means the player must first
                    // confirm that notice before the promotion popup opens with gold selected. A
                    // null or empty result opens the popup directly.
                    string result = LobbyResult.selectedChar.characterGrade.IsSublatedToUpgrade(LobbyResult.user.league);

                    if (!string.IsNullOrEmpty(result))
                    {
                        PopUpControl.inst.TwoButtonAlert(LocalizationDB.Dynamic("알림"), result, () =>
                        {
                            Lobby_PopUp_Select_Promotion.Instance.Selected_Purchase_Method = PurchaseMethod.GOLD;
                            Lobby_PopUp_Select_Promotion.Instance.gameObject.SetActive(true);
                        });
                    }
                    else
                    {
                        Lobby_PopUp_Select_Promotion.Instance.Selected_Purchase_Method = PurchaseMethod.GOLD;
                        Lobby_PopUp_Select_Promotion.Instance.gameObject.SetActive(true);
                    }

                    break;
                case "ToolTip1":
                    OnClickShowAbilityTooltip(0);
                    break;
                case "ToolTip2":
                    OnClickShowAbilityTooltip(1);
                    break;
            }
        }
    }
    #endregion
    /// <summary>
    /// A mastery detail height above 70 counts as expanded: the binding is enabled and the back key
    /// status becomes NONE. Otherwise the binding is disabled and the back key set to CLOSE. The
    /// height is logged on every call.
    /// </summary>
    public void ChangeBackKeyStatus(UIKeyBinding binding)
    {
        ArchLogger.DebugHighlight(masteryDetailWidget.height.ToString());
        if (masteryDetailWidget.height > MASTERY_DETAIL_WIDGET_MIN_HEIGHT)
        {
            GlobalData.BackKeyStatusInScence = BackKeyStatus.NONE;
            binding.enabled = true;
        }
        else
        { 
            GlobalData.BackKeyStatusInScence = BackKeyStatus.CLOSE; 
            binding.enabled = false; 
        }         
    }
    #region Member Fields for Char_Status button
    /// <summary>
    /// Specialty rows 1 and 2 and the tooltip widgets, all bound in InitConnectObject and filled by
    /// the ability methods and the tooltip click.
    /// </summary>
    UILabel lbAbilityName1;
    UISprite sprAbilityImg1;
    UILabel lbAbilityName2;
    UISprite sprAbilityImg2;

    UILabel lbTootipAbilityName;
    UILabel lbTootipAbilityDesc;
    GameObject objTooltipAbility;

    GameObject objAbility1;    
    GameObject objAbility2;

    /// <summary>
    /// Mastery background widget whose height ChangeBackKeyStatus compares with
    /// MASTERY_DETAIL_WIDGET_MIN_HEIGHT.
    /// </summary>
    UIWidget masteryDetailWidget;
    #endregion
}
