/// <summary>
/// Text subgroup codes grouped by hundreds, such as 1xx names and descriptions, 3xx action and log
/// lines, and 9xx lobby screens like shop and mail; each value is set explicitly.
/// </summary>
public enum eTextPath_02
{
    TotalNotice = 101,
    Char_Name = 102,
    Skin_Name = 103,
    Monster_Name = 104,
    Map_Name = 105,
    Item_Name = 106,
    Item_Desc = 107,
    Item_Drop = 108,
    Item_Supply = 109,
    Item_MakeCount = 110,
    Monster_Desc = 111,
    Monster_Place = 112,

    Effect = 201,
    Monster = 202,
    Monster_WatchWord = 203,
    Navigation = 204,
    See = 205,

    /// <summary>
    /// Action_ entries take 301 to 308, and the Logue_ entries continue in the same hundred from
    /// 309.
    /// </summary>
    Action_Combat = 301,
    Action_Command = 302,
    Action_Event = 303,
    Action_Killed = 304,
    Action_Saw = 305,
    Action_See = 306,
    Action_Skill = 307,
    Action_Weapon = 308,

    Logue_Command = 309,
    Logue_Item = 310,
    Logue_Search = 311,
    Logue_Map = 312,

    Interaction = 401,
    Status_Item = 402,
    Status_Skill = 403,
    Status_Window = 404,
    Status_Wounded = 405,

    Dead = 501,
    Intro = 502,
    Map = 503,
    Result = 504,
    Win = 505,

    Command = 601,
    Inventory = 602,
    Item_Exception = 603,
    Item_Type = 604,
    Item_Point = 605,
    Item_Make = 606,
    Rest = 607,
    Stance = 608,

    Scenario = 701,
    StartTerm_Type = 702,
    Goal_Type = 703,
    Start_Term = 704,
    Goal = 705,
    Reward = 706,

    Check = 801,
    Download = 802,
    Notice = 803,

    Setting = 901,
    Setting_Info = 902,
    Shop = 903,
    Shop_Jewel = 904,
    /// <summary>
    /// Mail here is 905 and is separate from eTextPath_01.Mail at 14; both enums also have their
    /// own Character member.
    /// </summary>
    Mail = 905,
    League = 906,
    Chat = 907,
    Common = 908,
    Promotion = 909,
    Setting_CS = 910,
    Setting_Forum = 911,

    Shop_Item_Name = 912,
    Shop_Item_Desc = 913,
    Shop_Item_PopUp_Desc = 914,

    League_Exp_Range = 915,

    Mail_Sender_Letter = 916,
    Mail_Title = 917,

    /// <summary>
    /// 1003 and 1010 are unassigned in the 10xx band.
    /// </summary>
    Bearpoint = 1001,
    Char_Guide = 1002,
    Char_Upgrade = 1004,
    Character = 1005,
    Dual = 1006,
    Record_Recent = 1007,
    Record_Total = 1008,
    Title = 1009,
    Guide_Play = 1011,
    Guide_Against = 1012,
    Bearpoint_Reward_Type = 1013,
    Bearpoint_Reward_Desc = 1014,
    Recovery_PopUp = 1015,

    Scenario_Lobby = 1101,

    First_Item = 1201,
    Second_Item = 1202,
    First_Map = 1203,
    First_Map_Box = 1204,
    Difficulty = 1205,
    Dynamics = 1206,
    Status_AD = 1207,
    Status_DF = 1208,
    Status_HP = 1209,
    Status_ST = 1210,
    Mastery_GUN = 1211,
    Mastery_BLADE = 1212,
    Mastery_THROW = 1213,
    Mastery_PUNCH = 1214,
    Mastery_BOW = 1215,
    Mastery_BLUNT = 1216,
    Mastery_STAB = 1217,
    Mastery_RANDOM = 1218,
    /// <summary>
    /// Map_Mono is 1501 even though it is declared among the 12xx codes; it shares the 15xx band
    /// with HowToGet and GoalCount.
    /// </summary>
    Map_Mono = 1501,
    Story = 1301,    
    Skill_Have = 1302,
    Skill_Name = 1303,
    Skill_Desc = 1304,
    Status_Name = 1305,
    Status_Desc = 1306,

    Name = 1401,
    Desc = 1402,
    Type = 1403,
    Point = 1404,
    Drop = 1405,
    Make = 1406,
    Supply = 1407,
    MakeCount = 1408,
    Guide = 1409,
    Grade = 1410,
    /// <summary>
    /// HowToGet and GoalCount jump to 1502 and 1503 after Grade at 1410, next to Map_Mono at 1501.
    /// </summary>
    HowToGet = 1502,
    GoalCount = 1503,

    /// <summary>
    /// Cutscene and member codes use 1601 to 1603.
    /// </summary>
    CutSceneNumb = 1601,
    Member_Name = 1602,

    Nick_Point = 1603,

    /// <summary>
    /// Veteran is the highest code, at 1700.
    /// </summary>
    Veteran = 1700
}
