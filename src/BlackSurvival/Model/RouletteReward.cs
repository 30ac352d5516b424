/*
 * A roulette reward of some amount and type, plus an extension that maps each reward type to a
 * sprite name.
 */
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class RouletteReward
    {
        [JsonProperty("amt")]
        public int amount;

        [JsonProperty("rrt")]
        public RouletteRewardType rouletteRewardType;

        [JsonProperty("ctc")]
        public int ctc;
    }

    public static class RouletteRewardExtension
    {
        /// <summary>
        /// Each listed type, NONE included, gets its own sprite name; a type missing from the
        /// switch falls through to an empty string, so the caller receives no sprite name for it.
        /// </summary>
        public static string GetSpriteName(this RouletteRewardType rouletteRewardType)
        {
            switch (rouletteRewardType)
            {
                case RouletteRewardType.NONE:
                    return "Lobby_StartOpt_Icon_item";
                case RouletteRewardType.OFFENSIVE_SUPPLY_BOX:
                    return "Lobby_Shop_StartOpt_Icon__Abox";
                case RouletteRewardType.DEFFENSIVE_SUPPLY_BOX:
                    return "Lobby_Shop_StartOpt_Icon__Dbox";
                case RouletteRewardType.ICE_BOX:
                    return "Lobby_Shop_StartOpt_Icon__Ibox";
                case RouletteRewardType.LIGHT_LUNCH_BOX:
                    return "Lobby_Shop_StartOpt_Icon__Lunch";
                case RouletteRewardType.GEM:
                    return "Lobby_Shop_Item_GMIP002";
                case RouletteRewardType.GOLD:
                    return "Lobby_Shop_Item_GDGM002";
            }

            // Reached only by types outside the switch, so a new enum member lands here until it
            // is added above.
            return string.Empty;
        }
    }
}
