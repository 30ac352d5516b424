/*
 * Base of the sign-in token acquirers. Create picks the acquirer for a provider: guest (a token
 * from the device id) for NONE and any provider without one of its own, Google Play, Game Center
 * or the e-mail account. Authenticate signs in with the provider; FetchToken signs in if needed
 * and hands back the provider and the token, or an error, once the subclass calls Finish.
 */
public abstract class AuthTokenAcquirer
{
    public delegate void AuthenticateCallback(bool success, string error);
    public delegate void FetchTokenCallback(string error, AuthProvider authProvider, AuthToken token);

    readonly AuthProvider authProvider;
    FetchTokenCallback fetchTokenCallback;

    protected AuthTokenAcquirer(AuthProvider authProvider)
    {
        this.authProvider = authProvider;
    }

    /// <summary>
    /// helper runs the coroutines of the acquirers that need one (Google Play).
    /// </summary>
    public static AuthTokenAcquirer Create(AuthProvider authProvider, GameInitializeHelper helper = null)
    {
        switch (authProvider)
        {
            case AuthProvider.GOOGLE:
                return new AuthTokenAcquirer_GooglePlay(helper);
            case AuthProvider.APPLE:
                return new AuthTokenAcquirer_AppleGameCenter();
            case AuthProvider.EMAIL:
                return new AuthTokenAcquirer_Email();
            default:
                return new AuthTokenAcquirer_Guest();
        }
    }

    public abstract bool IsAuthenticated();

    public void Authenticate(AuthenticateCallback callback)
    {
        AuthenticateInternal(callback);
    }

    public void FetchToken(FetchTokenCallback callback)
    {
        fetchTokenCallback = callback;
        FetchTokenInternal();
    }

    protected abstract void AuthenticateInternal(AuthenticateCallback callback);

    protected abstract void FetchTokenInternal();

    /// <summary>
    /// Ends a FetchToken: error is null on success. The callback runs once.
    /// </summary>
    protected void Finish(string error, AuthToken token)
    {
        var callback = fetchTokenCallback;
        fetchTokenCallback = null;
        if (callback != null)
            callback(error, authProvider, token);
    }
}
