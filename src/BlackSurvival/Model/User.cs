/*
 * The signed-in player under short JSON keys: identity and words, the entered character, league
 * and its cumulative points, currencies, settings, tutorial progress, the ready items (owned,
 * total and VIP bonus counts), boosters and the rewarded-ad allowance, which recharges one view
 * every two hours after LasteastReviveDate.
 */
using System;
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class User
    {
        [JsonProperty("unm")] public long userNum;
        /// <summary>The database shard that holds the player.</summary>
        [JsonProperty("sdn")] public int shardNum;
        [JsonProperty("nnm")] public string nickname;
        [JsonProperty("lwd")] public string lastword;
        [JsonProperty("wwd")] public string watchword;
        [JsonProperty("acn")] public long activeCharacterNum;
        [JsonProperty("aps")] public int activatedPotentialSkillId;
        [JsonProperty("leg")] public League league;
        [JsonProperty("lpt")] public int leaguePoint;
        [JsonProperty("gld")] public int gold;
        [JsonProperty("gem")] public int gem;
        [JsonProperty("bpt")] public int bearPoint;
        [JsonProperty("rvp")] public bool receivePushMsg;
        [JsonProperty("bgm")] public bool bgm;
        [JsonProperty("sef")] public bool soundEffect;
        [JsonProperty("tag")] public bool termsAgree;
        [JsonProperty("alc")] public string appLanguageCode;
        [JsonProperty("tpg")] public int tutorialProgress;
        [JsonProperty("npa")] public bool newPostArrived;
        /// <summary>Lobby tutorial steps cleared, as the lobby tutorial progress request answers them.</summary>
        [JsonProperty("lt1")] public bool lobbyTutorialStepOne;
        [JsonProperty("lt2")] public bool lobbyTutorialStepTwo;
        [JsonProperty("lt3")] public bool lobbyTutorialStepThree;
        [JsonProperty("lt4")] public bool lobbyTutorialStepFour;

        [JsonProperty("lbx")] public int lightSupplyBox;
        [JsonProperty("obx")] public int offensiveSupplyBox;
        [JsonProperty("dbx")] public int deffensiveSupplyBox;
        [JsonProperty("ibx")] public int iceBox;
        [JsonProperty("iex")] public int inventoryExtender;
        [JsonProperty("tlb")] public int totalLightSupplyBox;
        [JsonProperty("tob")] public int totalOffensiveSupplyBox;
        [JsonProperty("tdb")] public int totalDeffensiveSupplyBox;
        [JsonProperty("tib")] public int totalIceBox;
        [JsonProperty("tie")] public int totalInventoryExtender;
        [JsonProperty("vlb")] public int vipLightSupplyBox;
        [JsonProperty("vob")] public int vipOffensiveSupplyBox;
        [JsonProperty("vdb")] public int vipDeffensiveSupplyBox;
        [JsonProperty("vib")] public int vipIceBox;
        [JsonProperty("vie")] public int vipInventoryExtender;

        [JsonProperty("gbc")] public int goldBoosterRemainCount;
        [JsonProperty("gbs")] public long goldBoostTimerRemainSeconds;
        [JsonProperty("lbc")] public int leagueRankBoosterRemainCount;
        [JsonProperty("lbs")] public long leagueRankBoostTimerRemainSeconds;
        [JsonProperty("rts")] public long reviveTimerRemainSeconds;

        /// <summary>Ad views left now, up to maxAdViewCount.</summary>
        [JsonProperty("avc")] public int adViewCount;
        [JsonProperty("mac")] public int maxAdViewCount;
        [JsonProperty("lrd")]
        [JsonConverter(typeof(MicrosecondEpochConverter))]
        public DateTime LasteastReviveDate;

        [JsonIgnore] public SpecialtyData potential { get { return GameDB.specialty.Find((Specialty)activatedPotentialSkillId); } }

        /// <summary>Leagues above 25 are the carnivore leagues.</summary>
        public bool IsCarnivorousLeague() { return !league.IsHerbivoreLeague(); }
        public bool IsGreaterThanLegaue(int league) { return (int)this.league > league; }

        public int GetRemainAdViewCount() { return adViewCount; }
        public bool IsAvailableAd() { return GetRemainAdViewCount() > 0; }

        /// <summary>Time left until the next view recharges, two hours after LasteastReviveDate.</summary>
        public TimeSpan AdRechargeTime() { return LasteastReviveDate + TimeSpan.FromHours(2) - DateTime.Now; }
    }
}
