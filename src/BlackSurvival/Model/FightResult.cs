/*
 * Outcome of one attack exchange for one side, read from JSON under short keys. It records who
 * fought (a player name or a monster class), the damage numbers, weapon and wound effects, health
 * status, activated specialties and weapon familiarity effects. A second constructor builds a
 * result on the client. Helper methods answer whether the side died, whether a specialty fired,
 * and which name to display.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class FightResult
    {
        public enum FightPotentialType
        {
            NONE,
            COUNTER,
            AMBUSH,
        }

        [JsonProperty("unn")] public readonly string userName;
        [JsonProperty("moc")] public readonly int monsterClass;
        [JsonProperty("esp")] public readonly List<SkillEffectResult> effectedSpecialties;
        [JsonProperty("drr")] public readonly DeadReasonResult deadReasonResult;
        [JsonProperty("dma")] public readonly int damagedAmount;
        [JsonProperty("oga")] public readonly int originalAttackDamage;
        [JsonProperty("ogd")] public readonly int originalDefenceDamage;
        [JsonProperty("frt")] public readonly FightResultType fightResultType = FightResultType.NOT_ATTACKED;
        [JsonProperty("fak")] public readonly bool firstAttack;
        [JsonProperty("wde")] public readonly bool weaponDestroyed;
        [JsonProperty("wus")] public readonly bool weaponUnsharpened;
        [JsonProperty("cad")] public readonly bool criticalAttacked;
        [JsonProperty("wdt")] public readonly WoundType? woundedType;
        [JsonProperty("hst")] public readonly HealthStatus healthStatus;
        [JsonProperty("fri")] public List<FamiliarityResult> familiarityInfos;
        [JsonProperty("wab")] public bool weaponAlmostBroken;
        [JsonProperty("exw")] public bool exaustWeapon;
        [JsonProperty("frp")] public FightPotentialType fightResultPotentialType;

        /// <summary>
        /// Runs for both constructors, since the other one chains to it. As a result,
        /// effectedSpecialties starts as an empty list, woundedType starts at NONE, and there is no
        /// death reason.
        /// </summary>
        public FightResult() 
        {
            this.effectedSpecialties = new List<SkillEffectResult>();
            this.woundedType = WoundType.NONE;
            this.deadReasonResult = null;
        }

        /// <summary>
        /// Builds a result on the client. When the type is DEAD, it attaches a Damage death reason
        /// naming the current lobby user's nickname. firstAttack is always set to true.
        /// </summary>
        public FightResult(string userName, int monsterClass, HealthStatus healthStatus, int dmg, FightResultType fightResultType) : this()
        {
            this.userName = userName;
            this.monsterClass = monsterClass;
            this.healthStatus = healthStatus;
            this.damagedAmount = dmg;
            this.fightResultType = fightResultType;
            if (fightResultType == FightResultType.DEAD)
            {
                this.deadReasonResult = new DeadReasonResult(DeadReasonResult.Type.Damage, LobbyResult.user.nickname);
            }
                
            this.firstAttack = true;
        }

        public bool IsDead()
        {
            if (this.fightResultType == FightResultType.DEAD)
                return true;

            return false;
        }

        /// <summary>
        /// True when any entry in effectedSpecialties carries the given specialty id; an empty list
        /// gives false.
        /// </summary>
        public bool IsSpecialtyActivated(int specialty)
        {
            return this.effectedSpecialties.Find((SkillEffectResult skill) => skill.specialty == specialty) != null;
        }

        /// <summary>
        /// An empty userName marks a monster, whose name comes from the monster DB by monsterClass.
        /// For example, userName "" with monsterClass 3 returns GameDB.monster.GetName(3).
        /// </summary>
        public string GetName()
        {
            if (this.userName.Equals(string.Empty))
            {
                return GameDB.monster.GetName(this.monsterClass);
            }

            return this.userName;
        }
    }
}
