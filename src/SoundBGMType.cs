/// <summary>
/// Music track codes; declaration order differs from numeric order, with A1 to S1 each taking one
/// of 1 to 23, plus Lobby at 100 and Rank at 110.
/// </summary>
public enum SoundBGMType
{
    NONE = 0,

    A1 = 1,
    F4 = 21,
    F8 = 22,
    A4 = 3,
    B2 = 4,
    B3 = 5,
    C1 = 9,
    C7 = 13,
    B8 = 8,

    C2 = 10,
    D1 = 14,
    E2 = 17,
    D5 = 16,
    A3 = 2,
    B6 = 7,
    C6 = 12,
    B5 = 6,
    D3 = 15,
    E3 = 18,
    E5 = 19,
    E7 = 20,
    C4 = 11,
    S1 = 23,
    Lobby = 100, //로비
    Rank = 110,
}
