/// <summary>
/// Difficulty levels for normal mode with fixed values 0 to 4; None is 0 and the default.
/// </summary>
public enum NormalModeDifficulty
{
    None = 0,
    Joiner = 1,
    Beginner = 2,
    intermediate = 3,
    Master = 4
}
