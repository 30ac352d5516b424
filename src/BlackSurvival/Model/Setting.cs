/*
 * User settings for music, sound effects and push notices, each a single flag.
 */
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class Setting
    {
        [JsonProperty("bgm")]
        public bool bgm;

        [JsonProperty("sef")]
        public bool soundEffect;

        [JsonProperty("rvp")]
        public bool recvPush;
    }
}
