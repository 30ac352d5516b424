/*
 * Describes how a player died, as read from JSON, and turns it into a localized death message.
 * GetDeadReasonString picks a message group by audience and looks up text by death type. It
 * refines that text by skill or monster key, then fills in the dead player, killer, weapon and
 * skill names before a Korean.ReplaceJosa pass. IsDeadAlone separates deaths with no killing party
 * from the rest.
 */
using System;
using BlackSurvival.Model;
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class DeadReasonResult
    {
        public enum MsgType
        {
            EnemyDied,
            PlayerDied,
            GameOverMessage,
        }

        /// <summary>
        /// Values are lowercased to form the lookup key, so renaming a member changes which
        /// localized text is found.
        /// </summary>
        public enum Type
        {
            Unknown,
            BurnOut,
            Trap,
            Damage,
            RestrictedField,
            Wound,
            HackingFailed,
            NoAction,
            GiveUp,
            SystemShutdown,
            SkillDamage,
            Monster,
            Observer = 99,
        }

        [JsonProperty("drt")]
        public readonly Type type;
        /// <summary>
        /// Zero means no skill was involved; GetDeadReasonString then leaves the skill name empty.
        /// </summary>
        [JsonProperty("dds")]
        public readonly int specialty;      // enum Specialty
        /// <summary>
        /// Zero means bare hands, and the weapon name becomes the localized word for fist.
        /// </summary>
        [JsonProperty("kwi")]
        public readonly int item;
        [JsonProperty("knn")]
        public readonly string killerNickName;
        /// <summary>
        /// Zero means the killer was not a monster; when set, it wins over killerNickName for the
        /// killer name.
        /// </summary>
        [JsonProperty("klm")]
        public readonly int killerMonsterClass;

        /// <summary>
        /// No constructor sets killerMonsterClass, so it stays zero unless deserialization fills
        /// it.
        /// </summary>
        public DeadReasonResult()
        {
            this.type = Type.Unknown;
            specialty = 0;
            item = 0;
            killerNickName = string.Empty;
        }

        public DeadReasonResult(Type type)
        {
            this.type = type;
            this.killerNickName = string.Empty;
            specialty = 0;
            item = 0;
        }

        public DeadReasonResult(Type type, string killerNickName)
        {
            this.type = type;
            this.killerNickName = killerNickName;
            specialty = 0;
            item = 0;
        }

        /// <summary>
        /// True for deaths with no other party; Damage, SkillDamage, Monster, SystemShutdown and
        /// Observer return false.
        /// </summary>
        public bool IsDeadAlone()
        {
            switch (type)
            {
                case Type.Unknown:
                case Type.BurnOut:
                case Type.Trap:
                case Type.RestrictedField:
                case Type.Wound:
                case Type.HackingFailed:
                case Type.NoAction:
                case Type.GiveUp:
                    return true;
            }

            return false;
        }

        public string GetDeadReasonString(MsgType msgType, string deadPlayer = "")
        {
            string LOCALIZED_KEY = string.Empty;

            switch (msgType)
            {
                case MsgType.EnemyDied: LOCALIZED_KEY = "enemy_dead"; break;
                // For the player's own death, the passed name is ignored and replaced by the local
                // nickname, so callers need not supply it.
                case MsgType.PlayerDied: LOCALIZED_KEY = "player_dead"; deadPlayer = Ingame.inst.player.GetMyNickname(); break;
                case MsgType.GameOverMessage: LOCALIZED_KEY = "gameover"; break;
            }

            var typeStr = this.type.ToString().ToLower();
            var msg = LocalizationDB.DeadReason(LOCALIZED_KEY, typeStr);

            // SkillDamage and Monster try a narrower key such as skilldamage_3 or monster_12, and
            // they keep the general text when that lookup is empty.
            if (this.type == Type.SkillDamage)
            {
                var specialtyKey = string.Format("{0}_{1}", typeStr, specialty);
                var specialtyMg = LocalizationDB.DeadReason(LOCALIZED_KEY, specialtyKey);
                if (string.IsNullOrEmpty(specialtyMg) == false)
                    msg = specialtyMg;
            }
            else if (this.type == Type.Monster)
            {
                var monsterKey = string.Format("{0}_{1}", typeStr, killerMonsterClass);
                var monsterMg = LocalizationDB.DeadReason(LOCALIZED_KEY, monsterKey);
                if (string.IsNullOrEmpty(monsterMg) == false)
                    msg = monsterMg;
            }

            string itemString = string.Empty;
            string skillString = string.Empty;

            if (item != 0)
            {
                ItemData itemData = GameDB.item.Find(item);
                itemString = itemData == null ? string.Empty : itemData.GetItemName();
            }
            else
            {
                itemString = LocalizationDB.Dynamic("주먹");
            }

            if (specialty != 0)
            {
                SpecialtyData specialtyData = GameDB.specialty.Find((Specialty)specialty);
                skillString = specialtyData == null ? LocalizationDB.Dynamic("알 수 없는 스킬") : specialtyData.GetName();
            }                   
                        
            // Killer name order: the monster name if killerMonsterClass is set, else the nickname,
            // else the localized word for someone.
            var killerName = LocalizationDB.Dynamic("누군가");
            if (killerMonsterClass != 0)
            {
                killerName = GameDB.monster.GetName(killerMonsterClass);
            }
            else if (string.IsNullOrEmpty(killerNickName) == false)
            {
                killerName = killerNickName;
            }

            // Placeholders are {0} dead player, {1} killer, {2} weapon and {3} skill. If a step
            // throws, the exception is logged and the text as far as it got is returned.
            var resultMsg = msg;
            try
            {

                resultMsg = string.Format(msg,
                    deadPlayer,
                    killerName,
                    itemString,
                    skillString);

                resultMsg = Korean.ReplaceJosa(resultMsg);
            }
            catch (Exception ex)
            {
                ArchLogger.Exception(ex);
            }

            return resultMsg;
        }
    }
}
