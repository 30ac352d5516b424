/*
 * Bridges the game UI and the in-game socket client. Match, quest and rejoin flows get a battle
 * token, connect the IngameClient component and join a room. They then start a ping coroutine and
 * a notification coroutine, which routes each server message by method name to a same-named
 * handler here through Unity's SendMessage. Player actions are sent as requests: on success the
 * callback folds the returned ActionResult into the shared Ingame state through
 * ProcessActionResult, and on failure DebugIngameRequestFailed turns the error code into popups or
 * action-log lines. Shared state sits in GlobalData flags and in fields here: the restricted-field
 * countdown, the search-result queue, the move flag and the reward guard.
 */
using UnityEngine;
using System.Collections;
using BlackSurvival.Model;
using System.Collections.Generic;
using System;
using Newtonsoft.Json;
using Crosstales.BadWord;
using Valvador.Http;

/// <summary>
/// Must sit on the same GameObject as an IngameClient. Instance holds whichever component ran Awake
/// most recently, and TimeProcess stops once that is no longer itself.
/// </summary>
public class Ingame_Socket : MonoBehaviour{
    /// <summary>
    /// Seconds between keep-alive "ping" frames sent by SendPing. The wait is taken on every round,
    /// whether or not the client was connected when the round started.
    /// </summary>
    public const float PING_INTERVAL = 30f;
    /// <summary>
    /// Token from the last match-making or scenario start. Both flows reset it to null before their
    /// request, so a failed request leaves no token from an earlier attempt.
    /// </summary>
    private BlackSurvival.Model.BattleToken battleToken;
    /// <summary>
    /// Set true by a successful StartJoinRoom. Cleared by ExitGame, the dead and shutdown handlers,
    /// and a rejoin that comes from the title screen. Read through IsStartedFromLobby.
    /// </summary>
    private bool fStartGame;
    /// <summary>
    /// Real-time stamp of the last whole second counted by TimeProcess. Only whole seconds are
    /// consumed, and the fractional remainder is carried by moving this stamp back.
    /// </summary>
    private float m_TimeProcessTick;
    /// <summary>
    /// Builds action-log lines for sound notices and item use. It is public, so other components
    /// can write through the same logger.
    /// </summary>
    public IngameActionLogger ingameActionLogger = new IngameActionLogger();
    /// <summary>
    /// Builds log lines for passive skills, detections and field skills. Every Make call here is
    /// followed by FlushAll before the handler returns.
    /// </summary>
    private PassiveAndFieldSkillActionLogger skillActionLogger = new PassiveAndFieldSkillActionLogger();
    /// <summary>
    /// Guard so that BattleResult asks for the battle reward once. It is set before the request,
    /// and reset only when the request returns no result, so a later GetGameResult can try again.
    /// </summary>
    private bool BanExitResult;
    /// <summary>
    /// Last-word chats still allowed after death, meaning ModeStatus is PLAYEND. SendChatMessage
    /// decrements it and refuses the message once it reaches 0. Starting from 3, three messages
    /// pass before the first refusal.
    /// </summary>
    int nLastWordCount = 3;
	private static Ingame_Socket instance;
    /// <summary>
    /// The socket client on the same GameObject. CloseSocket destroys it and sets this to null.
    /// Most methods here call it without a null check, so they expect it to still be present.
    /// </summary>
    private IngameClient ingameClientComp;
    /// <summary>
    /// Pending search results for the search UI. The queue is created in Start, so enqueueing or
    /// reading before this object's first frame has no queue to work on. After each
    /// EnqueueSearchResult call it holds exactly one entry.
    /// </summary>
    private Queue<SearchResult> SearchResultList;
    /// <summary>
    /// CheckHackStatus component on the hacking-camera object made by ShowPassCodeEnter, and null
    /// outside that flow. The death handlers mark it dead, and DestroyHackScene destroys its
    /// object.
    /// </summary>
    private CheckHackStatus checkHackStatus;
    /// <summary>
    /// Seconds left on the restricted-field countdown shown in the UI. TimeProcess counts it down
    /// to a floor of 0, and server values overwrite it through SetLeftTime or a rejoin. It starts
    /// at 180.
    /// </summary>
    private int m_fieldRestrictRemainSec = 180;
    
    public static Ingame_Socket Instance
    {
        get {return instance;}
    }

    /// <summary>
    /// True only when the client component exists and reports a reconnect. Unity's bool conversion
    /// treats a destroyed or removed component as false, so after CloseSocket this returns false
    /// instead of throwing.
    /// </summary>
    public bool isReconnecting()
    {
        return ingameClientComp && ingameClientComp.IsReconnecting;
    }

    /// <summary>
    /// Awake runs before any Start, so Instance and the client reference are ready for other
    /// objects' Start methods. GetComponent returns null if no IngameClient shares the GameObject.
    /// </summary>
    private void Awake()
	{
		instance = this;
        ingameClientComp = GetComponent<IngameClient>();
	}

	private void Start()
	{
        // Keeps this GameObject across scene loads, so the connection survives lobby-to-ingame
        // switches. DestroySocket is how it is removed.
        DontDestroyOnLoad(this);
        
        SearchResultList = new Queue<SearchResult>();
		// StartCoroutine runs TimeProcess only up to its first yield. The tick stamp below is
		// therefore set before the first delta is ever computed.
		StartCoroutine(TimeProcess());

        m_TimeProcessTick = Time.realtimeSinceStartup;
    }

    private void SetStartAtLobby(bool flag)
    {
        fStartGame = flag;
    }

    public bool IsStartedFromLobby()
    {
        return fStartGame;
    }

    /// <summary>
    /// Per-frame loop that turns elapsed real time into whole-second decrements of the countdown
    /// and pushes each new value to the state UI. It ends when ModeStatus reaches PLAYEND or when
    /// another instance has taken over Instance. Real time is used, so Time.timeScale does not slow
    /// it.
    /// </summary>
    private IEnumerator TimeProcess()
    {
        while (GlobalData.ModeStatus != GameMode.PLAYEND && instance == this)
        {
            yield return null;

            // In the lobby nothing is counted and the stamp is not moved. The first tick after
            // leaving the lobby therefore subtracts all the seconds spent there at once, clamped
            // at 0.
            if (GlobalData.ModeStatus != GameMode.LOBBY)
            {
                float fDelta = Time.realtimeSinceStartup - m_TimeProcessTick;
                if (fDelta >= 1)
                {
                    // Example: fDelta 2.3 gives boundedDelta 2. The stamp is set 0.3 s back from
                    // now so that fraction counts toward the next second, and a countdown of 180
                    // becomes 178.
                    int boundedDelta = Mathf.FloorToInt(fDelta);
                    m_TimeProcessTick = Time.realtimeSinceStartup - (fDelta - boundedDelta);
                    m_fieldRestrictRemainSec -= boundedDelta;
                    if (m_fieldRestrictRemainSec < 0) m_fieldRestrictRemainSec = 0;

                    // Before Ingame exists, as in the waiting room, only the counter moves and
                    // nothing is shown.
                    if (Ingame.inst != null)
                        Ingame.inst.state.ShowTime(m_fieldRestrictRemainSec);
                }
            }
        }
    }

    /// <summary>
    /// Negative values from the server are ignored and the running countdown is kept. Zero and
    /// above replace it.
    /// </summary>
    public void SetLeftTime(int _LeftTime)
    {
        if (_LeftTime >= 0)
            m_fieldRestrictRemainSec = _LeftTime;
    }

    /// <summary>
    /// Public entry point. The work runs as a coroutine, so this returns at once and the outcome
    /// shows up later through UI calls.
    /// </summary>
    public void StartMatchMake(int mode, int difficulty, bool isObserver)
    {
        StartCoroutine(_StartMatchMake(mode, difficulty, isObserver));
    }

    /// <summary>
    /// Requests a battle token for the selected supply products and mode, then hands it to
    /// StartJoinRoom. On a null result only the loading indicator is turned off, and battleToken
    /// stays null.
    /// </summary>
    private IEnumerator _StartMatchMake(int mode, int difficulty, bool isObserver)
    {
        battleToken = null;
        yield return new WaitForSeconds(0.2f);

        var wasSelectedObserver = Lobby_Ready_Duel.Instance.GetSelectedSupplyProductID().Contains(ProductConfig.OBSE001.ToString());
        ArchLogger.DebugHighlight("[Ingame_Socket._StartMatchMake] isObserver = {0}", wasSelectedObserver.ToString());

        // The request is an enumerator run as a nested coroutine. The using block disposes it
        // after processing, including on the early yield break.
        using (var req = MatchMakingApi.matchMaking(Lobby_Ready_Duel.Instance.GetSelectedSupplyProductID(), mode))
        {
            yield return StartCoroutine(req);
            var result = ApiRequestHandler.Process<MatchMakingApi.MatchMakingResult>(req);
            if (result == null)
            {
                ArchLogger.Debug("[StartMatchMake] failed");
                Lobby_Request_Manager.Instance.LoadingOff();
                yield break;
            }

            battleToken = result.battleToken;

            // Modes that need a room key store it in GlobalData and show it in the waiting room,
            // together with the chat-restriction flag from the response.
            if (((PlayMode)mode).IsNecessaryRoomKey())
            {
                GlobalData.secretRoomKey = battleToken.roomKey;
                Lobby_WaitRoom.Instance.SetRoomCode(GlobalData.secretRoomKey);
                Lobby_WaitRoom.Instance.SetChatRestricted(result.isChatRestricted);
            }

            // The join continues in StartJoinRoom's connect and join callbacks after this
            // coroutine has finished.
            StartJoinRoom(battleToken, mode, Lobby_Ready_Duel.Instance.GetSelectedSupplyProductID(), difficulty, isObserver);
        }      
    }

    public void StartQuest(int _TaskNum)
    {
        StartCoroutine(_StartQuest(_TaskNum));
    }

    /// <summary>
    /// Scenario counterpart of _StartMatchMake. The mode comes from GlobalData.playMode, no product
    /// ids are sent, difficulty is 0, observer is false, and the chat-restriction flag is not set.
    /// </summary>
    private IEnumerator _StartQuest(int _ScenarioTask)
    {
        battleToken = null;
        yield return new WaitForSeconds(0.2f);

        using (var req = ScenarioApi.ScenarioStart(_ScenarioTask))
        {
            yield return StartCoroutine(req);
            var result = ApiRequestHandler.Process<ScenarioApi.ScenarioStartResult>(req);
            if (result != null)
            {
                battleToken = result.battleToken;

                if (GlobalData.playMode.IsNecessaryRoomKey())
                {
                    GlobalData.secretRoomKey = battleToken.roomKey;
                    Lobby_WaitRoom.Instance.SetRoomCode(GlobalData.secretRoomKey);
                }

                StartJoinRoom(battleToken, (int)GlobalData.playMode, null, 0, false);
                ArchLogger.Debug(" [SCENARIO BATTLE TOKEN] :: SUCCESS [Task] :: " + _ScenarioTask);
            }
            else
            {
                ArchLogger.Debug(" [SCENARIO  BATTLE TOKEN] :: FAILED");
                yield break;
            }
        }   
    }

    void RetryJoinRoomWithIpv6(BlackSurvival.Model.BattleToken battleToken, int mode, int leagueBorader, List<string> productIds)
    {
    }

    /// <summary>
    /// Connects to the token's server, then sends JoinRoom from inside the connect callback. Both
    /// steps finish asynchronously, so this returns before the join is done. A null token does
    /// nothing.
    /// </summary>
    public void StartJoinRoom(BlackSurvival.Model.BattleToken battleToken, int mode, List<string> productIds, int difficulty, bool isObserver)
    {
        if (battleToken == null) return;
        // Mode 0 also records a new-user battle-join event before connecting.
        if (mode == 0)
            Singleton<EventLogger>.inst.NewUserEvent(EventLogger.NewUserEventType.BattleJoin);

        var playMode = (PlayMode)mode;
        ingameClientComp.Connect(battleToken.serverUri, delegate
        {
            ArchLogger.Debug("Connected");
            ingameClientComp.JoinRoom(LobbyResult.user.userNum, battleToken.token, battleToken.dbShardNum, mode, productIds, difficulty, isObserver, delegate (IngameRequest req, JoinRoomResult result) {
                // On a failed join, the loading indicator is turned off only when the waiting room
                // exists. Cached scenario data is cleared, the error is reported, and the
                // connection is closed.
                if (result == null)
                {
                    if (Lobby_WaitRoom.Instance != null)
                        Lobby_Request_Manager.Instance.LoadingOff();

                    LobbyResult.scenarioData.Clear();
                    DebugIngameRequestFailed(req, "StartJoinRoom");
                    ingameClientComp.Close();
                    return;
                }
                // A newly joined room clears the reward guard, so BattleResult can run again for
                // this game.
                BanExitResult = false;

                ArchLogger.Debug("[StartJoinRoom]"+ result);

                // Decides whether to open the waiting room. For queue-match modes it opens only
                // when the character list is missing. For other modes it opens when the list is
                // present. Example: a queue match returning 5 characters only logs the count and
                // stays on the current screen.
                var isAlert = false;
                if (playMode.IsQueueMatch())
                {
                    if (result.characters != null)
                    {
                        ArchLogger.Debug("[StartJoinRoom] 랭킹대전 입장시 CharaterList is exist" + result.characters.Count);
                    }
                    else
                    {
                        isAlert = true;
                        ArchLogger.Debug("[StartJoinRoom] 랭킹대전 입장시 CharaterList = NULL");
                    }
                }
                else if (result.characters != null) 
                    isAlert = true;

                if (isAlert == true)
                {
                    ArchLogger.Debug("[StartJoinRoom] 대기방 입장 ! MODE = " + (PlayMode)mode);

                    // Opening order: show the room, set observer mode and observer info, reset the
                    // room status, fill the user list, then hide the loading indicator.
                    Lobby_Ready_Duel.Instance.ShowWaitRoom();
                    Lobby_WaitRoom.Instance.SetObserver(result.isObserver);
                    if (result.isObserver && result.observer != null)
                        Lobby_WaitRoom.Instance.ShowObserver(result.observer);
                    Lobby_WaitRoom.Instance.InitWaitRoomStatus();
                    Lobby_WaitRoom.Instance.InitUserList(result.characters);
                    Lobby_Request_Manager.Instance.LoadingOff();
                }

                // Runs for every successful join, whether or not the waiting room opened. Each
                // successful join starts a further ping loop and notification loop.
                SetStartAtLobby(true);
                StartCoroutine(SendPing());
                StartCoroutine(Notification());
            });
        });
    }

    /// <summary>
    /// Asks the server to start the room identified by roomKey. The loading indicator is turned off
    /// on both outcomes. On failure the start button is set back to false before the error is
    /// reported.
    /// </summary>
    public void StartHiddenRoom(string roomKey)
    {
        ingameClientComp.StartHiddenRoom(roomKey, delegate (IngameRequest req, object result) {
            if (result == null)
            {
                if (Lobby_Request_Manager.Instance != null)
                    Lobby_Request_Manager.Instance.LoadingOff();

                Lobby_WaitRoom.Instance.ChangeStartBtn_Status(false);
                DebugIngameRequestFailed(req, "StartHiddenRoom");
                return;
            }
            if (Lobby_Request_Manager.Instance != null)
                Lobby_Request_Manager.Instance.LoadingOff();
            ArchLogger.Debug("[StartHiddenRoom] Success");
        });
    }

    /// <summary>
    /// 게임내 기존방으로 재접속한다
    /// isfromTitle : TRUE = 타이틀씬이서 넘어옴... 어쩔수 없이 넘겻다. 너무 빨리 네트워크 연결 시도...플레이엔드 상태가 넘어왓기 때문..
    /// </summary>
	public void StartRejoinRoom(BattleToken battleToken, bool reloading, bool isfromTitle, bool isChatRestricted)
	{
        // Reconnects to a game in progress. It connects, sends ReJoinRoom, rebuilds or refreshes
        // the Ingame state from the returned MyInfoData, and then either loads a scene (when
        // coming from the title) or sends Ready. A null token does nothing.
        if (battleToken == null)
            return;
		
        ingameClientComp.Connect(battleToken.serverUri, delegate
		{
			ingameClientComp.ReJoinRoom(LobbyResult.user.userNum, battleToken.token, battleToken.dbShardNum, reloading, delegate(IngameRequest req, MyInfoData result) {
                // A failed rejoin closes the connection before the error handler runs, so any
                // popup appears with the client already closed.
                if (result == null) {
                    ingameClientComp.Close();
                    DebugIngameRequestFailed(req, "RejoinRoom");
                    return;
                }

                // The mode reported by the server replaces the local playMode.
                GlobalData.playMode = (PlayMode) result.mode;
                if (GlobalData.playMode == PlayMode.SCENARIO)
                {
                    //시나리오 인트로 영상 때문에 Add
                    LobbyResult.scenarioData.AddScenario(20001);
                }

                // The caller's chat-restriction flag is applied to the result before the result
                // seeds or updates Ingame.
                result.SetChatRestricted(isChatRestricted);

                #region 정상 inst가 있는 경우

                // Without an Ingame instance, the state is built from scratch. With one, the
                // player is first moved when the server puts them in another field, and then the
                // state is updated.
                if (Ingame.inst == null)
                {
                    Ingame.Init(result);
                }
                else
                {
                    if (Ingame.inst.player.currentFieldType != result.fieldType)
                        StartMoveMap(result.fieldType);

                    Ingame.inst.Update(result);
                }

                // The rejoin countdown is written directly and bypasses SetLeftTime's negative
                // check.
                m_fieldRestrictRemainSec = (int)result.fieldRestrictRemainSec;

                #endregion

                // Coming from the title screen, the observer or ingame scene is loaded and only
                // the ping loop starts here. Ready is not sent and IsReconnecting is not reset in
                // this branch.
                if (isfromTitle)
                {
                    SetStartAtLobby(false);
                    GlobalData.IsScenarioMode = false;

                    if (result.isObserverMode)
                    {
                        GlobalData.LoadScene(SceneName.Observer);
                    }
                    else
                    {
                        GlobalData.LoadScene(SceneName.Ingame);
                    }

                    StartCoroutine(SendPing());
                }
                else
                {
                    ArchLogger.Debug("Rejoin");
                    // Ready reports whether the match already started. If it did, the game goes
                    // back to Idle and the UI restarts, and the intro effect is cleared when it is
                    // on its last label. If it did not, the intro effect waits for other players.
                    Ready(delegate (bool wasStated) {	
                        ArchLogger.Debug("Was Started");
                        ingameClientComp.IsReconnecting = false;
                        if (wasStated)
                        {
                            Ingame.inst.game.gameStatus = GameContext.IngameStatus.Idle;
                            Ingame.inst.state.RestartUI();
                            if (MonoBehaviourInstance<IntroEffect>.inst != null && MonoBehaviourInstance<IntroEffect>.inst.IsPalyingLastLabel())
                            {
                                MonoBehaviourInstance<IntroEffect>.inst.Clear(true);
                            }
                        }
                        else if (MonoBehaviourInstance<IntroEffect>.inst != null)
                        {
                            MonoBehaviourInstance<IntroEffect>.inst.WaitOtherPlayers();
                        }
                        else
                        {
                            ArchLogger.DebugHighlight("[rejoi] was not started : introEffect is null");
                        }
                    });
                }

                // The notification loop starts in both branches. It checks the connection state
                // only once, when it starts.
                StartCoroutine(Notification());
			});
		});
	}

    /// <summary>
    /// Hides the search display, then asks the server to leave the game. Only on success is the
    /// exit screen shown with the given reason, the lobby flag cleared and ModeStatus set to
    /// PLAYEND, which also ends TimeProcess.
    /// </summary>
    public void ExitGame(DeadReasonResult deadReasonResult) 
    {
        if (Ingame_Panel<Ingame_Basic>.inst != null)
        {
            Ingame_Panel<Ingame_Basic>.inst.SetActiveSearch(false, string.Empty);
        }

        ingameClientComp.GameExit(delegate (IngameRequest req, object result) {
            if (result == null) {
                DebugIngameRequestFailed(req, "ExitGame");
                return;
            }

            Ingame.inst.state.Exit(deadReasonResult);
			SetStartAtLobby(false);
            GlobalData.ModeStatus = GameMode.PLAYEND;

        });
    }
    
    //////////////////////////////      Notification     ////////////////////////////////
    /// <summary>
    /// Allows to the singleplay start
    /// </summary>
    public void JoinAi(Action<bool> callback)
    {
        // Asks the server to add AI players. Both outcomes are logged to analytics, with the
        // response code on failure, or "InviteAI Invalid" when no response exists. The outcome is
        // then reported to callback, which may be null.
        ingameClientComp.JoinAI(delegate (IngameRequest req, object result) {
            if (result == null)
            {
                Singleton<EventLogger>.inst.LogInviteAI(false, (req == null || req.Response == null) ? "InviteAI Invalid" : req.Response.code.ToString());
                DebugIngameRequestFailed(req, "JoinAi");
                ArchLogger.Error("[Ingame_Socket.JoinAI] result is null");
                if (callback != null)
                    callback(false);
                return;
            }

            Singleton<EventLogger>.inst.LogInviteAI(true, string.Empty);
            if (callback != null)
                callback(true);
        });
    }

    /// <summary>
    /// Sends a kick request for the given nickname only while the client is connected. The callback
    /// does nothing with the result.
    /// </summary>
    public void UserBan(string nick)
    {
        if (ingameClientComp.State != IngameClientStates.Connected)
            return;

        ingameClientComp.UserBan(delegate (IngameRequest req, object result) {
            if (result == null)
            {
                return;
            }
        }, nick);
    }

    /// <summary>
    /// Leaves the room and moves to the right scene. When the client is not connected, no request
    /// is sent. A closed client also schedules this object's destruction, and the lobby loads
    /// unless it is already loaded. Any other state just loads the lobby.
    /// </summary>
    public void LeftRoom(bool isWaitRoom)
    {
        if (ingameClientComp.State != IngameClientStates.Connected) {
            if (ingameClientComp.State == IngameClientStates.Closed)
            {
                DestroySocket();

                if (!(GlobalData.IsLoadedScene(SceneName.Lobby)))
                    GlobalData.LoadLobbyScene();
            }
            else
            {
                GlobalData.LoadLobbyScene();
            }
            
            return;
        }

        ingameClientComp.LeftRoom(delegate (IngameRequest req, object result) {
            if (result == null) {
                if (MonoBehaviourInstance<IngameUIManager>.inst != null)
                {
                    MonoBehaviourInstance<IngameUIManager>.inst.CloseLoading();
                }
                // On failure the loading overlay closes, and an alert sends the user to the title
                // scene when dismissed.
                PopUpControl.inst.Alert(LocalizationDB.Dynamic("나가기 실패"), LocalizationDB.Dynamic("방을 나가던중 에러가 발생했습니다"), GlobalData.LoadTitleScene);
                DebugIngameRequestFailed(req, "SendLeftRoom");
                return;
            }
            // DestroySocket schedules this GameObject for destruction after its 1 s default, while
            // CloseSocket removes the client component at once. The rest of this callback still
            // runs before the object goes.
            DestroySocket();
            CloseSocket();
            // In the lobby, leaving a waiting room also clears scenario data, the last panel, the
            // observer choice and lobby chat. Outside the lobby, the title scene is loaded when
            // the result panel reports a server shutdown, and the lobby otherwise.
            if (GlobalData.IsLoadedScene(SceneName.Lobby))
            {
                if (isWaitRoom)
                {
                    LobbyResult.scenarioData.Clear();
                    MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel();
                    Lobby_Ready_Duel.Instance.SetSelectedObserver(false);
                    Lobby_Chatting.Instance.Clear();
                }
                
                Lobby_Request_Manager.Instance.LoadingOff();
            }
            else if (Ingame_Panel<Ingame_Result>.inst != null &&
                Ingame_Panel<Ingame_Result>.inst.GetServerClose())
            {
                GlobalData.LoadScene(SceneName.Title);
            }
            else
                GlobalData.LoadScene(SceneName.Lobby);

        }, isWaitRoom);
    }

    /// <summary>
    /// Two-step scenario exit. GameExit runs first, and LeftScenarioRoom follows only when it
    /// succeeds. A failure at either step reports the error and stops the chain.
    /// </summary>
    public void ExitScenarioGame()
    {
        ingameClientComp.GameExit(delegate (IngameRequest req, object result) {
            if (result == null) {
                DebugIngameRequestFailed(req, "ExitScenarioGame");
                return;
            }
            LeftScenarioRoom();
        });
    }

    /// <summary>
    /// Leaves with the waiting-room flag false. On success it removes the client component and
    /// plays the lose effect. Unlike LeftRoom, it neither destroys this GameObject nor loads a
    /// scene.
    /// </summary>
    public void LeftScenarioRoom()
    {
        ingameClientComp.LeftRoom(delegate (IngameRequest req, object result) {
            if (result == null) {
                DebugIngameRequestFailed(req, "LeftScenarioRoom");
                return;
            }
            CloseSocket();
            Ingame_Panel<GameOverEffect>.inst.GameLose();
        }, false);
    }

    /// <summary>
    /// Handler for the userBaned notification. It leaves as from a waiting room, then shows the
    /// kicked alert. The alert is raised before LeftRoom's asynchronous callback runs.
    /// </summary>
    public void UserBaned()
    {
        LeftRoom(true);
        PopUpControl.inst.Alert(LocalizationDB.Dynamic("알림"), LocalizationDB.Dynamic("방장이 강퇴했거나 방장이 방에서 나갔습니다."));
    }
    
    /// <summary>
    /// Each notification's JSON is an envelope whose param field holds the payload of type T.
    /// Malformed JSON is logged and returns null, as does a missing envelope, so handlers receive
    /// null instead of an exception.
    /// </summary>
    T GetNotificationParam<T>(WebSocketMessage webSocketMsg) where T : class
    {
        WebSocketParam<T> msg = null;
        try
        {
            msg = JsonConvert.DeserializeObject<WebSocketParam<T>>(webSocketMsg.json);
        }
        catch (Exception e)
        {
            ArchLogger.Exception(e);
            return null;
        }
        return msg != null ? msg.param : null;
    }

    /// <summary>
    /// Maps a notification method name to its payload type. Several names share a type, such as the
    /// three sound notices and the three specialty notices. readyGame and userBaned carry no
    /// payload. Any unlisted name logs an error and yields null.
    /// </summary>
    object DeserializeParam(WebSocketMessage webSocketMsg)
    {
        var msg = webSocketMsg.method;
        switch (msg)
        {
        case "userJoin": return GetNotificationParam<ChangeCharacter>(webSocketMsg);
        case "userLeft": return GetNotificationParam<ChangeCharacter>(webSocketMsg);
        case "startGame": return GetNotificationParam<MyInfoData>(webSocketMsg);
        case "readyGame": return null;
        case "characters": return GetNotificationParam<JoinRankUsers>(webSocketMsg);
        case "specialtyActivated": return GetNotificationParam<SkillStatusNoti>(webSocketMsg);
        case "specialtyUpdated": return GetNotificationParam<SkillStatusNoti>(webSocketMsg);
        case "specialtyDeactivated": return GetNotificationParam<SkillStatusNoti>(webSocketMsg);
        case "userChat": return GetNotificationParam<ChatModel>(webSocketMsg);
        case "fight": return GetNotificationParam<DamagedByUserAttack>(webSocketMsg);
        case "noisySound": return GetNotificationParam<NoticeSound>(webSocketMsg);
        case "screamSound": return GetNotificationParam<NoticeSound>(webSocketMsg);
        case "gunSound": return GetNotificationParam<NoticeSound>(webSocketMsg);
        case "dead": return GetNotificationParam<DeathInfoClass>(webSocketMsg);
        case "characterAbilityUpdated": return GetNotificationParam<CharacterAbilityUpdated>(webSocketMsg);
        case "restrictField": return GetNotificationParam<RestrictFieldInfo>(webSocketMsg);
        case "monsterLocation": return GetNotificationParam<ScenarioMonsterLocation>(webSocketMsg);
        case "win": return GetNotificationParam<GameEndNotice>(webSocketMsg);
        case "systemShutdown": return GetNotificationParam<SystemShutDownInfo>(webSocketMsg);
        case "enemyDetection": return GetNotificationParam<EnemyInformationNoti>(webSocketMsg);
        case "veteranUpdated": return GetNotificationParam<VeteranNoti>(webSocketMsg);
        case "enemyMoved": return GetNotificationParam<EnemyMovedNoti>(webSocketMsg);
        case "statusEffectActivated": return GetNotificationParam<StatusEffectStatus>(webSocketMsg);
        case "statusEffectUpdated": return GetNotificationParam<StatusEffectStatus>(webSocketMsg);
        case "statusEffectDeactivated": return GetNotificationParam<DeactivateStatusEffect>(webSocketMsg);
        case "fieldControlActivated": return GetNotificationParam<FieldStatusNoti>(webSocketMsg);
        case "fieldControlDeactivated": return GetNotificationParam<FieldStatusNoti>(webSocketMsg);
        case "specialtyLogActivated": return GetNotificationParam<SpecialtyEffects>(webSocketMsg);
        case "statUpdated": return GetNotificationParam<BuffStatNoti>(webSocketMsg);
        case "forceChangeStance": return GetNotificationParam<ChangeStanceNoti>(webSocketMsg);
        case "trapBomb": return GetNotificationParam<TrapBombNoti>(webSocketMsg);
        case "observerFight": return GetNotificationParam<GMFightResult>(webSocketMsg);
        case "observerTrap": return GetNotificationParam<GMFightResult>(webSocketMsg);
        case "userBaned": return null; 
        case "disappearedSupplyItem": return GetNotificationParam<DisappearedSupplyItemResult>(webSocketMsg);
        }

        ArchLogger.Error("Unknown Notification method = {0}", webSocketMsg.method);

        return null;
    }

    /// <summary>
    /// Dispatches one message at once, without the queue check that Notification applies. The first
    /// letter is upper-cased to form the handler name, so "restrictField" calls RestrictField. A
    /// one-letter name is used as it is.
    /// </summary>
    public void EndSocketMessage(WebSocketMessage webSocketMsg)
    {
        var method = webSocketMsg.method;
        if (method.Length > 1)
            method = char.ToUpper(method[0]) + method.Substring(1);
        // SendMessage calls every method of that name on this GameObject's components.
        // DontRequireReceiver lets a message with no handler pass without an error.
        SendMessage(method, DeserializeParam(webSocketMsg), SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Keep-alive loop. It sends "ping" only while connected, waits PING_INTERVAL, then starts a
    /// fresh copy of itself. The chain continues through disconnects and ends only when Unity stops
    /// this object's coroutines.
    /// </summary>
    IEnumerator SendPing()
    {
        if (ingameClientComp != null && ingameClientComp.State == IngameClientStates.Connected)
        {
            ingameClientComp.Send("ping");
        }

        yield return new WaitForSeconds(PING_INTERVAL);
        StartCoroutine(SendPing());
    }

    /// <summary>
    /// Drains the client's notification queue every frame while the client exists and is not
    /// closed. It runs only if the client is already connected when it starts. Otherwise it logs
    /// the state once and ends.
    /// </summary>
    IEnumerator Notification()
    {
        if (ingameClientComp.State == IngameClientStates.Connected)
        {
            while (ingameClientComp != null && !ingameClientComp.State.IsClosed())
            {
                WebSocketMessage webSocketMsg;
                // The inner loop empties every pending message within one frame before yielding.
                while (ingameClientComp != null && ingameClientComp.TryGetNextNotification(out webSocketMsg))
                {
                    var method = webSocketMsg.method;
                    // Same capitalisation rule as EndSocketMessage, but without its length check.
                    method = char.ToUpper(method[0]) + method.Substring(1);
                    GlobalData.DelNotiMessage();
                    try
                    {
                        // Methods whose execute type is "Que" are wrapped with this GameObject and
                        // their payload, and handed to NotificationsQueueMananger to run later.
                        // Other methods are dispatched through SendMessage right away.
                        if (ingameClientComp.GetExecuteType(method).Equals("Que"))
                        {
                            var model = new NotificationsQueueMananger.Model(this.gameObject, method, DeserializeParam(webSocketMsg));
                            SingletonMonoBehaviour<NotificationsQueueMananger>.Instance.EnqueueNoti(model);
                        }
                        else
                        {
                            SendMessage(method, DeserializeParam(webSocketMsg), SendMessageOptions.DontRequireReceiver);
                        }
                    }
                    catch (Exception e)
                    {
                        ArchLogger.Debug(e.ToString());
                    }
                }

                yield return null;
            }
        }
        else
        {
            ArchLogger.Log("[Notification] Invalid statement :" + ingameClientComp.State.ToString());
        }
    }


    //////////////////////////////      Notification     ////////////////////////////////

    void StartGame(BlackSurvival.Model.MyInfoData _Data)//start by server
	{
        // Handler for startGame. Ingame is always initialised from the payload. With a waiting
        // room present, the chat restriction is carried over and the room or matching screen moves
        // to its start state. Without one, the Ingame scene loads unless it is already loaded.
        if (_Data == null)
        {
            ArchLogger.Error("[StartGame] _Data is null");
            return;
        }

        Singleton<EventLogger>.inst.LogBattleStart(GlobalData.playMode);
        Singleton<EventLogger>.inst.LogScreen("VERSUS_ING");
        if (Lobby_WaitRoom.Instance != null) {
            Lobby_WaitRoom.Instance.SetHiddenTitle(false);
            // The chat restriction is copied onto the data before Ingame.Init, so the new state
            // starts with it.
            _Data.SetChatRestricted(Lobby_WaitRoom.Instance.GetChatRestricted());
        }
        Ingame.Init(_Data);
        Singleton<EventLogger>.inst.NewUserEvent(EventLogger.NewUserEventType.BattleStart);
        if (Lobby_WaitRoom.Instance != null)
        {
            // A pending match search takes precedence. Otherwise the waiting room enters
            // COUNT_DOWN, and room-key modes also get the start button enabled.
            if (Lobby_WaitingMatch.Instance.IsWaiting())
            {
                Lobby_WaitingMatch.Instance.OnSuccessMatching();
            }
            else
            {
                Lobby_WaitRoom.Instance.Wait_Room_Status = WaitRoomStatus.COUNT_DOWN;
                if (GlobalData.playMode.IsNecessaryRoomKey())
                {
                    Lobby_WaitRoom.Instance.ChangeStartBtn_Status(true);
                }
            }
        }
        else if (!GlobalData.IsLoadedScene(SceneName.Ingame))
        {
            GlobalData.IsScenarioMode = false;
            GlobalData.LoadScene(SceneName.Ingame);
        }
    }

    /// <summary>
    /// Handler for readyGame. DeserializeParam gives it no payload, and it requires Ingame to
    /// exist.
    /// </summary>
    void ReadyGame()
    {
        Ingame.inst.state.ReadyGame();
    }

    /// <summary>
    /// Refreshes the waiting-room user list from a characters notice. It acts only for queue-match
    /// modes while the waiting room exists, and a null list is logged and ignored.
    /// </summary>
    void Characters(BlackSurvival.Model.JoinRankUsers result)
    {
        ArchLogger.Debug("[Characters] Noti");
        if (result.joinCharacters == null)
        {
            ArchLogger.Debug("[Characters] characters is NULL");
            return;
        }
            
        if (Lobby_WaitRoom.Instance != null && GlobalData.playMode.IsQueueMatch())
            Lobby_WaitRoom.Instance.InitUserList(result.joinCharacters);
    }

    /// <summary>
    /// Handles an activated skill. Item specialties add an item skill context, and UNABLE_GRADE is
    /// ignored. Character specialties are found through FindSkillContext, whose callback updates
    /// enemy info, logs and flushes the activation, shows the name for Activated-type skills, and
    /// applies Update and then Activate.
    /// </summary>
    void SpecialtyActivated(BlackSurvival.Model.SkillStatusNoti skillStatusNoti)
    {
        var skillStatus = skillStatusNoti.skillStatus;
        if (skillStatus.itemSpecialty != ItemSpecialty.NONE)
        {
            #region 장비 특수능력 발동
            if (skillStatus.itemSpecialty == ItemSpecialty.UNABLE_GRADE)
                return;
            Ingame.inst.player.AddItemSkillContext(skillStatus);
            return;
            #endregion
        }
        Ingame.inst.player.FindSkillContext(skillStatus.specialty, delegate (CharacterSkillContext ctx)
        {
            if (skillStatusNoti.enemyInformation != null)
            {
                Ingame.inst.game.EnemyFindUpdated(skillStatusNoti.enemyInformation);
            }

            skillActionLogger.MakePassiveSkillLog(skillStatusNoti);
            skillActionLogger.FlushAll();

            if (ctx.characterSpecialtyData.specialtyData.skillEffectType == SkillEffectType.Activated)
            {
                string skillName = ctx.GetSkillName();
                ShowSkillEffect(skillName);
            }
            ArchLogger.Debug("SpecialtyActivated: {0}, stack {1}, duration {2}", ctx.characterSpecialtyData.GetName(), skillStatus.stackCount, skillStatus.remainDuration);
            ctx.Update(skillStatus);
            ctx.Activate(skillStatus);
        });
    }

    /// <summary>
    /// Item specialties update their context and add a passive item-skill line to the battle
    /// logger. Character specialties apply Update and then Activate to the found context, without
    /// any log or effect.
    /// </summary>
    void SpecialtyUpdated(BlackSurvival.Model.SkillStatusNoti skillStatusNoti)
    {
        var skillStatus = skillStatusNoti.skillStatus;
        if (skillStatus.itemSpecialty != ItemSpecialty.NONE)
        {
            #region 장비 특수능력 발동
            Ingame.inst.player.UpdateItemSkillContext(skillStatus);

            SingletonMonoBehaviour<BattleManager>.Instance.GetBattleActionLogger().addPassiveItemSkillLog((int)skillStatus.itemSpecialty);
            return;
            #endregion
        }
        Ingame.inst.player.FindSkillContext(skillStatus.specialty, delegate (CharacterSkillContext ctx) {
            ArchLogger.Debug("SpecialtyUpdated: {0}, stack {1}, cooltime {2}", ctx.characterSpecialtyData.GetName(), skillStatus.stackCount, skillStatus.remainCooltime);
            ctx.Update(skillStatus);
            ctx.Activate(skillStatus);
        });
    }

    /// <summary>
    /// The item branch here is chosen by the notice's deactivatedItemSpecialty, not by the item
    /// specialty inside skillStatus. Character specialties refresh the single enemy and the enemy
    /// list before deactivating the context.
    /// </summary>
    void SpecialtyDeactivated(BlackSurvival.Model.SkillStatusNoti skillStatusNoti)
    {
        var skillStatus = skillStatusNoti.skillStatus;
        if (skillStatusNoti.deactivatedItemSpecialty != ItemSpecialty.NONE)
        {
            #region 장비 특수능력 발동
            Ingame.inst.player.RemoveItemSkillContext(skillStatusNoti.deactivatedItemSpecialty);
            return;
            #endregion
        }

        Ingame.inst.player.FindSkillContext(skillStatus.specialty, delegate (CharacterSkillContext ctx) {
            var infomation = skillStatusNoti.enemyInformation;
            if (infomation != null)
            {
                Ingame.inst.game.EnemyFindUpdated(infomation);
            }
            if (skillStatusNoti.enemyInformations != null && skillStatusNoti.enemyInformations.Count > 0)
            {
                for (int i = 0; i < skillStatusNoti.enemyInformations.Count; i++)
                {
                    Ingame.inst.game.EnemyFindUpdated(skillStatusNoti.enemyInformations[i]);
                }
            }

            ArchLogger.Debug("SpecialtyDeactivated: {0}, stack {1}, cooltime {2}", ctx.characterSpecialtyData.GetName(), skillStatus.stackCount, skillStatus.remainCooltime);
            ctx.Deactivate(skillStatus);
        });
    }

	/// <summary>
	/// The three status-effect handlers forward to the Ingame event manager, and each skips the
	/// Ethereal type with a warning. Only this activation handler checks that Ingame exists.
	/// </summary>
	private void StatusEffectActivated(StatusEffectStatus statusEffectStatus)
	{
        if (Ingame.inst == null)
        {
            ArchLogger.Warning("StatusEffectActivated:: Ingame is null");
            return;
        }

        if (statusEffectStatus.statusEffect.statusEffectType == StatusEffectType.Ethereal)
        {
            ArchLogger.Warning("[StatusEffectActivated] can't show icon");
            return;
        }

        Ingame.inst.eventManager.StatusEffectActivated(statusEffectStatus.statusEffect);
	}
		
	private void StatusEffectUpdated(StatusEffectStatus statusEffectStatus)
	{
        if (statusEffectStatus.statusEffect.statusEffectType == StatusEffectType.Ethereal)
        {
            ArchLogger.Warning("[StatusEffectUpdated] can't show icon");
            return;
        }
        Ingame.inst.eventManager.StatusEffectUpdated(statusEffectStatus.statusEffect);
    }

	private void StatusEffectDeactivated(DeactivateStatusEffect statusEffectStatus)
	{
        if (statusEffectStatus.effectType == StatusEffectType.Ethereal)
        {
            ArchLogger.Warning("[StatusEffectDeactivated] can't show icon");
            return;
        }
        Ingame.inst.eventManager.StatusEffectDeactivated(statusEffectStatus.effectType);
    }

    /// <summary>
    /// A fieldType of 0 applies wherever the player is. Any other value applies only when it equals
    /// the player's current field. When the field status set supplies a log text, that text is
    /// written as well.
    /// </summary>
    private void FieldControlActivated(FieldStatusNoti fieldStatusNoti)
	{
        if (fieldStatusNoti.fieldType == 0 || fieldStatusNoti.fieldType == Ingame.inst.player.currentFieldType)
        {
            Ingame.inst.eventManager.FieldStatusActivated(fieldStatusNoti);

            string strLog;
            if (fieldStatusNoti.fieldStatusSet.GetActionLog(out strLog))
            {
                MakeActionLog(strLog);
            }
        }
    }

    /// <summary>
    /// Deactivation is forwarded without the field check used for activation.
    /// </summary>
    void FieldControlDeactivated(FieldStatusNoti fieldStatusEffect)
	{
        Ingame.inst.eventManager.FieldStatusDeactivated(fieldStatusEffect);
    }

	void SpecialtyLogActivated(SpecialtyEffects effects)
	{
		MakeActionLog(effects.GetActionLog());
	}

    /// <summary>
    /// Builds a stat buff message: a localized header, a newline, then only the positive stats,
    /// joined by ", " inside parentheses. Example: attack 3 and max health 20 give "(&lt;attack&gt;
    /// +3, &lt;health&gt; +20)". With no positive stat the line is "()". The DUENDE skill name
    /// effect follows.
    /// </summary>
    void StatUpdated(BuffStatNoti buffStat)
    {
        var builder = new System.Text.StringBuilder();

        builder.Append(LocalizationDB.Dynamic("두엔테발동"));
        builder.Append(Environment.NewLine);
        builder.Append('(');

        var listStr = new List<string>();
        if (buffStat.totalAttackPoint > 0)
        {
            listStr.Add(string.Format("{0} +{1}", LocalizationDB.Dynamic("공격력"), buffStat.totalAttackPoint));
        }
        if (buffStat.totalDefencePoint > 0)
        {
            listStr.Add(string.Format("{0} +{1}", LocalizationDB.Dynamic("방어력"), buffStat.totalDefencePoint));
        }
        if (buffStat.maxHealth > 0)
        {
            listStr.Add(string.Format("{0} +{1}", LocalizationDB.Dynamic("체력"), buffStat.maxHealth));
        }
        if (buffStat.maxStamina > 0)
        {
            listStr.Add(string.Format("{0} +{1}", LocalizationDB.Dynamic("스테미너"), buffStat.maxStamina));
        }

        for(int i = 0; i < listStr.Count; i++)
        {
            builder.Append(listStr[i]);
            if (i < listStr.Count - 1)
            {
                builder.Append(", ");
            }
        }

        builder.Append(')');
        
        MakeActionLog(builder.ToString());
        ShowSkillEffect(GameDB.specialty.Find(Specialty.DUENDE).GetName());
    }

    /// <summary>
    /// Adds the joined character to the waiting room. It is ignored when the payload is null or no
    /// waiting room exists.
    /// </summary>
    void UserJoin(BlackSurvival.Model.ChangeCharacter _object)
    {
        if (_object == null)
            return;

        if(Lobby_WaitRoom.Instance != null)
            Lobby_WaitRoom.Instance.InsertLastJoinUser(_object.character);
    }

    /// <summary>
    /// In the lobby, the character is removed from the waiting room. In any other scene, a line
    /// with the nickname goes to the action log, and the result panel is told when it exists.
    /// </summary>
    void UserLeft(BlackSurvival.Model.ChangeCharacter _object)
    {
        if (_object == null)
            return;

        var userNickname = _object.character.userNickname;
        if (GlobalData.IsLoadedScene(SceneName.Lobby)){
            if (Lobby_WaitRoom.Instance != null)
                Lobby_WaitRoom.Instance.DeleteLastLeftUser(_object.character);
        }else {
            Ingame.inst.state.MakeActionLog(AllLogType.LOG, LocalizationDB.StringFormat("{0}님이 방에서 나갔습니다.", userNickname), string.Empty);
            if (Ingame_Panel<Ingame_Result>.inst != null)
            {
                Ingame_Panel<Ingame_Result>.inst.UserLeft(userNickname);
            }
        }
    }

    /// <summary>
    /// Plays the chat sound, runs the message through the bad-word filter when one exists, then
    /// shows it in lobby chat or in the in-game chat manager, depending on the loaded scene.
    /// </summary>
    void UserChat(BlackSurvival.Model.ChatModel _Chat)
    {
        SoundManager.Instance.PlaySoundFX(SoundFXType.UI_CHAT);

        if (BadWordController.Instance != null)
            _Chat.message = BadWordController.Instance.CheckAndReplace(_Chat.message, "Korean_Chat");

        if (GlobalData.IsLoadedScene(SceneName.Lobby))
        {
            if (Lobby_Chatting.Instance != null)
                Lobby_Chatting.Instance.UpdateChat(_Chat.userNick, _Chat.message);
        }
        else
        {
            // For a muted enemy, chat types 0 and 10 are dropped. Other chat types from that enemy
            // are still shown.
            if (Ingame.inst.game.IsEnemyMute(_Chat.userNick))
            {
                if (_Chat.chatType == 0 || _Chat.chatType == 10)
                    return;
            }

            if(Ingame_Panel<ChattingManager>.inst != null)
                Ingame_Panel<ChattingManager>.inst.ChatTextAdd(_Chat.userNick, _Chat.message, (ChatType)_Chat.chatType, _Chat.chatSubType);
        }
    }

    /// <summary>
    /// Marks the waiting room as EXIT_BAN when it exists. Nothing else changes here.
    /// </summary>
    void ExitBan()
    {
        if(Lobby_WaitRoom.Instance != null)
            Lobby_WaitRoom.Instance.Wait_Room_Status = WaitRoomStatus.EXIT_BAN;
    }
    
    private IEnumerator TestLeftRoom()
    {
        yield return new WaitForSeconds(9.99f);
    }

	/// <summary>
	/// Applies a restricted-field update: night flag, countdown, current and upcoming restricted
	/// fields, and the warning alert. When characterAbility is present, it also updates exp, level,
	/// offence and defence, and health and stamina when characterStatUpdate exists, and builds a
	/// two-line log.
	/// </summary>
	private void RestrictField(BlackSurvival.Model.RestrictFieldInfo _Data)
	{
		if (_Data == null)
		{
            ArchLogger.Warning("[Notification.RestrictField] null parameter");
            return;
		}
		ArchLogger.Log("[Notification.RestrictField]");

        Ingame.inst.game.SetNight(_Data.isNight);
        SetLeftTime(_Data.fieldRestrictRemainSec);
        Ingame.inst.game.SetFieldInfo(_Data.restrictedFieldTypes, _Data.willRestrictFieldTypes, _Data.remainRestrictionCounts, _Data.restrictionFieldStep);
        if(Ingame_Panel<EffectManager>.inst != null)
            Ingame_Panel<EffectManager>.inst.SetRestrictionAlert(Ingame.inst.player.IsInWarningField(), Ingame.inst.player.IsReservedForeverRestriction());

        var builder = new System.Text.StringBuilder();
        if (_Data.characterAbility != null)
        {
            // The round shown is restrictionFieldStep minus 1. A notice with step 3 therefore
            // reports round 2.
            builder.Append(string.Format(LocalizationDB.Dynamic("{0}회차 금지구역이 지정되었다."), _Data.restrictionFieldStep - 1));
            builder.Append("\n");
            Ingame.inst.player.UpdateExp(_Data.characterAbility.exp);
            Ingame.inst.player.UpdateLevel(_Data.characterAbility.level);
            Ingame.inst.player.UpdateOffenceAndDeffence(_Data.characterOffence, _Data.characterDefence);
            if(_Data.characterStatUpdate != null)
            {
                Ingame.inst.player.AddHealth(_Data.characterStatUpdate.health, _Data.characterStatUpdate.maxHealth);
                Ingame.inst.player.AddStamina(_Data.characterStatUpdate.stamina, _Data.characterStatUpdate.maxStamina);
            }

            // With a weapon type, the second line names the weapon and its familiarity gain, and
            // familiarity is set to weaponValue. Without one, only the exp line is added.
            if (_Data.weaponType != WeaponType.NONE)
            {
                builder.Append(string.Format(LocalizationDB.Dynamic("경험치 +5, {0} 숙련도 +{1}"), _Data.weaponType.GetName(), _Data.weaponIncreaseValue));
                Ingame.inst.player.UpdateFamiliarity(_Data.weaponType, _Data.weaponValue);
            }
            else
                builder.Append(LocalizationDB.Dynamic("경험치 +5"));
        }
        // Written even when characterAbility is null. In that case the builder is empty.
        MakeActionLog(builder.ToString());

        // Step 6 adds one more log line after the first.
        if(_Data.restrictionFieldStep == 6)
        {
            MakeActionLog(string.Format(LocalizationDB.Dynamic("지금부터 금지구역은 재개방되지 않는다.")));
        }
	}

    /// <summary>
    /// 해킹 성공으로 인해 모든 금지구역이 풀렷을 때 처리.
    /// </summary>
    void Hacked()
    {
        // Handles every restricted field being lifted by a hack. The countdown goes back to 180
        // seconds, the event is logged, field information is reset and redrawn, and the warning
        // alert is refreshed. UnLockMap repeats these steps after a local hack succeeds.
        SetLeftTime(180);

        Ingame.inst.state.MakeActionLog(AllLogType.LOG, LocalizationDB.Dynamic("누군가 해킹에 성공했습니다. 일정시간동안 모든 금지구역이 해제됩니다."), string.Empty);
        Ingame.inst.game.ResetFieldInformation();
        Ingame.inst.game.eventManager.UpdateField();

        if (Ingame_Panel<EffectManager>.inst != null)
            Ingame_Panel<EffectManager>.inst.SetRestrictionAlert(Ingame.inst.player.IsInWarningField(), Ingame.inst.player.IsReservedForeverRestriction());
    }
	
	/// <summary>
	/// Logs an infrared detection using the INFRARED_DETECT data taken from the basic panel, which
	/// must therefore exist. It then updates the single enemy and the listed enemies before
	/// flushing the log.
	/// </summary>
	private void EnemyDetection(BlackSurvival.Model.EnemyInformationNoti enemyInformationNoti)
	{
        var enemyInformation = enemyInformationNoti.enemyInformation;
        ArchLogger.Debug("[Notification.EnemyDetection]");

        var infraData = Ingame_Panel<Ingame_Basic>.inst.GetCurrentSpecialtyData(Specialty.INFRARED_DETECT);
        skillActionLogger.MakeDetectionLog(enemyInformationNoti, infraData.specialtyData);

        if (enemyInformation != null)
        {
            Ingame.inst.game.EnemyFindUpdated(enemyInformation);
        }
        if (enemyInformationNoti.enemyInformations != null && enemyInformationNoti.enemyInformations.Count > 0)
        {
            for (int i = 0; i < enemyInformationNoti.enemyInformations.Count; i++)
            {
                Ingame.inst.game.EnemyFindUpdated(enemyInformationNoti.enemyInformations[i]);
            }
        }

        skillActionLogger.FlushAll();
	}

	/// <summary>
	/// Handles an incoming attack in this order: close the casting UI, update enemy info, resolve
	/// the counter and battle log, refresh stats, then either the death path, which returns, or the
	/// wound path. Equipment, battle UI, hit effects and a kill effect follow.
	/// </summary>
	public void Fight(BlackSurvival.Model.DamagedByUserAttack _Data)
	{
        if (_Data == null)
        {
            ArchLogger.Warning("[Notification.Fight] null parameter");
            return;
        }

        ArchLogger.Log("[Notification.Fight] EnemyNickname: {0}", _Data.enemyNickname);

        if (MonoBehaviourInstance<IngameUIManager>.inst.panelSkillCasting.IsOpened())
        {
            MonoBehaviourInstance<IngameUIManager>.inst.ForceHideCastingUI();
        }

        // Enemy info is refreshed unless the enemy's fight result reports specialty 16 as
        // activated.
        if (!_Data.enemyFightResult.IsSpecialtyActivated(16))
        {
            Ingame.inst.game.EnemyFindUpdated(_Data.enemyInformation);
        }

        // Defaults to EnemyAttack. Our ambush on the first attack switches it to MySurpriseAttack.
        // A counter also plays when the enemy actually attacked and our potential is COUNTER,
        // keeping EnemyAttack.
        var attackType = BattleActionLogger.BattleType.EnemyAttack;
        BattleUserInfo damaged;
        // Any exception in the counter, battle-log and weapon-effect block is logged and
        // swallowed, so the stat and death handling below still runs.
        try
        {
            damaged = new BattleUserInfo(_Data.enemyInformation, HealthStatus.NORMAL);
            if(_Data.myFightResult.firstAttack && _Data.myFightResult.fightResultPotentialType == FightResult.FightPotentialType.AMBUSH)
            {
                attackType = BattleActionLogger.BattleType.MySurpriseAttack;
                SingletonMonoBehaviour<BattleManager>.Instance.Counter(_Data.myFightResult, _Data.enemyFightResult, _Data.items, damaged, Ingame.inst.player.GetEquipedWeaponType());
            }
            else if(_Data.enemyFightResult.fightResultType != FightResultType.NOT_ATTACKED && _Data.myFightResult.fightResultPotentialType == FightResult.FightPotentialType.COUNTER)
            {
                SingletonMonoBehaviour<BattleManager>.Instance.Counter(_Data.myFightResult, _Data.enemyFightResult, _Data.items, damaged, Ingame.inst.player.GetEquipedWeaponType());
            }

            #region battle log
            if (SingletonMonoBehaviour<BattleManager>.Instance.GetBattleActionLogger() != null)
            {
                SingletonMonoBehaviour<BattleManager>.Instance.GetBattleActionLogger().BattleLog(_Data.myFightResult, _Data.enemyFightResult, attackType, damaged.nickname);
                SingletonMonoBehaviour<BattleManager>.Instance.GetBattleActionLogger().FlushAll();
            }
            #endregion

            if (_Data.myFightResult.weaponDestroyed)
            {
                Ingame_Panel<EventEffect>.inst.AddNewEventEffect(EventEffectType.BROKEN_WEAPON);
            }
            if (_Data.myFightResult.weaponAlmostBroken)
            {
                Ingame_Panel<EventEffect>.inst.AddNewEventEffect(EventEffectType.HALF_BROKEN_WEAPON);
            }
        }
        catch (Exception e)
        {
            ArchLogger.Exception(e);
        }

        // Stats are pushed to the player only while the basic panel exists.
        if (Ingame_Panel<Ingame_Basic>.inst != null)
        {
            Ingame.inst.player.UpdateExp(_Data.characterAbility.exp);
            Ingame.inst.player.UpdateLevel(_Data.characterAbility.level);
            Ingame.inst.player.UpdateOffenceAndDeffence(_Data.characterOffence, _Data.characterDefence);
            Ingame.inst.player.UpdateCharacterHealth(_Data.characterAbility.health, _Data.characterAbility.maxHealth);
            Ingame.inst.player.UpdateCharacterStamina(_Data.characterAbility.stamina, _Data.characterAbility.maxStamina);
        }

        #region 전투결과 내부 처리
        // In SCENARIO mode a death revives the player instead of ending the game. Processing then
        // continues below, because PLAYEND was not set.
        if (_Data.myFightResult.IsDead())
        {
            if (GlobalData.playMode == PlayMode.SCENARIO)
            {
                ReviveForPractice();
            }
            else
            {
                // PLAYEND is set first, so handlers and sound notices that check it stop early
                // from here on.
                GlobalData.ModeStatus = GameMode.PLAYEND;

                if (Ingame.inst.game.gameStatus == GameContext.IngameStatus.Battle)
                {
                    SingletonMonoBehaviour<BattleManager>.Instance.ForceEndBattle();
                }
                ArchLogger.Debug(string.Format("[Notification.Fight] Reason: {0} Enemy: {1}", _Data.myFightResult.deadReasonResult.type, _Data.enemyNickname));
                if (checkHackStatus != null)
                {
                    checkHackStatus.SetDeadStatus(true);
                }

                Ingame_Panel<GameOverEffect>.inst.SetupDeadResult(_Data.myFightResult.deadReasonResult);
                // The game-over portrait shows the player's own skin for a solo death and the
                // enemy's skin otherwise.
                if(_Data.myFightResult.deadReasonResult.IsDeadAlone())
                    Ingame_Panel<GameOverEffect>.inst.SetDeadImage(Ingame.inst.player.SkinType);
                else
                    Ingame_Panel<GameOverEffect>.inst.SetDeadImage(_Data.enemyInformation.activeCharacterSkinType);

                Ingame_Panel<EffectManager>.inst.OnStartHitEffect(true);
                MonoBehaviourInstance<BackGroundMapEffect>.Instance.MoveLeftRight(false);
                // A cancel-type rest is ended on the UI side before the lose effect plays.
                if (MonoBehaviourInstance<CastingUI>.inst.GetRestStatus() && MonoBehaviourInstance<CastingUI>.inst.IsCancelType())
                {
                    MonoBehaviourInstance<CastingUI>.inst.OnEventEndRest();
                }
                Ingame_Panel<GameOverEffect>.inst.GameLose();
                return;
            }
        }
        else
        {
            // woundedType is checked against both null and NONE. Only a real wound adds the injury
            // effect and the wound itself.
            if (_Data.myFightResult.woundedType != null && _Data.myFightResult.woundedType != WoundType.NONE)
            {
                Ingame_Panel<EventEffect>.inst.AddNewEventEffect(EventEffectType.INJURY);
                Ingame.inst.player.AddWound((WoundType)_Data.myFightResult.woundedType);
            }
            Ingame.inst.player.UpdateHealthStatus(_Data.myFightResult.healthStatus);

            // Being hit interrupts resting through EndCast, which acts only on cancel-type casts.
            if (MonoBehaviourInstance<CastingUI>.inst.GetRestStatus())
            {
                EndCast();
            }
        }
        #endregion

        // Reached when alive, or after a practice revive. A PLAYEND set elsewhere stops processing
        // here too.
        if (GlobalData.ModeStatus == GameMode.PLAYEND)
            return;

        MonoBehaviourInstance<IngameUIManager>.inst.CloseCharInfo();

        if (_Data.equipments != null)
        {
            Ingame.inst.player.UpdateEquipments(_Data.equipments);
        }

        if (Ingame.inst.game.gameStatus == GameContext.IngameStatus.Battle)
        {
            Ingame.inst.eventManager.UpdateBattle();
        }

        // 이펙트나 몬스터 공격에는 EnemyInformation이 없다
        if (Ingame_Panel<EventEffect>.inst != null && _Data.enemyInformation != null && _Data.myFightResult != null)
        {
            // Hit effects need enemyInformation, which effect and monster attacks lack. A critical
            // hit with damage above 0 shows the critical effect and shakes the background with
            // true. Other hits use the plain effect with false.
            if (_Data.myFightResult.criticalAttacked && _Data.myFightResult.damagedAmount > 0)
            {
                Ingame_Panel<EventEffect>.inst.AddNewEventEffect(EventEffectType.ATTACKED_CRITICAL, _Data.enemyInformation.activeCharacterSkinType, _Data.enemyInformation.userNickname, _Data.myFightResult.damagedAmount, 0);
                SoundManager.Instance.PlaySoundVoice_Character_InGame(Ingame.inst.player.SkinType, SoundTotalSituation.HIT);
                Ingame_Panel<EffectManager>.inst.OnStartHitEffect(true);
                MonoBehaviourInstance<BackGroundMapEffect>.Instance.MoveLeftRight(true);
            }
            else
            {
                Ingame_Panel<EventEffect>.inst.AddNewEventEffect(EventEffectType.ATTACKED, _Data.enemyInformation.activeCharacterSkinType, _Data.enemyInformation.userNickname, _Data.myFightResult.damagedAmount, 0);
                SoundManager.Instance.PlaySoundVoice_Character_InGame(Ingame.inst.player.SkinType, SoundTotalSituation.HIT);
                Ingame_Panel<EffectManager>.inst.OnStartHitEffect(true);
                MonoBehaviourInstance<BackGroundMapEffect>.Instance.MoveLeftRight(false);
            }
        }

        // When this fight killed the enemy, the kill effect shows the total including this kill.
        // Example: 2 recorded kills display 3.
        if (_Data.enemyFightResult.fightResultType == FightResultType.DEAD)
        {
            int KillCount = Ingame.inst.player.GetTotalKill() + 1;
            Ingame_Panel<EffectManager>.inst.OnStartKillEffect(KillCount);
        }
    }

    /// <summary>
    /// 유언 패킷을 보낸다.
    /// 지연되어 발생하는 스타일가중치 패널티를 방지하기 위해 코루틴으로 수행한다.
    /// </summary>
    public void ShoutDeadMessage()
    {
        // Returns at once. The shout is sent later by DelayDeadShout.
        StartCoroutine(DelayDeadShout());
    }

    /// <summary>
    /// After 2 s, sends the player's last word as a SHOUT when one is set. If ModeStatus is PLAYEND
    /// by then, SendChatMessage turns it into DEADWORD and spends one of nLastWordCount.
    /// </summary>
    IEnumerator DelayDeadShout()
    {
        yield return new WaitForSeconds(2.0f);
        var lastWord = Ingame.inst.player.GetLastWord();
        if (string.IsNullOrEmpty(lastWord) == false)
        {
            SendChatMessage(lastWord, ChatType.SHOUT);
        }
    }

    /// <summary>
    /// The sound notices are ignored for field 0 or after PLAYEND. Otherwise a notice log is made
    /// with the field's data. Noisy and scream sounds play through Ingame's state when it exists,
    /// while the gun sound uses an event effect.
    /// </summary>
    void NoisySound(BlackSurvival.Model.NoticeSound _Type)
	{
        if (_Type == null)
        {
            ArchLogger.Warning("[Notification.NoisySound] null parameter");
            return;
        }
        ArchLogger.Log("[Notification.NoisySound] {0} ", _Type);
        if (_Type.fieldType == 0)
            return;
        if (GlobalData.ModeStatus == GameMode.PLAYEND)
            return;

        var fieldTypeData = GameDB.fieldType.Find(_Type.fieldType);
        ingameActionLogger.MakeNoticeLog(ActionLogSequence.Sound, fieldTypeData, EventEffectType.NOISY);
        if (Ingame.inst != null)
            Ingame.inst.state.PlayEffectSound(EventEffectType.NOISY, fieldTypeData);
	}

    void ScreamSound(BlackSurvival.Model.NoticeSound _Type)
	{
        if (_Type == null)
        {
            ArchLogger.Warning("[Notification.ScreamSound] null parameter");
            return;
        }
		ArchLogger.Log("[Notification.ScreamSound] {0} ", _Type);
        if (_Type.fieldType == 0)
            return;
        if (GlobalData.ModeStatus == GameMode.PLAYEND)
            return;

        var fieldTypeData = GameDB.fieldType.Find(_Type.fieldType);
        ingameActionLogger.MakeNoticeLog(ActionLogSequence.Sound, fieldTypeData, EventEffectType.SCREAM);
        if (Ingame.inst != null)
            Ingame.inst.state.PlayEffectSound(EventEffectType.SCREAM, fieldTypeData);
    }

    public void GunSound(BlackSurvival.Model.NoticeSound noticeSound)
    {
        if (noticeSound == null)
        {
            ArchLogger.Error("[Notification.GunSound] null parameter");
            return;
        }
        ArchLogger.Log("[Notification.GunSound] {0} ", noticeSound.ToString());
        if (noticeSound.fieldType == 0)
            return;
        if (GlobalData.ModeStatus == GameMode.PLAYEND)
            return;

        var fieldTypeData = GameDB.fieldType.Find(noticeSound.fieldType);
        ingameActionLogger.MakeNoticeLog(ActionLogSequence.Sound, fieldTypeData, EventEffectType.GUN_SHOT_SOUND);
        if (Ingame_Panel<EventEffect>.inst != null)
            Ingame_Panel<EventEffect>.inst.AddNewEventEffect(EventEffectType.GUN_SHOT_SOUND);
    }

    /// <summary>
    /// Handles this player's death (deadReasonResult set) and other players' deaths
    /// (deathInformations). In the lobby it means the match did not start. In game it either ends
    /// the game or announces the other players' deaths.
    /// </summary>
    public void Dead(BlackSurvival.Model.DeathInfoClass _DeadInfo) //dead enemy
    {
        if (_DeadInfo == null)
        {
            ArchLogger.Warning("[Notification.Dead] null parameter");
            return;
        }
        if (GlobalData.IsLoadedScene(SceneName.Lobby))
        {
            if (GlobalData.playMode.IsQueueMatch())
            {
                // A queue-match dead notice without a reason only logs warnings and returns, even
                // when other players' deaths are listed.
                if (_DeadInfo.deadReasonResult == null)
                {
                    ArchLogger.Warning("[Notification.Dead] deadReasonResult is null");
                    if (_DeadInfo.deathInformations != null && _DeadInfo.deathInformations.Count > 0)
                    {
                        ArchLogger.Warning("[Notification.Dead] other player is dead / count = {0}", _DeadInfo.deathInformations.Count);
                    }
                    return;
                }

                // NoAction in a queue match closes the connection, schedules this object for
                // destruction with no delay, removes the client, closes the last panel and shows
                // the start-condition alert.
                if (_DeadInfo.deadReasonResult.type == DeadReasonResult.Type.NoAction)
                {
                    // 오류에 대응한 방법. 사망했고 조건에 만족 못한 상태이므로 로비로 보냄.
                    ingameClientComp.Close();
                    DestroySocket(0);
                    CloseSocket();
                    MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel();
                    ArchLogger.Debug("랭크대전 재접속 시도1_8명 이상일때 DEAD");
                    PopUpControl.inst.Alert(LocalizationDB.Dynamic("알림"), LocalizationDB.Dynamic("시작조건을 만족하지 못해\\n로비로 돌아왔습니다."));
                }
                else
                {
                    ArchLogger.Debug("랭크대전 재접속 시도2_X / " + _DeadInfo.deadReasonResult.type);
                }
                // Both queue-match outcomes with a reason stop the waiting bonus timer and restore
                // the lobby music.
                Lobby_WaitingBonus.Instance.StopTimer();
                SoundManager.Instance.PlaySoundBGM(SoundBGMType.Lobby);
            }
            else
            {
                MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel();
                string strTime;
                // The alert says 30 minutes for room-key modes and 3 minutes for other modes.
                if (GlobalData.playMode.IsNecessaryRoomKey())
                {
                    strTime = "30";
                }
                else
                {
                    strTime = "3";
                }
                strTime = LocalizationDB.StringFormat("{0}분동안 게임 시작조건을 만족하지 못해\\n로비로 돌아왔습니다.", strTime);
                PopUpControl.inst.Alert(LocalizationDB.Dynamic("알림"), strTime);
            }
        }
        else
        {
            // After PLAYEND, further dead notices are ignored, so the game ends only once.
            if(GlobalData.ModeStatus == GameMode.PLAYEND)
                return;
            if (_DeadInfo.deadReasonResult != null)
            {
                SoundManager.Instance.PlaySoundFX(SoundFXType.EFFECT_DEAD);
                // The death sound plays before the SCENARIO check, so practice revives also play
                // it.
                if (GlobalData.playMode == PlayMode.SCENARIO)
                {
                    ReviveForPractice();
                    return;
                }
                GlobalData.ModeStatus = GameMode.PLAYEND;
                if (checkHackStatus != null)
                {
                    checkHackStatus.SetDeadStatus(true);
                }
                // NoAction deaths mark the result panel NO_ACTION, and every other reason marks it
                // NORMAL.
                if (_DeadInfo.deadReasonResult.type == DeadReasonResult.Type.NoAction)
                {
                    Ingame_Panel<Ingame_Result>.inst.ResultStatus = Result_Status.NO_ACTION;
                }
                else
                {
                    Ingame_Panel<Ingame_Result>.inst.ResultStatus = Result_Status.NORMAL;
                }
                ArchLogger.DebugHighlight("일반 사망");
                if (Ingame_MainCollider.Instance != null)
                    Ingame_MainCollider.Instance.Close();

                Ingame_Panel<GameOverEffect>.inst.SetupDeadResult(_DeadInfo.deadReasonResult);

                Ingame_Panel<GameOverEffect>.inst.GameLose();
                SetStartAtLobby(false);

            }
            else if (_DeadInfo.deathInformations != null && _DeadInfo.deathInformations.Count > 0)
            {
                // Each listed death shows the event effect and the observer effect when those UIs
                // exist, then logs its message through SendDeadNotice.
                for (int i = 0; i < _DeadInfo.deathInformations.Count; i++)
                {
                    DeathInformation Death = _DeadInfo.deathInformations[i];

                    if (Ingame_Panel<EventEffect>.inst != null)
                    {
                        Ingame_Panel<EventEffect>.inst.AddNewEventEffect(EventEffectType.ANYONE_DIE, Death.characterSkinType, Death.nickname, 0, 0);
                    }
                    if (MonoBehaviourInstance<Observer_EffectUI>.Instance != null)
                    {
                        MonoBehaviourInstance<Observer_EffectUI>.Instance.Show(Observer_EffectUI.ObserverEffectType.DEAD, Death.characterSkinType);
                    }
                    SendDeadNotice(Death.nickname, Death.deadReasonResult.GetDeadReasonString(DeadReasonResult.MsgType.EnemyDied, Death.nickname));
                }
            }
        }
    }

    /// <summary>
    /// 승리 상태에 대한 처리입니다.
    /// </summary>
    public void Win(BlackSurvival.Model.GameEndNotice _EndNotice)
	{
        // Handles the win notice once per game, through GlobalData.ThisGameEnd. An empty winner
        // nickname goes straight to WinEnd. If this player won, ModeStatus becomes PLAYEND unless
        // it is PASSCODE, in which case nothing more is done. Another winner sets ThisGameEnd and
        // ModeStatus NONE.
        if (GlobalData.ThisGameEnd)
        {
            ArchLogger.Log("[WIN] GlobalData.ThisGameEnd =" + GlobalData.ThisGameEnd);
            return;
        }
        if (_EndNotice == null)
        {
            ArchLogger.Warning("[Notification.Win] null parameter");
            return;
        }

		if (string.IsNullOrEmpty(_EndNotice.userNick))
		{
			// AI 계정을 생성하지 못해서 승리하지 못한경우 필요한 로직
            Ingame.inst.state.WinEnd(_EndNotice.userNick);
			return;
		}
		ArchLogger.Log("[Notification.Win] {0} ", _EndNotice.userNick);

        if (Ingame_MainCollider.Instance != null)
            Ingame_MainCollider.Instance.Close();
      
        if (_EndNotice.userNick == Ingame.inst.player.GetMyNickname())
        {
            ArchLogger.Log("[WIN] my win : _EndNotice.userNick  = " + _EndNotice.userNick);
            if (GlobalData.ModeStatus == GameMode.PASSCODE)
            {
                ArchLogger.Log("[WIN] GlobalData.ModeStatus  = " + GlobalData.ModeStatus);
                return;
			}
			GlobalData.ModeStatus = GameMode.PLAYEND;
        }
        else
        {
            ArchLogger.Log("[WIN] enemy win : _EndNotice.userNick  = " + _EndNotice.userNick);
            GlobalData.ThisGameEnd = true;
			GlobalData.ModeStatus = GameMode.NONE;
		}
        Ingame.inst.state.WinEnd(_EndNotice.userNick);
	}

    public void StartWin(string userNick)
    {
        StartCoroutine(WinStart(userNick));
    }

    /// <summary>
    /// Sets ThisGameEnd before waiting, so a win notice arriving during the delay is ignored by
    /// Win. After the delay (1.5 s by default, 0.05 s from DestroyHackScene) it logs the winner
    /// and, when the win panel exists, plays it and requests the result.
    /// </summary>
    IEnumerator WinStart(string _UserNick, float _Time = 1.5f)
    {
        ArchLogger.Log("[WIN] WinStart : _UserNick = " + _UserNick);
        GlobalData.ThisGameEnd = true;
        yield return new WaitForSeconds(_Time);
        Ingame.inst.state.MakeActionLog(AllLogType.LOG, LocalizationDB.StringFormat("{0}(이)가 승리했습니다", _UserNick), string.Empty);
        if (Ingame_Panel<GameWinEffect>.inst != null)
        {
            Ingame_Panel<GameWinEffect>.inst.GameWin();
            GetGameResult();
        }
    }

    /// <summary>
    /// Treats a server shutdown as a loss with a SystemShutdown reason naming enemyNickname and
    /// showing enemySkinType. Unlike Dead, it does not change ModeStatus.
    /// </summary>
    private void SystemShutdown(BlackSurvival.Model.SystemShutDownInfo _Info)
    {
        if (Ingame_MainCollider.Instance != null)
            Ingame_MainCollider.Instance.Close();

        Ingame_Panel<GameOverEffect>.inst.SetupDeadResult(new BlackSurvival.Model.DeadReasonResult(BlackSurvival.Model.DeadReasonResult.Type.SystemShutdown, _Info.enemyNickname));
        Ingame_Panel<GameOverEffect>.inst.SetDeadImage(_Info.enemySkinType);
        Ingame_Panel<GameOverEffect>.inst.GameLose();
        SetStartAtLobby(false);
    }

    /// <summary>
    /// Marks the enemy dead and refreshes its display. When any player is still alive, the alive
    /// count is appended to the message on a new line before it is logged.
    /// </summary>
    void SendDeadNotice(string nickName, string result)
    {
        Ingame.inst.game.allEnemyInfomation.SetEnemyDie(nickName);
        Ingame.inst.game.EnemyFindUpdated(Ingame.inst.game.allEnemyInfomation.GetEnemyInfomation(nickName));

        if (Ingame.inst.game.GetAliveCount() > 0)
        {
            result += "\n";
            result += Ingame.inst.state.AliveCount();
        }

        Ingame.inst.state.MakeActionLog(AllLogType.LOG, result, string.Empty);
    }

    /// <summary>
    /// Acts only during a battle. A target that moved or died ends the battle with a matching log
    /// line, and any other disappear type is ignored.
    /// </summary>
    public void EnemyMoved(BlackSurvival.Model.EnemyMovedNoti enemyMovedNoti)
    {
        if (Ingame.inst.game.gameStatus == GameContext.IngameStatus.Battle)
        {
            var disappearType = enemyMovedNoti.targetDisappearType;
            switch (disappearType)
            {
                case BlackSurvival.Model.EnemyMovedNoti.TargetDiappearType.MOVED:
                    SingletonMonoBehaviour<BattleManager>.Instance.ForceEndBattle();
                    MakeActionLog(LocalizationDB.Dynamic("쳇.. 놓쳐버렸다..."));
                    break;

                case BlackSurvival.Model.EnemyMovedNoti.TargetDiappearType.DEAD:
                    SingletonMonoBehaviour<BattleManager>.Instance.ForceEndBattle();
                    MakeActionLog(LocalizationDB.Dynamic("이미 죽어있군."));
                    break;
            }
           
        }
    }

    /// <summary>
    /// Picks a localized template by veteran grade and fills in the weapon name, wrapped in a
    /// [C9C9C9]...[-] colour tag. A grade outside the four cases leaves the template empty.
    /// </summary>
    public void VeteranUpdated(BlackSurvival.Model.VeteranNoti veteranNoti)
    {
        var weaponType = (WeaponType)veteranNoti.weaponType;

        string strFormat = string.Empty;
        switch ((VeteranGrade)veteranNoti.veteranGrade)
        {
            case VeteranGrade.APPRENTICE:
                strFormat = LocalizationDB.ActionLogger("veteran/apprentice");
                break;
            case VeteranGrade.VETERAN:
                strFormat = LocalizationDB.ActionLogger("veteran/veteran");
                break;
            case VeteranGrade.CHAMPION:
                strFormat = LocalizationDB.ActionLogger("veteran/champion");
                break;
            case VeteranGrade.MASTER:
                strFormat = LocalizationDB.ActionLogger("veteran/master");
                break;
        }
        MakeActionLog(string.Format("[C9C9C9]{0}[-]", string.Format(strFormat, weaponType.GetName())));
    }

    /// <summary>
    /// Logs the explosion with field, trap and damage. It then lowers health by the damage, passing
    /// AddHealth a negative amount and 0 for max, applies the health status and plays hit feedback.
    /// </summary>
    public void TrapBomb(BlackSurvival.Model.TrapBombNoti trapNoti)
    {
        if (trapNoti == null)
        {
            ArchLogger.Warning("[Notification.TrapBomb] null parameter");
            return;
        }

        MakeActionLog(LocalizationDB.StringFormat("{0}에서 {1}가 폭발했다! [FF4500]{2}[-]의 피해를 입었다.", LocalizationDB.FieldName(trapNoti.fieldType), LocalizationDB.ItemName(trapNoti.trap), trapNoti.damage));
        Ingame.inst.player.AddHealth(trapNoti.damage * -1, 0);
        Ingame.inst.player.UpdateHealthStatus(trapNoti.healthStatus);
        SoundManager.Instance.PlaySoundVoice_Character_InGame(Ingame.inst.player.SkinType, SoundTotalSituation.HIT);
        Ingame_Panel<EffectManager>.inst.OnStartHitEffect(true);
        MonoBehaviourInstance<BackGroundMapEffect>.Instance.MoveUpDown(true);
    }

    /// <summary>
    /// Removes every random-box icon from the minimap. A null payload is logged and ignored.
    /// </summary>
    public void DisappearedSupplyItem(BlackSurvival.Model.DisappearedSupplyItemResult result)
    {
        if (result == null)
        {
            ArchLogger.Error("[Notification.DisappearedSupplyItem] result is null");
            return;
        }
        Ingame_Panel<Ingame_MiniMap>.inst.RemoveSkillIconAll(MinimapSkillType.RandomBox);
    }

    /// <summary>
    /// Stores the new ability on the field character, then pushes exp, level and offence and
    /// defence, and health and stamina when characterStatUpdate is present.
    /// </summary>
    public void CharacterAbilityUpdated(BlackSurvival.Model.CharacterAbilityUpdated data)
    {
        Ingame.inst.player.fieldCharacter.characterAbility = data.characterAbility;
        Ingame.inst.player.UpdateExp(data.characterAbility.exp);
        Ingame.inst.player.UpdateLevel(data.characterAbility.level);
        Ingame.inst.player.UpdateOffenceAndDeffence(data.characterAbility.offence, data.characterAbility.defence);
        if (data.characterStatUpdate != null)
        {
            Ingame.inst.player.AddHealth(data.characterStatUpdate.health, data.characterStatUpdate.maxHealth);
            Ingame.inst.player.AddStamina(data.characterStatUpdate.stamina, data.characterStatUpdate.maxStamina);
        }
    }

    /// <summary>
    /// Close Socket
    /// </summary>
    public void CloseSocket()
    {
        // Destroys only the IngameClient component and clears the reference, leaving the
        // GameObject in place. A second call does nothing. Most methods here call the client
        // directly, so after this DestroySocket, GetLatency and isReconnecting are the ones that
        // do not use it.
        ArchLogger.Log("CloseSocket");
        if (ingameClientComp == null) return;
        Destroy(ingameClientComp);
        ingameClientComp = null;
    }

    /// <summary>
    /// Destroy Socket
    /// </summary>
    public void DestroySocket(float fTime = 1.0f)
    {
        // Schedules this GameObject, which carries the client and this component, for destruction
        // after fTime seconds: 1 s by default, 0 for end of frame. Its coroutines, including
        // SendPing and Notification, stop with it.
        Destroy(gameObject, fTime);
    }

    public float GetLatency()
    {
        // Returns 0 once the client component has been removed.
        if (ingameClientComp == null)
            return 0f;

        return ingameClientComp.getLatency();
    }

    /// <summary>
    /// Scenario mode finishes locally with PLAYEND and the scenario result panel. Other modes log
    /// the battle end and request rewards through BattleResult.
    /// </summary>
    public void GetGameResult()
    {
        ArchLogger.Log("[GetGameResult]");
        if (GlobalData.IsScenarioMode)
        {
            GlobalData.ModeStatus = GameMode.PLAYEND;
            Ingame_Panel<Ingame_Result>.inst.SetResultSenario(false);
        }
        else
        {
            Singleton<EventLogger>.inst.LogBattleEnd(GlobalData.playMode);
            StartCoroutine(BattleResult());
        }
    }

    /// <summary>
    /// Requests the battle reward once per game, guarded by BanExitResult. It sets PLAYEND, then
    /// fills the result panel with the reward, league flags and server-close state.
    /// </summary>
    IEnumerator BattleResult()
    {
        if (BanExitResult) yield break;
        BanExitResult = true;
        GlobalData.ModeStatus = GameMode.PLAYEND;
        Singleton<EventLogger>.inst.NewUserEvent(EventLogger.NewUserEventType.BattleEnd);
        using (var req = BattleApi.BattleReward())
        {
            yield return StartCoroutine(req);
            var result = ApiRequestHandler.Process<BattleApi.BattleRewardResult>(req);
            if (result != null)
            {
                LobbyResult.carnivorousTenPlay = result.battleResult.carnivBattleTenCount;
                // League assignment is flagged when afterLeague exceeds 25 and the ten-play count
                // is between 0 and 9. Example: afterLeague 26 with count 4 sets true, while count
                // 10 or afterLeague 25 sets false.
                if ((int)result.battleResult.afterLeague > 25)
                {
                    if(result.battleResult.carnivBattleTenCount >= 0 && result.battleResult.carnivBattleTenCount < 10)
                    {
                        LobbyResult.isAssigningLeague = true;
                    }
                    else
                    {
                        LobbyResult.isAssigningLeague = false;
                    }
                }
                else
                {
                    LobbyResult.isAssigningLeague = false;
                }
                Ingame_Panel<Ingame_Result>.inst.SetResult(result.battleResult);
                if (GlobalData.playMode == PlayMode.SCENARIO)
                {
                    // In SCENARIO mode, a showRank of 1 also shows the scenario result.
                    if (result.battleResult.showRank == 1)
                    {
                        Ingame_Panel<Ingame_Result>.inst.SetResultSenario(true);
                    }
                }

                // serverCheckTime is a nullable flag, and null counts as false.
                if (result.battleResult.serverCheckTime != null)
                {
                    Ingame_Panel<Ingame_Result>.inst.SetServerClose((bool)result.battleResult.serverCheckTime);
                }
                else
                {
                    Ingame_Panel<Ingame_Result>.inst.SetServerClose(false);
                }
            }
            else
            {
                // Clearing the guard lets a later GetGameResult request the reward again.
                BanExitResult = false;
                PopUpControl.inst.Alert(string.Empty, "NULL RESULT");
            }
        }
    }

    /// <summary>
    /// Filters and classifies a chat message before sending it. The message is added to local chat
    /// only after the server accepts it. Null or empty text does nothing.
    /// </summary>
    public void SendChatMessage(string msg, ChatType chatType, int chatSubType = 0)
    {
        if (String.IsNullOrEmpty(msg))
            return;

        ArchLogger.Debug("[SendChatMessage]" + msg);

        if (BadWordController.Instance != null)
            msg = BadWordController.Instance.CheckAndReplace(msg, "Korean_Chat");

        // Once the game has ended, every message is sent as NONE. Otherwise, after PLAYEND, any
        // type but Hacking counts as a last word: it goes out as DEADWORD while nLastWordCount is
        // above 0, which decrements it, and is refused with a notice at 0.
        if (GlobalData.ThisGameEnd)
        {
            // 게임 끝났으면 무조건 일반채팅
            chatType = ChatType.NONE;
        }
        else if (GlobalData.ModeStatus == GameMode.PLAYEND && chatType != ChatType.Hacking)
        {
            // 게임 끝났는데 유언 아니면 무시
            if (nLastWordCount == 0)
            {
                if(Ingame_Panel<ChattingManager>.inst != null)
                    Ingame_Panel<ChattingManager>.inst.MakeChatLog(AllLogType.LOG, LocalizationDB.Dynamic("유언은 2번까지만 입력할 수 있습니다."), string.Empty);
                return;
            }
            nLastWordCount--;
            chatType = ChatType.DEADWORD;
        }
        // Under chat restriction, NONE and Emoji messages are not sent and a notice line is shown
        // instead. Other chat types still go out.
        if (Ingame.inst != null && Ingame.inst.game.IsChatRestricted)
        {
            // 밴인건 공지 이모지만 가능
            if (chatType == ChatType.NONE || chatType == ChatType.Emoji)
            {
                if (Ingame_Panel<ChattingManager>.inst != null)
                    Ingame_Panel<ChattingManager>.inst.ChatTextAdd(Ingame.inst.player.GetMyNickname(), LocalizationDB.Dynamic("밝고 아름다운 채팅창을 만들어 보아요."), ChatType.NOTICE);
                return;
            }
        }

        ingameClientComp.SendChatMessage(msg, chatType, chatSubType, delegate (IngameRequest req, object result) {
            if (result == null) {
                DebugIngameRequestFailed(req, "SendChatMessage");
                return;
            }

            // The filtered text is what appears locally. The in-game chat also passes it to
            // OnAdminChat.
            if (GlobalData.IsLoadedScene(SceneName.Lobby))
            {
                if (Lobby_Chatting.Instance != null)
                    Lobby_Chatting.Instance.UpdateChat(LobbyResult.user.nickname, msg);
            }
            else
            {
                if (Ingame_Panel<ChattingManager>.inst != null)
                {
                    Ingame_Panel<ChattingManager>.inst.ChatTextAdd(Ingame.inst.player.GetMyNickname(), msg, chatType, chatSubType);
                    Ingame_Panel<ChattingManager>.inst.OnAdminChat(msg);
                }
            }
        });
    }

    public void StartSearch()
    {
        // On failure the search is cancelled, and the response code is logged as a battle error
        // when a response exists. On success the result goes through EnqueueSearchResult.
        ingameClientComp.StartSearch(delegate (IngameRequest req, SearchResult res) {
            if (res == null) {
                DebugIngameRequestFailed(req, "StartSearch");
                MonoBehaviourInstance<SearchManager>.inst.CancelSearch();
                if (req != null && req.Response != null)
                {
                    BattleActionErrorType type = (BattleActionErrorType)req.Response.code;
                    Singleton<ArchFabric>.inst.logCustom(ArchFabric.CustomLog.BattleError, "ErrorType", (int)type, type.ToString(), "SearchError112");
                }
                else
                {
                    ArchLogger.Error("[Error] StartSearch :  response is null");
                }
                return;
            }

            EnqueueSearchResult(res);
        });
    }

    public void StartItemSearch(FieldItem fieldItem)
    {
        // Same enqueue path as StartSearch. On failure the search is not cancelled.
        ingameClientComp.StartItemSearch(fieldItem, delegate (IngameRequest req, SearchResult res) {
            if (res == null) {
                DebugIngameRequestFailed(req, "StartSearch");
                return;
            }

            EnqueueSearchResult(res);
        });
    }

    /// <summary>
    /// True while a move request is in flight, and StartMoveMap refuses new moves while it is set.
    /// The failure paths clear it, and ReviveForPractice sets and clears it around its own request.
    /// </summary>
    bool flagMoveMap = false;
    public void SetMovingMap(bool flag)
    {
        flagMoveMap = flag;
    }

    /// <summary>
    /// Requests a move to fieldType. A value of 0 is ignored and resting is ended first. Moving to
    /// the current field only closes the main collider, before the in-flight check.
    /// </summary>
    public void StartMoveMap(int fieldType)
    {
        if (fieldType == 0)
            return;

        if (MonoBehaviourInstance<CastingUI>.inst.GetRestStatus())
        {
            EndRest();
        }

        if (Ingame.inst.player.currentFieldType == fieldType)
        {
            MonoBehaviourInstance<Ingame_MainCollider>.Instance.Close();
            return;
        }

        if (flagMoveMap)
            return;

        // A hack in progress is cancelled on the server and its UI hidden before moving.
        if (MonoBehaviourInstance<IngameUIManager>.inst.panelHacking.IsOpened())
        {
            Instance.CancelHackingProgress();
            MonoBehaviourInstance<IngameUIManager>.inst.HideHackingUI(true);
        }

        // Set before the request, and cleared in this method only on failure. The success callback
        // leaves it as it is.
        SetMovingMap(true);
        ingameClientComp.MoveMap(fieldType, delegate (IngameRequest req, ActionResult result) {
            if (result == null) {
                SetMovingMap(false);

                DebugIngameRequestFailed(req, "StartMoveMap");
                return;
            }

            var fieldTypeData = GameDB.fieldType.Find(fieldType);
            // The response carries the countdown for the new field, which replaces the local one
            // when it is not negative.
            SetLeftTime((int)result.restrictRemainSec);
            Ingame.inst.player.SetCurrentFieldType(fieldType);
            Ingame_Panel<MoveMapEffect>.inst.OnStartMoveEffect(fieldType);

            if(Ingame_Panel<Ingame_RememberBox>.inst != null)
                Ingame_Panel<Ingame_RememberBox>.inst.ClearRememberBox();

            ProcessActionResult(result);

            if (MonoBehaviourInstance<Ingame_TreeNavigator>.inst != null)
                MonoBehaviourInstance<Ingame_TreeNavigator>.inst.UpdateCurrentMap();


            Singleton<EventLogger>.inst.LogMoveEvent(fieldType, Ingame.inst.player.SkinType);

            // A positive cool time from the server starts the move cooldown display.
            if (result.shiftFieldCoolTime > 0)
            {
                ArchLogger.DebugHighlight("[StartMoveMap] shiftFieldDuration = {0}", result.shiftFieldCoolTime);
                Ingame_Panel<Ingame_Basic>.inst.StartMoveCoolDown(result.shiftFieldCoolTime);
            }
        });
    }

    /// <summary>
    /// callback is invoked on both outcomes without a null check, so callers must pass one. On
    /// success the stance effect uses the new offence and defence.
    /// </summary>
    public void StartChangeStance(CharacterStance stance, System.Action<bool> callback)
    {
        if (MonoBehaviourInstance<CastingUI>.inst.GetRestStatus())
        {
            EndRest();
        }

        ingameClientComp.ChangeStance(stance, delegate (IngameRequest req, ActionResult result) {
            if (result == null) {
                callback(false);

                DebugIngameRequestFailed(req, "StartChangeStance");
                return;
            }

            ProcessActionResult(result);
            Ingame_Panel<EffectManager>.inst.OnStartStanceEffect(result.me.CharacterOffence, result.me.CharacterDefence);
            callback(true);
        });
    }

    /// <summary>
    /// Sends a player attack, optionally with a specialty. On success ProcessAttackResult starts
    /// the battle and applies the result. The specialty's status from the response is then applied
    /// to its context, when both the context and the status are found.
    /// </summary>
    private void SendAttackEnemy(string enemyUserNick, WeaponType weaponType, Specialty specialty = Specialty.NONE)
    {
        ingameClientComp.Attack(enemyUserNick, weaponType, specialty, delegate (IngameRequest req, ActionResult result) {
            if (result == null) {
                DebugIngameRequestFailed(req, "SendAttackEnemy");
                return;
            }
            ProcessAttackResult(result, weaponType);

            Ingame.inst.player.FindSkillContext(specialty, delegate (CharacterSkillContext ctx) {
                result.me.FindSkillStatus(specialty, delegate (BlackSurvival.Model.SkillStatus skillStatus) {
                    ctx.Update(skillStatus);
                    ctx.Activate(skillStatus);
                });
            });
        });
    }

    private void SendAttackMonster(int monsterClass, WeaponType weaponType, Specialty specialty = Specialty.NONE)
    {
        // Monster counterpart of SendAttackEnemy, identifying the target by monster class instead
        // of nickname.
        ingameClientComp.AttackMonster(weaponType, specialty, monsterClass, delegate (IngameRequest req, ActionResult result) {
            if (result == null) {
                DebugIngameRequestFailed(req, "SendAttackMonster");
                return;
            }
            ProcessAttackResult(result, weaponType);

            Ingame.inst.player.FindSkillContext(specialty, delegate (CharacterSkillContext ctx) {
                result.me.FindSkillStatus(specialty, delegate(BlackSurvival.Model.SkillStatus skillStatus) {
                    ctx.Update(skillStatus);
                    ctx.Activate(skillStatus);
                });
            });
        });
    }

    /// <summary>
    /// monsterClass 0 means a player target named by enemyUserNick. Any other value is a monster
    /// class, and the nickname is not used.
    /// </summary>
    public void StartAttack(int monsterClass, string enemyUserNick, WeaponType weaponType)
    {
        if (monsterClass == 0)
            SendAttackEnemy(enemyUserNick, weaponType);
        else
            SendAttackMonster(monsterClass, weaponType);
    }

    public void UseAbilityMultiAttack(int monsterClass, string enemyUserNick, WeaponType weaponType)
    {
        // The multi-attack specialty is sent only against players. A monster class makes this do
        // nothing.
        if (monsterClass != 0) return;
        SendAttackEnemy(enemyUserNick, weaponType, Specialty.BATTLE_17VS1);
    }

    public void UseAbilityThrow(int monsterClass, string enemyUserNick, WeaponType weaponType)
    {
        if (monsterClass != 0)
            SendAttackMonster(monsterClass, weaponType, Specialty.THROW);
        else
            SendAttackEnemy(enemyUserNick, weaponType, Specialty.THROW);
    }

    public void UseAbilityTorpedo(int monsterClass, string enemyUserNick, WeaponType weaponType)
    {
        if (monsterClass != 0)
            SendAttackMonster(monsterClass, weaponType, Specialty.HUMAN_TORPEDO);
        else
            SendAttackEnemy(enemyUserNick, weaponType, Specialty.HUMAN_TORPEDO);
    }

    public void UseCombatAbility(int monsterClass, string enemyUserNick, WeaponType weaponType, Specialty specialty)
    {
        if (monsterClass != 0)
            SendAttackMonster(monsterClass, weaponType, specialty);
        else
            SendAttackEnemy(enemyUserNick, weaponType, specialty);
    }

    /// <summary>
    /// Handle 장비
    /// </summary>
    /// <param name="targetItem"></param>
    public void GetItemInFoundItems(FieldItem targetItem)
    {
        // Picks up an item from the found-items popup. On success it logs the pickup, applies the
        // result, scrolls the inventory and refreshes the remember box. The popup then drops the
        // item, closing the collider when no hand items remain or reopening otherwise.
        if(targetItem == null)
        {
            ArchLogger.Error("[Ingame_Socket.GetFindItem] targetItem is null");
            return;
        }

        ingameClientComp.TakeFindItem(targetItem.fieldItemCode, delegate (IngameRequest req, ActionResult result) {
            if (result == null)
            {
                Ingame_Panel<Ingame_ItemPopup>.inst.SetItemPopUpStatus(ItemPopupStatus.FAILED);
                DebugIngameRequestFailed(req, "[TakeFindItem ERROR]");
                return;
            }
            Singleton<EventLogger>.inst.LogItemEvent(EventLogger.ItemActionType.GOT, targetItem.fieldItemCode);
            ProcessActionResult(result, true);

            MonoBehaviourInstance<InventoryRotate>.Instance.SetInventoryPosition(Ingame_Panel<Ingame_Basic>.inst.GetSelectItemNumber(targetItem.item));
            Ingame_Panel<Ingame_RememberBox>.inst.SetRememberBox(result.me.memoryFieldItem);

            // 아이템 팝업에서 해당 아이템을 없앰.
            Ingame_Panel<Ingame_ItemPopup>.inst.ClearHandItem(targetItem.fieldItemCode);
            Ingame_Panel<Ingame_ItemPopup>.inst.SetItemPopUpStatus(ItemPopupStatus.SUCCESS);
           
            if (Ingame_Panel<Ingame_ItemPopup>.inst.IsEmptyHandItems())
            {
                MonoBehaviourInstance<Ingame_MainCollider>.Instance.Close();
                return;
            }

            Ingame_Panel<Ingame_ItemPopup>.inst.SetItemPopUpStatus(ItemPopupStatus.OPENED);

        });
    }

    public void GetFindItem(FieldItem targetItem)
    {
        // Same request as GetItemInFoundItems, but the popup is marked SUCCESS before the result
        // is applied, and its hand items are left untouched.
        if (targetItem == null)
        {
            ArchLogger.Error("[Ingame_Socket.GetFindItem] targetItem is null");
            return;
        }

        ingameClientComp.TakeFindItem(targetItem.fieldItemCode, delegate (IngameRequest req, ActionResult result) {
            if (result == null)
            {
                Ingame_Panel<Ingame_ItemPopup>.inst.SetItemPopUpStatus(ItemPopupStatus.FAILED);
                DebugIngameRequestFailed(req, "[TakeFindItem ERROR]");
                return;
            }

            Singleton<EventLogger>.inst.LogItemEvent(EventLogger.ItemActionType.GOT, targetItem.fieldItemCode);
            Ingame_Panel<Ingame_ItemPopup>.inst.SetItemPopUpStatus(ItemPopupStatus.SUCCESS);
            ProcessActionResult(result, true);

            MonoBehaviourInstance<InventoryRotate>.Instance.SetInventoryPosition(Ingame_Panel<Ingame_Basic>.inst.GetSelectItemNumber(targetItem.item));
            Ingame_Panel<Ingame_RememberBox>.inst.SetRememberBox(result.me.memoryFieldItem);
        });
    }
    /// <summary>
    /// Handle 보급품
    /// </summary>
    /// <param name="supplyItem"></param>
    public void GetSupplyItem(FieldItem supplyItem)
    {
        // Supply-item pickup. It logs, applies the result, scrolls the inventory and refreshes the
        // remember box, without touching the item popup.
        if (supplyItem == null)
        {
            ArchLogger.Error("[Ingame_Socket.GetSupplyItem] supplyItem is null");
            return;
        }
        ingameClientComp.TakeSupplyItem(supplyItem.fieldItemCode, delegate (IngameRequest req, ActionResult result) {
            if (result == null)
            {
                DebugIngameRequestFailed(req, "[TakeSupplyItem ERROR]");
                return;
            }

            Singleton<EventLogger>.inst.LogItemEvent(EventLogger.ItemActionType.GOT, supplyItem.fieldItemCode);
            ProcessActionResult(result, true);

            MonoBehaviourInstance<InventoryRotate>.Instance.SetInventoryPosition(Ingame_Panel<Ingame_Basic>.inst.GetSelectItemNumber(supplyItem.item));
            Ingame_Panel<Ingame_RememberBox>.inst.SetRememberBox(result.me.memoryFieldItem);
        });
    }

    /// <summary>
    /// Handle scrap
    /// </summary>
    public void DumpFindItem(string fieldItemCode)
    {
        // On success, a NO_GOT item event is logged only when the popup still holds a hand item.
        // The result is then applied, the collider closed and the dump sound played.
        ingameClientComp.DumpFindItem(fieldItemCode, delegate (IngameRequest req, ActionResult result) {
            if (result == null) {
                Ingame_Panel<Ingame_ItemPopup>.inst.SetItemPopUpStatus(ItemPopupStatus.FAILED);
                DebugIngameRequestFailed(req, "DumpFindItem");
                return;
            }

            var handItem = Ingame_Panel<Ingame_ItemPopup>.inst.GetHandItem(string.Empty);
            if (handItem != null)
            {
                Singleton<EventLogger>.inst.LogItemEvent(EventLogger.ItemActionType.NO_GOT, fieldItemCode);
            }

            Ingame_Panel<Ingame_ItemPopup>.inst.SetItemPopUpStatus(ItemPopupStatus.SUCCESS);
            ProcessActionResult(result);
            MonoBehaviourInstance<Ingame_MainCollider>.Instance.Close();
            SoundManager.Instance.PlaySoundFX(SoundFXType.ITEM_DUMP); 
        });
    }

    public void UseMyItem(ItemData itemData)
    {
        // Validates and routes an inventory item use. Some types open a casting UI whose
        // completion calls RequestUseItem, and others are sent at once. Each refusal marks the
        // popup FAILED and returns.
        if (itemData == null)
        {
            Ingame_Panel<Ingame_ItemPopup>.inst.SetItemPopUpStatus(ItemPopupStatus.FAILED);
            Ingame_Panel<Ingame_ItemPopup>.inst.Vibration(LocalizationDB.Dynamic("통신에러발생"));
            return;
        }

        // 드래그 중에 기절했을 시를 대비해 코드를 넣음
        if (MonoBehaviourInstance<CastingUI>.inst.GetRestStatus())
        {
            Ingame_Panel<Ingame_ItemPopup>.inst.SetItemPopUpStatus(ItemPopupStatus.FAILED);
            EndRest();
        }

        // Food is first checked against the status-icon panel's usability rule.
        if (itemData.itemType == ItemType.HEALTH_FOOD || itemData.itemType == ItemType.STAMINA_FOOD)
        {
            if (MonoBehaviourInstance<PanelStatusIcon>.inst.IsRecoveryItemUsable(itemData) == false)
            {
                SoundManager.Instance.PlaySoundFX(SoundFXType.UI_CHAT);
                Ingame_Panel<Ingame_ItemPopup>.inst.SetItemPopUpStatus(ItemPopupStatus.FAILED);
                Ingame_Panel<Ingame_ItemPopup>.inst.Vibration(LocalizationDB.Dynamic("아직 사용할 수 없어"));
                return;
            }
        }

        // Item code 53009 takes its own path. With the hacking panel open and enabled, it is
        // refused. With no casting UI open, it needs at least 31 stamina, asks the server's hack
        // status, then runs a USE_ITEM_SKILL cast whose end sends RequestUseItem.
        if (itemData.code == 53009)
        {
            if (MonoBehaviourInstance<IngameUIManager>.inst.panelHacking.IsOpened())
            {
                Ingame_Panel<Ingame_ItemPopup>.inst.SetItemPopUpStatus(ItemPopupStatus.FAILED);
                if (MonoBehaviourInstance<IngameUIManager>.inst.panelHacking.isEnable)
                {
                    Ingame_Panel<Ingame_ItemPopup>.inst.Vibration(LocalizationDB.Dynamic("현재 해킹을 진행중입니다."));
                    return;
                }
            }
            else if (!MonoBehaviourInstance<CastingUI>.inst.IsOpened())
            {
                if (Ingame.inst.player.ability.stamina < 31f)
                {
                    Ingame_Panel<Ingame_ItemPopup>.inst.SetItemPopUpStatus(ItemPopupStatus.FAILED);
                    MakeActionLog(LocalizationDB.Dynamic("스테미너가 부족합니다."));
                    return;
                }

                ingameClientComp.CheckHackStatus(delegate (IngameRequest req, ActionResult result) {
                    if (result == null)
                    {
                        Ingame_Panel<Ingame_ItemPopup>.inst.SetItemPopUpStatus(ItemPopupStatus.FAILED);
                        DebugIngameRequestFailed(req, "[CheckHackingStatus ERROR]");
                        return;
                    }

                    Ingame_Panel<Ingame_ItemPopup>.inst.SetItemPopUpStatus(ItemPopupStatus.SUCCESS);
                    MonoBehaviourInstance<Ingame_MainCollider>.Instance.Close();

                    // Status becomes FieldCasting only outside a battle. The cast's end returns it
                    // to Idle only if it is still FieldCasting, so a battle started meanwhile is
                    // kept.
                    if (Ingame.inst.game.gameStatus != GameContext.IngameStatus.Battle)
                      Ingame.inst.game.gameStatus = GameContext.IngameStatus.FieldCasting;
 
                    MonoBehaviourInstance<CastingUI>.inst.ShowUI(CastingType.USE_ITEM_SKILL, delegate () {
                        if (Ingame.inst.game.gameStatus == GameContext.IngameStatus.FieldCasting)
                            Ingame.inst.game.gameStatus = GameContext.IngameStatus.Idle;
                        RequestUseItem(itemData);

                    }, itemData.GetIconTexture());
                });
                return;
            }
            else
            {
                ArchLogger.Error("[UseMyItem] Already opened the skill casting popup");
            }
        }

        // Health food is refused at full health. Bullets need an equipped gun and arrows a bow.
        // Traps and special items use their casting types. Stamina food and every other type are
        // requested at once.
        switch (itemData.itemType)
        {
            case ItemType.HEALTH_FOOD:
                if (Ingame.inst.player.IsFullHealth())
                {
                    Ingame_Panel<Ingame_ItemPopup>.inst.SetItemPopUpStatus(ItemPopupStatus.FAILED);
                    Ingame_Panel<Ingame_ItemPopup>.inst.Vibration(LocalizationDB.Dynamic("아직 사용할 수 없어"));
                }
                else
                {
                    ShowCastingUI(CastingType.USE_ITEM, itemData);
                }
                break;
            case ItemType.AMMO_BULLET:
                if (Ingame.inst.player.GetEquipedWeaponType() == WeaponType.GUN)
                    ShowCastingUI(CastingType.BULLET_LOAD, itemData);
                else
                {
                    Ingame_Panel<Ingame_ItemPopup>.inst.SetItemPopUpStatus(ItemPopupStatus.FAILED);
                    Ingame_Panel<Ingame_ItemPopup>.inst.Vibration(LocalizationDB.Dynamic("사용할 수 없어"));
                }
                break;
            case ItemType.AMMO_ARROW:
                if (Ingame.inst.player.GetEquipedWeaponType() == WeaponType.BOW)
                    ShowCastingUI(CastingType.ARROW_LOAD, itemData);
                else
                {
                    Ingame_Panel<Ingame_ItemPopup>.inst.SetItemPopUpStatus(ItemPopupStatus.FAILED);
                    Ingame_Panel<Ingame_ItemPopup>.inst.Vibration(LocalizationDB.Dynamic("사용할 수 없어"));
                }
                break;
            case ItemType.TRAP:
                ShowCastingUI(CastingType.TRAP, itemData);
                break;
            case ItemType.SPECIAL:
                ShowCastingUI(CastingType.USE_ITEM_SKILL, itemData);
                break;
            default:
                RequestUseItem(itemData);
                break;
        }
    }

    /// <summary>
    /// Closes the item popup and opens a cast. When the cast finishes, a FieldCasting status goes
    /// back to Idle and the item use is requested.
    /// </summary>
    void ShowCastingUI(CastingType type, ItemData itemData)
    {
        Ingame_Panel<Ingame_ItemPopup>.inst.close();
        MonoBehaviourInstance<CastingUI>.inst.ShowUI(type, delegate () {
            if (Ingame.inst.game.gameStatus == GameContext.IngameStatus.FieldCasting)
                Ingame.inst.game.gameStatus = GameContext.IngameStatus.Idle;
            RequestUseItem(itemData);

        }, itemData.GetIconTexture());
    }

    /// <summary>
    /// Sends the item use. On success it applies the result, closes the collider, marks the popup
    /// and removes one hand item. The use log is then written unless a hack success or a use-item
    /// specialty handles the message.
    /// </summary>
    void RequestUseItem(ItemData itemData)
    {
        ingameClientComp.UseMyItem(itemData.code, delegate (IngameRequest req, UseInventoryItemResult result) {
            if (result == null) {
                Ingame_Panel<Ingame_ItemPopup>.inst.SetItemPopUpStatus(ItemPopupStatus.FAILED);
                DebugIngameRequestFailed(req, "[UseMyItem ERROR]");
                return;
            }

            Ingame.inst.eventManager.UseItem(itemData);

            ProcessActionResult(result, true);
            MonoBehaviourInstance<Ingame_MainCollider>.Instance.Close();

            Ingame_Panel<Ingame_ItemPopup>.inst.SetItemPopUpStatus(ItemPopupStatus.SUCCESS);
            Ingame_Panel<Ingame_ItemPopup>.inst.ClearOneHandItem();

            var fieldTypeData = GameDB.fieldType.Find(Ingame.inst.player.currentFieldType);

            #region Action Log
            HackResult hackResult = HackResult.NONE;
            WeaponEnhanceResult weaponEnhanceResult = WeaponEnhanceResult.NONE;
            float healthAmount = result.increaseHealth;
            float staminaAmount = result.increaseStamina;
            int coolTime = result.hackCoolTime;

            #region client control action log sound
            // A hack SUCCESS opens the hacking UI, whose completion calls UnLockMap, and ends the
            // callback with no use log. The failure kinds play the fail sound and are kept for the
            // log.
            if (result.hackResult != null)
            {
                switch (result.hackResult)
                {
                    case HackResult.SUCCESS:
                        MonoBehaviourInstance<IngameUIManager>.inst.ShowHackingUI(delegate()
                        {
                            UnLockMap();
                        });
                        return;
                    case HackResult.PC_BROKEN:
                    case HackResult.DEAD:
                    case HackResult.FAIL:
                    case HackResult.COOL_TIME:
                        SoundManager.Instance.PlaySoundFX(SoundFXType.USE_LAPTOP_FAIL);
                        break;
                }
                hackResult = (HackResult)result.hackResult;
            }

            if (result.weaponEnhanceResult != null)
            {
                weaponEnhanceResult = (WeaponEnhanceResult)result.weaponEnhanceResult;
            }
            #endregion
            // 해당 아이템을 가지고 있는 능력(특수능력)일 때 active코드레벨에서 메시지 보내고 끝냄
            var list = result.me.CharData.FindCharacterSpecialties();
            // When any of the player's specialties has UseItem as its log trigger, the generic use
            // log is skipped.
            if (list.Exists(data => data.specialtyData.logTriggerSpecial == BattleActionLogSequence.UseItem))
            {
                return;
            }

            ingameActionLogger.MakeUseItemLog(itemData, fieldTypeData, hackResult, weaponEnhanceResult, healthAmount, staminaAmount, coolTime);
            #endregion
        });
    }

    public void UnEquipMyItem(string fieldItemCode)
    {
        // Resting ends before unequipping. On success the result is applied, the take-off sound
        // plays and the collider closes.
        if(MonoBehaviourInstance<CastingUI>.inst.GetRestStatus())
        {
            EndRest();
        }

        ingameClientComp.UnEquip(fieldItemCode, delegate (IngameRequest req, ActionResult result) {
            if (result == null) {
                DebugIngameRequestFailed(req, "UnEquipMyItem");
                return;
            }
            
            ProcessActionResult(result, true);
            SoundManager.Instance.PlaySoundFX(SoundFXType.ITEM_TAKEOFF);
            MonoBehaviourInstance<Ingame_MainCollider>.Instance.Close();
        });
    }

    public void DropMyItem(FieldItem targetItem)
    {
        // Resting ends before the null check. A null item is reported to analytics as
        // NO_ITEM_EXISTS and no request is sent.
        if (MonoBehaviourInstance<CastingUI>.inst.GetRestStatus())
        {
            EndRest();
        }

        if(targetItem == null)
        {
            ArchLogger.Error("[discardItem] dropItemCode is null");
            Singleton<ArchFabric>.inst.logCustom(ArchFabric.CustomLog.BattleError, "ErrorType", BattleActionErrorType.NO_ITEM_EXISTS, BattleActionErrorType.NO_ITEM_EXISTS.ToString(), "discardItem112");
            return;
        }
        ingameClientComp.DropMyItem(targetItem.fieldItemCode, delegate (IngameRequest req, ActionResult result) {
            if (result == null) {
                Ingame_Panel<Ingame_ItemPopup>.inst.SetItemPopUpStatus(ItemPopupStatus.FAILED);
                DebugIngameRequestFailed(req, "DropMyItem");
                return;
            }

            Singleton<EventLogger>.inst.LogItemEvent(EventLogger.ItemActionType.DUMPED, targetItem.fieldItemCode);
            Ingame_Panel<Ingame_ItemPopup>.inst.SetItemPopUpStatus(ItemPopupStatus.SUCCESS);
            ProcessActionResult(result, true);
        });
    }

    /// <summary>
    /// Crafts targetItemCode from two materials. On success the craft window closes and the result
    /// is applied. The item popup reopens on the new item with inventory buttons, the find effect
    /// uses the item's grade, and the inventory scrolls to it.
    /// </summary>
    public void MixMyItem(int materialCode1, int materialCode2, int targetItemCode)
    {
        if (MonoBehaviourInstance<CastingUI>.inst.GetRestStatus())
        {
            EndRest();
        }

        ingameClientComp.MakeNewItem(materialCode1, materialCode2, targetItemCode, delegate (IngameRequest req, ActionResult result) {
            if (result == null)
            {
                DebugIngameRequestFailed(req, "MixMyItem");
                return;
            }

            Singleton<EventLogger>.inst.LogItemEvent(EventLogger.ItemActionType.MADE, targetItemCode.ToString());
            SoundManager.Instance.PlaySoundFX(SoundFXType.ITEM_TAKEOFF);
            Ingame_Panel<Ingame_MakeItem>.inst.close();
            // A FieldItem carrying only the item code is all the popup's button setup receives.
            FieldItem newItem = new FieldItem();
            newItem.item = targetItemCode;
            ProcessActionResult(result, true);
            Ingame_Panel<Ingame_ItemPopup>.inst.ClearOneHandItem();
            Ingame_Panel<Ingame_ItemPopup>.inst.SetItemBasic(Ingame_Panel<Ingame_Basic>.inst.GetSelectItem(targetItemCode), true);
            Ingame_Panel<Ingame_ItemPopup>.inst.SetItemBtnStatus(Ingame_ItemPopup.PopupType.Inventory, newItem);
            Ingame_Panel<Ingame_ItemPopup>.inst.openPopup();
            ItemData itemData = GameDB.item.Find(targetItemCode);
            Ingame_Panel<EffectManager>.inst.OnStartFindItem((byte)itemData.itemGrade);
            MonoBehaviourInstance<InventoryRotate>.Instance.SetInventoryPosition(Ingame_Panel<Ingame_Basic>.inst.GetSelectItemNumber(targetItemCode));
        });
    }

    public void StartRest(CastingType _Type, System.Action callback)
    {
        // Does nothing while already resting. callback may be null, and it runs only on success,
        // without the RestResult.
        if (MonoBehaviourInstance<CastingUI>.inst.GetRestStatus())
        {
            return;
        }
        
        ingameClientComp.StartRest(_Type, delegate (IngameRequest req, RestResult result) {
            if (result == null) {
                DebugIngameRequestFailed(req, "StartRest");
                return;
            }

            if (callback != null)
                callback();
        });
    }

    public void GetRestInfomation(System.Action<RestResult> callback)
    {
        // Same already-resting guard as StartRest. On success the RestResult is passed to
        // callback, which may be null.
        if (MonoBehaviourInstance<CastingUI>.inst.GetRestStatus())
        {
            return;
        }

        ingameClientComp.GetRestInfomation(delegate (IngameRequest req, RestResult result) {
            if (result == null) {
                DebugIngameRequestFailed(req, "GetRestInfomation");
                return;
            }

            if (callback != null)
                callback(result);
        });
    }
    public void EndRest()
    {
        // Casts that are not cancel-type end only on the UI side, with no request. Cancel-type
        // casts go through RequestEndRest.
        if(MonoBehaviourInstance<CastingUI>.inst.IsCancelType() == false)
        {
            MonoBehaviourInstance<CastingUI>.inst.OnEventEndRest();
            return;
        }

        RequestEndRest();
    }

    public void EndCast()
    {
        // Acts only on cancel-type casts. Other casts keep running.
        if (MonoBehaviourInstance<CastingUI>.inst.IsCancelType() == false)
            return;

        RequestEndRest();
    }

    public void RequestEndRest()
    {
        // DURATION_POTENTIAL casts end locally without a request. Others send EndRest and, after
        // applying the result, end the UI if the cast is still cancel-type and not
        // DURATION_POTENTIAL.
        if (MonoBehaviourInstance<CastingUI>.inst.getCastingType() == CastingType.DURATION_POTENTIAL)
        {
            MonoBehaviourInstance<CastingUI>.inst.OnEventEndRest();
            return;
        }

        ingameClientComp.EndRest(delegate (IngameRequest req, ActionResult result) {
            if (result == null) {
                DebugIngameRequestFailed(req, "EndRest");
                return;
            }

            ProcessActionResult(result);

            if (MonoBehaviourInstance<CastingUI>.inst.IsCancelType() && 
                MonoBehaviourInstance<CastingUI>.inst.getCastingType() != CastingType.DURATION_POTENTIAL)
            {
                MonoBehaviourInstance<CastingUI>.inst.OnEventEndRest();
            }
        });
    }

    public void UseFieldSkill(CharacterSkillContext ctx)
    {
        // Sends the context's activated specialty. The response's optional parts are each applied
        // when present: release damage, minimap data, map opening, enemies, inventory and fight
        // results. Skill status, logs and the action result follow.
        var data = ctx.characterSpecialtyData;
        ingameClientComp.UseFieldSkill(ctx.GetActivatedSpecialty(), delegate (IngameRequest req, UseFieldSkillResult result) {
            if (result == null) {
                DebugIngameRequestFailed(req, "UseFieldSkill");
                return;
            }

            // A releaseDamage value picks one of two messages, depending on whether the player
            // died from it.
            if (result.releaseDamage != null)
            {
                if (result.me.characterAbility.isDead)
                {
                    MakeActionLog(LocalizationDB.StringFormat("시셀라자살", (int)result.releaseDamage));
                }
                else
                {
                    MakeActionLog(LocalizationDB.StringFormat("시셀라해방", (int)result.releaseDamage));
                }
            }

            Ingame.inst.game.EnableMinimapSkill(null, result.superEyeResult, result.hideAndSeekPlaces);
            // Character locations also bring the monster locations and the field radar.
            if (result.charLocation != null && result.charLocation.Count > 0)
            {
                Ingame.inst.game.EnableMinimapSkill(null, result.monsterLocation, null);
                Ingame.inst.game.UseFieldRader(result.charLocation);
            }

            if (result.openMap)
            {
                Ingame_Panel<Ingame_Basic>.inst.ViewMap();
            }

            if (result.enemyInformations != null && result.enemyInformations.Count > 0)
            {
                for (int i = 0; i < result.enemyInformations.Count; i++)
                {
                    Ingame.inst.game.EnemyFindUpdated(result.enemyInformations[i]);
                }
            }

            // A returned inventory replaces the player's inventory and the slot display, and the
            // result's enemyCount is set to 0.
            if (result.inventory != null)
            {
                Ingame.inst.player.inventory = result.inventory;
                Ingame_Panel<Ingame_Basic>.inst.SetItem(result.inventory.FieldItems);
                result.enemyCount = 0;
            }

            result.me.FindSkillStatus(data.specialty, delegate (SkillStatus skillStatus) {
                // The remaining-duration potential UI is shown for Potential-type skills other
                // than ACCELATE that still have time left.
                if (data.specialtyData.activateType == SkillActivateType.Potential && 
                    data.specialty != Specialty.ACCELATE &&
                    skillStatus.remainDuration > 0)
                {
                    MonoBehaviourInstance<CastingUI>.inst.ShowPotentialUI((int)skillStatus.remainDuration, data.GetIconSprite());
                }
                ctx.Update(skillStatus);
                ctx.Activate(skillStatus);
            });

            if (result.myFightResult != null)
            {
                skillActionLogger.MakeFieldSkillLog(result, true);
            }
            else
            {
                skillActionLogger.MakeFieldSkillLog(result, false);
            }
            skillActionLogger.FlushAll();

            // Per-target battle logs use a fresh logger and skip the player's own nickname in the
            // map.
            if (result.myFightResult != null && result.enemyFightResultMap != null && result.enemyFightResultMap.Count > 0)
            {
                var battleLogger = new BattleActionLogger();
                foreach (var item in result.enemyFightResultMap)
                {
                    var targetNick = item.Key;
                    if (targetNick.Equals(Ingame.inst.player.GetMyNickname()))
                        continue;

                    var targetFightResult = item.Value;
                    battleLogger.BattleLog(result.myFightResult, targetFightResult, BattleActionLogger.BattleType.MyAttack, targetNick);
                    battleLogger.FlushAll();
                }
            }

            ProcessActionResult(result);

            // PublicMark skills announce themselves with a public chat carrying the specialty
            // name, using the current field type as the subtype.
            if (ctx.GetVarietyLocation() == VarietyLocation.NONE)
                return;
            if (ctx.GetVarietyLocation() == VarietyLocation.PublicMark)
                SendChatMessage(ctx.GetSpecialty().ToString(), ChatType.Public, Ingame.inst.player.currentFieldType);
        });
    }

    public void ViewFieldSkill(Specialty specialty)
    {
        // NONE is ignored. A PublicMark skill is not viewed here, and other skills request their
        // location kind through FindEverythingLocation.
        if (specialty == Specialty.NONE)
            return;

        Ingame.inst.player.FindSkillContext(specialty, delegate (CharacterSkillContext ctx) {
            if (ctx.GetVarietyLocation() == VarietyLocation.PublicMark)
                return;

            FindEverythingLocation((int)ctx.GetVarietyLocation());
        });
    }

    public void ShowPassCodeEnter()
    {
        // Switches to PASSCODE mode and closes the basic panel. It instantiates the hacking camera
        // prefab under the HackObject child of the background's parent, at local origin with the
        // initial scale, removes the background, and keeps an ensured CheckHackStatus in
        // checkHackStatus.
        GlobalData.ModeStatus = GameMode.PASSCODE;

        Ingame_Panel<Ingame_Basic>.inst.close();

        var prefab = Resources.Load("Effect/Hacking/Hacking_Camera_Obj") as GameObject;
        var obj = Instantiate(prefab) as GameObject;
        obj.transform.parent = MonoBehaviourInstance<BackGroundMapEffect>.Instance.transform.parent.FindChild("HackObject");
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = GlobalConfig.scale_Init;
        MonoBehaviourInstance<BackGroundMapEffect>.Instance.RemoveBG();
        if (obj.GetComponent<CheckHackStatus>() == null)
        {
            obj.AddComponent<CheckHackStatus>();
        }
        checkHackStatus = obj.GetComponent<CheckHackStatus>();
    }

    public void CancelHackingProgress()
    {
        // Cancels a hack in progress on the server. Only failures are acted on.
        ingameClientComp.CancelHackingProgress(delegate (IngameRequest req, object result) {
            if (result == null) {
                DebugIngameRequestFailed(req, "CancelHackingProgress");
                return;
            }
        });
    }

    public void AllKillPassCode()
    {
        // Submits the pass code. On success only the password sound plays here.
        ingameClientComp.EnterPassCode(delegate (IngameRequest req, ActionResult result) {
            if (result == null) {
                DebugIngameRequestFailed(req, "AllKillPassCode");
                return;
            }
            SoundManager.Instance.PlaySoundFX(SoundFXType.USE_PASSWORD);
        });
    }

    public void DestroyHackScene(bool flag = true)
    {
        // Acts only when a hack scene exists. It switches the background to 11 and destroys the
        // hack object. When flag is true and the game has not ended, it starts this player's win
        // sequence after 0.05 s.
        if (checkHackStatus != null)
        {
            MonoBehaviourInstance<BackGroundMapEffect>.Instance.ChangeBackGround(11);
            Destroy(checkHackStatus.gameObject);
            if (flag == true && GlobalData.ThisGameEnd == false)
            {
                StartCoroutine(WinStart(Ingame.inst.player.GetMyNickname(), 0.05f));
            }
        }
    }

    public void TakeEnemyItem(string fieldItemCode)
    {
        // Takes an item from an enemy corpse. On success the result is applied, the collider
        // closed and the corpse panel cleared.
        ingameClientComp.TakeEnemyItem(fieldItemCode, delegate (IngameRequest req, ActionResult result){
            if (result == null)
            {
                DebugIngameRequestFailed(req, "TakeEnemyItem");
                return;
            }

            ProcessActionResult(result, true);
            MonoBehaviourInstance<Ingame_MainCollider>.Instance.Close();
            Ingame_Panel<Ingame_Corpse>.inst.ClearCorpseItem();
        });
    }

    public void AbandonDeadEnemy()
    {
        // Leaves an enemy corpse. EnqueueSearchResult also calls this to drop a corpse find that a
        // newer result replaces.
        ingameClientComp.AbandonDeadEnemy(delegate (IngameRequest req, ActionResult result){
            if (result == null)
            {
                DebugIngameRequestFailed(req, "AbandonDeadEnemy");
                return;
            }
            MonoBehaviourInstance<Ingame_MainCollider>.Instance.Close();
            Ingame_Panel<Ingame_Corpse>.inst.ClearCorpseItem();
        });
    }


    public void TakeMonsterItem(string fieldItemCode)
    {
        // Monster-corpse version of TakeEnemyItem.
        ingameClientComp.TakeMonsterItem(fieldItemCode, delegate (IngameRequest req, ActionResult result){
            if (result == null)
            {
                DebugIngameRequestFailed(req, "TakeMonsterItem");
                return;
            }

            ProcessActionResult(result, true);
            MonoBehaviourInstance<Ingame_MainCollider>.Instance.Close();
            Ingame_Panel<Ingame_Corpse>.inst.ClearCorpseItem();
        });
    }

    public void AbandonDeadMonster()
    {
        // Leaves a monster corpse. EnqueueSearchResult also calls this for replaced finds.
        ingameClientComp.AbandonDeadMonster(delegate (IngameRequest req, ActionResult result){
            if (result == null)
            {
                DebugIngameRequestFailed(req, "AbandonDeadMonster");
                return;
            }
            MonoBehaviourInstance<Ingame_MainCollider>.Instance.Close();
            Ingame_Panel<Ingame_Corpse>.inst.ClearCorpseItem();
        });
    }

    public void BattleStatus()
    {
        // Fetches every player's status and passes it to the state UI.
        ingameClientComp.ShowBattleStatus(delegate (IngameRequest req, BattleStatusResult result){
            if (result == null)
            {
                DebugIngameRequestFailed(req, "BattleStatus");
                return;
            }

            Ingame.inst.state.UpdatePlayerStatus(result.fieldCharacterStatus);
        });
    }

    public void FindEverythingLocation(int varietyLocation)
    {
        // NONE is ignored. Each non-null part of the response updates its minimap layer: public
        // icons, radar counts, robots, corpses, monsters and AI positions.
        if (varietyLocation == (int)VarietyLocation.NONE)
        {
            return;
        }

        ArchLogger.Debug("FindEverythingLocation" + ((VarietyLocation)varietyLocation).ToString());
        EverythingLocation result;
        ingameClientComp.EverythingLocation(varietyLocation, delegate (IngameRequest req, EverythingLocation _result) {
            if (_result == null) {
                DebugIngameRequestFailed(req, "EverythingLocation");
                return;
            }

            result = _result;
            if (result.publicLocation != null)
            {
                Ingame.inst.game.EnableMinimapIcon(result.publicLocation);
            }
            if (result.fieldTypeAndCharacterCount != null)
            {
                Ingame.inst.game.UseFieldRader(result.fieldTypeAndCharacterCount);
            }
            if (result.installedRobots != null)
            {
                Ingame.inst.game.SetMinimapRobot(result.installedRobots);
            }
            if (result.corpseLocation != null)
            {
                Ingame.inst.game.EnableMinimapSkill(result.corpseLocation, null, null);
            }
            if (result.monsterLocation != null)
            {
                Ingame.inst.game.EnableMinimapSkill(null, result.monsterLocation, null);
            }
            if (result.enemyInformations != null)
            {
                Ingame_Panel<Ingame_MiniMap>.inst.SetAiPosition(result.enemyInformations);
            }
        });
    }

    public void FreeFieldItem(int itemCode)
    {
        // Frees a field item by code and applies the returned result.
        ingameClientComp.FreeFieldItem(itemCode, delegate (IngameRequest req, ActionResult result){
            if (result == null)
            {
                DebugIngameRequestFailed(req, "FreeFieldItem");
                return;
            }
            ProcessActionResult(result);
        });
    }

    public void MakeWound()
    {
        // Requests a wound for the player and applies the returned result.
        ingameClientComp.MakeWound(delegate (IngameRequest req, ActionResult result) {
            if (result == null) {
                DebugIngameRequestFailed(req, "MakeWound");
                return;
            }
            ProcessActionResult(result);
        });
    }

    public void TargetingEnemy(string nickname)
    {
        // Marks the named enemy as the target. Only failures are acted on.
        ingameClientComp.TargetingEnemy(nickname, delegate (IngameRequest req, ActionResult result) {
            if (result == null) {
                DebugIngameRequestFailed(req, "TargetingEnemy");
                return;
            }
        });
    }

    public void UnLockMap()
    {
        // Completes a successful hack. It marks the result panel, resets the countdown to 180 s,
        // resets field information when Ingame exists, refreshes the alert, and logs a hack
        // SUCCESS use with no item or field.
        ingameClientComp.UnlockMap(delegate (IngameRequest req, ActionResult result) {
            if (result == null) {
                DebugIngameRequestFailed(req, "UnlockMap");
                return;
            }

            Ingame_Panel<Ingame_Result>.inst.SuccessHacking();
            
            SoundManager.Instance.PlaySoundFX(SoundFXType.USE_LAPTOP_OK);
            SetLeftTime(180);
            if (Ingame.inst != null)
            {
                Ingame.inst.game.ResetFieldInformation();
                Ingame.inst.game.eventManager.UpdateField();
            }

            if(Ingame_Panel<EffectManager>.inst != null)
                Ingame_Panel<EffectManager>.inst.SetRestrictionAlert(Ingame.inst.player.IsInWarningField(), Ingame.inst.player.IsReservedForeverRestriction());
            
            ingameActionLogger.MakeUseItemLog(null, null, HackResult.SUCCESS, WeaponEnhanceResult.NONE, 0, 0, 0);
        });
    }

    public void FinishSkillDuration(int specialty, System.Action<BlackSurvival.Model.SkillStatus> callback)
    {

        ArchLogger.Debug("FinishSkillDuration {0}", ((Specialty)specialty).ToString());
        // callback gets the new skill status only when both the callback and the status exist. The
        // character update runs on every success.
        ingameClientComp.FinishSkillDuration(specialty, delegate (IngameRequest req, FinishSkillDuration result) {
            ArchLogger.Debug("FinishSkillDuration Response {0}", ((Specialty)specialty).ToString());
            if (result == null) {
                DebugIngameRequestFailed(req, "FinishSkillDuration");
                return;
            }

            if (callback != null && result.skillStatus != null)
            {
                ArchLogger.Debug("FinishSkillDuration Cooltime{0}", result.skillStatus.remainCooltime);
                callback(result.skillStatus);
            }
            Ingame.inst.player.UpdateFieldCharacter(result.me);
        });

    }
    public void Ready(System.Action<bool> callback)
    {
        // Reports whether the match had already started. On failure callback is not called.
        ingameClientComp.Ready(delegate (IngameRequest req, ReadyResult result) {
            if (result == null) {
                DebugIngameRequestFailed(req, "Ready");
                return;
            }

            if (callback != null)
                callback(result.wasStarted);
        });
    }

    /// <summary>
    /// Refreshes the player's field character, then the default info of any enemies it lists.
    /// </summary>
    private void UpdateMe(FieldCharacter me, float delay = 0)
    {
        ArchLogger.LogTrace("ActionResult", "UpdateMe", string.Empty);
        Ingame.inst.player.UpdateFieldCharacter(me);
        if (me.enemyInformations != null)
        {
            Ingame.inst.game.EnemyDefaultUpdated(me.enemyInformations);
        }
    }

    /// <summary>
    /// Common handling of an ActionResult: enhancement sound, remember box, the player's field
    /// character and enemies, equipment, and the minimap position.
    /// </summary>
    public void ProcessActionResult(ActionResult actionResult, bool _flag = false)
    {
        var me = actionResult.me;
        
        // Plays the success sound for SUCCEED and the fail sound for DESTROYED and WEAKENED. NONE
        // and null play nothing.
        if (actionResult.weaponEnhanceResult != WeaponEnhanceResult.NONE || actionResult.weaponEnhanceResult == null)
        {
            var weaponEnhanceResult = actionResult.weaponEnhanceResult;
            if (weaponEnhanceResult != null)
            {
                switch (weaponEnhanceResult.Value)
                {
                    case WeaponEnhanceResult.SUCCEED:
                        SoundManager.Instance.PlaySoundFX(SoundFXType.USE_BLACKIRON);
                        break;
                    case WeaponEnhanceResult.DESTROYED:
                    case WeaponEnhanceResult.WEAKENED:
                        SoundManager.Instance.PlaySoundFX(SoundFXType.USE_BLACKIRON_FAIL);
                        break;

                }
            }
        }

        if (actionResult.me.memoryFieldItem != null)
        {
            Ingame_Panel<Ingame_RememberBox>.inst.SetRememberBox(actionResult.me.memoryFieldItem);
        }

        float delayUpdate = 0;
        // delayUpdate is the seconds since ProcessAttackResult stamped the result, or 0 for
        // results that were not stamped.
        if (actionResult.receiveTime > 0)
        {
            delayUpdate = Time.time - actionResult.receiveTime;
        }
        UpdateMe(me, delayUpdate);

        if (actionResult.equipments != null)
            Ingame.inst.player.UpdateEquipments(actionResult.equipments);

        // Reads the field type after UpdateMe, so a changed field is reflected on the minimap.
        Ingame.inst.game.UpdateMyPlace(Ingame.inst.player.currentFieldType);
    }

    void ProcessAttackResult(ActionResult actionResult, WeaponType attackWeaponType)
    {
        // Stamps the receive time, then starts the battle presentation. When our fight result is
        // dead and our status is DEAD, DeadProcess ends the game and the result is not applied.
        // Otherwise ProcessActionResult applies it.
        actionResult.receiveTime = Time.time;
        var me = actionResult.me;
        var myResult = actionResult.myFightResult;
        var enemyResult = actionResult.enemyFightResult;
        var resultMap = actionResult.enemyFightResultMap;
        var items = actionResult.items;
        SingletonMonoBehaviour<BattleManager>.Instance.StartBattle(myResult, enemyResult, resultMap, items, attackWeaponType);

        if (myResult.IsDead() && me.characterStatus == CharacterStatus.DEAD)
        {
            DeadProcess(actionResult);
        }
        else
        {
            ProcessActionResult(actionResult);
        }
    }

    #region SearchResult SearchResult

    /// <summary>
    /// Keeps a single pending search result. An enemy encounter where the enemy strikes first,
    /// arriving with nothing pending, is queued and interrupts the search. Any other arrival first
    /// drains leftovers: corpse finds are abandoned on the server, trap and exp results are logged,
    /// and other types are dropped.
    /// </summary>
    void EnqueueSearchResult(SearchResult searchResult)
    {
        searchResult.receiveTime = Time.time;

        if (SearchResultList.Count == 0 && searchResult.searchResultType == BattleSearchResultType.ENCOUNTER_ENEMY && 
            searchResult.enemyFightResult != null && searchResult.enemyFightResult.firstAttack)
        {
            SearchResultList.Enqueue(searchResult);
            MonoBehaviourInstance<SearchManager>.inst.Interrupt();
        }
        else
        {
            while (SearchResultList.Count >= 1)
            {
                ArchLogger.Debug("SearchResult remains");
                var searchEvent = SearchResultList.Dequeue();
                switch (searchEvent.searchResultType)
                {
                    case BattleSearchResultType.FIND_DEAD_ENEMY:
                        AbandonDeadEnemy();
                        break;
                    case BattleSearchResultType.FIND_DEAD_MONSTER:
                        AbandonDeadMonster();
                        break;
                    case BattleSearchResultType.TRAP:
                        if (Ingame_Panel<Ingame_Basic>.inst != null)
                        {
                            var strMsg = string.Format("[트랩] {0}에 의해 {1}의 피해를 입었습니다", searchEvent.trap.ItemData.GetItemName(), searchEvent.damage);
                            Ingame_Panel<Ingame_Basic>.inst.MakeActionLog(AllLogType.LOG, strMsg, string.Empty);
                        }
                        break;
                    case BattleSearchResultType.EXP_ACQUISITION:
                        if (Ingame_Panel<Ingame_Basic>.inst != null)
                        {
                            Ingame_Panel<Ingame_Basic>.inst.MakeActionLog(AllLogType.LOG, LocalizationDB.Dynamic("[C9C9C9][FFFFFF]경험치[-]를 획득했습니다"), string.Empty);
                        }
                        break;
                }
            }
            SearchResultList.Enqueue(searchResult);
        }
    }



    void DeadProcess(ActionResult actionResult)
    {
        // Sets PLAYEND and shows the lose screen. A missing reason is logged and replaced with a
        // default DeadReasonResult.
        var deadReason = actionResult.deadReasonResult;
        GlobalData.ModeStatus = GameMode.PLAYEND;
        if (deadReason == null)
        {
            ArchLogger.Error("[Ingame_Socket.DeadProcess] deadReasonResult is null");
            deadReason = new DeadReasonResult();
        }
        Ingame_Panel<GameOverEffect>.inst.SetupDeadResult(deadReason);
        Ingame_Panel<GameOverEffect>.inst.GameLose();
    }

    public SearchResult GetSearchResult()
    {
        // Removes and returns the pending result, or null when none is pending.
        if (SearchResultList.Count > 0)
            return SearchResultList.Dequeue();

        return null;
    }

    public void RemoveSearchResult()
    {
        // Discards every pending result, logging each one's type.
        if (SearchResultList.Count > 0)
        {
            int count = SearchResultList.Count;
            for (int i = 0; i < count; i++)
            {
                var result = SearchResultList.Dequeue();
                ArchLogger.Warning("Clear remaining searchResults[" + i + "] type = " + result.searchResultType);
            }
        }
    }
    #endregion

    #region NotificationHandler
    
    public void MuteChat(string name, int type)
    {
        // Mutes the named player's chat. On success, enemy info is refreshed from the returned
        // character.
        ingameClientComp.MuteChat(name, type, delegate(IngameRequest req, ActionResult result)
        {
            if (result == null)
            {
                DebugIngameRequestFailed(req, "MuteChat");
                return;
            }
            Ingame.inst.game.EnemyDefaultUpdated(result.me.enemyInformations);
        });
    }

    public void TakeStartEquip(WeaponType familiarity)
    {
        // familiarity is sent as its integer value. Veteran grades are copied onto the field
        // character before the full update.
        ingameClientComp.TakeStartEquip((int)familiarity, (req, result) => {
            if (result == null)
            {
                DebugIngameRequestFailed(req, "TakeStartEquip");
                return;
            }

            Ingame.inst.player.fieldCharacter.weaponVeteranGrades = result.me.weaponVeteranGrades;
            Ingame.inst.player.UpdateFieldCharacter(result.me);
        });
    }
    
    /// <summary>
    /// Central failure handler for request callbacks, and nothing happens without a response.
    /// Outside the Ingame scene, codes above 8999 are read as ErrorType and shown in a popup that
    /// destroys this object. Lower codes there are read as BattleActionErrorType.
    /// </summary>
    void DebugIngameRequestFailed(IngameRequest _Req, string _Head)
    {
        if (_Req != null && _Req.Response != null)
        {
            var code = _Req.Response.code;
            ArchLogger.Log("[Ingame_Socket.Debug] ErrorCode: {0}", code);
            if (GlobalData.IsLoadedScene(SceneName.Ingame) == false)
            {
                if (code > 8999)
                {
                    ErrorType error = (ErrorType)code;
                    Singleton<ArchFabric>.inst.logCustom(ArchFabric.CustomLog.LobbyError, "ErrorType", error.ToString(), error.ToString(), string.Format("{0}_{1}", _Head, _Req.Response.msg));
                    PopUpControl.inst.Error(string.Format("ERROR ({0})", code), _Req.Response.msg, delegate () {
                        if (Instance != null) Instance.DestroySocket(0.1f);
                    });
                }
                else
                {
                    BattleActionErrorType type = (BattleActionErrorType)code;
                    Singleton<ArchFabric>.inst.logCustom(ArchFabric.CustomLog.LobbyError, "ErrorType", type.ToString(), type.ToString(), string.Format("{0}_{1}", _Head, _Req.Response.msg));
                    switch (type)
                    {
                        // Both missing-game cases show a popup whose dismissal destroys this
                        // object after 0.1 s and returns to a start point: InitApp on the title,
                        // the last panel closed in the lobby, or a lobby load elsewhere.
                        case BattleActionErrorType.NO_BATTLE_EXISTS:
                            PopUpControl.inst.Error(string.Format("ERROR ({0}:{1})|{2}", code, type.ToString(), _Head), LocalizationDB.Dynamic("게임이 사라졌어"), delegate () {
                                if (Instance != null) Instance.DestroySocket(0.1f);
                                if (GlobalData.IsLoadedScene(SceneName.Title))
                                {
                                    MonoBehaviourInstance<SceneTitle>.inst.InitApp();
                                }
                                else if (GlobalData.IsLoadedScene(SceneName.Lobby))
                                {
                                    MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel();
                                }
                                else
                                {
                                    GlobalData.LoadLobbyScene();
                                }
                            });
                            break;
                        case BattleActionErrorType.NO_ROOM_EXISTS:
                            PopUpControl.inst.Error(string.Format("ERROR ({0}:{1})|{2}", code, type.ToString(), _Head), LocalizationDB.Dynamic("방이 존재하지 않습니다."), delegate () {
                                if (Instance != null) Instance.DestroySocket(0.1f);
                                if (GlobalData.IsLoadedScene(SceneName.Title))
                                {
                                    MonoBehaviourInstance<SceneTitle>.inst.InitApp();
                                }
                                else if (GlobalData.IsLoadedScene(SceneName.Lobby))
                                {
                                    MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel();
                                }
                                else
                                {
                                    GlobalData.LoadLobbyScene();
                                }
                            });
                            break;
                        // ROOM_IS_FULL and NO_JOIN_AGAIN act only in the lobby, where they destroy
                        // this object, close the panel and alert.
                        case BattleActionErrorType.ROOM_IS_FULL:
                            if (GlobalData.IsLoadedScene(SceneName.Lobby))
                            {
                                if (Instance != null) Instance.DestroySocket(0.1f);
                                MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel();
                                PopUpControl.inst.Alert(string.Empty, LocalizationDB.Dynamic("대기방이 가득 찼습니다"));
                            }
                            break;
                        case BattleActionErrorType.NO_JOIN_AGAIN:
                            if (GlobalData.IsLoadedScene(SceneName.Lobby))
                            {
                                if (Instance != null) Instance.DestroySocket(0.1f);
                                MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel();
                                PopUpControl.inst.Alert(string.Empty, LocalizationDB.Dynamic("강퇴당한 방입니다."));
                            }
                            break;
                        case BattleActionErrorType.FAILED_TO_REQUEST_AI:
                            PopUpControl.inst.Alert(string.Format("ERROR ({0})", code), LocalizationDB.Dynamic("AI 초대가 실패했습니다.\\n잠시 후 다시 시도해주세요."));
                            break;
                        default:
                            PopUpControl.inst.Alert(string.Format("ERROR ({0})", code, type.ToString(), _Head), _Req.Response.msg);
                            break;
                    }
                }
            }
            else
            {
                #region For Send Error Log to GameServer (ForServerAdmin)
                // In the Ingame scene, codes above 8999 are logged as common errors. APACHE_ERROR
                // and UPDATE_REQUIRED also show a popup that returns to the lobby.
                if (code > 8999)
                {
                    ErrorType error = (ErrorType)code;
                    switch (error)
                    {
                        case ErrorType.APACHE_ERROR:
                        case ErrorType.UPDATE_REQUIRED:
                            PopUpControl.inst.Error(string.Format("ERROR ({0})", code, error.ToString(), _Head), LocalizationDB.Dynamic("네트워크 연결 실패"), GlobalData.LoadLobbyScene);
                            break;
                    }
                    Singleton<ArchFabric>.inst.logCustom(ArchFabric.CustomLog.CommonError, "ErrorType", error.ToString(), error.ToString(), _Head);
                }
                else if (code > 3999)
                {
                    // Codes 4000 to 8999 play the chat sound as a cue and map to a vibration, an
                    // action-log line or an ending. Codes 3999 and below only produce the log line
                    // written above.
                    BattleActionErrorType type = (BattleActionErrorType)code;
                    SoundManager.Instance.PlaySoundFX(SoundFXType.UI_CHAT);

                    ArchLogger.Debug(_Head + "_" + _Req.Response.msg) ;

                    // Marks the codes that are also sent to analytics as BattleError. The rest
                    // only give in-game feedback.
                    bool RealError = false;

                    switch (type)
                    {
                        case BattleActionErrorType.UNDER_COOLDOWN:
                            Ingame_Panel<Ingame_Basic>.inst.SetActiveAction(false);
                            MakeActionLog(LocalizationDB.Dynamic("아직 쓸수 없어."));
                            break;
                        case BattleActionErrorType.NOT_WOUNDED:
                            Ingame_Panel<Ingame_Rest>.inst.Vibration(LocalizationDB.Dynamic("부상상태가 아냐."));
                            break;
                        case BattleActionErrorType.ALREADY_HACKED:
                            Ingame_Panel<Ingame_ItemPopup>.inst.Vibration(LocalizationDB.Dynamic("이미 해킹이 되었어"));
                            break;
                        case BattleActionErrorType.DEAD_ENEMY_CHARACTER:
                        case BattleActionErrorType.DEAD_ENEMY_MONSTER:
                            SingletonMonoBehaviour<BattleManager>.Instance.ForceEndBattle();
                            MakeActionLog(LocalizationDB.Dynamic("이미 죽어있군."));
                            break;
                        case BattleActionErrorType.NO_ENEMY_EXISTS:
                            SingletonMonoBehaviour<BattleManager>.Instance.ForceEndBattle();
                            MakeActionLog(LocalizationDB.Dynamic("쳇 도망갔군."));
                            break;
                        case BattleActionErrorType.NO_MONSTER_EXISTS:
                            SingletonMonoBehaviour<BattleManager>.Instance.ForceEndBattle();
                            MakeActionLog(LocalizationDB.Dynamic("몬스터가 사라졌다"));
                            break;
                        case BattleActionErrorType.INVENTORY_IS_FULL:
                            SoundManager.Instance.PlaySoundFX(SoundFXType.ITEM_FULL);
                            Ingame_Panel<Ingame_MakeItem>.inst.Vibration(LocalizationDB.Dynamic("인벤토리가 가득 찼어"));
                            Ingame_Panel<Ingame_ItemPopup>.inst.Vibration(LocalizationDB.Dynamic("인벤토리가 가득 찼어"));
                            Ingame_Panel<Ingame_Corpse>.inst.Vibration(LocalizationDB.Dynamic("인벤토리가 가득 찼어"));
                            Ingame_Panel<Ingame_CharInfo>.inst.Vibration(LocalizationDB.Dynamic("인벤토리가 가득 찼어"));
                            if (_Head == "UseFieldSkill")
                            {
                                MakeActionLog(LocalizationDB.Dynamic("인벤토리가 가득 차서 가져올 수 없어..."));
                            }
                            break;
                        case BattleActionErrorType.ALREADY_MAX_HEALTH:
                            Ingame_Panel<Ingame_ItemPopup>.inst.Vibration(LocalizationDB.Dynamic("배불러서 더 먹을수 없어"));
                            Ingame_Panel<Ingame_Rest>.inst.Vibration(LocalizationDB.Dynamic("치료할게 없어"));
                            break;
                        case BattleActionErrorType.ALREADY_MAX_STAMINA:
                            Ingame_Panel<Ingame_ItemPopup>.inst.Vibration(LocalizationDB.Dynamic("목마르지 않아"));
                            Ingame_Panel<Ingame_Rest>.inst.Vibration(LocalizationDB.Dynamic("아직 팔팔해"));
                            break;
                        case BattleActionErrorType.NO_SPECIALTY_EXISTS:
                            Ingame_Panel<Ingame_ItemPopup>.inst.Vibration(LocalizationDB.Dynamic("배터리가 필요해"));
                            MakeActionLog(LocalizationDB.Dynamic("스킬이 없는것 같은데.."));
                            break;
                        case BattleActionErrorType.NO_ITEM_EXISTS:
                            {
                                RealError = true;
                                MonoBehaviourInstance<Ingame_MainCollider>.Instance.Close();
                                MakeActionLog(string.Format(LocalizationDB.Dynamic("아이템이 존재하지 않습니다.")));
                            }
                            break;
                        case BattleActionErrorType.UNABLE_TO_ENHANCE:
                            Ingame_Panel<Ingame_ItemPopup>.inst.Vibration(LocalizationDB.Dynamic("이걸로는 강화할수 없어"));
                            break;
                        case BattleActionErrorType.NO_MORE_ENHANCE:
                            Ingame_Panel<Ingame_ItemPopup>.inst.Vibration(LocalizationDB.Dynamic("더 이상 강화할 수 없어"));
                            break;
                        case BattleActionErrorType.NO_PASSCODE_EXISTS:
                            MakeActionLog(LocalizationDB.Dynamic("암호코드가 필요해"));
                            break;
                        case BattleActionErrorType.NO_RADAR_EXISTS:
                            MakeActionLog(LocalizationDB.Dynamic("레이더가 없어"));
                            break;
                        case BattleActionErrorType.LACK_OF_STAMINA:
                            Ingame_Panel<Ingame_ItemPopup>.inst.Vibration(LocalizationDB.Dynamic("스테미너가 부족해"));
                            break;
                        case BattleActionErrorType.NO_ROOM_EXISTS:
                            PopUpControl.inst.Error(string.Format("ERROR ({0}:{1})|{2}", code, type.ToString(), _Head), LocalizationDB.Dynamic("방이 존재하지 않습니다."), GlobalData.LoadLobbyScene);

                            RealError = true;
                            break;
                        case BattleActionErrorType.ALREADY_JOINED:
                            MakeActionLog(LocalizationDB.Dynamic("참가중입니다"));
                            RealError = true;
                            break;
                        case BattleActionErrorType.ALREADY_RESTING:
                            MakeActionLog(LocalizationDB.Dynamic("이미 휴식중이야"));
                            break;
                        case BattleActionErrorType.DEAD_CHARACTER:
                            {
                                RealError = true;
                                // Waits until every queued notification has run, so a queued death
                                // or win is processed first. If that set PLAYEND nothing more
                                // happens. Otherwise the result is requested unless already
                                // requested, and the lose screen is shown.
                                StartCoroutine(WaitDequeNotifications(delegate ()
                                {
                                    if (GlobalData.ModeStatus != GameMode.PLAYEND)
                                    {
                                        if(BanExitResult == false)
                                            GetGameResult();
                                        Ingame_Panel<GameOverEffect>.inst.GameLose();
                                        MakeActionLog(string.Format(LocalizationDB.Dynamic("이미 난 죽었어")));
                                    }
                                }));
                            }
                            break;
                        case BattleActionErrorType.INSUFFICIENT_GRADE:
                            MakeActionLog(LocalizationDB.Dynamic("등급이 부족해"));
                            break;
                        case BattleActionErrorType.LACK_OF_QUANTITY:
                            Ingame_Panel<Ingame_Basic>.inst.SetActiveAction(false);
                            MakeActionLog(LocalizationDB.Dynamic("개수가 부족해"));
                            break;
                        case BattleActionErrorType.NO_BATTERY_EXISTS:
                            MakeActionLog(LocalizationDB.Dynamic("배터리가 없어"));
                            break;
                        case BattleActionErrorType.NO_BATTLE_EXISTS:
                            RealError = true;
                            MakeActionLog(string.Format(LocalizationDB.Dynamic("게임이 사라졌어")));
                            break;
                        case BattleActionErrorType.NO_BATTLE_WAITING_ROOM_EXISTS:
                            RealError = true;
                            MakeActionLog(LocalizationDB.Dynamic("기다리는 게임이 없어"));
                            break;
                        case BattleActionErrorType.NO_DEAD_ENEMY_EXISTS:
                            MakeActionLog(LocalizationDB.Dynamic("유저 시체가 없어졌어"));
                            if(Ingame_Panel<Ingame_Corpse>.inst.IsOpened())
                                Ingame_Panel<Ingame_Corpse>.inst.close();
                            break;
                        case BattleActionErrorType.NO_DEAD_MONSTER_EXISTS:
                            MakeActionLog(LocalizationDB.Dynamic("몬스터 시체가 없어졌어"));
                            if (Ingame_Panel<Ingame_Corpse>.inst.IsOpened())
                                Ingame_Panel<Ingame_Corpse>.inst.close();
                            break;
                        case BattleActionErrorType.NOT_ALLOWED_FIELD_TYPE:
                            MakeActionLog(LocalizationDB.Dynamic("이동할수 있는곳이 아냐"));
                            break;
                        case BattleActionErrorType.ONLY_AVAILABLE_IN_LABORATORY:
                            MakeActionLog(LocalizationDB.Dynamic("연구소에서만 할수 있어"));
                            break;
                        case BattleActionErrorType.PARAMETER_IS_MISSED:
                            RealError = true;
                            break;
                        case BattleActionErrorType.RESTRICTED_FIELD:
                            MakeActionLog(LocalizationDB.Dynamic("금지구역이야"));
                            break;
                        case BattleActionErrorType.ROOM_IS_NOT_PLAYING:
                            RealError = true;
                            MakeActionLog(LocalizationDB.Dynamic("플레이 가능한 방이 없어"));
                            break;
                        case BattleActionErrorType.ROOM_START_FAILED:
                            RealError = true;
                            MakeActionLog(LocalizationDB.Dynamic("게임 시작 실패"));
                            PopUpControl.inst.Error(string.Format("ERROR ({0})", code), LocalizationDB.Dynamic("게임 시작에 실패했습니다.\\n다시 시도해주시요."), GlobalData.LoadLobbyScene);
                            break;
                        case BattleActionErrorType.UNABLE_TO_MIX:
                            MakeActionLog(LocalizationDB.Dynamic("조합할수 없어"));
                            break;
                        case BattleActionErrorType.UNTHROWABLE_WEAPON_TYPE:
                            Ingame_Panel<Ingame_Basic>.inst.SetActiveAction(false);
                            MakeActionLog(LocalizationDB.Dynamic("던질수 없어"));
                            break;
                        case BattleActionErrorType.NO_WOUND:
                            MakeActionLog(LocalizationDB.Dynamic("치유할 수 없어"));
                            break;
                        case BattleActionErrorType.NO_REMEMBER_ITEM:
                            MakeActionLog(LocalizationDB.Dynamic("아이템을 누군가 주워갔어"));
                            if (MonoBehaviourInstance<SearchManager>.inst.GetSequence() == SearchManager.SequenceSearch.Searching)
                            {
                                MonoBehaviourInstance<SearchManager>.inst.CancelSearch();
                            }
                            break;
                        case BattleActionErrorType.CANNOT_SAME_USER:
                            MakeActionLog(LocalizationDB.Dynamic("이 상대에게 더는 쓸 수 없어"));
                            Ingame_Panel<Ingame_Basic>.inst.SetActiveAction(false);
                            break;
                        case BattleActionErrorType.NOT_LAST_TARGET:
                            MakeActionLog(LocalizationDB.Dynamic("마지막에 만난 상대가 아니야.."));
                            Ingame_Panel<Ingame_Basic>.inst.SetActiveAction(false);
                            break;
                        case BattleActionErrorType.DO_NOT_SEARCH:
                            MakeActionLog(LocalizationDB.Dynamic("탐색할 수 없어..."));
                            break;
                        case BattleActionErrorType.NOT_ALLOWED_CHANGE:
                            MakeActionLog(LocalizationDB.Dynamic("태세를 바꿀 수 없어..."));
                            break;
                        case BattleActionErrorType.NOT_ALLOWED_MOVE:
                            MakeActionLog(LocalizationDB.Dynamic("아직 준비가 되지 않았어"));
                            break;
                        case BattleActionErrorType.INCORRERT_WEAPON_TYPE:
                            Ingame_Panel<Ingame_ItemPopup>.inst.Vibration(LocalizationDB.Dynamic("장전할 수 없어"));
                            break;
                        case BattleActionErrorType.NO_ADMIN:
                            MakeActionLog(LocalizationDB.Dynamic("여기서는 어드민기능이 안돼"));
                            break;
                        case BattleActionErrorType.NOT_ALLOWED_SKILL:
                            MakeActionLog(LocalizationDB.Dynamic("스피드 모드에서는 사용할 수 없습니다."));
                            break;
                        case BattleActionErrorType.TO_LATE_HACK:
                            Ingame_Panel<Ingame_ItemPopup>.inst.Vibration(LocalizationDB.Dynamic("해킹을 시도하기엔 늦어버렸다"));
                            break;
                        case BattleActionErrorType.THERE_IS_PEACEZONE:
                            SingletonMonoBehaviour<BattleManager>.Instance.ForceEndBattle();
                            MakeActionLog(LocalizationDB.Dynamic("피스존인데공격"));
                            break;
                        case BattleActionErrorType.ALREADY_GOT_START_ITEM:
                            MakeActionLog(LocalizationDB.Dynamic("이미 시작 아이템을 지급 받았어"));
                            break;
                        case BattleActionErrorType.NO_JOIN_AGAIN:
                            // UserBaned()에서 처리
                            break;
                        case BattleActionErrorType.FAILED_TO_REQUEST_AI:
                            RealError = true;
                            PopUpControl.inst.Error(string.Format("ERROR ({0})", code), LocalizationDB.Dynamic("AI 초대가 실패했습니다.\\n잠시 후 다시 시도해주세요."), GlobalData.LoadLobbyScene);
                            break;
                        case BattleActionErrorType.NOT_ENOUGH_HEALTH:
                            MakeActionLog(LocalizationDB.Dynamic("체력이 충분하지 않아."));
                            break;
                        case BattleActionErrorType.NOT_AVAILABLE_COMBAT_SKILL:
                            MakeActionLog(LocalizationDB.Dynamic("아직 쓸수 없어."));
                            break;
                        case BattleActionErrorType.NOT_ENOUGH_STACK:
                            MakeActionLog(LocalizationDB.Dynamic("스택이 부족해서 쓸 수 없어."));
                            break;
                        default:
                            break;
                    }

                    if (RealError)
                        Singleton<ArchFabric>.inst.logCustom(ArchFabric.CustomLog.BattleError, "ErrorType", type.ToString(), type.ToString(), _Head);
                }
                #endregion
            }
        }
    }

    /// <summary>
    /// Executes one queued notification per frame until the queue is empty or the manager is gone,
    /// then calls callback when it is not null.
    /// </summary>
    IEnumerator WaitDequeNotifications(System.Action callback)
    {
        while (SingletonMonoBehaviour<NotificationsQueueMananger>.Instance != null && SingletonMonoBehaviour<NotificationsQueueMananger>.Instance.IsRemainQue())
        {
            SingletonMonoBehaviour<NotificationsQueueMananger>.Instance.ExecuteNotification();
            yield return null;
        }

        if (callback != null)
            callback();
    }

    /// <summary>
    /// In the lobby a log line becomes a popup alert, after the last panel is closed. Elsewhere it
    /// goes to the in-game action log, which requires Ingame.
    /// </summary>
    void MakeActionLog(string _Text)
    {
        if (GlobalData.IsLoadedScene(SceneName.Lobby))
        {
            MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel();
            PopUpControl.inst.Alert(string.Empty, _Text);
        }
        else
        {
            Ingame.inst.state.MakeActionLog(AllLogType.LOG, _Text, null);
        }
    }

    public void ShowSkillEffect(string skillName)
    {
        // Skipped when the basic panel does not exist, so skill effects can be requested from any
        // scene.
        if (Ingame_Panel<Ingame_Basic>.inst == null)
            return;

        Ingame_Panel<Ingame_Basic>.inst.SkillEffectPlay(skillName);
    }

    #endregion NotificationHandler

    #region admin

    public void SendAdminFamiliarty(BlackSurvival.Model.WeaponType type, int addPonit)
    {
        // Each admin command sends one request. On success it writes an [Admin] log line and
        // applies the returned ActionResult.
        ingameClientComp.AdminFamiliarity(type, addPonit, (req, result) => {
            if (result == null)
            {
                DebugIngameRequestFailed(req, "Admin_Familiarty");
                return;
            }
            MakeActionLog(string.Format("[Admin] {0} 숙련도 +{1} 증가!", type.GetName(), addPonit));
            ProcessActionResult(result);
        });
    }

    public void SendAdminLevel(int addPoint)
    {
        ingameClientComp.AdminLevel(addPoint, (req, result) => {
            if (result == null)
            {
                DebugIngameRequestFailed(req, "Admin_Level");
                return;
            }
            MakeActionLog(string.Format("[Admin] 레벨 +{0} 증가!", addPoint));
            ProcessActionResult(result);
        });
    }

    public void SendAdminHp(int addPoint)
    {
        ingameClientComp.AdminHp(addPoint, (req, result) => {
            if (result == null)
            {
                DebugIngameRequestFailed(req, "AdminHp");
                return;
            }
            MakeActionLog(string.Format("[Admin] HP +{0} 증가!", addPoint));
            ProcessActionResult(result);
        });
    }

    public void SendAdminExp(int addPoint)
    {
        ingameClientComp.AdminExp(addPoint, (req, result) => {
            if (result == null)
            {
                DebugIngameRequestFailed(req, "Admin_Exp");
                return;
            }
            MakeActionLog(string.Format("[Admin] 경험치 +{0} 증가!", addPoint));
            ProcessActionResult(result);
        });
    }

    public void SendAdminStamina(int setPoint)
    {
        // Sets stamina to setPoint rather than adding to it.
        ingameClientComp.AdminStamina(setPoint, (req, result) => {
            if (result == null)
            {
                DebugIngameRequestFailed(req, "Admin_ST");
                return;
            }
            MakeActionLog(string.Format("[Admin] 스테미너를 {0}로 변경", setPoint));
            ProcessActionResult(result);
        });
    }

    public void SendAdminHalfBrokenWeapon()
    {
        ingameClientComp.AdminHalfBrokenWeapon((req, result) => {
            if (result == null)
            {
                DebugIngameRequestFailed(req, "Admin_Half_Broken");
                return;
            }
            MakeActionLog("[Admin] 무기반파 적용");
            ProcessActionResult(result);
        });
    }

    public void SendAdminRemoveHalfBrokenWeapon()
    {
        ingameClientComp.AdminRemoveHalfBrokenWeapon((req, result) => {
            if(result == null)
            {
                DebugIngameRequestFailed(req, "Admin_Remove_Half_Broken");
                return;
            }
            MakeActionLog("[Admin] 무기반파 취소");
            ProcessActionResult(result);
        });
    }
    
    public void SendAdminBrokenWeapon()
    {
        ingameClientComp.AdminBrokenWeapon((req, result) => {
            if (result == null)
            {
                DebugIngameRequestFailed(req, "Admin_Broken");
                return;
            }
            MakeActionLog("[Admin] 무기파괴");
            ProcessActionResult(result);
        });
    }

    public void SendAdminWeakenWeapon()
    {
        ingameClientComp.AdminWeakenWeapon((req, result) => {
            if (result == null)
            {
                DebugIngameRequestFailed(req, "Admin_Weaken");
                return;
            }
            MakeActionLog("[Admin] 무기약화");
            ProcessActionResult(result);
        });
    }

    public void SendAdminEnchantWeapon()
    {
        ingameClientComp.AdminEnchantWeapon((req, result) => {
            if (result == null)
            {
                DebugIngameRequestFailed(req, "Admin_Enchant");
                return;
            }
            MakeActionLog("[Admin] 무기강화!");
            ProcessActionResult(result);
        });
    }

    public void PotentialCancel()
    {
        // Cancels the active potential skill and applies the returned result.
        ingameClientComp.PotentialDeactivate((req, result) => {
            if (result == null)
            {
                DebugIngameRequestFailed(req, "potentialDeactivate");
                return;
            }
            ProcessActionResult(result);
        });
    }

    public void ReviveForPractice()
    {
        // Practice revive. The move flag is set for the request so that StartMoveMap refuses
        // moves, and is cleared on both outcomes. On success any hack in progress is cancelled and
        // the player is placed in the response's field with the move effect and refreshed map
        // state.
        SetMovingMap(true);
        MonoBehaviourInstance<Ingame_MainCollider>.inst.CloseAllPopupPanel();
        ingameClientComp.ReviveForPractice((req, result) => {
            if (result == null)
            {
                SetMovingMap(false);
                DebugIngameRequestFailed(req, "reviveForPractice");
                return;
            }

            SetMovingMap(false);
            if (MonoBehaviourInstance<IngameUIManager>.inst.panelHacking.IsOpened())
            {
                Instance.CancelHackingProgress();
                MonoBehaviourInstance<IngameUIManager>.inst.HideHackingUI(true);
            }
            var fieldType = result.fieldType;
            var fieldTypeData = GameDB.fieldType.Find(fieldType);
            Ingame.inst.player.SetCurrentFieldType(fieldType);
            Ingame_Panel<MoveMapEffect>.inst.OnStartMoveEffect(fieldType);

            if (Ingame_Panel<Ingame_RememberBox>.inst != null)
                Ingame_Panel<Ingame_RememberBox>.inst.ClearRememberBox();

            if (MonoBehaviourInstance<Ingame_TargetNavigator>.inst != null)
                MonoBehaviourInstance<Ingame_TargetNavigator>.inst.UpdateCurrentMap();
            Ingame.inst.game.UpdateMyPlace(fieldType);
            UpdateMe(result.me);
        });
    }

    public void ObserverDetection()
    {
        EverythingLocation result;
        // Sends two independent requests whose callbacks may arrive in either order. An ADMIN_MODE
        // location request sets the public minimap icons, and an observer detection updates
        // enemies, monsters and dead monsters.
        ingameClientComp.EverythingLocation((int)VarietyLocation.ADMIN_MODE, delegate (IngameRequest req, EverythingLocation _result) {
            if (_result == null) {
                DebugIngameRequestFailed(req, "EverythingLocation");
                return;
            }

            result = _result;
            if (result.publicLocation != null)
            {
                Ingame.inst.game.EnableMinimapIcon(result.publicLocation);
            }
        });

        ingameClientComp.ObserverDetection(delegate (IngameRequest req, EnemyInfoAdnmin detectionResult) {
            if (detectionResult == null) {
                DebugIngameRequestFailed(req, "GM_ObserverDetection");
                return;
            }

            if (detectionResult.enemyInformations != null && detectionResult.enemyInformations.Count > 0)
            {
                foreach (EnemyInfomation enemyInformation in detectionResult.enemyInformations.Values)
                {
                    Ingame.inst.game.EnemyFindUpdated(enemyInformation);
                }
                // The field UI is refreshed once, after all enemies are updated.
                Ingame.inst.eventManager.UpdateField();
            }
            if(detectionResult.monsterMap != null)
            {
                
                Ingame.inst.game.EnableMinimapSkill(null, detectionResult.monsterMap, null);
                // Dead monsters are greyed only when a monster map is also present.
                if(detectionResult.deadMonsterMap != null)
                {
                    Ingame_Panel<Observer_Minimap>.inst.SetGrayScaleDeadMonster(detectionResult.deadMonsterMap, detectionResult.monsterMap);
                }
            }
        });
    }

    public void ObserverFight(GMFightResult result)
    {
        // Fight logs are shown only while the observer panel exists.
        if (Ingame_Panel<Ingame_Observer>.inst == null)
        {
            return;
        }

        MonoBehaviourInstance<Observer_BattleLogUI>.Instance.updateLog(result, GMFightType.Fight);
    }

    public void ObserverTrap(GMFightResult result)
    {
        // Trap logs follow the same observer-panel check as ObserverFight.
        if (Ingame_Panel<Ingame_Observer>.inst == null)
        {
            return;
        }

        MonoBehaviourInstance<Observer_BattleLogUI>.Instance.updateLog(result, GMFightType.Trap);
    }

    public void ObserverEnd()
    {
        // Starts ObserverEndEffectStart by name, so it can also be stopped by name.
        StartCoroutine("ObserverEndEffectStart");
    }

    IEnumerator ObserverEndEffectStart()
    {
        // Closes every panel, waits 1.5 s, then opens and starts the observer end effect.
        Singleton<IngamePanelManager>.inst.closeAll();
        yield return new WaitForSeconds(1.5f);
        Singleton<IngamePanelManager>.inst.openPanel(Ingame_Panel<Observer_EndEffect>.inst);
        Ingame_Panel<Observer_EndEffect>.inst.EffectStart();
    }

    #endregion
}
