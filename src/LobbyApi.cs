/*
 * Builds lobby and lobby-tutorial requests and declares their result shapes. LobbyInitResult
 * exposes safe accessors over its goldReward list.
 */
using BlackSurvival.Model;
using Valvador.Http;

public static class LobbyApi
{
    public class LobbyInitResult
    {
        public int activatedPotentialSkillId;
        public int expiredPotentialSkillId;
        public Character activeCharacter;
        public int carnivorousTenPlay;
        public int herivCount;
        public bool newDiaryCheck;
        public System.Collections.Generic.List<int> goldReward;

        /// <summary>
        /// Returns the first goldReward entry, or 0 if the list is null or empty. For example,
        /// [500, 2] gives 500.
        /// </summary>
        public int rewardGold { get {
                if (goldReward == null)
                    return 0;
                if (goldReward.Count <= 0)
                    return 0;
                return goldReward[0];
            }
        }
        /// <summary>
        /// Returns the second goldReward entry, or 0 when fewer than two exist. For example, [500,
        /// 2] gives 2 and [500] gives 0.
        /// </summary>
        public int rewardBox
        {
            get
            {
                if (goldReward == null)
                    return 0;
                if (goldReward.Count < 2)
                    return 0;
                return goldReward[1];
            }
        }
    }

    public class LobbyTutorialProgress
    {
        public  User lobbyTutorialProgress;
    }

    public class LobbyTutorialClearResult
    {
        
    }

    public static HttpRequest lobby()
    {
        string url = ApiConstants.Url("/lobby");
        return HttpRequestFactory.Get(url);
    }
    public static HttpRequest lobbyTutorialProgress(long userNumber)
    {
        string url = ApiConstants.Url(string.Format("/users/{0}/lobbyTutorialProgress", userNumber));
        return HttpRequestFactory.Get(url);
    }
    /// <summary>
    /// The cleared step goes into the path of a GET request, e.g. step 3 gives
    /// "/users/{userNumber}/lobbyTutorialProgress/3".
    /// </summary>
    public static HttpRequest lobbyTutorialClear(long userNumber,int clearStep)
    {
        string url = ApiConstants.Url(string.Format("/users/{0}/lobbyTutorialProgress/{1}", userNumber,clearStep));
        return HttpRequestFactory.Get(url);
    }
}
