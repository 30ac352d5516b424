/*
 * Carries total attack and defence points and maximum stamina and health, all as integers.
 */
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class BuffStatNoti
    {
        public int totalAttackPoint;
        public int totalDefencePoint;
        public int maxStamina;
        public int maxHealth;
    }
}
