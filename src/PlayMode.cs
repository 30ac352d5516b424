/// <summary>
/// Game modes with explicit numbers; NONE is 100, so default(PlayMode) is NORMAL rather than NONE.
/// </summary>
public enum PlayMode
{
    NONE = 100,
    NORMAL = 0,
    SCENARIO = 1,
    HIDDEN = 2, 
    RANK = 3,
    AI = 5, //연습전
}
