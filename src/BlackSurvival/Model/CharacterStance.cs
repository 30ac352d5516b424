/*
 * Lists the stances a character can take, with NONE as zero.
 */
namespace BlackSurvival.Model
{
    
    public enum CharacterStance
    {
        NONE = 0,
        NORMAL = 1,
        ATTACK = 2,
        HIDE = 3,
        SEARCH = 4,
    }
    
}
