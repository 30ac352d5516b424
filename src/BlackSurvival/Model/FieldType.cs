/*
 * Areas of the match map by code. Playable areas are 1 to 22 (only those the code names are
 * listed; the laboratory, 11, is where hacking happens), 23 is the starting gate and RANDOM the
 * not-yet-placed position; 0 is nowhere.
 */
namespace BlackSurvival.Model
{
    public enum FieldType
    {
        NONE = 0,
        ARCHER_CENTER = 1,
        HOSPITAL = 2,
        FACTORY = 3,
        FIRE_STATION = 4,
        CLEAN_WELL = 5,
        CEMETARY = 6,
        POWCAMP = 7,
        SANDY_BEACH = 8,
        LIGHTHOUSE = 9,
        HARBOR = 10,
        LABORATORY = 11,
        POND = 12,
        START_FIELD = 23,
        RANDOM = 24,
    }
}
