/*
 * Player events in a match that Ingame_Monologue answers with a monologue.
 */
public enum UserEventType
{
    MakeItem,
    Item_Silencer,
    Item_BlackIron_Blunt,
    Item_BlackIron_Fail,
    Item_BlackIron_Ok,
    Item_Reload,
    Search_Nothing,
    Search_Exp,
    Search_Item,
    Search_Trap,
    Char_LevelUp,
    Char_Equip,
    HackingMap_Ok,
    HackingMap_Fail,
    HackingMap_Nothing,
    Fight_Broken,
    Fight_Wound,
    Fight_Blunt,
}
