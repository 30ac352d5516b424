// Stand-in for the Lobby scene file, in part: the game-mode tabs and cards, the ready screen, the waiting room, the waiting match and bonus, practice.
// The lines follow the table's form in Scenes.cs.
public static partial class Scenes
{
    const string LobbyMatch = @"
UI Root/Camera:
";
}
