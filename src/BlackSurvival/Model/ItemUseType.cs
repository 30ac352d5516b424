/*
 * Names the actions taken on an item, from getting and mixing to installing and dropping supply
 * items.
 */
namespace BlackSurvival.Model
{
    
    public enum ItemUseType
    {
        None = 0,
        Get = 1,
        Mix = 2,
        Abandon = 3,
        Use = 4,
        Drop = 5,
        UnEquip = 6,
        Equip = 7,
        Install = 8,
        CastingToGet = 9,
        DropSupplyItem = 10,
        
    }
    
}
