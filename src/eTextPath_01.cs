/// <summary>
/// Text group codes with explicit values; 8 is unassigned, between Game_Scenario at 7 and Lobby_LUI
/// at 9.
/// </summary>
public enum eTextPath_01
{
    Default = 0,
    Concept = 1,

    Game_Event = 2,
    Game_Log = 3,
    Game_LUI = 4,
    Game_Process = 5,
    Game_RUI = 6,
    Game_Scenario = 7,

    Lobby_LUI = 9,
    Lobby_RUI = 10,
    Lobby_Scenario = 11,

    Character = 12,
    Item = 13,
    Mail = 14,
    UserTitle = 15,

    Credits = 16,
    Hall_Of_Fame = 17,
    Game_Practice = 18,
}
