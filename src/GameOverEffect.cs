/*
 * Plays the lose sequence once the player dies and then hands over to the result panel. GameLose
 * marks play as ended, closes popups, ends any battle and zeroes the health bar. CheckIngameStatus
 * then polls every frame until the game is Idle and the health effect has drained, or about five
 * seconds have passed, before ShowLose opens this panel. SetupDeadResult stores the death reason
 * and picks the killer image, either before this or from ShowLose with an Unknown reason. The
 * visuals run as a timed chain of public step methods called by name, ending with the confirm
 * button whose click calls OnClickEnd.
 */
using System;
using System.Collections;
using BlackSurvival.Model;
using DG.Tweening;
using Scenario;
using UnityEngine;

/// <summary>
/// 게임오버 패널 코드.
/// </summary>
public class GameOverEffect : Ingame_Panel<GameOverEffect>
{
	private const float MAX_WAIT_TIME = 5f;
	private GameObject btnConfirm;
	private GameObject objCharProfile;
	private UITexture textureMobProfile;
	private UISprite sprCharProfile;
	private GameObject objCharProfile_Frame;
	private UILabel lbDeadReason;
	private UILabel lbMono_1;
	private UILabel lbMono_2;
	private UILabel LabelDeadEnemyCode;
	private string szParamater;
	private string szType;
	private string szUserCharCode;
	private DeadReasonResult deadReasonResult;
	/// <summary>
	/// Fade-in time and delay before the first text step, in seconds; STEP2 uses half of it (0.25s)
	/// for the second line.
	/// </summary>
	private float appearTextTime = 0.5f;
	private float disappearTextTime = 1f;
	private GameObject objBgShadow_Black;
	private GameObject objRed_Cover_Top;
	private GameObject objRed_Cover_Bottom;
	/// <summary>
	/// Blocks a second GameLose run; set there and cleared only by SetObject.
	/// </summary>
	private bool IsDoingEffect;
	/// <summary>
	/// One delegate reused by every scheduled step; ExcuteNextStep rebinds it just before running
	/// it.
	/// </summary>
	private EventDelegate nextEvent = new EventDelegate();
	/// <summary>
	/// Written by the SetDeadImage overloads and read by ShowEffect_CharFrame to choose the monster
	/// texture or the character sprite.
	/// </summary>
	private bool IsMobKill;
	/// <summary>
	/// Seconds spent polling in CheckIngameStatus; GameLose resets it so each run gets a fresh
	/// timeout.
	/// </summary>
	private float waitTime;

	protected override void _Awake()
	{
		this.deadReasonResult = null;
		this.SetObject(base.gameObject);
	}

	/// <summary>
	/// Finds the child objects by name; a missing child makes the lookup throw, because .gameObject
	/// or GetComponent is called on the null result.
	/// </summary>
	public void SetObject(GameObject pTarget)
	{
		this.btnConfirm = pTarget.transform.FindChild("Btn_Confirm").gameObject;
		this.objCharProfile = pTarget.transform.FindChild("Obj_Char_Profile").gameObject;
		this.objCharProfile_Frame = this.objCharProfile.transform.FindChild("Spr_Profile_Frame").gameObject;
		this.textureMobProfile = this.objCharProfile.transform.FindChild("Texture_Mob_Profile").GetComponent<UITexture>();
		this.sprCharProfile = this.objCharProfile.transform.FindChild("Spr_Char_Profile").GetComponent<UISprite>();
		this.lbDeadReason = pTarget.transform.FindChild("Label_DeadReason").GetComponent<UILabel>();
		this.lbMono_1 = pTarget.transform.FindChild("Label_Mono_1").GetComponent<UILabel>();
		this.lbMono_2 = pTarget.transform.FindChild("Label_Mono_2").GetComponent<UILabel>();
		this.objBgShadow_Black = pTarget.transform.FindChild("Bg_Back_Shadow").gameObject;
		this.objRed_Cover_Top = pTarget.transform.FindChild("Obj_Red_Cover_Top").gameObject;
		this.objRed_Cover_Bottom = pTarget.transform.FindChild("Obj_Red_Cover_Bottom").gameObject;
		this.IsDoingEffect = false;
	}

	public void GameLose()
	{
		// The scenario manager is released before the guard, so this happens even on a repeated
		// call.
		if (MonoBehaviourInstance<ScenarioManager>.Instance != null)
		{
			MonoBehaviourInstance<ScenarioManager>.Instance.Release();
		}
		if (this.IsDoingEffect)
		{
			ArchLogger.Error("[GameLose] This method was already called", null, null);
			return;
		}
		this.IsDoingEffect = true;
		this.waitTime = 0f;
		GlobalData.ModeStatus = GameMode.PLAYEND;
		MonoBehaviourInstance<Ingame_MainCollider>.Instance.CloseAllPopupPanel();
		base.gameObject.SetActive(true);
		// CheckIngameStatus waits for the Idle status, so an ongoing battle is ended here first.
		if (Ingame.inst.game.gameStatus == GameContext.IngameStatus.Battle)
		{
			SingletonMonoBehaviour<BattleManager>.Instance.ForceEndBattle();
		}
		// Driving the bar to zero starts the health effect that CheckIngameStatus waits to drain
		// below 0.001.
		if (Ingame.inst.player.GetHealth() != 0f)
		{
			Ingame_Panel<Ingame_Basic>.inst.SetHealth(0f, Ingame.inst.player.GetMaxHealth());
		}
		base.StartCoroutine(this.CheckIngameStatus());
	}

	/// <summary>
	/// Each pass either shows the lose screen or starts a new copy of itself after the frame ends,
	/// adding that frame's deltaTime. At 60 fps that is roughly 300 passes before waitTime exceeds
	/// 5 and the timeout path runs.
	/// </summary>
	private IEnumerator CheckIngameStatus()
	{
		if (this.waitTime > 5f)
		{
			yield return new WaitForEndOfFrame();
			ArchLogger.Error("[GameOverEffect] time out", null, null);
			this.ShowLose();
		}
		else if (Ingame.inst.game.gameStatus == GameContext.IngameStatus.Idle && Ingame_Panel<Ingame_Basic>.inst.GetHealthEffectProgress() <= 0.001f)
		{
			yield return new WaitForEndOfFrame();
			this.ShowLose();
		}
		else
		{
			this.waitTime += Time.deltaTime;
			yield return new WaitForEndOfFrame();
			base.StartCoroutine(this.CheckIngameStatus());
		}
		yield break;
	}

	private void ShowLose()
	{
		SoundManager.Instance.PlaySoundFX(SoundFXType.DEAD);
		if (Ingame_Socket.Instance != null)
		{
			SoundManager.Instance.PlaySoundVoice_Character_InGame(Ingame.inst.player.SkinType, SoundTotalSituation.DIE, false);
			Ingame_Socket.Instance.DestroyHackScene(false);
			// The dead message is only shouted when the result status is not NO_ACTION.
			if (Ingame_Panel<Ingame_Result>.inst.ResultStatus != Result_Status.NO_ACTION)
			{
				Ingame_Socket.Instance.ShoutDeadMessage();
			}
		}
		MonoBehaviourInstance<Ingame_MainCollider>.Instance.CloseAllPanel();
		// The panel is reopened right after CloseAllPanel, which would otherwise leave it closed.
		Singleton<IngamePanelManager>.inst.openPanel(Ingame_Panel<GameOverEffect>.inst);
		// Outside scenario mode a missing reason is filled with Unknown, so the label and image
		// are always set before the effect starts.
		if (!GlobalData.IsScenarioMode && this.deadReasonResult == null)
		{
			this.SetupDeadResult(new DeadReasonResult(DeadReasonResult.Type.Unknown));
		}
		this.StartGameLoseEffectStep();
	}

	private void InitBeforePlayGameOverEffect()
	{
		// Puts every element back at its start position and scale. The text labels start fully
		// transparent and the shadow at 0.1 alpha, so each fade begins from a known state.
		EffectControl.Init_Obj_Before_Play(this.textureMobProfile.gameObject, new Vector2(21f, 14f), Vector2.one, 200, 218);
		EffectControl.Init_Obj_Before_Play(this.sprCharProfile.gameObject, new Vector2(21f, 14f), new Vector2(1.46f, 1.46f), 0, 0);
		EffectControl.Init_Obj_Before_Play(this.btnConfirm, new Vector2(0f, -245f), default(Vector2), 0, 0);
		EffectControl.Init_Obj_Before_Play(this.lbDeadReason.gameObject, new Vector2(0f, -88f), default(Vector2), 0, 0);
		EffectControl.Init_Obj_Before_Play(this.objBgShadow_Black, 0, 0);
		EffectControl.Init_Obj_Before_Play(this.objCharProfile, new Vector2(-22f, 76f), default(Vector2), 0, 0);
		EffectControl.Init_Obj_Before_Play(this.objRed_Cover_Top, new Vector2(0f, 360f), default(Vector2), 0, 0);
		EffectControl.Init_Obj_Before_Play(this.objRed_Cover_Bottom, new Vector2(0f, -360f), default(Vector2), 0, 0);
		EffectControl.Init_Obj_Before_Play(this.lbMono_1.gameObject, new Vector2(-100f, 116f), default(Vector2), 0, 0);
		EffectControl.Init_Obj_Before_Play(this.lbMono_2.gameObject, new Vector2(0f, 66f), default(Vector2), 0, 0);
		this.lbMono_1.GetComponent<UILabel>().alpha = 0f;
		this.lbMono_2.GetComponent<UILabel>().alpha = 0f;
		this.objBgShadow_Black.GetComponent<UISprite>().alpha = 0.1f;
	}

	public void StartGameLoseEffectStep()
	{
		this.InitBeforePlayGameOverEffect();
		MonoBehaviourInstance<BackGroundMapEffect>.Instance.GameOver();
		this.NextStep("ShowMonoTextEffect_STEP1", this.appearTextTime);
	}

	public void ShowMonoTextEffect_STEP1()
	{
		// The shadow fade runs alongside the text steps. It advances through its own tween
		// callbacks, not through NextStep.
		this.ShowFadeEffect_STEP1();
		EffectControl.Play_Alpha_From_To(this.lbMono_1.gameObject, this.appearTextTime, 0f, 1f, UITweener.Style.Once, null, null, null);
		this.NextStep("ShowMonoTextEffect_STEP2", 2f);
	}

	public void ShowMonoTextEffect_STEP2()
	{
		EffectControl.Play_Alpha_From_To(this.lbMono_2.gameObject, this.appearTextTime * 0.5f, 0f, 1f, UITweener.Style.Once, null, null, null);
		this.NextStep("ShowMonoTextEffect_STEP3", 1f);
	}

	public void ShowMonoTextEffect_STEP3()
	{
		EffectControl.Play_Alpha_From_To(this.lbMono_1.gameObject, this.disappearTextTime, 1f, 0f, UITweener.Style.Once, null, null, null);
		this.NextStep("ShowMonoTextEffect_STEP4", 1.5f);
	}

	public void ShowMonoTextEffect_STEP4()
	{
		EffectControl.Play_Alpha_From_To(this.lbMono_2.gameObject, this.disappearTextTime, 1f, 0f, UITweener.Style.Once, null, null, null);
		this.NextStep("ShowOpenRedCover", 1f);
	}

	/// <summary>
	/// Each fade step passes the name of the next one to Play_Alpha as its callback, and STEP5
	/// passes none, which ends the chain. Renaming a step means updating these strings.
	/// </summary>
	public void ShowFadeEffect_STEP1()
	{
		EffectControl.Play_Alpha(this.objBgShadow_Black, 1f, 0.4f, UITweener.Style.Once, base.GetComponent<GameOverEffect>(), "ShowFadeEffect_STEP2");
	}

	public void ShowFadeEffect_STEP2()
	{
		EffectControl.Play_Alpha(this.objBgShadow_Black, 0.3f, 0.1f, UITweener.Style.Once, base.GetComponent<GameOverEffect>(), "ShowFadeEffect_STEP3");
	}

	public void ShowFadeEffect_STEP3()
	{
		EffectControl.Play_Alpha(this.objBgShadow_Black, 2f, 0.4f, UITweener.Style.Once, base.GetComponent<GameOverEffect>(), "ShowFadeEffect_STEP4");
	}

	public void ShowFadeEffect_STEP4()
	{
		EffectControl.Play_Alpha(this.objBgShadow_Black, 0.3f, 0.05f, UITweener.Style.Once, base.GetComponent<GameOverEffect>(), "ShowFadeEffect_STEP5");
	}

	public void ShowFadeEffect_STEP5()
	{
		EffectControl.Play_Alpha(this.objBgShadow_Black, 2f, 1f, UITweener.Style.Once, null, null);
	}

	public void ShowOpenRedCover()
	{
		this.objRed_Cover_Top.SetActive(true);
		this.objRed_Cover_Bottom.SetActive(true);
		// Both covers slide away from the centre over 0.25s with an accelerating ease.
		this.objRed_Cover_Top.transform.DOLocalMoveY(626f, 0.25f, false).SetEase(Ease.InExpo);
		this.objRed_Cover_Bottom.transform.DOLocalMoveY(-533f, 0.25f, false).SetEase(Ease.InExpo);
		this.NextStep("ShowEffect_CharFrame", 0.5f);
	}

	public void ShowEffect_CharFrame()
	{
		this.objCharProfile.SetActive(true);
		// The frame stays hidden until PressFrame shows it after the scale-in.
		this.objCharProfile_Frame.SetActive(false);
		// IsMobKill comes from the last SetDeadImage call, so the image chosen in SetupDeadResult
		// decides which profile object is visible.
		if (this.IsMobKill)
		{
			this.textureMobProfile.gameObject.SetActive(true);
			this.sprCharProfile.gameObject.SetActive(false);
		}
		else
		{
			this.textureMobProfile.gameObject.SetActive(false);
			this.sprCharProfile.gameObject.SetActive(true);
		}
		// Starts enlarged at 1.8 and shrinks to 1 over 0.3s, then PressFrame runs on completion.
		this.objCharProfile.transform.localScale = new Vector2(1.8f, 1.8f);
		EffectControl.Play_Alpha_From_To(this.objCharProfile, 0.3f, 0f, 1f, UITweener.Style.Once, null, null, null);
		this.objCharProfile.transform.DOScale(1f, 0.3f).SetEase(Ease.InExpo).OnComplete(new TweenCallback(this.PressFrame));
		this.NextStep("SetAtiveOnConfirmBtn", 0.7f);
	}

	public void PressFrame()
	{
		base.StartCoroutine(this.ShowPressFrame());
	}

	private IEnumerator ShowPressFrame()
	{
		// The frame appears 0.1s after the scale-in ends and fades from 0.6 to 1 alpha over
		// another 0.1s.
		yield return new WaitForSeconds(0.1f);
		this.objCharProfile_Frame.SetActive(true);
		EffectControl.Play_Alpha_From_To(this.objCharProfile_Frame, 0.1f, 0.6f, 1f, UITweener.Style.Once, null, null, null);
		yield break;
	}

	public void SetAtiveOnConfirmBtn()
	{
		this.lbDeadReason.gameObject.SetActive(true);
		// The collider is re-enabled here because OnClickEnd disables it on click.
		this.btnConfirm.GetComponent<BoxCollider2D>().enabled = true;
		this.btnConfirm.SetActive(true);
	}

	/// <summary>
	/// Picks the killer image in this order: a nonzero monster class gives the monster texture.
	/// Otherwise a killer nickname gives that enemy's skin, or the player's skin when the lookup
	/// returns 0. With neither, the player's skin is used. Without a socket, the field character's
	/// active skin is used and the result is set up for a scenario.
	/// </summary>
	public void SetupDeadResult(DeadReasonResult deadReasonResult)
	{
		this.deadReasonResult = deadReasonResult;
		if (Ingame_Socket.Instance != null)
		{
			Ingame_Socket.Instance.GetGameResult();
			if (deadReasonResult.killerMonsterClass != 0)
			{
				MonsterClassData monsterClass = GameDB.monster.FindClass(deadReasonResult.killerMonsterClass);
				this.SetDeadImage(monsterClass);
			}
			else if (!string.IsNullOrEmpty(deadReasonResult.killerNickName))
			{
				int enemySkinType = Ingame.inst.game.GetEnemySkinType(deadReasonResult.killerNickName);
				if (enemySkinType == 0)
				{
					this.SetDeadImage(Ingame.inst.player.SkinType);
				}
				else
				{
					this.SetDeadImage(enemySkinType);
				}
			}
			else
			{
				this.SetDeadImage(Ingame.inst.player.SkinType);
			}
		}
		else
		{
			this.SetDeadImage(Ingame.inst.player.fieldCharacter.activeCharacterSkinType);
			Ingame_Panel<Ingame_Result>.inst.SetResultSenario(false);
		}
		string text = deadReasonResult.GetDeadReasonString(DeadReasonResult.MsgType.PlayerDied, string.Empty);
		ArchLogger.LogTrace("GameOverEffect", "SetupDeadResult", "{0} {1}", new object[]
		{
			deadReasonResult.type,
			text
		});
		// In scenario mode a give-up replaces the generated reason with a fixed localized message.
		if (GlobalData.IsScenarioMode && deadReasonResult.type == DeadReasonResult.Type.GiveUp)
		{
			text = LocalizationDB.Dynamic("게임을 포기했습니다!");
		}
		// If ReplaceJosa throws, the error is logged and the unreplaced text is kept; the finally
		// block sets the label in both cases.
		try
		{
			text = Korean.ReplaceJosa(text);
		}
		catch (Exception ex)
		{
			ArchLogger.Error(ex.ToString(), null, null);
		}
		finally
		{
			this.lbDeadReason.text = text;
		}
	}

	/// <summary>
	/// Unlike SetupDeadResult, an exception from ReplaceJosa is not caught here.
	/// </summary>
	public void SetLabelDeadInfoText(string szLabel)
	{
		this.lbDeadReason.text = Korean.ReplaceJosa(szLabel);
	}

	public void SetDeadImage(int _SkinType)
	{
		this.IsMobKill = false;
		this.sprCharProfile.spriteName = GameDB.character.GetProfileSprite(_SkinType);
	}

	public void SetDeadImage(MonsterClassData _monster)
	{
		this.IsMobKill = true;
		this.textureMobProfile.mainTexture = _monster.GetProfileTexture();
	}

	private void NextStep(string _nextMethod, float _waitTime)
	{
		base.StartCoroutine(this.ExcuteNextStep(_nextMethod, _waitTime));
	}

	/// <summary>
	/// Several steps can be pending at once, for example from ShowEffect_CharFrame and the earlier
	/// chain. Sharing nextEvent works because each coroutine clears, sets and executes it without
	/// yielding in between.
	/// </summary>
	private IEnumerator ExcuteNextStep(string _nextMethod, float _waitTime)
	{
		yield return new WaitForSeconds(_waitTime);
		this.nextEvent.Clear();
		this.nextEvent.Set(base.GetComponent<GameOverEffect>(), _nextMethod);
		this.nextEvent.Execute();
		yield break;
	}

	public void OnClickEnd()
	{
		// Disabling the collider first stops repeated clicks from running the handover twice.
		this.btnConfirm.GetComponent<BoxCollider2D>().enabled = false;
		MonoBehaviourInstance<BackGroundMapEffect>.Instance.SetColorDark();
		// The panel is hidden by alpha at once, then closed after the result panel is opened.
		base.gameObject.GetComponent<UIPanel>().alpha = 0f;
		SoundManager.Instance.PlaySoundVoice_Character_InGame(Ingame.inst.player.SkinType, SoundTotalSituation.LOSE, false);
		Singleton<IngamePanelManager>.inst.closeAll();
		Singleton<IngamePanelManager>.inst.openPanel(Ingame_Panel<Ingame_Result>.inst);
		Ingame_Panel<Ingame_Result>.inst.OnResultBasic();
		Singleton<IngamePanelManager>.inst.closePanel(this);
		// The battle is forced to end again as part of the handover, as GameLose did for one still
		// running.
		SingletonMonoBehaviour<BattleManager>.Instance.ForceEndBattle();
	}
}
