/*
 * Gives the radar grade, normal or special, with NONE as zero.
 */
namespace BlackSurvival.Model
{
    
    public enum RadarGrade
    {
        NONE = 0,
        NORMAL = 1,
        SPECIAL = 2,
    }
    
}
