/*
 * Logs the player in during startup, then writes the server's user record into shared lobby state
 * and marks the step finished. A stored encrypted user key goes to the login request; without one,
 * or when the server cannot decrypt it, the code fetches a token from a social or guest provider
 * and sends it to the authenticate request. Both paths end in ProcessLoginResult, which calls Done
 * only when there is no maintenance notice and no blocked account. Network failures never end the
 * step: each one retries after DelayCall.
 */
using System;
using BlackSurvival;
using UnityEngine;

public class GameInitializeEntry_Login : GameInitializeEntryBase
{
    public GameInitializeEntry_Login() {
        this.title = LocalizationDB.Dynamic("사용자 정보를 확인중입니다.");
    }
        
    /// <summary>
    /// The fixed provider is used twice: to decide whether a stored account must re-authenticate
    /// before its result is processed, and to pick the token source for anyone who is not an old
    /// guest.
    /// </summary>
    public static AuthProvider GetAuthProvider() {
        return AuthProvider.GOOGLE;
    }

    public override void Start() {
        // Creating the login info here means ProcessLoginResult can assign userIdentity without a
        // null check.
        if (LobbyResult.userLoginInfo == null) {
            LobbyResult.userLoginInfo = new UserApi.UserLoginInfo();
        }

        TryLogin();
    }

    private void CheckIfOldGuest(Action<bool> cb)
    {
        // A stored user number of 0 counts as "no old account", so the callback gets false without
        // any request.
        int userNum = GlobalData.GetUserNum();
        if (userNum == 0)
        {
            cb(false);
            return;
        }

        RequestDelegate.request(UserApi.checkUserNum(userNum), (RequestDelegateError err, UserApi.LoginResult res) =>
        {
            if (err != null)
            {
                // Only a client error drops the stored number. The callback is not called on any
                // error; control goes back to TryLogin after the delay.
                if (err.type == RequestDelegateError.Type.ClientError)
                    GlobalData.RemoveUserNum();
                progress.SetSubTitle(LocalizationDB.Dynamic("재시도중. 네트워크 연결을 확인해주세요."));
                DelayCall(TryLogin);
                return;
            }
            // The stored number is removed after any successful check, so it is only looked up
            // once. True means the old account has no social provider, which is a guest.
            GlobalData.RemoveUserNum();
            if (res.userIdentity != null && res.userIdentity.authProvider == AuthProvider.NONE)
            {
                cb(true);
            }
            else
            {
                cb(false);
            }
        });
    }

    private void ShowServerMaintainancePopup(string serverMsg) {
        string title = LocalizationDB.Dynamic("점검안내");

        string desc = LocalizationDB.Dynamic("자세한 내용은 네이버 공식카페를 참고해주세요.");
        string subTitle = LocalizationDB.Dynamic("서버 점검이 진행중입니다.");
        // The server message is split on underscores. For "A_B", subTitle becomes A and desc
        // becomes B; "A_B_C" drops C. With no underscore the whole text becomes desc and the
        // default subtitle stays.
        string[] msg = serverMsg.Split('_');
        if (msg.Length >= 2)
        {
            desc = msg[1];
            subTitle = msg[0];
        }
        else if (msg.Length >= 1)
        {
            desc = msg[0];
        }
        
        PopUpControl.inst.Open(new ImagePopup(ButtonCountType.TWO, title, desc, subTitle, PopupImageFormat.SPRITE, 
                                              "Lobby_PopUp_Engineer",
                                              "네이버카페", "확인"),
        () =>
        {
            GameUtil.GoToCafe();
        },
        ()=>
        {
            GameUtil.QuitApplication();
        });
    }

    protected virtual void TryLogin() {
        ArchLogger.Log("[GameInitializeEntry_Login] Try Login");
        string encryptedUserNum = GlobalData.GetEncryptedUserNum();
        if(string.IsNullOrEmpty(encryptedUserNum)) {
            ArchLogger.Log("[GameInitializeEntry_Login] New User");
            BeginAuthenticate();
            return;
        }

        // On success, the result is used as is, apart from the extra step for the fixed provider
        // below.
        RequestDelegate.request(UserApi.login(encryptedUserNum), (RequestDelegateError err, UserApi.LoginResult res) => {
            if(err != null) {
                // Only a decrypt failure counts as a bad key and switches to fresh authentication.
                // Any other error retries the same key.
                if(err.type == RequestDelegateError.Type.ClientError && err.errorType == BlackSurvival.Model.ErrorType.USER_KEY_DECRYPT_FAILED) {
                    ArchLogger.Log("[GameInitializeEntry_Login] Decrypted Failed from Server");
                    BeginAuthenticate();
                    return;
                }
                progress.SetSubTitle(LocalizationDB.Dynamic("재시도중. 네트워크 연결을 확인해주세요."));
                Singleton<EventLogger>.inst.LogLogin("EncryptedKey", false);
                DelayCall(TryLogin);
                return;
            }
            Singleton<EventLogger>.inst.LogLogin("EncryptedKey", true);

            if(res.userIdentity != null && res.userIdentity.authProvider == GetAuthProvider()) {
                AuthTokenAcquirer tokenAcquirer = AuthTokenAcquirer.Create(GetAuthProvider());

                // The result is processed whatever the outcome of this authentication; success and
                // errorMessage are not read.
                tokenAcquirer.Authenticate((success, errorMessage) => {
                    ProcessLoginResult(res);
                });
            }
            else {
                ProcessLoginResult(res);
            }
        });
    }

    private void BeginAuthenticate() {
        CheckIfOldGuest((bool isGuest) =>
        {
            ArchLogger.Debug("Login.isGuest: {0}", isGuest);
            ArchLogger.Log("[GameInitializeEntry_Login] BeginAuthenticate");

            AuthTokenAcquirer tokenAcquirer = null;
            if (isGuest)
            {
                // Old guest accounts get a provider-NONE acquirer. Everyone else goes to the fixed
                // social provider.
                tokenAcquirer = AuthTokenAcquirer.Create(AuthProvider.NONE);
            }
            else
            {
                tokenAcquirer = AuthTokenAcquirer.Create(GetAuthProvider());
            }

            tokenAcquirer.FetchToken((error, authProvider, token) =>
            {
                if (!string.IsNullOrEmpty(error))
                {
                    Singleton<EventLogger>.inst.LogSignUp(authProvider.ToString(), false, error);
                    PopUpControl.inst.Open(new SimplePopup(
                       ButtonCountType.TWO, LocalizationDB.Dynamic("계정 정보 요청 실패"),
                       LocalizationDB.Dynamic("소셜 로그인에 실패했습니다."), "게스트 로그인", "재시도"),
                       () =>
                       {
                           // The first button gives up on social login and sends a guest token
                           // with user number 0. The second button reruns the whole guest check
                           // and token fetch.
                           RequestLogin(AuthProvider.NONE, new AuthToken_Guest(), 0);
                       },
                       () =>
                       {
                           BeginAuthenticate();
                       }
                       );
                    return;
                }
                ArchLogger.Log("[GameInitializeEntry_Login] AuthTokenCallback {0}: {1}", authProvider, token.GetPlayerId());
                Singleton<EventLogger>.inst.LogSignUp(authProvider.ToString(), true);

                RequestLogin(authProvider, token, 0);
            });
        }
        );
    }

    protected void RequestLogin(AuthProvider authProvider, AuthToken token, long userNum) {
        RequestDelegate.request(UserApi.authenticate(authProvider, token, userNum), (RequestDelegateError err, UserApi.LoginResult res) => {
            if(err != null) {
                ArchLogger.Log("[GameInitializeEntry_Login] Error: {0}", err.message);
                Singleton<ArchFabric>.inst.logCustomException("LoginError", err.message);
                progress.SetSubTitle(LocalizationDB.Dynamic("재시도중. 네트워크 연결을 확인해주세요."));

                // A login failure event is logged only for a client error of this type. Every
                // error still restarts the process from BeginAuthenticate, so a new token is
                // fetched.
                if (err.type == RequestDelegateError.Type.ClientError && err.errorType == BlackSurvival.Model.ErrorType.GOOGLE_USER_IDENTIFY_FAILED) {
                    Singleton<EventLogger>.inst.LogLogin(authProvider.ToString(), false, err.message);
                }
                DelayCall(BeginAuthenticate);
                return;
            }
            Singleton<EventLogger>.inst.LogLogin(authProvider.ToString(), true);
            // The returned encrypted key is saved so that the next launch can take the shorter
            // login path in TryLogin.
            GlobalData.SaveEncryptedUserNum(res.encryptedUserNum);

            ProcessLoginResult(res);
        });        
    }


    void ProcessLoginResult(UserApi.LoginResult res) {
        
        progress.SetSubTitle(string.Empty);

        // The session header is set before the maintenance and block checks, so it is already set
        // when either popup appears.
        ApiRequestHandler.InitSessionHeader(res.session.shardNum, res.session.sessionKey);

        // Returning here and after the block popup skips Done, so the initialization sequence does
        // not move past this entry.
        if (res.serverCheck)
        {
            ShowServerMaintainancePopup(res.GetTimeMsg());
            return;
        }

        if(res.userStatus != null && res.userStatus.Equals("BLOCK"))//정지
        {
            PopUpControl.inst.Open(new SimplePopup(
                        ButtonCountType.TWO, LocalizationDB.Dynamic("정지 계정"),
                        LocalizationDB.Dynamic("사용 정지된 아이디입니다."), "문의", "종료"),

                        () => //문의 클릭시
                        {
                            GlobalData.GoToWebHelpShift();
                        },
                        () => //종료 클릭시
                        {
                            GameUtil.QuitApplication();
                        });
            return;
        }

        ArchLogger.Log("[SceneTitle.RequestLogin] Success: SeveUserNum {0}", res.user.userNum);
        ArchLogger.DebugHighlight(res.userIdentity != null ? res.userIdentity.authProvider.ToString() : string.Empty);
        LobbyResult.userLoginInfo.userIdentity = res.userIdentity;
        LobbyResult.shardNum = res.user.shardNum;
        LobbyResult.SetUser(res.user);

        ArchLogger.Log("[GameInitializeEntry_LobbyApi] user.activeCharacterNum: {0}", LobbyResult.user.activeCharacterNum);

        GlobalData.isSigninSession = true;

        // Done is reached only after the user, shard and identity are stored in LobbyResult.
        Done();
    }
}
