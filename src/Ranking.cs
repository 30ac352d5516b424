/*
 * One leaderboard row: rank, points, nickname, league and battle record.
 */
using Newtonsoft.Json;
using BlackSurvival.Model;

public class Ranking
{
    public int rank;
    public int rankPoint;
    public string nickname;
    public League league;
    public BattleRecord battleRecord;
}
