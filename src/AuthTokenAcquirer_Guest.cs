/// <summary>
/// Guest sign-in that always counts as authenticated. Authentication succeeds at once, and a token
/// fetch finishes immediately with a device-based guest token.
/// </summary>
public class AuthTokenAcquirer_Guest : AuthTokenAcquirer
{
    public AuthTokenAcquirer_Guest() : base(AuthProvider.NONE)
    {
    }

    public override bool IsAuthenticated()
    {
        return true;
    }

    protected override void AuthenticateInternal(AuthTokenAcquirer.AuthenticateCallback callback)
    {
        if (callback != null)
        {
            callback(true, string.Empty);
        }
    }

    protected override void FetchTokenInternal()
    {
        Finish(null, new AuthToken_Guest());
    }
}
