/*
 * Shows full-size promotion notices from the promotions list one at a time. Arrows, horizontal
 * swipes and name-keyed button clicks page through them with wraparound. Every page change goes
 * through RefeshTotalUIDataInThisPanel, which picks the notice at Selected_Notice_Index and starts
 * LoadTexture to fetch its big image from the CDN while a loading indicator is on. A request
 * counter drops results from downloads that have been superseded, and only the latest one sets up
 * the action buttons (up to two) from the notice data. A button click either opens a web link or
 * calls a method on this component named by the notice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BlackSurvival.Model;
using UnityEngine;

public class Lobby_Notice : Lobby_Panel_Parent
{
    private static Lobby_Notice instance;

    private GameObject objNotice_Btn1;
    private GameObject objNotice_Btn2;
    private UILabel lbNotice_Btn1;
    private UILabel lbNotice_Btn2;

    private UITexture textureNotcie;

    /// <summary>
    /// Must be filled and non-empty before the panel is enabled, since OnEnable indexes into it
    /// right away.
    /// </summary>
    public List<BlackSurvival.Model.Notice> promotions;

    private BlackSurvival.Model.Notice selectedNotice;
    private int selectedNoticeIndex;

    private string ImgeLoadURL = string.Empty;

    /// <summary>
    /// Goes up by one for each download; a finished download whose id no longer matches is thrown
    /// away.
    /// </summary>
    private int loadRequestId;
    /// <summary>
    /// The texture this panel owns from the last successful download; it is destroyed when replaced
    /// or when a download fails.
    /// </summary>
    private Texture2D loadedTexture;

    public TouchGesture.GestureSettings GestureSetting;
    private TouchGesture touch;

	private EventDelegate btnEvent1 = new EventDelegate();
	private EventDelegate btnEvent2 = new EventDelegate();

    public static Lobby_Notice Instance
    {
        get
        {
            return instance;
        }

        set
        {
            instance = value;
        }
    }



    public BlackSurvival.Model.Notice Selected_Notice
    {
        get
        {
            return selectedNotice;
        }

        set
        {
            selectedNotice = value;
        }
    }

    public int Selected_Notice_Index
    {
        get
        {
            return selectedNoticeIndex;
        }

        set
        {
            selectedNoticeIndex = value;
        }
    }

    public void InitConnectObject()
    {
        objNotice_Btn1 = transform.FindChild("Btn_Notice_Event1").gameObject;
        objNotice_Btn2 = transform.FindChild("Btn_Notice_Event2").gameObject;

        lbNotice_Btn1 = transform.FindChild("Btn_Notice_Event1/Label_Btn_Noice_Event").GetComponent<UILabel>();
        lbNotice_Btn2 = transform.FindChild("Btn_Notice_Event2/Label_Btn_Noice_Event").GetComponent<UILabel>();

        textureNotcie = transform.FindChild("Texture_Notice").GetComponent<UITexture>();
    }

    private void OnDisable()
    {
        // Coroutines stop when the object is disabled, so this turns off the loading indicator
        // left on by an interrupted LoadTexture.
        textureNotcie.mainTexture = null;
        MonoBehaviourInstance<Lobby_Request_Manager>.Instance.LoadingOff();
    }

    public void RefeshTotalUIDataInThisPanel()
    {
        Selected_Notice = promotions[Selected_Notice_Index];
        StartCoroutine(LoadTexture());
    }

    void OnEnable()
    {
        // Reuses an existing TouchGesture or adds one, only on the first enable.
        if (touch == null)
        {
            if (GetComponent<TouchGesture>() != null)
            {
                touch = this.gameObject.GetComponent<TouchGesture>();
            }
            else
            {
                touch = this.gameObject.AddComponent<TouchGesture>();

            }
        }

        // The first swipe callback moves the index forward and the second moves it back; each
        // enable starts a new swipe coroutine.
        StartCoroutine(touch.CheckHorizontalSwipes(() => OnClickChangeNextNotice(true), () => OnClickChangeNextNotice(false)));

        RefeshTotalUIDataInThisPanel();
    }

    public void OnClickChangeNextNotice(bool isChangeLeft)
    {
        SoundManager.Instance.PlaySoundFX(SoundFXType.UI_SLIDE);
        if (isChangeLeft)
        {
            // Wraps around. With 4 notices, true moves index 3 to 0 and false moves index 0 to 3.
            if (selectedNoticeIndex == promotions.Count - 1)
            {
                Selected_Notice_Index = 0;
            }
            else
            {
                Selected_Notice_Index += 1;
            }
        }
        else
        {
            if (Selected_Notice_Index == 0)
            {
                Selected_Notice_Index = promotions.Count - 1;
            }
            else
            {
                Selected_Notice_Index -= 1;
            }
        }

        RefeshTotalUIDataInThisPanel();
    }

    IEnumerator LoadTexture()
    {
        MonoBehaviourInstance<Lobby_Request_Manager>.Instance.LoadingOn();

        // Each call takes a new id. If another load starts during the yield, this one exits
        // without touching the texture, the loading indicator or the buttons.
        int requestId = ++loadRequestId;
        ImgeLoadURL = ApiConstants.url_CDN + string.Format("/Promotion/{0}/Big/{1}",SupportLanguageExtension.FromAppLanguageCode(Selected_Notice.locale).ToString(), Selected_Notice.bigSizeImage);
        using (WWW www1 = new WWW(ImgeLoadURL))
        {
            yield return www1;
            if (requestId != loadRequestId)
            {
                yield break;
            }
            if (www1.error != null)
            {
                textureNotcie.mainTexture = null;
                ReleaseLoadedTexture();
            }
            else
            {
                // The new texture is assigned before the previously owned one is destroyed, so the
                // widget never points at a destroyed texture.
                Texture2D loaded = www1.texture;
                textureNotcie.mainTexture = loaded;
                ReleaseLoadedTexture();
                loadedTexture = loaded;
                // Toggled off and on so the widget refreshes with the new texture.
                textureNotcie.enabled = false;
                textureNotcie.enabled = true;
            }
        }

        MonoBehaviourInstance<Lobby_Request_Manager>.Instance.LoadingOff();

        // The buttons are set only after the image load, so the previous notice's buttons stay
        // visible while it downloads.
        SetButtonFormat();
    }

    private void ReleaseLoadedTexture()
    {
        if (loadedTexture != null)
        {
            Destroy(loadedTexture);
            loadedTexture = null;
        }
    }

    public void SetMainTexture(Texture2D _Texture)
    {
        textureNotcie.mainTexture = _Texture;
    }

    void SetButtonFormat()
    {
        // 0 hides both buttons, 1 shows the first and 2 shows both, with their labels and
        // positions; any other value leaves the buttons as they were.
        switch (Selected_Notice.buttonValue)
        {
            case 0:
                SetActiveButton1(false);
                SetActiveButton2(false);
                break;

            case 1 :
                SetActiveButton1(true);
                SetActiveButton2(false);
                SetLabelBtn1(Selected_Notice.firstButtonInText);
                SetPosBtn1(Selected_Notice.posXButtonFirst, Selected_Notice.posYButtonFirst);
                break;

            case 2 :
                SetActiveButton1(true);
                SetActiveButton2(true);

                SetLabelBtn1(Selected_Notice.firstButtonInText);
                SetLabelBtn2(Selected_Notice.secondButtonInText);

                SetPosBtn1(Selected_Notice.posXButtonFirst, Selected_Notice.posYButtonFirst);
                SetPosBtn2(Selected_Notice.posXButtonSecond, Selected_Notice.posYButtonSecond);
                break;
        }
    }

    void SetActiveButton1(bool _activeOn)
    {
        objNotice_Btn1.SetActive(_activeOn);
    }

    void SetActiveButton2(bool _activeOn)
    {
        objNotice_Btn2.SetActive(_activeOn);
    }

    public void SetPosBtn1(float _x, float _y)
    {
        objNotice_Btn1.transform.localPosition = new Vector2(_x, _y);
    }

    public void SetPosBtn2(float _x, float _y)
    {
        objNotice_Btn2.transform.localPosition = new Vector2(_x, _y);
    }

    public void SetLabelBtn1(string _content)
    {
        lbNotice_Btn1.text = _content;
    }

    public void SetLabelBtn2(string _content)
    {
        lbNotice_Btn2.text = _content;
    }

    public void OnClickBtnEvent1()
    {
        SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
        if (Selected_Notice.linkInformationButtonFirst.Contains("http://") || Selected_Notice.linkInformationButtonFirst.Contains("https://"))
        {
            GoBtnLink1();
        }
        else
        {
            GoBtnEvent1();
        }       
    }

    public void OnClickBtnEvent2()
    {
        SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
        if (Selected_Notice.linkInformationButtonSecond.Contains("http://") || Selected_Notice.linkInformationButtonSecond.Contains("https://"))
        {
            GoBtnLink2();
        }
        else
        {
            GoBtnEvent2();
        }          
    }

    public void GoBtnLink1()
    {
        Application.OpenURL(Selected_Notice.linkInformationButtonFirst);
    }

    public void GoBtnLink2()
    {
        Application.OpenURL(Selected_Notice.linkInformationButtonSecond);
    }

    public void GoBtnEvent1()
    {
		// Cleared first so the delegate holds only the current notice's target; Set binds the
		// named method on this Lobby_Notice and Execute calls it.
		btnEvent1.Clear();
		btnEvent1.Set(GetComponent<Lobby_Notice>(), Selected_Notice.linkInformationButtonFirst);
		btnEvent1.Execute();
    }

    public void GoBtnEvent2()
    {
		btnEvent2.Clear();
		btnEvent2.Set(GetComponent<Lobby_Notice>(), Selected_Notice.linkInformationButtonSecond);
		btnEvent2.Execute();
    }

    public void OnClickNotice(GameObject _gameObj)
    {
        // The key comes from the clicked object's name via StringUtil.GetLastIndexString; a null
        // key or an unmatched key does nothing.
        string key = StringUtil.GetLastIndexString(_gameObj.name);
        if (key == null)
        {
            return;
        }
        switch (key)
        {
            case "Close":
                SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
                MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel();
                break;
            case "Event1":
                OnClickBtnEvent1();
                break;
            case "Event2":
                OnClickBtnEvent2();
                break;
            case "ArrowLeft":
                OnClickChangeNextNotice(true);
                break;
            case "ArrowRight":
                OnClickChangeNextNotice(false);
                break;
        }
    }
}
