/*
 * Tracks the client's view of map zones: one MiniMapData per zone type, a countdown in seconds
 * that starts at 180 and resets to 180, and a radar on/off flag. SetFieldInfo creates or updates a
 * zone entry. The Clear methods reset one flag across all zones but keep the entries. The query
 * methods forward to the zone's MiniMapData. Zone entries are only ever removed all together, by
 * ClearFieldInfo.
 */
using System.Collections.Generic;
using System.Linq;

namespace BlackSurvival.Model
{
    public class FieldInfomation
    {
        /// <summary>
        /// Keyed by zone type. fieldInfos hands out this same dictionary, and the methods below
        /// change its values in place, so anyone holding fieldInfos sees every change.
        /// </summary>
        private Dictionary<int, MiniMapData> fieldInfomations;
        private int remainSecond;
        private bool useRader;

        public Dictionary<int, MiniMapData> fieldInfos { get { return fieldInfomations; } }
        public int remainSec { get { return remainSecond; } }
        public bool isRader { get { return useRader; } }

        public FieldInfomation()
        {
            fieldInfomations = new Dictionary<int, MiniMapData>();
            remainSecond = 180;
            useRader = false;
        }

        public void UseRader(bool isenabled)
        {
            this.useRader = isenabled;
        }

        /// <summary>
        /// Works as an upsert. An existing zone keeps its MiniMapData object, and only its status
        /// and restriction count are overwritten, so flags such as installedRobot or peaceZone
        /// survive. A zone seen for the first time gets a new entry. Called with only a type, it
        /// sets status Normal and count 0.
        /// </summary>
        public void SetFieldInfo(int type, FieldStatus status = FieldStatus.Normal, int restrictionRemainCount = 0)
        {
            if (fieldInfomations.ContainsKey(type))
            {
                fieldInfomations[type].status = status;
                fieldInfomations[type].SetRestrictionRemianCount(restrictionRemainCount);
            }
            else
            {
                MiniMapData fieldData = new MiniMapData(status, restrictionRemainCount);
                fieldInfomations.Add(type, fieldData);
            }
        }

        /// <summary>
        /// Empties every zone and restores the 180-second countdown; the radar flag is left as it
        /// was.
        /// </summary>
        public void ClearFieldInfo()
        {
            fieldInfomations.Clear();
            remainSecond = 180;
        }

        /// <summary>
        /// Only the robot flag is reset; every zone entry stays. Indexing the key list by i is
        /// sound because the loop never adds or removes keys.
        /// </summary>
        public void ClearRobot()
        {
            for (int i = 0; i < fieldInfomations.Count; i++)
            {
                int type = fieldInfomations.Keys.ToList()[i];
                if (fieldInfomations[type].installedRobot)
                {
                    fieldInfomations[type].installedRobot = false;
                }
            }
        }

        public void ClearPeaceZone()
        {
            for (int i = 0; i < fieldInfomations.Count; i++)
            {
                int type = fieldInfomations.Keys.ToList()[i];
                if (fieldInfomations[type].peaceZone)
                {
                    fieldInfomations[type].peaceZone = false;
                }
            }
        }

        public void ClearNoItemSearchZone()
        {
            for (int i = 0; i < fieldInfomations.Count; i++)
            {
                int type = fieldInfomations.Keys.ToList()[i];
                if (fieldInfomations[type].noItemSearchZone)
                {
                    fieldInfomations[type].noItemSearchZone = false;
                }
            }
        }

        /// <summary>
        /// Counts the zones whose installedRobot is set; an empty map gives 0.
        /// </summary>
        public int GetRobotCount()
        {
            int robotCount = 0;
            for (int i = 0; i < fieldInfomations.Count; i++)
            {
                int type = fieldInfomations.Keys.ToList()[i];
                if (fieldInfomations[type].installedRobot)
                {
                    robotCount++;
                }
            }

            return robotCount;
        }

        public void SetFieldRestrictRemainSec(int sec = 180)
        {
            remainSecond = sec;
        }

        /// <summary>
        /// The zone must already exist, because the indexer throws KeyNotFoundException for an
        /// unknown field. The two restriction queries below behave differently: they log and return
        /// false.
        /// </summary>
        public bool UsePrivateSkill(int field)
        {
            if (fieldInfomations[field].UsePrivateSkill())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// An unknown field is logged as an error and reported as not restricted.
        /// </summary>
        public bool IsForeverRestriction(int field)
        {
            if (fieldInfomations.ContainsKey(field))
            {
                return fieldInfomations[field].IsForeverRestriction();
            }
            ArchLogger.Error("[FieldInfomation.IsForeverRestricton] field does not exist.");
            return false;
        }

        public bool IsReservedForeverRestriction(int field)
        {
            if (fieldInfomations.ContainsKey(field))
            {
                return fieldInfomations[field].IsReservedForeverRestriction();
            }

            ArchLogger.Error("[FieldInfomation.IsReservedForeverRestriction] field does not exist.");
            return false;
        }
    }
}
