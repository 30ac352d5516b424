/*
 * Gates this practice card on scenario "10101" being cleared, which is the same scenario the
 * tutorial card opens; both branches use the same background.
 */
using UnityEngine;
using BlackSurvival;
using BlackSurvival.Model;
using Decorator_GameMode;

public class Lobby_Content_GameMode_MakingPractice : Content_GameMode{
  public void Init(Lobby_Content_GameMode baseClass, MultiDeco _mutiDeco)
  {
    if(GameDB.scenario.GetScenario("10101").IsClearedScenario())
    {
      _mutiDeco.ChangeSprtie(baseClass, "Made", "Back");
      _mutiDeco.ChangeText(baseClass, LocalizationDB.Dynamic("전투 훈련"), LocalizationDB.Dynamic("AI를 상대로 기초적인 전투 기술을 연마할 수 있습니다."), string.Empty);
      _mutiDeco.ChangeLock_Wire(baseClass, false);
      // A click opens the practice detail panel in Practice mode on scenario "20001". The cleared
      // check ran once in Init, so the card stays as set until Init runs again.
      baseClass.SetCallbackClick(() => {
        MonoBehaviourInstance<LayerControl>.Instance.ShowPanel(Lobby_Practice_Detail.Instance.gameObject);
        Lobby_Practice_Detail.Instance.SetPlayMode(Lobby_Practice_Detail.ScenarioMode.Practice);
        Lobby_Practice_Detail.Instance.SetStatus(GameDB.scenario.GetScenario("20001"));
      });
    }
    else
    {
      _mutiDeco.ChangeSprtie(baseClass, "Made", "Back");
      _mutiDeco.ChangeText(baseClass, LocalizationDB.Dynamic("전투 훈련"), LocalizationDB.Dynamic("튜토리얼을 클리어한 이후에 참여 가능합니다."), string.Empty);
      _mutiDeco.ChangeLock_Wire(baseClass, true);
      // Clicks on the locked card only show an alert.
      baseClass.SetCallbackClick(() => {
        PopUpControl.inst.Alert(LocalizationDB.Dynamic("진입 불가"), LocalizationDB.Dynamic("튜토리얼을 클리어한 이후에\\n진입 가능합니다."), null);
      });
    }
  }
}
