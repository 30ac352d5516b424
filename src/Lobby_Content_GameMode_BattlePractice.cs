/*
 * Sets up a practice card from task 70101 in LobbyResult.taskSummaries. When the task is playable,
 * the card is unlocked and a click opens the PRACTICE scenario act panel. Otherwise the card is
 * locked, and both its description and its click alert name the task that must be finished.
 */
using UnityEngine;
using System;
using BlackSurvival;
using BlackSurvival.Model;
using Decorator_GameMode;

public class Lobby_Content_GameMode_BattlePractice : Content_GameMode{
  public void Init(Lobby_Content_GameMode baseClass, MultiDeco _mutiDeco)
  {
    _mutiDeco.ChangeSprtie(baseClass, "Secret", "Front");
    TaskSummary battle_1 = new TaskSummary();
    // A missing task, or any exception from the lookup, shows an alert with the exception message
    // and returns. The card is then left with its background set but with no text, lock state or
    // callback from this Init.
    try {
      battle_1 = LobbyResult.taskSummaries.Find(x => x.taskNum == 70101);
      if (battle_1 == null) throw new System.Exception("failed to find");
    } catch (System.Exception ex) {
      PopUpControl.inst.Alert(LocalizationDB.Dynamic("알림"), 
        LocalizationDB.Dynamic("상급훈련1장 정보를 찾는데 실패했습니다")+ex.Message, null);
	  return;
    }

    if(battle_1.playable)
    {
      _mutiDeco.ChangeText(baseClass, LocalizationDB.Dynamic("상급훈련"), LocalizationDB.Dynamic("PvP대전을 충분히 경험 하신 후에 특수 훈련에 도전하세요!"), string.Empty);
      _mutiDeco.ChangeLock_Wire(baseClass, false);
      baseClass.SetCallbackClick(() => {
        MonoBehaviourInstance<Lobby_Request_Manager>.Instance.GetSceanrioTutorialActAndShowPanel(ActType.PRACTICE);
      });
    }
    else
    {
      _mutiDeco.ChangeText(baseClass, LocalizationDB.Dynamic("상급훈련"),
        LocalizationDB.StringFormat("{0}을 완료해야 진행 가능합니다.", battle_1.GetTaskNameStartTerm())
           , string.Empty);
      _mutiDeco.ChangeLock_Wire(baseClass, true);
      baseClass.SetCallbackClick(() => {
        string showLog = LocalizationDB.StringFormat("{0}을 완료해야\\n진행 가능합니다."
          , battle_1.GetTaskNameStartTerm());
        PopUpControl.inst.Alert(LocalizationDB.Dynamic("알림"), showLog, null);
      });
    }
  }
}
