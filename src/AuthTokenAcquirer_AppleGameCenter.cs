/*
 * Stands in for Apple Game Center sign-in on this build. IsAuthenticated always reports false.
 * Authentication answers failure with "Not supported platform". A token fetch finishes with that
 * same error and a null token. The nested token type wraps a Game Center verification signature
 * and exposes its fields to the caller as an attribute map.
 */
using System.Collections.Generic;

public class AuthTokenAcquirer_AppleGameCenter : AuthTokenAcquirer
{
    public AuthTokenAcquirer_AppleGameCenter() : base(AuthProvider.APPLE)
    {
    }

    public override bool IsAuthenticated()
    {
        ArchLogger.Error("Not supported platform");
        return false;
    }

    protected override void AuthenticateInternal(AuthTokenAcquirer.AuthenticateCallback callback)
    {
        // A null callback is ignored rather than invoked, so the caller gets no result at all.
        if (callback == null)
        {
            return;
        }

        callback(false, "Not supported platform");
    }

    protected override void FetchTokenInternal()
    {
        Finish("Not supported platform", (AuthToken)null);
    }

    public class AuthToken_AppleGameCenter : AuthToken
    {
        public readonly ArchIosGameCenter.VerificationSignature vs;

        public AuthToken_AppleGameCenter(ArchIosGameCenter.VerificationSignature vs)
        {
            this.vs = vs;
        }

        public string GetPlayerId()
        {
            return vs.playerId;
        }

        /// <summary>
        /// Builds a new map on each call. The signature's player id goes under both
        /// authorizationCode and playerId, next to the public key URL, signature, salt and
        /// timestamp.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, object> GetAttributesMap()
        {
            System.Collections.Generic.Dictionary<string, object> dictionary = new System.Collections.Generic.Dictionary<string, object>();
            dictionary.Add("authorizationCode", (object)vs.playerId);
            dictionary.Add("publicKeyUrl", (object)vs.publicKeyUrl);
            dictionary.Add("signature", (object)vs.signature);
            dictionary.Add("salt", (object)vs.salt);
            dictionary.Add("timestamp", (object)vs.timestamp);
            dictionary.Add("playerId", (object)vs.playerId);
            return dictionary;
        }
    }
}
