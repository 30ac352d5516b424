/// <summary>
/// Operating system codes with fixed values; anything other than Android or iOS falls under 99.
/// </summary>
public enum OsType
{
    NONE = 0,
    ANDROID = 1,
    IOS = 2,
    ETC = 99
}
