/// <summary>
/// Server targets numbered from LOCAL at 0, which is also the default.
/// </summary>
public enum ServerType
{
    LOCAL,  //로컬
    REAL,   //리얼
    STAGE,  //스테이지
    DEV,    //개발
    ALPHA,  //공개 알파
    초롱,
    의종,
    준현,
    호용
}
