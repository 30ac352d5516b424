/*
 * Builds the request for a battle join token and declares the result that holds that token.
 */
using Valvador.Http;
using BlackSurvival.Model;

public static class JoinApi
{
    public class JoinResult
    {
        public BattleToken battleToken;
    }

    /// <summary>
    /// Sent as a GET to "/battle/request" under the API root.
    /// </summary>
    public static HttpRequest getToken()
    {
        string url = ApiConstants.Url("/battle/request");
        return HttpRequestFactory.Get(url);
    }
}
