/*
 * Names the equipment slots, each copying the value of the matching ItemType, so a cast between
 * the two enums keeps its meaning. No member is zero.
 */
namespace BlackSurvival.Model
{
    
    public enum EquipableItemType
    {
        HEAD_PROTECTOR = ItemType.HEAD_PROTECTOR,
        ARM_PROTECTOR = ItemType.ARM_PROTECTOR,
        CHEST_PROTECTOR = ItemType.CHEST_PROTECTOR,
        LEG_PROTECTOR = ItemType.LEG_PROTECTOR,
        TRINKET = ItemType.TRINKET,
        WEAPON = ItemType.WEAPON,
    }
}
