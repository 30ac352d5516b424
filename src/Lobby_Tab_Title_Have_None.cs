/*==============================================
 * Name       : Lobby_Tab_Title_Have_None
 * Summary    : The title tab's list of the achievement titles the player does not hold yet.
==============================================*/
public class Lobby_Tab_Title_Have_None : Lobby_Tab_Title_Have
{
    static Lobby_Tab_Title_Have_None instance;

    public static new Lobby_Tab_Title_Have_None Instance
    {
        get { return instance; }
        set { instance = value; }
    }

    protected override bool IsHaveList
    {
        get { return false; }
    }
}
