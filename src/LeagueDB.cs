/*
 * The league table: one row per league with the range of cumulative league points it covers.
 * Points run on across all leagues, so a carnivore league shows them as RP counted from the top
 * of the highest herbivore league (ELEPHANT1), and a herbivore league shows them as they are.
 */
using System.Collections.Generic;
using BlackSurvival.Model;
using Newtonsoft.Json;

public class LeagueDB
{
    public class Model
    {
        public List<LeagueData> leagues;
    }

    readonly List<LeagueData> leagues;

    public LeagueDB()
    {
        this.leagues = new List<LeagueData>();
    }

    public LeagueDB(LeagueDB.Model model)
    {
        this.leagues = model.leagues;
    }

    public LeagueData Find(League league)
    {
        return this.leagues.Find(x => x.league == league);
    }

    /// <summary>
    /// The lowest league whose upper limit the points do not pass; points past every league give
    /// the top league.
    /// </summary>
    public League GetLeagueByPoint(int point)
    {
        LeagueData found = null;
        foreach (LeagueData data in this.leagues)
        {
            if (data.league == League.NONE) continue;
            if (point <= data.rankPointUpperLimit && (found == null || data.league < found.league))
            {
                found = data;
            }
        }
        return found == null ? LeagueExtension.TopLeague : found.league;
    }

    public string GetLevelMarkSprite(League league)
    {
        return this.Find(league).LevelMarkSprite;
    }

    /// <summary>
    /// The points as the player sees them: for a carnivore league less the upper limit of
    /// ELEPHANT1, otherwise unchanged.
    /// </summary>
    public int GetPointFromServer(bool isCarnivorousLeague, int point)
    {
        if (!isCarnivorousLeague) return point;
        return point - this.Find(League.ELEPHANT1).rankPointUpperLimit;
    }
}

public class LeagueData
{
    [JsonProperty("leg")] public readonly League league;
    [JsonProperty("rpl")] public readonly int rankPointLowerLimit;
    [JsonProperty("rpu")] public readonly int rankPointUpperLimit;

    [JsonIgnore] public string name { get { return LocalizationControl.GetTextData(eTextPath_01.Lobby_LUI, eTextPath_02.League, league.ToString()); } }

    /// <summary>The tier mark inside the animal's five tiers: MOUSE3 gives Common_League_Level_3.</summary>
    [JsonIgnore] public string LevelMarkSprite { get { return "Common_League_Level_" + league.ToString().Substring(league.ToString().Length - 1); } }

    /// <summary>The league's point range as the player sees it, "lower ~ upper".</summary>
    [JsonIgnore]
    public string exp_range
    {
        get
        {
            bool carnivorous = !league.IsHerbivoreLeague();
            return string.Format("{0} ~ {1}", GameDB.league.GetPointFromServer(carnivorous, rankPointLowerLimit), GameDB.league.GetPointFromServer(carnivorous, rankPointUpperLimit));
        }
    }
}
