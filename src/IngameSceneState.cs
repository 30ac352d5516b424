/*
 * Carries out the player version of the in-game scene actions, each method handing off to
 * singleton panels and managers such as Ingame_Panel<T>.inst, Ingame_Socket, SearchManager and
 * SoundManager. ObserverSceneState implements the same members for spectators, so a caller holding
 * a SceneState gets player behaviour from this class. Several methods first check that the target
 * panel instance exists and do nothing when it is missing. IntroEnd, RestartUI, Reconnect and
 * SkipIntro call their panels and managers without that check.
 */
using System;
using System.Collections.Generic;
using BlackSurvival.Model;
using UnityEngine;

class IngameSceneState : SceneState
{
	

	public void IntroEnd()
	{
		// Plays the start voice for the player's skin, then shouts the player's watch word to chat
		// through the socket, before any tooltip is built.
		SoundManager.Instance.PlaySoundVoice_Character_InGame (Ingame.inst.player.SkinType, SoundTotalSituation.START, false);
		Ingame_Socket.Instance.SendChatMessage (Ingame.inst.player.GetWatchWord(), ChatType.SHOUT);

		// The starting-weapon tooltip appears only when equipment exists and a weapon is equipped.
		// Otherwise the intro ends with just the voice and the chat message.
		if (Ingame.inst.player.equipments != null) {
			FieldItem weaponItem = Ingame.inst.player.equipments.GetEquipItem(ItemType.WEAPON);
			if (weaponItem != null) {
				string ItemName = weaponItem.ItemData.GetItemName ();
				string itemTypeName = weaponItem.ItemData.GetWeaponTypeName ();
				// The localized template is filled with the weapon's name and weapon type name,
				// then passed through Korean.ReplaceJosa before display.
				var txt = Korean.ReplaceJosa (LocalizationDB.StringFormat ("시작아이템 안내", ItemName, itemTypeName));

				IngameUIManager.inst.ShowTooltip (txt, new Vector2 (-401.7f, -117.9f), 5f, PanelTooltip.ArrowDirection.BOTTOM_LEFT);
			}
		}
		
	}

	/// <summary>
	/// Returns the play UI to its idle searching state: search ready and shown, battle button off,
	/// item popup reset, and the static panels reopened.
	/// </summary>
	public void RestartUI () {
		SearchManager.inst.Ready ();
		Ingame_Panel<Ingame_Basic>.inst.SetActiveSearch (true, string.Empty);
		Ingame_Panel<Ingame_Basic>.inst.SetBtnStatusBattle (false);
		Ingame_Panel<Ingame_ItemPopup>.inst.InitPopupStatus ();
		IngamePanelManager.inst.openAllStaticPanel ();
	}

	public void ReadyGame () {
		if (Ingame_Panel<Ingame_Basic>.inst != null)
			Ingame_Panel<Ingame_Basic>.inst.StartGame (false);
	}

	/// <summary>
	/// Clears screen state left over from before the reconnect: blur, any running battle, the blood
	/// overlay, the battle button and enemy info. It then cancels the search and hides it.
	/// </summary>
	public void Reconnect () {
		BackGroundMapEffect.Instance.SetBlurEffect (false);
		BattleManager.Instance.ForceEndBattle ();
		Ingame_Panel<BloodEffect>.inst.SetStatus (HealthStatus.NORMAL);
		Ingame_Panel<Ingame_Basic>.inst.SetBtnStatusBattle (false);
		Ingame_Panel<Ingame_EnemyInfo>.inst.DisappearUI ();
		SearchManager.inst.CancelSearch ();
		Ingame_Panel<Ingame_Basic>.inst.SetActiveSearch (false, string.Empty);
	}

	/// <summary>
	/// Unlike ReadyGame, this darkens the screen first, passes true to StartGame and does not check
	/// that the panels exist.
	/// </summary>
	public void SkipIntro () {
		Ingame_Panel<MoveMapEffect>.inst.SetupDarkScreen ();
		Ingame_Panel<Ingame_Basic>.inst.StartGame (true);
	}

	public string[] SetIntroText () {
		var result = new string[4];
		result [0] = LocalizationControl.GetTextData (eTextPath_01.Game_Process, eTextPath_02.Intro, "Intro1");
		result [1] = LocalizationControl.GetTextData (eTextPath_01.Game_Process, eTextPath_02.Intro, "Intro2");
		result [2] = LocalizationControl.GetTextData (eTextPath_01.Game_Process, eTextPath_02.Intro, "Intro3");
		result [3] = LocalizationControl.GetTextData (eTextPath_01.Game_Process, eTextPath_02.Intro, "Intro4");
		return result;
	}

	public void MakeActionLog (AllLogType type, string message, string emoji = "") {
		if (Ingame_Panel<Ingame_Basic>.inst != null)
			Ingame_Panel<Ingame_Basic>.inst.MakeActionLog (type, message, emoji);
	}

	/// <summary>
	/// Random.Range with int arguments excludes the upper bound, so the result is 0, 1 or 2.
	/// </summary>
	public int GetLogVeteran () {
		return UnityEngine.Random.Range (0, 3);
	}

	public void ShowTime (int time) {
		if (Ingame_Panel<Ingame_Basic>.inst != null)
			Ingame_Panel<Ingame_Basic>.inst.ShowTime (time);
	}

	public void UpdatePlayerStatus (List<FieldCharacterStatus> fieldCharacterStatus) {
		if (Ingame_Panel<Ingame_Result>.inst != null)
			Ingame_Panel<Ingame_Result>.inst.UpdatePlayerStatus (fieldCharacterStatus);
	}

	public void WinEnd (string userNick) {
		// A null or empty nickname is logged as a warning and the notification is dropped.
		if (string.IsNullOrEmpty (userNick)) {
			ArchLogger.Warning ("[Notification.Win] null parameter");
			return;
		}

		// Only the client whose own nickname equals the winner's starts the win sequence. Every
		// other player does nothing here.
		if (userNick.Equals (Ingame.inst.player.GetMyNickname ())) {
			Ingame_Socket.Instance.StartWin (userNick);
		}
	}

	public void Exit (DeadReasonResult deadReasonResult) {
		ArchLogger.Debug ("[ExitRoom SUCCESS]");

		// Each step is skipped when its singleton is absent. The dead reason is set on the effect
		// before GameLose runs.
		if (MonoBehaviourInstance<Ingame_MainCollider>.Instance != null)
			MonoBehaviourInstance<Ingame_MainCollider>.Instance.Close ();
		
		if (Ingame_Panel<GameOverEffect>.inst != null) {
			Ingame_Panel<GameOverEffect>.inst.SetupDeadResult (deadReasonResult);
			Ingame_Panel<GameOverEffect>.inst.GameLose ();
		}
	}

	public void GiveUp ()
	{
		// Closing an open popup takes priority, so the give-up prompt is offered only when no
		// popup is open.
		if (PopUpControl.inst.IsOpen ()) {
			PopUpControl.inst.ClosePopUp ();
			return;
		}
		if (Ingame_Panel<Ingame_Basic>.inst != null) {
			Ingame_Panel<Ingame_Basic>.inst.OnPopupGiveup();
		}
	}

	public string AliveCount () {
		// The number shown is one more than GetAliveCount returns, e.g. 4 is shown as 5, whereas
		// the observer version shows the raw value.
		return LocalizationDB.StringFormat ("[C9C9C9]남아 있는 생존자는 [FFFFFF]{0}명[-]입니다.[-]", Ingame.inst.game.GetAliveCount() + 1);
	}

	public void PlayEffectSound (EventEffectType effectType, FieldTypeData data) {

		// Only NOISY and SCREAM produce an effect. Other types and the data argument are ignored.
		switch (effectType) {
		case EventEffectType.NOISY:
			if (Ingame_Panel<EventEffect>.inst != null) {
				Ingame_Panel<EventEffect>.inst.AddNewEventEffect (EventEffectType.NOISY);
			}
			break;

		case EventEffectType.SCREAM:
			if (Ingame_Panel<EventEffect>.inst != null) {
				Ingame_Panel<EventEffect>.inst.AddNewEventEffect (EventEffectType.SCREAM);
			}
			break;
		}
	}
}
