/*
 * Routes app telemetry to Fabric. Crashlytics gets the user identity, exceptions and Unity log
 * messages, and Answers gets named events with key-value attributes. init hooks logCallback into
 * Application.logMessageReceived once, guarded by isInitialized, so Unity log lines reach
 * Crashlytics only after it has been called. Each Answers wrapper turns its params array into a
 * dictionary through wrapAttributes, which reads alternate entries as key and value. Every public
 * method catches its own exceptions and reports them through ArchLogger instead of letting them
 * reach the caller.
 */
using System;
using System.Collections.Generic;
using Fabric.Answers;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Fabric.Crashlytics;

/// <summary>
/// Reached through Singleton&lt;ArchFabric&gt;.inst, as ArchLatencyLogger does. The CustomLog names
/// are the event names passed as the first argument of logCustom.
/// </summary>
public class ArchFabric : Singleton<ArchFabric> {
    // 기본 Fabric event를 stracking하기 위해서는 도메인 정보를 수정하기 어렵다. (왜지?)
    // 정 form이 필요한 로그들은 Answers.LogCustom 을 통해 로깅한다.
    public static class CustomLog {
        // 앱 초기 실행시의 로그, 단계별 스탑워치를 이용하여 시간 기록을 할 수 있다.
        public static string InitApp = "InitApp";

        public static string AssetBundleDownload = "AssetBundleDownload";

        public static string BattleResumeTitle = "BattleResumeTitle";
        public static string BattleResumeIngame = "BattleResumeIngame";

        // 배틀 결과 로그
        public static string BattleResult = "BattleResult";

        // 배틀을 시작하기 전, 로비에서 게임 모드별 로그
        public static string BattleLobby = "BattleLobby";

        // 무결성칩 이벤트용 로그 (AOS 만 지원)
        public static string AbuseProcessDetected = "AbuseProcessDetected";
        public static string AbuseSpeedHack = "AbuseSpeedHack";

        // 로비에서 발생하는 exception 로그
        public static string LobbyError = "LobbyError";

        public static string CommonError = "CommonError";

        // 배틀에서 발생하는 exception 로그
        public static string BattleError = "BattleError";

        // 배틀에서 disconnected된 로그 (정상 disconnected도 같이 로깅된다.)
        public static string BattleDisconnected = "BattleDisconnected";

        // 게임 모드에 따라 나눠서 기록
        public static string GameMode = "GameMode";

        // DB 전체 정보를 로깅
        public static string GameDB = "GameDB";
        
        // 신규 유저 가입
        public static string NewUserEvent = "NewUserEvent";

        // 지연시간
        public static string Latency = "Latency";

        // 봇 초대
        public static string InviteAI = "InviteAI";

        // 앱 시작(로그인)에서 CDN 선택 로그
        public static string SelectCDN = "SelectCDN";
    }
    
    /// <summary>
    /// Set by the first init call and never cleared, so later calls return at once and logCallback
    /// is subscribed only once. Subscribing twice would send each Unity log line to Crashlytics
    /// twice.
    /// </summary>
    public bool isInitialized = false;
    
    public void init()
    {
        if (isInitialized) return;
        isInitialized = true;
        Application.logMessageReceived += this.logCallback;
    }

    /// <summary>
    /// Builds the Answers attribute dictionary from a flat list read as key, value, key, value.
    /// Example: ("mode", 3, 7, true) gives {"mode": 3, "7": true}, because non-string keys are
    /// converted with ToString. A later duplicate key overwrites the earlier value.
    /// </summary>
    private Dictionary<string, object> wrapAttributes(params object[] param)
    {
        var customAttributes = new Dictionary<string, object>();

        // An explicit null array yields null rather than an empty dictionary. Calling a wrapper
        // with no extra arguments passes an empty array, not null, so that case yields an empty
        // dictionary.
        if (param == null) return null;
        
        var len = param.Length;
        // With an odd count the trailing unpaired item is dropped after a warning. For example,
        // ("a", 1, "b") keeps only a=1.
        if (len % 2 > 0)
        {
            ArchLogger.Warning("[ArchFabric] Argument key-value is not pair");
            --len;   
        }

        // A null key makes key.GetType throw. The exception goes to Crashlytics through
        // logException, and the pairs added before it are still returned.
        try
        {
            for (int i = 0; i < len; i += 2)
            {
                object key = param[i];
                string keyStr = string.Empty;

                if (key.GetType() != typeof(string))
                {
                    keyStr = key.ToString();
                }
                else 
                {
                    keyStr = (string) key;
                }

                object val = param[i + 1];
                customAttributes[keyStr] = val;
            }

        }
        catch (Exception e)
        {
            logException(e);
        }

        return customAttributes;
    }

    /// <summary>
    /// Tags Crashlytics reports with the player's id, name and email, passed through unchanged.
    /// </summary>
    public void setUserInfo(string id, string name, string email) {
        try
        {
            Crashlytics.SetUserIdentifier(id);
            Crashlytics.SetUserEmail(email);
            Crashlytics.SetUserName(name);
        }
        catch (Exception e)
        {
            ArchLogger.Error("[{0}.setUserInfo] error = {1}", nameof(ArchFabric), e.Message);
        }
    }

    // Fabric의 crashlytics 에 로깅, setting에서 remote로 라인 수집을 할 수 있다.
    public void logException(Exception e) {
        try
        {
            // Sends the message as the title, the full ToString text (type, message and stack) as
            // the reason, and the stack trace as its own argument.
            Crashlytics.RecordCustomException(e.Message, e.ToString(), e.StackTrace);
        }
        catch (Exception e2)
        {
            ArchLogger.Error("[{0}.logException] error = {1}", nameof(ArchFabric), e2.Message);
        }
    }

    // 커스텀 런타임 로그 
    public void logCustomException(string title, string msg)
    {
        try
        {
            // No stack trace is available here, so an empty string is sent in its place.
            Crashlytics.RecordCustomException(title, msg, string.Empty);
        }
        catch (Exception e)
        {
            ArchLogger.Error("[{0}.logCustomException] error = {1}", nameof(ArchFabric), e.Message);
        }
    }
    /// <summary>
    /// Runs for every Unity log message once init has subscribed it. Exceptions add their stack
    /// trace as a second Crashlytics log line. Every other log type records only the message text.
    /// </summary>
    private void logCallback(string condition, string stackTrace, UnityEngine.LogType logType) {
        try
        {
            if (logType == LogType.Exception)
            {
                Crashlytics.Log(condition);
                Crashlytics.Log(stackTrace);
            }
            else
            {
                Crashlytics.Log(condition);
            }
        }
        catch (Exception e)
        {
            ArchLogger.Error("[{0}.logCallback] error = {1}", nameof(ArchFabric), e.Message);
        }
    }


    // ----------------------------------------------------------------
    // Fabric Answers API, 노드별로 custom analytics를 기록할 때 사용하면 편함
    // ----------------------------------------------------------------
    public void logCustom(string log, params object[] customAttributes) {
        // Attributes follow the pair layout of wrapAttributes. For example,
        // logCustom(CustomLog.Latency, "Section_English", "50m", "Latency_English", 42) sends two
        // attributes.
        try
        {
            Answers.LogCustom(log, wrapAttributes(customAttributes));
        }
        catch (Exception e)
        {
            ArchLogger.Error("[{0}.logCustom] error = {1}", nameof(ArchFabric), e.Message);
        }
    }


    // LogLevelStart 시간 기록 사용하기.
    // A -> LogLevelStart()
    //      LogLevelEnd()
    //   LogLevelStart() <- 이 순서로 기록하면 될듯하다.
    public void logLevelStart(string levelName, params object[] customAttributes) {
        try
        {
            Answers.LogLevelStart(levelName, wrapAttributes(customAttributes));
        }
        catch (Exception e)
        {
            ArchLogger.Error("[{0}.LogLevelStart] error = {1}", nameof(ArchFabric), e.Message);
        }
    }

    public void logLevelEnd(string levelName, bool isSuccess, params object[] customAttributes) {
        try
        {
            // The score argument is always 0, so only isSuccess and the attributes tell end events
            // apart.
            Answers.LogLevelEnd(levelName, 0, isSuccess, wrapAttributes(customAttributes));
        }
        catch (Exception e)
        {
            ArchLogger.Error("[{0}.logLevelEnd] eror = {1}", "ArchFabic", e.Message);
        }
    }
    
    // 로그인 기록
    public void logLogin(string loginMethod, bool isSuccess, params object[] customAttributes) {
        try
        {
            Answers.LogLogin(loginMethod, isSuccess, wrapAttributes(customAttributes));
        }
        catch (Exception e)
        {
            ArchLogger.Error("[{0}.logLogin] error = {1}", nameof(ArchFabric), e.Message);
        }
    }


    // 회원가입 기록 
    public void logSignUp(string signUpMethod, bool isSuccess, params object[] customAttributes) {
        try
        {
            Answers.LogSignUp(signUpMethod, isSuccess, wrapAttributes(customAttributes));
        }
        catch (Exception e)
        {
            ArchLogger.Error("[{0}.logSignUp] error = {1}", nameof(ArchFabric), e.Message);
        }
    }

    // 구매 기록 
    public void logPurchase(decimal price, string currency, bool success, 
        string itemName, string itemType, string itemId,
        params object[] customAttributes) {
        try
        {
            // Price, currency and item fields go to Answers unchanged, and no checks are made on
            // them here.
            Answers.LogPurchase(price, currency, success, itemName, itemType, itemId, wrapAttributes(customAttributes));
        }
        catch (Exception e)
        {
            ArchLogger.Error("[{0}.logPurchase] error = {1}", nameof(ArchFabric), e.Message);
        }
    }
}
