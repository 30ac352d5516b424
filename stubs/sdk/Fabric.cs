// Stand-in for Fabric's Crashlytics and Answers (Fabric.Crashlytics, Fabric.Answers): each call only
// writes a log line, but Crashlytics.Log, which the game feeds with every log line, writes nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Fabric.Crashlytics
{
    public static class Crashlytics
    {
        /// <summary>
        /// Unlike Fabric's Crashlytics, which keeps each message to send with the next crash
        /// report, this stub neither keeps nor prints it.
        /// </summary>
        public static void Log(string message) { }
        public static void SetUserIdentifier(string identifier) { Debug.Log("[Crashlytics] user id " + identifier); }
        public static void SetUserEmail(string email) { Debug.Log("[Crashlytics] user email " + email); }
        public static void SetUserName(string name) { Debug.Log("[Crashlytics] user name " + name); }
        /// <summary>
        /// stackTraceString is ignored here, while Crashlytics records the exception as a non-fatal
        /// report with that stack trace.
        /// </summary>
        public static void RecordCustomException(string name, string reason, string stackTraceString)
        {
            Debug.Log("[Crashlytics] exception " + name + ": " + reason);
        }
    }
}

namespace Fabric.Answers
{
    public static class Answers
    {
        static void Write(string what, Dictionary<string, object> attributes)
        {
            string s = "[Answers] " + what;
            if (attributes != null) foreach (var kv in attributes) s += " " + kv.Key + "=" + kv.Value;
            Debug.Log(s);
        }

        public static void LogCustom(string eventName, Dictionary<string, object> customAttributes = null) { Write(eventName, customAttributes); }
        public static void LogLevelStart(string level, Dictionary<string, object> customAttributes = null) { Write("LevelStart " + level, customAttributes); }
        public static void LogLevelEnd(string level, double? score = null, bool? success = null, Dictionary<string, object> customAttributes = null)
        {
            Write("LevelEnd " + level + " " + score + " " + success, customAttributes);
        }
        public static void LogLogin(string method = null, bool? success = null, Dictionary<string, object> customAttributes = null)
        {
            Write("Login " + method + " " + success, customAttributes);
        }
        public static void LogSignUp(string method = null, bool? success = null, Dictionary<string, object> customAttributes = null)
        {
            Write("SignUp " + method + " " + success, customAttributes);
        }
        public static void LogPurchase(decimal? price = null, string currency = null, bool? success = null, string itemName = null,
            string itemType = null, string itemId = null, Dictionary<string, object> customAttributes = null)
        {
            Write("Purchase " + itemId + " " + price + " " + currency + " " + success, customAttributes);
        }
    }
}
