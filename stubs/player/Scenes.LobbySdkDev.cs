// For development only (dropped at merge): the few Lobby buttons the SDK and currency checks tap, until the
// Lobby's parts hold them. The lines follow the table's form in Scenes.cs.
public static partial class Scenes
{
    const string LobbySdkDev = @"
UI Root/Camera:
  Panel_Tab_Purchase:
    Obj_Tab_Purchase_Btn_List:
      Btn_Tab_VIP:
      Btn_Tab_CURRENCY:
    Panel_Tab_Purchase_Currency:
      Scroll_Purchase_Currency:
        Obj_Buy_Currency_Gold_2: >OnClickPurchaseCurrency
        Obj_Buy_Currency_Gold_3: >OnClickPurchaseCurrency
        Obj_Purchase_InApp_Currency_Gem_1: >OnClickPurchaseCurrency
  Panel_Tab_Title:
    Obj_Tab_Title_Btn_List:
      Btn_Tab_HAVE: >OnClickTitle
      Btn_Tab_NONEHAVE: >OnClickTitle
  Panel_Setting:
    Panel_Setting_Main:
      Obj_Setting_Main_Options_Bottom:
        Obj_Setting_Info_Problem:
          Obj_YN_Detail_Problem:
            Btn_Detail_FAQ: >OnClickSettingMain
            Btn_Detail_Report: >OnClickSettingMain
      social: Lobby_Setting_Device_Social(connectionPlace=SETTING)
        Btn_Social_Google: >OnClickSocial
";
}
