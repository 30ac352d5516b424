// Stand-in for the Lobby scene file, in part: the settings panels, titles, league, records and the dictionary.
// The lines follow the table's form in Scenes.cs.
public static partial class Scenes
{
    const string LobbySettings = @"
UI Root/Camera:
";
}
