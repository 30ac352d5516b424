/*
 * Maps the game server's short JSON keys onto match, result, token, character, skin and opponent
 * models, and adds helpers that resolve their numeric codes through GameDB and LocalizationDB.
 * Most types are plain Newtonsoft targets: fields fill by key and are read afterwards.
 * CharacterRecord pairs a Character with its diary entries to build progress text.
 * AllEnemyInfomation keeps one mutable registry of opponents that later calls update in place.
 * ActTypeExtension and ActionLog only turn enum values into display strings.
 */
using System;
using System.Collections.Generic;
using BlackSurvival.Model;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Match snapshot: each field by FieldType, characters by integer key, the field each integer key
/// stands in, the start time read through MicrosecondEpochConverter, and a nickname list.
/// </summary>
public class Battle {
  [JsonProperty("fields")]
  public Dictionary<FieldType, FieldTypeStatus> fields;
  [JsonProperty("fieldCharacters")]
  public Dictionary<int, FieldCharacter> fieldCharacters;
  [JsonProperty("characterLocations")]
  public Dictionary<int, FieldType> characterLocations;
  [JsonConverter(typeof (MicrosecondEpochConverter))]
  [JsonProperty("battleStartDtm")]
  public DateTime battleStartDtm;
  [JsonProperty("nns")]
  public List<string> Nicknames;
}
namespace  BlackSurvival.Model
{
    /// <summary>
    /// Outcome of one match, filled from its JSON keys; serverCheckTime is nullable, so it stays
    /// null when the payload omits "sct" rather than turning false.
    /// </summary>
    public class BattleResult
    {
        [JsonProperty("rnk")]
        public int rank;
        [JsonProperty("srk")]
        public int showRank;
        [JsonProperty("pct")]
        public int playerCount;
        [JsonProperty("pkc")]
        public int playerKillCount;
        [JsonProperty("mkc")]
        public int monsterKillCount;
        [JsonProperty("grp")]
        public int gainedRankPoint;
        [JsonProperty("ggd")]
        public int gainedGold;
        [JsonProperty("blg")]
        public League beforeLeague;
        [JsonProperty("alg")]
        public League afterLeague;
        [JsonProperty("sct")]
        public bool? serverCheckTime;
        [JsonProperty("cnt")]
        public int carnivBattleTenCount;
        [JsonProperty("com")]
        public bool getRecord;
    }

    /// <summary>
    /// Connection details for a match server, bound by key only; rangeMin and rangeMax arrive as
    /// two separate integers and no code here checks their order.
    /// </summary>
    public class BattleToken
    {
        [JsonProperty("uri")]
        public string serverUri;
        [JsonProperty("tkn")]
        public string token;
        [JsonProperty("dsn")]
        public int dbShardNum;
        [JsonProperty("rmk")]
        public string roomKey;
        [JsonProperty("ram")]
        public int rangeMin;
        [JsonProperty("rax")]
        public int rangeMax;
        [JsonProperty("ior")]
        public bool isObserverMode;
    }

    /// <summary>
    /// Character state with four research completion flags and their four collected counts, which
    /// CharacterRecord reads in the order pattern, weakness, like, interview.
    /// </summary>
    public class Character
    {
        [JsonProperty("cnm")]
        public long characterNum;
        [JsonProperty("unm")]
        public long userNum;
        [JsonProperty("cls")]
        public int characterClass;
        [JsonProperty("crd")]
        public CharacterGrade characterGrade;
        [JsonProperty("ast")]
        public int activeCharacterSkinType;
        [JsonProperty("ehx")]
        public int enhanceExp;
        [JsonProperty("cpt")]
        public CharacterPurchaseType characterPurchaseType;
        [JsonProperty("unn")]
        public string userNickname;
        [JsonProperty("lwd")]
        public string userLastword;
        [JsonProperty("wwd")]
        public string userWatchword;
        [JsonProperty("ddm")]
        [JsonConverter(typeof(MicrosecondEpochConverter))]
        public DateTime deadTime;
        [JsonProperty("ctt")]
        public CharacterStatus characterStatus;
        [JsonProperty("leg")]
        public League league;
        [JsonProperty("nrs")]
        public long toNormalRemainSeconds;
        [JsonProperty("bct")]
        public int battleCount;
        [JsonProperty("bwt")]
        public int battleWinCount;
        [JsonProperty("gbd")]
        public int leagueBorder;
        /// <summary>
        /// The completion flags are nullable, and CharacterRecord.GetSelectList reads them with
        /// .Value, which throws when one is null, so all four must be present in the JSON.
        /// </summary>
        [JsonProperty("ptn")]
        public bool? patternCompletion;
        [JsonProperty("wks")]
        public bool? weeknessCompletion;
        [JsonProperty("lik")]
        public bool? likeCompletion;
        [JsonProperty("itr")]
        public bool? interviewCompletion;
        [JsonProperty("ptt")]
        public int pattern;
        [JsonProperty("wkn")]
        public int weakness;
        [JsonProperty("crl")]
        public int characterLike;
        [JsonProperty("itv")]
        public int interview;
        [JsonProperty("rck")]
        public bool readCheck;
        /// <summary>
        /// Stored as a fraction, and GetPercent scales it to a percentage.
        /// </summary>
        [JsonProperty("prg")]
        public float completePercent;
        /// <summary>
        /// Has no JsonProperty, so Newtonsoft binds it under its own member name
        /// "potentialSkillId".
        /// </summary>
        public int potentialSkillId;
        /// <summary>
        /// Both lookups run on every access rather than being cached, so they show the current
        /// GameDB contents.
        /// </summary>
        public CharacterClassData CharData { get => GameDB.character.Find(characterClass); }
        public SpecialtyData potentialData { get => GameDB.specialty.Find((Specialty)potentialSkillId); }

        /// <summary>
        /// For example, a completePercent of 0.42 returns 42.
        /// </summary>
        public float GetPercent()
        {
            return completePercent * 100;
        }
    }

    /// <summary>
    /// Weapon proficiency split into a base part and an added part.
    /// </summary>
    public class FamiliarityStatus
    {
        [JsonProperty("wtp")]
        public WeaponType weaponType;
        [JsonProperty("bfy")]
        public float baseFamiliarity;
        [JsonProperty("afy")]
        public float addFamiliarity;
        [JsonProperty("vgd")]
        public int veteranGrade;
        /// <summary>
        /// JsonIgnore keeps the sum out of serialized output; a base of 30.5 and an add of 4 give
        /// 34.5.
        /// </summary>
        [JsonIgnore]
        public float totalFamiliarity { get => baseFamiliarity + addFamiliarity; }

    }

    /// <summary>
    /// Joins a Character with its diary entries, where entry numbers index the parallel lists built
    /// below.
    /// </summary>
    public class CharacterRecord
    {
        public Character character;
        public List<CharacterDairy> characterDairy;

        /// <summary>
        /// Position 0 is always true so that positions 1 to 4 line up with diary numbers 1 to 4; it
        /// returns null without a character.
        /// </summary>
        public List<bool> GetSelectList()
        {
            if (character == null)
                return null;

            var list = new List<bool>();
            list.Add(true);
            list.Add(character.patternCompletion.Value);
            list.Add(character.weeknessCompletion.Value);
            list.Add(character.likeCompletion.Value);
            list.Add(character.interviewCompletion.Value);

            return list;
        }

        /// <summary>
        /// Same layout as GetSelectList with a fixed 0 at position 0, so entry n holds the count
        /// for diary number n.
        /// </summary>
        public List<int> GetCollectCountList()
        {
            if (character == null)
                return null;

            var list = new List<int>();
            list.Add(0);
            list.Add(character.pattern);
            list.Add(character.weakness);
            list.Add(character.characterLike);
            list.Add(character.interview);

            return list;
        }

        /// <summary>
        /// Builds a diary title and, for entries other than 0, appends progress as count divided by
        /// the entry's factor; an unknown diary number yields an empty string.
        /// </summary>
        public string GetString(int findNum)
        {
            var data = characterDairy.Find((dairy) => { return dairy.diary == findNum; });
            if (data == null)
                return string.Empty;

            var str = data.GetRecordString();
            // Entry 0 has no progress count and always returns the bare title.
            if (findNum == 0)
                return str;

            // GetCollectCountList rebuilds a new list on each call, so this line and the next each
            // construct a fresh copy.
            if (GetCollectCountList() == null || GetCollectCountList().Count < findNum - 1)
                return str;

            // Example for findNum 2: weakness 3 with factor 4 gives 75, shown as "(75%)". A
            // weakness of 6 gives 150, which takes the integer branch and shows "(150%)".
            var percent = ((float)GetCollectCountList()[findNum] / data.factor) * 100;
            if (percent >= 100)
                str += string.Format("\n({0}%)", (int)percent);
            else
                str += string.Format("\n({0:G2}%)", percent);

            return str;
        }
    }

    /// <summary>
    /// One research diary line: what kind of record it is, which target kind and id it refers to,
    /// and the factor that sets its required count.
    /// </summary>
    public class CharacterDairy
    {
        public int characterClass;
        public int diary;
        public RecordCollectType researcherDairyType;
        public RecordTargetType objectType;
        public int objectData;
        public int factor;

        /// <summary>
        /// objectData is read as a monster class for MONSTER and as an item id for ITEM; every
        /// other target type gives an empty name.
        /// </summary>
        public string GetObjectString()
        {
            switch (objectType)
            {
                case RecordTargetType.MONSTER: return GameDB.monster.FindClass(objectData).GetName();
                case RecordTargetType.ITEM: return GameDB.item.Find(objectData).GetItemName();
                default: return string.Empty;
            }
        }

        /// <summary>
        /// The localized title is built from the record kind, the factor and the resolved target
        /// name.
        /// </summary>
        public string GetRecordString()
        {
            return LocalizationDB.RecordTitle(researcherDairyType, factor, GetObjectString());
        }
    }

    public class CharacterSkin
    {
        [JsonProperty("cnm")]
        public long characterNum;
        [JsonProperty("ckt")]
        public int characterSkinType;
        [JsonProperty("own")]
        public bool owned;
        [JsonProperty("prd")]
        public Product product;
    }

    /// <summary>
    /// Has no JsonProperty attributes, so any JSON binding uses the member names unchanged.
    /// </summary>
    public class ChatModel
    {
        public string message;
        public string userNick;
        public int chatType;
        public int chatSubType;
    }

    /// <summary>
    /// What is known about one opponent when last met, keyed in AllEnemyInfomation by userNickname.
    /// </summary>
    public class EnemyInfomation
    {
        [JsonProperty("lea")]
        [JsonConverter(typeof(MicrosecondEpochConverter))]
        public DateTime lastEncounteredAt;

        [JsonProperty("lef")]
        public int lastEncounteredFieldType;

        [JsonProperty("ast")]
        public int activeCharacterSkinType;

        [JsonProperty("unn")]
        public string userNickname;

        [JsonProperty("wtp")]
        public List<WoundType> woundedTypes;

        [JsonProperty("lwd")]
        public string userLastword;

        [JsonProperty("wwd")]
        public string userWatchword;

        [JsonProperty("eqp")]
        public Equipments equipments;

        [JsonProperty("ckc")]
        public int characterKillCount;

        [JsonProperty("ded")]
        public bool Dead;

        [JsonProperty("lvl")]
        public int FieldCharacterLevel;

        [JsonProperty("ees")]
        public int EncounterElapsedSec;

        [JsonProperty("sil")]
        public bool mute;

        [JsonProperty("ptc")]
        public int potentialCode;

        [JsonProperty("hea")]
        public float health;

        [JsonProperty("mha")]
        public float maxHealth;

        [JsonProperty("wpt")]
        public int weaponType;
        [JsonProperty("wfm")]
        public float familiarity;

        /// <summary>
        /// Newtonsoft calls this constructor first and then overwrites mute when "sil" is present,
        /// so an opponent starts unmuted.
        /// </summary>
        public EnemyInfomation()
        {
            mute = false;
        }

        /// <summary>
        /// An unknown potentialCode gives an empty sprite name instead of null.
        /// </summary>
        public string GetPotentialSprite()
        {
            var data = GameDB.specialty.Find((Specialty)potentialCode);
            if (data == null)
                return string.Empty;
            return data.GetIconSprite();
        }

        /// <summary>
        /// A dead opponent always reports 7200 whatever its elapsed value; a living one reports
        /// EncounterElapsedSec unchanged.
        /// </summary>
        public int GetLastTime()
        {
            if (Dead == true)
                return 7200;
            if (EncounterElapsedSec == 0)
                return 0;
            return EncounterElapsedSec;
        }

        /// <summary>
        /// equipments must be non-null. It returns the weapon's item id, or 0 when the weapon slot
        /// is empty.
        /// </summary>
        public int GetWeaponItem()
        {
            if (equipments.GetEquipItem(ItemType.WEAPON) == null)
                return 0;
            return equipments.GetEquipItem(ItemType.WEAPON).item;
        }

        /// <summary>
        /// The same hex value that ActionLog uses for UserNickname, so names in both places share a
        /// colour.
        /// </summary>
        public string GetNameColor()
        {
            return "FEE3AC";
        }

        /// <summary>
        /// The "00000" format pads the skin type to five digits, so skin type 12 gives
        /// Fx_Event_Attack_Char_00012.
        /// </summary>
        public string GetCircleSpriteName()
        {
            return string.Format("Fx_Event_Attack_Char_{0:00000}", activeCharacterSkinType);
        }
    }
    /// <summary>
    /// Registry of opponents keyed by nickname; a second entry with the same nickname replaces the
    /// first.
    /// </summary>
    public class AllEnemyInfomation
    {
        private Dictionary<string, EnemyInfomation> enemyInfomations;

        /// <summary>
        /// Returns the live dictionary itself, so changes made by the caller change the registry.
        /// </summary>
        public Dictionary<string, EnemyInfomation> enemyInfos
        {
            get
            {
                if (enemyInfomations != null)
                    return enemyInfomations;
                return null;
            }
        }

        public AllEnemyInfomation() {
            enemyInfomations = new Dictionary<string, EnemyInfomation>();
        }

        /// <summary>
        /// Null or empty names return null without logging, while unknown names log a warning and
        /// also return null.
        /// </summary>
        public EnemyInfomation GetEnemyInfomation(string _name) {
            if (string.IsNullOrEmpty(_name))
                return null;

            if (enemyInfomations.ContainsKey(_name))
                return enemyInfomations[_name];

            ArchLogger.Warning("[AllEnemyInfomation.GetEnemyInfomation] enemyInfomation is null");
            return null;
        }

        /// <summary>
        /// A null info is ignored, and otherwise the last write for a nickname wins.
        /// </summary>
        public void SetEnemyInfomation(EnemyInfomation _info) {
            if (_info == null)
                return;

            if (enemyInfomations.ContainsKey(_info.userNickname))
                enemyInfomations[_info.userNickname] = _info;
            else
                enemyInfomations.Add(_info.userNickname, _info);
        }

        /// <summary>
        /// Uses the same dictionary as opponents, so the player's own entry can count in
        /// GetCurrentFieldEnemyCount when it matches the field and is not dead.
        /// </summary>
        public void SetMyInfomation(EnemyInfomation _info) {

            if (enemyInfomations.ContainsKey(_info.userNickname))
                enemyInfomations[_info.userNickname] = _info;
            else
                enemyInfomations.Add(_info.userNickname, _info);
        }

        /// <summary>
        /// Only sets the flag and keeps the entry, so it still appears in lookups afterwards.
        /// </summary>
        public void SetEnemyDie(string _name)
        {
            if (string.IsNullOrEmpty(_name))
            {
                ArchLogger.Warning("SetEnemyDie :: Enemy NickName is null");
                return;
            }
            if(!enemyInfomations.ContainsKey(_name))
            {
                ArchLogger.Warning("SetEnemyDie :: {0} is not Exist", _name);
                return;
            }
            enemyInfomations[_name].Dead = true;
        }

        /// <summary>
        /// Unknown names are ignored without a warning, unlike in SetEnemyDie.
        /// </summary>
        public void SetEnemyMute(string name, bool isEnabled)
        {
            if (!enemyInfomations.ContainsKey(name))
            {
                return;
            }
            enemyInfomations[name].mute = isEnabled;
        }

        /// <summary>
        /// Counts entries whose last encounter was in the given field and which are not marked
        /// dead, so opponents marked by SetEnemyDie drop out of the count.
        /// </summary>
        public int GetCurrentFieldEnemyCount(int fieldType)
        {
            int enemyCount = 0;

            foreach (var enemyInfo in enemyInfomations.Values)
            {
                if (enemyInfo.lastEncounteredFieldType == fieldType && enemyInfo.Dead == false)
                    enemyCount++;
            }
            return enemyCount;
        }
    }

    /// <summary>
    /// The Korean literals are LocalizationDB keys; the escaped "\\n" in them is a literal
    /// backslash and n in the key text, not a newline, and any ActType other than the two shown
    /// gives an empty string.
    /// </summary>
    public static class ActTypeExtension
    {
        public static string GetName(this ActType type)
        {
            switch (type)
            {
                case ActType.TUTORIAL: return LocalizationDB.Dynamic("튜토리얼");
                case ActType.PRACTICE: return LocalizationDB.Dynamic("상급훈련");
                default: return string.Empty;
            }
        }

        public static string GetDesc(this ActType type)
        {
            switch (type)
            {
                case ActType.TUTORIAL: return LocalizationDB.Dynamic("기초적인 게임\\n플레이 방법에 대해\\n설명 드려요.");
                case ActType.PRACTICE: return LocalizationDB.Dynamic("먼저 PvP대전을\\n충분히 경험하고\\n더 어려운 특수\\n훈련을 진행해보세요.");
                default: return string.Empty;
            }
        }

        public static string GetTitle(this ActType type)
        {
            switch (type)
            {
                case ActType.TUTORIAL: return LocalizationDB.Dynamic("튜토리얼을 해볼까?");
                case ActType.PRACTICE: return LocalizationDB.Dynamic("상급훈련을 해볼까?");
                default: return string.Empty;
            }
        }

        /// <summary>
        /// The caller's text fills placeholder {0} through LocalizationDB.StringFormat.
        /// </summary>
        public static string GetSubTitle(this ActType type, string text)
        {
            switch (type)
            {
                case ActType.TUTORIAL: return LocalizationDB.StringFormat("튜토리얼\\n{0}장", text);
                case ActType.PRACTICE: return LocalizationDB.StringFormat("상급훈련\\n{0}장", text);
                default: return string.Empty;
            }
        }
    }

    public class ActionLog
    {
        /// <summary>
        /// Wraps the parameter in a bracketed hex colour tag closed by [-]; a null parameter gives
        /// an empty string, and an unlisted ColorType returns the plain text without a tag.
        /// </summary>
        public static string MakeLogColor(ColorType colorType, object param)
        {
            if (param == null)
                return string.Empty;

            switch (colorType)
            {
                case ColorType.Normal: return string.Format("[C9C9C9]{0}[-]", param);
                // Monster names and nouns fall through to the same white tag.
                case ColorType.MonsterName:
                case ColorType.Noun: return string.Format("[FFFFFF]{0}[-]", param);
                case ColorType.CharacterSkillName: return string.Format("[EE82EE]{0}[-]", param);
                case ColorType.ItemSkillName: return string.Format("[E0FFFF]{0}[-]", param);
                case ColorType.UserNickname: return string.Format("[FEE3AC]{0}[-]", param);
                default: return param.ToString();
            }
        }
    }

}
