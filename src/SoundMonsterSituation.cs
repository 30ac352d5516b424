/// <summary>
/// Monster sound triggers; MEET is 0 here but 3 in SoundCharSituation, so values do not carry over
/// between them.
/// </summary>
public enum SoundMonsterSituation
{
    NONE = 10,
    MEET = 0, //접근
    DAMAGED = 1,	//피격
    ATTACK = 2,   //공격
    DIE = 3,    //사망
}
