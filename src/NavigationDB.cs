/*
 * Maps a navigator type to its action score, built once from a list supplied in a Model.
 */
using System.Collections.Generic;

public class NavigationDB
{
    readonly List<ActionScoreData> actionScores;
    readonly Dictionary<int, int> actionScoreMap;
    
    public NavigationDB()
    {
    }

    public NavigationDB(NavigationDB.Model data)
    {
        this.actionScores = data.navigation;
        this.actionScoreMap = new Dictionary<int, int>();
        foreach (ActionScoreData each in this.actionScores)
        {
            // Assigning through the indexer means a later entry with the same navigatorType
            // overwrites an earlier one instead of throwing.
            this.actionScoreMap[each.navigatorType] = each.actionScore;
        }
    }

    public int GetActionScore(int navigatorType)
    {
        // Throws KeyNotFoundException for a type that was not in the list.
        return this.actionScoreMap[navigatorType];
    }

    public class Model
    {
        public List<ActionScoreData> navigation;
    }
}
