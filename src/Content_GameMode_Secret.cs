/*
 * Three lobby cards share one setup here. Each Init gives the card the "Secret" background, its
 * own title and description, and an unlocked frame. Each click callback records a play mode on
 * GlobalData and then asks Lobby_Request_Manager for the ready-item list and panel. Hidden and
 * Observer both select PlayMode.HIDDEN and differ only in the observer flag they pass to
 * Lobby_Ready_Duel, while AI selects PlayMode.AI.
 */
using UnityEngine;
using BlackSurvival;
using BlackSurvival.Model;
using Decorator_GameMode;

public class Lobby_Content_GameMode_Hidden : Content_GameMode{
  public void Init(Lobby_Content_GameMode baseClass, MultiDeco _mutiDeco)
  {
    _mutiDeco.ChangeSprtie(baseClass, "Secret", "Front");
    _mutiDeco.ChangeText(baseClass, LocalizationDB.Dynamic("비공개 대전"), LocalizationDB.Dynamic("친구들과 우정파괴 게임을 진행합니다(업적, 실험일지 조건 달성 불가능)"), string.Empty);
    _mutiDeco.ChangeLock_Wire(baseClass, false);
    baseClass.SetCallbackClick(() => {
      GlobalData.playMode = PlayMode.HIDDEN;
      // False is passed explicitly because Lobby_Ready_Duel.Instance is shared with the Observer
      // card, whose click sets the flag to true.
      Lobby_Ready_Duel.Instance.SetSelectedObserver(false);
      MonoBehaviourInstance<Lobby_Request_Manager>.Instance.GetReadyItemListAndShowPanel();
    });
  }
}

public class Lobby_Content_GameMode_Observer : Content_GameMode{
  public void Init(Lobby_Content_GameMode baseClass, MultiDeco _mutiDeco)
  {
    _mutiDeco.ChangeSprtie(baseClass, "Secret", "Front");
    _mutiDeco.ChangeText(baseClass, LocalizationDB.Dynamic("관전 모드"), LocalizationDB.Dynamic("관전 게임을 진행합니다(업적, 실험일지 조건 달성 불가능)"), string.Empty);
    _mutiDeco.ChangeLock_Wire(baseClass, false);
    baseClass.SetCallbackClick(() => {
      GlobalData.playMode = PlayMode.HIDDEN;
			// Passing true is the only difference from the Hidden card's callback.
			Lobby_Ready_Duel.Instance.SetSelectedObserver(true);
      MonoBehaviourInstance<Lobby_Request_Manager>.Instance.GetReadyItemListAndShowPanel();
    });
  }
}

public class Lobby_Content_GameMode_AI : Content_GameMode{
  public void Init(Lobby_Content_GameMode baseClass, MultiDeco _mutiDeco)
  {
    _mutiDeco.ChangeSprtie(baseClass, "Secret", "Front");
    _mutiDeco.ChangeText(baseClass, LocalizationDB.Dynamic("싱글 대전"), LocalizationDB.Dynamic("AI와 함께 마음 편히 연습해보세요.(업적, 실험일지 조건 달성 불가능)"), string.Empty);
    _mutiDeco.ChangeLock_Wire(baseClass, false);
    baseClass.SetCallbackClick(() => {
      GlobalData.playMode = PlayMode.AI;
			Lobby_Ready_Duel.Instance.SetSelectedObserver(false);
      MonoBehaviourInstance<Lobby_Request_Manager>.Instance.GetReadyItemListAndShowPanel();
    });
  }
}
