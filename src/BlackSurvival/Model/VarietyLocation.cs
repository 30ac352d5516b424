/*
 * What a location search asks the match server to find (IngameClient.EverythingLocation).
 */
namespace BlackSurvival.Model
{
    public enum VarietyLocation
    {
        NONE = 0,
        Corpse = 1,
        PublicMark = 2,
        InstalledRobot = 3,
        ADMIN_MODE = 4,
    }
}
