// Stand-in for the Lobby scene file, in part: the game-mode tabs and cards, the ready screen, the waiting room, the waiting match and bonus, practice.
// The lines follow the table's form in Scenes.cs.
public static partial class Scenes
{
    const string LobbyMatch = @"
UI Root/Camera:
  Panel_Tab_GameMode:
    Btn_GameMode_Close: >OnClickGameMode
    Obj_Tab_GameMode_Btn_List:
      Btn_Tab_GameMode_PVP: >OnClickGameMode
      Btn_Tab_GameMode_TUTORIAL: >OnClickGameMode
    Scroll_Select_GameMode:
      Grid_Select_GameMode:
        Obj_Select_GameMode_{1..3}:
  Panel_Ready_Duel:
    Btn_Ready_Duel_Close: >OnClickReadyDuel
    UIPart_Ready_Duel_BoosterInfo:
      Bg_Ready_Duel_BoosterInfo: >OnClickReadyDuel
      -Obj_YN_Ready_Duel_BoosteInfo_ToolTip:
    UIPart_Ready_Duel_ItemBox_List:
      Obj_Ready_Duel_ItemBox_{0..4}/Btn_Ready_Duel_ItemBox: >OnClickReadyItemToggle
    summary: Lobby_Ready_Duel_Summary(summaries=[Entry[0], Entry[1], Entry[2], Entry[3]])
    startbuttons:
      btnStart: >OnClickStart
      btnCreateRoom: >OnClickCreateRoom
      btnStartDifiicultyLeft: >OnClickStart
      btnStartDifiicultyRight: >OnClickStart
  Panel_WaitRoom:
    Btn_WaitRoom_Close: >OnClickWaitRoom
    Obj_WaitRoom_Rank/Btn_WaitRoom_Waiting: >OnClickWaitRoom
    Obj_WaitRoom_Hidden:
      Obj_WatiRoom_Hidden_Owner:
        Obj_WaitRoom_Hidden_Owner_Start/Btn_WaitRoom_Hidden_Owner_Start: >OnClickWaitRoom
        Obj_WaitRoom_Hidden_Owner_Invite/Btn_WaitRoom_Hidden_Owner_Invite: >OnClickWaitRoom
        Obj_WaitRoom_Hidden_Owner_AI/Btn_WaitRoom_Hidden_Owner_AI: >OnClickWaitRoom
      Obj_WaitRoom_Chat: >OnClickChatButton
    Obj_WaitRoom_JoinUser_List:
      Obj_WaitRoom_JoinUser_{1..10}: UIButton(onClick=[OnclickBan with UILabel.text@Label_WaitRoom_JoinUser_Name])
  -Panel_Chat:
    Btn_Chat_Close: >OnClickClose
    Spr_InputBox/Label_Input: UIInput(onSubmit=[SendChatMessage with UIInput.value])
  -Panel_Waiting_Match: FadeControl
    ui/Btn_Waiting_Match_Close: >OnClickWaitingMatch
  -Panel_Waiting_Bonus:
    -objButton: >OnClickBonusButton
    -objReward:
  Panel_Practice_List:
    Btn_Practice_List_Close: >OnClickPractice
    UIPart_Scroll_Practice_List/Scroll_Practice_List/Grid_Practice_List:
      Obj_Practice_1/Content_Practice_0/Btn_Click_Practice: >OnClickPractice
      Obj_Practice_2/Content_Practice_1/Btn_Click_Practice: >OnClickPractice
      Obj_Practice_3/Content_Practice_2/Btn_Click_Practice: >OnClickPractice
  Panel_Practice_Detail:
    Btn_Practice_Detail_Close: >OnClickPracticeDetail
    Btn_Practice_Detail_Start: >OnClickPracticeDetail
";
}
