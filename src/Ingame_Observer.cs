/*
 * Drives the observer-mode HUD panel. On wake it binds the chat and map buttons, the timer label
 * and the scene's popup controller. On init it parks both buttons at x = 740 and starts the
 * background music. On open it slides them to x = 530, opens the user list, initialises the
 * effect, chat and battle-log UIs and starts polling the socket once a second. Chat text is routed
 * both to the overlay chat log and to the chatting panel.
 */
using UnityEngine;
using System;
using BlackSurvival.Model;
using Newtonsoft.Json;

public class Ingame_Observer : Ingame_Panel<Ingame_Observer>
{
	public const float READY_POS_X = 740f;
    public const float DEFAULT_POS_X = 530f;

    GameObject chat_btn;
    GameObject map_btn;

    UILabel TimeLeft;

	protected override void _Awake()
    {
        this.SetOption(Ingame_Panel<Ingame_Observer>.Options.Closable);
        GlobalData.ModeStatus = GameMode.PLAYING;

		chat_btn = transform.FindChild("Chat_Button").gameObject;
        map_btn = transform.FindChild("Map_Button").gameObject;

		TimeLeft = transform.FindChild("Timer/TimeLabel").GetComponent<UILabel>();
		
		// Points the static popup instance at the sibling Popup object, so later popups such as
		// the give-up confirm use this scene's controller.
		PopUpControl.inst = transform.parent.FindChild("Popup").gameObject.GetComponent<PopUpControl>();
        PopUpControl.inst.InitConnectObject();
    }
	
    protected override void OnInit()
    {
        Singleton<IngamePanelManager>.inst.deactiveAllPopupPanel();

        chat_btn.transform.localPosition = new Vector3(READY_POS_X, chat_btn.transform.localPosition.y, 0f);
        map_btn.transform.localPosition = new Vector3(READY_POS_X, map_btn.transform.localPosition.y, 0f);

        SoundManager.Instance.PlaySoundBGM(SoundBGMType.C4);

    }

    protected override void OnOpen()
    {
        this.SetOption(Ingame_Panel<Ingame_Observer>.Options.Static);

        ArchLogger.DebugHighlight("OPEN");

        GlobalData.BackKeyStatusInScence = BackKeyStatus.NONE;

        DG.Tweening.ShortcutExtensions.DOLocalMoveX(chat_btn.transform, DEFAULT_POS_X, 0.3f);
        DG.Tweening.ShortcutExtensions.DOLocalMoveX(map_btn.transform, DEFAULT_POS_X, 0.3f);

		Ingame_Panel<Observer_UserList>.inst.open();
		
		// If the battle-log or chat-log UI is missing, the method returns before any of these UIs
		// is initialised, and polling never starts.
		if(MonoBehaviourInstance<Observer_BattleLogUI>.Instance == null)
		{
			ArchLogger.Warning("GM_BattleLogUI is NULL");
			return;
		}
		
		if(MonoBehaviourInstance<Observer_ChatLog>.Instance == null)
		{
			ArchLogger.Warning("Observer_ChatLog is NULL");
			return;
		}
		
		MonoBehaviourInstance<Observer_EffectUI>.Instance.Init();
		MonoBehaviourInstance<Observer_ChatLog>.Instance.Init();
		MonoBehaviourInstance<Observer_BattleLogUI>.Instance.Init();
      	InvokeRepeating("Observe", 1f, 1f);
    }

    public void StopObserve()
    {
        if (IsInvoking("Observe"))
            CancelInvoke("Observe");
    }

    /// <summary>
    /// Runs every second from InvokeRepeating; once the game mode reaches PLAYEND it cancels itself
    /// instead of calling the socket again.
    /// </summary>
    void Observe()
	{
        if (GlobalData.ModeStatus == GameMode.PLAYEND)
        {
            StopObserve();
            return;
        }
        
        Ingame_Socket.Instance.ObserverDetection();
    }

    public void MakeChatLog(AllLogType type, string text, string emoji = "")
    {
        if (string.IsNullOrEmpty(text))
            return;

        // A failure in ReplaceJosa is logged, and the text is still shown unchanged.
        try
        {
            text = Korean.ReplaceJosa(text);
        }
        catch (System.Exception e)
        {
            ArchLogger.Exception(e);
        }

		if(MonoBehaviourInstance<Observer_ChatLog>.Instance != null)
            MonoBehaviourInstance<Observer_ChatLog>.Instance.ShowChatLog(type, text, emoji);

		if(Ingame_Panel<ChattingManager>.inst != null)
			Ingame_Panel<ChattingManager>.inst.MakeChatLog(type, text, emoji);
    }

	/// <summary>
	/// Formats whole seconds as minutes and two-digit seconds, so 125 gives 2:05. A call with
	/// exactly 10 triggers the siren effect and sound, and 0 or less shows 0:00.
	/// </summary>
	public void ShowTime(int _LeftTime)
	{
		if(_LeftTime > 0)
		{
			int min = _LeftTime / 60;
			int sec = _LeftTime % 60;
			TimeLeft.text = string.Format("{0}:{1:00}", min, sec);

			if(_LeftTime == 10)
			{
				MonoBehaviourInstance<Observer_EffectUI>.Instance.Show(Observer_EffectUI.ObserverEffectType.SIREN, 0);
				SoundManager.Instance.PlaySoundFX(SoundFXType.EFFECT_SIREN);
			}
		}
		else
			TimeLeft.text = "0:00";
	}

    public void OnClickGiveUp()
    {
        if (PopUpControl.inst == null) return;

        if (GlobalData.ModeStatus == GameMode.PLAYEND)
        {
            return;
        }

        // The back-key status stays QUIT while the confirm popup is up. The cancel callback resets
        // it to NONE, and confirm exits the game with an observer reason.
        GlobalData.BackKeyStatusInScence = BackKeyStatus.QUIT;

        PopUpControl.inst.CustomSimplePopup(ButtonCountType.TWO,
        LocalizationDB.Dynamic("이 실험은 실패야..."),
        LocalizationDB.Dynamic("게임을 종료하시겠습니까?"),
        "예",
        "아니오",
        () =>
        {
            Ingame_Socket.Instance.ExitGame(new DeadReasonResult(DeadReasonResult.Type.Observer));
        },
        () =>
        {
            GlobalData.BackKeyStatusInScence = BackKeyStatus.NONE;
        }
        );

        ArchLogger.Debug("[OnClickGiveUp]");
        SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN_WEAK);
    }
    
    public void OnClickEmoji(UISprite obj)
    {
        Ingame_Panel<ChattingManager>.inst.SendEmojiMessage(obj.spriteName, 0);
    }
}
