/*
 * Interprets completed HTTP requests for the game's API. Process<T> reads the response body as an
 * ApiResultContainer<T>. On code 200 it returns the results and applies side effects, such as
 * session re-initialization after login and currency updates from response headers. Any other
 * outcome returns null after recording the code and message in LobbyResult and showing an error
 * popup, which usually routes back to the title scene. Session identity travels in headers set on
 * the shared HttpRequestFactory, so InitSessionHeader must run before requests that need a
 * session.
 */
using UnityEngine;
using Valvador.Http;
using System;
using Newtonsoft.Json;
using Object = UnityEngine.Object;
using System.Text;
using BlackSurvival.Model;

public class ApiRequestHandler : SingletonMonoBehaviour<ApiRequestHandler>
{
    /// <summary>
    /// Runs once, before the type is first used, so every request built through the factory carries
    /// the Accept header.
    /// </summary>
    static ApiRequestHandler()
    {
        HttpRequestFactory.SetHeader("Accept", "*/*");
    }

    /// <summary>
    /// Called with defaults (shard 0, no key) before login, and again with the values the server
    /// returns after login.
    /// </summary>
    public static void InitSessionHeader(int shardNum = 0, string sessionKey = null)
    {
        var url = new Uri(ApiConstants.RootHttpsUrl);
        var session = Session.Create(shardNum, sessionKey);
        string sessionJson = JsonConvert.SerializeObject(session);
        ArchLogger.Log("Session => shardNum={0}, appVersion={1}", shardNum, session.appVersion);
        // The session object is serialized to JSON, UTF-8 encoded, then Base64 encoded so it fits
        // in a header value.
        string header = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(sessionJson));

        HttpRequestFactory.SetHeader("User-Agent", "BlackSurvival/" + session.appVersion);
        // This header is scoped to the API root's host, while User-Agent is set for all hosts.
        HttpRequestFactory.SetHeader(url.Host, "X-Bs-Session", header);

        LobbyResult.newestAppVer = session.appVersion;
    }

    /// <summary>
    /// Both overloads route through the singleton Instance. A non-null errorCallback replaces the
    /// default error popups for non-200 result codes.
    /// </summary>
    public static T Process<T>(HttpRequest req) where T : class
    {
        return Instance._Process<T>(req, null);
    }
    public static T Process<T>(HttpRequest req, Action errorCallback) where T : class
    {
        return Instance._Process<T>(req, errorCallback);
    }

    protected override void OnAwakeSingleton()
    {

    }

    protected override void OnDestroySingleton()
    {

    }

    static string LogColorful(string _Log)
    {
        return _Log;
    }

    /// <summary>
    /// The request must already be finished, because the response text and state are read
    /// synchronously. Every failure path returns null, so callers must check the result.
    /// </summary>
    T _Process<T>(HttpRequest req, Action errorCallback) where T : class
    {
        ArchLogger.Log("<color=#00FF7F>[API: RESULT]</color> " + req.ResponseText);

        if (req.ResultState.IsOK())
        {
            ApiResultContainer<T> resultContainer;
            // A body that is not valid container JSON is logged and reported as an unhandled
            // exception with no status code, which shows the "[404]" header.
            try
            {
                resultContainer = req.ResponseJson<ApiResultContainer<T>>();
            }
            catch (Exception ex)
            {
                ArchLogger.Warning("HttpRequest json exception : method={0}, url={1}, resultType={2}, responseText={3}",
                    req.Method, req.Url, typeof(T).Name, req.ResponseText);
                ArchLogger.Exception(ex);
                OnUnhandledException();
                return null;
            }

            // Code 200 means success. A null results field is replaced by a new T, so T needs a
            // public parameterless constructor and callers never receive null on success.
            if (resultContainer.code == 200)
            {
                // results가 null인 경우 예외발생 방지 처리
                if (resultContainer.results == null)
                    resultContainer.results = Activator.CreateInstance<T>();

                // A login response carries a new shard and session key, and these are pushed into
                // the session header so later requests use them.
                if (typeof(T) == typeof(UserApi.LoginResult))
                    HandleLoginResult(resultContainer.results as UserApi.LoginResult);

                // Any currency values in the response headers are applied to the cached user
                // before the result is returned.
                CurrencyApi.CheckChangeCurrency(req.ResponseHeaders);

                return resultContainer.results;
            }
            else
            {
                // These are written before HandleErrorAction runs, because its NONE branch and
                // Login read LobbyResult.resultCode to pick a popup.
                LobbyResult.resultCode = resultContainer.code;
                LobbyResult.serverErrorMsg = resultContainer.msg;
                ArchLogger.Warning("code={0}, msg={1}, errorAction={2}", resultContainer.code, resultContainer.msg, resultContainer.errorAction);
                // The exception is attached to the request so a caller with an errorCallback can
                // inspect the code and error action.
                req.Tag = new ApiException(resultContainer);
                // When a callback is supplied, it alone handles the failure and no popup is shown.
                if (errorCallback != null)
                {
                    errorCallback();
                    return null;
                }
                HandleErrorAction(resultContainer.errorAction, resultContainer.msg);
            }
        }
        else
        {
            // Transport failures keep the exception text as the server error message; the On*
            // helpers below fill in a default only when this is still empty.
            if (req.Exception != null)
            {
                LobbyResult.serverErrorMsg = req.Exception.Message;
            }
            HandleHttpError(req);
        }
        return null;
    }

    void HandleLoginResult(UserApi.LoginResult loginResult)
    {
        ApiRequestHandler.InitSessionHeader(loginResult.session.shardNum, loginResult.session.sessionKey);
    }

    /// <summary>
    /// Only NONE, LOGIN, FORCEUPDATE and BATTLE_RESUME have branches; any other action only logs.
    /// </summary>
    void HandleErrorAction(ErrorAction errorAction, string msg)
    {
        Debug.Log(string.Format("[HandleErrorAction] :: {0} || {1}", errorAction, msg));

        switch (errorAction)
        {
        case ErrorAction.NONE:
            {
                // In the in-game scene every NONE error ends at the title scene, whatever the
                // result code.
                if (GlobalData.IsLoadedScene(SceneName.Ingame))
                {
                    if (GlobalData.IsScenarioMode)
                    {
                        PopUpControl.inst.Error(LocalizationDB.Dynamic("알림"), msg, GoToTitleScene);
                    }
                    else
                    {
                        PopUpControl.inst.Error(LocalizationDB.Dynamic("알림"), msg, GoToTitleScene);
                    }
                }
                else
                {
                    // Outside the game, the stored numeric result code is cast to ErrorType to
                    // choose the popup's follow-up action.
                    BlackSurvival.Model.ErrorType errorType = (BlackSurvival.Model.ErrorType)LobbyResult.resultCode;
                    switch (errorType)
                    {
                    case BlackSurvival.Model.ErrorType.BATTLE_WAITING:
                        {
                            PopUpControl.inst.Error(LocalizationDB.Dynamic("알림"), msg, GoToTitleScene);
                        }
                        break;
                    case BlackSurvival.Model.ErrorType.APACHE_ERROR:
                        {
                            PopUpControl.inst.Error(LocalizationDB.Dynamic("알림"), msg, GlobalData.Quit);
                        }
                        break;
                    case BlackSurvival.Model.ErrorType.NO_ATTACHMENT_EXISTS:
                        {
                            PopUpControl.inst.Error(LocalizationDB.Dynamic("알림"), msg, Lobby_Request_Manager.Instance.DeleteSelectedMail);
                        }
                        break;

                    case BlackSurvival.Model.ErrorType.UNKNOWN_ERROR:
                        {
                            PopUpControl.inst.Error(LocalizationDB.Dynamic("알림"), msg, GoToTitleScene);
                        }
                        break;

                    default:
                        {
                            // Unlisted codes show the enum name as the header. If the wait room is
                            // active, the last panel closes on OK; otherwise OK does nothing
                            // further.
                            if (Lobby_WaitRoom.Instance != null && Lobby_WaitRoom.Instance.gameObject.activeSelf)
                            {
                                PopUpControl.inst.Error(errorType.ToString(), msg, MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel);
                            }
                            else
                            {
                                PopUpControl.inst.Error(LocalizationDB.Dynamic("알림"), msg, null);
                            }
                        }
                        break;
                    }
                }
            }
            break;
        case ErrorAction.LOGIN:
            {
                Login(msg);
            }
            break;
        case ErrorAction.FORCEUPDATE:
            {
                ForceUpdate(msg);
            }
            break;
        case ErrorAction.BATTLE_RESUME:
            {
                // If a title-scene instance exists, the running game resumes with no popup;
                // otherwise a popup leads to loading the title scene.
                if (MonoBehaviourInstance<SceneTitle>.Instance != null)
                    MonoBehaviourInstance<SceneTitle>.Instance.StartRunningGame();
                else
                    PopUpControl.inst.Error(LocalizationDB.Dynamic("알림"), msg, GlobalData.LoadTitleScene);
            }
            break;
        }
    }

    /// <summary>
    /// Redirects, client errors and aborts show the generic unhandled popup with the status code.
    /// Server errors, timeouts and exceptions have their own popups, and all of these lead back to
    /// the title scene.
    /// </summary>
    void HandleHttpError(HttpRequest req)
    {
        switch (req.ResultState)
        {
        case HttpResultStates.Redirected:
            {
                ArchLogger.Warning("HttpRequest redirected : method={0}, url={1}", req.Method, req.Url);
                OnUnhandledException(req.StatusCode.ToString());
            }
            break;

        case HttpResultStates.ClientError:
            {
                ArchLogger.Warning("HttpRequest client error : method={0}, url={1}, statusCode={2}, responseText={3}", req.Method, req.Url, req.StatusCode, req.ResponseText);
                OnUnhandledException(req.StatusCode.ToString());
            }
            break;

        case HttpResultStates.ServerError:
            {
                ArchLogger.Warning("HttpRequest server error : method={0}, url={1}, statusCode={2}, responseText={3}", req.Method, req.Url, req.StatusCode, req.ResponseText);
                OnServerError();
            }
            break;

        case HttpResultStates.Aborted:
            {
                ArchLogger.Warning("HttpRequest aborted : method={0}, url={1}", req.Method, req.Url);
                OnUnhandledException(req.StatusCode.ToString());
            }
            break;

        case HttpResultStates.TimedOut:
            {
                ArchLogger.Log("HttpRequest timed out : method={0}, url={1}", req.Method, req.Url);
                OnTimedOut();
            }
            break;

        case HttpResultStates.Exception:
            {
                ArchLogger.Warning("HttpRequest exception : method={0}, url={1}", req.Method, req.Url);
                // An Exception state without an exception object only writes a debug line and
                // shows no popup.
                if (req.Exception == null)
                {
                    Debug.Log("[Exception] = Null");
                    break;
                }
                ArchLogger.Exception(req.Exception);
                OnUnhandledException(req.StatusCode.ToString());
                OnExceptionError();
            }
            break;

        default:
            {
                Debug.Log("[CHECK DEBUG HANDLE HTTP ERROR]");
            }
            break;
        }
    }

    void Login(string msg)
    {
		if( GlobalData.IsLoadedScene(SceneName.Title))
		{
			PopUpControl.inst.Error(LocalizationDB.Dynamic("알림"), LocalizationDB.Dynamic("로그인 실패"), ReTryLogin);
		}
        else
        {
            // On a scene other than the title, result code 9071 leads to quitting the app, and any
            // other code returns to the title scene.
            if (LobbyResult.resultCode == 9071)
            {
                PopUpControl.inst.Error(LocalizationDB.Dynamic("알림"), LocalizationDB.Dynamic("서버와 세션이 만료"), Application.Quit);
            }
            else
            {
                PopUpControl.inst.Error(LocalizationDB.Dynamic("알림"), LocalizationDB.Dynamic("로그인 실패"), GoToTitleScene);
            }
        }
    }

    void ForceUpdate(string msg)
    {
        // An empty server message falls back to the localized update-required text. OK opens the
        // store.
        if(string.IsNullOrEmpty(msg))
            msg = LocalizationDB.Dynamic("새로운 버전으로 업데이트가 필요합니다.");
        
        PopUpControl.inst.Error(LocalizationDB.Dynamic("알림"), msg, GameUtil.OpenStore);
    }

    void OnTimedOut()
    {
        // The timeout fallback text is stored only when no earlier message was recorded, so a more
        // specific message is kept.
        if (string.IsNullOrEmpty(LobbyResult.serverErrorMsg))
            LobbyResult.serverErrorMsg = LocalizationDB.Dynamic("접속 시간 초과");

        PopUpControl.inst.Error(
            LocalizationDB.Dynamic("요청 시간 초과"),
            LocalizationDB.Dynamic("서버 요청이 실패했습니다.\\n네트워크 상태를 점검해주세요.")
            , GoToTitleScene);
    }

    void OnServerError()
    {
        if (string.IsNullOrEmpty(LobbyResult.serverErrorMsg))
            LobbyResult.serverErrorMsg = LocalizationDB.Dynamic("서버 에러");

        PopUpControl.inst.Error(
            LocalizationDB.Dynamic("서버 에러"),
            LocalizationDB.Dynamic("서버 요청이 실패했습니다.\\n네트워크 상태를 점검해주세요.")
            , GoToTitleScene);
    }

    void OnExceptionError()
    {
        if (string.IsNullOrEmpty(LobbyResult.serverErrorMsg))
            LobbyResult.serverErrorMsg = LocalizationDB.Dynamic("예외 오류");

        PopUpControl.inst.Error(
            LocalizationDB.Dynamic("네트워크 오류"),
            LocalizationDB.Dynamic("서버 요청이 실패했습니다.\\n네트워크 상태를 점검해주세요.")
            , GoToTitleScene);
    }

    /// <summary>
    /// With no status code, the header is the fixed "[404]OnUnhandledException"; otherwise it is
    /// the code, e.g. "500 : OnUnhandledException".
    /// </summary>
    void OnUnhandledException(string statusCode = "")
    {
        if (string.IsNullOrEmpty(LobbyResult.serverErrorMsg))
            LobbyResult.serverErrorMsg = "Resource not exists";

        if (string.IsNullOrEmpty(statusCode))
        {
            PopUpControl.inst.Error("[404]OnUnhandledException", LocalizationDB.Dynamic("통신 에러가 발생했습니다")
                , GoToTitleScene);
        }
        else
        {
            PopUpControl.inst.Error(statusCode + " : OnUnhandledException", LocalizationDB.Dynamic("통신 에러가 발생했습니다")
                , GoToTitleScene);
        }
    }

    void ReTryLogin()
    {
        if (GlobalData.IsLoadedScene(SceneName.Title))
        {
            MonoBehaviourInstance<SceneTitle>.Instance.InitApp();
        }
    }

    /// <summary>
    /// Stops background music first, then reinitializes in place if the title scene is loaded, or
    /// loads it otherwise.
    /// </summary>
    void GoToTitleScene()
    {
        if (SoundManager.Instance != null)
            SoundManager.Instance.StopSoundBGM();

        if ( GlobalData.IsLoadedScene(SceneName.Title) )
        {
            MonoBehaviourInstance<SceneTitle>.Instance.InitApp();
        }
        else
        {
            GlobalData.LoadScene(SceneName.Title);
        }
    }
}
