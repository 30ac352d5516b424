// Stand-in for the Google Play Games plug-in (GooglePlayGames, GooglePlayGames.BasicApi): no service
// behind it. Without a Google account on the device (the player's --google setting) the player is never
// signed in and sign-in and token requests answer with failure. With one, sign-in succeeds as that
// account: its e-mail is the account's name and its ID token an unsigned JWT naming that e-mail, which the
// server stand-in checks. Achievements are the game's as Google holds them, by id and name in the
// stand-in's data (Data/GooglePlayGames/Achievements.txt, one "id name" a line), and any other the game
// reports; progress is kept in memory for the run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public enum CommonStatusCodes { Success = 0, SignInRequired = 4 }

    public class Achievement
    {
        public string Id = "", Name = "", Description = "";
        public bool IsIncremental, IsUnlocked;
        public int TotalSteps, CurrentSteps;
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class PlayGamesAchievement : IAchievement
    {
        readonly Achievement achievement;
        internal PlayGamesAchievement(Achievement achievement) { this.achievement = achievement; }
        public string id { get { return achievement.Id; } set { achievement.Id = value; } }
        public bool completed { get { return achievement.IsUnlocked; } }
    }

    public class PlayGamesPlatform
    {
        static PlayGamesPlatform instance;
        static string deviceAccount;

        public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

        // Not a plug-in API: the host puts a Google account on the device (null: none), as a fresh install.
        public static void SetDeviceAccount(string account)
        {
            deviceAccount = account;
            instance = null;
        }

        public static PlayGamesPlatform Activate() { Debug.Log("[PlayGames] Activate"); return Instance; }

        bool signedIn;
        readonly Dictionary<string, Achievement> achievements = File.ReadAllLines(Path.Combine(EngineHost.ContentFolder, "GooglePlayGames", "Achievements.txt"))
            .Select(line => line.Split(' '))
            .ToDictionary(f => f[0], f => new Achievement { Id = f[0], Name = f[1], TotalSteps = 1 });

        public bool IsAuthenticated() { return signedIn; }

        public void Authenticate(Action<bool> callback)
        {
            signedIn = deviceAccount != null;
            Debug.Log("[PlayGames] Authenticate: " + (signedIn ? "signed in as " + deviceAccount : "no Google account on the device"));
            if (callback != null) callback(signedIn);
        }

        public void SignOut() { Debug.Log("[PlayGames] SignOut"); signedIn = false; }

        public string GetUserEmail() { return signedIn ? deviceAccount : string.Empty; }

        public void GetIdToken(Action<string> callback) { if (callback != null) callback(signedIn ? IdToken() : null); }

        public void GetServerAuthCode(Action<CommonStatusCodes, string> callback)
        {
            if (callback != null) callback(signedIn ? CommonStatusCodes.Success : CommonStatusCodes.SignInRequired, signedIn ? IdToken() : null);
        }

        string IdToken()
        {
            Func<string, string> part = s => Convert.ToBase64String(Encoding.UTF8.GetBytes(s)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            return part("{\"alg\":\"none\"}") + "." + part("{\"email\":\"" + deviceAccount + "\"}") + ".";
        }

        // One the game has not defined nor reported is a locked record, kept once reported.
        public Achievement GetAchievement(string achievementId)
        {
            Achievement a;
            return achievements.TryGetValue(achievementId, out a) ? a : new Achievement { Id = achievementId, Name = achievementId, TotalSteps = 1 };
        }

        Achievement Reported(string achievementId)
        {
            return achievements[achievementId] = GetAchievement(achievementId);
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            if (callback != null) callback(signedIn ? achievements.Values.Select(a => (IAchievement)new PlayGamesAchievement(a)).ToArray() : new IAchievement[0]);
        }

        public void IncrementAchievement(string achievementId, int steps, Action<bool> callback)
        {
            if (signedIn)
            {
                Achievement a = Reported(achievementId);
                a.CurrentSteps += steps;
                a.IsUnlocked |= a.CurrentSteps >= a.TotalSteps;
            }
            if (callback != null) callback(signedIn);
        }

        public void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            if (signedIn) Reported(achievementId).IsUnlocked |= progress >= 100;
            if (callback != null) callback(signedIn);
        }

        public void ShowAchievementsUI() { Debug.Log("[PlayGames] ShowAchievementsUI" + (signedIn ? "" : ": not signed in")); }
    }
}
