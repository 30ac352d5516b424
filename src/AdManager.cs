using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour
{
    private const string androidGameId = "YOUR_ANDROID_GAME_ID";
    private const string iosGameId = "YOUR_IOS_GAME_ID";
    private const bool enableTestMode = false;
    private const int waitSec = 10;
    private const string zoneId = "rewardedVideoZone";

    private static AdManager _inst;
    private ShowOptions options;
    private string gameId;
    private int tick;
    private float progressTick;

    public static AdManager inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = Create();
            }

            return _inst;
        }
        private set
        {
            // read-only
        }
    }

    private static AdManager Create()
    {
        _inst = FindObjectOfType(typeof(AdManager)) as AdManager;

        if (_inst == null)
        {
            GameObject go  = new GameObject("AdManager");
            _inst = go.AddComponent<AdManager>();

            DontDestroyOnLoad(go);
        }
        return _inst;
    }

    public bool Init()
    {
#if UNITY_IOS
        gameId = iosGameId;
#else
        gameId = androidGameId;
#endif

        if (string.IsNullOrEmpty(gameId))
        {
            ArchLogger.Error("Failed to initialize Unity Ads. Game ID is null or empty.");
            return false;
        }

        if (!Advertisement.isSupported)
        {
            ArchLogger.Warning("Unable to initialize Unity Ads. Platform not supported.");
            return false;
        }

        if (Advertisement.isInitialized)
        {
            ArchLogger.Log("Unity Ads is already initialized.");
            return false;
        }

        ArchLogger.Log(string.Format("Initialize Unity Ads using Game ID {0} with Test Mode {1}.", gameId, enableTestMode ? "enabled" : "disabled"));
        Advertisement.Initialize(gameId, enableTestMode);
        return true;
    }

    public void Fetch()
    {
        options = new UnityEngine.Advertisements.ShowOptions();
        options.resultCallback = HandleShowResult;
    }

    private void HandleShowResult(UnityEngine.Advertisements.ShowResult res)
    {
        switch (res)
        {
            case UnityEngine.Advertisements.ShowResult.Finished:
                ArchLogger.Log("Video completed.");
                MonoBehaviourInstance<Lobby_Request_Manager>.Instance.AdViewRecovery();
                break;
            case UnityEngine.Advertisements.ShowResult.Skipped:
                ArchLogger.Warning("Video was skipped.");
                break;
            case UnityEngine.Advertisements.ShowResult.Failed:
                ArchLogger.Error("Video failed to show.");
                PopUpControl.inst.AlertNoCallback(LocalizationDB.Dynamic("죄송합니다.\\n동영상 시청을 할 수 없습니다."));
                break;
        }
    }

    public void Play()
    {
        StartCoroutine("PlayAd");
    }

    private IEnumerator PlayAd()
    {
        MonoBehaviourInstance<Lobby_Request_Manager>.inst.LoadingOn();

        if (!Advertisement.isSupported)
        {
            ArchLogger.Warning("Unable to initialize Unity Ads. Platform not supported.");
            MonoBehaviourInstance<Lobby_Request_Manager>.inst.LoadingOff();
            yield break;
        }

        if (!Advertisement.isInitialized)
        {
            Advertisement.Initialize(gameId, enableTestMode);
        }

        if (options == null || options.resultCallback == null)
        {
            Fetch();
        }

        float deadline = Time.realtimeSinceStartup + waitSec;
        while (!Advertisement.isInitialized && Time.realtimeSinceStartup < deadline)
        {
            yield return new WaitForEndOfFrame();
        }

        while (!Advertisement.IsReady(zoneId) && Time.realtimeSinceStartup < deadline)
        {
            yield return new WaitForEndOfFrame();
        }
        MonoBehaviourInstance<Lobby_Request_Manager>.inst.LoadingOff();
        if (Advertisement.IsReady(zoneId))
        {
            Advertisement.Show(zoneId, options);
        }
        else
        {
            PopUpControl.inst.AlertNoCallback(LocalizationDB.Dynamic("죄송합니다.\\n동영상 시청을 할 수 없습니다."));
        }

        yield return null;
    }
}
