/*
 * Keeps two lists: records of the latest content packages, filled by the downloader and by
 * callers, and the Unity asset bundles actually opened from local files. Loading goes through
 * GetAssetBundle, which returns a cached bundle by name or opens the file at the path its record
 * holds. A record must therefore be added before its bundle can be loaded. The object survives
 * scene changes and unloads every bundle, together with its loaded objects, when destroyed.
 */
using BlackSurvival.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using AssetBundle = BlackSurvival.Model.AssetBundle;

public class AssetBundleManager : SingletonMonoBehaviour<AssetBundleManager>
{
    private const string ASSET_BUNDLE_PATH = "assetbundles\\";
    /// <summary>
    /// Package records used to find a bundle's local file path; null until the first Input call.
    /// </summary>
    private List<AssetBundle> AllAssetBundleInfos;

    private AssetBundle _assetBundleInfo;
    private Action<float> _progressCallback;
    private Action<AssetBundle> _successCallback;
    private Action<System.Exception> _errorCallback;

    private const string OBJECT_NAME = "AssetBundleManager";
    private static AssetBundleManager _instance;

    /// <summary>
    /// Bundles already opened, looked up by name so each file is opened once.
    /// </summary>
    private List<UnityEngine.AssetBundle> assetBundles = new List<UnityEngine.AssetBundle>();

    /// <summary>
    /// Called when SingletonMonoBehaviour.Awake.
    /// </summary>
    protected override void OnAwakeSingleton()
    {
        // Keeping the object across scene loads keeps its opened bundles reachable.
        DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// Called when SingletonMonoBehaviour.OnDestroy.
    /// </summary>
    protected override void OnDestroySingleton()
    {
        this.UnloadAllAssetBundle();
    }

    public List<UnityEngine.AssetBundle> GetAssetListForTest()
    {
        return assetBundles;
    }

    /// <summary>
    /// Empties the record list but leaves opened bundles loaded.
    /// </summary>
    public void Clear()
    {
        ArchLogger.DebugHighlight("[AssetBundleManager] Clear()");

        if (null != AllAssetBundleInfos)
        {
            AllAssetBundleInfos.Clear();
        }
    }


    /// <summary>
    /// Passes true, so objects already loaded from each bundle are destroyed along with it.
    /// </summary>
    public void UnLoadLocalizedAssets(List<AssetBundle> bundleNames)
    {
        if (null == bundleNames) return;

        foreach (AssetBundle localizedAsset in bundleNames)
        {
            ArchLogger.DebugHighlight("[AssetBundleManager.UnLoadLocalizedAssets] localizedAsset = {0}", localizedAsset.name);
            this.UnloadAssetBundle(localizedAsset.name, true);
        }
    }


    public void DeleteAllAsset()
    {
        if (null == AllAssetBundleInfos) return;

        foreach (AssetBundle bundle in AllAssetBundleInfos)
        {
            bundle.Delete();
        }
    }



    /// <summary>
    /// Matches by exact name and returns the first record found, or null with an error logged.
    /// </summary>
    public AssetBundle GetBundleInfo(string assetName)
    {
        if (null == AllAssetBundleInfos)
        {
            ArchLogger.Error("[bundleManager] GetBundleVersion : AllAssetBundleInfos is null", assetName);
            return null;
        }


        AssetBundle find = AllAssetBundleInfos.Find(x => x.name.Equals(assetName));
        if (null == find)
        {
            ArchLogger.Error("[bundleManager] GetBundleVersion : not found  {0} asset", assetName);
            return null;
        }

        return find;
    }

    public int GetAssetCount()
    {
        if (null == AllAssetBundleInfos) return 0;

        return AllAssetBundleInfos.Count;
    }

    public void InputLatestAssetBundles(List<AssetBundle> _Bundles)
    {
        if (null == AllAssetBundleInfos)
        {
            AllAssetBundleInfos = new List<AssetBundle>();
        }

        // Adds only records not already present, using List.Contains and so the record type's
        // equality. Duplicates are skipped silently here, whereas InputLatestAssetBundle logs
        // them.
        for (int i = 0; _Bundles.Count > i; i++)
        {
            if (false == this.AllAssetBundleInfos.Contains(_Bundles[i]))
                this.AllAssetBundleInfos.Add(_Bundles[i]);
        }
    }


    public void InputLatestAssetBundle(AssetBundle _Bundle)
    {
        if (null == AllAssetBundleInfos)
        {
            AllAssetBundleInfos = new List<AssetBundle>();
        }

        if (false == this.AllAssetBundleInfos.Contains(_Bundle))
        {
            this.AllAssetBundleInfos.Add(_Bundle);
        }
        else
        {
            ArchLogger.Error("[AssetBundleManager.InputLatestAssetBundle] already exist bundle {0} ", _Bundle);
        }
    }

    /// <summary>
    /// Returns an empty string when no record list exists or no record has that name;
    /// LoadAssetBundle treats empty as not found.
    /// </summary>
    public string GetAssetFullPath(string _AssetName)
    {
        if (null == AllAssetBundleInfos) return string.Empty;

        AssetBundle find = this.AllAssetBundleInfos.Find(bundle => { return (bundle.name == _AssetName); });
        if (null != find)
            return find.FullPath;

        ArchLogger.LogTrace(OBJECT_NAME, "GetAssetFullPath", "failed to find a target asset.");

        return string.Empty;
    }

    /// <summary>
    /// Returns null when the bundle cannot be opened, or when the named asset is missing or is not
    /// of type T.
    /// </summary>
    public T LoadFrom<T>(string assetBundleName, string objectName) where T : UnityEngine.Object
    {
        UnityEngine.AssetBundle assetBundle = this.GetAssetBundle(assetBundleName);
        if (null == assetBundle) return null;

        UnityEngine.Object asset = assetBundle.LoadAsset(objectName);
        return asset as T;
    }

    public List<T> LoadFormAll<T>(string assetBundleName) where T : UnityEngine.Object
    {
        UnityEngine.AssetBundle assetBundle = this.GetAssetBundle(assetBundleName);
        if (null == assetBundle) return null;

        List<T> list = assetBundle.LoadAllAssets<T>().ToList();

        return list;
    }


    /// <summary>
    /// Sets the opened bundle's name to the requested one so later lookups by name find it in the
    /// cache.
    /// </summary>
    public UnityEngine.AssetBundle GetAssetBundle(string bundleName)
    {
        UnityEngine.AssetBundle assetBundle = this.assetBundles.Find(t => { return t.name == bundleName; });
        if (null != assetBundle) return assetBundle;

        assetBundle = LoadAssetBundle(bundleName);
        if (null != assetBundle)
        {
            assetBundle.name = bundleName;
            if (false == this.assetBundles.Exists(x => x.name.Equals(assetBundle.name)))
            {
                this.assetBundles.Add(assetBundle);
            }
            else
            {
                ArchLogger.Error("[AssetBundleManager.GetAssetBundle] already exist bunlde {0}", bundleName);
            }
        }

        return assetBundle;
    }


    public UnityEngine.AssetBundle LoadAssetBundle(string _BundleName)
    {
        ArchLogger.Warning("[AssetBundleManager.GetAssetBundle] does not exist bundle = {0} so, is trying to find directly ", _BundleName);

        string uri = Path.Combine(ArchFileHandler.GetWritablePath(), string.Format("{0}{1}{2}", ASSET_BUNDLE_PATH, _BundleName, ".unity3d"));
        // The path actually opened is the record's FullPath, so without a matching record the
        // method returns null.
        uri = GetAssetFullPath(_BundleName);

        ArchLogger.LogTrace(OBJECT_NAME, "LoadAssetBundle", "{0} isExist:{1}", uri, File.Exists(uri));

        if (string.IsNullOrEmpty(uri)) return null;
        UnityEngine.AssetBundle assetBundle = UnityEngine.AssetBundle.LoadFromFile(uri);
        return assetBundle;
    }

    /// <summary>
    /// Removes the bundle from the cache before unloading it; with the default false, objects
    /// already loaded from it stay alive.
    /// </summary>
    public void UnloadAssetBundle(string bundleName, bool unloadAllLoadedObjects = false)
    {
        UnityEngine.AssetBundle assetBundle = this.assetBundles.Find(t => { return t.name == bundleName; });
        if (null == assetBundle) return;
        this.assetBundles.Remove(assetBundle);
        assetBundle.Unload(unloadAllLoadedObjects);
    }

    /// <summary>
    /// Unloads with true, destroying objects loaded from the bundles, and then leaves the cache
    /// list null.
    /// </summary>
    public void UnloadAllAssetBundle()
    {
        if (null == this.assetBundles) return;
        foreach (UnityEngine.AssetBundle assetBundle in this.assetBundles)
        {
            assetBundle.Unload(true);
        }
        this.assetBundles.Clear();
        this.assetBundles = null;
    }

    /// <summary>
    /// Takes the text after the last slash: "a/b/c.unity3d" gives "c.unity3d", and a path without
    /// slashes comes back whole.
    /// </summary>
    private string getAssetName(string path)
    {
        string[] splits = path.Split('/');
        return splits[splits.Length - 1];
    }
}
