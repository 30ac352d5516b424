/*
 * State of one skill, including stacks, last target and remaining duration and cooldown; the
 * remaining times are corrected for latency each time they are read.
 */
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class SkillStatus
    {
        [JsonProperty("csp")]
        public readonly Specialty specialty;

        [JsonProperty("isp")]
        public readonly ItemSpecialty itemSpecialty;

        [JsonProperty("isa")]
        public readonly bool isActivated;

        [JsonProperty("stc")]
        public readonly int stackCount;

        [JsonProperty("stm")]
        public readonly int maxStack;

        [JsonProperty("lta")]
        public readonly string lastTarget;

        [JsonProperty("rdu")]
        public readonly float _duration;

        [JsonProperty("rco")]
        public readonly float _cooltime;

        /// <summary>
        /// The private setter does nothing, so the value always comes from _duration.
        /// </summary>
        public float remainDuration
        {
            get { return timeAdjust(_duration); }
            private set { }
        }

        public float remainCooltime
        {
            get { return timeAdjust(_cooltime); }
            private set { }
        }

        /// <summary>
        /// Subtracts half of GetLatency from the time and clamps the result at zero, returning 0
        /// when no socket instance exists. Example: 5 with latency 0.4 gives 4.8, while 0.2 with
        /// latency 1 gives 0.
        /// </summary>
        private float timeAdjust(float time)
        {
            if (Ingame_Socket.Instance == null)
                return 0f;
            
            var adjustTime = time - (Ingame_Socket.Instance.GetLatency() / 2f);
            if (adjustTime > 0f)
                return adjustTime;
            else
                return 0f;
        }
    }
}
