/// <summary>
/// Title grades; NONE is 0 and FIVE is 5, so each value equals its grade number.
/// </summary>
public enum TitleGrade
{
    NONE,
    ONE,
    TWO,
    THREE,
    FOUR,
    FIVE,
}
