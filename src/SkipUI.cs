/*
 * Holds a skip button on a UIPanel whose alpha doubles as its enabled state. While alpha is above
 * 0, a click opens a two-button confirmation popup. Confirming sets a flag that callers poll
 * through GetSkipFlag until Reset clears it.
 */
using UnityEngine;

public class SkipUI : MonoBehaviourInstance<SkipUI>
{
    private UIPanel uiPanel;

    public string desc;
    private bool skipFlag = false;

    public void Awake()
    {
        uiPanel = GetComponent<UIPanel>();
    }

    public bool IsSkipable() 
    {
        if (uiPanel.alpha > 0f) {
            return true;
        } else {
            return false;
        }
    }

    public bool IsOnClickedBackKey()
    {
        bool isButtonClicked = false;
        
        // GetKeyUp is true only on the frame Escape is released, so this must be polled every
        // frame.
        if (Input.GetKeyUp(KeyCode.Escape)) isButtonClicked = true;

        return isButtonClicked;
    }

    public void OnClick()
    {
        ShowSkipPopUp();
    }

    public void DoSkip()
    {
        skipFlag = true;
    }

    public bool GetSkipFlag()
    {
        return skipFlag;
    }

    public void Reset()
    {
        skipFlag = false;
        desc = null;
        SetAlpha(0.0f);
    }

    public void ShowSkipPopUp()
    {
        if (uiPanel.alpha > 0)
        {
            string  title   = LocalizationDB.Dynamic("알림");

            GlobalData.BackKeyStatusInScence = BackKeyStatus.QUIT;
            PopUpControl.inst.CustomSimplePopup(ButtonCountType.TWO, title, desc, "예", "아니오",
            delegate()
            {
                DoSkip();
            });
        }
    }

    public void SetAlpha(float a)
    {
        uiPanel.alpha = a;
    }
}
