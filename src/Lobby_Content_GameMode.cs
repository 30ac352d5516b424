/*
 * Wraps one game-mode card in the lobby. init finds the card's labels, sprites and lock objects by
 * child path and hooks its button. After that, the Change methods restyle the card and
 * SetCallbackClick decides what a click does. The decorators and the per-mode Init classes drive
 * the card through these methods. It also offers a coroutine check against BattleApi of whether
 * the beta mode can be entered.
 */
using UnityEngine;
using System;
using System.Collections;
using BlackSurvival;
using BlackSurvival.Model;

public class Lobby_Content_GameMode : MonoBehaviour
{
  UILabel modeName, desc, subDesc;
  GameObject lock_Wire, iconLock;
  UISprite sprChange_Wire, sprBG;
  GameObject objLock_Wires;
  Action clickCallback;

  UIEventListener clickListener;
  /// <summary>
  /// init must run once before any other method: the fields are null until then. Each extra call
  /// adds another onClick subscription, so the callback would then fire once per subscription.
  /// </summary>
  public void init()
  {
    modeName = transform.FindChild("Label_GameMode_Name").GetComponent<UILabel>();
    desc = transform.FindChild("Label_GameMode_Desc").GetComponent<UILabel>();
    subDesc = transform.FindChild("Label_GameMode_Sub_Desc").GetComponent<UILabel>();
    iconLock = transform.FindChild("Icon_GameMode_Wire_Frame_Lock").gameObject;
    sprChange_Wire = transform.FindChild("Obj_Wire_Frames_UnLock/Spr_GameMode_Wire_Frame_Change").GetComponent<UISprite>();
    sprBG = transform.FindChild("Bg_GameMode").GetComponent<UISprite>();
    objLock_Wires = transform.FindChild("Obj_Wire_Frames_Lock").gameObject;
    clickListener = transform.FindChild("Btn_GameMode_Frame").GetComponent<UIEventListener>();
    clickListener.onClick += OnClickGameMode;
  }
  public void SetCallbackClick(Action callback)
  {
    if(null != clickCallback)
      clickCallback = null;
    // Only one callback is kept; a later call replaces the earlier one.
    clickCallback = callback;
  }
  public void ChangeName(string text)
  {
    modeName.text = text;
  }

  public void ChangeDesc(string text)
  {
    desc.text = text;
  }

  public void ChangeSubDesc(string text)
  {
    subDesc.text = text;
  }

  public void ChangeTextColor(Color32 _nameColor, Color32 _descColor)
  {
    modeName.color = _nameColor;
    desc.color = _descColor;

  }

  public void ChangeBg(string spriteName, string AltasName)
  {
    // For example, spriteName "Rank" selects the sprite "Lobby_StartOpt_Btn_Rank".
    sprBG.spriteName = string.Format("Lobby_StartOpt_Btn_{0}", spriteName);
  }

  public void ChangeLockStatus(bool isLock)
  {
    // Lock status also sets both text colors, so any ChangeTextColor applied before it is
    // overwritten.
    if(isLock)
    {
      sprChange_Wire.atlas = Resources.Load("Atlas/Common", typeof(UIAtlas)) as UIAtlas;
      sprChange_Wire.spriteName = "Lobby_Verse_Modeselect_Frame_Wire_01";
      // This dims the background to 30 percent grey for the locked look.
      sprBG.color = new Color(0.3f, 0.3f, 0.3f);
      iconLock.SetActive(true);
      objLock_Wires.SetActive(true);
      ChangeTextColor(new Color32(196,0,0,255), new Color32(255,0,0,255));
    }
    else
    {
      sprChange_Wire.atlas = Resources.Load("Atlas/LobbyUI_1st", typeof(UIAtlas)) as UIAtlas;
      sprChange_Wire.spriteName = "Lobby_Verse_Modeselect_Frame_Wire_02";
      sprBG.color = new Color(1f, 1f, 1f);
      iconLock.SetActive(false);
      objLock_Wires.SetActive(false);
      ChangeTextColor(new Color32(0,0,0,255), new Color32(255,255,255,255));
    }
  }

  public void OnClickGameMode(GameObject _obj)
  {
    ArchLogger.Debug("[OnClickGameMode]");
    if(null != clickCallback)
      clickCallback();
    else
      ArchLogger.Debug("[OnClickGameMode] click event is null");
  }

	/// <summary>
	/// 클로즈베타 모드에 진입할수 있는지 체크한다. GUI 이벤트 액션이 없는 패킷을 호출한다.
	/// </summary>
	public void CheckEnterableBetaMode(Action<BattleTime> callback, bool isClicked)
  {
    StartCoroutine(IsEnterableBetaMode(callback, isClicked));
  }

  public IEnumerator IsEnterableBetaMode(Action<BattleTime> callback, bool isClicked)
  {
    MonoBehaviourInstance<Lobby_Request_Manager>.inst.LoadingOn();

    Valvador.Http.HttpRequest req = BattleApi.IsEnterableBetaMode();

    yield return RequestDelegate.requestCoroutine<BattleApi.BattleEnterableResult>(req, (err, res)=>{
			MonoBehaviourInstance<Lobby_Request_Manager>.inst.LoadingOff();
      // On a click, an error or a time outside the entry window ends here without calling back;
      // otherwise the callback gets res.timeRange directly.
      if (isClicked) {
        if (err != null) return;
        string msg = string.Empty;
        if(res.timeRange.IsEnterableTime(out msg) == false) return;
      }
      if(callback!=null) callback(res.timeRange);
      
    });
	}
}
