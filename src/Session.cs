/// <summary>
/// The session that the X-Bs-Session header carries as base64 JSON: the user's shard, the key the
/// login answered with, and the client version. The login reply's session has the same shape.
/// </summary>
public class Session
{
    public int shardNum;
    public string sessionKey;
    public string appVersion;

    public static Session Create(int shardNum, string sessionKey)
    {
        return new Session { shardNum = shardNum, sessionKey = sessionKey, appVersion = ApiConstants.AppClientVersion };
    }
}
