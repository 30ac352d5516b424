/// <summary>
/// Calls a scene must answer: intro and start, reconnect, action logs, clock and player status,
/// sounds, and the end of a match by win, exit or surrender.
/// </summary>
public interface SceneState
{
    void IntroEnd();
    void RestartUI();
    void ReadyGame();
    void SkipIntro();
    void Reconnect();
    string[] SetIntroText();
    void MakeActionLog(AllLogType type, string message, string emoji = "");
    int GetLogVeteran();
	void ShowTime(int time);
    void UpdatePlayerStatus(System.Collections.Generic.List<BlackSurvival.Model.FieldCharacterStatus> fieldCharacterStatus);
    void WinEnd(string userNick);
    void Exit(BlackSurvival.Model.DeadReasonResult deadReasonResult);
    void GiveUp();
	string AliveCount();
    void PlayEffectSound(EventEffectType effectType, FieldTypeData data);
}
