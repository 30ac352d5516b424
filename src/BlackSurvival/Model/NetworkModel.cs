/*
 * Data classes for in-match messages: attacks by other players, zone restrictions, deaths, stat
 * updates, specialty activations and end-of-game notices. Most map JSON by their field names,
 * while DeathInformation and CharacterStatUpdate use short keys. Only DamagedByUserAttack has
 * logic: it turns the attacker's starting weapon into a display name.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using BlackSurvival.Model;
using Valvador.Http;

namespace BlackSurvival.Model
{
    public class DamagedByUserAttack
    {
        public string enemyNickname;
        public Equipments equipments;
        public CharacterAbility characterAbility;
        public EnemyInfomation enemyInformation;
        public FightResult myFightResult;
        public FightResult enemyFightResult;
        public List<FieldItem> items;
        public int? beginEnemyWeapon;

        public float characterOffence;
        public float characterDefence;

        public DamagedByUserAttack()
        {
            
        }

        /// <summary>
        /// A null beginEnemyWeapon is reported as 0, which GetEnemyWeaponItemName treats as having
        /// no weapon.
        /// </summary>
        public int GetEnemyWeaponItem()
        {
            if (this.beginEnemyWeapon!=null)
            {
                return this.beginEnemyWeapon.Value;
            }
            else
            {
                return 0;   
            }
        }

        /// <summary>
        /// A weapon id of 0 yields a fixed name for an unarmed attack. Any other id is looked up in
        /// GameDB.item, so the item table must be loaded and must hold that id.
        /// </summary>
        public string GetEnemyWeaponItemName()
        {
            int weaponItem = this.GetEnemyWeaponItem();
            if (weaponItem == 0)
            {
                return "주먹";
            }
            else
            {
                return GameDB.item.Find(weaponItem).GetItemName();
            }
        }
        
    }

    public class NoticeSound
    {
        public int fieldType;
    }

    /// <summary>
    /// Carries the same death reason type that each DeathInformation in the list holds, along with
    /// how many users remain.
    /// </summary>
    public class DeathInfoClass
    {
        public int leftUserCount;
        public DeadReasonResult deadReasonResult;
        public List<DeathInformation> deathInformations;
    }

    public class DeathInformation
    {
        [JsonProperty("drr")] public DeadReasonResult deadReasonResult;
        [JsonProperty("nnm")] public string nickname;
        [JsonProperty("knn")] public string killerNickname;
        [JsonProperty("mcs")] public int monsterClass;
        [JsonProperty("cst")] public int characterSkinType;

        public DeathInformation() { }
    }

    public class CharacterStatUpdate
    {
        [JsonProperty("hea")]
        public float health;

        [JsonProperty ("mht")]
        public float maxHealth;

        [JsonProperty("sta")]
        public float stamina;

        [JsonProperty("msm")]
        public float maxStamina;

        public CharacterStatUpdate() {}
    }

    /// <summary>
    /// These fields have no JSON attributes, so any JSON mapping uses these names. wicklineField is
    /// nullable and may be null.
    /// </summary>
    public class RestrictFieldInfo
    {
        public List<int> restrictedFieldTypes;

        public List<int> willRestrictFieldTypes;

        public Dictionary<int, int> remainRestrictionCounts;

        public int randomBoxField;

        public int? wicklineField;

        public int fieldRestrictRemainSec;
        public int restrictionFieldStep;
        public CharacterAbility characterAbility;
        public CharacterStatUpdate characterStatUpdate;
        public bool isNight;

        public WeaponType weaponType;
        public float weaponIncreaseValue;
        public float weaponValue;
        public float characterOffence;
        public float characterDefence;
    }

    public class ScenarioMonsterLocation
    {
        public Dictionary<int, int> monsterLocation;
    }

    public class SpecialtyActivated
    {
        public Specialty activatedSpecialty;
        public EnemyInfomation enemyInformation;
    }

    public class GameEndNotice
    {
        public string userNick;
    }

    public class SystemShutDownInfo
    {
        public string enemyNickname;
        public int enemySkinType;
    }

    public class EnemyInformationNoti
    {
        public EnemyInfomation enemyInformation;
        public List<EnemyInfomation> enemyInformations;
    }
}
