/*
 * Records who installed a robot; the nickname travels under the short JSON key "isn".
 */
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class InstalledRobot
    {
        [JsonProperty("isn")]
        public string installerNickname;
    }
}
