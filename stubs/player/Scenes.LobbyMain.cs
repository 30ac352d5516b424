// Stand-in for the Lobby scene file, in part: the main screen, its currency bar, notices, speech, mail, bear-point roulette, the lobby tutorial, the experiment journal.
// The lines follow the table's form in Scenes.cs.
public static partial class Scenes
{
    const string LobbyMain = @"
UI Root/Camera:
  Panel_Main:
    Btn_Main_Shop: >OnClickMain
    Btn_Main_Setting: >OnClickMain
";
}
