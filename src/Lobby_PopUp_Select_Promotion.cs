/*
 * Runs a lobby pop-up that asks whether to promote the character in LobbyResult.selectedChar to
 * its next grade. It shows the next grade's stars, the character's enhance experience, a success
 * percentage, and a tooltip of stat and mastery gains. The refresh methods write to labels that
 * only InitConnectObject assigns, so it has to have run before the panel is enabled. The tooltip
 * is filled only when it opens: the class's ability rows for the current and next grade are
 * compared, then the mastery gains are sorted into text. A Yes click passes the purchase, chosen
 * through Selected_Purchase_Method, to the lobby request manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BlackSurvival.Model;
using UnityEngine;

public class Lobby_PopUp_Select_Promotion : Lobby_Panel_Parent {

    /// <summary>
    /// The instance.
    /// </summary>
    private static Lobby_PopUp_Select_Promotion instance;

    /// <summary>
    /// The lb pop up promotion panel sub title.
    /// </summary>
    private UILabel lbPopUpPromotionPanelSubTitle;

    /// <summary>
    /// The trans pop up promotion next grade.
    /// </summary>
    private Transform transPopUpPromotionNextGrade;

    /// <summary>
    /// The lb pop up promotion fitness.
    /// </summary>
    private UILabel lbPopUpPromotionFitness;

    /// <summary>
    /// The lb pop up promotion success percent.
    /// </summary>
    private UILabel lbPopUpPromotionSuccessPercent;

    /// <summary>
    /// Purchase method for this attempt. GEM doubles the ratio in SetSuccessPercent, and the method
    /// also picks the product index sent on Yes. It is read during OnEnable, so it should be set
    /// before the panel opens.
    /// </summary>
    private PurchaseMethod eSelectedPurchaseMethod;

    private GameObject objTooltipPtomotionBtnIcon;
    private GameObject objTooltipPromotion;

    private const char TEXT_DATA_SEPERATER = '_';
    private const int TEXT_DATA_PASSIVE_INDEX = 0;
    private const int TEXT_DATA_FIELD_INDEX = 1;
    private const int TEXT_DATA_COMBAT_INDEX = 2;
    private const int TEXT_DATA_PASSIVE_ACITVE_ICON_COUNT = 3;
    private const int TEXT_DATA_FIELD_ACITVE_ICON_COUNT = 4;
    private const int TEXT_DATA_COMBAT_ACITVE_ICON_COUNT = 5;
    private const string OBJ_ABILITY_ACTIVE_ICON_NAME = "Icon_Active_Select_Promotion_ToolTip_Next_AbilityInfo_Grade";

    private UILabel lbCharNextStatusHP;
    private UILabel lbCharNextStatusAD;
    private UILabel lbCharNextStatusST;
    private UILabel lbCharNextStatusDF;

    /// <summary>
    /// Per-weapon mastery gain from the current grade to the next. SetNextAddibleMasteryValue fills
    /// these and SetNextAddibleMasteryType reads them, and only positive values reach the label.
    /// </summary>
    private int tempAddibleMasteryGun;
    private int tempAddibleMasteryBlade;
    private int tempAddibleMasteryThrow;
    private int tempAddibleMasteryPunch;
    private int tempAddibleMasteryBow;
    private int tempAddibleMasteryBlunt;
    private int tempAddibleMasteryPierce;
    private int tempAddibleMasteryRandom;
    /// <summary>
    /// Count of mastery kinds with a positive gain. RefreshUIDataPromotionTooltip resets it to 0
    /// before counting, otherwise it would keep growing each time the tooltip opens.
    /// </summary>
    private byte tempAddibleMasteryTypeCount;

    private UILabel lbCharAddibleMasteryType;

    /// <summary>
    /// Class data plus the ability rows for the current and the next grade.
    /// RefreshUIDataPromotionTooltip caches them for the stat and mastery setters.
    /// </summary>
    private CharacterClassData nextCharData;
    private CharacterStat currentCharAbility;
    private CharacterStat nextCharAbility;

    /// <summary>
    /// Gets or sets the instance.
    /// </summary>
    /// <value>The instance.</value>
    public static Lobby_PopUp_Select_Promotion Instance {
        get { return Lobby_PopUp_Select_Promotion.instance; }
        set { Lobby_PopUp_Select_Promotion.instance = value; }
    }

    /// <summary>
    /// Inits the connect object.
    /// </summary>
    public void InitConnectObject ()
    {
        // PopUp
        lbPopUpPromotionPanelSubTitle = gameObject.transform.FindChild("Label_PopUp_Select_Promotion_SubTitle").GetComponent<UILabel>();
        // Its children are the grade stars that SetNextGrade switches on or off by index.
        transPopUpPromotionNextGrade = gameObject.transform.FindChild("Obj_PopUp_Select_Promotion_Next_Grade");
        lbPopUpPromotionFitness = gameObject.transform.FindChild("Label_PopUp_Select_Promotion_Current_Fitness").GetComponent<UILabel>();
        lbPopUpPromotionSuccessPercent = gameObject.transform.FindChild("Label_PopUp_Select_Promotion_Success_Percent").GetComponent<UILabel>();
        objTooltipPtomotionBtnIcon = transform.FindChild("Icon_Click_PopUp_Select_Promotion_ToolTip").gameObject;
        // Tooltip root; the next-status and mastery labels below are looked up under it, so it
        // must be found first.
        objTooltipPromotion = gameObject.transform.FindChild("Obj_YN_Select_Promotion_ToolTip").gameObject;

        lbCharNextStatusHP = objTooltipPromotion.transform.FindChild("Label_Select_Promotion_ToolTip_Next_Add_HP").GetComponent<UILabel>();
        lbCharNextStatusAD = objTooltipPromotion.transform.FindChild("Label_Select_Promotion_ToolTip_Next_Add_AD").GetComponent<UILabel>();
        lbCharNextStatusST = objTooltipPromotion.transform.FindChild("Label_Select_Promotion_ToolTip_Next_Add_ST").GetComponent<UILabel>();
        lbCharNextStatusDF = objTooltipPromotion.transform.FindChild("Label_Select_Promotion_ToolTip_Next_Add_DF").GetComponent<UILabel>();

        lbCharAddibleMasteryType = objTooltipPromotion.transform.FindChild("Label_Select_Promotion_ToolTip_Next_Mastery_Type").GetComponent<UILabel>();
    }

    /// <summary>
    /// Gets or sets the value of the selected purshase method.
    /// </summary>
    /// <value>The selected purshase method.</value>
    public PurchaseMethod Selected_Purchase_Method {
        get { return eSelectedPurchaseMethod; }
        set { eSelectedPurchaseMethod = value; }
    }

    /// <summary>
    /// This function is called when the object becomes enabled and active.
    /// </summary>
    void OnEnable ()
    {
        RefeshTotalUIDataInThisPanel();
    }

    /// <summary>
    /// Refeshs the total user interface data in this panel.
    /// </summary>
    public void RefeshTotalUIDataInThisPanel ()
    {
        // 백키 상태 변경
        GlobalData.BackKeyStatusInScence = BackKeyStatus.CLOSE;

        // A five-star character has no next grade. An alert replaces the refresh, so the labels
        // keep their previous text and SetNextGrade never asks for a grade past five.
        if (LobbyResult.selectedChar.characterGrade == CharacterGrade.FIVE_STAR)
        {
            PopUpControl.inst.AlertNoCallback(LocalizationDB.Dynamic("최대 등급으로 진급했습니다."));
            return;
        }

        RefreshSubTitle();
        SetNextGrade();
        SetFitness();
        SetSuccessPercent();
    }

    public void RefreshSubTitle()
    {
        lbPopUpPromotionPanelSubTitle.text = LocalizationDB.StringFormat("{0}의 진급을 시도할까요?", LobbyResult.selectedChar.CharData.Name);
        // Positions the tooltip icon from the end of the subtitle label with a 20 offset. The text
        // is assigned first because the position depends on the label's new content.
        objTooltipPtomotionBtnIcon.transform.localPosition = (Vector3)StringUtil.GetAddPositionXByLastWorldPostionOfFrontUILabelInPivotCenter(lbPopUpPromotionPanelSubTitle.transform, false, 20f);
    }

    public void RefreshUIDataPromotionTooltip()
    {
        // Ability rows are indexed by grade cast to int, so the row at the current grade and the
        // row at grade + 1 give the before and after values.
        nextCharData = GameDB.character.Find(LobbyResult.selectedChar.characterClass);
        currentCharAbility = nextCharData.GetSelectLevelAbilityData((int)LobbyResult.selectedChar.characterGrade);
        nextCharAbility = nextCharData.GetSelectLevelAbilityData((int)LobbyResult.selectedChar.characterGrade + 1);

        ArchLogger.Log("[nextChar][" + ((int)LobbyResult.selectedChar.characterGrade + 1) + "] Ability _ punchFamiliarity" + nextCharAbility.punchFamiliarity);

        // Reset before SetNextAddibleMasteryType counts again.
        tempAddibleMasteryTypeCount = 0;

        // Order matters: the mastery values must be computed before the type text, which reads
        // them.
        SetNextSelectedCharStatus();
        SetNextAddibleMasteryValue();
        SetNextAddibleMasteryType();
    }

    private void SetNextGrade()
    {
        // The first (int)nextGrade children stay active and the rest are hidden. For example, if
        // the next grade's value is 3, children 0 to 2 show and any further ones hide.
        CharacterGrade eCharacterGrade = (CharacterGrade)((int)LobbyResult.selectedChar.characterGrade + 1);

        for (byte i = 0; i < transPopUpPromotionNextGrade.childCount; i++)
        {
            if (i < (byte)eCharacterGrade)
            {
                transPopUpPromotionNextGrade.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                transPopUpPromotionNextGrade.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    private void SetFitness()
    {
        // Fitness is the raw enhance experience as an integer string.
        lbPopUpPromotionFitness.text = LobbyResult.selectedChar.enhanceExp.ToString();
    }

    private void SetSuccessPercent()
    {
        // Each grade has its own slope and base: (exp × slope + base) × ratio. With ONE_STAR, 50
        // exp and a non-GEM method this gives 50×0.6+40 = 70. With GEM it gives 140, which is
        // clamped to 100. Grades outside the switch keep 0.
        float successPercent = 0;
        float fRatio = 1;
        if (Selected_Purchase_Method == PurchaseMethod.GEM) { fRatio = 2; }

        switch (LobbyResult.selectedChar.characterGrade)
        {
            case CharacterGrade.ONE_STAR:
                successPercent = (LobbyResult.selectedChar.enhanceExp * 0.6f + 40) * fRatio;
                break;

            case CharacterGrade.TWO_STAR:
                successPercent = (LobbyResult.selectedChar.enhanceExp * 0.5f + 30) * fRatio;
                break;

            case CharacterGrade.THREE_STAR:
                successPercent = (LobbyResult.selectedChar.enhanceExp * 0.4f + 20) * fRatio;
                break;

            case CharacterGrade.FOUR_STAR:
                successPercent = (LobbyResult.selectedChar.enhanceExp * 0.3f + 10) * fRatio;
                break;
        }
        // Only the upper bound is clamped.
        if (successPercent > 100) { successPercent = 100; }

        // Default float formatting keeps fractions. For example, TWO_STAR with 5 exp gives
        // 5×0.5+30 = 32.5 and shows "32.5%".
        lbPopUpPromotionSuccessPercent.text = string.Format("{0}%", successPercent);
    }

    private void SetNextSelectedCharStatus()
    {
        // Each label shows the next row minus the current row, formatted with group separators and
        // no decimals, after a literal "+".
        lbCharNextStatusHP.text = string.Format("+{0:n0}", (nextCharAbility.maxHealth - currentCharAbility.maxHealth));
        lbCharNextStatusAD.text = string.Format("+{0:n0}", (nextCharAbility.offence - currentCharAbility.offence));
        lbCharNextStatusST.text = string.Format("+{0:n0}", (nextCharAbility.maxStamina - currentCharAbility.maxStamina));
        lbCharNextStatusDF.text = string.Format("+{0:n0}", (nextCharAbility.defence - currentCharAbility.defence));
    }

    private void SetNextAddibleMasteryValue ()
    {
        // Each familiarity is cast to int before subtracting. Stab feeds the Pierce field and
        // additional familiarity feeds the Random field.
        tempAddibleMasteryGun = (int)nextCharAbility.gunFamiliarity - (int)currentCharAbility.gunFamiliarity;
        tempAddibleMasteryBlade = (int)nextCharAbility.bladeFamiliarity - (int)currentCharAbility.bladeFamiliarity;
        tempAddibleMasteryThrow = (int)nextCharAbility.throwFamiliarity - (int)currentCharAbility.throwFamiliarity;
        tempAddibleMasteryPunch = (int)nextCharAbility.punchFamiliarity - (int)currentCharAbility.punchFamiliarity;
        tempAddibleMasteryBow = (int)nextCharAbility.bowFamiliarity - (int)currentCharAbility.bowFamiliarity;
        tempAddibleMasteryBlunt = (int)nextCharAbility.bluntFamiliarity - (int)currentCharAbility.bluntFamiliarity;
        tempAddibleMasteryPierce = (int)nextCharAbility.stabFamiliarity - (int)currentCharAbility.stabFamiliarity;
        tempAddibleMasteryRandom = (int)nextCharAbility.additionalFamiliarity - (int)currentCharAbility.additionalFamiliarity;
    }

    private void SetNextAddibleMasteryType ()
    {
        StringBuilder sbMasteryType = new StringBuilder();

        Dictionary<MasteryType, int> dictTemp = new Dictionary<MasteryType, int> ();

        // Only kinds that gain something are added, each under its own key, so no key is added
        // twice.
        if (tempAddibleMasteryGun > 0) { // 총
            dictTemp.Add(MasteryType.Mastery_GUN, tempAddibleMasteryGun);
            tempAddibleMasteryTypeCount++;
        }
        if (tempAddibleMasteryBlade > 0) { // 칼
            dictTemp.Add(MasteryType.Mastery_BLADE, tempAddibleMasteryBlade);
            tempAddibleMasteryTypeCount++;
        }
        if (tempAddibleMasteryThrow > 0) { // 투척
            dictTemp.Add(MasteryType.Mastery_THROW, tempAddibleMasteryThrow);
            tempAddibleMasteryTypeCount++;
        }
        if (tempAddibleMasteryPunch > 0) { // 주먹
            dictTemp.Add(MasteryType.Mastery_PUNCH, tempAddibleMasteryPunch);
            tempAddibleMasteryTypeCount++;
        }
        if (tempAddibleMasteryBow > 0) { // 활
            dictTemp.Add(MasteryType.Mastery_BOW, tempAddibleMasteryBow);
            tempAddibleMasteryTypeCount++;
        }
        if (tempAddibleMasteryBlunt > 0) { // 둔기
            dictTemp.Add(MasteryType.Mastery_BLUNT, tempAddibleMasteryBlunt);
            tempAddibleMasteryTypeCount++;
        }
        if (tempAddibleMasteryPierce > 0) { // 찌르기
            dictTemp.Add(MasteryType.Mastery_STAB, tempAddibleMasteryPierce);
            tempAddibleMasteryTypeCount++;
        }
        if (tempAddibleMasteryRandom > 0) { // 무작위 숙달
            dictTemp.Add(MasteryType.Mastery_RANDOM, tempAddibleMasteryRandom);
            tempAddibleMasteryTypeCount++;
        }

        // 숙련도 종류가 5개 이상인 경우, Mastery_All 처리
        if (tempAddibleMasteryTypeCount >= 5) {
            int allMasteryValue = dictTemp.Values.Max();
            dictTemp.Clear();
            dictTemp.Add(MasteryType.Mastery_ALL, allMasteryValue);
        }

        // Entries are shown largest gain first.
        var sortedDict = from entry in dictTemp orderby entry.Value descending select entry;

        int i = 0;
        foreach (KeyValuePair<MasteryType, int> item in sortedDict) {
            // The display name is looked up by the enum member's name under the lobby character
            // text path.
            string sMasteryTypeText = LocalizationControl.GetTextData(eTextPath_01.Lobby_RUI, eTextPath_02.Character, item.Key.ToString());
            sbMasteryType.Append(string.Format ("{0} +{1}", sMasteryTypeText, item.Value));
            // A newline goes between entries but not after the last one. i counts the separators
            // appended so far.
            if (i < sortedDict.Count () - 1) {
                sbMasteryType.Append("\n");
                i++;
            }
        }

        // If no kind gains anything, the label is set to an empty string.
        lbCharAddibleMasteryType.text = sbMasteryType.ToString();

        // 정리
        dictTemp.Clear();
    }

    /// <summary>
    /// OnClick the show tooltip promotion.
    /// </summary>
    private void OnClickShowTooltipPromotion()
    {
        // 백키 상태 변경
        GlobalData.BackKeyStatusInScence = BackKeyStatus.NONE;

        // 사운드
        SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);

        // UI Refresh
        RefreshUIDataPromotionTooltip();

        // 활성화
        objTooltipPromotion.SetActive(true);
    }

    /// <summary>
    /// OnClicks the close promotion tooltip.
    /// </summary>
    /// <param name="_gameObj">Game object.</param>
    private void OnClickClosePromotionTooltip(GameObject _gameObj)
    {
        // 백키 상태 변경
        GlobalData.BackKeyStatusInScence = BackKeyStatus.CLOSE;

        // 애니메이션, 닫기
        if (!_gameObj.transform.parent.GetComponent<FadeControl> ()) {
            // The first close adds a FadeControl to the button's parent, the object that fades
            // out, if it has none.
            _gameObj.transform.parent.gameObject.AddComponent<FadeControl> ();
        }
        _gameObj.transform.parent.GetComponent<FadeControl>().FadeOut();
    }

    /// <summary>
    /// OnCilck the close select promotion pop up.
    /// </summary>
    public void OnCilckCloseSelectPromotionPopUp()
    {
        // Fades only while active. It uses the panel's existing FadeControl and adds none.
        if (gameObject.activeSelf) {
            gameObject.GetComponent<FadeControl>().FadeOut();
        }
    }

    /// <summary>
    /// Raises the click select promotion pop up event.
    /// </summary>
    /// <param name="_gameObj">Game object.</param>
    private void OnClickSelectPromotionPopUp(GameObject _gameObj)
    {
        SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);

        // The action is picked from the segment GetLastIndexString returns for the button name. A
        // null result ignores the click.
        string name = _gameObj.name.GetLastIndexString();
        if (name == null) {
            return;
        }

        // Close and No both map to 0 and close the pop-up; Yes maps to 1 and starts the purchase.
        // Other names do nothing.
        Dictionary<string, int> dict = new Dictionary<string, int>(3) {
            {"Close", 0},
            {"No", 0},
            {"Yes", 1},
        };

        int key;
        if (dict.TryGetValue(name, out key)) {
            switch (key) {
                case 0 :
                OnCilckCloseSelectPromotionPopUp();
                break;
                case 1 :

                    // Request And Result
                    // 상품리스트 받아 오기 == 구매 처리 == 결과 처리
                    MonoBehaviourInstance<Lobby_Request_Manager>.Instance.ReqeustSelectedCharProductListAndShowPanelAfterBuy(ProductType.CHARACTER_ENHANCE, MonoBehaviourInstance<Lobby_Data_Checker>.Instance.GetSelectedCharResponseProductIndexByCurGrade(Selected_Purchase_Method));
                break;
            }
        }
    }
}
