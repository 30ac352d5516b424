/*
 * Snapshots the local player's match state: identity, field and restriction data, status effects,
 * monster locations and mode flags. Most fields are read from JSON under explicit keys. The chat
 * restriction flag is kept out of JSON and is changed only through its setter, and both accessors
 * log the value.
 */
namespace BlackSurvival.Model
{
    using System.Collections.Generic;

    using Newtonsoft.Json;

    public class MyInfoData
    {
        [JsonProperty("userNum")]
        public int                          userNum;

        [JsonProperty("allInformations")]
        public List<EnemyInfomation>        allInformations;

        [JsonProperty("userNick")]
        public string                       userNick;

        [JsonProperty("fieldCharacter")]
        public FieldCharacter               fieldCharacter;

        [JsonProperty("fieldType")]
        public int                          fieldType;

        [JsonProperty("fieldRestrictRemainSec")]
        public long                         fieldRestrictRemainSec;

        [JsonProperty("restrictedFieldTypes")]
        public List<int>                    restrictedFieldTypes;

        [JsonProperty("willRestrictFieldTypes")]
        public List<int>                    willRestrictFieldTypes;

        [JsonProperty("remainRestrictionCounts")]
        public Dictionary<int, int>         remainRestrictionCounts;

        /// <summary>
        /// This list is filled from the JSON key "skillEffects", not "statusEffects".
        /// </summary>
        [JsonProperty("skillEffects")]
        public List<StatusEffect>           statusEffects;
        
        /// <summary>
        /// Fields without JsonProperty are matched by their own names, e.g. "monsterLocation".
        /// </summary>
        public Dictionary<int, int>         monsterLocation;
        
        public int                          restrictionFieldStep;
        public bool                         isNight;
        public int                          mode;
        public int                          memoryItemSize;

        /// <summary>
        /// The key "observer" fills isObserverMode; observerRoom is a separate field read under its
        /// own name.
        /// </summary>
        [JsonProperty("observer")]
        public bool                         isObserverMode;

        public bool                         observerRoom;

        /// <summary>
        /// It is never filled from JSON, so it stays false until SetChatRestricted is called.
        /// </summary>
        [JsonIgnore]
        private bool                        isChatRestricted;

        public void SetChatRestricted( bool isChatRestricted )
        {
            // Inside this method the name refers to the parameter, so the log shows the incoming
            // value, not the old one.
            ArchLogger.DebugHighlight( "[MyInfoData.SetChatRestricted] this.isChatRestricted = " + isChatRestricted );
            this.isChatRestricted = isChatRestricted;
        }

        public bool GetChatRestricted()
        {
            ArchLogger.DebugHighlight( "[MyInfoData.GetChatRestricted] this.isChatRestricted = " + isChatRestricted );
            return this.isChatRestricted;
        }
    }
}
