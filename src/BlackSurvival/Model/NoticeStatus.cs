/*
 * Says whether a notice is active or suspended, with NONE as zero.
 */
namespace BlackSurvival.Model
{
    
    public enum NoticeStatus
    {
        NONE = 0,
        ACTIVE = 1,
        SUSPEND = 2,
    }
    
}
