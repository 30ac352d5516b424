/*
 * Lists health severity levels, rising in value from NORMAL 1 to CRITICAL 5.
 */
namespace BlackSurvival.Model
{
    
    public enum HealthStatus
    {
        NONE = 0,
        NORMAL = 1,
        SCRATCHED = 2,
        SLIGHT = 3,
        SERIOUS = 4,
        CRITICAL = 5,
    }
    
}
