/// <summary>
/// Waiting room phases; NONE is 0, then WAIT to START count 1 to 4.
/// </summary>
public enum WaitRoomStatus
{
    NONE,
    WAIT,       //대기
    COUNT_DOWN, //카운트 다운
    EXIT_BAN,   //퇴장 불가
    START,      //게임 시작
}
