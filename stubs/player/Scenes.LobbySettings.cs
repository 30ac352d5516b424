// Stand-in for the Lobby scene file, in part: the settings panels, titles, league, records and the dictionary.
// The lines follow the table's form in Scenes.cs.
public static partial class Scenes
{
    const string LobbySettings = @"
UI Root/Camera:
  Panel_Main:
    socialMain: Lobby_Setting_Device_Social(connectionPlace=MAIN) >OnClickSocial
  Panel_Setting:
    Panel_Setting_Main: Lobby_Setting_Main(social=Obj_Setting_Main_Options_Right/Obj_Setting_Device/Obj_YN_Detail_Device/Btn_Detail_Google; userInit=Obj_Setting_Main_Options_Right/Obj_Setting_Device/Obj_YN_Detail_Device/Btn_Detail_UserInfo; btnJapanese=[Obj_Setting_Main_Options_Right/Obj_Setting_Language/Obj_YN_Detail_Language/Btn_Detail_Japanese]; btnPropertyFAQ=Obj_Setting_Main_Options_Bottom/Obj_Setting_Info_Problem/Obj_YN_Detail_Problem/Btn_Detail_BackCollider; btnForum=Obj_Setting_Main_Options_Bottom/Obj_Setting_Info_Forum/Obj_YN_Detail_Forum/Btn_Detail_NaverCafe; btnInven=Obj_Setting_Main_Options_Bottom/Obj_Setting_Info_Forum/Obj_YN_Detail_Forum/Btn_Detail_Inven; lbForum=Obj_Setting_Main_Options_Bottom/Obj_Setting_Info_Forum/Obj_YN_Detail_Forum/Btn_Detail_NaverCafe/Label_Detail_NaverCafe)
      Btn_Setting_Close: >OnClickSettingMain
      Obj_Setting_Main_Options_Left:
        Obj_Setting_BGM/Btn_YN_Setting_Status_BgmOn: >OnClickSettingMain
        Obj_Setting_BGM/Btn_YN_Setting_Status_BgmOff: >OnClickSettingMain
        Obj_Setting_FX/Btn_YN_Setting_Status_FXOn: >OnClickSettingMain
        Obj_Setting_FX/Btn_YN_Setting_Status_FXOff: >OnClickSettingMain
        Obj_Setting_Search/Btn_YN_Setting_Status_SearchOn: >OnClickSettingMain
        Obj_Setting_Search/Btn_YN_Setting_Status_SearchOff: >OnClickSettingMain
      Obj_Setting_Main_Options_Right:
        Obj_Setting_QualityMode/Btn_YN_QualityMode_Status_High: >OnClickSettingMain
        Obj_Setting_QualityMode/Btn_YN_QualityMode_Status_Low: >OnClickSettingMain
        Obj_Setting_Language:
          Btn_YN_Language: >OnClickSettingMain
          -Obj_YN_Detail_Language: FadeControl >OnClickDetailBackCollider
            Btn_Detail_English: >OnClickSettingMain
            Btn_Detail_Japanese: >OnClickSettingMain
            Btn_Detail_Korean: >OnClickSettingMain
        Obj_Setting_Device:
          Btn_YN_Device: >OnClickSettingMain
          -Obj_YN_Detail_Device: FadeControl >OnClickDetailBackCollider
            Btn_Detail_Google: Lobby_Setting_Device_Social(connectionPlace=SETTING) >OnClickSocial
            Btn_Detail_CopyID: UIButton(onClick=[Open@UI Root/Camera/Panel_Setting/Panel_Setting_Device_Copy_ID])
            Btn_Detail_LoadID: UIButton(onClick=[Open@UI Root/Camera/Panel_Setting/Panel_Setting_Device_Load_ID])
            Btn_Detail_UserInfo: >OnClickSettingMain
      Obj_Setting_Main_Options_Bottom:
        Obj_Setting_Info_GameInfo:
          Btn_Info_GameInfo: >OnClickSettingMain
          -Obj_YN_Detail_GameInfo: FadeControl >OnClickDetailBackCollider
            Btn_Detail_Credits: >OnClickSettingMain
            Btn_Detail_Grade: >OnClickSettingMain
            Btn_Detail_AccessTerms: >OnClickSettingMain
        Obj_Setting_Info_Forum:
          Btn_Info_Forum: >OnClickSettingMain
          -Obj_YN_Detail_Forum: FadeControl >OnClickDetailBackCollider
            Btn_Detail_NaverCafe: >OnClickSettingMain
            Btn_Detail_Inven: >OnClickSettingMain
        Obj_Setting_Info_Problem:
          Btn_Info_Problem: >OnClickSettingMain
          -Obj_YN_Detail_Problem: FadeControl
            Btn_Detail_BackCollider: >OnClickSettingMain
            Btn_Detail_FAQ: >OnClickSettingMain
            Btn_Detail_Game: >OnClickSettingMain
            Btn_Detail_Report: >OnClickSettingMain
    Panel_Setting_Info_Credits:
      Btn_Credits_Close: >OnClickSettingCredits
      Btn_Credits_Left: >OnClickSettingCredits
      Btn_Credits_Right: >OnClickSettingCredits
    Panel_Setting_Info_AccessTerms:
      Btn_AccessTerms_Close: >OnClickSettingAccessTerms
    Panel_Setting_Device_Initialization:
      Btn_Init_Close: >OnClickSettingDeviceInit
    Panel_Setting_Device_Copy_ID:
      btn_close: >OnClickClose
    Panel_Setting_Device_Load_ID:
      input_key: UIInput(onSubmit=[OnClickSubmit])
      btn_confirm: >OnClickSubmit
      btn_close: >OnClickClose
  Panel_Tab_Title:
    Obj_Tab_Title_Btn_List:
      Btn_Tab_Title_HAVE: >OnClickTitle
      Btn_Tab_Title_NONEHAVE: >OnClickTitle
    Btn_Title_Close: >OnClickTitle
    Btn_Title_GooglePlay: >OnClickTitle
  Panel_PopUp_Title_Detail: FadeControl
    Btn_Title_Detail_Close: >OnClickTitleDetailPopUp
  Panel_Tab_League:
    Obj_Tab_League_Btn_List:
      Btn_Tab_League_MYINFO: >OnClickLeague
      Btn_Tab_League_TOP100: >OnClickLeague
      Btn_Tab_League_FAMESEASON1: >OnClickLeague
      Btn_Tab_League_FAMESEASON2: >OnClickLeague
      Btn_Tab_League_FAMESEASON25: >OnClickLeague
      Btn_Tab_League_FAMEBETA: >OnClickLeague
    Btn_League_Close: >OnClickLeague
    Panel_Tab_League_MyInfo:
      Btn_MyInfo_Close: >OnClickCharacterMyInfo
      Btn_MyInfo_Help: >OnClickShowLeagueTooltip
      -Obj_YN_Tab_League_MyInfo_Help:
        Btn_Help_BackCollider: >OnClickLeagueHelpBackCollider
      Obj_Admin:
        Btn_Admin_MOUSE: >OnClickAdmin
        Btn_Admin_RABBIT: >OnClickAdmin
        Btn_Admin_HORSE: >OnClickAdmin
        Btn_Admin_BUFFALO: >OnClickAdmin
        Btn_Admin_ELEPHANT: >OnClickAdmin
        Btn_Admin_FOX: >OnClickAdmin
        Btn_Admin_WOLF: >OnClickAdmin
        Btn_Admin_LION: >OnClickAdmin
        Btn_Admin_BEAR: >OnClickAdmin
        Btn_Admin_DRAGON: >OnClickAdmin
    Panel_Tab_League_Top100:
      Btn_Top100_Close: >OnClickLeagueTop100
    Panel_Tab_League_Fame:
      Btn_Fame_Close: >OnClickLeagueFame
  Panel_Tab_Record:
    Obj_Tab_Record_Btn_List:
      Btn_Tab_Record_RECENT: >OnClickRecord
      Btn_Tab_Record_SCORE: >OnClickRecord
    Btn_Record_Close: >OnClickRecord
    Panel_Tab_Record_Recent:
      Btn_Recent_Close: >OnClickTabRecordRcent
    Panel_Tab_Record_Score: Lobby_Tab_Record_Score(uIPart_Detail=UIPart_Record_Score_Total; uIPart_Selected=UIPart_Record_Score_Selected; uIPart_Characters=recordCharacters; uIPart_Selected_Char=UIPart_Record_Score_Selected/Obj_YN_Record_Score_Selected_Character; uIPart_Selected_Rank=UIPart_Record_Score_Selected/Obj_YN_Record_Score_Selected_TopRankPoint)
      Btn_Score_Close: >OnClickTabRecordScore
      recordCharacters/Scroll_Record_Score_Character/Grid_Rcord_Score_Character:
        Obj_Record_Character_{1..6}: >OnClickCharacterRecord
  Panel_Tab_Dictionary:
    Obj_Tab_Dictionary_Btn_List:
      Btn_Tab_Dic_ITEM: >OnClickDictionary
      Btn_Tab_Dic_FIELD: >OnClickDictionary
      Btn_Tab_Dic_MONSTER: >OnClickDictionary
    Btn_Dic_Close: >OnClickDictionary
    Panel_Tab_Item:
      BigType_{01..04}: >SetupItemDetailType
      Check_Weapon:
        Check_Weapon_1/Toggle: UIToggle(group=11; startsActive=true; onChange=[SetCheckBox with Transform.gameObject@UI Root/Camera/Panel_Tab_Dictionary/Panel_Tab_Item/Check_Weapon/Check_Weapon_1 and UIToggle.value])
        Check_Weapon_{2..8}/Toggle: UIToggle(group=11; onChange=[SetCheckBox with Transform.gameObject@UI Root/Camera/Panel_Tab_Dictionary/Panel_Tab_Item/Check_Weapon/Check_Weapon_{2..8} and UIToggle.value])
        Check_Weapon_12/Toggle: UIToggle(group=11; onChange=[SetCheckBox with Transform.gameObject@UI Root/Camera/Panel_Tab_Dictionary/Panel_Tab_Item/Check_Weapon/Check_Weapon_12 and UIToggle.value])
      Check_Armor:
        Check_Armor_1/Toggle: UIToggle(group=12; startsActive=true; onChange=[SetCheckBox with Transform.gameObject@UI Root/Camera/Panel_Tab_Dictionary/Panel_Tab_Item/Check_Armor/Check_Armor_1 and UIToggle.value])
        Check_Armor_{2..5}/Toggle: UIToggle(group=12; onChange=[SetCheckBox with Transform.gameObject@UI Root/Camera/Panel_Tab_Dictionary/Panel_Tab_Item/Check_Armor/Check_Armor_{2..5} and UIToggle.value])
      Check_Food:
        Check_Food_6/Toggle: UIToggle(group=13; startsActive=true; onChange=[SetCheckBox with Transform.gameObject@UI Root/Camera/Panel_Tab_Dictionary/Panel_Tab_Item/Check_Food/Check_Food_6 and UIToggle.value])
        Check_Food_7/Toggle: UIToggle(group=13; onChange=[SetCheckBox with Transform.gameObject@UI Root/Camera/Panel_Tab_Dictionary/Panel_Tab_Item/Check_Food/Check_Food_7 and UIToggle.value])
      Check_Miscellany:
        Check_Miscellany_9/Toggle: UIToggle(group=14; startsActive=true; onChange=[SetCheckBox with Transform.gameObject@UI Root/Camera/Panel_Tab_Dictionary/Panel_Tab_Item/Check_Miscellany/Check_Miscellany_9 and UIToggle.value])
        Check_Miscellany_10/Toggle: UIToggle(group=14; onChange=[SetCheckBox with Transform.gameObject@UI Root/Camera/Panel_Tab_Dictionary/Panel_Tab_Item/Check_Miscellany/Check_Miscellany_10 and UIToggle.value])
        Check_Miscellany_11/Toggle: UIToggle(group=14; onChange=[SetCheckBox with Transform.gameObject@UI Root/Camera/Panel_Tab_Dictionary/Panel_Tab_Item/Check_Miscellany/Check_Miscellany_11 and UIToggle.value])
        Check_Miscellany_13/Toggle: UIToggle(group=14; onChange=[SetCheckBox with Transform.gameObject@UI Root/Camera/Panel_Tab_Dictionary/Panel_Tab_Item/Check_Miscellany/Check_Miscellany_13 and UIToggle.value])
        Check_Miscellany_14/Toggle: UIToggle(group=14; onChange=[SetCheckBox with Transform.gameObject@UI Root/Camera/Panel_Tab_Dictionary/Panel_Tab_Item/Check_Miscellany/Check_Miscellany_14 and UIToggle.value])
      SearchList/Grid:
        SearchItem_{01..08}: >OnClickSearchItem
    Panel_Tab_Field:
      Panel_Tab_Field_Map:
        {1..22}: >OnClickMap
      Panel_Tab_Field_Info:
        Btn_Bag: >OnClickBag
        Btn_Close: >OnCloseDropInfo
    Panel_Tab_Monster/Grid_Dic_Monster:
      Pool_Dic_Monster_{01..07}: >OnClickMonster
  Panel_Dictionary_Item_Detail:
    Btn_Item_Detail_Close: >OnClickDictionaryItemDetail
    Return: >OnClickBeforeItem
    CurrentItem/ItemSet: >ChangeActiveItemDesc
    CurrentItem/AbilityIcon: >ChangeActiveAbilityDesc
    MakeTree:
      Top_ItemSet/Spr_BG: >OnClickTreeItem
      Middle_ItemSet_1/Spr_BG: >OnClickTreeItem
      Middle_ItemSet_2/Spr_BG: >OnClickTreeItem
      Bottom_ItemSet_{1..4}/Spr_BG: >OnClickTreeItem
      More/More_{01..04}: >OnClickLowItem
    HighRank/Grid:
      HighRankItem_{1..6}: >OnClickHighRankItem
  Panel_Dictionary_Monster_Detail:
    Btn_Monster_Detail_Close: >OnClickDictionaryMonsterDetail
    Btn_Monster_Left: >OnClickLeftMonster
    Btn_Monster_Right: >OnClickRightMonster
";
}
