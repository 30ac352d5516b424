// Stand-in for the Facebook SDK (Facebook.Unity): Init succeeds at once (nobody logs in), app events
// only write a log line.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// onHideUnity is never called in this stub; the Facebook SDK calls it when its own views
        /// cover or uncover the game.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            Debug.Log("[Facebook] Init");
            if (onInitComplete != null) onInitComplete();
        }

        public static void ActivateApp() { Debug.Log("[Facebook] ActivateApp"); }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Debug.Log("[Facebook] LogAppEvent " + logEvent + " " + valueToSum + Format(parameters));
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            Debug.Log("[Facebook] LogPurchase " + logPurchase + " " + currency + Format(parameters));
        }

        static string Format(Dictionary<string, object> parameters)
        {
            string s = "";
            if (parameters != null) foreach (var kv in parameters) s += " " + kv.Key + "=" + kv.Value;
            return s;
        }
    }
}
