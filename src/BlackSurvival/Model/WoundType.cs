/*
 * Body parts that can carry a wound; NONE means no wound.
 */
namespace BlackSurvival.Model
{
    public enum WoundType
    {
        NONE = 0,
        HEAD = 1,
        CHEST = 2,
        ARM = 3,
        LEG = 4,
    }
}
