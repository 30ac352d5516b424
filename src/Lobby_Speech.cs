/*
 * Lets the player view and edit two phrases stored on LobbyResult.user, lastword and watchword.
 * InitConnectObject caches the label, input and guide label for each phrase and fills the guides
 * with localized text, and OnEnable then shows the saved phrases and clears both inputs.
 * OnClickSpeech routes clicks to closing the panel or to the two modify methods. Those send text
 * through Lobby_Request_Manager only if it differs from the saved phrase and passes both the
 * character check and the bad-word filter.
 */
using UnityEngine;
using Crosstales.BadWord;

public class Lobby_Speech : Lobby_Panel_Parent
{
	private static Lobby_Speech instance;
	
	////////////////////////////    전투대사 적기
	private UILabel lbSpeechWill_Guide;
	private UILabel lbSpeechBattle_Guide;
	
	private UILabel lbSpeechWill;
	private UILabel lbSpeechBattle;
	
	private UIInput inputSpeechWill;
	private UIInput inputSpeechBattle;
	
	private UILabel lbSpeechPanelTitle;

	public static Lobby_Speech Instance {
		get {
			return instance;
		}set {
			instance = value;
		}
	}
	
	/// <summary>
	/// Must run before the panel is enabled, since the refresh reads these fields.
	/// </summary>
	public void InitConnectObject ()
	{
		// The label and the input for each phrase are found on the same child object.
		lbSpeechWill = this.gameObject.transform.FindChild("UIPart_Will_Speech/Input_Will_Speech").GetComponent<UILabel>();
		lbSpeechBattle = this.gameObject.transform.FindChild("UIpart_Battle_Speech/Input_Battle_Speech").GetComponent<UILabel>();
		
		inputSpeechWill = this.gameObject.transform.FindChild("UIPart_Will_Speech/Input_Will_Speech").GetComponent<UIInput>();
		inputSpeechBattle = this.gameObject.transform.FindChild("UIpart_Battle_Speech/Input_Battle_Speech").GetComponent<UIInput>();
		
		lbSpeechWill_Guide = this.gameObject.transform.FindChild("UIPart_Will_Speech/Label_Wiil_Speech_Guide").GetComponent<UILabel>();
		lbSpeechBattle_Guide = this.gameObject.transform.FindChild("UIpart_Battle_Speech/Label_Battle_Speech_Guide").GetComponent<UILabel>();
		
		lbSpeechPanelTitle = this.gameObject.transform.FindChild ("Label_Speech_Title").GetComponent<UILabel>();
		
		lbSpeechWill_Guide.text = LocalizationDB.Dynamic ("Lobby_LUI/Chat/Input_Will");
		lbSpeechBattle_Guide.text = LocalizationDB.Dynamic ("Lobby_LUI/Chat/Input_Greeting");		
	}
	
	void OnEnable ()
	{
		RefeshTotalUIDataInThisPanel();
	}
	
	/// <summary>
	/// Shows the saved phrases in the labels and empties both input values.
	/// </summary>
	public void RefeshTotalUIDataInThisPanel ()
	{
		lbSpeechWill.text = LobbyResult.user.lastword;
		lbSpeechBattle.text = LobbyResult.user.watchword;
		
		inputSpeechWill.value = string.Empty;
		inputSpeechBattle.value = string.Empty;
	}
	
	public void OnClickModifyWill()
	{
		// Empty input is refused with an alert. Input equal to the saved phrase skips the request,
		// and both paths end in the refresh below.
		if (inputSpeechWill.value.Length < 1) {
			PopUpControl.inst.AlertNoCallback(LocalizationDB.Dynamic("유언으로 공백은 사용할 수 없습니다."));
			
		} else if (!LobbyResult.user.lastword.Equals (inputSpeechWill.value)) {

			ArchLogger.Log ("[Speech] 유언 요청 = Before : " + inputSpeechWill.gameObject.GetComponent<UILabel> ().text);

			// A true result from IsValidSpeech rejects the text: the input is cleared, an alert is
			// shown, and no request is sent.
			if (StringUtil.IsValidSpeech (inputSpeechWill.gameObject.GetComponent<UILabel> ().text)) {
				inputSpeechWill.value = string.Empty;
				PopUpControl.inst.AlertNoCallback(LocalizationDB.Dynamic("특수문자가 포함되어 있습니다."));
				return;
			}
			
			if (BadWordController.Instance.IsBadWord (inputSpeechWill.gameObject.GetComponent<UILabel> ().text, "Korean_Chat")) {
				inputSpeechWill.value = string.Empty;
				PopUpControl.inst.Warning (LocalizationDB.Dynamic("금지 단어가 포함되어 있습니다."));
				return;
			}

			// The text sent is read from the UILabel on the input's object, the same component
			// cached as lbSpeechWill.
			Lobby_Request_Manager.Instance.SetSpeechWill (inputSpeechWill.gameObject.GetComponent<UILabel> ().text);
		}
		
		RefeshTotalUIDataInThisPanel ();
	}
	
	public void OnClickModifyBattle()
	{
		// Empty input shows no alert here and goes straight to the refresh.
		if (inputSpeechBattle.value.Length < 1) {
		} else if (!LobbyResult.user.watchword.Equals (inputSpeechBattle.value)) {
			
			ArchLogger.Log ("[Speech] 전투대사 요청 = Before : " + inputSpeechBattle.gameObject.GetComponent<UILabel> ().text);

			if (StringUtil.IsValidSpeech (inputSpeechBattle.gameObject.GetComponent<UILabel> ().text)) {
				inputSpeechBattle.value = string.Empty;
				PopUpControl.inst.AlertNoCallback(LocalizationDB.Dynamic("특수문자가 포함되어 있습니다."));
				return;
			}
			
			if (BadWordController.Instance.IsBadWord (inputSpeechBattle.gameObject.GetComponent<UILabel> ().text, "Korean_Chat")) {
				inputSpeechBattle.value = string.Empty;
				PopUpControl.inst.Warning (LocalizationDB.Dynamic("금지 단어가 포함되어 있습니다."));
				return;
			}

			Lobby_Request_Manager.Instance.SetSpeechBattle (inputSpeechBattle.gameObject.GetComponent<UILabel> ().text);			
		}
		
		RefeshTotalUIDataInThisPanel ();
	}

	private void OnClickSpeech (GameObject _gameObj)
	{
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
		
		var name = _gameObj.name.GetLastIndexString ();
		switch (name) {
		case "Close":
			LayerControl.Instance.CloseLastPanel ();
			break;
		case "ModifyWill":
			OnClickModifyWill ();
			break;
		case "ModifyBattle":
			OnClickModifyBattle ();
			break;
		}
	}
}
