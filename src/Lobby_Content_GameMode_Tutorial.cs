/*
 * Sets up the always-unlocked story card. A click shows the practice detail panel in Tutorial mode
 * on scenario "10101", and clearing that scenario is what unlocks the card set up in
 * Lobby_Content_GameMode_MakingPractice.
 */
using UnityEngine;
using BlackSurvival;
using BlackSurvival.Model;
using Decorator_GameMode;

public class Lobby_Content_GameMode_Tutorial : Content_GameMode{
  public void Init(Lobby_Content_GameMode baseClass, MultiDeco _mutiDeco)
  {
    _mutiDeco.ChangeSprtie(baseClass, "Story", "Front");
    _mutiDeco.ChangeText(baseClass, LocalizationDB.Dynamic("튜토리얼"), LocalizationDB.Dynamic("혼자서 배경스토리를 즐기며 연습할 수 있습니다."), string.Empty);
    _mutiDeco.ChangeLock_Wire(baseClass, false);
    baseClass.SetCallbackClick(() => {
      MonoBehaviourInstance<LayerControl>.Instance.ShowPanel(Lobby_Practice_Detail.Instance.gameObject);
      Lobby_Practice_Detail.Instance.SetPlayMode(Lobby_Practice_Detail.ScenarioMode.Tutorial);
      Lobby_Practice_Detail.Instance.SetStatus(GameDB.scenario.GetScenario("10101"));
    });
  }
}
