/*
 * What each play mode allows. NORMAL and RANK are queue matches, HIDDEN a private room that needs a
 * room code and has an owner, AI a room played alone against AI whose code stays hidden, SCENARIO
 * the story; NONE has no name.
 */
using BlackSurvival.Model;

public static class PlayModeExtension
{
    public static string GetName(this PlayMode mode)
    {
        switch (mode)
        {
            case PlayMode.NORMAL: return LocalizationDB.Dynamic("일반 대전");
            case PlayMode.SCENARIO: return LocalizationDB.Dynamic("시나리오");
            case PlayMode.HIDDEN: return LocalizationDB.Dynamic("비공개 대전");
            case PlayMode.RANK: return LocalizationDB.Dynamic("랭크 대전");
            case PlayMode.AI: return LocalizationDB.Dynamic("싱글 대전");
            default: return string.Empty;
        }
    }

    public static bool IsQueueMatch(this PlayMode mode)
    {
        return mode == PlayMode.NORMAL || mode == PlayMode.RANK;
    }

    /// <summary>
    /// Waiting in the queue earns the waiting bonus.
    /// </summary>
    public static bool IsExsitWaitingBonus(this PlayMode mode)
    {
        return mode.IsQueueMatch();
    }

    /// <summary>
    /// Room modes: the player creates a room or enters one by its code.
    /// </summary>
    public static bool IsNecessaryRoomKey(this PlayMode mode)
    {
        return mode == PlayMode.HIDDEN || mode == PlayMode.AI;
    }

    public static bool IsHideRoomKey(this PlayMode mode)
    {
        return mode == PlayMode.AI;
    }

    /// <summary>
    /// Only the owner of a private room may start it or ban a player from it.
    /// </summary>
    public static bool IsNecessaryCheckingOwner(this PlayMode mode)
    {
        return mode == PlayMode.HIDDEN;
    }

    public static bool IsAvailableBan(this PlayMode mode)
    {
        return mode == PlayMode.HIDDEN;
    }

    /// <summary>
    /// Rank matches open at set hours, so the server is asked first whether entry is open.
    /// </summary>
    public static bool IsNecessaryEnterableStatus(this PlayMode mode)
    {
        return mode == PlayMode.RANK;
    }

    /// <summary>
    /// The ready panel's summary describes the difficulties of normal matches.
    /// </summary>
    public static bool IsNecessarySummary(this PlayMode mode)
    {
        return mode == PlayMode.NORMAL;
    }

    /// <summary>
    /// Rank matches are for players past the herbivore leagues.
    /// </summary>
    public static bool IsEnterableLeague(this PlayMode mode, League league)
    {
        return mode != PlayMode.RANK || !league.IsHerbivoreLeague();
    }

    public static float GetAttackTimeScale(this PlayMode mode)
    {
        return 1f;
    }

    /// <summary>
    /// The chat key ChattingManager turns into the warning: by night the field being hacked is
    /// named ("HackMsg2"), by day only that someone is hacking ("HackMsg1").
    /// </summary>
    public static string GetHackingWarningMessage(this PlayMode mode, bool isNight)
    {
        return isNight ? "HackMsg2" : "HackMsg1";
    }

    public static float GetHackingCastingTime(this PlayMode mode)
    {
        return 10f;
    }

    /// <summary>
    /// Seconds into the hacking when the others are warned, sooner by night.
    /// </summary>
    public static float GetHackingWarningTime(this PlayMode mode, bool isNight)
    {
        return isNight ? 3f : 5f;
    }
}
