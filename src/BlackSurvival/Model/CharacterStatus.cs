/*
 * Lists a character's life state (normal, recovering or dead), with NONE as zero.
 */
namespace BlackSurvival.Model
{
    
    public enum CharacterStatus
    {
        NONE = 0,
        NORMAL = 1,
        RECOVERING = 2,
        DEAD = 3,
    }
    
}
