/// <summary>
/// Record categories numbered 0 to 4; PROFILE is 0 and the default.
/// </summary>
public enum RecordType
{
    PROFILE,
    PATTERN,
    WEAKNESS,
    LIKE,
    INTERVIEW
}
