/// <summary>
/// Result states in declaration order; NONE is 0 and NORMAL is 3.
/// </summary>
public enum Result_Status
{
    NONE,
    NO_ACTION,
    SCENARIO,
    NORMAL
}
