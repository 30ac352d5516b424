/*
 * The player's own character in a match, under short JSON keys (those it shares with
 * EnemyInfomation and RefreshStatus have the same keys there): identity and skin, ability, state,
 * stance, wounds, belongings, remembered items, skill states, weapon masteries and what it knows
 * of the others. Mastery lookups read weaponVeteranGrades by weapon type.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class FieldCharacter
    {
        [JsonProperty("unn")] public string userNickname;
        [JsonProperty("lwd")] public string userLastword;
        [JsonProperty("wwd")] public string userWatchword;
        [JsonProperty("cls")] public int characterClass;
        [JsonProperty("crd")] public CharacterGrade characterGrade;
        [JsonProperty("ast")] public int activeCharacterSkinType;
        [JsonProperty("psi")] public int potentialSkillId;
        [JsonProperty("ctt")] public CharacterStatus characterStatus;
        [JsonProperty("cab")] public CharacterAbility characterAbility;
        [JsonProperty("hst")] public HealthStatus characterHealthStatus;
        [JsonProperty("stc")] public CharacterStance characterStance;
        /// <summary>Attack and defence with equipment, stance and effects counted.</summary>
        [JsonProperty("cto")] public float CharacterOffence;
        [JsonProperty("ctd")] public float CharacterDefence;
        /// <summary>The five parts each of attack and defence that the status tooltip lists.</summary>
        [JsonProperty("ofs")] public List<int> offenceStatus;
        [JsonProperty("dfs")] public List<int> defenceStatus;
        [JsonProperty("ckc")] public int characterKillCount;
        [JsonProperty("lfn")] public string lastFightUserNickName;
        [JsonProperty("wtp")] public List<WoundType> woundTypes;
        [JsonProperty("eqp")] public Equipments equipments;
        [JsonProperty("inv")] public Inventory inventory;
        [JsonProperty("mfi")] public List<FieldItem> memoryFieldItem;
        [JsonProperty("ssl")] public List<SkillStatus> skillStatusList = new List<SkillStatus>();
        [JsonProperty("wvg")] public List<FamiliarityStatus> weaponVeteranGrades;
        [JsonProperty("eis")] public Dictionary<string, EnemyInfomation> enemyInformations;

        [JsonIgnore] public CharacterClassData CharData { get { return GameDB.character.Find(characterClass); } }

        /// <summary>Calls found with this specialty's state; nothing happens when it has none.</summary>
        public void FindSkillStatus(Specialty specialty, Action<SkillStatus> found)
        {
            SkillStatus status = skillStatusList.Find(x => x.specialty == specialty);
            if (status != null)
            {
                found(status);
            }
        }

        FamiliarityStatus FindFamiliarity(WeaponType weaponType)
        {
            return weaponVeteranGrades == null ? null : weaponVeteranGrades.Find(x => x.weaponType == weaponType);
        }

        /// <summary>Total mastery of a weapon, 0 for one the character has none of.</summary>
        public float GetFamiliarity(WeaponType weaponType)
        {
            FamiliarityStatus status = FindFamiliarity(weaponType);
            return status == null ? 0f : status.totalFamiliarity;
        }

        /// <summary>The mastery as the status panel shows it, a whole number.</summary>
        public string GetAlignedFamiliarity(WeaponType weaponType)
        {
            return ((int)Math.Truncate(GetFamiliarity(weaponType))).ToString();
        }

        /// <summary>Sets a weapon's total mastery by changing its base part.</summary>
        public void SetFamilarityValue(WeaponType weaponType, float value)
        {
            FamiliarityStatus status = FindFamiliarity(weaponType);
            if (status == null)
            {
                if (weaponVeteranGrades == null) weaponVeteranGrades = new List<FamiliarityStatus>();
                weaponVeteranGrades.Add(new FamiliarityStatus { weaponType = weaponType, baseFamiliarity = value });
                return;
            }
            status.baseFamiliarity = value - status.addFamiliarity;
        }

        /// <summary>The weapon with the highest total mastery, the first listed on a tie; NONE without any.</summary>
        public WeaponType GetTopFamiliarityType()
        {
            WeaponType top = WeaponType.NONE;
            float value = 0f;
            if (weaponVeteranGrades == null) return top;
            foreach (FamiliarityStatus status in weaponVeteranGrades)
            {
                if (status.totalFamiliarity > value)
                {
                    top = status.weaponType;
                    value = status.totalFamiliarity;
                }
            }
            return top;
        }

        public VeteranGrade GetVeteranGradeByWeaponType(WeaponType weaponType)
        {
            FamiliarityStatus status = FindFamiliarity(weaponType);
            return status == null ? VeteranGrade.NEWBIE : (VeteranGrade)status.veteranGrade;
        }

        public List<int> GetAllOffenceStatus() { return offenceStatus ?? new List<int>(new int[5]); }
        public List<int> GetAllDefenceStatus() { return defenceStatus ?? new List<int>(new int[5]); }
    }
}
