/// <summary>
/// Guest token that captures the device's unique identifier once, at construction. It uses that
/// value as both the player id and the authorizationCode attribute.
/// </summary>
public class AuthToken_Guest : AuthToken
{
	public readonly string deviceId;

	public AuthToken_Guest()
	{
		deviceId = UnityEngine.SystemInfo.deviceUniqueIdentifier;
	}

	public string GetPlayerId()
	{
		return deviceId;
	}

	public System.Collections.Generic.Dictionary<string, object> GetAttributesMap()
	{
		System.Collections.Generic.Dictionary<string, object> dictionary = new System.Collections.Generic.Dictionary<string, object>();
		dictionary.Add("authorizationCode", deviceId);
		return dictionary;
	}
}
