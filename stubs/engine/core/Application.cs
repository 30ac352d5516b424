// Stand-in for UnityEngine's Application, Debug, Screen, SystemInfo and PlayerPrefs as a desktop
// development player shows them: the log goes to the console, preferences to a file in the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer, MetroPlayerX86, MetroPlayerX64, MetroPlayerARM }

    public enum DeviceType { Handheld, Desktop }

    public enum LogType { Error, Warning, Log, Exception }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese,
        Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak,
        Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        // The player stands in for a phone, though the platform stays a desktop player (no Android-only path).
        public static bool isMobilePlatform { get { return true; } }
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// Always English, whatever the machine's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static int targetFrameRate { get; set; } = -1;

        public static string persistentDataPath { get { return EngineHost.DataFolder; } }
        public static string temporaryCachePath { get { return Path.Combine(EngineHost.DataFolder, "Cache"); } }
        public static string dataPath { get { return EngineHost.ContentFolder; } }
        public static string streamingAssetsPath { get { return Path.Combine(EngineHost.ContentFolder, "StreamingAssets"); } }
        public static string loadedLevelName { get { return SceneManager.GetActiveScene().name; } }

        /// <summary>
        /// Only logs the address; no browser opens, unlike Unity.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("[Application] OpenURL " + url); }

        public static void Quit()
        {
            Debug.Log("[Application] Quit");
            // Only sets a flag for the host loop; the process does not stop here, where Unity
            // quits the player.
            EngineHost.QuitRequested = true;
        }

        internal static void Log(string condition, string stackTrace, LogType type)
        {
            Console.WriteLine(type == LogType.Log ? condition : type == LogType.Exception ? condition + "\n" + stackTrace : type + ": " + condition);
            LogCallback callback = logMessageReceived;
            if (callback != null) callback(condition, stackTrace, type);
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }
        /// <summary>
        /// Listeners on logMessageReceived get an empty stack trace for these messages, where Unity
        /// supplies one.
        /// </summary>
        public static void Log(object message) { Application.Log(Convert.ToString(message), "", LogType.Log); }
        public static void LogWarning(object message) { Application.Log(Convert.ToString(message), "", LogType.Warning); }
        public static void LogError(object message) { Application.Log(Convert.ToString(message), "", LogType.Error); }
        internal static void LogException(Exception e) { Application.Log(e.GetType().Name + ": " + e.Message, e.StackTrace ?? "", LogType.Exception); }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720, whatever the window or display.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static int sleepTimeout { get; set; }
    }

    public static class SystemInfo
    {
        // A phone, as isMobilePlatform says.
        public static DeviceType deviceType { get { return DeviceType.Handheld; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }

        // Stable for a machine and data folder, so a test's own data folder makes it a new device.
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "|" + Path.GetFullPath(EngineHost.DataFolder)));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    // Saved to PlayerPrefs.json in the data folder on every change.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string loadedFrom;

        static string File_ { get { return Path.Combine(EngineHost.DataFolder, "PlayerPrefs.json"); } }

        static Dictionary<string, object> Prefs
        {
            get
            {
                // Reloaded whenever the data folder changes, so each data folder keeps its own
                // preferences, which Unity's PlayerPrefs do not.
                if (prefs != null && loadedFrom == File_) return prefs;
                loadedFrom = File_;
                prefs = File.Exists(loadedFrom)
                    ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(loadedFrom))
                    : new Dictionary<string, object>();
                return prefs;
            }
        }

        static void Set(string key, object value)
        {
            Prefs[key] = value;
            Save();
        }

        static void Save()
        {
            Directory.CreateDirectory(EngineHost.DataFolder);
            File.WriteAllText(File_, JsonConvert.SerializeObject(Prefs, Formatting.Indented));
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Prefs.TryGetValue(key, out v) && (v is long || v is int) ? Convert.ToInt32(v) : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, ""); }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (Prefs.Remove(key)) Save();
        }
    }
}
