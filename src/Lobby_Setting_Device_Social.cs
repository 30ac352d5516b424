/*
 * Runs the account-link button and the login flow behind it. Start picks the label texts for
 * connectionPlace; then RefeshTotalUIDataInThisPanel shows the connected or disconnected state,
 * based on whether the user is a guest. OnClickSocial builds an AuthTokenAcquirer. On MAIN with a
 * linked account, it only authenticates and opens the title panel. Otherwise it may sign out
 * first, then runs StartAssignSocialAccount, CheckEmail and RequestLogin, with a confirm-code step
 * through RemoveGuestData and ValidationInitRandomCode when a guest's token already belongs to an
 * account. BlockingTouch turns the loading overlay and IsBlockEventState on together; paths that
 * stop the flow turn them off again.
 */
#region

using System.Collections;
using Valvador;
using Valvador.Http;
using Newtonsoft.Json;

using GooglePlayGames.BasicApi;

using UnityEngine;

using GooglePlayGames;


#endregion

/// <summary>
/// Lobby_Setting_Device_Social
/// eles Social 기기연결. (계정이전 화면, 설정화면, 타이틀 화면에서 연결시에 보이는 UI창)
/// </summary>
public class Lobby_Setting_Device_Social : MonoBehaviour {
	/// <summary>
	/// Code the player must retype to confirm discarding guest data; 0 means no code is pending.
	/// </summary>
	private int randomCode;

	#region Field

	/// <summary>
	/// When true, the sprite is grayed while the account is disconnected.
	/// </summary>
	public bool isOption_GrayScale;
	public UISprite sprBtnGoogle;
	public UILabel lbBtnGoogle;

	/// <summary>
	/// Changed only through BlockingTouch; while true, OnClickSocial ignores clicks.
	/// </summary>
	[HideInInspector]
	public bool IsBlockEventState;
	/// <summary>
	/// Chooses the label texts and, for MAIN, the button layout and what a click does.
	/// </summary>
	public ConnectionPlace connectionPlace;

	private string connectedText = string.Empty;
	private string disconnectedText = string.Empty;

	#endregion

	#region PublicMethod

	private string GetTransferTargetDeviceText() {
		return "IOS";
	}

	#region Unity

	private void Start() {
		InitByConnectionPlace();
		RefeshTotalUIDataInThisPanel();
	}

	/// <summary>
	/// While this object is enabled, the back key status is NONE; it goes back to CLOSE when the
	/// object is disabled.
	/// </summary>
	private void OnEnable() => GlobalData.BackKeyStatusInScence = BackKeyStatus.NONE;

	private void OnDisable() => GlobalData.BackKeyStatusInScence = BackKeyStatus.CLOSE;

	/// <summary>
	/// In SETTING, the pair of texts follows the login provider, and EMAIL uses the same text for
	/// both states. A provider not listed leaves both texts empty. NONE falls to default, which
	/// also leaves them empty.
	/// </summary>
	private void InitByConnectionPlace() {
		switch (connectionPlace) {
			case ConnectionPlace.SETTING:
				switch (GameInitializeEntry_Login.GetAuthProvider()) {
					case AuthProvider.EMAIL:
						connectedText = ApiConstants.connectEmail;
						disconnectedText = ApiConstants.connectEmail;
						break;
					case AuthProvider.GOOGLE:
						connectedText = LocalizationDB.Dynamic("구글연결됨");
						disconnectedText = LocalizationDB.Dynamic("구글연결안됨");
						break;
					case AuthProvider.APPLE:
						connectedText = LocalizationDB.Dynamic("게임센터연결됨");
						disconnectedText = LocalizationDB.Dynamic("게임센터연결안됨");
						break;
				}

				break;
			case ConnectionPlace.MAIN:
				connectedText = LocalizationDB.Dynamic("업적");
				disconnectedText = LocalizationDB.Dynamic("로그인");
				break;
			default:
				connectedText = string.Empty;
				disconnectedText = string.Empty;
				break;
		}
	}
	#endregion

	/// <summary>
	/// Clearing randomCode here means any pending confirm code is no longer accepted after a
	/// refresh.
	/// </summary>
	public void RefeshTotalUIDataInThisPanel() {
		// google
		ArchLogger.DebugHighlight(LobbyResult.userLoginInfo.userIdentity.authProvider.ToString());
		RefreshUI_Btn_Google(LobbyResult.userLoginInfo.userIdentity.authProvider);
		randomCode = 0;
	}

	// Btn_Google
	public void RefreshUI_Btn_Google(AuthProvider social) {
		SetBtnUI(!IsGuest());
	}

	private void SetBtnUI(bool isConnected) {
		if (isConnected) {
			lbBtnGoogle.text = connectedText;
			if (isOption_GrayScale) {
				sprBtnGoogle.GrayScale(false);
			}
		} else {
			lbBtnGoogle.text = disconnectedText;
			if (isOption_GrayScale) {
				sprBtnGoogle.GrayScale(true);
			}
		}

		// On MAIN, the x offsets are -9 for the label and -45 for the sprite when connected, and
		// -30 and -65 when not; the exp panel is set to false in both cases.
		switch (connectionPlace) {
			case ConnectionPlace.MAIN:
				if (isConnected) {
					lbBtnGoogle.transform.localPosition = new Vector3(-9f, 0f, 0f);
					sprBtnGoogle.transform.localPosition = new Vector3(-45f, 0f, 0f);
					Lobby_Main.Instance.SetExpPanelPosition(false);
				} else {
					Lobby_Main.Instance.SetExpPanelPosition(false);
					lbBtnGoogle.transform.localPosition = new Vector3(-30f, 0f, 0f);
					sprBtnGoogle.transform.localPosition = new Vector3(-65f, 0f, 0f);
				}
				break;
		}
	}

	private void BlockingTouch(bool isBlockingOn) {
		IsBlockEventState = isBlockingOn;

		if (isBlockingOn) {
			MonoBehaviourInstance<Lobby_Request_Manager>.instance.LoadingOn();
		} else {
			MonoBehaviourInstance<Lobby_Request_Manager>.instance.LoadingOff();
		}
	}


	///<summary>
	///로그아웃
	///</summary>
	private void WaitForSignOut(System.Action callback) {
		StartCoroutine(_WaitForSignOut(callback));
	}

	/// <summary>
	/// Polls up to 60 times at 0.3 s intervals, so at most about 18 s, and stops early once Play
	/// Games reports it is not authenticated. Either way it clears the overlay, refreshes, then
	/// runs the callback if there is one.
	/// </summary>
	private IEnumerator _WaitForSignOut(System.Action callback) {
		BlockingTouch(true);

		PlayGamesPlatform.Instance.SignOut();

		for (var i = 0; i < 60; ++i) {
			yield return new WaitForSeconds(0.3f);
			if (!PlayGamesPlatform.Instance.IsAuthenticated()) {
				break;
			}
		}

		BlockingTouch(false);

		RefeshTotalUIDataInThisPanel();

		if (callback != null) {
			callback();
		}
	}

	/// <summary>
	/// Passed to AuthTokenAcquirer so it can run its coroutines on this MonoBehaviour.
	/// </summary>
	public Coroutine CoroutineDelegate(IEnumerator enumerator) {
		return StartCoroutine(enumerator);
	}

	///<summary>
	///계정연동처리(google,email,apple)
	///</summary>
	public void OnClickSocial(GameObject _gameObj) {
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);

		// Linking is refused while a ranked match search is running, and also while another link
		// flow holds IsBlockEventState.
		if (Lobby_WaitingMatch.Instance.IsWaiting()) {
			PopUpControl.inst.AlertNoCallback(LocalizationDB.Dynamic("랭킹 대전을 찾는 중엔\\n이용할 수 없습니다."));
			return;
		}

		if (IsBlockEventState) {
			ArchLogger.Debug("[계정연동 중] 취소방지 social");
			return;
		}

		var coroutineDelegate = new GameInitializeHelper_Delegate(CoroutineDelegate);
		var auth = AuthTokenAcquirer.Create(GameInitializeEntry_Login.GetAuthProvider(), coroutineDelegate);

		// isAuthenticated is read before Authenticate, so the title panel is initialised only when
		// this call newly signed the player in. A failure is only logged.
		if (connectionPlace == ConnectionPlace.MAIN && !IsGuest()) {
			var isAuthenticated = auth.IsAuthenticated();
			auth.Authenticate((bool success, string error) => {
				if (success) {
					if (!isAuthenticated) {
						Lobby_Tab_Title.Instance.InitConnectObject();
					}

					MonoBehaviourInstance<LayerControl>.Instance.ShowPanel(Lobby_Tab_Title.Instance.gameObject);
					Lobby_Tab_Title.Instance.Tab_Title_Type = Lobby_Tab_Title.PanelTitleTabType.HAVE;
				} else {
					ArchLogger.Error(error);
				}
			});
			return;
		}
		// A linked user who is already signed in must confirm; then sign-out finishes before the
		// new link starts. Guests, and users who are not signed in, go straight to linking.
		if (!IsGuest() && auth.IsAuthenticated()) {
			PopUpControl.inst.TwoButtonAlert(LocalizationDB.Dynamic("알림"), LocalizationDB.Dynamic("새로운 계정으로 로그인하시겠습니까?"),
				() => {
					WaitForSignOut(() => { StartAssignSocialAccount(auth); });
				});
		} else {
			StartAssignSocialAccount(auth);
		}
	}

	/// <summary>
	/// On a token error, clears the overlay, alerts, logs and refreshes. On success, passes the
	/// provider reported by the acquirer on to CheckEmail.
	/// </summary>
	public void StartAssignSocialAccount(AuthTokenAcquirer auth) {
		BlockingTouch(true);
		auth.FetchToken((error, authProvider, token) => {
			if (error != null) {
				BlockingTouch(false);
				PopUpControl.inst.Alert(error, LocalizationDB.Dynamic("연동이 실패했습니다."));
				Singleton<ArchFabric>.inst.logCustomException("Social.RequestLogin.CustomException2", error);
				// 닉네임 설정에서 받아오는 글로탈 idToken은 여기서 처리 할 필요가 없기때문에 그냥 종료 시키면 된다.
				RefeshTotalUIDataInThisPanel();
				ArchLogger.Error("[Social] {0}", error);
			} else {
				ArchLogger.Debug("[Lobby_Setting.GetIdToken] SUCCEUSS getToken =  {0}", token.GetPlayerId());
				CheckEmail(authProvider, token);
			}
		});
	}


	/// <summary>
	/// Lobby_Setting_Device_Social.CheckEmail(email , guest)
	/// eles	<code>에서 가져오기 위해 서버로 checkEmail을 요청하한 결과값을 처리합니다.
	/// 파라미터 : 서버에 입력한 아이디, 서버에 요청한 userNum
	/// </summary>
	public void CheckEmail(AuthProvider provider, AuthToken token) {
		ArchLogger.Debug("[Lobby_Setting.CheckEmail] SUCCEUSS userNum =  {0} / shardNum = {1}",
			LobbyResult.user.userNum, LobbyResult.shardNum);
		
		RequestDelegate.request<UserApi.UserLoginInfo>(UserApi.checkServerEmail(provider ,token , LobbyResult.user.userNum, LobbyResult.shardNum),
			(err,res) => {
				if (err != null) {
					BlockingTouch(false);
					ApiErrorHandler.Popup(ApiErrorHandler.MSG_NETWORK_ERROR, err.message, () => { });
				} else {
					if (IsGuest()) {
						if (res.userIdentity == null || res.userIdentity.userNum == 0 ||
						    res.userIdentity.authProvider == AuthProvider.NONE) {
							RequestLogin(provider, LobbyResult.user.userNum);
						} else {
							RemoveGuestData(provider);
						}
					} else {
						if (res.userIdentity == null || res.userIdentity.userNum == 0) {
							BlockingTouch(false);
							PopUpControl.inst.AlertNoCallback(LocalizationDB.Dynamic("계정과 연동된 사용자 정보가 존재하지 않습니다."));
						} else {
							RequestLogin(provider, 0);
						}
					}
				}

			});
	}

	/// <summary>
	/// The overlay is cleared because the player must answer a popup. "No" signs out with no
	/// callback.
	/// </summary>
	public void RemoveGuestData(AuthProvider provider) {
		BlockingTouch(false);

		ArchLogger.Debug("[Lobby_Setting.RemoveGuestData] SUCCEUSS provider =  {0}", provider);
		PopUpControl.inst.CustomSimplePopup(ButtonCountType.TWO
			, LocalizationDB.Dynamic("경고")
			, string.Format(LocalizationDB.Dynamic("새 진행상황을 불러오시겠습니까?\\n경고: 현재 게임의 진행 데이터를 잃게 됩니다."))
			, "예"
			, "아니오"
			, () => {
				// The upper bound of the int Random.Range is exclusive, so the code is 1001 to
				// 9998.
				randomCode = Random.Range(1001, 9999);
				PopUpControl.inst.RandomCodePopup(LocalizationDB.Dynamic("기존 데이터를 삭제합니다.\\n코드 번호를 입력하세요."), randomCode, "입력", false,
					() => {
						ValidationInitRandomCode(provider);
					});
			}
			, () => {
				WaitForSignOut(null);
			});
	}


	///<summary>
	/// 초기화코드 요효성검사
	///</summary>
	public void ValidationInitRandomCode(AuthProvider provider) {
		if (PopUpControl.inst.GetInputValue().Equals(randomCode.ToString())) {
			ArchLogger.Debug("[Lobby_Setting.ValidationInitRandomCode] SUCCEUSS requestLogin =  {0}", provider);
			BlockingTouch(true);
			RequestLogin(provider, 0);
		} else {
			PopUpControl.inst.Error(LocalizationDB.Dynamic("실패"), LocalizationDB.Dynamic("코드 번호가 일치하지 않습니다."),
				() => {
					WaitForSignOut(null);
				});
				randomCode = 0;
		}
	}

	/// <summary>
	/// Fetches a fresh token with a new acquirer, then sends it with userNum to
	/// UserApi.authenticate. On success, it stores the encrypted user number and shard and clears
	/// isSigninSession before the popup reloads the title scene.
	/// </summary>
	public void RequestLogin(AuthProvider provider, long userNum) {
		BlockingTouch(true);

		var auth = AuthTokenAcquirer.Create(GameInitializeEntry_Login.GetAuthProvider(), null);
		
		auth.FetchToken((error, authProvider, token) => {
			if (error != null) {
				BlockingTouch(false);
				PopUpControl.inst.Alert(error, LocalizationDB.Dynamic("연동이 실패했습니다."));
				Singleton<ArchFabric>.inst.logCustomException("Social.RequestLogin.CustomException2", error);
				// 닉네임 설정에서 받아오는 글로탈 idToken은 여기서 처리 할 필요가 없기때문에 그냥 종료 시키면 된다.
				RefeshTotalUIDataInThisPanel();
				ArchLogger.Error("[Social] {0}", error);
			} else {
				RequestDelegate.request<UserApi.LoginResult>(UserApi.authenticate(provider ,token , userNum),
					(err, res) => {
						if (err != null) {
							ArchLogger.Error("Login Failed");
							// Only the attribute keys are logged, not their values.
							foreach (var attr in token.GetAttributesMap()) {
								ArchLogger.Error("[Token] {0}", attr.Key);
							}

							ArchLogger.Log("[RequestLogin] Error: {0}", err.message);

							Singleton<ArchFabric>.inst.logCustomException("Social.RequestLogin.CustomException", err.message);
							Singleton<EventLogger>.inst.LogLogin(authProvider.ToString(), false, err.message);
							BlockingTouch(false);
							ApiErrorHandler.Popup(ApiErrorHandler.MSG_NETWORK_ERROR, err.message, () => { });

							return;
						}

						BlockingTouch(false);

						Singleton<EventLogger>.inst.LogLogin(authProvider.ToString(), true, string.Empty);

						// A user status of "BLOCK" stops here with an appeal-or-quit popup; the
						// user number and shard are not saved.
						if (res.userStatus != null && res.userStatus.Equals("BLOCK")) {
							PopUpControl.inst.CustomSimplePopup(ButtonCountType.TWO
								, LocalizationDB.Dynamic("정지 계정")
								, LocalizationDB.Dynamic("사용 정지된 아이디입니다.")
								, "문의"
								, "종료"
								, GlobalData.GoToWebHelpShift
								, Application.Quit
							);
							
							return;
						}

						ArchLogger.Log("[Lobby_Setting.RequestLogin] Success: SeveUserNum {0}", res.user.userNum);
						GlobalData.SaveEncryptedUserNum(res.encryptedUserNum);

						LobbyResult.shardNum = res.user.shardNum;
						GlobalData.isSigninSession = false;

						PopUpControl.inst.Error(LocalizationDB.Dynamic("성공"), LocalizationDB.Dynamic("계정 연동이 성공적으로 완료되었습니다.\\n게임을 재시작 합니다.")
							, GlobalData.LoadTitleScene);
					});
			}
		});
	}

	/// <summary>
	/// Reads LobbyResult.userLoginInfo.userIdentity, which must already be filled in; a provider of
	/// NONE means guest.
	/// </summary>
	public bool IsGuest() {
		return LobbyResult.userLoginInfo.userIdentity.authProvider == AuthProvider.NONE;
	}

	#region ENUMS

	public enum ConnectionPlace {
		NONE,
		SETTING,
		MAIN
	}

	#endregion

	
	#endregion
}
