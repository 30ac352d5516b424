/*
 * Animates the lobby backdrop while a match or scenario is being readied and again when it ends.
 * InitConnectObject must run first, since every other method uses the objects it looks up.
 * ShowReady_VersusOrScenario fades the lobby widgets; for queue matches it also swaps in a dimmed
 * field background and starts StarTearPaper, which pulls the two paper pieces apart. EndTearPaper
 * folds the pieces back and then either returns to the lobby through Return_ShowReady or moves on
 * to the rank wait room. objIntroBg_Widget and objMainBg_Front point to the same child, so alpha
 * calls on one and moves on the other act on a single object.
 */
using BlackSurvival.Model;
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class Lobby_Main_BG : MonoBehaviour
{
	private static Lobby_Main_BG instance;

	/// <summary>
	/// Length in seconds of the quick tear phase; EndTearPaper also uses three times this value
	/// (0.3 s) for the front's move to the wait-room position.
	/// </summary>
	private float tearTime = 0.1f;

	/// <summary>
	/// Length in seconds of the slow drift after the tear; it fits inside the 6-second sound wait
	/// in StarTearPaper.
	/// </summary>
	private float slowLastMoveTime = 5f;

	private float disappearTime = 0.45f;

	private GameObject objMainBg_Back;

	private GameObject objMainBg_Front;

	private GameObject objMainBg_NickName_Bg;

	private GameObject objIntroBg_Top;

	private GameObject objIntroBg_Bottom;

	private GameObject objIntroBg_Widget;

	/// <summary>
	/// Static holder with a public setter; no method in this class assigns it, so it must be set
	/// from outside before Instance is read.
	/// </summary>
	public static Lobby_Main_BG Instance
	{
		get
		{
			return Lobby_Main_BG.instance;
		}
		set
		{
			Lobby_Main_BG.instance = value;
		}
	}

	public void InitConnectObject()
	{
		this.objMainBg_Back = base.transform.FindChild("Bg_Main_Back").gameObject;
		this.objMainBg_Front = base.transform.FindChild("Obj_Bg_Main_Front").gameObject;
		this.objMainBg_NickName_Bg = base.transform.FindChild("Bg_Main_User_NickName").gameObject;
		this.objIntroBg_Widget = base.transform.FindChild("Obj_Bg_Main_Front").gameObject;
		this.objIntroBg_Top = base.transform.FindChild("Obj_Bg_Main_Front/Bg_Main_Front_Top").gameObject;
		this.objIntroBg_Bottom = base.transform.FindChild("Obj_Bg_Main_Front/Bg_Main_Front_Bottom").gameObject;
	}

	public void SetPanelAlpha(float _aplha)
	{
		base.gameObject.GetComponent<UIPanel>().alpha = _aplha;
	}

	public void ShowReady_VersusOrScenario(bool isWaitingLobby)
	{
		this.ReadyBaseBackGroundSetting();
		if (PlayModeExtension.IsQueueMatch(GlobalData.playMode))
		{
			// Uses field type 11's background as the backdrop, tinted down to 30% brightness.
			FieldTypeData fieldTypeData = GameDB.fieldType.Find(11);
			this.objMainBg_Back.GetComponent<UITexture>().color = new Color(0.3f, 0.3f, 0.3f);
			this.objMainBg_Back.GetComponent<UITexture>().mainTexture = fieldTypeData.Background;
			EffectControl.Play_Alpha(this.objMainBg_Back, 1f, 1f, UITweener.Style.Once, null, null);
			base.StartCoroutine(this.StarTearPaper(isWaitingLobby));
		}
		else if (GlobalData.IsScenarioMode)
		{
			// The scenario path hands over the scene change: the front slides to (-12, 50) over 1
			// s, and only when that finishes does it call Lobby_Main's CallbackGoToScenarioScene.
			MonoBehaviourInstance<LayerControl>.Instance.panelBackShade.GetComponent<FadeControl>().FadeOut();
			GlobalData.BackKeyStatusInScence = BackKeyStatus.NONE;
			MonoBehaviourInstance<LayerControl>.Instance.PlayAni_Layer_Out(Lobby_Practice_Detail.Instance.transform);
			EffectControl.Play_Alpha_From_To(this.objMainBg_Back, 1f, 1f, 0f, UITweener.Style.Once, null, null, null);
			MonoBehaviourInstance<LayerControl>.Instance.GetLastPanel().GetComponent<FadeControl>().FadeOut();
			MonoBehaviourInstance<LayerControl>.Instance.GetLastPanel().GetComponent<FadeControl>().ClearEventList();
			this.objMainBg_Front.transform.DOLocalMove(new Vector3(-12f, 50f, 0f), 1f, false).OnComplete(new TweenCallback(Lobby_Main.Instance.CallbackGoToScenarioScene));
		}
		else
		{
			// Remaining modes only stop the BGM and slide the front; neither the tear animation
			// nor a scene change starts here.
			SoundManager.Instance.StopSoundBGM();
			this.objMainBg_Front.transform.DOLocalMove(new Vector3(-12f, 50f, 0f), 1f, false);
		}
	}

	private void ReadyBaseBackGroundSetting()
	{
		ArchLogger.Debug("[Lobby_Main_BG] ReadyBaseBackGroundSetting");
		// Return_ShowReady runs the same three alpha tweens with the last two arguments swapped to
		// undo these.
		EffectControl.Play_Alpha_From_To(Lobby_Main.Instance.gameObject, 1f, 1f, 0f, UITweener.Style.Once, null, null, null);
		EffectControl.Play_Alpha_From_To(Lobby_Main_Currency.Instance.gameObject, 1f, 1f, 0f, UITweener.Style.Once, null, null, null);
		EffectControl.Play_Alpha_From_To(this.objMainBg_NickName_Bg, 1f, 1f, 0f, UITweener.Style.Once, null, null, null);
		EffectControl.Play_Alpha(this.objIntroBg_Widget, 1f, 1f, UITweener.Style.Once, null, null);
		// Kills running tweens on the front without completing them, so the new scale does not
		// compete with an earlier move or scale.
		this.objMainBg_Front.transform.DOKill(false);
		this.objMainBg_Front.transform.DOScale(1.02f, 1f);
	}

	private IEnumerator StarTearPaper(bool isWaitingLobby)
	{
		ArchLogger.Debug("[Lobby_Main_BG] StarTearPaper");
		// First phase: over tearTime both pieces grow to 1.2, tilt in opposite directions and jump
		// apart. The wait lets this phase finish before the slower drift targets start.
		this.objIntroBg_Top.transform.DOScale(1.2f, this.tearTime);
		this.objIntroBg_Bottom.transform.DOScale(1.2f, this.tearTime);
		this.objIntroBg_Top.transform.DOLocalRotate(new Vector3(0f, 0f, 4.17f), this.tearTime, RotateMode.Fast);
		this.objIntroBg_Bottom.transform.DOLocalRotate(new Vector3(0f, 0f, -6.32f), this.tearTime, RotateMode.Fast);
		this.objIntroBg_Top.transform.DOLocalMove(new Vector2(-671f, 464f), this.tearTime, false);
		this.objIntroBg_Bottom.transform.DOLocalMove(new Vector2(-464f, 82f), this.tearTime, false);
		yield return new WaitForSeconds(this.tearTime);
		// Second phase: the pieces drift a little further over slowLastMoveTime, and these tweens
		// are not awaited.
		this.objIntroBg_Top.transform.DOLocalRotate(new Vector3(0f, 0f, 6f), this.slowLastMoveTime, RotateMode.Fast);
		this.objIntroBg_Bottom.transform.DOLocalRotate(new Vector3(0f, 0f, -7f), this.slowLastMoveTime, RotateMode.Fast);
		this.objIntroBg_Top.transform.DOLocalMove(new Vector2(-696f, 469f), this.slowLastMoveTime, false);
		this.objIntroBg_Bottom.transform.DOLocalMove(new Vector2(-464f, 62f), this.slowLastMoveTime, false);
		// Sound plays only outside the waiting lobby: a heartbeat and the entered character's
		// voice for 6 s, then rank BGM, but only if the wait room is open by then.
		if (!isWaitingLobby)
		{
			SoundManager.Instance.StopSoundBGM();
			SoundManager.Instance.PlaySoundHeartBeat();
			SoundManager.Instance.PlaySoundVoice_Character(LobbyResult.enterChar.characterClass, SoundTotalSituation.ABILLITY);
			yield return new WaitForSeconds(6f);
			SoundManager.Instance.StopSoundHeartBeat();
			if (Lobby_WaitRoom.Instance != null && Lobby_WaitRoom.Instance.gameObject.activeSelf)
			{
				SoundManager.Instance.PlaySoundBGM(SoundBGMType.Rank);
			}
		}
		yield break;
	}

	public void EndTearPaper(bool isReturnLobby)
	{
		// Killing the drift tweens first lets the 0.45 s InCubic tweens bring scale and rotation
		// back to 1 and zero from wherever the pieces stopped.
		this.objIntroBg_Top.transform.DOKill(false);
		this.objIntroBg_Bottom.transform.DOKill(false);
		SoundManager.Instance.StopSoundHeartBeat();
		Ease ease = Ease.InCubic;
		this.objIntroBg_Top.transform.DOScale(1f, this.disappearTime).SetEase(ease);
		this.objIntroBg_Bottom.transform.DOScale(1f, this.disappearTime).SetEase(ease);
		this.objIntroBg_Top.transform.DOLocalRotate(Vector3.zero, this.disappearTime, RotateMode.Fast).SetEase(ease);
		this.objIntroBg_Bottom.transform.DOLocalRotate(Vector3.zero, this.disappearTime, RotateMode.Fast).SetEase(ease);
		ArchLogger.Debug("[Lobby_Main_BG] EndTearPaper _ isReturnLobby = {0}", new object[] { isReturnLobby });
		// Both branches send the pieces to (-624, 292) and (-624, 117). The return callback is
		// attached to the bottom piece, whose tween lasts as long as the top's.
		if (isReturnLobby)
		{
			EffectControl.Play_Alpha(this.objIntroBg_Widget, 1f, 0f, UITweener.Style.Once, null, null);
			MonoBehaviourInstance<Lobby_Fade>.Instance.FadeOutIn(0.5f, 0.5f, Lobby_Fade.Curve.Linear, null);
			this.objIntroBg_Top.transform.DOLocalMove(new Vector2(-624f, 292f), this.disappearTime, false).SetEase(ease);
			this.objIntroBg_Bottom.transform.DOLocalMove(new Vector2(-624f, 117f), this.disappearTime, false).SetEase(ease).OnComplete(new TweenCallback(this.Return_ShowReady));
		}
		else
		{
			// If the match is still waiting, the base fade and front scale are reapplied. Either
			// way the front then moves to (0, 50), and the rank wait room opens when that move
			// completes.
			if (Lobby_WaitingMatch.Instance.IsWaiting())
			{
				this.ReadyBaseBackGroundSetting();
			}
			this.objIntroBg_Top.transform.DOLocalMove(new Vector2(-624f, 292f), this.disappearTime, false).SetEase(ease);
			this.objIntroBg_Bottom.transform.DOLocalMove(new Vector2(-624f, 117f), this.disappearTime, false).SetEase(ease);
			this.objMainBg_Front.transform.DOLocalMove(new Vector3(0f, 50f, 0f), this.tearTime * 3f, false).OnComplete(delegate()
			{
				Lobby_WaitRoom.Instance.StartShowRankWaitRoom();
			});
		}
	}

	public void Return_ShowReady()
	{
		if (!Lobby_WaitingMatch.Instance.IsWaiting())
		{
			ArchLogger.Debug("[Return_ShowReady] Lobby_WaitingMatch.Instance.IsWaiting = false");
			if (MonoBehaviourInstance<LayerControl>.Instance.IsLayerExist())
			{
				MonoBehaviourInstance<LayerControl>.Instance.panelBackShade.GetComponent<FadeControl>().FadeIn();
			}
		}
		else
		{
			ArchLogger.Debug("[Return_ShowReady] Lobby_WaitingMatch.Instance.IsWaiting = true");
		}
		// Puts the wood lobby texture back at full white, undoing the dim tint set in
		// ShowReady_VersusOrScenario.
		this.objMainBg_Back.GetComponent<UITexture>().mainTexture = null;
		this.objMainBg_Back.GetComponent<UITexture>().color = new Color(1f, 1f, 1f);
		this.objMainBg_Back.GetComponent<UITexture>().mainTexture = ModelEncoder.GetLobbyTexture("Lobby_Back_Wood_01");
		EffectControl.Play_Alpha_From_To(Lobby_Main.Instance.gameObject, 1f, 0f, 1f, UITweener.Style.Once, null, null, null);
		EffectControl.Play_Alpha_From_To(Lobby_Main_Currency.Instance.gameObject, 1f, 0f, 1f, UITweener.Style.Once, null, null, null);
		EffectControl.Play_Alpha_From_To(this.objMainBg_NickName_Bg, 1f, 0f, 1f, UITweener.Style.Once, null, null, null);
		// Returns the front to scale 1 and the origin over 1 s, after killing any earlier tweens
		// on it.
		this.objMainBg_Front.transform.DOKill(false);
		this.objMainBg_Front.transform.DOScale(Vector3.one, 1f);
		this.objMainBg_Front.transform.DOLocalMove(Vector2.zero, 1f, false);
		// Only queue matches ran the tear, so only they need the pieces reset.
		if (PlayModeExtension.IsQueueMatch(GlobalData.playMode))
		{
			this.SetPaperOriginPos();
		}
	}

	private void SetPaperOriginPos()
	{
		// Snaps rather than tweens: it kills leftover tweens, then sets scale 1, zero rotation and
		// x -602, which replaces the -624 that EndTearPaper animated to. It then reruns the widget
		// alpha call used in ReadyBaseBackGroundSetting.
		this.objIntroBg_Top.transform.DOKill(false);
		this.objIntroBg_Bottom.transform.DOKill(false);
		this.objIntroBg_Top.transform.localScale = Vector2.one;
		this.objIntroBg_Bottom.transform.localScale = Vector2.one;
		this.objIntroBg_Top.transform.localPosition = new Vector2(-602f, 292f);
		this.objIntroBg_Bottom.transform.localPosition = new Vector2(-602f, 117f);
		this.objIntroBg_Top.transform.localRotation = Quaternion.Euler(Vector3.zero);
		this.objIntroBg_Bottom.transform.localRotation = Quaternion.Euler(Vector3.zero);
		EffectControl.Play_Alpha(this.objIntroBg_Widget, 1f, 1f, UITweener.Style.Once, null, null);
	}
}
