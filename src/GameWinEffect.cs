/*
 * Plays the victory sequence when a match is won and then hands off to the result screen. GameWin
 * stops play, closes popups, ends any running battle, then polls every frame until the game is
 * Idle or 5 seconds have passed, waits one more second and calls ShowWin. ShowWin resets the
 * animated objects, sets the two caption labels and starts a chain of yellow-filter and caption
 * tweens. Each step passes the next step's method name as a string to EffectControl or to
 * NextStep, so those strings must match the method names. The chain ends with the speaker, circle
 * and win-text animations and shows the confirm button. OnClickEnd opens the result panel.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class GameWinEffect : Ingame_Panel<GameWinEffect>
{
	private const float MAX_WAIT_TIME = 5f;

	private GameObject objCicle;

	private GameObject objFilterYellow;

	private GameObject btnConfrim;

	private GameObject objSpeaker;

	private GameObject objSpeaker_Big_Copy_Left;

	private GameObject objSpeaker_Big_Copy_Right;

	private GameObject objWinText;

	private UILabel lbMono_1;

	private UILabel lbMono_2;

	/// <summary>
	/// Duration of the speaker's grow from its initial 0.3 scale up to 1.1, before
	/// ReturnSpeakerScale shrinks it back to 1.
	/// </summary>
	private float scaleUpSpeakerTime = 0.3f;

	private float afterImagerEffectTime = 0.5f;

	/// <summary>
	/// One delegate reused by every NextStep call; ExcuteNextStep clears it before rebinding, so
	/// only the latest step method is invoked.
	/// </summary>
	private EventDelegate nextEvent = new EventDelegate();

	private float waitTime;

	/// <summary>
	/// Set on the first confirm click so that repeated clicks, and the 4-second fallback in
	/// CheckBtnStatusYN, do nothing afterwards.
	/// </summary>
	private bool isClickedBtnEnd;

	/// <summary>
	/// Each lookup dereferences its result immediately, so a renamed or missing child throws during
	/// Awake.
	/// </summary>
	protected override void _Awake()
	{
		objCicle = base.transform.FindChild("Circle").gameObject;
		objFilterYellow = base.transform.FindChild("Filter_Yellow").gameObject;
		btnConfrim = base.transform.FindChild("Btn_Result").gameObject;
		objSpeaker = base.transform.FindChild("Obj_Speaker").gameObject;
		objSpeaker_Big_Copy_Left = base.transform.FindChild("Obj_Speaker/Spr_Speaker_Big_Copy_Left").gameObject;
		objSpeaker_Big_Copy_Right = base.transform.FindChild("Obj_Speaker/Spr_Speaker_Big_Copy_Right").gameObject;
		objWinText = base.transform.FindChild("Spr_Win_Text").gameObject;
		lbMono_1 = base.transform.FindChild("Label_Mono_1").GetComponent<UILabel>();
		lbMono_2 = base.transform.FindChild("Label_Mono_2").GetComponent<UILabel>();
	}

	/// <summary>
	/// The scenario manager is released before the mode is set to PLAYEND, and waitTime is zeroed
	/// so each win gets a fresh 5-second polling budget.
	/// </summary>
	public void GameWin()
	{
		if (MonoBehaviourInstance<Scenario.ScenarioManager>.Instance != null)
		{
			MonoBehaviourInstance<Scenario.ScenarioManager>.Instance.Release();
		}
		ArchLogger.Log("[WIN] GameWin");
		waitTime = 0f;
		GlobalData.ModeStatus = GameMode.PLAYEND;
		MonoBehaviourInstance<Ingame_MainCollider>.Instance.CloseAllPopupPanel();
		Ingame_Panel<Ingame_Basic>.inst.close();
		base.gameObject.SetActive(true);
		if (Ingame.inst.game.gameStatus == GameContext.IngameStatus.Battle)
		{
			SingletonMonoBehaviour<BattleManager>.Instance.ForceEndBattle();
		}
		StartCoroutine(CheckIngameStatus());
	}

	/// <summary>
	/// Polls by starting a fresh copy of itself after each end-of-frame and adding that frame's
	/// deltaTime. It proceeds when the status becomes Idle, or after about 5 seconds even if the
	/// status never changes. Either way it waits 1 second before ShowWin.
	/// </summary>
	private IEnumerator CheckIngameStatus()
	{
		if (Ingame.inst.game.gameStatus != GameContext.IngameStatus.Idle && waitTime < 5f)
		{
			waitTime += Time.deltaTime;
			yield return new WaitForEndOfFrame();
			StartCoroutine(CheckIngameStatus());
		}
		else
		{
			yield return new WaitForSeconds(1f);
			ShowWin();
		}
	}

	/// <summary>
	/// Panels are closed before this one is opened, and objects are reset and labels set before the
	/// tween chain starts, so the first step sees the initial positions and texts.
	/// </summary>
	private void ShowWin()
	{
		ArchLogger.Log("[WIN] ShowWin");
		SoundManager.Instance.PlaySoundFX(SoundFXType.WIN);
		GlobalData.LoadAtlasLobby();
		MonoBehaviourInstance<Ingame_MainCollider>.Instance.CloseAllPanel();
		Singleton<IngamePanelManager>.inst.openPanel(Ingame_Panel<GameWinEffect>.inst);
		InitBeforePlayGameWinEffect();
		SetGameWinMessageMnono();
		StartGameWinEffectStep();
	}

	/// <summary>
	/// Enabling fades the button in from alpha 0 to 1 over 0.5 seconds with its collider active.
	/// Disabling only turns the collider off. In both cases the object's active state then follows
	/// the flag.
	/// </summary>
	public void SetActiveEndBtn(bool flag)
	{
		Debug.Log("[WinEffect] SetActiveEndBtn = " + flag);
		if (flag)
		{
			btnConfrim.GetComponent<BoxCollider2D>().enabled = true;
			EffectControl.Play_Alpha_From_To(btnConfrim, 0.5f, 0f, 1f, UITweener.Style.Once, null);
		}
		else
		{
			btnConfrim.GetComponent<BoxCollider2D>().enabled = false;
		}
		btnConfrim.SetActive(flag);
	}

	/// <summary>
	/// Puts the speaker at (0, 44) scaled 0.3 so the later DOScale to 1.1 visibly grows it. It also
	/// places the button and labels and hides the win text until ShowWinTextEffect.
	/// </summary>
	private void InitBeforePlayGameWinEffect()
	{
		EffectControl.Init_Obj_Before_Play(objSpeaker, new Vector2(0f, 44f), new Vector2(0.3f, 0.3f));
		EffectControl.Init_Obj_Before_Play(objCicle);
		EffectControl.Init_Obj_Before_Play(btnConfrim, new Vector2(0f, -282f), new Vector2(1f, 1f));
		EffectControl.Init_Obj_Before_Play(lbMono_1.gameObject, new Vector2(-81f, 116f), new Vector2(1f, 1f));
		EffectControl.Init_Obj_Before_Play(lbMono_2.gameObject, new Vector2(0f, 66f), new Vector2(1f, 1f));
		objWinText.SetActive(value: false);
	}

	public void StartGameWinEffectStep()
	{
		FilterYellow_STEP1();
	}

	/// <summary>
	/// The filter fades from 0.3 to 1 over 0.2 seconds, and its completion callback names
	/// FilterYellow_STEP2. STEP2 to STEP6 chain the same way, fading the filter and the captions in
	/// and out in turn.
	/// </summary>
	public void FilterYellow_STEP1()
	{
		EffectControl.Play_Alpha_From_To(objFilterYellow, 0.2f, 0.3f, 1f, UITweener.Style.Once, GetComponent<GameWinEffect>(), "FilterYellow_STEP2");
	}

	/// <summary>
	/// The filter alpha tween carries the callback, while the first caption fades in from 0 to 1
	/// over 1 second alongside it.
	/// </summary>
	public void FilterYellow_STEP2()
	{
		EffectControl.Play_Alpha(objFilterYellow, 1f, 0.05f, UITweener.Style.Once, GetComponent<GameWinEffect>(), "FilterYellow_STEP3");
		EffectControl.Play_Alpha_From_To(lbMono_1.gameObject, 1f, 0f, 1f);
	}

	public void FilterYellow_STEP3()
	{
		EffectControl.Play_Alpha(objFilterYellow, 1f, 0.2f, UITweener.Style.Once, GetComponent<GameWinEffect>(), "FilterYellow_STEP4");
		EffectControl.Play_Alpha_From_To(lbMono_2.gameObject, 1f, 0.3f, 1f);
	}

	public void FilterYellow_STEP4()
	{
		EffectControl.Play_Alpha(objFilterYellow, 0.45f, 0.05f, UITweener.Style.Once, GetComponent<GameWinEffect>(), "FilterYellow_STEP5");
	}

	public void FilterYellow_STEP5()
	{
		EffectControl.Play_Alpha(lbMono_1.gameObject, 0.7f, 0f, UITweener.Style.Once, GetComponent<GameWinEffect>(), "FilterYellow_STEP6");
	}

	public void FilterYellow_STEP6()
	{
		EffectControl.Play_Alpha(lbMono_2.gameObject, 0.7f, 0f);
		EffectControl.Play_Alpha(objFilterYellow, 1f, 1f, UITweener.Style.Once, GetComponent<GameWinEffect>(), "FilterYellow_STEP7");
	}

	/// <summary>
	/// Darkens the background map and hides the filter before the speaker appears 0.1 seconds
	/// later.
	/// </summary>
	public void FilterYellow_STEP7()
	{
		MonoBehaviourInstance<BackGroundMapEffect>.Instance.SetColorDark();
		SetActiveFalse(objFilterYellow);
		NextStep("ShowEffect_Speaker", 0.1f);
	}

	/// <summary>
	/// Two timelines run from here: the scale tween chain (0.3 s grow, 0.15 s shrink, then the win
	/// text) and, 0.1 seconds later, the afterimage and circle burst.
	/// </summary>
	private void ShowEffect_Speaker()
	{
		objSpeaker.SetActive(true);
		objSpeaker.transform.DOScale(1.1f, scaleUpSpeakerTime).OnComplete(ReturnSpeakerScale).SetEase(Ease.InExpo);
		NextStep("ShowSepakerAfterImage", 0.1f);
	}

	/// <summary>
	/// The copies are reset to scale 1 each time, then grow to 2 while fading from 1 to 0 over
	/// afterImagerEffectTime (0.5 s).
	/// </summary>
	public void ShowSepakerAfterImage()
	{
		ShowCircle();
		objSpeaker_Big_Copy_Left.transform.localScale = Vector2.one;
		objSpeaker_Big_Copy_Right.transform.localScale = Vector2.one;
		objSpeaker_Big_Copy_Left.transform.DOScale(2f, afterImagerEffectTime).SetEase(Ease.InExpo);
		objSpeaker_Big_Copy_Right.transform.DOScale(2f, afterImagerEffectTime).SetEase(Ease.InExpo);
		EffectControl.Play_Alpha_From_To(objSpeaker_Big_Copy_Left, afterImagerEffectTime, 1f, 0f);
		EffectControl.Play_Alpha_From_To(objSpeaker_Big_Copy_Right, afterImagerEffectTime, 1f, 0f);
	}

	public void ReturnSpeakerScale()
	{
		objSpeaker.transform.DOScale(1f, 0.15f).OnComplete(ShowWinTextEffect);
	}

	/// <summary>
	/// Scenario mode picks the clear sprite, otherwise the victory sprite. The text starts at 1.3
	/// scale and settles to 1 over 0.5 seconds with an OutBack ease while fading in from 0.3.
	/// </summary>
	public void ShowWinTextEffect()
	{
		if (GlobalData.IsScenarioMode)
		{
			objWinText.GetComponent<UISprite>().spriteName = "Ingame_Win_Font_Clear_01";
		}
		else
		{
			objWinText.GetComponent<UISprite>().spriteName = "Ingame_Win_Font_Victory_01";
		}
		objWinText.SetActive(value: true);
		objWinText.transform.localScale = new Vector2(1.3f, 1.3f);
		objWinText.transform.DOScale(1f, 0.5f).SetEase(Ease.OutBack).OnComplete(PlayWinTextSprite);
		EffectControl.Play_Alpha_From_To(objWinText, 0.5f, 0.3f, 1f);
	}

	/// <summary>
	/// Runs the 7-frame sprite animation matching the sprite prefix chosen in ShowWinTextEffect. It
	/// then arms the 4-second fallback and shows the button.
	/// </summary>
	public void PlayWinTextSprite()
	{
		if (GlobalData.IsScenarioMode)
		{
			EffectControl.Play_UISprite_Animation(objWinText, "Ingame_Win_Font_Clear_", 7, false, true, true);
		}
		else
		{
			EffectControl.Play_UISprite_Animation(objWinText, "Ingame_Win_Font_Victory_", 7, false, true, true);
		}
		CheckBtnActiveState();
		SetActiveEndBtn(flag: true);
	}

	/// <summary>
	/// The circle scales (0.4, 1000) and fades from 1 to 0 over 1 second while its sprite frames
	/// animate.
	/// </summary>
	public void ShowCircle()
	{
		EffectControl.Play_Scale(objCicle, 0.4f, 1000f);
		EffectControl.Play_Alpha_From_To(objCicle, 1f, 1f, 0f);
		EffectControl.Play_UISprite_Animation(objCicle, "Fx_Win_Circle_", 7);
	}

	/// <summary>
	/// Dark text with a pale outline. The text colour's alpha starts at 0, and the step tweens then
	/// drive each label's visibility.
	/// </summary>
	public void SetGameWinMessageMnono()
	{
		lbMono_1.color = new Color32(32, 32, 32, 0);
		lbMono_1.effectColor = new Color32(197, 167, 166, byte.MaxValue);
		lbMono_2.color = new Color32(32, 32, 32, 0);
		lbMono_2.effectColor = new Color32(197, 167, 166, byte.MaxValue);
		if (GlobalData.IsScenarioMode)
		{
			lbMono_1.text = LocalizationDB.Dynamic("시나리오");
			lbMono_2.text = LocalizationDB.Dynamic("클리어");
		}
		else
		{
			lbMono_1.text = LocalizationDB.Dynamic("아..");
			lbMono_2.text = LocalizationDB.Dynamic("혼자남은거 같다..");
		}
	}

	/// <summary>
	/// Alternative caption set with red text, using the same outline colour and the same zero
	/// starting alpha as SetGameWinMessageMnono.
	/// </summary>
	public void SetGameWinMessageNotice()
	{
		lbMono_1.text = LocalizationDB.Dynamic("승자가 결정됐습니다.");
		lbMono_2.text = LocalizationDB.Dynamic("서바이벌게임을 종료합니다...");
		lbMono_1.color = new Color32(byte.MaxValue, 32, 32, 0);
		lbMono_1.effectColor = new Color32(197, 167, 166, byte.MaxValue);
		lbMono_2.color = new Color32(byte.MaxValue, 32, 32, 0);
		lbMono_2.effectColor = new Color32(197, 167, 166, byte.MaxValue);
	}

	public void SetActiveFalse(GameObject gameobject)
	{
		if (gameobject.activeSelf)
		{
			gameobject.SetActive(value: false);
		}
	}

	/// <summary>
	/// Invokes a method of this component by name after a delay. The name is resolved through
	/// EventDelegate, so a misspelt name fails only at run time.
	/// </summary>
	private void NextStep(string _nextMethod, float _waitTime)
	{
		StartCoroutine(ExcuteNextStep(_nextMethod, _waitTime));
	}

	private IEnumerator ExcuteNextStep(string _nextMethod, float _waitTime)
	{
		yield return new WaitForSeconds(_waitTime);
		nextEvent.Clear();
		nextEvent.Set(GetComponent<GameWinEffect>(), _nextMethod);
		nextEvent.Execute();
	}

	private void CheckBtnActiveState()
	{
		StartCoroutine(CheckBtnStatusYN());
	}

	/// <summary>
	/// After 4 seconds, if the panel is fully opaque and no click has happened, forces the button
	/// visible and clickable in case the fade-in did not leave it so.
	/// </summary>
	private IEnumerator CheckBtnStatusYN()
	{
		yield return new WaitForSeconds(4f);
		if (base.gameObject.GetComponent<UIPanel>().alpha == 1f && !isClickedBtnEnd)
		{
			Debug.Log("[WinEffect] CheckBtnStatusYN ");
			btnConfrim.GetComponent<UISprite>().alpha = 1f;
			btnConfrim.GetComponent<BoxCollider2D>().enabled = true;
			btnConfrim.gameObject.SetActive(value: true);
		}
	}

	/// <summary>
	/// Only the first click proceeds, and nothing in this class resets the flag. The collider is
	/// disabled first, then the panels are swapped to Ingame_Result and the battle is force-ended.
	/// </summary>
	public void OnClickEnd()
	{
		if (!isClickedBtnEnd)
		{
			isClickedBtnEnd = true;
			Debug.Log("OnClickEnd_Win");
			btnConfrim.GetComponent<BoxCollider2D>().enabled = false;
			SoundManager.Instance.PlaySoundVoice_Character_InGame(Ingame.inst.player.SkinType, SoundTotalSituation.WIN);
			Singleton<IngamePanelManager>.inst.closeAll();
			Singleton<IngamePanelManager>.inst.openPanel(Ingame_Panel<Ingame_Result>.inst);
			Ingame_Panel<Ingame_Result>.inst.OnResultBasic();
			Singleton<IngamePanelManager>.inst.closePanel(this);
			SingletonMonoBehaviour<BattleManager>.Instance.ForceEndBattle();
		}
	}
}
