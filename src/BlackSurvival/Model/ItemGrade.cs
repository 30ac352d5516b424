/*
 * Lists item rarity rising from COMMON 1 to LEGEND 5, so grades can be compared by value.
 */
namespace BlackSurvival.Model
{
        
    public enum ItemGrade
    {
        NONE = 0,
        COMMON = 1,
        UNCOMMON = 2,
        RARE = 3,
        EPIC = 4,
        LEGEND = 5,
    }
}
