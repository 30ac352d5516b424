/*
 * Names the kind of shop promotion: a discount or a bonus.
 */
namespace BlackSurvival.Model
{
    
    public enum PromotionType
    {
        NONE = 0,
        DISCOUNT = 1,
        BONUS = 2,
    }
    
}
