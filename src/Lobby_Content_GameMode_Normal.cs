/*
 * Sets up the always-unlocked normal-match card, whose click stores PlayMode.NORMAL on GlobalData
 * and requests the ready-item list and panel, without touching the observer flag that the other
 * match cards set.
 */
using UnityEngine;
using BlackSurvival;
using BlackSurvival.Model;
using Decorator_GameMode;

public class Lobby_Content_GameMode_Normal : Content_GameMode{
  public void Init(Lobby_Content_GameMode baseClass, MultiDeco _mutiDeco)
  {
    _mutiDeco.ChangeSprtie(baseClass, "Normal", "Front");
    _mutiDeco.ChangeText(baseClass, LocalizationDB.Dynamic("일반 대전"), LocalizationDB.Dynamic("다른 플레이어들과의 대결에 부담 없이 참여합니다."), string.Empty);
    _mutiDeco.ChangeLock_Wire(baseClass, false);
    baseClass.SetCallbackClick(() => {
      GlobalData.playMode = PlayMode.NORMAL;
      MonoBehaviourInstance<Lobby_Request_Manager>.Instance.GetReadyItemListAndShowPanel();
    });
  }
}
