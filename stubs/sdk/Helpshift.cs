// Stand-in for the Helpshift support SDK: each call only writes a log line; no notifications.
using UnityEngine;

namespace Helpshift
{
    public class HelpshiftSdk
    {
        static HelpshiftSdk instance;

        public static HelpshiftSdk getInstance() { return instance ?? (instance = new HelpshiftSdk()); }

        public void install(string apiKey, string domainName, string appId) { Debug.Log("[Helpshift] install " + appId); }
        public void login(string identifier, string name, string email) { Debug.Log("[Helpshift] login " + identifier); }
        /// <summary>
        /// Always 0 here, for either isAsync; Helpshift counts the player's unread support
        /// messages.
        /// </summary>
        public int getNotificationCount(bool isAsync) { return 0; }
        public void showFAQs() { Debug.Log("[Helpshift] showFAQs"); }
        public void showConversation() { Debug.Log("[Helpshift] showConversation"); }
        public void showFAQSection(string sectionPublishId) { Debug.Log("[Helpshift] showFAQSection " + sectionPublishId); }
        public void showSingleFAQ(string questionPublishId) { Debug.Log("[Helpshift] showSingleFAQ " + questionPublishId); }
        public void showAlertToRateAppWithURL(string url) { Debug.Log("[Helpshift] showAlertToRateAppWithURL " + url); }
    }
}
