/// <summary>
/// Provides a set of static methods for writing less code when operating on
/// <see cref="IngameClientStates"/> values.
/// </summary>
public static class IngameClientStatesExtensions
{
    /// <summary>
    /// Determines whether the specified instance is <see cref="IngameClientStates.Connecting"/>.
    /// </summary>
    public static bool IsConnecting(this IngameClientStates state)
    {
        // This is a plain equality test, so every other value returns false, including an integer
        // cast to the enum that has no named member.
        return state == IngameClientStates.Connecting;
    }

    /// <summary>
    /// Determines whether the specified instance is <see cref="IngameClientStates.Closed"/>.
    /// </summary>
    public static bool IsClosed(this IngameClientStates state)
    {
        // Like IsConnecting, this matches exactly one member and nothing else.
        return state == IngameClientStates.Closed;
    }
}
