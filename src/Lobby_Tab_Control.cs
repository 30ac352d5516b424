/*
 * Keeps a row of tab sprites, taken from one parent's children, with one tab selected. The
 * selected tab is white, drawn at the front depth and placed at x 420. The others are grey, drawn
 * at the back depth and placed at x 410. InitDepthSettingAndXPos must run before SelectTab, since
 * it fills the arrays and colors. SelectTab flags the chosen tab; then it and the previously
 * selected tab each slide out to x 460 in steps of 20 per frame, swap depth there and slide back.
 * isDoingAni blocks new selections until the selected tab settles, and on an inactive object the
 * tabs are placed at once.
 */
using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// 탭 UI 컨트롤 담당자
/// </summary>
public class Lobby_Tab_Control : MonoBehaviour {
    const float ACTIVE_POSITION_X = 420f;
    const float DEACTIVE_POSITION_X = 410f;
    /// <summary>
    /// Parallel to arrTabBtn by child index; it marks the tab picked by SelectTab until
    /// SetDeAtvieTab clears the previous pick.
    /// </summary>
    GameObject[] arrTabBtn;
    bool[] arrTabActiveInfo;
    byte actvieTabNumb;
    byte deAtiveTabNumb;
    int tabBackDepth = 399;
    int tabFrontDepth = 405;

    bool isDoingAni = false;

    private Color32 ACTIVE_COLOR;
    private Color32 DEACTIVE_COLOR;

    /// <summary>
    /// Unity stops this object's coroutines when it is deactivated, which could leave isDoingAni
    /// stuck true. Resetting deAtiveTabNumb to 0 matches tab 0 being shown as selected.
    /// </summary>
    void OnEnable() {
        deAtiveTabNumb = 0;
        isDoingAni = false;
    }

	public void InitDepthSettingAndXPos(int _nFrontDepth, int _nBackDepth, GameObject _ObjTabParent){
        tabFrontDepth = _nFrontDepth;
        tabBackDepth = _nBackDepth;

        ACTIVE_COLOR = new Color32(255, 255, 255, 255);
        DEACTIVE_COLOR = new Color32(165, 165, 165, 255);

        arrTabBtn = new GameObject[_ObjTabParent.transform.childCount];
        arrTabActiveInfo = new bool[_ObjTabParent.transform.childCount];

        for (byte i = 0; i < _ObjTabParent.transform.childCount; i++)
        {
            arrTabBtn[i] = _ObjTabParent.transform.GetChild(i).gameObject;
            // Tab 0 is drawn as selected but not flagged. The first SelectTab therefore finds no
            // other flagged tab and sends back deAtiveTabNumb, which starts at 0.
            arrTabActiveInfo[i] = false;

            if (i == 0)
            {
                arrTabBtn[i].GetComponent<UISprite>().color = ACTIVE_COLOR;
                arrTabBtn[i].GetComponent<UISprite>().depth = _nFrontDepth;
                arrTabBtn[i].transform.localPosition = new Vector2(ACTIVE_POSITION_X, arrTabBtn[i].transform.localPosition.y);
            }
            else
            {
                arrTabBtn[i].GetComponent<UISprite>().color = DEACTIVE_COLOR;
                arrTabBtn[i].GetComponent<UISprite>().depth = _nBackDepth;
                arrTabBtn[i].transform.localPosition = new Vector2(DEACTIVE_POSITION_X, arrTabBtn[i].transform.localPosition.y);
            }
        }
	}

	#region property methods

	public bool IsDoing_Tab_Animation
	{
		get
		{
			return isDoingAni;
		}
		set
		{
			isDoingAni = value;
		}

	}
	
	#endregion
	
    public void SelectTab(string _szSelectdTab_Type)
    {
        ArchLogger.Debug("[SelectTab] {0}", _szSelectdTab_Type);

        if (IsDoing_Tab_Animation) {
            return;
        }

        IsDoing_Tab_Animation = true;

        for (byte i = 0; i < arrTabBtn.Length; i++) {
            // If no child name matches, actvieTabNumb keeps its previous value.
            if (StringUtil.GetLastIndexString(arrTabBtn[i].name).Equals(_szSelectdTab_Type)) {
                actvieTabNumb = i;
                arrTabActiveInfo[i] = true;
            }
        }

        // Coroutines cannot start on an inactive object, so both tabs snap straight to their
        // resting state instead.
        if (gameObject.activeSelf) {
            StartCoroutine(IeStart_TabAni());
        } else {
            SetActiveTab();
            SetDeAtvieTab();
        }
    }

    IEnumerator IeStart_TabAni() {
        SetActiveTab();
        yield return new WaitForSeconds(0.05f);
        SetDeAtvieTab();
    }

    void SetActiveTab() {
        arrTabBtn[actvieTabNumb].GetComponent<UISprite>().color = ACTIVE_COLOR;
        if (gameObject.activeSelf) {
            StartCoroutine(IeActiveTabAni_STEP1(arrTabBtn[actvieTabNumb].transform, arrTabBtn[actvieTabNumb].transform.localPosition));
        } else {
            Vector2 tempPos = arrTabBtn[actvieTabNumb].transform.localPosition;
            tempPos.x = ACTIVE_POSITION_X;
            arrTabBtn[actvieTabNumb].transform.localPosition = tempPos;
            arrTabBtn[actvieTabNumb].GetComponent<UISprite>().depth = tabFrontDepth;
            IsDoing_Tab_Animation = false;
        }
    }

    /// <summary>
    /// Each step starts a new coroutine. From 410 the tab goes to 430, then 450; the next step
    /// gives 470, which is clamped to 460, and the tab moves to the front depth.
    /// </summary>
    IEnumerator IeActiveTabAni_STEP1(Transform _transActiveTab, Vector3 _vPos) {
        _vPos.x = _vPos.x + 20f;
        yield return null;
        if (_vPos.x < 460f) {
            _transActiveTab.localPosition = _vPos;
            StartCoroutine(IeActiveTabAni_STEP1(_transActiveTab, _vPos));
        } else {
            _vPos.x = 460f;
            _transActiveTab.localPosition = _vPos;
            _transActiveTab.GetComponent<UISprite>().depth = tabFrontDepth;
            StartCoroutine(IeActiveTabAni_STEP2(_transActiveTab, _vPos));
        }
    }

    /// <summary>
    /// Only this path and the inactive branch of SetActiveTab clear isDoingAni. From 460 the first
    /// step gives 440, which is not above 440, so the tab snaps to 420.
    /// </summary>
    IEnumerator IeActiveTabAni_STEP2(Transform _transActiveTab, Vector3 _vPos) {
        _vPos.x = _vPos.x - 20f;
        yield return null;
        if (_vPos.x > 440f) {
            _transActiveTab.localPosition = _vPos;
            StartCoroutine(IeActiveTabAni_STEP2(_transActiveTab, _vPos));
        } else {
            _vPos.x = ACTIVE_POSITION_X;
            _transActiveTab.localPosition = _vPos;
            IsDoing_Tab_Animation = false;
        }
    }

    /// <summary>
    /// If no other tab is flagged, the last deAtiveTabNumb is reused. When it equals the selected
    /// tab, as when tab 0 is the first tab selected after enable, nothing is sent back.
    /// </summary>
    void SetDeAtvieTab() {
        for (byte i = 0; i < arrTabActiveInfo.Length; i++) {
            if (i != actvieTabNumb) {
                if (true == arrTabActiveInfo[i]) {
                    deAtiveTabNumb = i;
                    arrTabActiveInfo[deAtiveTabNumb] = false;
                }
            }
        }

        if (actvieTabNumb != deAtiveTabNumb) {
            arrTabBtn[deAtiveTabNumb].GetComponent<UISprite>().color = DEACTIVE_COLOR;
            if (gameObject.activeSelf) {
                StartCoroutine(IeDeActiveTabAni_STEP1(arrTabBtn[deAtiveTabNumb].transform, arrTabBtn[deAtiveTabNumb].transform.localPosition));
            } else {
                Vector3 tempPos = arrTabBtn[deAtiveTabNumb].transform.localPosition;
                tempPos.x = DEACTIVE_POSITION_X;
                arrTabBtn[deAtiveTabNumb].transform.localPosition = tempPos;
                arrTabBtn[deAtiveTabNumb].GetComponent<UISprite>().depth = tabBackDepth;
            }   
        }
    }

    /// <summary>
    /// At 460 the tab drops to the back depth so the selected tab draws above it. From 420 it goes
    /// to 440, then 460, which is clamped.
    /// </summary>
    IEnumerator IeDeActiveTabAni_STEP1(Transform _transActiveTab, Vector3 _vPos)
    {
        _vPos.x = _vPos.x + 20f;
        yield return null;

        if (_vPos.x < 460f)
        {
            _transActiveTab.localPosition = _vPos;
            StartCoroutine(IeDeActiveTabAni_STEP1(_transActiveTab, _vPos));
        }
        else
        {
            _vPos.x = 460f;
            _transActiveTab.localPosition = _vPos;
            _transActiveTab.GetComponent<UISprite>().depth = tabBackDepth;

            StartCoroutine(IeDeActiveTabAni_STEP2(_transActiveTab, _vPos));
        }
    }

    /// <summary>
    /// From 460 the tab goes to 440, then 420; the next step gives 400, which snaps to 410.
    /// </summary>
    IEnumerator IeDeActiveTabAni_STEP2(Transform _transActiveTab, Vector3 _vPos)
    {
        _vPos.x = _vPos.x - 20f;
        yield return null;

        if (_vPos.x > DEACTIVE_POSITION_X)
        {
            _transActiveTab.localPosition = _vPos;
            StartCoroutine(IeDeActiveTabAni_STEP2(_transActiveTab, _vPos));
        }
        else
        {
            _vPos.x = DEACTIVE_POSITION_X;
            _transActiveTab.localPosition = _vPos;
        }
    }
}
