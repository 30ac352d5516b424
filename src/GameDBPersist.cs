/*
 * Downloads reference data tables and keeps a local cache of them. Init first fetches a map from
 * each table key to its newest version number. Load compares that number with the version stored
 * in PlayerPrefs, then either reads the encrypted cache file or requests the table from the server
 * and writes it back to the cache. Results reach the caller through a callback. Failures are
 * queued as exceptions for the caller to poll with DequeueException rather than thrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BlackSurvival.Model;
using Valvador.Http;
using Newtonsoft.Json;
using UnityEngine;

public class GameDBPersist
{
    /// <summary>
    /// Per-table settings. The PlayerPrefs key, the server URL and the cache file path all derive
    /// from the table key. For example, key "item" gives the PlayerPrefs key "MetaVersion/item" and
    /// the file "saved_data_item" in the writable folder.
    /// </summary>
    private class Entry
    {
        public readonly string key;
        public readonly string playerPrefKey;
        public readonly int newestVersion;

        public Entry(string key, int newestVersion)
        {
            this.key = key;
            this.playerPrefKey = "MetaVersion/" + key;
            this.newestVersion = newestVersion;
        }

        public HttpRequest Request()
        {
            string url = ApiConstants.Url(string.Format("/metaData/{0}/", key));
            return HttpRequestFactory.Get(url);
        }

        public bool IsNewestVersion()
        {
            // A table never cached reads the default -1, so it counts as outdated. For example, a
            // stored 3 against a newest 4 gives 3 >= 4, which is false, so the server is asked.
            return PlayerPrefs.GetInt(playerPrefKey, -1) >= newestVersion;
        }

        public void SaveVersion()
        {
            PlayerPrefs.SetInt(playerPrefKey, newestVersion);
        }

        public string GetCacheFilePath()
        {
            string path = System.IO.Path.Combine(ArchFileHandler.GetWritablePath(), "saved_data_" + key);
            return path;
        }
    }

    public bool isInitialized = false;
    private Queue<Exception> exceptions;
    private Dictionary<string, int> versions;

    public GameDBPersist()
    {
        exceptions = new Queue<Exception>();
    }

    public void EnqueueException(Exception e)
    {
        exceptions.Enqueue(e);
    }

    public Exception DequeueException()
    {
        if (exceptions.Count == 0)
        {
            return null;
        }

        return exceptions.Dequeue();
    }

    /// <summary>
    /// The version is saved only after the file is written. If writing throws, the stored version
    /// stays old and the next Load downloads the table again.
    /// </summary>
    private void SaveFile<T>(Entry entry, T obj)
    {
        ArchLogger.Log("[GameDB.SaveFile] {0} Parse Json", entry.key);
        string value = JsonConvert.SerializeObject(obj);
        ArchLogger.Log("[GameDB.SaveFile] {0} Parse Done", entry.key);
        ArchFileHandler.WriteEncryptFile(entry.GetCacheFilePath(), value);
        entry.SaveVersion();
    }

    private HttpRequest RequestVersion()
    {
        string url = ApiConstants.Url("/metaData/version/");
        return HttpRequestFactory.Get(url);
    }

    /// <summary>
    /// On failure, an error popup is shown and isInitialized stays false, so a caller waiting on
    /// that flag can request again. On success, versions is set, which later Load calls need.
    /// </summary>
    public Coroutine Init() {
        return RequestDelegate.requestCoroutine<Dictionary<string, int>>(
            RequestVersion(),
            (RequestDelegateError err, Dictionary<string, int> res) =>
        {
            if (err != null)
            {
                Singleton<EventLogger>.inst.LogErrorGameDB("RequestVersion", err.message);
                ApiErrorHandler.Popup(ApiErrorHandler.MSG_NETWORK_ERROR, LocalizationDB.Dynamic("초기화 실패"), ApiErrorHandler.GoToTitle);
                return;
            }

            this.versions = res;
            this.isInitialized = true;
        });
    }

    /// <summary>
    /// Must follow a successful Init. If versions is not set yet, or the key is missing from it, an
    /// exception is queued and the callback never runs.
    /// </summary>
    public void Load<T>(string key, Action<T> cb) where T : class
    {
        ArchLogger.Log("[GameDB.SaveFile] Load {0}", key);
        int newestVersion = -1;
        if (versions == null || !versions.ContainsKey(key))
        {
            EnqueueException(new Exception("[GameDB] Failed to find newest version: " + key));
            return;
        }

        newestVersion = versions[key];
        Entry entry = new Entry(key, newestVersion);
        if (entry.IsNewestVersion())
        {
        ArchLogger.Log("[GameDB] Entry {0} is newest version.", entry.key);
            // The try also covers the callback. An exception from reading or parsing the file, or
            // from cb itself, therefore falls back to a server download.
            try
            {
                this.LoadFromFile<T>(entry, cb);
            }
            catch (Exception e)
            {
                ArchLogger.Exception(e);
                Singleton<EventLogger>.inst.LogErrorGameDB("LoadFile", e.ToString());
                this.LoadFromServer<T>(entry, cb);
            }
        }
        else
        {
        ArchLogger.Log("[GameDB] Entry {0} is needed to upgrade", entry.key);
            this.LoadFromServer<T>(entry, cb);
        }
    }

    private void LoadFromFile<T>(Entry entry, Action<T> cb) where T : class
    {
    ArchLogger.Log("[GameDB] LoadFromFile: {0}", entry.key);
        string jsonString = ArchFileHandler.ReadEncryptFile(entry.GetCacheFilePath());
    ArchLogger.Log("[GameDB] LoadFromFile. ReadFile done.");
        T obj = JsonConvert.DeserializeObject<T>(jsonString);
    ArchLogger.Log("[GameDB] LoadFromFile. Serialize done.");
        cb.Invoke(obj);
    }

    private void LoadFromServer<T>(Entry entry, Action<T> cb) where T : class
    {
    ArchLogger.Log("[GameDB] LoadFromServer: {0}", entry.key);
        RequestDelegate.request<T>(
            entry.Request(),
            (RequestDelegateError err, T res) =>
        {
            // On an HTTP error, the callback is never invoked; the only trace left for the caller
            // is the queued exception.
            if (err != null)
            {
                this.EnqueueException(new Exception(err.message));
                Singleton<EventLogger>.inst.LogErrorGameDB("LoadServerHttp", err.message);
                return;
            }

            // A failed cache write is only logged; the downloaded data still goes to the callback.
            try
            {
                this.SaveFile<T>(entry, res);
            }
            catch (Exception e)
            {
                ArchLogger.Log("[GameDB] Save File Exception");
                Singleton<EventLogger>.inst.LogErrorGameDB("SaveFile", e.ToString());
                ArchLogger.Exception(e);
            }

            try
            {
                cb.Invoke(res);
            }
            catch (Exception e)
            {
                ArchLogger.Exception(e);
                Singleton<EventLogger>.inst.LogErrorGameDB("LoadServerCallback", e.ToString());
                this.EnqueueException(e);
            }
        });
    }
}
