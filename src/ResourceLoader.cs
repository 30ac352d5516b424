/*
 * Loads Unity asset bundles by name from the app's installed-file folder, caches them in one list,
 * and serves textures, sprites and character prefabs from them. A single loader is claimed in
 * Awake or found or created by Instance, and either route loads InitialAssetBundles. Every getter
 * goes through LoadFrom, which loads the bundle on demand through LoadAssetBundle (cache first,
 * then the file on disk) and leaves it loaded. The quality-suffixed getters depend on szQuality,
 * so SetQuality should run first; until then szQuality is null and the names end in a bare
 * underscore, e.g. "Effect_". OnDestroy unloads every cached bundle together with its loaded
 * objects.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 리소스번들 로더 (게임 시작시 자동으로 생성됩니다.)
/// </summary>

public class ResourceLoader : MonoBehaviour
{
    public static readonly string ProjectName = "BlackSurvival";
    public static readonly string AssetBundleFolderName = "AssetBundle";
    /// <summary>
    /// Reuses the static instance if set, else searches the scene, else creates a new GameObject. A
    /// component added here runs Awake inside AddComponent, which already loads the initial
    /// bundles, so the second load is harmless only because LoadAssetBundle returns cached bundles.
    /// </summary>
    public static ResourceLoader Instance
    {
        get
        {
            if (instance == null)
            {                
                instance = FindObjectOfType(typeof(ResourceLoader)) as ResourceLoader;
                if (instance == null)
                {
                    var go = new GameObject("_ResourceLoader");                    
                    instance = go.AddComponent<ResourceLoader>();                    
                }
                if (instance != null)
                {
                    instance.LoadInitialAssetBundles();
                }
            }

            return instance;
        }
    }

    public static string GetProjectName()
    {
        return string.Empty;
    }

    static ResourceLoader instance;

    /// <summary>
    /// The first loader to wake claims the static and loads its initial bundles; later loaders
    /// leave the static alone and load nothing.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {                     
            instance = this;
            LoadInitialAssetBundles();                                    
        }        
    }

    /// <summary>
    /// Bundle names loaded at startup; a null array loads nothing.
    /// </summary>
    public string[] InitialAssetBundles;
    public bool UseDownloadedAssetBundleInEditor;
   
    private bool flagHighQuality;
    private string szQuality;

    /// <summary>
    /// Sets the suffix used by the effect, minimap and item icon bundles, e.g. true turns
    /// "ItemIcon" into the bundle "ItemIcon_HD".
    /// </summary>
    public void SetQuality(bool flag)
    {
        flagHighQuality = flag;

        if (flagHighQuality == true)
            szQuality = "HD";
        else
            szQuality = "SD";
    }

    /// <summary>
    /// Lobby art comes from the unsuffixed "LobbyBG" bundle, so quality has no effect here.
    /// </summary>
    public Sprite GetLobbyBySprite(string szCode)
    {
        return LoadSpriteFrom("LobbyBG", szCode);
    }

    public Sprite GetEffectAttackBySprite(string szCode)
    {
        return LoadSpriteFrom(string.Format("Effect_{0}", szQuality), szCode);
    }

    public Texture2D GetMiniMapByTexture(string szCode)
    {
        return LoadFrom<Texture2D>(string.Format("MiniMap_{0}", szQuality), szCode);
    }

    public Texture2D GetItemByTexture(string szCode)
    {
        return LoadFrom<Texture2D>(string.Format("ItemIcon_{0}", szQuality), szCode);
    }

    public Texture2D GetChararcterByTexture(string szCode)
    {
        return LoadFrom<Texture2D>("Character", szCode);
    }

    /// <summary>
    /// The bundle is picked from the first three characters. For "0030": szFullInfo is "Char_0030",
    /// and the numeric format leaves a string argument unchanged. The bundle is "CharAni_003".
    /// Input shorter than three characters makes Substring throw. Each call returns a new clone
    /// that the caller owns.
    /// </summary>
    public GameObject GetCharAnimObject(string _szSelect)
    {
        string szFullInfo = string.Format("Char_{0:0000}", _szSelect);
        string szName = _szSelect.Substring(0, 3);
        GameObject DownLoadObject = LoadFrom<GameObject>(string.Format("CharAni_{0:000}", szName), szFullInfo);

        if (DownLoadObject == null)
            return null;

        return Instantiate(DownLoadObject);
    }

    /// <summary>
    /// Pads to three digits and appends "0", e.g. 3 gives "0030" and 12 gives "0120" (bundle
    /// CharAni_012); values of 1000 and above give five digits, and only the first three pick the
    /// bundle.
    /// </summary>
    public GameObject GetCharAnimObject(int nSelect)
    {
        string szSelect = string.Format("{0:000}0", nSelect);
        
        return GetCharAnimObject(szSelect);
    }

    /// <summary>
    /// Several codes share one texture: 002 loads 001, 005 loads 004, and 008 loads 007, for both
    /// Full and Profile. Only the listed codes are mapped.
    /// </summary>
    public Texture2D GetMonsterByTexture(string szCode)
    {
        string szRealCode = string.Empty;
        switch(szCode)
        {
            case "MobFull_001":
                {
                    szRealCode = "MobFull_001";
                } break;
            case "MobFull_002":
                {
                    szRealCode = "MobFull_001";
                } break;
            case "MobFull_003":
                {
                    szRealCode = "MobFull_003";
                } break;
            case "MobFull_004":
                {
                    szRealCode = "MobFull_004";
                } break;
            case "MobFull_005":
                {
                    szRealCode = "MobFull_004";
                } break;
            case "MobFull_006":
                {
                    szRealCode = "MobFull_006";
                } break;
            case "MobFull_007":
                {
                    szRealCode = "MobFull_007";
                } break;
            case "MobFull_008":
                {
                    szRealCode = "MobFull_007";
                } break;
            case "MobFull_009":
                {
                    szRealCode = "MobFull_009";
                } break;
            case "MobFull_010":
                {
                    szRealCode = "MobFull_010";
                } break;
            case "MobFull_011":
                {
                    szRealCode = "MobFull_011";
                } break;
            case "MobFull_012":
                {
                    szRealCode = "MobFull_012";
                } break;
            case "MobProfile_001":
                {
                    szRealCode = "MobProfile_001";
                } break;
            case "MobProfile_002":
                {
                    szRealCode = "MobProfile_001";
                } break;
            case "MobProfile_003":
                {
                    szRealCode = "MobProfile_003";
                } break;
            case "MobProfile_004":
                {
                    szRealCode = "MobProfile_004";
                } break;
            case "MobProfile_005":
                {
                    szRealCode = "MobProfile_004";
                } break;
            case "MobProfile_006":
                {
                    szRealCode = "MobProfile_006";
                } break;
            case "MobProfile_007":
                {
                    szRealCode = "MobProfile_007";
                } break;
            case "MobProfile_008":
                {
                    szRealCode = "MobProfile_007";
                } break;
            case "MobProfile_009":
                {
                    szRealCode = "MobProfile_009";
                } break;
            case "MobProfile_010":
                {
                    szRealCode = "MobProfile_010";
                } break;
            case "MobProfile_011":
                {
                    szRealCode = "MobProfile_011";
                } break;
            case "MobProfile_012":
                {
                    szRealCode = "MobProfile_012";
                } break;
        }

        return LoadFrom<Texture2D>("Monster", szRealCode);
    }

    /// <summary>
    /// Preset bundle groups for LoadAssetList. The common group always uses the HD minimap. The
    /// lobby and ingame groups use unsuffixed names, while the getters load their "_HD"/"_SD" names
    /// on demand.
    /// </summary>
    private string[] szCommonList = { "MiniMap_HD" };
    private string[] szLobbyList = { "Character", "ItemIcon", "LobbyBG" };
    private string[] szIngameList = { "MapBG", "Monster", "ItemIcon", "Effect" };
    private string[] szCharAniList = { "CharAni_001", "CharAni_002", "CharAni_003", "CharAni_004", "CharAni_005", "CharAni_006", "CharAni_007", "CharAni_008", "CharAni_009", "CharAni_010", "CharAni_011", "CharAni_012", "CharAni_013", "CharAni_014" };

    /// <summary>
    /// 1 = common, 2 = lobby, 3 = ingame, 4 = character animations; any other value does nothing.
    /// Unloading here keeps objects already taken from those bundles alive.
    /// </summary>
    public void LoadAssetList(byte bType, bool flagLoad = true)
    {
        string[] szPacks = null;

        switch (bType)
        {
            case 0x01:
                szPacks = szCommonList;
                break;
            case 0x02:
                szPacks = szLobbyList;
                break;
            case 0x03:
                szPacks = szIngameList;
                break;
            case 0x04:
                szPacks = szCharAniList;
                break;
        }

        if (szPacks == null)
            return;

        if (flagLoad == true)
        {
            LoadAssetList(szPacks);
        }
        else
        {
            UnLoadAssetList(szPacks);
        }
    }

    /// <summary>
    /// A name whose file is missing is skipped, because LoadAssetBundle returns null for it.
    /// </summary>
    public void LoadAssetList(string [] szList)
    {
        for(int i = 0; i < szList.Length; i++)
        {
            LoadAssetBundle(szList[i]);
        }
    }

    public void UnLoadAssetList(string[] szList)
    {
        for (int i = 0; i < szList.Length; i++)
        {
            UnloadAssetBundle(szList[i]);
        }
    }

    /// <summary>
    /// Clearing the static lets the next Instance access build a fresh loader. Unloading with true
    /// also destroys textures and prefabs already loaded from these bundles.
    /// </summary>
    void OnDestroy()
    {
        instance = null;
        foreach (var assetBundle in assetBundles)
        {
            assetBundle.Unload(unloadAllLoadedObjects: true);
        }
        assetBundles.Clear();
    }

    /// <summary>
    /// The only bundle cache; entries carry the names given by InsertAssetBundle, and
    /// GetAssetBundle looks them up by that name.
    /// </summary>
    List<AssetBundle> assetBundles = new List<AssetBundle>();

    void LoadInitialAssetBundles()
    {
        if (InitialAssetBundles == null)
        {
            return;
        }

        foreach (var assetBundleName in InitialAssetBundles)
        {
            LoadAssetBundle(assetBundleName);            
        }        
    }

    /// <summary>
    /// Renames the bundle to the requested key so later lookups match it. There is no duplicate
    /// check, so a repeated name adds a second entry and GetAssetBundle returns the first.
    /// </summary>
    public void InsertAssetBundle(AssetBundle _Bundle, string _BundleName)
    {
        if(_Bundle != null)
        {
            _Bundle.name = _BundleName;
            assetBundles.Add(_Bundle);
        }
    }

    /// <summary>
    /// Returns the cached bundle if present. Otherwise, for "MiniMap_HD" it reads "&lt;installed
    /// folder&gt;/MiniMap_HD.unity3d". It returns null when the file is absent, and a null from
    /// LoadFromFile is not cached.
    /// </summary>
    public AssetBundle LoadAssetBundle(string name)
    {
        AssetBundle assetBundle = GetAssetBundle(name);
        if (assetBundle != null)
        {
            return assetBundle;
        }

        string fileName = string.Format("{0}.unity3d", PathForInstalledFile(name));

        if (File.Exists(fileName) == false)
            return null;

        assetBundle = AssetBundle.LoadFromFile(fileName);
        InsertAssetBundle(assetBundle, name);
        return assetBundle;
    }

    /// <summary>
    /// Returns false when the bundle isn't cached. The default false keeps assets already loaded
    /// from it.
    /// </summary>
    public bool UnloadAssetBundle(string name, bool unloadAllLoadedObjects = false)
    {
        AssetBundle assetBundle = GetAssetBundle(name);
        if (assetBundle == null)
        {
            return false;
        }

        assetBundles.Remove(assetBundle);
        assetBundle.Unload(unloadAllLoadedObjects);
        return true;
    }

    public AssetBundle GetAssetBundle(string name)
    {
        // The match ignores case, so "lobbybg" finds "LobbyBG"; the first match in insertion order
        // wins.
        AssetBundle assetBundle = assetBundles.Find(o => name.Equals(o.name, StringComparison.OrdinalIgnoreCase));
        return assetBundle;
    }

    /// <summary>
    /// Keeps the text after the last '/', e.g. "UI/Icons/Sword" gives "Sword"; a name without '/'
    /// is returned whole.
    /// </summary>
    static string getAssetName(string path)
    {
        string[] chunks = path.Split('/');
        return chunks[chunks.Length - 1];
    }

    /// <summary>
    /// Tries each cached bundle in insertion order by the asset's last path segment and returns the
    /// first hit, cast with as, so a hit of the wrong type yields null without searching further.
    /// Resources is tried with the full path only when no bundle had the name and includeResources
    /// is true.
    /// </summary>
    public T Load<T>(string path, bool includeResources = false) where T : UnityEngine.Object
    {
        string name = getAssetName(path);

        UnityEngine.Object cachedAsset;

        foreach (AssetBundle assetBundle in assetBundles)
        {
            cachedAsset = assetBundle.LoadAsset(name);
            if (cachedAsset != null)
            {
                return cachedAsset as T;
            }
        }

        if (includeResources)
        {
            return Resources.Load<T>(path);
        }
        return null;
    }

    public T LoadFrom<T>(string assetBundleName, string path) where T : UnityEngine.Object
    {
        AssetBundle assetBundle = LoadAssetBundle(assetBundleName);
        if (assetBundle == null)
        {
            return null;
        }

        UnityEngine.Object cachedAsset = assetBundle.LoadAsset(getAssetName(path));
	    return cachedAsset as T;
    }

    /// <summary>
    /// Builds a new Sprite on every call, covering the whole texture with a centred pivot, e.g. a
    /// 256x128 texture gives the rect (0,0,256,128).
    /// </summary>
    public Sprite LoadSpriteFrom(string assetBundleName, string path)
    {
        Texture2D cachedAsset = LoadFrom<Texture2D>(assetBundleName, path);
        if(cachedAsset != null)
        {
            return Sprite.Create(cachedAsset, new Rect(0, 0, cachedAsset.width, cachedAsset.height), new Vector2(0.5f, 0.5f));
        }

        return null;
    }    

    /// <summary>
    /// Returns the platform's bundled read-only data folder; the filename argument is not used.
    /// </summary>
    public string PathForAPKFile(string filename)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return Application.dataPath + "/Raw";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            return "jar:file://" + Application.dataPath + "!/assets/";
        }
        return Application.dataPath + "/StreamingAssets";
    }

    /// <summary>
    /// On iOS it drops the last five characters and the last segment of dataPath, then appends
    /// Documents. For example, ".../Guid/Game.app/Data" becomes
    /// ".../Guid/Documents/&lt;filename&gt;".
    /// </summary>
    public string PathForInstalledFile(string filename = "")
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
            path = path.Substring(0, path.LastIndexOf('/'));
            return System.IO.Path.Combine(System.IO.Path.Combine(path, "Documents"), filename);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {                        
            // Appending "/assets/" and cutting at the last '/' leaves ".../assets" with no
            // trailing slash, and Combine adds the separator, giving ".../assets/LobbyBG".
            string path = ArchFileHandler.GetWritablePath() + "/assets/";
            path = path.Substring(0, path.LastIndexOf('/'));
            return System.IO.Path.Combine(path, filename);
        }
        else
        {
            // Editor and other platforms resolve to "<dataPath>/StreamingAssets/<filename>" the
            // same way.
            string path = Application.dataPath + "/StreamingAssets/";
            path = path.Substring(0, path.LastIndexOf('/'));
            return System.IO.Path.Combine(path, filename);
        }
    }
}
