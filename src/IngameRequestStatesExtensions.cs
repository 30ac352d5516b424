/// <summary>
/// Provides a set of static methods for writing less code when operating on
/// <see cref="IngameRequestStates"/> values.
/// </summary>
public static class IngameRequestStatesExtensions
{
    /// <summary>
    /// Determines whether the specified instance is considered final.
    /// The <see cref="IngameRequestStates.Done"/>,
    /// <see cref="IngameRequestStates.Closed"/>,
    /// and <see cref="IngameRequestStates.Failure"/> states are final.
    /// </summary>
    public static bool IsFinal(this IngameRequestStates state)
    {
        // This relies on the enum's numeric order. Every member whose value is at or above Done
        // counts as final, so a member added after Done becomes final and one placed before it
        // does not.
        return (int)state >= (int)IngameRequestStates.Done;
    }

    /// <summary>
    /// Determines whether the specified instance is <see cref="IngameRequestStates.Done"/>.
    /// </summary>
    public static bool IsDone(this IngameRequestStates state)
    {
        // This matches Done only, while Closed and Failure, though final, return false here.
        return state == IngameRequestStates.Done;
    }
}
