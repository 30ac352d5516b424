/*
 * Lists stamina food categories. The only one beyond NONE is ALCHOLIC_DRINK.
 */
namespace BlackSurvival.Model
{
    
    public enum StaminaFoodCategory
    {
        NONE = 0,
        ALCHOLIC_DRINK = 1,
    }
    
}
