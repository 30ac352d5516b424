/*
 * Sets how a popup button looks. No member is named NONE, so the default value 0 is
 * POSITIVE_SMALL.
 */
namespace BlackSurvival.Model
{
    
    public enum PopupButtonStyle
    {
        POSITIVE_SMALL = 0,
        NEGATIVE_SMALL = 1,
        BUY_GEM_BUTTON = 2,
        BUY_GOLD_BUTTON = 3,
    }
    
}
