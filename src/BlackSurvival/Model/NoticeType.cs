/*
 * Names the notice category: normal, urgent or promotion.
 */
namespace BlackSurvival.Model
{
    
    public enum NoticeType
    {
        NONE = 0,
        NORMAL = 1,
        URGENT = 2,
        PROMOTION = 3,
    }
    
}
