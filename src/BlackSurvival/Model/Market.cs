/*
 * Names the store platforms, App Store and Google, with NONE as zero.
 */
namespace BlackSurvival.Model
{
    
    public enum Market
    {
        NONE = 0,
        APP_STORE = 1,
        GOOGLE = 2,
    }
    
}
