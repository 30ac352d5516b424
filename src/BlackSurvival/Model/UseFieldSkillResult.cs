/*
 * Holds the outcome of a field skill on top of ActionResult: success and map or trap flags, the
 * skill's status, and the optional results the skill may return, such as location maps, enemy
 * details and trap places.
 */
namespace BlackSurvival.Model
{
    using System;
    using System.Collections.Generic;

    public class UseFieldSkillResult : ActionResult
    {
        public bool                         openMap;
        public bool                         trapExists;
        public bool                         fieldSkillResult;
        public SkillStatus                  skillStatus;
        /// <summary>
        /// Nullable, so a reply can leave damage or count absent rather than reporting zero.
        /// </summary>
        public float?                       releaseDamage;
        public List<EnemyInfomation>        enemyInformations;
        public int?                         enemyCount;
        public List<int>                    hideAndSeekPlaces;
        public List<int>                    trapList;
        public Dictionary<int, int>         superEyeResult;
        /// <summary>
        /// Keyed by 64-bit values, unlike the other maps, which use int keys.
        /// </summary>
        public Dictionary<Int64, int>       eyeOfAzraelResult;
        public Dictionary<int, int>         charLocation;
        public Dictionary<int, int>         monsterLocation;
    }
}
