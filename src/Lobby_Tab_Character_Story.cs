/*
 * Fills the character story panel from LobbyResult.selectedChar and opens the experiment record
 * only for purchased characters. InitConnectObject must run before RefeshTotalUIDataInThisPanel,
 * because SetStory writes to the labels it caches.
 */
using UnityEngine;
using System;
using BlackSurvival.Model;

public class Lobby_Tab_Character_Story : MonoBehaviour {
	private static Lobby_Tab_Character_Story instance;
	public static Lobby_Tab_Character_Story Instance{
		get {return instance;}
		set{ instance = value;}
	}
	private UILabel title;
	private UILabel story;
	public void InitConnectObject(){
		title = gameObject.transform.FindChild("Profile_Character").GetComponent<UILabel>();
		story = gameObject.transform.FindChild("Story_Character").GetComponent<UILabel>();
	}

	public void RefeshTotalUIDataInThisPanel(){
		SetStory ();
	}

	private void SetStory(){
		// Literal backslash-n pairs in the full name become spaces, so the title stays on one
		// line.
		title.text = LobbyResult.selectedChar.CharData.FullName.Replace("\\n", " ");
		story.text = string.Format("{0}\n\n{1}", LobbyResult.selectedChar.CharData.Profile, LobbyResult.selectedChar.CharData.Story);
	}

	public void OnclickGoRecord(){
		// Trial or unowned characters are sent back to the status tab with an alert and are not
		// marked as read.
		if (LobbyResult.selectedChar.characterPurchaseType == CharacterPurchaseType.TRIAL || LobbyResult.selectedChar.characterPurchaseType == CharacterPurchaseType.NONE)
		{
			Lobby_Tab_Character.Instance.ReturnStatusTab();
			
			PopUpControl.inst.AlertNoCallback(LocalizationDB.Dynamic("구입한 캐릭터만 실험일지를 열람할 수 있습니다."));
			return;
		}

		LobbyResult.SetCharacterRecordRead((int)LobbyResult.selectedChar.characterNum);
		Lobby_Experiment_Scenario.Instance.OnJumpRecord(LobbyResult.selectedChar);
	}
}
