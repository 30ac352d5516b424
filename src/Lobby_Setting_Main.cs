/*
 * Drives the lobby settings panel. InitConnectObject looks up the option buttons and detail
 * sub-panels under three child groups, and the refresh and click handlers rely on those cached
 * references. Each time the panel is enabled, the refresh methods redraw the toggle pairs and
 * labels from saved state: user settings in LobbyResult, local flags in GlobalData, and the
 * current LocalizationDB language. Clicks arrive in OnClickSettingMain, which routes on the
 * clicked object's name to toggles that change a setting, to detail sub-panels that open with
 * SetActive and close with a fade, or to a language change that ends by reloading the title scene.
 */
using UnityEngine;
using System;
using Crosstales.BadWord;
using Helpshift;
using BlackSurvival.Model;

public class Lobby_Setting_Main : Lobby_Panel_Parent
{
	/// <summary>
	/// Backing field for Instance. Nothing in this class assigns it, so it stays null until outside
	/// code sets Instance.
	/// </summary>
	private static Lobby_Setting_Main instance;
	
	/// 포착될 연결 오브젝트들. InitConnectObject()에서 포착.
	private Transform transSettingOptionLeft;
	private Transform transSettingOptionRight;
	private Transform transSettingOptionBottom;
	
	private GameObject objBgmBtnOn;
	private GameObject objBgmBtnOff;
	private GameObject objFxBtnOn;
	private GameObject objFxBtnOff;
	private GameObject objSearchBtnOn;
	private GameObject objSearchBtnOff;
	private GameObject objQualityModeBtn_High;
	private GameObject objQualityModeBtn_Low;
	
	private UILabel lbLanguageBtn;
	private GameObject objDetailOptionLanguage;
	
	private GameObject objDetailOptionDevice;
	private UILabel japaneseLabel;
	
	private GameObject objDetailOptionGameInfo;
	private GameObject objDetailOptionForum;
	private GameObject objDetailOptionProblem;
	private GameObject objNewIconFAQ;
	
	/// <summary>
	/// Consulted only by the BackCollider case, where it can block closing a detail panel. It may
	/// be left null.
	/// </summary>
	public Lobby_Setting_Device_Social social;
	/// <summary>
	/// Shown in debug builds and hidden otherwise by InitConnectObject.
	/// </summary>
	public GameObject userInit;
	public GameObject btnInven;
	
	public UILabel lbForum;
	public GameObject btnForum;
	/// <summary>
	/// InitConnectObject sets its property to "FAQ". OnClickDetailOptionBackCollider compares
	/// against that same string to decide whether to re-read the Helpshift notification count.
	/// </summary>
	public ButtonProperty btnPropertyFAQ;
	/// <summary>
	/// Optional array: InitConnectObject checks it for null before toggling each entry with the
	/// debug flag.
	/// </summary>
	public GameObject[] btnJapanese;
	
	public static Lobby_Setting_Main Instance {
		get {
			return instance;
		}set {
			instance = value;
		}
	}
	
	/// <summary>
	/// Must run before the refresh or click methods, since they dereference the fields found here.
	/// The FindChild paths must match the panel hierarchy, or the chained .gameObject and
	/// GetComponent calls throw.
	/// </summary>
	public void InitConnectObject ()
	{	
		btnPropertyFAQ.property = "FAQ";
		
		transSettingOptionLeft = this.gameObject.transform.FindChild("Obj_Setting_Main_Options_Left");
		transSettingOptionRight = this.gameObject.transform.FindChild("Obj_Setting_Main_Options_Right");
		transSettingOptionBottom = this.gameObject.transform.FindChild("Obj_Setting_Main_Options_Bottom");
		
		objBgmBtnOn = transSettingOptionLeft.FindChild("Obj_Setting_BGM/Btn_YN_Setting_Status_BgmOn").gameObject;
		objBgmBtnOff = transSettingOptionLeft.FindChild("Obj_Setting_BGM/Btn_YN_Setting_Status_BgmOff").gameObject;
		
		objFxBtnOn = transSettingOptionLeft.FindChild("Obj_Setting_FX/Btn_YN_Setting_Status_FXOn").gameObject;
		objFxBtnOff = transSettingOptionLeft.FindChild("Obj_Setting_FX/Btn_YN_Setting_Status_FXOff").gameObject;
		
		objSearchBtnOn = transSettingOptionLeft.FindChild("Obj_Setting_Search/Btn_YN_Setting_Status_SearchOn").gameObject;
		objSearchBtnOff = transSettingOptionLeft.FindChild("Obj_Setting_Search/Btn_YN_Setting_Status_SearchOff").gameObject;
		
		lbLanguageBtn = transSettingOptionRight.FindChild ("Obj_Setting_Language/Btn_YN_Language/Label_Language")
			.GetComponent<UILabel> ();
		
		objDetailOptionLanguage = transSettingOptionRight.FindChild ("Obj_Setting_Language/Obj_YN_Detail_Language")
			.gameObject;		

		objDetailOptionDevice = transSettingOptionRight.FindChild ("Obj_Setting_Device/Obj_YN_Detail_Device")
			.gameObject;
		
		objDetailOptionGameInfo = transSettingOptionBottom.FindChild ("Obj_Setting_Info_GameInfo/Obj_YN_Detail_GameInfo")
			.gameObject;
		
		objDetailOptionForum = transSettingOptionBottom.FindChild ("Obj_Setting_Info_Forum/Obj_YN_Detail_Forum")
			.gameObject;

		objDetailOptionProblem = transSettingOptionBottom.FindChild ("Obj_Setting_Info_Problem/Obj_YN_Detail_Problem")
			.gameObject;
		
		objNewIconFAQ = transSettingOptionBottom.FindChild ("Obj_Setting_Info_Problem/Icon_New").gameObject;
		
		// Overwrites the public btnForum, btnInven and lbForum with children of the forum detail
		// panel, so any inspector values are replaced.
		btnForum = objDetailOptionForum.transform.FindChild("Btn_Detail_NaverCafe").gameObject;
		btnInven = objDetailOptionForum.transform.FindChild ("Btn_Detail_Inven").gameObject;
		lbForum = btnForum.transform.FindChild("Label_Detail_NaverCafe").GetComponent<UILabel>();

		objQualityModeBtn_High = transSettingOptionRight.FindChild("Obj_Setting_QualityMode/Btn_YN_QualityMode_Status_High").gameObject;
		objQualityModeBtn_Low = transSettingOptionRight.FindChild("Obj_Setting_QualityMode/Btn_YN_QualityMode_Status_Low").gameObject;
		
		// Ties the reset button and the btnJapanese buttons to the build type: visible in debug
		// builds, hidden in release builds.
		if (Debug.isDebugBuild) {
			ArchLogger.Debug("[게임초기화] 버튼 활성화");
			userInit.gameObject.SetActive (true);
			if (btnJapanese != null)
				foreach (var i in btnJapanese) {
					i.SetActive (true);
				}
		} else {
			ArchLogger.Debug("[게임초기화] 버튼 비활성화");
			userInit.gameObject.SetActive (false);
			if (btnJapanese != null)
				foreach (var i in btnJapanese) {
					i.SetActive (false);
				}
		}
	}
	
	/// <summary>
	/// Redraws on every enable, so changes made while the panel was closed show up when it reopens.
	/// </summary>
	void OnEnable ()
	{
		RefeshTotalUIDataInThisPanel();
	}
	
	/// <summary>
	/// Refreshes the lobby's social panel on close, but only when Lobby_Main has one.
	/// </summary>
	void OnDisable ()
	{
		if( Lobby_Main.Instance.socialMain != null )
			Lobby_Main.Instance.socialMain.RefeshTotalUIDataInThisPanel();
	}
	
	/// <summary>
	/// Each step reads current state and sets visibility only. The order matters only in that all
	/// seven run on every refresh.
	/// </summary>
	public void RefeshTotalUIDataInThisPanel ()
	{
		RefeshUI_LocalizeLayout();
		RefeshUI_NewIcon_Helpshift();
		RefeshUI_BGM ();
		RefeshUI_FX ();
		RefreshUI_Language();
		RefreshUI_Vibrate();
		RefreshUI_QualityMode();
	}
	
	private void RefeshUI_LocalizeLayout()
	{
		lbForum.text = LocalizationDB.Dynamic ("네이버카페");

		// The second forum button is kept for Korean and hidden for every other language. The
		// activeSelf checks skip SetActive when the state already matches.
		if (LocalizationDB.language == SupportLanguage.Korean) {
			if (!btnInven.activeSelf) {
				btnInven.SetActive(true);
			}
		} else {
			if (btnInven.activeSelf) {
				btnInven.SetActive(false);
			}
		}
	}
	
	private void RefeshUI_NewIcon_Helpshift()
	{
		// The FAQ new-icon shows for any count of one or more and hides at zero or below.
		if (LobbyResult.helpshiftNotiCount >= 1) {
			objNewIconFAQ.SetActive (true);
		} else {
			objNewIconFAQ.SetActive (false);
		}
	}
	
	public void RefeshUI_BGM()
	{
		// When user.bgm is true, the On button shows and the Off button hides. OnClickSettingMain
		// maps a press on BgmOn to OnClickBgmOff, so pressing the visible button requests the
		// opposite setting.
		if (LobbyResult.user.bgm) {
			objBgmBtnOn.SetActive(true);
			objBgmBtnOff.SetActive(false);
		} else {
			objBgmBtnOn.SetActive(false);
			objBgmBtnOff.SetActive(true);
		}
	}
	
	public void RefeshUI_FX()
	{
		if (LobbyResult.user.soundEffect) {
			objFxBtnOn.SetActive(true);
			objFxBtnOff.SetActive(false);
		} else {
			objFxBtnOn.SetActive(false);
			objFxBtnOff.SetActive(true);
		}
	}
	
	public void RefreshUI_Language ()
	{
		var t = string.Empty;

		// Picks the setting text key for the current language. Any language other than Korean,
		// English or Japanese falls to the default and shows the English label.
		switch (LocalizationDB.language) {
		case SupportLanguage.Korean:
			t = LocalizationControl.GetTextData(eTextPath_01.Lobby_LUI, eTextPath_02.Setting, "Language_KOR");
			break;
		case SupportLanguage.English:
			t = LocalizationControl.GetTextData(eTextPath_01.Lobby_LUI, eTextPath_02.Setting, "Language_ENG");
			break;
		case SupportLanguage.Japanese:
			t = LocalizationControl.GetTextData(eTextPath_01.Lobby_LUI, eTextPath_02.Setting, "Language_JPN");
			break;
		default:
			t = LocalizationControl.GetTextData(eTextPath_01.Lobby_LUI, eTextPath_02.Setting, "Language_ENG");
			break;
		}

		lbLanguageBtn.text = t;
	}
	
	public void RefreshUI_Vibrate ()
	{
		// The search-effect flag is saved through GlobalData.SetVibrate and read back here through
		// GetActiveSearchEffect.
		if (GlobalData.GetActiveSearchEffect ()) {
			objSearchBtnOn.SetActive(true);
			objSearchBtnOff.SetActive(false);
		} else {
			objSearchBtnOn.SetActive(false);
			objSearchBtnOff.SetActive(true);
		}
	}
	
	public void RefreshUI_QualityMode ()
	{
		// Only one of the two buttons is visible. High shows while low mode is off, and Low shows
		// while it is on.
		if( GlobalData.IsQualityMode_Low() == true )
		{
			objQualityModeBtn_High.SetActive(false);
			objQualityModeBtn_Low.SetActive(true);
		}
		else
		{
			objQualityModeBtn_High.SetActive(true);
			objQualityModeBtn_Low.SetActive(false);
		}
	}	
	
	private void OnClickBgmOn ()
	{
		Lobby_Request_Manager.Instance.SetBGM (true);
	}
	
	private void OnClickBgmOff ()
	{
		Lobby_Request_Manager.Instance.SetBGM (false);
	}
	
	private void OnClickFXOn ()
	{
		Lobby_Request_Manager.Instance.SetFX (true);
	}
	
	private void OnClickFXOff ()
	{
		Lobby_Request_Manager.Instance.SetFX (false);
	}
	
	/// <summary>
	/// Saves the flag locally and redraws at once. The BGM and FX handlers instead send requests
	/// and do not redraw here.
	/// </summary>
	private void OnClickSearchEffectOn ()
	{
		GlobalData.SetVibrate( true );
		RefreshUI_Vibrate();
		
		PopUpControl.inst.AlertNoCallback(LocalizationDB.Dynamic("탐색시 배경 전환 효과를 활성화 합니다"));
	}
	
	private void OnClickSearchEffectOff ()
	{
		GlobalData.SetVibrate( false );
		RefreshUI_Vibrate();

		PopUpControl.inst.AlertNoCallback(LocalizationDB.Dynamic("탐색시 배경 전환 효과를 비활성화 합니다"));
	}
	
	/// <summary>
	/// Reached from the Low button, which is visible while low mode is on. It shows its alert
	/// first, then clears low mode and redraws, so the High button appears.
	/// </summary>
	private void OnClickQualityMode_Low ()
	{
		PopUpControl.inst.AlertNoCallback(LocalizationDB.Dynamic("고사양 모드로 전환합니다."));
		GlobalData.SetQualityMode_Low(false);
		RefreshUI_QualityMode();
	}
	
	private void OnClickQualityMode_High ()
	{
		PopUpControl.inst.AlertNoCallback(LocalizationDB.Dynamic("저사양 모드로 전환합니다."));
		GlobalData.SetQualityMode_Low(true);
		RefreshUI_QualityMode();
	}
	
	/// <summary>
	/// Picking the current language only shows an alert. Any other choice asks for confirmation,
	/// and only the confirm delegate calls SetLanguage, since the second handler is null.
	/// </summary>
	private void ChangeLanguage(SupportLanguage language) {
		if (LocalizationDB.language == language) {
			PopUpControl.inst.AlertNoCallback(LocalizationDB.Dynamic("같은 언어로 변경할 수 없습니다."));
			return;
		}

		PopUpControl.inst.TwoButtonAlert (
			LocalizationDB.Dynamic("알림"),
		 	LocalizationDB.Dynamic("정말로 언어 설정을 변경할까요?"), 
			delegate {
				SetLanguage (language);
			},
			null);
	}

	private void SetLanguage(SupportLanguage language) {
		// The local language is set first so that the RefreshUI_Language call below already reads
		// the new value.
		LocalizationDB.SetLanguage (language);	

		Lobby_Request_Manager.inst.SetLanguae(language.FromAppLanguage ());
		Lobby_UIData_Refresher.Instance.RefreshUIDataInSettingLanguage ();

		RefreshUI_Language ();
		
		// Lobby 클라이언트를 끄고 바로 Title 씬으로 이동. 언어 설정에 대한 팝업 메시지
		Action onfinishedCallback = delegate {
			// 로비 배경음 종료
			if (SoundManager.Instance != null) {
				SoundManager.Instance.StopSoundBGM();
			}
			// Runs even when SoundManager.Instance is null. Only the BGM stop is guarded.
			SoundLoader.inst.UnloadVoiceBank ();
			
			// Dim Panel 활성화 후
			Lobby_Fade.inst.FadeOut( 0.5f, Lobby_Fade.Curve.EaseIn, delegate {
				// 로비 Localized AssetBundle Resource 언로드
				SingletonMonoBehaviour<AssetBundleManager>.Instance.UnLoadLocalizedAssets(AssetBundles.Instance.GetLocalizedAssets());
				// 로비 AssetBundle 파일명 리스트 제거
				AssetBundles.Instance.RemoveLocalizedAssets();

				// Title 씬으로 이동
				GlobalData.LoadTitleScene();	
			});
		};
		
		// Both popup callbacks run the same shutdown. However the popup is dismissed, the lobby
		// stops its sound, fades out over 0.5 seconds, and only after the fade unloads the
		// localized bundles and loads the title scene. GetLocalizedAssets is read before
		// RemoveLocalizedAssets clears the list.
		PopUpControl.inst.CustomSimplePopup(ButtonCountType.ONE,
			LocalizationDB.Dynamic("알림"),
			LocalizationDB.Dynamic("언어가 변경되었습니다."),
			"확인",
			string.Empty,
		    delegate {
				onfinishedCallback();
			}, 
			delegate {
				onfinishedCallback();
			}); 
	}

	/// <summary>
	/// The clicked object is a back collider inside a detail panel, so the fade is applied to its
	/// parent. FadeControl is added on first use and reused after that.
	/// </summary>
	private void OnClickDetailOptionBackCollider (GameObject _gameObj)
	{
		if (!_gameObj.activeSelf) {
			return;
		}

		if( _gameObj.GetComponent<ButtonProperty>() )
		{
			var p = _gameObj.GetComponent<ButtonProperty>().property;
			// Matches the "FAQ" tag set in InitConnectObject. Closing the FAQ panel re-reads the
			// Helpshift count and redraws the new-icon here and in the lobby main.
			if( p.ToString().Equals("FAQ") )
			{
				// 헬프쉬프트 새로운 알림량 체크
				LobbyResult.helpshiftNotiCount = HelpshiftSdk.getInstance().getNotificationCount(false);
				this.RefeshUI_NewIcon_Helpshift();
				Lobby_Main.Instance.RefeshSettingNewIcon();				
			}
		}
		
		if (!_gameObj.transform.parent.GetComponent<FadeControl> ()) {
			_gameObj.transform.parent.gameObject.AddComponent<FadeControl> ();
		}

		_gameObj.transform.parent.GetComponent<FadeControl> ().FadeOut ();
	}
	
	/// <summary>
	/// Fades the given panel itself. Inactive panels return early, so calling it on every detail
	/// panel fades only those that are open.
	/// </summary>
	private void OnClickDetailBackCollider (GameObject _gameObj)
	{
		if (!_gameObj.activeSelf) {
			return;
		}
		
		if (!_gameObj.transform.GetComponent<FadeControl> ()) {
			_gameObj.transform.gameObject.AddComponent<FadeControl> ();
		}
		
		_gameObj.transform.GetComponent<FadeControl> ().FadeOut ();
	}
	
	public void ValidationInitRandomCode()
	{
		if (PopUpControl.inst.GetInputValue ().Equals ("PopUpControl.inst.randomCode")) {
			Lobby_Request_Manager.Instance.SetUserInit ();
		} else {
			PopUpControl.inst.AlertNoCallback(LocalizationDB.Dynamic("코드 번호가 일치하지 않습니다."));
		}
	}
	
	/// <summary>
	/// Runs as the confirm callback of the UserInfo alert and sends the reset request without a
	/// further prompt.
	/// </summary>
	public void ShowUserInitSelectPopUpOneMore()
	{
		Lobby_Request_Manager.Instance.SetUserInit ();
	}
	
	/// <summary>
	/// True while any of the five detail sub-panels is open.
	/// </summary>
	private bool IsRemainPanel ()
	{
		if (objDetailOptionDevice.activeSelf ||
			objDetailOptionForum.activeSelf ||
			objDetailOptionGameInfo.activeSelf ||
			objDetailOptionLanguage.activeSelf ||
			objDetailOptionProblem.activeSelf) {
			return true;
		}
		
		return false;
	}
	
	public void OnClickBackKey ()
	{
		// The back key closes open detail panels first. Only when none is open does it close the
		// whole settings panel.
		if (IsRemainPanel ()) {
			GlobalData.BackKeyStatusInScence = BackKeyStatus.CLOSE;
			
			OnClickDetailBackCollider (objDetailOptionDevice);
			OnClickDetailBackCollider (objDetailOptionForum);
			OnClickDetailBackCollider (objDetailOptionGameInfo);
			OnClickDetailBackCollider (objDetailOptionLanguage);
			OnClickDetailBackCollider (objDetailOptionProblem);
		} else {
			LayerControl.instance.CloseLastPanel ();
		}
	}
	
	public void OnClickSettingMain (GameObject _gameObj)
	{
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
	
		// The switch key is whatever GetLastIndexString returns for the clicked object's name. The
		// case labels line up with the final segments of names such as Btn_YN_Setting_Status_BgmOn
		// used in InitConnectObject.
		var name = _gameObj.name.GetLastIndexString ();
		switch (name) {
		case "Close":
			LayerControl.Instance.CloseLastPanel ();
			break;
		case "Device":
			objDetailOptionDevice.SetActive (true);
			break;
		case "Language":
			objDetailOptionLanguage.SetActive (true);
			break;
		// Each case is named after the button that is currently visible, so a press sends the
		// opposite state. BgmOn calls OnClickBgmOff.
		case "BgmOn":
			OnClickBgmOff ();
			break;
		case "BgmOff":
			OnClickBgmOn ();
			break;
		case "FXOn":
			OnClickFXOff ();
			break;
		case "FXOff":
			OnClickFXOn ();
			break;
		case "SearchOn":
			OnClickSearchEffectOff ();
			break;
		case "SearchOff":
			OnClickSearchEffectOn ();
			break;
		// High is visible while low mode is off, and OnClickQualityMode_High turns low mode on.
		case "High":
			OnClickQualityMode_High();
			break;
		case "Low":
			OnClickQualityMode_Low();
			break;
		case "English":
			ChangeLanguage (SupportLanguage.English);
			break;
		case "Japanese":
			ChangeLanguage (SupportLanguage.Japanese);
			break;
		case "Korean":
			ChangeLanguage (SupportLanguage.Korean);
			break;
		case "BackCollider":
			// While the social component is active and reports a blocking state, the back collider
			// is ignored. The early return also skips any later handling.
			if (social != null && social.isActiveAndEnabled && social.IsBlockEventState) {
				ArchLogger.Debug("[계정연동 중] 취소방지 Setting_main");
				return;
			}
			OnClickDetailOptionBackCollider (_gameObj);
			break;
		case "GameInfo":
			objDetailOptionGameInfo.SetActive (true);
			break;
		case "Credits":
			Lobby_Request_Manager.Instance.GetScenarioClearedTaskActAndShowPanel();
			break;
		case "Grade":
			PopUpControl.inst.AlertNoCallback(LocalizationDB.Dynamic("준비중입니다."));
			break;
		case "Forum":
			objDetailOptionForum.SetActive (true);
			break;
		case "NaverCafe":
			GlobalData.GoToCafe ();
			break;
		case "Inven":
			Application.OpenURL ("http://m.inven.co.kr/blacksurvival/");
			break;
		case "AccessTerms":
			// The back key status is set before the panel is shown. The terms description is
			// turned on after the show animation and off before the close animation.
			GlobalData.BackKeyStatusInScence = BackKeyStatus.CLOSE;			
			LayerControl.Instance.ShowPanel (Lobby_Setting_Info_AccessTerms.Instance.gameObject);
			LayerControl.Instance.SetCallbackOnfinished_Ani_Show(Lobby_Setting_Info_AccessTerms.Instance.SetActiveOn_AccessTerms_Desc);
			LayerControl.Instance.SetCallbackBeforeEvent_Ani_Close(Lobby_Setting_Info_AccessTerms.Instance.SetActiveFalse_AccessTerms_Desc);
			break;
		case "Problem":
			objDetailOptionProblem.SetActive (true);
			break;
		case "UserInfo":
			PopUpControl.inst.Alert(LocalizationDB.Dynamic("경고"),
			                        LocalizationDB.Dynamic("모든 데이터를\\n초기화 하시겠습니까?"),
							        ShowUserInitSelectPopUpOneMore);
			break;
		case "FAQ":
			Debug.Log ("FAQ");
			Singleton<HelpShiftObject>.inst.onShowFAQsClick();
			break;
		// Game and Report both open the same Helpshift conversation view.
		case "Game":
		case "Report":
			Singleton<HelpShiftObject>.inst.onShowConversationClick();
			break;
		}
	}
}
