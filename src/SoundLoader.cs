/*
 * Owns two FMOD Studio systems, one for voice and one for effects, on an object that survives
 * scene loads, and loads each system's bank plus its strings bank. LoadBanks needs
 * AssetBundleManager to already hold SoundFX and SoundVoice entries, and it ends by registering
 * itself with SoundManager.
 */
using BlackSurvival.Model;
using FMOD.Studio;
using UnityEngine;

public class SoundLoader : MonoBehaviourInstance<SoundLoader>
{
    FMOD_StudioSystem studioVoice;
    FMOD_StudioSystem studioFX;

    void Awake()
    {
        GameObject.DontDestroyOnLoad(gameObject);
        studioVoice = gameObject.AddComponent<FMOD_StudioSystem>();
        studioFX = gameObject.AddComponent<FMOD_StudioSystem>();
    }

    public void LoadBanks()
    {
        Bank bank = null;
        BlackSurvival.Model.AssetBundle localFX = SingletonMonoBehaviour<AssetBundleManager>.Instance.GetBundleInfo("SoundFX");

        // The out bank handle is overwritten by each load and not kept; banks are reached through
        // the studio systems instead.
        studioFX.System.loadBankFile(localFX.FullPath, LOAD_BANK_FLAGS.NORMAL, out bank);
        studioFX.System.loadBankFile(getStreamingAsset(string.Format("BlackSurvival_FX.strings.bank")), LOAD_BANK_FLAGS.NORMAL, out bank);

        BlackSurvival.Model.AssetBundle localVoice = SingletonMonoBehaviour<AssetBundleManager>.Instance.GetBundleInfo("SoundVoice");

        studioVoice.System.loadBankFile(localVoice.FullPath , LOAD_BANK_FLAGS.NORMAL, out bank);
        // The voice strings bank is picked by the bundle's language, while the FX strings bank has
        // a single fixed name.
        studioVoice.System.loadBankFile(getStreamingAsset(string.Format("BlackSurvival_Voice_{0}.strings.bank", localVoice.language)), LOAD_BANK_FLAGS.NORMAL, out bank);
        SoundManager.Instance.SetSoundLoader(this);
    }

    public void UnloadVoiceBank()
    {
        // Unloads every bank in the voice system only; FX banks stay loaded.
        studioVoice.System.unloadAll();
    }

    public FMOD_StudioSystem GetVoice()
    {
        return studioVoice;
    }
    
    public FMOD_StudioSystem GetFX()
    {
        return studioFX;
    }

    string getStreamingAsset(string fileName)
    {
        string assetPath = string.Empty;
        // Android and the Windows Store players use URI-style roots instead of
        // streamingAssetsPath; the file name is appended after a slash.
        if (Application.platform == RuntimePlatform.Android)
            assetPath = "file:///android_asset";
        else if (Application.platform == RuntimePlatform.MetroPlayerARM || Application.platform == RuntimePlatform.MetroPlayerX86 || Application.platform == RuntimePlatform.MetroPlayerX64)
            assetPath = "ms-appx:///Data/StreamingAssets";
        else assetPath = Application.streamingAssetsPath;
        string path = assetPath + "/" + fileName;
        return path;
    }
}
