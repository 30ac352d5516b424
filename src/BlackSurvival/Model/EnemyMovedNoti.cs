/*
 * Names an enemy by nickname and says whether it disappeared by moving or by dying; NONE is the
 * enum's default value.
 */
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class EnemyMovedNoti
    {
        public enum TargetDiappearType
        {
            NONE,
            MOVED,
            DEAD
        }

        public string enemyNickname;
        public EnemyMovedNoti.TargetDiappearType targetDisappearType;
    }
}
