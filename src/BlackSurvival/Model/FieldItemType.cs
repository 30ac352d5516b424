/*
 * Names field item categories. Values 1 to 5 copy ItemType, but FOOD 6, WEAPON 7 and MISCELLANY 8
 * do not match ItemType's 6 to 8, so only the first five keep their meaning under a cast.
 */
namespace BlackSurvival.Model
{
    
    public enum FieldItemType
    {
        NONE = 0,
        ARM_PROTECTOR = ItemType.ARM_PROTECTOR,
        CHEST_PROTECTOR = ItemType.CHEST_PROTECTOR,
        HEAD_PROTECTOR = ItemType.HEAD_PROTECTOR,
        LEG_PROTECTOR = ItemType.LEG_PROTECTOR,
        TRINKET = ItemType.TRINKET,
        FOOD = 6,
        WEAPON = 7,
        MISCELLANY = 8,
    }
    
}
