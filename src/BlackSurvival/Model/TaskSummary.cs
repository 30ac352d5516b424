/*
 * The player's standing on one scenario task under short JSON keys. Task numbers read as kind,
 * act and stage: 10101 is tutorial act 1 stage 1, 70101 advanced training act 1 stage 1.
 */
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class TaskSummary
    {
        [JsonProperty("tsn")] public int taskNum;
        [JsonProperty("anm")] public int actNum;
        [JsonProperty("clr")] public bool cleared;
        [JsonProperty("ply")] public bool playable;

        /// <summary>Kind 1 is the tutorial, kind 7 advanced training, any other NONE.</summary>
        public ActType GetActType()
        {
            switch (taskNum / 10000)
            {
                case 1: return ActType.TUTORIAL;
                case 7: return ActType.PRACTICE;
                default: return ActType.NONE;
            }
        }

        public int GetActNum() { return actNum; }

        /// <summary>The name of the task that must be cleared before this one opens.</summary>
        public string GetTaskNameStartTerm()
        {
            return LocalizationControl.GetTextData(eTextPath_01.Game_Practice, eTextPath_02.Start_Term, taskNum.ToString());
        }
    }
}
