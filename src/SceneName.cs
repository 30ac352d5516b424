/// <summary>
/// Scene identifiers; NONE is 0 and the rest follow declaration order, so Story is 5.
/// </summary>
public enum SceneName
{
    NONE,
    Title,
    Ingame,
    Lobby,
    Observer,
    Story,
}
