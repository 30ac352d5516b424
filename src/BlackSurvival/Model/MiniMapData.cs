/*
 * Describes one field on the minimap: its status, whether the player is there, counts of users,
 * monsters and corpses, and zone flags. The constructor resets every flag and count. The private
 * restriction counter, set at construction or through SetRestrictionRemianCount, combines with the
 * status to tell a permanent restriction from one with a count remaining.
 */
using System.Collections.Generic;

namespace BlackSurvival.Model
{
    public class MiniMapData
    {
        public FieldStatus status;
        public bool isMyPlace;
        public int userCount;
        public int mob;
        public bool seekPlace;
        public bool peaceZone;

        public bool noItemSearchZone;

        public List<long> corpse;

        public bool installedRobot;

        private int restrictionRemainCount;
        public MiniMapData(FieldStatus status, int restrictionRemainCount)
        {
            this.status = status;
            this.isMyPlace = false;
            this.userCount = 0;
            this.mob = 0;
            // Starts as an empty list so UsePrivateSkill can read Count without a null check.
            this.corpse = new List<long>();
            this.seekPlace = false;
            this.peaceZone = false;
            this.installedRobot = false;
			this.noItemSearchZone = false;
            this.restrictionRemainCount = restrictionRemainCount;
        }

        /// <summary>
        /// True as soon as the field has monsters, a seek place, any corpse or an installed robot;
        /// the user count and zone flags are not considered.
        /// </summary>
        public bool UsePrivateSkill()
        {
            if(this.mob > 0)
            {
                return true;
            }
            if(this.seekPlace == true)
            {
                return true;
            }
            if(this.corpse.Count > 0)
            {
                return true;
            }
            if (this.installedRobot == true)
            {
                return true;
            }

            return false;
        }

        public void SetRestrictionRemianCount(int restrictionRemainCount)
        {
            this.restrictionRemainCount = restrictionRemainCount;
        }

        public bool IsForeverRestriction()
        {
            // Only a Ban status with a zero count is permanent; e.g. Ban with 2 remaining returns
            // false, as does PreBan with 0, which IsReservedForeverRestriction reports instead.
            if(this.status == FieldStatus.Ban && this.restrictionRemainCount == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool IsReservedForeverRestriction()
        {
            if(this.status == FieldStatus.PreBan && this.restrictionRemainCount == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
