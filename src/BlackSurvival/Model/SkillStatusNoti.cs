/*
 * Carries one skill-status update: the skill's state, the enemies it concerns, any item specialty
 * it switched off, and an item it produced together with the count added.
 */
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class SkillStatusNoti
    {
        public int? item;
        public ItemSpecialty deactivatedItemSpecialty;
        public EnemyInfomation enemyInformation;
        public System.Collections.Generic.List<EnemyInfomation> enemyInformations;
        public SkillStatus skillStatus;
        public FieldItem resultItem;
        public int resultItemAddCount;
    }
}
