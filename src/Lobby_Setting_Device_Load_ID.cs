/*
 * Panel where the player types a code shown on another device and asks the server to accept it. On
 * success, a popup reloads the title scene when the player dismisses it. InitConnectObject binds
 * the labels and fills in their localized text. It must run before Open, OnDisable or
 * OnClickSubmit, because all three read labelInputKey. Open clears the typed code and shows the
 * panel through LayerControl. OnDisable clears it again, so an old code is never shown the next
 * time the panel opens.
 */
#region

using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;

#endregion

using Valvador;
using Valvador.Http;
using Newtonsoft.Json;

public class Lobby_Setting_Device_Load_ID : Lobby_Panel_Parent {
	/// <summary>
	/// Backing field for Instance; it is only set from outside, through the Instance setter.
	/// </summary>
	private static Lobby_Setting_Device_Load_ID instance;

	private UILabel labelTitle;
	private UILabel labelGuide;
	private UILabel labelGuide2;
	private UILabel labelInputKey;
	private UILabel btnLabel;
	private UIButtonColor btnSubmit;

	#region PublicMethod

	public static Lobby_Setting_Device_Load_ID Instance {
		get => instance;
		set => instance = value;
	}

	public void Open() {
		labelInputKey.text = string.Empty;
		MonoBehaviourInstance<LayerControl>.Instance.ShowPanel(gameObject);
	}

	public void OnDisable() {
		labelInputKey.text = string.Empty;
	}

	private string GetTargetDeviceText() {
		return "IOS";
	}

	/// <summary>
	/// Fills the two placeholders of the transfer warning: true gives the localized label, false
	/// gives the fixed "IOS" text.
	/// </summary>
	private string GetAuthProvider(bool isCurrentlyUse) {
		return isCurrentlyUse ? LocalizationDB.Dynamic("안드로이드") : "IOS";
	}

	/// <summary>
	/// Children are found by path relative to this transform, so these paths must match the panel's
	/// hierarchy.
	/// </summary>
	public void InitConnectObject() {
		labelTitle = GameUtil.Bind<UILabel>(transform, "title");
		labelTitle.text = LocalizationDB.StringFormat("{0}에서 가져오기", GetTargetDeviceText());

		labelGuide = GameUtil.Bind<UILabel>(transform, "bg_guide/label_guide");
		labelGuide.text = LocalizationDB.StringFormat("{0} 기기 화면에 표시 된 인증코드를 입력해주세요.", GetTargetDeviceText());

		labelInputKey = GameUtil.Bind<UILabel>(transform, "input_key/label_input_key");
		labelInputKey.text = string.Empty;

		btnSubmit = GameUtil.Bind<UIButtonColor>(transform, "btn_confirm");
		btnLabel = GameUtil.Bind<UILabel>(transform, "btn_confirm/label_btn_confirm");

		labelGuide2 = GameUtil.Bind<UILabel>(transform, "bg_guide2/label_guide");
		labelGuide2.text = LocalizationDB.StringFormat("주의 : {0}로 이전이 완료되면, 기존 {1} 기기의 계정 정보는 모두 삭제되며 복구가 불가능합니다.", GetAuthProvider(true), GetAuthProvider(false));
	}

	/// <summary>
	/// The label colour is changed together with the button state, so the text stays white on a
	/// usable button and gray on a disabled one.
	/// </summary>
	private void SetSubmitButtonEnable(bool isEnabled) {
		if (isEnabled) {
			btnLabel.color = Color.white;
			btnSubmit.SetState(UIButtonColor.State.Normal, true);
		} else {
			btnLabel.color = Color.gray;
			btnSubmit.SetState(UIButtonColor.State.Disabled, true);
		}
	}

	public void OnClickSubmit() {
		// An empty code returns at once, with no request and no message.
		if (labelInputKey.text.Length <= 0) {
			return;
		}

		// The typed text goes straight into the path; for example, user 42 with code ABCD requests
		// /users/42/receiveValidationCode/ABCD.
		string uri = string.Format("/users/{0}/receiveValidationCode/{1}", LobbyResult.user.userNum, labelInputKey.text);
		RequestDelegate.request<ReceiveValidation>(HttpRequestFactory.Get(ApiConstants.Url(uri), null),
			(err, res) => {
				// A transport or server error shows err.message. A reply with success false means
				// the code did not match or has expired.
				if (err != null) {
					PopUpControl.inst.Alert(err.message, LocalizationDB.Dynamic("서버 연결에 실패했습니다. 잠시 후 다시 시도해주세요."));
				} else {
					if (res.success) {
						// The title scene reloads only when the popup's callback runs, not at the
						// moment the reply arrives.
						PopUpControl.inst.Error(LocalizationDB.Dynamic("성공"), LocalizationDB.Dynamic("계정 이전에 성공했습니다. 게임을 재시작합니다."), () => GlobalData.LoadTitleScene());
					} else {
						PopUpControl.inst.Alert(LocalizationDB.Dynamic("실패"), LocalizationDB.Dynamic("코드가 맞지 않습니다. 잘못 입력했거나 유효기간이 지났는지 확인해주세요."));
					}
				}
			});
	}

	public void RefeshTotalUIDataInThisPanel() { }

	/// <summary>
	/// Plays the click sound, then closes whichever panel LayerControl holds last.
	/// </summary>
	public void OnClickClose(GameObject gameObject) {
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
		MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel();
	}

	#endregion

	/// <summary>
	/// Reply shape for the validation request; only success is read.
	/// </summary>
	private class ReceiveValidation {
		public bool success;
	}
}
