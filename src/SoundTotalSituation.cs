/// <summary>
/// Same names and numbers as SoundCharSituation, so an int cast between them keeps the member.
/// </summary>
public enum SoundTotalSituation
{
    NONE = 10,	//보이스 없음
    ABILLITY = 0,	//능력
    SELECT = 1, //대사
    START = 2, //게임입장
    MEET = 3,	//조우
    ATTACK = 4,	//공격
    HIT = 5, //피격
    DIE = 6, //자살
    WIN = 7, //승리
    LOSE = 8, //패배
}
