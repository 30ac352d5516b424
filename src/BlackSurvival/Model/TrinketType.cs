/*
 * Names the trinket kind: none, able to load bullets, or able to load arrows.
 */
namespace BlackSurvival.Model
{
    
    public enum TrinketType
    {
        NONE = 0,
        BULLET_LOADABLE = 1,
        ARROW_LOADABLE = 2,
    }
}
