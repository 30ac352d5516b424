/// <summary>
/// Token with no attributes. Its player id is read from the device's unique identifier on each
/// call, and its attribute map is a new empty dictionary.
/// </summary>
public class AuthToken_Empty : AuthToken
{
    public AuthToken_Empty()
    {
    }

    public string GetPlayerId()
    {
        return UnityEngine.SystemInfo.deviceUniqueIdentifier;
    }

    public System.Collections.Generic.Dictionary<string, object> GetAttributesMap()
    {
        return new System.Collections.Generic.Dictionary<string, object>();
    }
}
