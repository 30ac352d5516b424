/*
 * Runs the popup flow for creating a nickname. A submitted name is checked locally in a fixed
 * order: line feeds, validity, banned words, minimum length, size limit, spaces. The first check
 * that fails shows a one-button popup whose buttons reopen the input popup. A name that passes
 * goes to CheckExistNickName, which asks the server whether the name is taken and, if it is free,
 * asks the user to confirm. RequestMakeNickName then posts the user's settings along with the new
 * name, and on success stores it and sets nicknameFinish. isClickedRequestNickName blocks repeat
 * submissions until an error or cancel path clears it.
 */
using System.Collections;
using UnityEngine;
using BlackSurvival.Model;
using Valvador.Http;
using Valvador;

namespace ScenarioUI
{
    public class CreateNicknameUI : MonoBehaviour
    {
        private PopUpControl popupControl;
        [HideInInspector]
        public bool nicknameFinish = false;
        /// <summary>
        /// Set on each submit attempt and cleared only by OnClickShowNickNamePopUp or
        /// OnClickCancelMakeNickName; after a success it stays true, so no further submit is
        /// processed.
        /// </summary>
        private bool isClickedRequestNickName = false;
        public void Awake()
        {
            // Looks up the child named "PopUp" under the main camera, so Camera.main must exist
            // when Awake runs.
            popupControl = GameUtil.Bind<PopUpControl>(
                Camera.main.transform,
                "PopUp"
            );
            popupControl.InitConnectObject();
            // Makes this control the shared instance that every other method here reaches through
            // PopUpControl.inst.
            PopUpControl.inst = popupControl;
        }

        public void OnClickNickNameChange()
        {
            // Ignores repeated submits until a popup button or cancel resets the flag.
            if (isClickedRequestNickName)
                return;

            ArchLogger.Log("[S Make NickName]닉네임 만들기 요청");

            isClickedRequestNickName = true;

            string nickName = PopUpControl.inst.GetInputValue();
            // Only the first failing check shows its popup, and the server check runs only when
            // all of them pass.
            if (StringUtil.IsIncludedLineFeed(nickName))
            {
                PopUpControl.inst.CustomSimplePopup(ButtonCountType.ONE,
                    LocalizationDB.Dynamic("불가능한 닉네임"),
                    LocalizationDB.Dynamic("개행문자 입력은 불가능합니다."),
                    "확인",
                    "취소",
                    OnClickShowNickNamePopUp,
                    OnClickShowNickNamePopUp
                );
            }
            else if (!StringUtil.IsVaildStr(nickName))
            {
                // Invalid and banned names also clear the input; the line-feed, length and space
                // failures keep the typed text.
                PopUpControl.inst.ClearInput();
                PopUpControl.inst.CustomSimplePopup(ButtonCountType.ONE,
                    LocalizationDB.Dynamic("불가능한 닉네임"),
                    LocalizationDB.Dynamic("특수문자나 공백은 불가능합니다."),
                    "확인",
                    "취소",
                    OnClickShowNickNamePopUp,
                    OnClickShowNickNamePopUp
                );
            }
            else if (Crosstales.BadWord.BadWordController.Instance.IsBadWord(nickName, "Korean_NickName"))
            {
                PopUpControl.inst.ClearInput();
                PopUpControl.inst.CustomSimplePopup(ButtonCountType.ONE,
                    LocalizationDB.Dynamic("경고"),
                    LocalizationDB.Dynamic("닉네임에 금지 단어가 포함되어 있습니다."),
                    "확인",
                    "취소",
                    OnClickShowNickNamePopUp,
                    OnClickShowNickNamePopUp
                );
            }
            else if (nickName.Length < 2)
            {
                PopUpControl.inst.CustomSimplePopup(ButtonCountType.ONE,
                    LocalizationDB.Dynamic("글자수 미만"),
                    LocalizationDB.Dynamic("최소 2글자 이상\\n 닉네임을 설정해주세요."),
                    "확인",
                    "취소",
                    OnClickShowNickNamePopUp,
                    OnClickShowNickNamePopUp
                );
            }
            else if (StringUtil.IsOverSizeANSI(nickName, 16))
            {
                PopUpControl.inst.CustomSimplePopup(ButtonCountType.ONE,
                    LocalizationDB.Dynamic("글자수 초과"),
                    LocalizationDB.Dynamic("닉네임은 최대 8글자 입니다."),
                    "확인",
                    "취소",
                    OnClickShowNickNamePopUp,
                    OnClickShowNickNamePopUp
                );
            }
            else if (StringUtil.IsIncludedSpaceChar(nickName))
            {
                PopUpControl.inst.CustomSimplePopup(ButtonCountType.ONE,
                    LocalizationDB.Dynamic("불가능한 닉네임"), 
                    LocalizationDB.Dynamic("닉네임에 공백은 불가능합니다."),
                    "확인",
                    "취소",
                    OnClickShowNickNamePopUp,
                    OnClickShowNickNamePopUp
                );
            }
            else
            {
                // The guard stays set while the server check runs, so further submits are ignored
                // until a popup resets it.
                StartCoroutine(CheckExistNickName(nickName));
            }
        }

        /// <summary>
        /// Clears the guard, then after 0.1 s shows a popup saying a name is required; both of its
        /// buttons reopen the input popup, so cancelling leads back to entering a name.
        /// </summary>
        public void OnClickCancelMakeNickName()
        {
            isClickedRequestNickName = false;
            StartCoroutine(StartCancelMakeNickName());
        }
        
        private IEnumerator StartCancelMakeNickName()
        {
            yield return new WaitForSeconds(0.1f);
            PopUpControl.inst.CustomSimplePopup(ButtonCountType.ONE,
                LocalizationDB.Dynamic("진행 불가"),
                LocalizationDB.Dynamic("닉네임을 생성해주세요."),
                "확인",
                "취소",
                OnClickShowNickNamePopUp,
                OnClickShowNickNamePopUp
            );
        }

        /// <summary>
        /// Shared callback for every error popup button. It clears the guard at once so the next
        /// submit is accepted, and reopens the input popup after 0.1 s.
        /// </summary>
        public void OnClickShowNickNamePopUp()
        {
            StartCoroutine(StartShowNickNamePopUp());
            isClickedRequestNickName = false;
        }

        private IEnumerator StartShowNickNamePopUp()
        {
            yield return new WaitForSeconds(0.1f);
            // Confirm submits through OnClickNickNameChange, and cancel goes through
            // OnClickCancelMakeNickName.
            PopUpControl.inst.InputPopup(
                LocalizationDB.Dynamic("게임에서 사용할 이름을 정해주세요"),
                "확인",
                true,
                OnClickNickNameChange,
                () => { OnClickCancelMakeNickName(); }
            );
        }

       

        /// <summary>
        /// Server-side check for an existing nickname. Only a success leads on to the confirm popup
        /// and then RequestMakeNickName.
        /// </summary>
        private IEnumerator CheckExistNickName(string nickName)
        {
            // Waits one frame before building the request.
            yield return null;

            using (HttpRequest req = UserApi.checkExistNickName(nickName))
            {
                // Runs the request to completion before RequestDelegate reads its result.
                yield return StartCoroutine(req);
                RequestDelegate.request<UserApi.ExistNickNameResult>(req, (RequestDelegateError err, UserApi.ExistNickNameResult res) =>
                {
                    if (err != null)
                    {
                        ArchLogger.DebugHighlight("{0}", err.errorType);

                        switch (err.errorType)
                        {
                            // A taken name gets its own message, and any other error shows its
                            // errorType in the title.
                            case ErrorType.UNAVAILABLE_NICKNAME:
                                PopUpControl.inst.CustomSimplePopup(
                                    ButtonCountType.ONE,
                                    LocalizationDB.Dynamic("존재하는 닉네임"),
                                    LocalizationDB.Dynamic("닉네임이 이미 존재합니다."),
                                    "확인",
                                    "취소",
                                    OnClickShowNickNamePopUp,
                                    OnClickShowNickNamePopUp
                                );
                                break;

                            default:
                                PopUpControl.inst.CustomSimplePopup(
                                    ButtonCountType.ONE,
                                    $"[ERROR]{err.errorType}",
                                    LocalizationDB.Dynamic("서버 요청이 실패했습니다.\\n네트워크 상태를 점검해주세요."),
                                    "확인",
                                    "취소",
                                    OnClickShowNickNamePopUp,
                                    OnClickShowNickNamePopUp
                                );
                                break;
                        }
                    }
                    else
                    {
                        // Yes starts RequestMakeNickName with the same name, and No reopens the
                        // input popup.
                        PopUpControl.inst.TwoButtonAlert(
                            LocalizationDB.Dynamic("닉네임 확인"),
                            Korean.ReplaceJosa(LocalizationDB.StringFormat("{0}(으)로 할까요?", nickName)),
                            () => { StartCoroutine(RequestMakeNickName(nickName)); },
                            () => { OnClickShowNickNamePopUp(); }
                        );
                    }
                });
            }
        }

        private IEnumerator RequestMakeNickName(string nickName)
        {
            // Posts to the current user's resource, resending the listed LobbyResult.user settings
            // along with the new nickname.
            string url = ApiConstants.Url("/users/{0}", LobbyResult.user.userNum);
            using (HttpRequest req = HttpRequestFactory.Post(url,
                new KeyValueList(
                    "activeCharacterNum", LobbyResult.user.activeCharacterNum,
                    "receivePushMsg", LobbyResult.user.receivePushMsg,
                    "termsAgree", LobbyResult.user.termsAgree,
                    "bgm", LobbyResult.user.bgm,
                    "soundEffect", LobbyResult.user.soundEffect,
                    "lastword", LobbyResult.user.lastword,
                    "watchword", LobbyResult.user.watchword,
                    "appLanguageCode", LobbyResult.user.appLanguageCode,
                    "tutorialProgress", LobbyResult.user.tutorialProgress,
                    "nickname", nickName
                ).ToHashtable()))
            {
                yield return StartCoroutine(req);
                RequestDelegate.request<UserApi.ModifyResult>(req, (err, res) =>
                {
                    if (err != null)
                    {
                        ArchLogger.Log($"[S] 닉네임 변경실패");
                        ArchLogger.Error(err.message);

                        switch (err.errorType)
                        {
                            // The server can still refuse the name at this step, and then shows
                            // the same message as the existence check.
                            case ErrorType.UNAVAILABLE_NICKNAME:
                                PopUpControl.inst.CustomSimplePopup(
                                    ButtonCountType.ONE,
                                    LocalizationDB.Dynamic("존재하는 닉네임"),
                                    LocalizationDB.Dynamic("닉네임이 이미 존재합니다."),
                                    "확인",
                                    "취소",
                                    OnClickShowNickNamePopUp,
                                    OnClickShowNickNamePopUp
                                );
                                break;

                            default:
                                PopUpControl.inst.CustomSimplePopup(
                                    ButtonCountType.ONE, 
                                    $"[ERROR]{err.errorType}",
                                    LocalizationDB.Dynamic("서버 요청이 실패했습니다.\\n네트워크 상태를 점검해주세요."),
                                    "확인",
                                    "취소",
                                    OnClickShowNickNamePopUp,
                                    OnClickShowNickNamePopUp
                                );
                                break;
                        }
                    }
                    else
                    {
                        // Keeps the guard set after success and updates the local nickname only
                        // once the server has accepted it.
                        isClickedRequestNickName = true;
                        LobbyResult.user.nickname = nickName;
                        // Fades out the popup object through its FadeControl before marking the
                        // flow finished.
                        PopUpControl.inst.gameObject.GetComponent<FadeControl>().FadeOut();
                        nicknameFinish = true;
                    }
                });
            }
        }


    }
}
