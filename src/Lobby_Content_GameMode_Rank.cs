/*
 * Sets up the rank card, which is unlocked only when PlayModeExtension.IsEnterableLeague accepts
 * the user's league for PlayMode.RANK. Clicks on the unlocked card store RANK and request the
 * ready-item panel, while clicks on the locked card show an alert.
 */
using UnityEngine;
using BlackSurvival;
using BlackSurvival.Model;
using Decorator_GameMode;

public class Lobby_Content_GameMode_Rank : Content_GameMode{
  public void Init(Lobby_Content_GameMode baseClass, MultiDeco _mutiDeco)
  {
    _mutiDeco.ChangeSprtie(baseClass, "Rank", "Front");
    // The league is checked only here, so a league change shows on the card only after Init runs
    // again.
    if(PlayModeExtension.IsEnterableLeague(PlayMode.RANK, LobbyResult.user.league))
    {
      _mutiDeco.ChangeText(baseClass, LocalizationDB.Dynamic("랭크 대전"), LocalizationDB.Dynamic("순위에 따라 랭킹포인트가 변동됩니다."), string.Empty);
      _mutiDeco.ChangeLock_Wire(baseClass, false);
      baseClass.SetCallbackClick(() => {
        GlobalData.playMode = PlayMode.RANK;
        MonoBehaviourInstance<Lobby_Request_Manager>.Instance.GetReadyItemListAndShowPanel();
      });
    }
    else
    {
      _mutiDeco.ChangeText(baseClass, LocalizationDB.Dynamic("랭크 대전"), LocalizationDB.Dynamic("육식 리그에서만 참여 가능합니다."), string.Empty);
      _mutiDeco.ChangeLock_Wire(baseClass, true);
      baseClass.SetCallbackClick(() => {
        PopUpControl.inst.Alert(LocalizationDB.Dynamic("진입 불가"), LocalizationDB.Dynamic("육식리그만 진입 가능합니다"), null);
      });
    }
  }
}
