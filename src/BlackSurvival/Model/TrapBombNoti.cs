/*
 * Reports a trap going off in a field, with its trap code, float damage and the resulting health
 * status.
 */
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class TrapBombNoti
    {
        public int fieldType;
        public float damage;
        public int trap;
        public HealthStatus healthStatus;
    }
}
