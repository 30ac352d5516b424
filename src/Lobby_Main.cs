/*
 * Runs the lobby's main screen. Awake registers the static instance, and InitConnectObject must
 * run before the other methods because it finds the child widgets these methods use by path. It
 * then refreshes every widget from LobbyResult. Clicks reach OnClickMain, which switches on the
 * last part of the clicked object's name and opens panels directly or through
 * Lobby_Request_Manager. The Lobby_WaitingMatch event drives SetBtnByWaitingMatch, which greys out
 * the configured widgets while a match is being searched. The speech box tween restarts itself
 * from its own completion callback, so it loops until killed or paused.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Valvador.Http;
using BlackSurvival.Model;
using DG.Tweening;
using GooglePlayGames;

public class Lobby_Main : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so Instance is null until this component has woken.
	/// </summary>
	private static Lobby_Main instance;
	public static Lobby_Main Instance{
		get { return instance; }
		set { instance = value; }
	}

	UILabel			lbUserNickName;
	UISprite		sprUserLeagueIcon;
	UISprite 		sprUserLeagueLevel;

	Transform 		transEnterCharParent;
	/// <summary>
	/// Built from transEnterCharParent in InitConnectObject; the refresh and dispose calls below
	/// fail if they run before that.
	/// </summary>
	EnterCharPicFrame	enterCharStruct;

	
	GameObject		objNewPostArrived;

	GameObject		objNewSetting;


	Transform 		transSpeechBox;                    // 말풍선 말꼬리.



	public Lobby_MiniNotice miniNotice;

	public Lobby_Setting_Device_Social	socialMain;

	[SerializeField]	UILabel Exp_bubble;
	[SerializeField]	UILabel Exp_Label;

	/// <summary>
	/// Cached by SetEnterCharPicFrame from the class of the last character passed in.
	/// </summary>
	CharacterClassData charData;

	
	// 게임시작 시 비활성화 되어야할 버튼들
	public	UIButton[] matchDisableButtons;
	/// <summary>
	/// These three arrays are read without null checks in SetBtnByWaitingMatch, so they must be
	/// assigned, even if empty, before the waiting-match event fires.
	/// </summary>
	public	UISprite[] matchDisableSprites;
	public	UILabel[] matchDisableLabels;

	public	UILabel		startButtonDesc;

	/// <summary>
	/// Public, but Awake overwrites any inspector value with the child found by name.
	/// </summary>
	public	Transform	ExpObject;

	private UIButton potentialIcon;
	
	/// <summary>
	/// Starts false, so the first PlaySpeechBoxAni call tweens to scale 1, and the next call grows
	/// the box.
	/// </summary>
	bool speechBoxSizeUp;

	#region 메인 초기화

	

	void Awake() {
		instance = this;
		// FindChild returns null when the child is missing; SetExpPanelPosition searches again in
		// that case.
		ExpObject = this.gameObject.transform.FindChild ("Obj_Main_Experiment");
	}

	

	public void InitConnectObject() {

		// Each call adds another subscription, so calling this method twice runs
		// SetBtnByWaitingMatch twice per event.
		Lobby_WaitingMatch.Instance.OnButtonDisable += SetBtnByWaitingMatch;

		GlobalData.ThisGameEnd = false;
						
		// Paths are relative to this object; a missing child makes the trailing .gameObject or
		// GetComponent call throw.
		objNewPostArrived = this.gameObject.transform.FindChild("Btn_Main_MailBox/Label_Main_MailBox_New").gameObject;
		objNewSetting = this.gameObject.transform.FindChild("Btn_Main_Setting/Label_Main_Setting_New").gameObject;

		lbUserNickName = this.gameObject.transform.FindChild("Obj_Main_User_NickName_Record/Label_Main_User_NickName").GetComponent<UILabel>();
		sprUserLeagueIcon = this.gameObject.transform.FindChild("Obj_Main_User_NickName_Record/Icon_Click_Main_User_League_Record").GetComponent<UISprite>();
		sprUserLeagueLevel = this.gameObject.transform.FindChild("Obj_Main_User_NickName_Record/Spr_Main_User_League_Level").GetComponent<UISprite>();

		transEnterCharParent = this.gameObject.transform.FindChild("Obj_Main_Enter_Character");
		enterCharStruct		= new EnterCharPicFrame(transEnterCharParent);

		Exp_bubble	= this.gameObject.transform.FindChild ("Obj_Main_Experiment/Display/Bubble/Label").GetComponent<UILabel> ();
		Exp_Label	= this.gameObject.transform.FindChild ("Obj_Main_Experiment/Display/ButtonLabel").GetComponent<UILabel> ();

		transSpeechBox = this.gameObject.transform.FindChild("Obj_Main_SpeechBox");

		potentialIcon	= GameUtil.Bind<UIButton> (this.transform, "Potential/PotentialIcon/Icon");

		// Tears down any in-game socket left from a match, with a 0.1 second delay.
		if( Ingame_Socket.Instance != null )
			Ingame_Socket.Instance.DestroySocket(0.1f);

		// Must come after the lookups above, because the refresh writes to those widgets.
		RefeshTotalUIDataInThisPanel();
		// Passes the user number as a string, the nickname and an empty third value to both
		// services.
		Singleton<ArchFabric>.inst.setUserInfo(LobbyResult.user.userNum.ToString(), LobbyResult.user.nickname, string.Empty);
		Singleton<HelpShiftObject>.inst.SetUserInfo(LobbyResult.user.userNum.ToString(), LobbyResult.user.nickname, string.Empty);
	}

	public void SetExpPanelPosition(bool isCenter)
	{
		if(ExpObject==null)
		{
			ExpObject = this.gameObject.transform.FindChild("Obj_Main_Experiment");
		}

		ArchLogger.Log ("{0}", isCenter);

		// Centred puts the experiment panel 70 units above its default local position; otherwise
		// it goes back to the origin.
		if(isCenter)
		{
			ExpObject.localPosition = new Vector3(0,70,0);
		}
		else
		{
			ExpObject.localPosition = new Vector3(0,0,0);
		}
	}

	void OnApplicationPause(bool pause)
	{
		// Skipped entirely while the social settings panel reports its blocking state.
		if (socialMain.IsBlockEventState)
			return;
		
		// Runs only on resume, not when pausing.
		if (!pause)
		{
			// 매치대기중인 경우에는 체크하지 않는다.
			if (Lobby_WaitRoom.Instance != null && Lobby_WaitRoom.Instance.gameObject.activeSelf)
			{
				return;
			}
			else
			{
				HttpRequest req = HttpRequestFactory.Get (ApiConstants.Url("/serverCheck"), null);
				// The maintenance popup appears only when a response arrived with serverCheck
				// true; its two buttons open the cafe page or quit. An error is only logged when
				// there is no such response.
				RequestDelegate.request<InitApi.ServerCheckResult>(req, delegate(RequestDelegateError err, InitApi.ServerCheckResult res) {
					if (res!= null && res.serverCheck) {
						ArchLogger.LogTrace("Lobby_Main", "OnApplicationPause", "serverCheck - true");
						PopUpControl.inst.CustomImagePopup(ButtonCountType.TWO, 
							LocalizationDB.Dynamic("점검안내"),
							LocalizationDB.Dynamic("자세한 내용은 네이버 공식카페를 참고해주세요."), 
							LocalizationDB.Dynamic("서버 점검이 진행중입니다."), 
							PopupImageFormat.SPRITE, 
							"Common_Engineer", 
							"네이버카페",
							"확인", 
							new EventDelegate.Callback(GlobalData.GoToCafe),
							new EventDelegate.Callback(GlobalData.QuitApplication));
					} else if (err != null) {
						ArchLogger.Error(err.message);
					}
				});
			}
		}
	}

	public void SetBtnByWaitingMatch(bool isDisableOn, bool isCancel)
	{
		ArchLogger.Debug("[SetBtnByWaitingMatch] isActiveOn = {0} / buttons_length = {1}", isDisableOn, matchDisableButtons.Length);
		
		// For each button, a UISprite on the same object is greyed and the UIButton is disabled,
		// or both are restored; either component may be absent.
		for(int i=0; i<matchDisableButtons.Length; i++)
		{
			if(isDisableOn)
			{
				if(matchDisableButtons[i].gameObject.GetComponent<UISprite>())
				{
					matchDisableButtons[i].gameObject.GetComponent<UISprite>().GrayScale(true);
				}

				if(matchDisableButtons[i].GetComponent<UIButton>())
				{
					matchDisableButtons[i].GetComponent<UIButton>().isEnabled = false;
				}
			}
			else
			{
				if(matchDisableButtons[i].gameObject.GetComponent<UISprite>())
				{
					matchDisableButtons[i].gameObject.GetComponent<UISprite>().GrayScale(false);
				}

				if(matchDisableButtons[i].GetComponent<UIButton>())
				{
					matchDisableButtons[i].GetComponent<UIButton>().isEnabled = true;
				}
			}
		}

		for(int i=0; i<matchDisableSprites.Length; i++)
		{
			if(isDisableOn)
			{
				matchDisableSprites[i].GrayScale(true);
				// Disabled sprites are greyed and drawn at half opacity; enabled ones get full
				// opacity back.
				matchDisableSprites[i].alpha = 0.5f;
			}
			else
			{
				matchDisableSprites[i].GrayScale(false);
				matchDisableSprites[i].alpha = 1;
			}
		}

		for(int i=0; i<matchDisableLabels.Length; i++)
		{
			if(isDisableOn)
			{
				matchDisableLabels[i].alpha = 0.5f;
				matchDisableLabels[i].effectColor = new Color32(0xB3, 0xB3, 0xB3, 255);
			}
			else
			{
				matchDisableLabels[i].alpha = 1;
				matchDisableLabels[i].effectColor = new Color32(0x30, 0x17, 0x06, 255);
			}
		}

		if (isDisableOn == true)
		{
			// While searching, the start button shows the current play mode name.
			startButtonDesc.text = LocalizationDB.StringFormat("{0}\\n찾는 중", GlobalData.playMode.GetName());
		}
		else
		{
			startButtonDesc.text = LocalizationDB.Dynamic("바로시작");
		}
	}
	
	private void SetUserNickName() {
		// Leaves the label unchanged when no user data is loaded.
		if(LobbyResult.user == null)
			return;
		lbUserNickName.text = LobbyResult.user.nickname;
	}


	public void RefreshPotentialIcon()
	{
		if (LobbyResult.user == null)
		{
			return;
		}

		// The stored skill id is cast to the Specialty enum to find the icon, which is used for
		// both the sprite and the button's normal state.
		var data = GameDB.specialty.Find((Specialty)LobbyResult.user.activatedPotentialSkillId);
		potentialIcon.GetComponent<UISprite>().spriteName = data.GetIconSprite();
		potentialIcon.normalSprite = data.GetIconSprite();
	}	
	
	public void SetUserLeague() {

		// Looked up before the branch but only used when the league is already assigned.
		LeagueData leagueData	= GameDB.league.Find(LobbyResult.user.league);
		
		// During league assignment, the level mark is hidden and the icon shows League.NONE.
		if(LobbyResult.isAssigningLeague==true)
		{
			sprUserLeagueLevel.gameObject.SetActive(false);
			sprUserLeagueIcon.spriteName = LeagueExtension.GetIconName (BlackSurvival.Model.League.NONE);
		}
		else
		{
			sprUserLeagueLevel.gameObject.SetActive(true);

			sprUserLeagueIcon.spriteName = LeagueExtension.GetIconName (LobbyResult.user.league);
			sprUserLeagueLevel.spriteName = leagueData.LevelMarkSprite;
		}
	}

	public void SetNadjaButton()
	{
		// Users in this league see the button label, and the bubble's parent object is hidden;
		// everyone else sees the reverse.
		if (LobbyResult.user.IsCarnivorousLeague())
		{
			Exp_Label.gameObject.SetActive(true);
			Exp_bubble.transform.parent.gameObject.SetActive (false);
		}
		else
		{
			Exp_Label.gameObject.SetActive(false);
			Exp_bubble.transform.parent.gameObject.SetActive (true);
		}
	}

	#endregion


	
	#region 탭버튼 및 기타 버튼 연결

	public void SetEnterCharPicFrame(Character _enterChar) {
		// A null character leaves the frame as it was.
		if(_enterChar==null)
			return;

		charData = GameDB.character.Find(_enterChar.characterClass);

		enterCharStruct.SetSelectedCharProfile( _enterChar.characterClass );
		enterCharStruct.SetEnterCharImage(_enterChar.activeCharacterSkinType);
		enterCharStruct.SetEnterCharName(charData);
		enterCharStruct.Enter_Char_Grade				= _enterChar.characterGrade;
		enterCharStruct.Enter_Char_Purchase_Type =	_enterChar.characterPurchaseType;
		// Grade and purchase type are set before this refresh so the frame reflects them right
		// away.
		enterCharStruct.RefreshUIDataPerSecond();
	}

	public void disposeRf() {
		enterCharStruct.disposeRf();
	}		

	public void PlaySpeechBoxAni() {
		// Killing any running tween first keeps the self-restarting loop from stacking several
		// tweens on the box.
		transSpeechBox.DOKill();
		
		// The scale alternates between 1.04 over 1.5 s and 1.0 over 1 s, with each completion
		// calling this method again.
		if(speechBoxSizeUp) {
			speechBoxSizeUp = false;
			transSpeechBox.DOScale(1.04f,1.5f).OnComplete(PlaySpeechBoxAni);
		}
		else {
			speechBoxSizeUp = true;
			transSpeechBox.DOScale(1f,1f).OnComplete(PlaySpeechBoxAni);
		}		
	}
	/// <summary>
	/// Pauses or resumes the tweens on the box without resetting speechBoxSizeUp.
	/// </summary>
	public void SetSpeechAniStatus(bool isPlay)
	{
		if(isPlay)
		{
			transSpeechBox.DOPlay();
		}
		else
		{
			transSpeechBox.DOPause();
		}
	}
		
	public void RefeshTotalUIDataInThisPanel() {
		RefeshSettingNewIcon();

		RefeshMailBoxNewIcon();
		
		// Starts the loop and then makes sure it is not left paused.
		PlaySpeechBoxAni();
		SetSpeechAniStatus(true);
		miniNotice.StartRotateMiniNotice();
		
		SetUserNickName();
		RefreshPotentialIcon();
		SetEnterCharPicFrame(LobbyResult.enterChar);
	
		SetExpButtonLabel();
		SetNadjaButton();
	}

	void SetExpButtonLabel()
	{
		
	}

	public void RefeshSettingNewIcon() {
		// Any count of one or more shows the new marker on the settings button.
		if(LobbyResult.helpshiftNotiCount >= 1) {
			objNewSetting.SetActive(true);
		}
		else {
			objNewSetting.SetActive(false);
		}
	}
	public void RefeshMailBoxNewIcon() {
		// Shows the mail marker to match the user's newPostArrived flag.
		if(LobbyResult.user.newPostArrived==true) {
			objNewPostArrived.SetActive(true);
		}
		else{
			objNewPostArrived.SetActive(false);
		}
	}

	/// <summary>
	/// Called once per second; only the entering-character frame needs this timed update.
	/// </summary>
	public void RefeshUIDataInThisPanelPerSecond() {
		enterCharStruct.RefreshUIDataPerSecond();
	}

	public void QuitApplication()
	{
		Application.Quit();
	}

	/// <summary>
	/// Yields until the request finishes, and the using block disposes it afterwards. If Process
	/// returns null, nothing is shown. If maintenance is running or upcoming, a popup with the
	/// server's time message appears and its second button has no callback. Otherwise the game mode
	/// panel opens on the PVP tab for leagues above 1 and the tutorial tab for the rest.
	/// </summary>
	public IEnumerator CheckServerStatusCallAndShowPanel()
    {
        using (var req = InitApi.ServerCheckTime())
		{
			yield return StartCoroutine(req);
			var result = ApiRequestHandler.Process<InitApi.ServerCheckTimeResult>(req);
			if (result != null) 
	        {
				if (result.serverCheck || result.beforeServerCheck)
	            {
	                PopUpControl.inst.CustomImagePopup(ButtonCountType.TWO,
	                    LocalizationDB.Dynamic("점검안내"),
	                    string.Format("{0}", result.GetTimeMsg()),
	                    LocalizationDB.Dynamic("점검이 곧 시작됩니다"),
	                    PopupImageFormat.SPRITE,
	                    "Common_Engineer",
	                    "네이버카페",
	                    "확인",
	                    new EventDelegate.Callback(GlobalData.GoToCafe),
	                    null);
	            }
	            else {
	                MonoBehaviourInstance<LayerControl>.Instance.ShowPanel(Lobby_Tab_GameMode.Instance.gameObject);

					if(LobbyResult.user.IsGreaterThanLegaue(1)==true) {
	                    Lobby_Tab_GameMode.Instance.Tab_GameMode_Type = Lobby_Tab_GameMode.PanelGameModeTabType.PVP;
	                }
	                else {
	                    Lobby_Tab_GameMode.Instance.Tab_GameMode_Type = Lobby_Tab_GameMode.PanelGameModeTabType.TUTORIAL;
	                }
	            }
			}
		} 
    }

	public void CallbackGoToScenarioScene() {
		// Runs as a coroutine so the wait inside DelayCall does not block the click handler.
		StartCoroutine(DelayCall());
	}
	
	/// <summary>
	/// Logs the screen and one start event per scenario, stops the music, waits 0.2 s, then
	/// initialises the scenario and loads the in-game scene asynchronously.
	/// </summary>
	IEnumerator DelayCall() {
		Singleton<EventLogger>.inst.LogScreen("SCENARIO_READY");
		SoundManager.Instance.StopSoundBGM();
		List<ScenarioInfo> scenario = LobbyResult.scenarioData.GetScenarioData();
		foreach (var item in scenario)
		{
			Singleton<EventLogger>.inst.LogScenarioStart(item);
		}
		yield return new WaitForSeconds(0.2f);
		Ingame.InitScenario();
		GlobalData.LoadSceneAsync(SceneName.Ingame);
	}

	public void OnClickMain(GameObject _gameObj) {
		// Only the final part of the name is matched, so differently nested buttons with the same
		// last part share a case; names that match no case do nothing.
		string curObjectName	= _gameObj.name.GetLastIndexString();
		switch(curObjectName) {
			case "Chat":
				Singleton<EventLogger>.inst.LogScreen("LOBBY_CHAT");
				SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
				PopUpControl.inst.AlertNoCallback(LocalizationDB.Dynamic("준비중입니다"));
				break;
			case "Dictionary":
				Singleton<EventLogger>.inst.LogScreen("LOBBY_DICTIONARY");
				SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
				MonoBehaviourInstance<LayerControl>.Instance.ShowPanel(Lobby_Tab_Dictionary.Instance.gameObject);
				Lobby_Tab_Dictionary.Instance.Tab_Dic_Panel_Type = Lobby_Tab_Dictionary.PanelDictionaryTabType.ITEM;
				Lobby_Tab_Dictionary_Item.Instance.EndInit();
				break;
			case "Title":
				Singleton<EventLogger>.inst.LogScreen("LOBBY_ACHIEVEMENT");
				SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
				// Without an authenticated Play Games session, the settings panel opens together
				// with an alert that explains how to link the account.
				if (PlayGamesPlatform.Instance.IsAuthenticated() == true) {
					SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
					MonoBehaviourInstance<LayerControl>.Instance.ShowPanel(Lobby_Tab_Title.Instance.gameObject);
					Lobby_Tab_Title.Instance.Tab_Title_Type = Lobby_Tab_Title.PanelTitleTabType.HAVE;
				}
				else {
					MonoBehaviourInstance<LayerControl>.Instance.ShowPanel(Lobby_Setting_Main.Instance.gameObject);
					PopUpControl.inst.Alert(LocalizationDB.Dynamic("접근 실패"), LocalizationDB.Dynamic("Google Id 연동이 필요합니다.\n([설정]-[기기연동]-[Google Id 연동])"));
				}
				break;
			case "Shop":
				Singleton<EventLogger>.inst.LogScreen("LOBBY_SHOP");
				SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
				// The last shop tab is reset before the request, so the shop opens without a
				// remembered tab.
				Lobby_Tab_Shop.Instance.Tab_Last_Shop_Type = Lobby_Tab_Shop.PanelShopTabType.NONE;
				MonoBehaviourInstance<Lobby_Request_Manager>.Instance.GetShopCharListAndShowPanel();
				break;
			case "Setting":
				Singleton<EventLogger>.inst.LogScreen("LOBBY_SETTING");
				SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
				MonoBehaviourInstance<LayerControl>.Instance.ShowPanel(Lobby_Setting_Main.Instance.gameObject);
				break;
			case "MailBox":
				Singleton<EventLogger>.inst.LogScreen("LOBBY_MAIL");
				SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
				MonoBehaviourInstance<Lobby_Request_Manager>.Instance.GetMailListAndShowPanel();
				break;
			case "League":
				Singleton<EventLogger>.inst.LogScreen("LOBBY_LEAGUE");
				SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
				MonoBehaviourInstance<Lobby_Request_Manager>.Instance.GetLeagueRankingListAndShowPanel();
				break;
			case "SelectCharacter":
				Singleton<EventLogger>.inst.LogScreen("LOBBY_CHARACTER");
				SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
				MonoBehaviourInstance<Lobby_Request_Manager>.Instance.GetSelectCharListAndShowPanel(0);
				break;
			case "GameMode":
				SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
				// When a match is already being searched, all panels close and the wait room
				// opens; its callback sets up the background, the bonus position and the disabled
				// objects. Otherwise the play mode is reset and the server check decides what to
				// show.
				if(Lobby_WaitingMatch.Instance.IsWaiting()) {
					MonoBehaviourInstance<LayerControl>.Instance.CloseAllPanel();
					MonoBehaviourInstance<LayerControl>.Instance.ShowPanel(Lobby_WaitRoom.Instance.gameObject, ()=> {
						Lobby_Main_BG.Instance.ShowReady_VersusOrScenario(true);
						Lobby_WaitingBonus.Instance.UpdatePosition(true);

						Lobby_WaitingMatch.Instance.OnDisableObjects(true);
					});
				} else {
					GlobalData.playMode = PlayMode.NONE;
					StartCoroutine(CheckServerStatusCallAndShowPanel());
				}
			break;

			case "SpeechBox" :
				SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
				MonoBehaviourInstance<LayerControl>.Instance.ShowPanel(Lobby_Speech.Instance.gameObject);
			break;

			case "Frame" :
				SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
				MonoBehaviourInstance<Lobby_Request_Manager>.Instance.GetEnterCharAndShowPanel();
			break;
			case "Record":
				SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
				// If the character list is already loaded, only the recent record is fetched;
				// otherwise the list is fetched first.
				if(LobbyResult.charList != null) {
					Debug.Log("[CharList : Count ] = " + LobbyResult.charList.Count);
					MonoBehaviourInstance<Lobby_Request_Manager>.Instance.GetRecentRecordAndShowPanel();
				}
				else {
					MonoBehaviourInstance<Lobby_Request_Manager>.Instance.GetCharListAndGetRecentRecordAndShowPanel();
				}
			break;
				
			case "Notice":
				
				Singleton<EventLogger>.inst.LogScreen("LOBBY_PROMOTION");
				
				SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);

				// The mini-notice index refers to the full notice list, so the selected notice is
				// found again by id in the promotions-only list. For example, if the full list is
				// [A, B], only B is a promotion and index 1 is current, the promotions list is [B]
				// and the selected index is 0.
				if (MonoBehaviourInstance<Lobby_Data_Checker>.instance.IsPromotionNotice(miniNotice.GetCurNoiceIndex()))
				{
					Lobby_Notice.Instance.promotions = LobbyResult.promotionNoticeList.FindAll(x => x.type == NoticeType.PROMOTION);
					Lobby_Notice.Instance.Selected_Notice_Index = Lobby_Notice.Instance.promotions.FindIndex(x => x.id == LobbyResult.promotionNoticeList[miniNotice.GetCurNoiceIndex()].id);
					MonoBehaviourInstance<LayerControl>.Instance.ShowPanel(Lobby_Notice.Instance.gameObject);
				}
				else
				{
					Singleton<HelpShiftObject>.inst.onShowFAQSection("17");
				}

			break;
			
			case "ArrowLeft":
				SoundManager.Instance.PlaySoundFX(SoundFXType.UI_SLIDE);
				miniNotice.OnClickMiniNoticeArrow(true);
			break;
			case "ArrowRight":
				SoundManager.Instance.PlaySoundFX(SoundFXType.UI_SLIDE);
				miniNotice.OnClickMiniNoticeArrow(false);
			break;




			case "Experiment":
				SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
				Lobby_Experiment_Scenario.Instance.OnOpen();
			break;
		}
	}
	/// <summary>
	/// Opens the shop panel right away, with its last tab reset, and then requests the potential
	/// list.
	/// </summary>
	public void GoPotentialList() {
		Singleton<EventLogger>.inst.LogScreen("LOBBY_SHOP");
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
		Lobby_Tab_Shop.Instance.Tab_Last_Shop_Type = Lobby_Tab_Shop.PanelShopTabType.NONE;
		MonoBehaviourInstance<LayerControl>.Instance.ShowPanel(Lobby_Tab_Shop.Instance.gameObject);
		MonoBehaviourInstance<Lobby_Request_Manager>.Instance.GetPotentialList();
	}

	public void AdminKillCharacter() {
		// Runs only in debug builds, and only when the entering character is not already dead.
		if(!Debug.isDebugBuild)
			return;
		
		if(LobbyResult.enterChar.characterStatus != CharacterStatus.DEAD) {
			MonoBehaviourInstance<Lobby_Request_Manager>.Instance.AdminKillCharacter(LobbyResult.user.userNum);
		}
	}

	#endregion
}
