/*
 * Runs a credits panel that cycles through credit pages 1 to 11. Every five seconds it picks the
 * next page, or the player steps with the arrow buttons. Each page fades in its cut-scene image
 * and writes its title and member names from localized text. The image is shown only when the task
 * linked to that page is in the cleared-task list; otherwise a placeholder is shown. A repeating
 * Invoke timer drives the rotation. The arrow and close handlers cancel it, and RatateNextCredits
 * restarts it after a manual step.
 */
using UnityEngine;
using System;

public class Lobby_Setting_Info_Credits : Lobby_Panel_Parent
{
    #region TopLimit
    /// <summary>
    /// Highest page number; pages run 1..MAX_CREDITS_COUNT and wrap in both directions.
    /// </summary>
    const byte MAX_CREDITS_COUNT = 11;
    /// <summary>
    /// Seconds between automatic page changes, used as the InvokeRepeating delay and period.
    /// </summary>
    const float INTERVAL_CREDITS_ROTATE = 5f;
    #endregion
    #region Power
    /// <summary>
    /// Nothing in this class assigns it; it stays null until something else sets Instance.
    /// </summary>
    static Lobby_Setting_Info_Credits instance = null;
    UITexture texCreditsBg_Lab = null;
    GameObject objTextureCutSceneBg = null;
    GameObject objNoneHaveCutScene = null;
    UITexture texCreditsCutScene_1 = null;
    UITexture texCreditsCutScene_2 = null;
    UILabel lbCreditsTitle = null;
    UILabel lbCreditsMemberNames_1 = null;
    UILabel lbCreditsMemberNames_2 = null;
    /// <summary>
    /// Current page, 1..11 once the rotation has run. It is 0 only between StartRotateCrediits and
    /// the first timer call. IsClearTask indexes with creditsNumb - 1.
    /// </summary>
    byte creditsNumb = 0;
    #endregion
    #region Property
    public static Lobby_Setting_Info_Credits Instance {
        get {
            return instance;
        }
        set {
            instance = value;
        }
    }
    #endregion
    #region Function
    #region [InitConnectObject] Init
    /// <summary>
    /// Looks up child objects by their exact names. All of these fields are null until this runs,
    /// and OnEnable reads texCreditsBg_Lab, so it must run before the panel is enabled.
    /// </summary>
    public void InitConnectObject()
    {
        objTextureCutSceneBg = transform.FindChild("Obj_Setting_Info_Credits_CutScene_Bg").gameObject;
        
        objNoneHaveCutScene = transform.FindChild("Obj_YN_Setting_Info_Credits_NoneHave_CutScene").gameObject;

        texCreditsBg_Lab = transform.FindChild("Texture_Setting_Info_Credits_Lab_Bg").GetComponent<UITexture>();

        texCreditsCutScene_1 = transform.FindChild("Texture_Setting_Info_Credits_CutScene_1").GetComponent<UITexture>();

        texCreditsCutScene_2 = transform.FindChild("Texture_Setting_Info_Credits_CutScene_2").GetComponent<UITexture>();

        lbCreditsTitle = transform.FindChild("Label_Setting_Info_Credits_Title").GetComponent<UILabel>();

        lbCreditsMemberNames_1 = transform.FindChild("Label_Setting_Info_Credits_Member_1").GetComponent<UILabel>();

        lbCreditsMemberNames_2 = transform.FindChild("Label_Setting_Info_Credits_Member_2").GetComponent<UILabel>();
    }
    #endregion

    #region [OnEnable/OnDisable] Enable/Disable
    void OnEnable()
    {
        // Field type entry 11 supplies the panel background. OnDisable unloads this same texture
        // asset.
        FieldTypeData dataFieldType = GameDB.fieldType.Find(11);
        texCreditsBg_Lab.mainTexture = dataFieldType.Background;

        RefeshTotalUIDataInThisPanel();
    }

    void OnDisable()
    {
        Debug.Log("[OnDisable]" + texCreditsBg_Lab.mainTexture.name);
        Resources.UnloadAsset(texCreditsBg_Lab.mainTexture);
    }
    #endregion

    #region [RefeshTotalUIDataInThisPanel] Function
    public void RefeshTotalUIDataInThisPanel()
    {
        StartRotateCrediits();
    }

    public void StartRotateCrediits()
    {
        // Starting at 0 with a zero first delay makes the first timer call step straight to page
        // 1, so page 1 shows at once and each later page follows INTERVAL_CREDITS_ROTATE seconds
        // apart.
        creditsNumb = 0;
        InvokeRepeating("AutoSetNextCreditNumbAndChange", 0, INTERVAL_CREDITS_ROTATE);
    }

    public void AutoSetNextCreditNumbAndChange()
    {
        ++creditsNumb;
        // Wraps past the last page, so 11 is followed by 1.
        if (creditsNumb > MAX_CREDITS_COUNT)
            creditsNumb = 1;
        RatateNextCredits();
    }

    public void RatateNextCredits()
    {
        SetTexture_CreditsCutScene();
        SetName_Creator_Member();

        // The arrow and close handlers cancel the timer. After a manual step the timer is
        // restarted with a full first delay, so the chosen page stays up for the whole interval
        // before moving on.
        if (IsInvoking("AutoSetNextCreditNumbAndChange"))
        {
        }
        else
        {
            InvokeRepeating("AutoSetNextCreditNumbAndChange", INTERVAL_CREDITS_ROTATE, INTERVAL_CREDITS_ROTATE);
        }
    }

    public void SetTexture_CreditsCutScene()
    {
        // This is evaluated for every page, pages 10 and 11 included.
        // GlobalConfig.arrTaskNumbIncludeCutScene therefore needs an entry at index creditsNumb -
        // 1 for each page.
        bool isClearTask = IsClearTask();
        // The cut-scene number comes from localized text. Convert.ToByte throws if that text is
        // not a number from 0 to 255.
        byte cutSceneNumb = Convert.ToByte(LocalizationControl.GetTextData(eTextPath_01.Credits, eTextPath_02.CutSceneNumb, creditsNumb.ToString()));
        switch (creditsNumb)
        {
            // Pages 10 and 11 have no cut scene, so the background, placeholder and both image
            // slots fade out.
            case 10:
            case 11:
                EffectControl.Play_Alpha(objTextureCutSceneBg, 1, 0);
                EffectControl.Play_Alpha(objNoneHaveCutScene, 1, 0);
                TweenAlpha.Begin(texCreditsCutScene_1.gameObject, 1, 0);
                TweenAlpha.Begin(texCreditsCutScene_2.gameObject, 1, 0);
                break;
            default:
                EffectControl.Play_Alpha(objTextureCutSceneBg, 1, 1);
                // Two image slots alternate by page parity so that one fades in while the other
                // fades out. For page 4 (even), slot 2 gets the new texture and fades to 1, and
                // slot 1 fades to 0. For page 5 (odd), the roles swap.
                if ((creditsNumb % 2) == 0)
                {
                    if (isClearTask)
                    {
                        // A cut-scene number of 0 leaves the slot's previous texture in place, but
                        // it is still faded in.
                        if (cutSceneNumb != 0)
                        {
                            texCreditsCutScene_2.mainTexture = ModelEncoder.GetCutSceneTexture(cutSceneNumb);
                            // The alpha is reset to 0 so the tween below fades the new image in
                            // from transparent.
                            texCreditsCutScene_2.alpha = 0;
                        }
                        EffectControl.Play_Alpha(objNoneHaveCutScene, 1, 0);
                        TweenAlpha.Begin(texCreditsCutScene_2.gameObject, 1, 1);
                    }
                    else
                    {
                        // The task is not cleared, so the placeholder is shown and this slot is
                        // not faded in. The other slot still fades out below.
                        EffectControl.Play_Alpha(objNoneHaveCutScene, 1, 1);
                    }
                    TweenAlpha.Begin(texCreditsCutScene_1.gameObject, 1, 0);
                }
                else
                {
                    if (isClearTask)
                    {
                        if (cutSceneNumb != 0)
                        {
                            texCreditsCutScene_1.mainTexture = ModelEncoder.GetCutSceneTexture(cutSceneNumb);
                            texCreditsCutScene_1.alpha = 0;
                        }
                        EffectControl.Play_Alpha(objNoneHaveCutScene, 1, 0);
                        TweenAlpha.Begin(texCreditsCutScene_1.gameObject, 1, 1);
                    }
                    else
                        EffectControl.Play_Alpha(objNoneHaveCutScene, 1, 1);

                    TweenAlpha.Begin(texCreditsCutScene_2.gameObject, 1, 0);
                }
                break;
        }
    }

    /// <summary>
    /// Chooses one of three label layouts by page. Page 10 splits names into two columns. Page 11
    /// centres a single name block under the title. All other pages put the title on the left and
    /// the names to its right, with top-left pivots.
    /// </summary>
    public void SetName_Creator_Member()
    {
        switch (creditsNumb)
        {
            case 10:
                //5-4. 인원이 2명 이상일 때.
                SetLabelPivot(UIWidget.Pivot.Top);
                SetLabelSpacingY(34);

                lbCreditsMemberNames_2.gameObject.SetActive(true);
                
                lbCreditsTitle.transform.localPosition = new Vector2(0, 280);
                lbCreditsMemberNames_1.transform.localPosition = new Vector2(-290, 158);
                lbCreditsMemberNames_2.transform.localPosition = new Vector2(228, 158);
                
                lbCreditsTitle.text = LocalizationControl.GetTextData(eTextPath_01.Credits, eTextPath_02.Title, creditsNumb.ToString());

                // The member text for page 10 must contain '_'. The part before it goes to the
                // left column and the part after it to the right. Without '_', indexing [1]
                // throws.
                lbCreditsMemberNames_1.text = LocalizationControl.GetTextData(eTextPath_01.Credits, eTextPath_02.Member_Name, creditsNumb.ToString()).Split('_')[0];
                lbCreditsMemberNames_2.text = LocalizationControl.GetTextData(eTextPath_01.Credits, eTextPath_02.Member_Name, creditsNumb.ToString()).Split('_')[1];
                break;
            case 11:
                //5-5. 인원이 단수일 때.
                SetLabelPivot(UIWidget.Pivot.Top);
                SetLabelSpacingY(34);
                lbCreditsMemberNames_2.gameObject.SetActive(false);

                lbCreditsTitle.transform.localPosition = new Vector2(0, 280);
                lbCreditsMemberNames_1.transform.localPosition = new Vector2(0, 100);

                lbCreditsTitle.text = LocalizationControl.GetTextData(eTextPath_01.Credits, eTextPath_02.Title, creditsNumb.ToString());
                lbCreditsMemberNames_1.text = LocalizationControl.GetTextData(eTextPath_01.Credits, eTextPath_02.Member_Name, creditsNumb.ToString());
                break;
            default:
                SetLabelPivot(UIWidget.Pivot.TopLeft);
                SetLabelSpacingY(20);
                lbCreditsMemberNames_2.gameObject.SetActive(false);

                lbCreditsTitle.transform.localPosition = new Vector2(-444, -175);
                lbCreditsMemberNames_1.transform.localPosition = new Vector2(162.41f, -175);

                lbCreditsTitle.text = LocalizationControl.GetTextData(eTextPath_01.Credits, eTextPath_02.Title, creditsNumb.ToString());
                lbCreditsMemberNames_1.text = LocalizationControl.GetTextData(eTextPath_01.Credits, eTextPath_02.Member_Name, creditsNumb.ToString());
                break;
        }
    }

    void SetLabelPivot(UIWidget.Pivot _pivot)
    {
        lbCreditsMemberNames_1.pivot = _pivot;
        lbCreditsMemberNames_2.pivot = _pivot;
        lbCreditsTitle.pivot = _pivot;
    }

    void SetLabelSpacingY(int _spacingY)
    {
        lbCreditsTitle.spacingY = _spacingY;
        lbCreditsMemberNames_1.spacingY = _spacingY;
        lbCreditsMemberNames_2.spacingY = _spacingY;
    }

    /// <summary>
    /// Maps the current page to a task number and linearly searches the cleared-task list for it.
    /// It returns false when the list is empty.
    /// </summary>
    public bool IsClearTask()
    {
        int tempTaskNumb = Convert.ToInt32(GlobalConfig.arrTaskNumbIncludeCutScene[(creditsNumb - 1)]);
        for (int i = 0; i < LobbyResult.clearedTasksForCredit.Count; ++i)
        {
            if (LobbyResult.clearedTasksForCredit[i] == tempTaskNumb)
                return true;
        }
        return false;
    }
    #endregion

    #region [OnClickCreditsArrow] Arrow Function
    public void OnClickCreditsArrow(bool isArrowLeft)
    {
        // The timer is stopped first so an automatic step cannot land right after the manual one.
        // RatateNextCredits starts it again.
        CancelInvoke("AutoSetNextCreditNumbAndChange");
        if (isArrowLeft)
        {
            --creditsNumb;
            // creditsNumb is a byte, so this only catches 0. Stepping left from page 1 wraps to
            // page 11.
            if (creditsNumb <= 0)
                creditsNumb = MAX_CREDITS_COUNT;
        }
        else
        {
            ++creditsNumb;
            if (creditsNumb > MAX_CREDITS_COUNT)
                creditsNumb = 1;
        }
        RatateNextCredits();
    }
    #endregion

    #region [OnClickTooltipClose] Close
    /// <summary>
    /// A single handler for the close, left and right buttons. It dispatches on the string
    /// StringUtil.GetLastIndexString returns for the clicked object's name. Any other result only
    /// plays the click sound.
    /// </summary>
    public void OnClickSettingCredits(GameObject _gameObj)
    {
        SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
        switch (StringUtil.GetLastIndexString(_gameObj.name))
        {
            case "Close":
                // The rotation timer is cancelled before the panel closes so it does not keep
                // changing pages in the background.
                CancelInvoke("AutoSetNextCreditNumbAndChange");
                LayerControl.Instance.CloseLastPanel();
                break;
            case "Left":
                OnClickCreditsArrow(true);
                break;
            case "Right":
                OnClickCreditsArrow(false);
                break;
        }
    }
    #endregion
    #endregion
}
