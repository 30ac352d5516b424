/// <summary>
/// Name and address of each server target. Only LOCAL has an address of its own (the server
/// stand-in on this machine); the other targets' addresses are not part of this tree, so they lead
/// to the same place.
/// </summary>
public static class ServerTypeExtension
{
    public static string GetServerText(this ServerType type)
    {
        return type.ToString();
    }

    public static string GetServerURL(this ServerType type)
    {
        return ApiConstants.LocalServerUrl;
    }
}
