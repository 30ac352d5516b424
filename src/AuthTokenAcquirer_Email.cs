/*
 * Provides email sign-in that always counts as authenticated. Authentication succeeds at once with
 * an empty error. Fetching a token finishes immediately with a token built from
 * ApiConstants.connectEmail. That address serves as both the player id and the only attribute,
 * authorizationCode.
 */
using System.Collections.Generic;

public class AuthTokenAcquirer_Email : AuthTokenAcquirer
{
    public AuthTokenAcquirer_Email() : base(AuthProvider.EMAIL)
    {
    }

    public override bool IsAuthenticated()
    {
        return true;
    }

    protected override void AuthenticateInternal(AuthTokenAcquirer.AuthenticateCallback callback)
    {
        // A null callback is skipped, and there is no failure path in this provider.
        if (callback != null)
        {
            callback(true, string.Empty);
        }
    }

    protected override void FetchTokenInternal()
    {
        Finish(null, new AuthToken_Email(ApiConstants.connectEmail));
    }

    public class AuthToken_Email : AuthToken
    {
        public readonly string email;

        public AuthToken_Email(string email)
        {
            this.email = email;
        }

        public string GetPlayerId()
        {
            return email;
        }

        public System.Collections.Generic.Dictionary<string, object> GetAttributesMap()
        {
            System.Collections.Generic.Dictionary<string, object> dictionary = new System.Collections.Generic.Dictionary<string, object>();
            dictionary.Add("authorizationCode", email);
            return dictionary;
        }
    }
}
