/*
 * Shows the lobby's start and create-room buttons for the chosen play mode, and turns a click into
 * a room join. SetButton picks the visible buttons: NORMAL shows one or two difficulty buttons
 * from the user's league, AI shows only create-room, and other modes show start plus create-room
 * when the mode needs a room key. Each start-type button carries a ButtonProperty with its mode
 * (and difficulty for NORMAL), which OnClickStart reads back. OnClickStart then runs grade, server
 * time-window and character checks, or the room-key popup, before ConnectWaitRoom asks
 * Lobby_Request_Manager to join. selectedNormalMode is shared state that OnClickStart sets and
 * ConnectWaitRoom reads.
 */
using UnityEngine;
using System.Collections;
using BlackSurvival.Model;
using Valvador.Http;

public class Lobby_Ready_Duel_StartButton : MonoBehaviour {
	
	public GameObject btnStart;
	public GameObject btnCreateRoom;
	public GameObject btnStartDifiicultyLeft;
	public GameObject btnStartDifiicultyRight;
	
	public UILabel labelBtnStart;
	public UILabel labelDifficultyTitleLeft;
	public UILabel labelDifficultyTitleRight;
	public UILabel labelDifficultyDescLeft;
	public UILabel labelDifficultyDescRight;
	
	/// <summary>
	/// Set by OnClickStart (None for any non-NORMAL mode) and sent as an int by ConnectWaitRoom;
	/// OnClickCreateRoom and ValidationRoomKey reuse whatever the last click left here.
	/// </summary>
	NormalModeDifficulty selectedNormalMode;
	
	/// <summary>
	/// Only stored by SetObserverMode and only passed on by OnClickCreateRoom; every other join
	/// path passes false.
	/// </summary>
	bool isObserverMode = false;

	void Awake()
	{

	}
	
	public NormalModeDifficulty GetSelectedNormalMode
	{
		get
		{
			return selectedNormalMode;
		}
	}
	
	public void SetButton(PlayMode mode)
	{
		switch(mode)
		{
			case PlayMode.NORMAL:
				btnStart.SetActive(false);
				btnCreateRoom.SetActive(false);
				// If the league yields no difficulties, SetActiveDifficulties returns early and
				// both difficulty buttons keep whatever state they had.
				SetActiveDifficulties(LeagueExtension.GetDifficulty(LobbyResult.user.league));
				break;
			case PlayMode.AI:
				btnStartDifiicultyLeft.SetActive(false);
				btnStartDifiicultyRight.SetActive(false);
				btnStart.SetActive(false);
				btnCreateRoom.SetActive(true);
				// Each branch sets its own create-room position, because the default branch moves
				// the same button elsewhere.
				btnCreateRoom.transform.localPosition = new Vector2(211, -266);
				break;
			default:
				btnCreateRoom.transform.localPosition = new Vector2(-94.46f, -266);
				btnStart.SetActive(true);
				btnStartDifiicultyLeft.SetActive(false);
				btnStartDifiicultyRight.SetActive(false);
				
				// Room-key modes label the start button with the enter text and also show
				// create-room; other modes use the instant-start text.
				if(PlayModeExtension.IsNecessaryRoomKey(mode))
				{
					btnCreateRoom.SetActive(true);
					labelBtnStart.text = LocalizationDB.Dynamic("입장하기");
				}
				else
				{
					btnCreateRoom.SetActive(false);
					labelBtnStart.text = LocalizationDB.Dynamic("바로시작");
				}
			
				// A missing ButtonProperty is added at runtime and logged, so OnClickStart always
				// finds one to read the mode from.
				if(!btnStart.GetComponent<ButtonProperty>())
				{
					btnStart.AddComponent<ButtonProperty>();
					ArchLogger.Error("[Lobby_Ready_Duel_StartButton] SetActiveDifficulties : need to attech component = ButtonProperty");
				}	
				btnStart.GetComponent<ButtonProperty>().property = mode;
				break;
		}
	}
	
	public void SetObserverMode(bool isObserverMode)
	{
		this.isObserverMode = isObserverMode;
	}
    
	/// <summary>
	/// One difficulty shows only the right button with [0]; two fill left with [0] and right with
	/// [1]. Any other length matches neither branch and leaves the buttons unchanged.
	/// </summary>
	void SetActiveDifficulties(NormalModeDifficulty[] difficulties)
	{
		if(difficulties == null || difficulties.Length < 1)
		{
			ArchLogger.Error("[Lobby_Ready_Duel_StartButton] SetActiveDifficulties :  does not exist difficulties");
			return;
		}
		
		if(difficulties.Length == 1)
		{
			btnStartDifiicultyRight.SetActive(true);
			btnStartDifiicultyLeft.SetActive(false);
			
			if(!btnStartDifiicultyRight.GetComponent<ButtonProperty>())
			{
				btnStartDifiicultyRight.AddComponent<ButtonProperty>();
				ArchLogger.Error("[Lobby_Ready_Duel_StartButton] SetActiveDifficulties : need to attech component = ButtonProperty");
			}	
			btnStartDifiicultyRight.GetComponent<ButtonProperty>().property = PlayMode.NORMAL;
			btnStartDifiicultyRight.GetComponent<ButtonProperty>().subProperty = difficulties[0];
			
            labelDifficultyTitleRight.text =  string.Format("{0} {1}", difficulties[0].GetName(), LocalizationDB.Dynamic("시작"));
			labelDifficultyDescRight.text = difficulties[0].GetLimitedStar();
		}
      	else if(difficulties.Length == 2)
		{
			btnStartDifiicultyRight.SetActive(true);
			btnStartDifiicultyLeft.SetActive(true);
			
			if(!btnStartDifiicultyLeft.GetComponent<ButtonProperty>())
			{
				btnStartDifiicultyLeft.AddComponent<ButtonProperty>();
				ArchLogger.Error("[Lobby_Ready_Duel_StartButton] SetActiveDifficulties : need to attech component = ButtonProperty");
			}	
			if(!btnStartDifiicultyRight.GetComponent<ButtonProperty>())
			{
				btnStartDifiicultyRight.AddComponent<ButtonProperty>();
				ArchLogger.Error("[Lobby_Ready_Duel_StartButton] SetActiveDifficulties : need to attech component = ButtonProperty");
			}

			btnStartDifiicultyLeft.GetComponent<ButtonProperty>().property = PlayMode.NORMAL;
			btnStartDifiicultyLeft.GetComponent<ButtonProperty>().subProperty = difficulties[0];
			
			btnStartDifiicultyRight.GetComponent<ButtonProperty>().property = PlayMode.NORMAL;
			btnStartDifiicultyRight.GetComponent<ButtonProperty>().subProperty = difficulties[1];
			
			labelDifficultyTitleLeft.text =  LocalizationDB.StringFormat("{0} 시작", difficulties[0].GetName());
			labelDifficultyDescLeft.text = difficulties[0].GetLimitedStar();
			
			labelDifficultyTitleRight.text =  LocalizationDB.StringFormat("{0} 시작", difficulties[1].GetName());
			labelDifficultyDescRight.text = difficulties[1].GetLimitedStar();
		}
	}
	
	/// <summary>
	/// Loading is switched off inside the response handler, before any check. A request error or a
	/// time range that refuses entry shows an alert (the latter with the reason from
	/// IsEnterableTime); callback runs only when both pass.
	/// </summary>
	IEnumerator IsEnterableBetaMode(System.Action callback)
	{
		MonoBehaviourInstance<Lobby_Request_Manager>.inst.LoadingOn();
		HttpRequest reqEnterable = BattleApi.IsEnterableBetaMode();
		yield return RequestDelegate.requestCoroutine<BattleApi.BattleEnterableResult>(reqEnterable,(err, res)=>{
			MonoBehaviourInstance<Lobby_Request_Manager>.inst.LoadingOff();
			if(err != null)
			{
				PopUpControl.inst.Alert(LocalizationDB.Dynamic("언제까지 어깨춤을 추게 할꺼야.."), LocalizationDB.Dynamic("입장 가능한 시간이 아니에요.(ERROR)"), null);
				return;
			}
			
			string reason = string.Empty;
			if(!res.timeRange.IsEnterableTime(out reason))
			{
				PopUpControl.inst.Alert(LocalizationDB.Dynamic("언제까지 어깨춤을 추게 할꺼야.."), reason, null);
				return;
			}
			
			if(callback != null)
			{
				callback();
			}
		});
	}
	
	/// <summary>
	/// The dead check runs first, so a dead character never reaches the nickname check. An empty
	/// nickname shows an alert whose confirm loads the title scene.
	/// </summary>
	bool CheckEnterableStatus()
	{
		if(LobbyResult.enterChar.characterStatus == CharacterStatus.DEAD)
		{
			PopUpControl.inst.AlertNoCallback(LocalizationDB.Dynamic("사망 상태인 캐릭터는\n출전할 수 없습니다."));
			return false;
		}
		
		if(LobbyResult.user.nickname.Length < 1)
		{
			PopUpControl.inst.Alert(
				LocalizationDB.Dynamic("알림"), 
				LocalizationDB.Dynamic("닉네임이 정상적으로 생성되지 않았습니다. \n 튜토리얼 1막 1장을 다시 시작합니다."), 
				GlobalData.LoadTitleScene);
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Clears any key left from an earlier entry, so the next join does not reuse it.
	/// </summary>
	void RemoveRoomKey()
	{
		if(GlobalData.secretRoomKey != null && GlobalData.secretRoomKey.Length > 0)
		{
			GlobalData.secretRoomKey = string.Empty;
		}
	}
	
	/// <summary>
	/// The input is reduced by StringUtil.ExtractNumb first. An empty result or "0" shows an alert
	/// whose confirm reopens the input popup, so the user loops until a usable key is given.
	/// </summary>
	public void ValidationRoomKey(string roomKey)
	{		
		roomKey = StringUtil.ExtractNumb(roomKey);
		
		if(roomKey == null || roomKey.Length < 1)
		{
			PopUpControl.inst.Alert(string.Format("RoomKey : {0}", roomKey), LocalizationDB.Dynamic("최소 1글자 이상의 숫자 코드가 필요합니다."), ShowPopUpInputRoomKey);
			return;
		}
		else if(roomKey.Equals("0"))
		{
			PopUpControl.inst.Alert(string.Format("RoomKey : {0}", roomKey), LocalizationDB.Dynamic("방을 찾을 수 없습니다."), ShowPopUpInputRoomKey);
			return;
		}
		else
		{		
			// Closes the input popup only if it is open and not fading out.
			if(PopUpControl.inst.IsOpen() && !PopUpControl.inst.IsFading())
			{
				PopUpControl.inst.ClosePopUp();
			}
			GlobalData.secretRoomKey = roomKey;
			ConnectWaitRoom(false);
		}
	}
	
	public void ShowPopUpInputRoomKey()
	{
		// The confirm callback reads the popup's current input and hands it to ValidationRoomKey.
		PopUpControl.inst.InputPopup(LocalizationDB.Dynamic("입장하실 방 코드를 입력하세요"), "입장", false, ()=>{ValidationRoomKey(PopUpControl.inst.GetInputValue());}, null);
	}
	
	/// <summary>
	/// Joins with GlobalData.playMode and selectedNormalMode, both cast to int, after clearing the
	/// scenario flag and showing the loading overlay.
	/// </summary>
	void ConnectWaitRoom(bool isObserverMode)
	{
		GlobalData.IsScenarioMode = false;
		MonoBehaviourInstance<Lobby_Request_Manager>.Instance.LoadingOn();
		MonoBehaviourInstance<Lobby_Request_Manager>.Instance.JoinRoom((int)GlobalData.playMode, (int)selectedNormalMode, isObserverMode);
	}
	
	/// <summary>
	/// The button's ButtonProperty decides the path: NORMAL checks the grade limit, time-window
	/// modes go through IsEnterableBetaMode, room-key modes clear the old key and ask for a new
	/// one, and the rest join directly once CheckEnterableStatus passes.
	/// </summary>
	public void OnClickStart(GameObject _gameObj)
	{
		if(!_gameObj.GetComponent<ButtonProperty>())
		{
			ArchLogger.Error("[OnClickStart] not attached component : ButtonProperty ");
			return;
		}
		
		PlayMode mode = (PlayMode)_gameObj.GetComponent<ButtonProperty>().property;
		NormalModeDifficulty difficulty = NormalModeDifficulty.None;
		
		if(mode == PlayMode.NORMAL)
		{
			difficulty = (NormalModeDifficulty)_gameObj.GetComponent<ButtonProperty>().subProperty;
			selectedNormalMode = difficulty;
			
			// A non-empty message means the character's grade is limited for this difficulty;
			// confirming the alert joins after only CheckEnterableStatus, returning before the
			// checks below.
			string sublate = difficulty.IsSublatedToEnter((int)LobbyResult.enterChar.characterGrade);
			if(!string.IsNullOrEmpty(sublate))
			{
				PopUpControl.inst.Alert(LocalizationDB.Dynamic("출전 등급제한 안내"), sublate, ()=>{ if(CheckEnterableStatus()) ConnectWaitRoom(false); });
				return;
			}
		}
		else
		{
			selectedNormalMode = NormalModeDifficulty.None;	
		}
		
		if(mode.IsNecessaryEnterableStatus())
		{
			// The join runs inside the coroutine's callback, so it happens only after the server
			// confirms the time window.
			StartCoroutine(IsEnterableBetaMode(()=>
				{
					if(CheckEnterableStatus())
					{
						ConnectWaitRoom(false);
					}
				}));
		}
		else
		{
			if(CheckEnterableStatus())
			{
				if(mode.IsNecessaryRoomKey())
				{
					RemoveRoomKey();
					ShowPopUpInputRoomKey();
				}
				else
				{
					ConnectWaitRoom(false);	
				}
			}
		}
	}
	
	public void OnClickCreateRoom()
	{	
		// Only room-key modes create a room; the old key is cleared so the join carries none,
		// together with the stored observer flag.
		if(PlayModeExtension.IsNecessaryRoomKey(GlobalData.playMode))
		{
			if(CheckEnterableStatus())
			{
				RemoveRoomKey();
				ConnectWaitRoom(isObserverMode);
			}
		}	
		else
		{
			ArchLogger.Error("[OnClickCreateRoom] not hidden mode {0}", GlobalData.playMode);
		}
	}
}
