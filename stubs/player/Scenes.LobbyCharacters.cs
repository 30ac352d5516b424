// Stand-in for the Lobby scene file, in part: the character picker and tabs, the shop and purchase tabs, promotion and recovery.
// The lines follow the table's form in Scenes.cs.
public static partial class Scenes
{
    const string LobbyCharacters = @"
UI Root/Camera:
";
}
