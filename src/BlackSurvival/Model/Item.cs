/*
 * Gives fixed item codes for specific items referred to by name. The members are not in value
 * order, and none is zero.
 */
namespace BlackSurvival.Model
{
    
    public enum Item
    {
        STIMULANT = 53005,
        BOOTS_OF_ZEPHYRUS = 24018,
        NAIL = 52001,
        WHETSTONE = 52002,
        SILENCER = 53001,
        RADAR = 23020,
        HEARTBIT_SENSOR = 23017,
        ARROW = 41001,
        BULLET = 42001,
        NETWORK_PC = 53009,
        SYSTEM_PASSCODE = 53004,
        JEOMHYEOLBUB = 53008,
        OPG = 23018,
        QUEEN_OF_HEART = 22045,
        SMOKE_SHELL = 53007,
    }
    
}
