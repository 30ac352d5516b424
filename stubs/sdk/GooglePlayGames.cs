// Stand-in for the Google Play Games plug-in (GooglePlayGames, GooglePlayGames.BasicApi): no service
// behind it, the player is never signed in; sign-in and token requests answer with failure.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public enum CommonStatusCodes { Success = 0, SignInRequired = 4 }

    public class Achievement
    {
        public string Id = "", Name = "", Description = "";
        public bool IsIncremental, IsUnlocked;
        public int TotalSteps;
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class PlayGamesPlatform
    {
        static PlayGamesPlatform instance;

        public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

        public static PlayGamesPlatform Activate() { Debug.Log("[PlayGames] Activate"); return Instance; }

        public bool IsAuthenticated() { return false; }

        public void Authenticate(Action<bool> callback)
        {
            Debug.Log("[PlayGames] Authenticate: not signed in");
            if (callback != null) callback(false);
        }

        public void SignOut() { Debug.Log("[PlayGames] SignOut"); }

        public string GetUserEmail() { return string.Empty; }

        public void GetIdToken(Action<string> callback) { if (callback != null) callback(null); }

        public void GetServerAuthCode(Action<CommonStatusCodes, string> callback)
        {
            if (callback != null) callback(CommonStatusCodes.SignInRequired, null);
        }

        public Achievement GetAchievement(string achievementId) { return new Achievement { Id = achievementId }; }

        public void LoadAchievements(Action<IAchievement[]> callback) { if (callback != null) callback(new IAchievement[0]); }

        public void IncrementAchievement(string achievementId, int steps, Action<bool> callback) { if (callback != null) callback(false); }

        public void ReportProgress(string achievementId, double progress, Action<bool> callback) { if (callback != null) callback(false); }

        public void ShowAchievementsUI() { Debug.Log("[PlayGames] ShowAchievementsUI: not signed in"); }
    }
}
