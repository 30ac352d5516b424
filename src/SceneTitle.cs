/*
 * Drives the title screen: it configures app-wide settings, runs a chain of initialization steps
 * while reporting progress on screen, then loads either the lobby or the tutorial story scene.
 * Start picks a full chain for a fresh launch or a shorter one when a sign-in session already
 * exists; each chain is a linked list of GameInitializeEntryBase objects joined with SetNext.
 * Intialize walks the chain one entry at a time, handing each entry MakeCoroutine plus
 * SetProgressBar and SetSubText so entries can run coroutines and update the labels. The label
 * group and bar slide in and out through SetProgressBarVisible as progress values arrive.
 */
using System.Collections;
using Valvador.Android;
using UnityEngine;
using DG.Tweening;

public class SceneTitle : MonoBehaviourInstance<SceneTitle>
{
    public Transform UIPanel;
    Transform TextTransform;
    Transform BarTransform;
    UILabel lbMain;
    UILabel lbSub;
    UILabel lbVersion;
    UIProgressBar DownloadBar;
    UITexture logo;

    /// <summary>
    /// Set once the server-selection step has been prepended, so later InitApp calls in a debug
    /// build skip it.
    /// </summary>
    bool isSelectedServer;
    /// <summary>
    /// Starts false, so the first SetProgressBar call with a value below 1 slides the text and bar
    /// to y 0.
    /// </summary>
    bool isProgressBarVisible;

    protected override void _Awake()
    {
        LocalizationDB.Init();
        GlobalData.AndroidSDKVer = AndroidOsBuild.SDK_INT;
        // Low quality is forced only when the player has never saved a Quality preference, so an
        // explicit choice is kept.
        if (GlobalData.AndroidSDKVer <= 18 && PlayerPrefs.HasKey("Quality") == false)
        {
            // L 미만 버전에서는 메모리 부족으로 강제크래쉬 발생
            GlobalData.SetQualityMode_Low(true);
        }
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 60;
        GlobalData.LobbyStartStatus = LobbyStatusAtStartScene.DEFAULT;
        GlobalData.ModeStatus = GameMode.LOGIN;
        GlobalData.BackKeyStatusInScence = BackKeyStatus.NONE;
        TextTransform = UIPanel.FindChild("LabelObject");
        lbMain = TextTransform.FindChild("Label_Main").GetComponent<UILabel>();
        lbSub = TextTransform.FindChild("Label_Sub").GetComponent<UILabel>();
        lbVersion = UIPanel.FindChild("Label_Version").GetComponent<UILabel>();
        BarTransform = UIPanel.FindChild("DownloadBar");
        DownloadBar = BarTransform.GetComponent<UIProgressBar>();
        logo = UIPanel.FindChild("Texture/Logo").GetComponent<UITexture>();
        
        PopUpControl.inst = UIPanel.FindChild("Panel_PopUp").gameObject.GetComponent<PopUpControl>();
        PopUpControl.inst.InitConnectObject();
        // Debug builds place the version label 25 units higher than release builds.
        lbVersion.transform.localPosition = !Debug.isDebugBuild ? new Vector3(630, -355) : new Vector3(630, -330);
        lbVersion.text = string.Format("Version {0}.{1}",ApiConstants.GetServerCode(), ApiConstants.AppClientVersion);

        // Any Ingame_Socket still in the scene is destroyed immediately; StartRunningGame creates
        // a fresh one from the PoolPrefab resource when rejoining a battle.
        if (FindObjectOfType(typeof(Ingame_Socket)) != null)
        {
            Ingame_Socket socket = FindObjectOfType(typeof(Ingame_Socket)) as Ingame_Socket;
            GameObject.DestroyImmediate(socket.gameObject);
        }
    }

    void Start()
    {
        // A live sign-in session skips plugin initialization and hacking detection and only
        // reloads app data, logs in and calls the lobby API.
        if (GlobalData.isSigninSession)
        {
            RestoreSession();
        }
        else
        {
            InitApp();
        }
    }

    public void InitApp()
    {
        GameInitializeEntryBase entryPlugin = new GameInitializeEntry_IntializePlugin();
        GameInitializeEntryBase entryAppData = new GameInitializeEntry_InitApp();
        GameInitializeEntryBase entryLogin = new GameInitializeEntry_Login();
        GameInitializeEntryBase entryHackingDetect = new GameInitializeEntry_HackingDetection();
        GameInitializeEntryBase entryLobby = new GameInitializeEntry_LobbyApi();

        // Fresh launch order: plugins, app data, login, hacking detection, lobby API.
        entryPlugin.SetNext(entryAppData);
        entryAppData.SetNext(entryLogin);
        entryLogin.SetNext(entryHackingDetect);
        entryHackingDetect.SetNext(entryLobby);

        // 캐피씨, 디버그 개발 테스트를 위한 예외처리, 서버 주소 변경
        if (Debug.isDebugBuild && !isSelectedServer)
        {
            // The server selection entry is placed in front of the plugin entry, so the chosen
            // server URL is in place before any other step runs.
            GameInitializeEntryBase entryForSelectServer = new GameInitializeEntry_SelectServer();
            entryForSelectServer.SetNext(entryPlugin);

            isSelectedServer = true;
            StartCoroutine(Intialize(new GameInitializeSequence(entryForSelectServer)));
        }
        else
        {
            StartCoroutine(Intialize(new GameInitializeSequence(entryPlugin)));
        }
    }

    public void RestoreSession()
    {
        GameInitializeEntryBase entryAppData = new GameInitializeEntry_InitApp();
        GameInitializeEntryBase entryLogin = new GameInitializeEntry_Login();
        GameInitializeEntryBase entryLobby = new GameInitializeEntry_LobbyApi();

        entryAppData.SetNext(entryLogin);
        entryLogin.SetNext(entryLobby);

        StartCoroutine(Intialize(new GameInitializeSequence(entryAppData)));
    }

    IEnumerator Intialize(GameInitializeSequence gameInitialze)
    {
        // Entries receive MakeCoroutine so they can start coroutines on this component, and a
        // progress delegate wired to the bar and the sub label.
        GameInitializeHelper_Delegate helper = new GameInitializeHelper_Delegate(MakeCoroutine);
        InitializeProgressUIDelegate ui = new InitializeProgressUIDelegate(SetProgressBar, SetSubText);

        SetLogoTexture(LocalizationDB.language.ToString());

        foreach (GameInitializeEntryBase entry in gameInitialze)
        {
            // An entry without a title leaves the previous main text on screen, while the sub text
            // is cleared for every entry.
            if (!string.IsNullOrEmpty(entry.title))
            {
                SetMainText(entry.title);
            }
            SetSubText(string.Empty);
            entry.Init(helper, ui);
            entry.Start();
            // Each entry is polled once per frame; the next entry does not start until IsDone
            // returns true, followed by a 0.3 s pause.
            while (!entry.IsDone())
            {
                yield return null;
            }
            yield return new WaitForSeconds(0.3f);
        }
        ArchLogger.DebugHighlight("[SceneTitle] Intialize Done");
        LoadNextScene();
    }

    public Coroutine MakeCoroutine(IEnumerator enumrator)
    {
        return StartCoroutine(enumrator);
    }

    public void StartRunningGame()
    {
        SetMainText(LocalizationDB.Dynamic("진행중인 게임으로 재접속합니다."));
        RequestDelegate.request<BattleApi.RunningResult>(BattleApi.BattleRunning(), (err, res) =>
        {
            // A request error sends the player back to the title, while a missing battle token
            // only shows a message and leaves the title scene as it is.
            if (err != null)
            {
                Singleton<EventLogger>.inst.LogBattleResume(false, err.message);
                ApiErrorHandler.GoToTitle();
                return;
            }
            if (res.battleToken == null)
            {
                Singleton<EventLogger>.inst.LogBattleResume(false, "token is null");
                SetMainText(LocalizationDB.Dynamic("게임이 이미 종료되었습니다."));
                return;
            }
            Singleton<EventLogger>.inst.LogBattleResume(true, string.Empty);
            GameObject socket = Resources.Load("PoolPrefab/Ingame_Socket") as GameObject;
            GameObject socketInstance = Instantiate(socket);
            // Renaming drops the "(Clone)" suffix Unity adds to instantiated objects.
            socketInstance.name = "Ingame_Socket";
            socketInstance.GetComponent<Ingame_Socket>().StartRejoinRoom(res.battleToken,true,true,res.isChatRestricted);
        });
    }

    public void SetProgressBarVisible(bool isVisible)
    {
        // Repeated calls with the same state are ignored, so the tweens are not restarted on every
        // progress update.
        if (isProgressBarVisible == isVisible)
        {
            return;
        }
        isProgressBarVisible = isVisible;
        // Visible means y 0 and hidden means y -55; the label group and the bar move together over
        // 0.5 s.
        float y = 0f;
        if (isVisible == false)
        {
            y = -55f;
        }
        TextTransform.DOLocalMoveY(y, 0.5f);
        BarTransform.DOLocalMoveY(y, 0.5f);
    }

    public void SetProgressBar(float value)
    {
        // Only an exact 1 hides the bar; any other value, including 0, shows it. The value itself
        // is applied in both cases.
        if (value == 1f)
        {
            AutoHideProgressBar();
        }
        else
        {
            SetProgressBarVisible(true);
        }
        DownloadBar.value = value;
    }

    void AutoHideProgressBar()
    {
        StartCoroutine(_AutoHideProgressBar());
    }

    IEnumerator _AutoHideProgressBar()
    {
        // Hiding waits for the end of the current frame before the slide starts.
        yield return new WaitForEndOfFrame();
        SetProgressBarVisible(false);
    }

    public void SetLogoTexture(string lang)
    {
        // Any language other than Korean falls back to the English logo, so "Japanese" loads the
        // English texture.
        if (!(lang.Equals("Korean")))
        {
            lang = "English";
        }

        logo.mainTexture = Resources.Load<Texture2D>(string.Format("Icon/BlackSurvival_Logo_{0}", lang));
    }

    public void SetMainText(string _Text)
    {
        lbMain.text = _Text;
    }
    public void SetSubText(string _Text)
    {
        lbSub.text = _Text;
    }

    public string GetSubText()
    {
        return lbSub.text;
    }

    private bool IsNeedTutorial()
    {
        // 닉네임이 없으면 튜토리얼 필요
        if (string.IsNullOrEmpty(LobbyResult.user.nickname) || LobbyResult.user.nickname.Length < 1)
        {
            return true;
        }
        return false;
    }

    public void LoadNextScene()
    {
        if (IsNeedTutorial())
        {
            RequestDelegate.request<ScenarioApi.TaskInfoResult>(ScenarioApi.GetTaskStatus(10101), (err, res) =>
            {
                if (err != null)
                {
                    // On failure the method calls itself again, which re-checks the tutorial need
                    // and reissues the request.
                    SetSubText(LocalizationDB.Dynamic("재시도중, 네트워크 연결을 확인해주세요."));
                    LoadNextScene();
                    return;
                }
                else
                {
                    BlackSurvival.Model.Task task = new BlackSurvival.Model.Task();
                    // Find returns null when the lobby data has no summary for task 10101, so the
                    // task can carry a null summary.
                    task.summary = LobbyResult.taskSummaries.Find(x => x.taskNum == 10101);
                    task.info = res.clearedTask;
                    LobbyResult.selectedTask = task;
                    GoToTutorial(task);
                }
            });
        }
        else
        {
            SetMainText(LocalizationDB.Dynamic("연구소로 이동중입니다."));
            StartCoroutine(LoadScene(SceneName.Lobby));
        }
    }

    IEnumerator LoadScene(SceneName sceneName)
    {
        SetProgressBar(0);
        AsyncOperation async = GlobalData.LoadSceneAsync(sceneName);
        while (!async.isDone)
        {
            // Progress above 0.7 is shown as 0.99999 rather than 1, so SetProgressBar keeps the
            // bar visible while loading; 0.5 shows 0.5, 0.9 shows 0.99999.
            if (async.progress > 0.7f)
            {
                SetProgressBar(0.99999f);
            }
            else
            {
                SetProgressBar(async.progress);
            }
            yield return null;
        }
    }

    private void GoToTutorial(BlackSurvival.Model.Task task)
    {
        GlobalData.IsNewUser = true;
        // Any auth provider other than GOOGLE is logged as GoogleLoginFailed.
        if (LobbyResult.userLoginInfo.userIdentity.authProvider == AuthProvider.GOOGLE)
        {
            Singleton<EventLogger>.inst.NewUserEvent(EventLogger.NewUserEventType.GoogleLoginSuccess);
        }
        else
        {
            Singleton<EventLogger>.inst.NewUserEvent(EventLogger.NewUserEventType.GoogleLoginFailed);
        }
        Singleton<EventLogger>.inst.NewUserEvent(EventLogger.NewUserEventType.TutorialBegin);
        // 튜토리얼 상황에서는 튜토리얼 데이터만 보관, 튜토리얼시 추가된 데이터레벨은 튜톨이얼 종료시 초기화 시킨다.
        LobbyResult.scenarioData.AddScenario(0);
        // Scenario state is switched on in three global flags before the scenario is initialized
        // and the story scene loads.
        GlobalData.IsScenarioMode = true;
        GlobalData.playMode = PlayMode.SCENARIO;
        GlobalData.ModeStatus = GameMode.SCENARIO;
        Singleton<EventLogger>.inst.LogScenarioStart(GameDB.scenario.GetScenario(0));
        Ingame.InitScenario();

        SetMainText(LocalizationDB.Dynamic("인트로로 이동중입니다."));
        StartCoroutine(LoadScene(SceneName.Story));
    }
}
