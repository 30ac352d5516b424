/*
 * Describes a trap placed in a field, with its installer, skin and trap code under short JSON
 * keys.
 */
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class InstalledTrap
    {
        [JsonProperty("isn")]
        public string installerNickname;

        [JsonProperty("trp")]
        public int trap;

        [JsonProperty("ist")]
        public int installerSkinType;

        /// <summary>
        /// Looks the trap code up in GameDB.item on every read, so nothing is cached here.
        /// </summary>
        public ItemData ItemData
        {
            get { return GameDB.item.Find(trap); }
        }
    }
}
