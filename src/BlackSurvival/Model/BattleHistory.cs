/*
 * One finished match in the player's recent record under short JSON keys: when it started and
 * how long the player lasted, rank, players, killer, the character's last ability and level,
 * kills, the mode, and the item codes worn and carried at the end (0 for an empty slot).
 */
using System;
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class BattleHistory
    {
        [JsonProperty("bdt")]
        [JsonConverter(typeof(MicrosecondEpochConverter))]
        public DateTime battleDtm;
        [JsonProperty("pts")] public long playTimeSeconds;
        [JsonProperty("rnk")] public int rank;
        [JsonProperty("pls")] public int players;
        [JsonProperty("knn")] public string killerNickname;
        [JsonProperty("rcn")] public long retainedCharacterNum;
        [JsonProperty("cab")] public CharacterAbility characterAbility;
        [JsonProperty("lvl")] public int characterLevel;
        [JsonProperty("pkc")] public int playerKill;
        [JsonProperty("mkc")] public int monsterKill;
        /// <summary>The match's PlayMode value.</summary>
        [JsonProperty("gmd")] public int gameMode;
        [JsonProperty("wpn")] public int weapon;
        [JsonProperty("hed")] public int head;
        [JsonProperty("cst")] public int chest;
        [JsonProperty("arm")] public int arm;
        [JsonProperty("lgi")] public int leg;
        [JsonProperty("trk")] public int trinket;
        [JsonProperty("inv")] public int[] inventoryItems;
    }
}
