/*
 * Weapon mastery grades in rising order from 0; FamiliarityStatus sends them as integers.
 */
namespace BlackSurvival.Model
{
    public enum VeteranGrade
    {
        NEWBIE = 0,
        APPRENTICE = 1,
        VETERAN = 2,
        CHAMPION = 3,
        MASTER = 4,
    }
}
