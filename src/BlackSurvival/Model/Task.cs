/*
 * Models practice tasks. Task pairs a TaskInfo with a TaskSummary. TaskInfo holds the task number,
 * its rewards and a clear count, and builds its localized texts from the task number. TaskReward
 * uses the same JSON keys as TaskInfo but has no clear count.
 */
namespace BlackSurvival.Model
{
    using Newtonsoft.Json;

    public class Task
    {
        public TaskInfo info;
        public TaskSummary summary;
    }

    public class TaskInfo
    {
        [JsonProperty("tsn")]
        public int taskNum;

        [JsonProperty("gld")]
        public int gold;

        [JsonProperty("gem")]
        public int gem;

        [JsonProperty("obx")]
        public int offensiveSupplyBox;

        /// <summary>
        /// The odd spelling is the field's name and must stay as it is wherever the field is
        /// referenced.
        /// </summary>
        [JsonProperty("dbx")]
        public int deffensiveSupplyBox;

        [JsonProperty("ibx")]
        public int iceBox;

        [JsonProperty("lbx")]
        public int lightSupplyBox;

        [JsonProperty("rpt")]
        public int rankPoint;

        [JsonProperty("cct")]
        public int clearedCount;

        /// <summary>
        /// The key is Game_Practice/{taskNum}/Title, e.g. task 3 reads "Game_Practice/3/Title";
        /// GetDesc and GetGoal differ only in the last segment.
        /// </summary>
        public string GetTitle ()
        {
            return LocalizationDB.Dynamic( string.Format( "Game_Practice/{0}/Title", taskNum.ToString() ) );
        }

        public string GetDesc ()
        {
            return LocalizationDB.Dynamic( string.Format( "Game_Practice/{0}/Desc", taskNum.ToString() ) );
        }

        public string GetGoal ()
        {
            return LocalizationDB.Dynamic( string.Format( "Game_Practice/{0}/Goal", taskNum.ToString() ) );
        }
    }

    /// <summary>
    /// Its keys match TaskInfo's, so a change to one key should be made in both classes.
    /// </summary>
    public class TaskReward
    {
        [JsonProperty("tsn")]
        public int taskNum;

        [JsonProperty("gld")]
        public int gold;

        [JsonProperty("gem")]
        public int gem;

        [JsonProperty("obx")]
        public int offensiveSupplyBox;

        [JsonProperty("dbx")]
        public int deffensiveSupplyBox;

        [JsonProperty("ibx")]
        public int iceBox;

        [JsonProperty("lbx")]
        public int lightSupplyBox;

        [JsonProperty("rpt")]
        public int rankPoint;
    }
}
