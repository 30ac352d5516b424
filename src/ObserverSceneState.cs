/*
 * Spectator counterpart of IngameSceneState: the same scene actions are routed to the
 * Ingame_Observer panel, the observer effect UI and the socket's observer calls instead of the
 * player's UI. The intro, restart and ready steps all open the observer panel, and reconnecting
 * does nothing. The end-of-game methods leave or end observing rather than show a win or loss
 * screen.
 */
using System;
using System.Collections.Generic;
using BlackSurvival.Model;

class ObserverSceneState : SceneState
{
	public void IntroEnd()
	{
		Ingame_Socket.Instance.SendChatMessage ("관전자인사말", ChatType.Observer);
	}

	public void RestartUI () {
		IngamePanelManager.inst.openPanel (Ingame_Panel<Ingame_Observer>.inst);
	}

	public void SkipIntro () {
		IngamePanelManager.inst.openPanel (Ingame_Panel<Ingame_Observer>.inst);
		IntroEffect.Instance.Clear (false);
	}

	public void ReadyGame (){
		// The game status is set to Idle before the observer panel opens and the intro effect is
		// cleared.
		Ingame.inst.game.gameStatus = GameContext.IngameStatus.Idle;
		IngamePanelManager.inst.openPanel (Ingame_Panel<Ingame_Observer>.inst);
		IntroEffect.inst.Clear (false);
	}

	/// <summary>
	/// Nothing is reset on reconnect for observers.
	/// </summary>
	public void Reconnect () {
	}

	public string[] SetIntroText () {
		var result = new string[4];
		result [0] = LocalizationDB.Dynamic ("실험체들의 데이터 입력 완료");
		result [1] = LocalizationDB.Dynamic ("각 지역의 CCTV 작동 확인 완료");
		result [2] = LocalizationDB.Dynamic ("모니터링 시스템 점검 완료");
		// The first three lines are observer-specific text. The fourth reuses the same Intro4
		// entry as the player intro.
		result [3] = LocalizationControl.GetTextData (eTextPath_01.Game_Process, eTextPath_02.Intro, "Intro4");
		return result;
	}

	public void MakeActionLog (AllLogType type, string message, string emoji = "") {
		if (Ingame_Panel<Ingame_Observer>.inst != null)
			Ingame_Panel<Ingame_Observer>.inst.MakeChatLog (type, message, emoji);
	}

	public int GetLogVeteran () {
		// Returns a fixed 999 in place of the player's random value of 0 to 2.
		return 999;
	}

	public void ShowTime (int time) {
		if (Ingame_Panel<Ingame_Observer>.inst != null)
			Ingame_Panel<Ingame_Observer>.inst.ShowTime (time);
	}

	public void UpdatePlayerStatus (List<FieldCharacterStatus> fieldCharacterStatus) {
		if (Ingame_Panel<Observer_Result>.inst != null) {
			Ingame_Panel<Observer_Result>.inst.UpdatePlayerStatus (fieldCharacterStatus);

			// When no entry has rank 1, the panel is set up with no winner and only the total
			// count.
			if( fieldCharacterStatus.Exists(x => x.rank == 1) == false ) { // Rank 1 == false
				ArchLogger.Error( "NOT 1ST" );
				Ingame_Panel<Observer_Result>.inst.SetBasicPanel(null, fieldCharacterStatus.Count);	
				return;
			}

			int rank1CharacterCount = fieldCharacterStatus.FindAll(x => x.rank == 1).Count;

			// A tie for first also passes null, so only a single rank-1 entry is shown as the
			// winner. E.g. ranks 1,2,3 pass the rank-1 entry with count 3, while ranks 1,1,3 pass
			// null with count 3.
			if( rank1CharacterCount > 1) { //중복된 1등
				Ingame_Panel<Observer_Result>.inst.SetBasicPanel(null, fieldCharacterStatus.Count);
			}
			else {
				FieldCharacterStatus rankFirst = fieldCharacterStatus.Find(x => x.rank == 1);
				Ingame_Panel<Observer_Result>.inst.SetBasicPanel (rankFirst, fieldCharacterStatus.Count);	
			}
		}
	}
	
	public void WinEnd (string userNick) {
		// The winner's nickname is ignored. Any win notification ends observing, with the mode
		// marked PLAYEND before the socket is told.
		GlobalData.ModeStatus = GameMode.PLAYEND;
		Ingame_Socket.Instance.ObserverEnd();
	}
	
	public void Exit (DeadReasonResult deadReasonResult) {
		// The dead reason is ignored, and leaving the room is the only action.
		Ingame_Socket.Instance.LeftRoom (true);
	}
	
	public void GiveUp () {
		if (Ingame_Panel<Ingame_Observer>.inst != null)
			Ingame_Panel<Ingame_Observer>.inst.OnClickGiveUp ();
	}

	public string AliveCount () {
		// Shows GetAliveCount unchanged, without the +1 that the player version adds.
		return LocalizationDB.StringFormat ("[C9C9C9]남아 있는 실험체는 [FFFFFF]{0}명[-]입니다.[-]", Ingame.inst.game.GetAliveCount());
	}

	public void PlayEffectSound (EventEffectType effectType, FieldTypeData data) {
		// Only NOISY and SCREAM map to an observer effect. Other types are ignored.
		if (effectType == EventEffectType.NOISY) {
			Observer_EffectUI.Instance.Show (Observer_EffectUI.ObserverEffectType.NOISY);
		} else if (effectType == EventEffectType.SCREAM) {
			Observer_EffectUI.Instance.Show (Observer_EffectUI.ObserverEffectType.SCREAM);
		}
	}
}
