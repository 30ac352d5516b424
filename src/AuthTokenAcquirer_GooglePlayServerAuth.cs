/*
 * Obtains a Google Play Games server auth code for sign-in. FetchTokenInternal authenticates
 * first, reusing an existing session, and then requests the server auth code. A status other than
 * Success finishes with the status name as the error; otherwise the code is wrapped in a token. No
 * account permission check is made here.
 */
using UnityEngine;
using GooglePlayGames;

public class AuthTokenAcquirer_GooglePlayServerAuth : AuthTokenAcquirer
{
    public AuthTokenAcquirer_GooglePlayServerAuth() : base(AuthProvider.GOOGLE)
    {
        global::GooglePlayGames.PlayGamesPlatform.Activate();
    }

    public override bool IsAuthenticated()
    {
        return global::GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated();
    }
   
    /// <summary>
    /// Signs out and invokes the callback immediately, without waiting for the sign-out to take
    /// effect.
    /// </summary>
    private void WaitForSignOut(System.Action callback)
    {
        global::GooglePlayGames.PlayGamesPlatform.Instance.SignOut();

        if (callback != null)
        {
            callback.Invoke();
        }
    }

    protected override void AuthenticateInternal(AuthTokenAcquirer.AuthenticateCallback callback)
    {
        ArchLogger.Log("[AuthTokenAcquirer_GooglePlayServerAuth] AuthenticateInternal");
        if (callback == null)
        {
            return;
        }

        // An already authenticated session reports success without a new sign-in attempt.
        if (this.IsAuthenticated())
        {
            callback(true, string.Empty);
            return;
        }

        global::GooglePlayGames.PlayGamesPlatform.Instance.Authenticate((bool success) =>
        {
            if (success)
            {
                callback(true, string.Empty);
            }
            else
            {
                callback(false, "failed to authenticate");
            }
        });
    }

    protected override void FetchTokenInternal()
    {
        ArchLogger.Log("[AuthTokenAcquirer_GooglePlayServerAuth] AuthenticateInternal");
        // The auth code is requested only after authentication succeeds; a failure is forwarded
        // with its message.
        this.AuthenticateInternal((bool success, string error) =>
        {
            if (!success)
            {
                Finish(error, null);
                return;
            }

            FetchTokenId();
        });
    }

    private void FetchTokenId()
    {
        global::GooglePlayGames.PlayGamesPlatform.Instance.GetServerAuthCode((GooglePlayGames.BasicApi.CommonStatusCodes statusCodes, string serverAuthCode) =>
        {
            if (statusCodes != GooglePlayGames.BasicApi.CommonStatusCodes.Success)
            {
                // The status value's name becomes the error text, and no token is produced.
                Finish(statusCodes.ToString(), null);
                return;
            }

            ArchLogger.Debug("[AuthTokenAcquirer_GooglePlayServerAuth] server auth code received");
            Finish(null, new AuthToken_GooglePlayServerAuth(serverAuthCode));
        });
    }

    public class AuthToken_GooglePlayServerAuth : AuthToken
    {
        public readonly string serverAuthCode;

        public AuthToken_GooglePlayServerAuth(string serverAuthCode)
        {
            this.serverAuthCode = serverAuthCode;
        }

        /// <summary>
        /// The player id is always empty, so only the auth code identifies the user through the
        /// attribute map.
        /// </summary>
        public string GetPlayerId()
        {
            return string.Empty;
        }

        public System.Collections.Generic.Dictionary<string, object> GetAttributesMap()
        {
            System.Collections.Generic.Dictionary<string, object> dictionary = new System.Collections.Generic.Dictionary<string, object>();
            dictionary.Add("authorizationCode", serverAuthCode);
            return dictionary;
        }
    }
}
