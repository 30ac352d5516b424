/*
 * Tags each chat message by its channel or kind, valued 1 to 10 without gaps, with NONE as zero.
 */
namespace BlackSurvival.Model
{
    
    public enum ChatType
    {
        NONE = 0,
        NOTICE = 1,
        FIGHT = 2,
        SHOUT = 3,
        TEAM = 4,
        WHISPER = 5,
        DEADWORD = 6,
        Hacking = 7,
        Public = 8,
        Observer = 9,
        Emoji = 10,
    }
    
}
