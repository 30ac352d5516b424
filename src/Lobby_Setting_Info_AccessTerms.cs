/*
 * Panel that shows the localized terms-of-access and privacy-policy texts in two scroll views.
 * InitConnectObject finds both labels by path, hides them and fills in their text. They stay
 * hidden until SetActiveOn_AccessTerms_Desc is called; SetActiveFalse_AccessTerms_Desc hides them
 * again, always as a pair. Button clicks are dispatched by the clicked object's name.
 */
#region


using UnityEngine;

#endregion

/// <summary>
/// Lobby_Setting_Info_AccessTerms
/// eles 설정화면에서 정보-접근권한 설명화면
/// </summary>
public class Lobby_Setting_Info_AccessTerms : Lobby_Panel_Parent {
	private static Lobby_Setting_Info_AccessTerms instance;

	#region UI_Info

	private UILabel lbAccessTerms_Desc;
	private UILabel lbAccessTerms_PrivacyPolicy_Desc;

	#endregion

	#region PublicMethod

	public static Lobby_Setting_Info_AccessTerms Instance {
		get => instance;
		set => instance = value;
	}

	public void InitConnectObject() {
		// Both paths must match the hierarchy, because the component is read straight from the
		// result of FindChild.
		lbAccessTerms_Desc = transform.FindChild("Scroll_AccessTerms_Desc/Table_AccessTerms_Desc/Label_AccessTerms_Desc").GetComponent<UILabel>();
		lbAccessTerms_PrivacyPolicy_Desc = transform.FindChild("Scroll_AccessTerms_PrivacyPolicy_Desc/Table_AccessTerms_PrivacyPolicy_Desc/Label_AccessTerms_PrivacyPolicy_Desc").GetComponent<UILabel>();

		// Hidden before the text is set, so neither label is shown until
		// SetActiveOn_AccessTerms_Desc runs.
		SetActiveFalse_AccessTerms_Desc();
		lbAccessTerms_Desc.text = LocalizationControl.GetTextData(eTextPath_01.Lobby_LUI, eTextPath_02.Setting_Info, "Terms_Desc");
		lbAccessTerms_PrivacyPolicy_Desc.text = LocalizationControl.GetTextData(eTextPath_01.Lobby_LUI, eTextPath_02.Setting_Info, "Personal_Desc");
	}

	public void SetActiveOn_AccessTerms_Desc() {
		lbAccessTerms_Desc.gameObject.SetActive(true);
		lbAccessTerms_PrivacyPolicy_Desc.gameObject.SetActive(true);
	}

	public void SetActiveFalse_AccessTerms_Desc() {
		lbAccessTerms_Desc.gameObject.SetActive(false);
		lbAccessTerms_PrivacyPolicy_Desc.gameObject.SetActive(false);
	}

	#region UIDataControl

	/// <summary>
	/// Nothing here changes after InitConnectObject, so a refresh does nothing.
	/// </summary>
	public void RefeshTotalUIDataInThisPanel() {}

	public void OnClickSettingAccessTerms(GameObject _gameObj) {
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);

		// The switch uses the part of the name returned by StringUtil.GetLastIndexString. Only
		// "Close" is handled; any other button just plays the sound.
		switch (StringUtil.GetLastIndexString(_gameObj.name)) {
			case "Close":
				MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel();
				break;
		}
	}

	#endregion

	#endregion
}
