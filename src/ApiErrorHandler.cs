/*
 * Turns server-reported error types and error actions into user-facing popups and scene changes,
 * and offers shortcuts back to the title scene or into a running battle. OnServerError is the
 * entry point: it first offers the error type to HandleErrorType, and only if that declines does
 * it switch on the error action, returning whether a popup or navigation was started. The static
 * callback fields carry state between calls. Popup text comes from LocalizationDB.Dynamic, and
 * follow-up actions are handed to PopUpControl as button callbacks.
 */
using System;
using UnityEngine;
using Valvador.Http;
using BlackSurvival.Model;

public static class ApiErrorHandler
{
    /// <summary>
    /// Localized once, when the class is first touched; the fields are public and not readonly, so
    /// any code can replace them.
    /// </summary>
    public static string MSG_NETWORK_ERROR = LocalizationDB.Dynamic("연결에 실패하였습니다\\n인터넷 상태를 확인하고\\n다시 시도해 주세요");
    public static string MSG_BACK_TO_TITLE_SCENE = LocalizationDB.Dynamic("확인을 누르시면 타이틀 화면으로 돌아갑니다.");

    /// <summary>
    /// <para>Message를 출력하는 팝업을 불러옵니다.</para>
    /// <para>Header는 Optional</para>
    /// <para>OK를 누르 action이 실행 됩니다.</para>
    /// </summary>
    public static void Popup(string message, string header, Action action)
    {
        	// Header goes first and message second in Alert's argument order. action is invoked
        	// unconditionally when the popup's callback fires, so callers must pass a non-null
        	// delegate.
        	PopUpControl.inst.Alert(header, message, delegate
		{
            		action();
        	});
    }
	/// <summary>
	/// Built lazily the first time NO_USER_EXISTS is handled and reused on every later occurrence.
	/// </summary>
	static Action onErrorAction;
    static EventDelegate.Callback onErrorAction2;
    /// <summary>
    /// Returns true when this class took over the error by showing a popup or rejoining a battle,
    /// and false when the caller must handle it. The error type is checked before the error action,
    /// so a matching type wins even if the action would also match.
    /// </summary>
    public static bool OnServerError(ErrorType errorType, ErrorAction errorAction, string message)
    {
        if (HandleErrorType(errorType, message))
            return true;
        
        // Only LOGIN, FORCEUPDATE, BATTLE_RESUME, CHECK and UPDATE_REQUIRED are handled here; any
        // other action reaches the default and returns false.
        switch (errorAction)
        {
        case ErrorAction.LOGIN:
            {
                PopUpControl.inst.Error(LocalizationDB.Dynamic("알림"), LocalizationDB.Dynamic("서버와 세션이 만료"), Application.Quit);
            }
            break;
        case ErrorAction.FORCEUPDATE:
            {
                PopUpControl.inst.Error(LocalizationDB.Dynamic("알림"), LocalizationDB.Dynamic("새로운 버전으로 업데이트가 필요합니다."), GameUtil.OpenStore);
            }
            break;
        // Unlike the other cases, this one shows no popup and goes straight to rejoining the
        // running game.
        case ErrorAction.BATTLE_RESUME:
			RejoinBattle();
            break;
        case ErrorAction.CHECK:
            {
                PopUpControl.inst.Error(LocalizationDB.Dynamic("알림"), message, GlobalData.GoToCafe);
            }
            break;
        case ErrorAction.UPDATE_REQUIRED:
            {
                PopUpControl.inst.Error(LocalizationDB.Dynamic("알림"), message, GameUtil.OpenStore);
            }
            break;
        default:
            return false;
        }
        return true;
    }

    static bool HandleErrorType(ErrorType errorType, string message)
    {
        // Starts as handled, and only the default branch clears it, so every listed case reports
        // true.
        bool bHandled = true;
        switch (errorType)
        {
        case ErrorType.NO_MATCH_CODE:
        case ErrorType.EXPIRE_CODE:
            {
                PopUpControl.inst.Error(LocalizationDB.Dynamic("실패"), LocalizationDB.Dynamic("코드가 맞지 않습니다. 잘못 입력했거나 유효기간이 지났는지 확인해주세요."), null);
                break;
            }
        // All four payment failures share one two-button popup whose header appends the enum name,
        // e.g. " [PAYMENT_INVALID_TOKEN]". The first callback opens the HelpShift conversation and
        // the second is null.
        case ErrorType.PAYMENT_RECEIPT_HASH_DUPLICATED:
        case ErrorType.PAYMENT_INVALID_RECEIPT:
        case ErrorType.PAYMENT_INVALID_TOKEN:
        case ErrorType.PAYMENT_ALREADY_CHARGED:
		{
			PopUpControl.inst.Open(new SimplePopup(
				ButtonCountType.TWO, LocalizationDB.Dynamic("실패") + string.Format(" [{0}]", errorType.ToString()), 
				LocalizationDB.Dynamic("결제에 실패하였습니다.\\n이장면을 스크린샷으로 찍어\\n문의 바랍니다."), "문의", "확인"
			), delegate()
			{
				Singleton<HelpShiftObject>.inst.onShowConversationClick();
			}, null);
		}
            break;
        case ErrorType.APACHE_ERROR:
            {
                // The two callbacks handed to the image popup are GameUtil.GoToCafe and
                // GameUtil.QuitApplication.
                PopUpControl.inst.Open(new ImagePopup(
                    ButtonCountType.TWO, LocalizationDB.Dynamic("알림"), message, string.Empty,
                    PopupImageFormat.SPRITE, "Common_Engineer", "네이버카페", "확인"), GameUtil.GoToCafe, GameUtil.QuitApplication);
            }
            break;
        case ErrorType.NO_USER_EXISTS:
            {
                if (onErrorAction == null)
                    onErrorAction = delegate()
                    {
                        if (GlobalData.IsLoadedScene(SceneName.Title))
                        {
                            MonoBehaviourInstance<SceneTitle>.Instance.InitApp();
                        }
                        else
                        {
                            GlobalData.LoadTitleScene();
                        }
                    };

                // The stored encrypted user number is cleared before the popup opens, so it is
                // already gone whether or not the user presses OK.
                GlobalData.RemoveEncryptedUserNum();

                PopUpControl.inst.Error(LocalizationDB.Dynamic("알림"), LocalizationDB.Dynamic("유저 정보가 일치하지 않습니다.\\n다시 계정을 선택해주세요."), delegate()
                {
                    // On OK, the app reinitializes in place if the title scene is loaded;
                    // otherwise it loads the title scene.
                    onErrorAction.Invoke();
                });
            }
            break;
        default:
            bHandled = false;
            break;
        }
        return bHandled;
    }

    /// <summary>
    /// When the title scene is already loaded, the app is reinitialized without a scene load.
    /// Otherwise background music is stopped, if a SoundManager exists, and the title scene is
    /// loaded.
    /// </summary>
    public static void GoToTitle()
    {
        if (GlobalData.IsLoadedScene(SceneName.Title))
        {
			MonoBehaviourInstance<SceneTitle>.Instance.InitApp();
        }
        else
        {
            if (SoundManager.Instance != null)
            {
                SoundManager.Instance.StopSoundBGM();
            }
            GlobalData.LoadScene(SceneName.Title);
        }
    }

    /// <summary>
    /// Same shape as GoToTitle, but when the title scene is loaded it resumes the running game
    /// instead of reinitializing.
    /// </summary>
    public static void RejoinBattle()
    {
		if(GlobalData.IsLoadedScene(SceneName.Title))
		{
			MonoBehaviourInstance<SceneTitle>.Instance.StartRunningGame();
		}
		else
		{
            if (SoundManager.Instance != null)
            {
                SoundManager.Instance.StopSoundBGM();
            }
            GlobalData.LoadScene(SceneName.Title);
		}
    }
}
