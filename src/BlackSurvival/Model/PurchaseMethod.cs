/*
 * Names how a purchase is paid: an in-app purchase or one of the game currencies.
 */
namespace BlackSurvival.Model
{
    
    public enum PurchaseMethod
    {
        NONE = 0,
        IAP = 1,
        GOLD = 2,
        GEM = 3,
        BEARPOINT = 4,
    }
    
}
