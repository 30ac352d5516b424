/// <summary>
/// Character voice sets; None to Magnus have the same values, 0 to 18, as CharacterClass, and later
/// entries have no CharacterClass match.
/// </summary>
public enum SoundCharacter
{
   None,
    Jackie,
    Fiora,
    Zahir,
    Hyunwoo,
    William,
    Rosalio,
    Jenny,
    JP,
    Shou,
    Nadine,
    Aya,
    Hyejin,
    Alex,
    Cathy,
    Barbara,
    Isol,
    Leon,
    Magnus,
    Silvia,
    LiDailin,
    Chiara,
    Heart,
    Shoichi,
    Arda,
	Camilo,

    Bernice,
    Sissela,
}
