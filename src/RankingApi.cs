/*
 * Builds GET requests for the league first page and for the top rankings. Neither takes
 * parameters, and both replies share the RankingResult shape, a list of Ranking entries.
 */
using System.Collections.Generic;
using Valvador.Http;

public static class RankingApi
{
    /// <summary>
    /// 챌린저리그 첫페이지.
    /// JSON Data = RankingResult
    /// </summary>
    public static HttpRequest leagueRankings()
    {
        var url = ApiConstants.Url("/rankings/league");
        return HttpRequestFactory.Get(url);
    }

    /// <summary>
    /// 최상위 랭킹.
    /// JSON Data = RankingResult
    /// </summary>
    public static HttpRequest topRankings()
    {
        var url = ApiConstants.Url("/rankings/top");
        return HttpRequestFactory.Get(url);
    }

    public class RankingResult
    {
        public List<Ranking> rankings;
    }
}
