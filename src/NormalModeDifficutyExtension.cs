/// <summary>
/// Extension methods that turn a normal-mode difficulty into display text. Every switch covers
/// Joiner, Beginner, intermediate and Master and returns an empty string for any other value, so a
/// new enum member shows blank text until it is added to each switch. The tiers carry star caps of
/// 2, 3 and 4 for Joiner, Beginner and intermediate, while Master has none, and GetLimitedStar, the
/// description texts and IsSublatedToEnter each restate that cap, so changing a tier means editing
/// all of them together. All texts except GetLimitedStar are passed through LocalizationDB, and
/// several literals hold a backslash followed by n as two characters rather than a real line break.
/// </summary>
public static class NormalModeDifficutyExtension
{
    public static string GetName(this NormalModeDifficulty difficulty)
    {
        switch (difficulty)
        {
            case NormalModeDifficulty.Joiner:
                return LocalizationDB.Dynamic("입문");
            case NormalModeDifficulty.Beginner:
                return LocalizationDB.Dynamic("초보");
            case NormalModeDifficulty.intermediate:
                return LocalizationDB.Dynamic("견습");
            case NormalModeDifficulty.Master:
                return LocalizationDB.Dynamic("숙련");
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Returned as written, without going through LocalizationDB.
    /// </summary>
    public static string GetLimitedStar(this NormalModeDifficulty difficulty)
    {
        switch (difficulty)
        {
            case NormalModeDifficulty.Joiner:
                return "★★ LIMITED";
            case NormalModeDifficulty.Beginner:
                return "★★★ LIMITED";
            case NormalModeDifficulty.intermediate:
                return "★★★★ LIMITED";
            case NormalModeDifficulty.Master:
                return "UNLIMITED";
            default:
                return string.Empty;
        }
    }

    public static string GetLimitedDesc(this NormalModeDifficulty difficulty)
    {
        switch (difficulty)
        {
            case NormalModeDifficulty.Joiner:
                return LocalizationDB.Dynamic("모든 캐릭터가 2성 이하로 출전됩니다.");
            case NormalModeDifficulty.Beginner:
                return LocalizationDB.Dynamic("모든 캐릭터가 3성 이하로 출전됩니다.");
            case NormalModeDifficulty.intermediate:
                return LocalizationDB.Dynamic("모든 캐릭터가 4성 이하로 출전됩니다.");
            case NormalModeDifficulty.Master:
                return LocalizationDB.Dynamic("2성부터 5성까지 모든 캐릭터가 출전 가능합니다.");
            default:
                return string.Empty;
        }
    }

    public static string GetModeDesc(this NormalModeDifficulty difficulty)
    {
        switch (difficulty)
        {
            case NormalModeDifficulty.Joiner:
                return LocalizationDB.Dynamic("2성(★★)이하의\\n캐릭터들과 싸웁니다");
            case NormalModeDifficulty.Beginner:
                return LocalizationDB.Dynamic("3성(★★★)이하의\\n캐릭터들과 싸웁니다.");
            case NormalModeDifficulty.intermediate:
                return LocalizationDB.Dynamic("4성(★★★★)이하의\\n캐릭터들과 싸웁니다.");
            case NormalModeDifficulty.Master:
                return LocalizationDB.Dynamic("모든 등급의\\n캐릭터들과 싸웁니다.");
            default:
                return string.Empty;
        }
    }

    public static string GetLeagueDesc(this NormalModeDifficulty difficulty)
    {
        switch (difficulty)
        {
            case NormalModeDifficulty.Joiner:
                return LocalizationDB.Dynamic("쥐, 토끼 리그 참가");
            case NormalModeDifficulty.Beginner:
                return LocalizationDB.Dynamic("토끼, 말, 물소 리그 참가");
            case NormalModeDifficulty.intermediate:
                return LocalizationDB.Dynamic("말, 물소, 코끼리, 여우 리그 참가");
            case NormalModeDifficulty.Master:
                return LocalizationDB.Dynamic("코끼리, 육식 리그 참가");
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Returns a notice only when the entering character's grade is above the tier's cap;
    /// otherwise, and always for Master, the result is empty. Example: grade 5 on Beginner gives
    /// the message formatted with 3, while grade 3 on Beginner gives an empty string.
    /// </summary>
    public static string IsSublatedToEnter(this NormalModeDifficulty difficulty, int enterCharGrade)
    {
        // Both placeholders are {0}, so the single argument fills them both.
        var subMsg = "{0}성을 넘는 캐릭터는\\n모두 {0}성으로 바뀌어 출전해요!";
        var msg = string.Empty;

        switch (difficulty)
        {
            case NormalModeDifficulty.Joiner:
                if (enterCharGrade > 2)
                {
                    msg = LocalizationDB.StringFormat(subMsg, 2);
                }
                break;
            case NormalModeDifficulty.Beginner:
                if (enterCharGrade > 3)
                {
                    msg = LocalizationDB.StringFormat(subMsg, 3);
                }
                break;
            case NormalModeDifficulty.intermediate:
                if (enterCharGrade > 4)
                {
                    msg = LocalizationDB.StringFormat(subMsg, 4);
                }
                break;
        }

        return msg;
    }
}
