/// <summary>
/// Voice line triggers with the same numbers as SoundTotalSituation; NONE is 10, so the default is
/// ABILLITY.
/// </summary>
public enum SoundCharSituation
{
    NONE = 10,	//보이스 없음
    ABILLITY = 0,	//능력
    SELECT = 1, //대사
    START = 2, //게임입장
    MEET = 3,	//조우
    ATTACK = 4,	//공격
    HIT = 5, //명중
    DIE = 6, //자살
    WIN = 7, //승리
    LOSE = 8, //패배
}
