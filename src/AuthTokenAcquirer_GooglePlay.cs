/*
 * Obtains a Google Play Games ID token for sign-in. FetchTokenInternal first authenticates,
 * reusing an existing session. Next it checks the accounts permission and asks for it if missing.
 * Then it requests the ID token and finishes with a token holding the user's email and that token.
 * Any failed step finishes with an error message and a null token. The constructor activates the
 * Play Games platform, and the supplied helper runs the sign-out coroutine.
 */
using System.Collections;
using UnityEngine;
using GooglePlayGames;

public class AuthTokenAcquirer_GooglePlay : AuthTokenAcquirer
{
    /// <summary>
    /// Runs the sign-out coroutine through its _Coroutine method.
    /// </summary>
    private GameInitializeHelper helper;
    public AuthTokenAcquirer_GooglePlay(GameInitializeHelper helper) : base(AuthProvider.GOOGLE)
    {
        global::GooglePlayGames.PlayGamesPlatform.Activate();
        this.helper = helper;
    }

    public override bool IsAuthenticated()
    {
        return global::GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated();
    }

    private void WaitForSignOut(System.Action callback)
    {
        helper._Coroutine(_WaitForSignOut(callback));
    }

    private IEnumerator _WaitForSignOut(System.Action callback)
    {
        global::GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
        // Polls at most 60 times at 0.3 s intervals, giving up after about 18 seconds. The
        // callback runs when sign-out is observed or when the limit is reached.
        for (int i = 0; i < 60; i++)
        {
            yield return new WaitForSeconds(0.3f);
            if (!global::GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated())
            {
                break;
            }
        }

        if (callback != null)
        {
            callback();
        }
        yield break;
    }

    protected override void AuthenticateInternal(AuthTokenAcquirer.AuthenticateCallback callback)
    {
        ArchLogger.Log("[AuthTokenAcquirer_GooglePlay] AuthenticateInternal");
        if (callback == null)
        {
            return;
        }

        // An existing session reports success straight away, with no new sign-in attempt.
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
        ArchLogger.Log("[AuthTokenAcquirer_GooglePlay] AuthenticateInternal");
        // Authentication must succeed before the permission check and token request run. On
        // failure, its message is passed on to Finish.
        this.AuthenticateInternal((bool success, string error) =>
        {
            if (!success)
            {
                Finish(error, null);
                return;
            }

            CheckPermission();
        });
    }

    private void CheckPermission()
    {
        ArchLogger.Log("[AuthTokenAcquirer_GooglePlay] CheckPermission");
        // When the accounts permission is missing, a localized toast explains why before the
        // request is made. Only a grant continues to FetchTokenId; a denial finishes with
        // "Permission denied".
        if (!SingletonMonoBehaviour<ArchPermissionChecker>.Instance.HasPermission_Accounts())
        {
            SingletonMonoBehaviour<ArchAndroidLibsBridge>.Instance.ShowToast(LocalizationDB.Dynamic("구글 계정 연동을 위해 주소록 접근 권한이 필요합니다."), ArchAndroidLibsBridge.ToastDuration.SHORT);
            SingletonMonoBehaviour<ArchPermissionChecker>.Instance.AskPermission_Accounts((bool hasPermission) =>
            {
                if (!hasPermission)
                {
                    Finish("Permission denied", null);
                    return;
                }

                FetchTokenId();
            });
            return;
        }

        FetchTokenId();
    }

    private void FetchTokenId()
    {
        ArchLogger.Log("[AuthTokenAcquirer_GooglePlay] FetchTokenId");
        global::GooglePlayGames.PlayGamesPlatform.Instance.GetIdToken((string idToken) =>
        {
            // A null or empty ID token counts as a failure.
            if (string.IsNullOrEmpty(idToken))
            {
                Finish("token is null", null);
                return;
            }

            // The email is read here, after authentication. GetPlayerId later returns this email,
            // while the attribute map sends only the ID token.
            Finish(null, new AuthToken_GooglePlay(global::GooglePlayGames.PlayGamesPlatform.Instance.GetUserEmail(), idToken));
        });
    }

    public class AuthToken_GooglePlay : AuthToken
    {
        public readonly string email;
        public readonly string idToken;

        public AuthToken_GooglePlay(string email, string idToken)
        {
            this.email = email;
            this.idToken = idToken;
        }

        public string GetPlayerId()
        {
            return email;
        }

        public System.Collections.Generic.Dictionary<string, object> GetAttributesMap()
        {
            System.Collections.Generic.Dictionary<string, object> dictionary = new System.Collections.Generic.Dictionary<string, object>();
            dictionary.Add("authorizationCode", idToken);
            return dictionary;
        }
    }
}
