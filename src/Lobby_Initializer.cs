/*
 * Brings up the lobby scene. Awake clears the game-end flag. Start begins a fade-in whose
 * completion starts lobby music and stops the heartbeat sound, runs InitLobby synchronously, then
 * asks Lobby_Request_Manager for the entering character. In that callback it starts the status
 * timer, refreshes the picture frame, and either calls StartLobby or hands it to the tutorial
 * manager. InitLobby resets global mode flags, then runs four setup steps in a fixed order:
 * binding each panel's static Instance from the UI camera's children, connecting each panel's own
 * objects, setting tab depths and assigning bundle textures. Every later step reads the Instance
 * fields the first one sets.
 */
using UnityEngine;
using System;

/// @brief Lobby Panel Init 스크립트.
/// @remarks Lobby Panel은 항상 열려있고, Empty Object인 Panel로 Show/Hide.
public class Lobby_Initializer : MonoBehaviourInstance<Lobby_Initializer> 
{
	/// <summary>
	/// Parent under which every lobby panel is looked up by child name; if nothing is assigned in
	/// the Inspector, InitLobby falls back to finding "UI Root/Camera".
	/// </summary>
	public Transform transUICamera; 
	/// <summary>
	/// Settings container found in InitInstancePerPanel and used as the parent for looking up the
	/// six settings sub-panels.
	/// </summary>
	GameObject panel_Setting; 
	private static Action cachedCallback;

    /// <summary>
    /// Clears GlobalData.ThisGameEnd when the base class invokes this hook, so the lobby begins
    /// with the flag false.
    /// </summary>
    protected override void _Awake()
    {
        GlobalData.ThisGameEnd = false;
    }

	/// <summary>
	/// InitLobby binds the panels before GetEnterChar is requested. Whenever that callback runs,
	/// the timer, the refresher and StartLobby therefore find the static Instance fields already
	/// set. The fade is started first, but its callback only touches sound.
	/// </summary>
	private void Start()
	{
        // Duration argument for FadeIn. With EaseIn, the lobby BGM starts and the heartbeat stops
        // only when the fade's delegate is invoked, not when the fade begins.
        float startTime=1f;
        MonoBehaviourInstance<Lobby_Fade>.Instance.FadeIn(startTime, Lobby_Fade.Curve.EaseIn, delegate
        {
            SoundManager.Instance.PlaySoundBGM(SoundBGMType.Lobby);
            SoundManager.Instance.StopSoundHeartBeat();
        });

        InitLobby();
        MonoBehaviourInstance<Lobby_Request_Manager>.Instance.GetEnterChar(delegate
        {
            MonoBehaviourInstance<Lobby_Char_Status_Timer>.Instance.StartCharStatusTimer();
            MonoBehaviourInstance<Lobby_UIData_Refresher>.Instance.RefreshUIDataInMainEnterPicFrame();
            
            // A user for whom IsCarnivorousLeague is true goes straight to StartLobby. Any other
            // user goes through Lobby_Tutorial_Manager.Init, which receives StartLobby as a
            // delegate and so controls when, or whether, the lobby start logic runs.
            if (LobbyResult.user.IsCarnivorousLeague())
            {
                StartLobby();
            }
            else
            {
                MonoBehaviourInstance<Lobby_Tutorial_Manager>.Instance.Init(StartLobby);
            }   
        });
	}
	
	/// @brief 로비 초기화 함수
	public void InitLobby()
	{
        // 최초에 로비에서 할일
        LobbyResult.helpshiftNotiCount = Helpshift.HelpshiftSdk.getInstance().getNotificationCount(false);
        // Resets shared state that a previous scene may have left: speed mode off, mode set to
        // LOBBY, back key set to quit, scenario mode off.
        GameDB.isSpeedMode = false;
		GlobalData.ModeStatus = GameMode.LOBBY;
		GlobalData.BackKeyStatusInScence = BackKeyStatus.QUIT;
        GlobalData.IsScenarioMode = false;

		// The path is searched only when nothing was assigned. GameObject.Find returns null when
		// the path does not exist, and reading .transform then throws, aborting every init step
		// below.
		if(transUICamera == null)
		{
			transUICamera = GameObject.Find("UI Root/Camera").transform;
        }
		// The order matters: the three later steps all dereference static Instance fields that
		// InitInstancePerPanel assigns, so any of them run earlier would hit a null reference.
		InitInstancePerPanel();
		InitConnectObjectPerPanel();
		InitDepthPerTabPanel();
		InitBundleResourcesImg();
	}

    /// <summary>
    /// Runs once the entering-character request has finished, either directly or through the
    /// tutorial manager. It branches on GlobalData.LobbyStartStatus, which this method reads but
    /// never resets; any value other than the two listed cases opens nothing extra.
    /// </summary>
    public void StartLobby()
    {
		switch (GlobalData.LobbyStartStatus)
		{
			// Returning from practice: play mode is cleared, LayerControl shows the game-mode tab
			// panel, and that panel's tab type is switched to TUTORIAL.
			case LobbyStatusAtStartScene.AFTER_PRACTICE_MODE:
				GlobalData.playMode = PlayMode.NONE;
				MonoBehaviourInstance<LayerControl>.Instance.ShowPanel(Lobby_Tab_GameMode.Instance.gameObject);
				Lobby_Tab_GameMode.Instance.Tab_GameMode_Type = Lobby_Tab_GameMode.PanelGameModeTabType.TUTORIAL;
				break;
			// The new-record panel is opened through its own ShowPanel rather than through
			// LayerControl.
			case LobbyStatusAtStartScene.DISCOVER_RECORD:
				Lobby_NewRecord.Instance.ShowPanel();
				break;
		}

        // Runs after the switch whichever branch was taken, so every start path leaves
        // IsScenarioMode false and scenarioData empty.
        GlobalData.IsScenarioMode = false;
        LobbyResult.scenarioData.Clear();

        // Gesture input is unlocked last, after any panel chosen above has already been shown.
        TouchGesture.gestureLock = false;
    }

	/// @brief 패널별 자기 자신 gameObject에 대한 static 인스턴스 연결.
	void InitInstancePerPanel()
	{
		// Each panel's GameObject is found by exact child name under the UI camera, or under its
		// parent panel, and its component is stored in a static Instance. If a child is missing,
		// FindChild returns null and the chained GetComponent throws. A rename in the scene
		// hierarchy therefore stops this method and every later init step.
		Lobby_Loading.Instance = transUICamera.FindChild("Panel_Loading").GetComponent<Lobby_Loading>();

		// The back shade gets no script lookup; only its GameObject is handed to LayerControl's
		// panelBackShade field.
		MonoBehaviourInstance<LayerControl>.Instance.panelBackShade = transUICamera.FindChild("Panel_Back_Shade").gameObject;
		
		Lobby_Main_BG.Instance = transUICamera.FindChild("Panel_Main_BG").GetComponent<Lobby_Main_BG>();
		Lobby_Main.Instance = transUICamera.FindChild("Panel_Main").GetComponent<Lobby_Main>();
		Lobby_Ani_Roulette.Instance = transUICamera.FindChild("Panel_Ani_Roulette").GetComponent<Lobby_Ani_Roulette>();
		Lobby_Ani_Promotion.Instance = transUICamera.FindChild("Panel_Ani_Promotion").GetComponent<Lobby_Ani_Promotion>();
		Lobby_Ani_Recover.Instance = transUICamera.FindChild("Panel_Ani_Recover").GetComponent<Lobby_Ani_Recover>();
		Lobby_Select_Character.Instance = transUICamera.FindChild("Panel_Select_Character").GetComponent<Lobby_Select_Character>();
		Lobby_WaitRoom.Instance = transUICamera.FindChild("Panel_WaitRoom").GetComponent<Lobby_WaitRoom>();
		Lobby_Ready_Duel.Instance = transUICamera.FindChild("Panel_Ready_Duel").GetComponent<Lobby_Ready_Duel>();
		
		Lobby_Main_Currency.Instance = transUICamera.FindChild("Panel_Main_Currency").GetComponent<Lobby_Main_Currency>();
		
		Lobby_Tab_Character.Instance = transUICamera.FindChild("Panel_Tab_Character").GetComponent<Lobby_Tab_Character>();
		// Sub-panels are searched under their parent's transform, so each parent Instance must be
		// assigned before its children, as it is in every group here.
		Lobby_Tab_Character_Status.Instance = Lobby_Tab_Character.Instance.transform.FindChild("Panel_Tab_Character_Status").GetComponent<Lobby_Tab_Character_Status>();
		Lobby_Tab_Character_Help.Instance = Lobby_Tab_Character.Instance.transform.FindChild("Panel_Tab_Character_Help").GetComponent<Lobby_Tab_Character_Help>();
		Lobby_Tab_Character_Skin.Instance = Lobby_Tab_Character.Instance.transform.FindChild("Panel_Tab_Character_Skin").GetComponent<Lobby_Tab_Character_Skin>();
		Lobby_Tab_Character_Story.Instance = Lobby_Tab_Character.Instance.transform.FindChild("Panel_Tab_Character_Story").GetComponent<Lobby_Tab_Character_Story>();
		Lobby_Tab_Character_PicFrame.Instance = Lobby_Tab_Character.Instance.transform.FindChild("UIPart_YN_Character_PicFrame").GetComponent<Lobby_Tab_Character_PicFrame>();
		
		Lobby_Tab_Shop.Instance = transUICamera.FindChild("Panel_Tab_Shop").GetComponent<Lobby_Tab_Shop>();
		Lobby_Tab_Shop_Character.Instance = Lobby_Tab_Shop.Instance.transform.FindChild("Panel_Tab_Shop_Character").GetComponent<Lobby_Tab_Shop_Character>();
		Lobby_Tab_Shop_Skin.Instance = Lobby_Tab_Shop.Instance.transform.FindChild("Panel_Tab_Shop_Skin").GetComponent<Lobby_Tab_Shop_Skin>();
		Lobby_Tab_Shop_Item.Instance = Lobby_Tab_Shop.Instance.transform.FindChild("Panel_Tab_Shop_Item").GetComponent<Lobby_Tab_Shop_Item>();
		Lobby_Tab_Shop_Booster.Instance = Lobby_Tab_Shop.Instance.transform.FindChild("Panel_Tab_Shop_Booster").GetComponent<Lobby_Tab_Shop_Booster>();
		Lobby_Tab_Shop_Potential.Instance = Lobby_Tab_Shop.Instance.transform.FindChild("Panel_Tab_Shop_Potential").GetComponent<Lobby_Tab_Shop_Potential>();
		
		Lobby_Tab_Purchase.Instance = transUICamera.FindChild("Panel_Tab_Purchase").GetComponent<Lobby_Tab_Purchase>();
		Lobby_Tab_Purchase_VIP.Instance = Lobby_Tab_Purchase.Instance.transform.FindChild("Panel_Tab_Purchase_VIP").GetComponent<Lobby_Tab_Purchase_VIP>();
		Lobby_Tab_Purchase_Currency.Instance = Lobby_Tab_Purchase.Instance.transform.FindChild("Panel_Tab_Purchase_Currency").GetComponent<Lobby_Tab_Purchase_Currency>();
		
		// The settings container's GameObject is kept in panel_Setting rather than in a static
		// Instance, and the settings sub-panels below are looked up under it.
		panel_Setting = transUICamera.FindChild("Panel_Setting").gameObject;
		Lobby_Setting_Main.Instance = panel_Setting.transform.FindChild("Panel_Setting_Main").GetComponent<Lobby_Setting_Main>();
		Lobby_Setting_Info_Credits.Instance = panel_Setting.transform.FindChild("Panel_Setting_Info_Credits").GetComponent<Lobby_Setting_Info_Credits>();
		Lobby_Setting_Info_AccessTerms.Instance = panel_Setting.transform.FindChild("Panel_Setting_Info_AccessTerms").GetComponent<Lobby_Setting_Info_AccessTerms>();
		Lobby_Setting_Device_Initialization.Instance = panel_Setting.transform.FindChild("Panel_Setting_Device_Initialization").GetComponent<Lobby_Setting_Device_Initialization>();
		Lobby_Setting_Device_Copy_ID.Instance = panel_Setting.transform.FindChild("Panel_Setting_Device_Copy_ID").GetComponent<Lobby_Setting_Device_Copy_ID>();
		Lobby_Setting_Device_Load_ID.Instance = panel_Setting.transform.FindChild("Panel_Setting_Device_Load_ID").GetComponent<Lobby_Setting_Device_Load_ID>();
		
		Lobby_PopUp_Select_Promotion.Instance = transUICamera.FindChild("Panel_PopUp_Select_Promotion").GetComponent<Lobby_PopUp_Select_Promotion>();
		Lobby_PopUp_Title_Detail.Instance = transUICamera.FindChild("Panel_PopUp_Title_Detail").GetComponent<Lobby_PopUp_Title_Detail>();
		
		Lobby_Tab_Title.Instance = transUICamera.FindChild("Panel_Tab_Title").GetComponent<Lobby_Tab_Title>();
		Lobby_Tab_Title_Have.Instance = Lobby_Tab_Title.Instance.transform.FindChild("Panel_Tab_Title_Have").GetComponent<Lobby_Tab_Title_Have>();
		Lobby_Tab_Title_Have_None.Instance = Lobby_Tab_Title.Instance.transform.FindChild("Panel_Tab_Title_Have_None").GetComponent<Lobby_Tab_Title_Have_None>();
		
		Lobby_Tab_League.Instance = transUICamera.FindChild("Panel_Tab_League").GetComponent<Lobby_Tab_League>();
		Lobby_Tab_League_MyInfo.Instance = Lobby_Tab_League.Instance.transform.FindChild("Panel_Tab_League_MyInfo").GetComponent<Lobby_Tab_League_MyInfo>();
		Lobby_Tab_League_Top100.Instance = Lobby_Tab_League.Instance.transform.FindChild("Panel_Tab_League_Top100").GetComponent<Lobby_Tab_League_Top100>();
		Lobby_Tab_League_Fame.Instance = Lobby_Tab_League.Instance.transform.FindChild("Panel_Tab_League_Fame").GetComponent<Lobby_Tab_League_Fame>();
		
		Lobby_Tab_Record.Instance = transUICamera.FindChild("Panel_Tab_Record").GetComponent<Lobby_Tab_Record>();
		Lobby_Tab_Record_Recent.Instance = Lobby_Tab_Record.Instance.transform.FindChild("Panel_Tab_Record_Recent").GetComponent<Lobby_Tab_Record_Recent>();
		Lobby_Tab_Record_Score.Instance = Lobby_Tab_Record.Instance.transform.FindChild("Panel_Tab_Record_Score").GetComponent<Lobby_Tab_Record_Score>();
		
		Lobby_Practice_List.Instance = transUICamera.transform.FindChild("Panel_Practice_List").GetComponent<Lobby_Practice_List>();
		Lobby_Practice_Detail.Instance = transUICamera.transform.FindChild("Panel_Practice_Detail").GetComponent<Lobby_Practice_Detail>();
		
		Lobby_Tab_Dictionary.Instance = transUICamera.FindChild( "Panel_Tab_Dictionary" ).GetComponent<Lobby_Tab_Dictionary>();
		Lobby_Tab_Dictionary_Item.Instance = Lobby_Tab_Dictionary.Instance.transform.FindChild( "Panel_Tab_Item" ).GetComponent<Lobby_Tab_Dictionary_Item>();
		Lobby_Tab_Dictionary_Field.Instance = Lobby_Tab_Dictionary.Instance.transform.FindChild( "Panel_Tab_Field" ).GetComponent<Lobby_Tab_Dictionary_Field>();
		Lobby_Tab_Dictionary_Monster.Instance = Lobby_Tab_Dictionary.Instance.transform.FindChild( "Panel_Tab_Monster" ).GetComponent<Lobby_Tab_Dictionary_Monster>();
		
		Lobby_Tab_GameMode.Instance = transUICamera.FindChild("Panel_Tab_GameMode").GetComponent<Lobby_Tab_GameMode>();
		
		Lobby_Speech.Instance = transUICamera.FindChild("Panel_Speech").GetComponent<Lobby_Speech>();
		Lobby_Mail.Instance = transUICamera.FindChild("Panel_Mail").GetComponent<Lobby_Mail>();	
		Lobby_Notice.Instance = transUICamera.FindChild("Panel_Notice").GetComponent<Lobby_Notice>();
		
		Lobby_BearPoint.Instance = transUICamera.FindChild("Panel_BearPoint").GetComponent<Lobby_BearPoint>();

		Lobby_WaitingMatch.Instance = transUICamera.FindChild("Panel_Waiting_Match").GetComponent<Lobby_WaitingMatch>();
		Lobby_WaitingBonus.Instance = transUICamera.FindChild("Panel_Waiting_Bonus").GetComponent<Lobby_WaitingBonus>();

		// The popup controller is stored in PopUpControl.inst rather than an Instance property;
		// InitConnectObjectPerPanel reaches it the same way.
		PopUpControl.inst = transUICamera.FindChild("Panel_PopUp").GetComponent<PopUpControl>();

        Lobby_Experiment_Scenario.Instance = transUICamera.FindChild( "Panel_Experiment_Scenario" ).GetComponent<Lobby_Experiment_Scenario>();
		Lobby_NewRecord.Instance = transUICamera.FindChild("Panel_New_Record").GetComponent<Lobby_NewRecord>();
			
		Lobby_Dictionary_Item_Detail.Instance = transUICamera.FindChild( "Panel_Dictionary_Item_Detail" ).GetComponent<Lobby_Dictionary_Item_Detail>();
		Lobby_Dictionary_Monster_Detail.Instance = transUICamera.FindChild( "Panel_Dictionary_Monster_Detail" ).GetComponent<Lobby_Dictionary_Monster_Detail>();

		Lobby_Chatting.Instance = transUICamera.FindChild("Panel_Chat").GetComponent<Lobby_Chatting>();
	}
	
	/// @brief 패널별 gameObject 내 UI 혹은 기타 객체에 대한 연결.
	void InitConnectObjectPerPanel()
	{
		// Every call here goes through a static Instance set by InitInstancePerPanel, so this step
		// must run after it. For Lobby_Loading, this is where the shade and spinner sprites are
		// cached. ShowLoadingPanel would throw on the null sprites if it were called before this.
		Lobby_Loading.Instance.InitConnectObject();
		
		Lobby_Main_BG.Instance.InitConnectObject();
		Lobby_Main.Instance.InitConnectObject();
		Lobby_Ani_Roulette.Instance.InitConnectObject();
		Lobby_Ani_Promotion.Instance.InitConnectObject();
		Lobby_Ani_Recover.Instance.InitConnectObject();
		Lobby_Select_Character.Instance.InitConnectObject();
		Lobby_WaitRoom.Instance.InitConnectObject();
		Lobby_Ready_Duel.Instance.InitConnectObject();
		
		Lobby_Main_Currency.Instance.InitConnectObject();
		
		Lobby_Tab_Character.Instance.InitConnectObject();
		Lobby_Tab_Character_Status.Instance.InitConnectObject();
		Lobby_Tab_Character_Help.Instance.InitConnectObject();
		Lobby_Tab_Character_Story.Instance.InitConnectObject();
		Lobby_Tab_Character_Skin.Instance.InitConnectObject();
		Lobby_Tab_Character_PicFrame.Instance.InitConnectObject();
		
		Lobby_Tab_Purchase.Instance.InitConnectObject();
		Lobby_Tab_Purchase_Currency.Instance.InitConnectObject();
		Lobby_Tab_Purchase_VIP.Instance.InitConnectObject();
		
		Lobby_Tab_Shop.Instance.InitConnectObject();
		Lobby_Tab_Shop_Character.Instance.InitConnectObject();
		Lobby_Tab_Shop_Skin.Instance.InitConnectObject();
		Lobby_Tab_Shop_Item.Instance.InitConnectObject();
		Lobby_Tab_Shop_Booster.Instance.InitConnectObject();
		Lobby_Tab_Shop_Potential.Instance.InitConnectObject();
		
		Lobby_Setting_Main.Instance.InitConnectObject();
		Lobby_Setting_Info_Credits.Instance.InitConnectObject();
		Lobby_Setting_Info_AccessTerms.Instance.InitConnectObject();
		Lobby_Setting_Device_Initialization.Instance.InitConnectObject();
		Lobby_Setting_Device_Copy_ID.Instance.InitConnectObject();
		Lobby_Setting_Device_Load_ID.Instance.InitConnectObject();
		
		Lobby_Tab_Title.Instance.InitConnectObject();
		Lobby_Tab_Title_Have.Instance.InitConnectObject();
		Lobby_Tab_Title_Have_None.Instance.InitConnectObject();
		
		Lobby_Tab_League.Instance.InitConnectObject();
		Lobby_Tab_League_MyInfo.Instance.InitConnectObject();
		Lobby_Tab_League_Top100.Instance.InitConnectObject();
		Lobby_Tab_League_Fame.Instance.InitConnectObject();
		
		Lobby_Tab_Record.Instance.InitConnectObject();
		Lobby_Tab_Record_Recent.Instance.InitConnectObject();
		Lobby_Tab_Record_Score.Instance.InitConnectObject();

		Lobby_Practice_List.Instance.InitConnectObject();
		Lobby_Practice_Detail.Instance.InitConnectObject();
		
		Lobby_Tab_Dictionary.Instance.InitConnectObject();
		Lobby_Tab_Dictionary_Item.Instance.InitConnectObject();
		Lobby_Tab_Dictionary_Field.Instance.InitConnectObject();
		Lobby_Tab_Dictionary_Monster.Instance.InitConnectObject();
	
		Lobby_Dictionary_Item_Detail.Instance.InitConnectObject();
		Lobby_Dictionary_Monster_Detail.Instance.InitConnectObject();
		
		Lobby_PopUp_Select_Promotion.Instance.InitConnectObject();
		Lobby_PopUp_Title_Detail.Instance.InitConnectObject();
		
		Lobby_Tab_GameMode.Instance.InitConnectObject();
		
		Lobby_Speech.Instance.InitConnectObject();
		Lobby_Mail.Instance.InitConnectObject();
		Lobby_Notice.Instance.InitConnectObject();
		
		Lobby_BearPoint.Instance.InitConnectObject();
		
		PopUpControl.inst.InitConnectObject();

        Lobby_Experiment_Scenario.Instance.InitConnectObject();
		Lobby_NewRecord.Instance.InitConnectObject();
		Lobby_Chatting.Instance.InitConnectObject();
	}
	
	/// @brief 패널별 구조상 최상단 depth 지정 및 그에 묶인 객체들 컨트롤러 등록.
	/// @remarks 각각 내부의 패널 depth 갯수는 동일해야 함.
	void InitDepthPerTabPanel()
	{
		// Each tab panel's Lobby_Tab_Control receives two depth values and its button-list
		// GameObject. Character uses 405 and 399, Purchase 1005 and 999, and the other six tabs
		// share 205 and 199; in every pair the second value is six below the first. If a tab panel
		// lacks Lobby_Tab_Control, GetComponent returns null and the call throws.
		Lobby_Tab_Character.Instance.GetComponent<Lobby_Tab_Control>().InitDepthSettingAndXPos(405, 399, Lobby_Tab_Character.Instance.transform.FindChild("Obj_Tab_Character_Btn_List").gameObject);
		Lobby_Tab_Purchase.Instance.GetComponent<Lobby_Tab_Control>().InitDepthSettingAndXPos(1005, 999, Lobby_Tab_Purchase.Instance.transform.FindChild("Obj_Tab_Purchase_Btn_List").gameObject);
		Lobby_Tab_Shop.Instance.GetComponent<Lobby_Tab_Control>().InitDepthSettingAndXPos(205, 199, Lobby_Tab_Shop.Instance.transform.FindChild("Obj_Tab_Shop_Btn_List").gameObject);
		Lobby_Tab_Title.Instance.GetComponent<Lobby_Tab_Control>().InitDepthSettingAndXPos(205, 199, Lobby_Tab_Title.Instance.transform.FindChild("Obj_Tab_Title_Btn_List").gameObject);
		Lobby_Tab_League.Instance.GetComponent<Lobby_Tab_Control>().InitDepthSettingAndXPos(205, 199, Lobby_Tab_League.Instance.transform.FindChild("Obj_Tab_League_Btn_List").gameObject);
		Lobby_Tab_Record.Instance.GetComponent<Lobby_Tab_Control>().InitDepthSettingAndXPos(205, 199, Lobby_Tab_Record.Instance.transform.FindChild("Obj_Tab_Record_Btn_List").gameObject);
		Lobby_Tab_Dictionary.Instance.GetComponent<Lobby_Tab_Control>().InitDepthSettingAndXPos( 205, 199, Lobby_Tab_Dictionary.Instance.transform.FindChild( "Obj_Tab_Dictionary_Btn_List" ).gameObject );
		Lobby_Tab_GameMode.Instance.GetComponent<Lobby_Tab_Control>().InitDepthSettingAndXPos(205, 199, Lobby_Tab_GameMode.Instance.transform.FindChild("Obj_Tab_GameMode_Btn_List").gameObject);
	}
	
	/// <summary>
	/// Loads textures by name through ModelEncoder.GetLobbyTexture and assigns them to
	/// UITexture.mainTexture on named children of already-bound panels, so this step must follow
	/// InitInstancePerPanel. The main background receives three separate textures, while all
	/// "Bg_Big" children share one texture object.
	/// </summary>
	void InitBundleResourcesImg()
	{
		// Lobby_Texture_Main_Back
		Lobby_Main_BG.Instance.transform.FindChild("Bg_Main_Back").GetComponent<UITexture>().mainTexture
			= ModelEncoder.GetLobbyTexture("Lobby_Back_Wood_01");
		// Lobby_Back_Paper_02, Lobby_Back_Paper_01
		Lobby_Main_BG.Instance.transform.FindChild("Obj_Bg_Main_Front/Bg_Main_Front_Top").GetComponent<UITexture>().mainTexture
			= ModelEncoder.GetLobbyTexture("Lobby_Back_Paper_02");
		// FindChild accepts a slash-separated path, so this reaches Bg_Main_Front_Bottom nested
		// inside Obj_Bg_Main_Front.
		Lobby_Main_BG.Instance.transform.FindChild("Obj_Bg_Main_Front/Bg_Main_Front_Bottom").GetComponent<UITexture>().mainTexture
			= ModelEncoder.GetLobbyTexture("Lobby_Back_Paper_01");
		
		// Lobby_Texture_BigPop
		Texture bigPopTexture = ModelEncoder.GetLobbyTexture("Lobby_BigPop");
		// Lobby_BigPop is fetched once into bigPopTexture, and every assignment below uses that
		// same reference. A change to that texture's contents would therefore show on all of these
		// panels at once.
		Lobby_Tab_GameMode.Instance.transform.FindChild("Bg_Big").GetComponent<UITexture>().mainTexture
			= bigPopTexture;
		Lobby_Select_Character.Instance.transform.FindChild("Bg_Big").GetComponent<UITexture>().mainTexture
			= bigPopTexture;
		Lobby_Ready_Duel.Instance.transform.FindChild("Bg_Big").GetComponent<UITexture>().mainTexture
			= bigPopTexture;
		Lobby_Tab_Character.Instance.transform.FindChild("Bg_Big").GetComponent<UITexture>().mainTexture
			= bigPopTexture;
		Lobby_Tab_Shop.Instance.transform.FindChild("Bg_Big").GetComponent<UITexture>().mainTexture
			= bigPopTexture;
		Lobby_Tab_Purchase.Instance.transform.FindChild("Bg_Big").GetComponent<UITexture>().mainTexture
			= bigPopTexture;
		Lobby_Setting_Main.Instance.transform.FindChild("Bg_Big").GetComponent<UITexture>().mainTexture
			= bigPopTexture;
		Lobby_Setting_Info_AccessTerms.Instance.transform.FindChild("Bg_Big").GetComponent<UITexture>().mainTexture
			= bigPopTexture;
		Lobby_Setting_Device_Initialization.Instance.transform.FindChild("Bg_Big").GetComponent<UITexture>().mainTexture
			= bigPopTexture;
		Lobby_Setting_Device_Copy_ID.Instance.transform.FindChild("Bg_Big").GetComponent<UITexture>().mainTexture
			= bigPopTexture;
		Lobby_Setting_Device_Load_ID.Instance.transform.FindChild("Bg_Big").GetComponent<UITexture>().mainTexture
			= bigPopTexture;
		Lobby_Tab_Title.Instance.transform.FindChild("Bg_Big").GetComponent<UITexture>().mainTexture
			= bigPopTexture;
		Lobby_Tab_League.Instance.transform.FindChild("Bg_Big").GetComponent<UITexture>().mainTexture
			= bigPopTexture;
		Lobby_Tab_Record.Instance.transform.FindChild("Bg_Big").GetComponent<UITexture>().mainTexture
			= bigPopTexture;
		Lobby_Practice_List.Instance.transform.FindChild("Bg_Big").GetComponent<UITexture>().mainTexture
			= bigPopTexture;
		Lobby_Practice_Detail.Instance.transform.FindChild("Bg_Big").GetComponent<UITexture>().mainTexture
			= bigPopTexture;
		Lobby_Tab_Dictionary.Instance.transform.FindChild("Bg_Big").GetComponent<UITexture>().mainTexture
			= bigPopTexture;
		Lobby_Speech.Instance.transform.FindChild("Bg_Big").GetComponent<UITexture>().mainTexture
			= bigPopTexture;
		Lobby_Mail.Instance.transform.FindChild("Bg_Big").GetComponent<UITexture>().mainTexture
			= bigPopTexture;
		Lobby_BearPoint.Instance.transform.FindChild("Bg_Big").GetComponent<UITexture>().mainTexture
			= bigPopTexture;
		Lobby_Tab_Dictionary.Instance.transform.FindChild("Bg_Big").GetComponent<UITexture>().mainTexture
			= bigPopTexture;
		Lobby_Dictionary_Item_Detail.Instance.transform.FindChild("Bg_Big").GetComponent<UITexture>().mainTexture
			= bigPopTexture;
		Lobby_Dictionary_Monster_Detail.Instance.transform.FindChild("Bg_Big").GetComponent<UITexture>().mainTexture
			= bigPopTexture;
	}
}
