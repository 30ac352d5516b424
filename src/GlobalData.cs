/*
 * Holds global static state: login and mode flags, UI atlas materials whose textures are attached
 * and released per scene, scene switching, and small settings kept in PlayerPrefs. The static
 * constructor loads each atlas material from Resources once. LoadAtlasLobby and LoadAtlasIngame
 * then attach textures from asset bundles, but only to materials that have none, and the matching
 * Unload methods detach and unload those textures. LoadScene and LoadSceneAsync swap atlas sets
 * before changing scene, and they skip the change when the target is already the active scene.
 * NotiMessage acts as a first-in, first-out queue through AddNotiMessage and DelNotiMessage.
 */
using BlackSurvival.Model;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class GlobalData
{
    // Login 정보
    public static bool IsNewUser; // 매 로그인시 초기 설정
    /// <summary>
    /// Stays -1 until assigned elsewhere, so -1 means not yet known.
    /// </summary>
    public static int AndroidSDKVer = -1;

    // 게임모드 정보
    public static GameMode ModeStatus;
    public static bool IsSDMode;
    public static PlayMode playMode = PlayMode.NONE;

    // 로비 시작상태
    public static LobbyStatusAtStartScene LobbyStartStatus;

    /// <summary>
    /// Status for Adventure mode
    /// </summary>
    public static bool IsScenarioMode;

    // Skip요구 
    public static bool IsBackKey;

    // 로딩시 백키 상태 -> 던전입장 시 unexpected 문제로 인한 조치
    public static BackKeyStatus BackKeyStatusInScence;

    // 서바이버 검색시 이펙트 유무
    public static bool IsSearchEffectOn;

    public static bool ThisGameEnd = false;

    // Quality Mode
    public static bool IsLowQualityMode;
    /// <summary>
    /// Once-only guard for BindParticleShader; it is set before the work runs and never reset here.
    /// </summary>
    public static bool initShader;

    public static string secretRoomKey = string.Empty;

    /// <summary>
    /// Replaced on every LoadAtlasLobby and LoadAtlasIngame call, each time pointed at the shared
    /// Text material.
    /// </summary>
    public static UIAtlas TextAtlas;

    /// <summary>
    /// 메모리에 상존해 있어야 하는 머테리얼과 연결되어 한번만 로드되어도 자동으로 치환될 수 있도록 전역 변수화 시킴
    /// </summary>
    #region Atlas Materials

    // Lobby
    public static Material LobbyUI_1st;
    public static Material LobbyUI_2nd;
    public static Material LobbyUI_3rd;
    public static Material LobbyUI_4th;
    public static Material LobbyUI_5th;
    public static Material Character_Profile_Atlas;

    // Ingame
    public static Material AttackEffect;
    public static Material Text;
    public static Material Common;
    public static Material EffectTotal;
    public static Material EventEffect;
    public static Material IngameUI_1st;
    public static Material IngameUI_2nd;
    public static Material IngameUI_3rd;

    #endregion

    /// <summary>
    /// Runs once, on the first access to any GlobalData member. From then on every atlas material
    /// exists even if no scene has loaded its texture.
    /// </summary>
    static GlobalData()
    {
        ArchLogger.Log("<color=#FF8040>[Atlas Load]</color> Init");

        // 최초 로비 머테리얼을 로드
        LobbyUI_1st = Resources.Load("Atlas/LobbyUI_1st", typeof(Material)) as Material;
        LobbyUI_2nd = Resources.Load("Atlas/LobbyUI_2nd", typeof(Material)) as Material;
        LobbyUI_3rd = Resources.Load("Atlas/LobbyUI_3rd", typeof(Material)) as Material;
        LobbyUI_4th = Resources.Load("Atlas/LobbyUI_4th", typeof(Material)) as Material;
        LobbyUI_5th = Resources.Load("Atlas/LobbyUI_5th", typeof(Material)) as Material;
        Character_Profile_Atlas = Resources.Load("Atlas/Character_Profile_Atlas", typeof(Material)) as Material;

        // Ingame 최초 참조를 대비한 머테리얼 로드
        AttackEffect = Resources.Load("Atlas/AttackEffect", typeof(Material)) as Material;
        EffectTotal = Resources.Load("Atlas/EffectTotal", typeof(Material)) as Material;
        EventEffect = Resources.Load("Atlas/EventEffect", typeof(Material)) as Material;
        IngameUI_1st = Resources.Load("Atlas/IngameUI_1st", typeof(Material)) as Material;
        IngameUI_2nd = Resources.Load("Atlas/IngameUI_2nd", typeof(Material)) as Material;
        IngameUI_3rd = Resources.Load("Atlas/IngameUI_3rd", typeof(Material)) as Material;
        Text = Resources.Load("Atlas/Text", typeof(Material)) as Material;
        // BindAtlasTexture skips any material that already has a texture. Clearing Text here
        // ensures its texture is always taken from the asset bundle rather than from the Resources
        // copy.
        if (Text.mainTexture != null)
        {
            Text.mainTexture = null;
        }
        Common = Resources.Load("Atlas/Common", typeof(Material)) as Material;

    }

    /// <summary>
    /// Appends to the end of NotiMessage; DelNotiMessage removes from the front, so messages leave
    /// in arrival order.
    /// </summary>
    public static void AddNotiMessage(WebSocketMessage _SocketMessage)
    {
        NotiMessage.Add(_SocketMessage);
    }

    /// <summary>
    /// An empty queue is a no-op rather than an error.
    /// </summary>
    public static void DelNotiMessage()
    {
        if (NotiMessage.Count > 0)
        {
            NotiMessage.RemoveAt(0);
        }
    }

    public static void QuitApplication()
    {
        ArchLogger.LogTrace("SceneTitle", "Quit", "application exit");
        Application.Quit();
    }

    public static void GoToCafe()
    {
        // KR -> Cafe
        if (LocalizationDB.language == SupportLanguage.Korean)
            Application.OpenURL("http://cafe.example/community");
        else // WW -> Reddit
            Application.OpenURL("http://forum.example/community");
    }

    public static void GoToWebHelpShift()
    {
        Application.OpenURL("https://help.example");
    }

    public static void NoAction()
    {
    }

    /// <summary>
    /// Releases only the five lobby UI atlases. Character_Profile_Atlas, Text and Common are kept,
    /// because both scene sets bind them.
    /// </summary>
    public static void UnloadAtlasLobby()
    {
        ArchLogger.Log("<color=#FF8040>[Atlas Load]</color> Lobby");

        UnbindAtlasTexture(LobbyUI_1st);
        UnbindAtlasTexture(LobbyUI_2nd);
        UnbindAtlasTexture(LobbyUI_3rd);
        UnbindAtlasTexture(LobbyUI_4th);
        UnbindAtlasTexture(LobbyUI_5th);

        // Frees assets that nothing references any more, including textures just detached above.
        Resources.UnloadUnusedAssets();
    }

    public static void BindAtlasTexture(Material targetMaterial, string textureName)
    {
        // An already-bound material is left alone, which makes repeated Load calls cheap and keeps
        // the first texture in place.
        if (targetMaterial.mainTexture != null)
            return;
        targetMaterial.mainTexture = ModelEncoder.LoadAssetBundleAtlasTexture(textureName);
    }

    public static void UnbindAtlasTexture(Material targetMaterial)
    {
        // Null materials and materials without a texture are skipped, so unloading twice is
        // harmless.
        if (targetMaterial == null || targetMaterial.mainTexture == null)
            return;

        Resources.UnloadAsset(targetMaterial.mainTexture);
        targetMaterial.mainTexture = null;
    }

    /// <summary>
    /// Re-resolves each particle material's shader by its own name through Shader.Find. Because of
    /// the initShader guard this runs only once per process.
    /// </summary>
    public static void BindParticleShader()
    {
        if (initShader)
        {
            ArchLogger.Warning("[GlobalData.BindParticleShader] Already Bind Particle Shaders");
            return;
        }

        initShader = true;

        var target = ModelEncoder.LoadAllAssetBundleParticleMaterial();
        for (var i = 0; i < target.Count; i++)
        {
            target[i].shader = Shader.Find(target[i].shader.name);
        }
    }

    /// <summary>
    /// Rebuilds TextAtlas, then binds the lobby atlases plus the shared Character_Profile_Atlas,
    /// Text and Common materials.
    /// </summary>
    public static void LoadAtlasLobby()
    {
        ArchLogger.Log("<color=#FF8040>[Atlas Load]</color> Lobby");

        TextAtlas = ModelEncoder.LoadAssetBundleAtlasObject("Text");
        TextAtlas.spriteMaterial = Text;

        BindAtlasTexture(LobbyUI_1st, "LobbyUI_1st");
        BindAtlasTexture(LobbyUI_2nd, "LobbyUI_2nd");
        BindAtlasTexture(LobbyUI_3rd, "LobbyUI_3rd");
        BindAtlasTexture(LobbyUI_4th, "LobbyUI_4th");
        BindAtlasTexture(LobbyUI_5th, "LobbyUI_5th");
        BindAtlasTexture(Character_Profile_Atlas, "Character_Profile_Atlas");

        BindAtlasTexture(Text, "Text");
        BindAtlasTexture(Common, "Common");
    }

    /// <summary>
    /// Releases only the ingame-specific atlases, leaving the shared materials bound.
    /// </summary>
    public static void UnloadAtlasIngame()
    {
        ArchLogger.Log("<color=#FF8040>[Atlas Load]</color> Ingame");

        UnbindAtlasTexture(AttackEffect);
        UnbindAtlasTexture(EffectTotal);
        UnbindAtlasTexture(EventEffect);
        UnbindAtlasTexture(IngameUI_1st);
        UnbindAtlasTexture(IngameUI_2nd);
        UnbindAtlasTexture(IngameUI_3rd);

        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Binds the ingame atlases together with the shared materials, then runs the one-time particle
    /// shader fix.
    /// </summary>
    public static void LoadAtlasIngame()
    {
        ArchLogger.Log("<color=#FF8040>[Atlas Load]</color> Ingame");

        TextAtlas = ModelEncoder.LoadAssetBundleAtlasObject("Text");
        TextAtlas.spriteMaterial = Text;

        BindAtlasTexture(AttackEffect, "AttackEffect");
        BindAtlasTexture(Character_Profile_Atlas, "Character_Profile_Atlas");
        BindAtlasTexture(EffectTotal, "EffectTotal");
        BindAtlasTexture(EventEffect, "EventEffect");
        BindAtlasTexture(IngameUI_1st, "IngameUI_1st");
        BindAtlasTexture(IngameUI_2nd, "IngameUI_2nd");
        BindAtlasTexture(IngameUI_3rd, "IngameUI_3rd");
        BindAtlasTexture(Common, "Common");

        BindAtlasTexture(Text, "Text");

        BindParticleShader();
    }

    /// <summary>
    /// The texture previously shown is unloaded through Resources.UnloadAsset before the new one is
    /// assigned, so it must not still be in use elsewhere.
    /// </summary>
    public static void SetTexture(UITexture _Obj, Texture2D _Texture)
    {
        if (_Obj.mainTexture != null)
        {
            Resources.UnloadAsset(_Obj.mainTexture);
            _Obj.mainTexture = null;
        }
        _Obj.mainTexture = _Texture;
    }

    /// <summary>
    /// LoadScene repeats the same atlas swap when the lobby is not active; on that pass the
    /// bindings find textures already set and skip them.
    /// </summary>
    public static void LoadLobbyScene()
    {
        UnloadAtlasIngame();
        LoadAtlasLobby();

        LoadScene(SceneName.Lobby);
    }

    public static void LoadTitleScene()
    {
        // When the title scene is already active, the app is re-initialised instead of being
        // reloaded, and the atlases are left as they are.
        if (IsLoadedScene(SceneName.Title))
            SceneTitle.Instance.InitApp();
        else
        {
            UnloadAtlasIngame();
            UnloadAtlasLobby();

            LoadScene(SceneName.Title);
        }
    }

    public static void LoadScene(SceneName _sceneName)
    {
        // Runs only when the target is not the active scene. Lobby swaps atlases to the lobby set
        // and tears down the ingame socket, passing 0.1f; Ingame, Observer and Story swap to the
        // ingame set; any other scene just loads.
        if (!IsLoadedScene(_sceneName))
        {
            switch (_sceneName)
            {
                case SceneName.Lobby:
                    {
                        UnloadAtlasIngame();
                        LoadAtlasLobby();
                        if(Ingame_Socket.Instance!=null)
                            Ingame_Socket.Instance.DestroySocket(0.1f);
                    }
                    break;
                case SceneName.Ingame:
                case SceneName.Observer:
                case SceneName.Story:
                    {
                        UnloadAtlasLobby();
                        LoadAtlasIngame();
                    }
                    break;
            }
            SceneManager.LoadScene(_sceneName.ToString());
        }
        else
        {
            // With the target already active, only Title does anything, re-initialising the app;
            // every other scene is a no-op.
            switch (_sceneName)
            {
                case SceneName.Title:
                    {
                        SceneTitle.Instance.InitApp();
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Same atlas handling as LoadScene except that Observer falls into the default branch. Returns
    /// null when the scene is already active, so callers must check before awaiting.
    /// </summary>
    public static AsyncOperation LoadSceneAsync(SceneName _sceneName)
    {
        if (!IsLoadedScene(_sceneName))
        {
            switch (_sceneName)
            {
                case SceneName.Lobby:
                    {
                        UnloadAtlasIngame();
                        LoadAtlasLobby();
                        if (Ingame_Socket.Instance != null)
                            Ingame_Socket.Instance.DestroySocket(0.1f);
                    }
                    break;
                case SceneName.Ingame:
                case SceneName.Story:
                    {
                        UnloadAtlasLobby();
                        LoadAtlasIngame();
                    }
                    break;
            }
            return SceneManager.LoadSceneAsync(_sceneName.ToString());
        }
        return null;
    }

    /// <summary>
    /// String variants match only "Lobby" and "Ingame", case-sensitively. Unlike the enum versions,
    /// they bind the new atlas set without unloading the other one first.
    /// </summary>
    public static void LoadSceneAsync(string _sceneName)
    {
        if (!IsLoadedScene(_sceneName))
        {
            switch (_sceneName)
            {
                case "Lobby":
                    {
                        LoadAtlasLobby();
                        if (Ingame_Socket.Instance != null)
                            Ingame_Socket.Instance.DestroySocket(0.1f);
                    }
                    break;
                case "Ingame":
                    {
                        LoadAtlasIngame();
                    }
                    break;
            }
            SceneManager.LoadSceneAsync(_sceneName.ToString());
        }
    }

    public static void LoadScene(string _sceneName)
    {
        if (!IsLoadedScene(_sceneName))
        {
            switch (_sceneName)
            {
                case "Lobby":
                    {
                        LoadAtlasLobby();
                        if (Ingame_Socket.Instance != null)
                            Ingame_Socket.Instance.DestroySocket(0.1f);
                    }
                    break;
                case "Ingame":
                    {
                        LoadAtlasIngame();
                    }
                    break;
            }
            SceneManager.LoadScene(_sceneName.ToString());
        }
    }

    public static void Quit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Compares against the active scene only, so a scene loaded additively but not active reads as
    /// not loaded.
    /// </summary>
    public static bool IsLoadedScene(SceneName _sceneName)
    {
        return SceneManager.GetActiveScene().name == _sceneName.ToString();
    }

    public static bool IsLoadedScene(string _sceneName)
    {
        return SceneManager.GetActiveScene().name == _sceneName;
    }

    public static void OnVibrate()
    {
    }

    // 진동 상태 리턴

    public static bool GetActiveSearchEffect()
    {
        // Reads key "Search" with 1 as default, so the effect counts as on until SetVibrate stores
        // 0, and it caches the result in IsSearchEffectOn.
        if (PlayerPrefs.GetInt("Search", 1) == 1)
        {
            // On
            IsSearchEffectOn = true;
        }
        else
        {
            // Off
            IsSearchEffectOn = false;
        }

        return IsSearchEffectOn;
    }

    // 진동 세팅
    public static void SetVibrate(bool flag)
    {
        // Writes the same "Search" key that GetActiveSearchEffect reads, as 1 or 0.
        IsSearchEffectOn = flag;

        if (IsSearchEffectOn)
        {
            PlayerPrefs.SetInt("Search", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Search", 0);
        }
    }

    // Low Quailty

    public static bool IsQualityMode_Low()
    {
        // Key "Quality" stores 1 for high and 0 for low, defaulting to 1, so a fresh install is
        // not in low-quality mode.
        if (PlayerPrefs.GetInt("Quality", 1) == 1)
        {
            // High
            IsLowQualityMode = false;
        }
        else
        {
            // Low
            IsLowQualityMode = true;
        }

        return IsLowQualityMode;
    }

    // 품질 조정 세팅
    public static void SetQualityMode_Low(bool isLowQuality = false)
    {
        // Writes the same "Quality" key with the inverse mapping: true stores 0.
        IsLowQualityMode = isLowQuality;

        if (isLowQuality)
        {
            PlayerPrefs.SetInt("Quality", 0);
        }
        else
        {
            PlayerPrefs.SetInt("Quality", 1);
        }
    }

    /// <summary>
    /// Writes 0 instead of deleting the key; with GetUserNum's default of 0, a removed number and a
    /// never-saved one read back the same.
    /// </summary>
    public static void RemoveUserNum()
    {
        PlayerPrefs.SetInt("UserNum", 0);
    }
    public static int GetUserNum()
    {
        return PlayerPrefs.GetInt("UserNum", 0);
    }

    /// <summary>
    /// Stores the given string as-is under "EncryptedUserNum"; nothing is transformed here.
    /// </summary>
    public static void SaveEncryptedUserNum(string userNum)
    {
        PlayerPrefs.SetString("EncryptedUserNum", userNum);
    }
    public static string GetEncryptedUserNum()
    {
        return PlayerPrefs.GetString("EncryptedUserNum", string.Empty);
    }
    /// <summary>
    /// Overwrites the value with an empty string rather than deleting the key, which matches
    /// GetEncryptedUserNum's default, so a removed value and a never-saved one read back the same.
    /// </summary>
    public static void RemoveEncryptedUserNum()
    {
        PlayerPrefs.SetString("EncryptedUserNum", string.Empty);
    }

    // WebSocket
    public static bool isSigninSession;

    /// <summary>
    /// Pending socket notifications, used as a queue: new messages are appended and the oldest sits
    /// at index 0.
    /// </summary>
    public static List<WebSocketMessage> NotiMessage = new List<WebSocketMessage>();
}
