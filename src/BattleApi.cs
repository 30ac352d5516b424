/*
 * Builds unsent HTTP requests for battle endpoints, plus nested result shapes for parsing their
 * responses. Each method only composes a URL under the API root and picks the HTTP verb.
 */
using Valvador.Http;
using BlackSurvival.Model;
using UnityEngine;

public static class BattleApi
{
    public class RunningResult
    {
        public BattleToken battleToken;
        public bool isChatRestricted;
    }

    public class BattleRewardResult
    {
        public BattleResult battleResult;
    }

    public class BattleEnterableResult
    {
        public BattleTime timeRange;
    }
    public static HttpRequest Battle()
    {
        string url = ApiConstants.Url("/battle");
        return HttpRequestFactory.Get(url);
    }
    public static HttpRequest BattleRunning()
    {
        string url = ApiConstants.Url("/battle/running/request");
        return HttpRequestFactory.Get(url);
    }

    public static HttpRequest BattleReward()
    {
        string url = ApiConstants.Url("/battle/result");
        return HttpRequestFactory.Get(url);
    }

    /// <summary>
    /// bool.ToString gives "True" or "False", so it is lowercased. For example, true and 120 give
    /// "/battle/doubtHacking/true/120", sent as a PUT.
    /// </summary>
    public static HttpRequest DoubtHacking(bool isRooted, int maxAbuseTick)
    {
        string urlParam = string.Format("/battle/doubtHacking/{0}/{1}", isRooted.ToString().ToLower(), maxAbuseTick);
        Debug.Log(urlParam);
        string url = ApiConstants.Url(urlParam);
        return HttpRequestFactory.Put(url);
    }

    public static HttpRequest IsEnterableBetaMode()
    {
        string url = ApiConstants.Url("/battle/decisionStartGame");
        return HttpRequestFactory.Get(url);
    }
}
