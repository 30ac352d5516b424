/*
 * Lists item categories 1 to 14, with NONE as zero. EquipableItemType and FieldItemType reuse
 * values 1 to 5, so changing those values here changes those enums too.
 */
namespace BlackSurvival.Model
{
    
    public enum ItemType
    {
        NONE = 0,
        ARM_PROTECTOR = 1,
        CHEST_PROTECTOR = 2,
        HEAD_PROTECTOR = 3,
        LEG_PROTECTOR = 4,
        TRINKET = 5,
        HEALTH_FOOD = 6,
        STAMINA_FOOD = 7,
        WEAPON = 8,
        ENHANCEMENT = 9,
        AMMO_BULLET = 10,
        AMMO_ARROW = 11,
        TRAP = 12,
        MATERIAL = 13,
        SPECIAL = 14,
    }
    
}
