/*
 * Gives the result of adding items to an inventory, including partial and zero-quantity cases.
 */
namespace BlackSurvival.Model
{
    
    public enum InventoryAddResultType
    {
        NONE = 0,
        PARTIAL_ADDED = 1,
        SUCCESS = 2,
        NO_AVAILABLE_SLOT = 3,
        ZERO_QTY = 4,
    }
    
}
