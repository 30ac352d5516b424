/*
 * Holds one entry window read from JSON, with start and end stamps read through
 * MicrosecondEpochConverter and a server flag, and decides whether a match can be entered now.
 * IsEnterableTime checks the flag first, then the local clock against the window, and logs each
 * failure.
 */
using System;
using BlackSurvival.Model;
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class BattleTime
    {
        /// <summary>
        /// 웨이브 시작 시간
        /// </summary>
        [JsonConverter(typeof(MicrosecondEpochConverter))]
        [JsonProperty("stm")]
        public readonly DateTime startTime;

        /// <summary>
        /// 웨이브 종료 시간
        /// </summary>
        [JsonProperty("etm")]
        [JsonConverter(typeof(MicrosecondEpochConverter))]
        public readonly DateTime expireTime;

        /// <summary>
        /// 웨이브 진입 여부
        /// </summary>
        [JsonProperty("csm")]
        public readonly bool isEnterable;

        public BattleTime()
        {
        }

        /// <summary>
        /// Returns true only when the flag is set and now lies inside the window, both ends
        /// included; on success desc stays empty.
        /// </summary>
        public bool IsEnterableTime(out string desc)
        {
            desc = string.Empty;
            var isTime = true;

            if (isEnterable == false)
            {
                isTime = false;
                desc = LocalizationDB.Dynamic("입장이 불가능합니다.");
                ArchLogger.DebugHighlight("[BattleTime] Status is not enterable");
            }

            // Runs even after a flag failure, so when both checks fail desc ends up holding the
            // time message.
            if ((DateTime.Now >= startTime && DateTime.Now <= expireTime) == false)
            {
                isTime = false;
                desc = LocalizationDB.StringFormat("입장 가능한 시간이 아니에요.");

                ArchLogger.DebugHighlight(DateTime.Now.ToString());
                ArchLogger.DebugHighlight("[BattleTime] Time is not enterable in range {0} ~ {1}", startTime, expireTime);
            }

            return isTime;
        }
    }
}
