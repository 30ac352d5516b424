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
";
}
