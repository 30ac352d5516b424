/// <summary>
/// Monster sound sets; None is 0, Crow is 1, and Meiji is 7.
/// </summary>
public enum SoundMonster
{
    None,
	Crow,
    Bat,
    Hound,
    Gorilla,
    Bear,
    Wickline,
    Meiji,
}
