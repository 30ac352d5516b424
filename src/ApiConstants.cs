/*
 * Where the client finds its servers. The API root starts at the LOCAL server, whose address is a
 * setting: LocalServerUrl, taken from the LOCAL_SERVER_URL environment variable when that is set,
 * else http://localhost:8080. SetServerUrl moves the root (the server picker, or the fallback
 * address that /init answers with). Promotion and record images come from the CDN folder under
 * the root.
 */
using System;

public static class ApiConstants
{
    public static string LocalServerUrl = Environment.GetEnvironmentVariable("LOCAL_SERVER_URL") ?? "http://localhost:8080";

    public const string AppClientVersion = "1.0.0";

    /// <summary>
    /// Account that the e-mail sign-in connects.
    /// </summary>
    public static string connectEmail = "tester@example.com";

    static string serverUrl;

    /// <summary>
    /// Follows LocalServerUrl until SetServerUrl picks another address.
    /// </summary>
    public static string RootHttpsUrl { get { return serverUrl ?? LocalServerUrl; } }

    public static string url_CDN { get { return RootHttpsUrl + "/cdn"; } }

    public static void SetServerUrl(string url)
    {
        serverUrl = url.TrimEnd('/');
    }

    /// <summary>
    /// Url("/mails/{0}/read", 12) gives the root followed by /mails/12/read.
    /// </summary>
    public static string Url(string format, params object[] args)
    {
        return RootHttpsUrl + string.Format(format, args);
    }

    /// <summary>
    /// Number of the first server type whose address is the root, or X for an address from /init.
    /// </summary>
    public static string GetServerCode()
    {
        foreach (ServerType type in Enum.GetValues(typeof(ServerType)))
        {
            if (type.GetServerURL().TrimEnd('/') == RootHttpsUrl)
                return ((int)type).ToString();
        }
        return "X";
    }
}
