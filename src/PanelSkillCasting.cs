/*
 * Shows a casting bar with an icon and text that fills over a given duration. StartProgress opens
 * it as a popup and Update advances it by frame time; at the end it resets, closes and only then
 * invokes the end callback once. Hide aborts a cast without the callback: it ends a running
 * battle, returns field casting to idle and clears the basic panel's active action before closing.
 * ForceCancel reaches Hide only when the cast allowed it.
 */
using System;
using UnityEngine;

public class PanelSkillCasting : Ingame_Panel<PanelSkillCasting>
{
	public UIProgressBar progressBar;

	public UILabel label;

	public UISprite icon;

	private Action endCallback;

	private float duration;

	private float progressValue;

	private bool isEnable;

	private bool enableForceCancel;

	protected override void _Awake()
	{
		base.SetOption(Ingame_Panel<PanelSkillCasting>.Options.Closable);
		base.AddOption(Ingame_Panel<PanelSkillCasting>.Options.BlockBackEvent);
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Leaves the bar full, as after a completed cast.
	/// </summary>
	private void Reset()
	{
		this.isEnable = false;
		this.enableForceCancel = false;
		this.SetProgressBar(1f);
	}

	private void Update()
	{
		if (this.isEnable)
		{
			this.progressValue += Time.deltaTime;
			// Because the panel closes before the callback, the callback runs with the panel
			// already closed.
			if (this.progressValue > this.duration)
			{
				this.progressValue = this.duration;
				this.isEnable = false;
				this.enableForceCancel = false;
				this.SetProgressBar(1f);
				this.close();
				if (this.endCallback != null)
				{
					this.endCallback.Invoke();
					this.endCallback = null;
				}
			}
			else
			{
				this.SetProgressBar(this.progressValue / this.duration);
			}
		}
	}

	private void SetProgressBar(float value)
	{
		value = Mathf.Clamp(value, 0f, 1f);
		this.progressBar.value = value;
	}

	public void StartProgress(float duration, string icon, string text, Action endCallback, bool enableForceCancel)
	{
		base.openPopup();
		this.label.text = text;
		this.icon.spriteName = icon;
		base.gameObject.SetActive(true);
		this.isEnable = true;
		this.progressValue = 0f;
		this.duration = duration;
		this.endCallback = endCallback;
		this.enableForceCancel = enableForceCancel;
	}

	public void ForceCancel()
	{
		if (!this.enableForceCancel)
		{
			return;
		}
		this.Hide();
	}

	public void Hide()
	{
		if (Ingame.inst.game.gameStatus == GameContext.IngameStatus.Battle)
		{
			BattleManager.Instance.ForceEndBattle();
		}
		if (Ingame.inst.game.gameStatus == GameContext.IngameStatus.FieldCasting)
		{
			Ingame.inst.game.gameStatus = GameContext.IngameStatus.Idle;
		}
		if (Ingame_Panel<Ingame_Basic>.inst != null && Ingame_Panel<Ingame_Basic>.inst.GetActiveAction())
		{
			Ingame_Panel<Ingame_Basic>.inst.SetActiveAction(false);
		}
		this.Reset();
		this.close();
	}
}
