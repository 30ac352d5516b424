/*
 * Runs a timed hacking bar. StartProgress opens the panel and arms the timer, then Update adds
 * each frame's time, fills the bar and counts down the remaining seconds. Once elapsed time passes
 * warningTime, the bar switches to warning colours with a pulsing frame and sends one Hacking chat
 * message for the current field. On reaching duration it fills the bar, invokes the end callback
 * once and closes; CancelHacking instead stops and closes without invoking it.
 */
using System;
using UnityEngine;
using BlackSurvival.Model;

public class PanelHacking : Ingame_Panel<PanelHacking>
{
	public UIProgressBar progressBar;

	public UILabel labelCount;

	public GameObject barWarningFrame;

	private Action endCallback;

	/// <summary>
	/// Elapsed seconds after which the warning state and chat message fire, once per run.
	/// </summary>
	private float warningTime;

	private float duration;

	private float progressValue;

	private Color32 color_Normal = new Color32(0, 194, 112, 255);

	private Color32 color_Warning = new Color32(245, 0, 0, 255);

	public bool isEnable;

	private bool isNight;

	/// <summary>
	/// Stops the warning from repeating until the next StartProgress.
	/// </summary>
	private bool isSentWarningMessage;

	private string warningMassage;

	private int currentFieldType;

	protected override void _Awake()
	{
		base.gameObject.SetActive(false);
	}

	private void Update()
	{
		if (this.isEnable)
		{
			this.progressValue += Time.deltaTime;
			if (!this.isSentWarningMessage && this.progressValue > this.warningTime)
			{
				this.isSentWarningMessage = true;
				this.SetWarning(true);
				this.SendWarningMessage();
			}
			// Overshoot is clamped so the label reads the zero-remaining value. The callback is
			// cleared after it runs, so it fires once, before close.
			if (this.progressValue > this.duration)
			{
				this.progressValue = this.duration;
				this.isEnable = false;
				this.SetProgressBar(1f);
				this.SetProgressLabel(this.duration);
				if (this.endCallback != null)
				{
					this.endCallback.Invoke();
					this.endCallback = null;
				}
				this.close();
			}
			else
			{
				this.SetProgressBar(this.progressValue / this.duration);
				this.SetProgressLabel(this.progressValue);
			}
		}
	}

	private void SendWarningMessage()
	{
		Ingame_Socket.Instance.SendChatMessage(this.warningMassage, ChatType.Hacking, this.currentFieldType);
	}

	/// <summary>
	/// A call while idle only logs. Otherwise progress and bar are reset and the callback is
	/// dropped without running, and an action-log line is added when requested.
	/// </summary>
	public void CancelHacking(bool isShowActionLog)
	{
		if (!this.isEnable)
		{
			ArchLogger.Log("you're not hacking");
			return;
		}
		this.isEnable = false;
		this.progressValue = 0f;
		this.SetProgressBar(0f);
		if (this.endCallback != null)
		{
			this.endCallback = null;
		}
		this.close();
		if (isShowActionLog)
		{
			Ingame_Panel<Ingame_Basic>.inst.MakeActionLog(AllLogType.LOG, LocalizationDB.Dynamic("해킹을 중단하였습니다."), string.Empty);
		}
	}

	private void SetProgressBar(float value)
	{
		value = Mathf.Clamp(value, 0f, 1f);
		this.progressBar.value = value;
	}

	/// <summary>
	/// Shows the remaining time with no decimals: a duration of 10 with 3.6 elapsed leaves 6.4,
	/// shown as 6.
	/// </summary>
	private void SetProgressLabel(float progressValue)
	{
		this.labelCount.text = LocalizationDB.StringFormat("{0:N0}초", new object[]
		{
			this.duration - progressValue
		});
	}

	private void SetWarning(bool isWarrningState)
	{
		if (isWarrningState)
		{
			this.barWarningFrame.GetComponent<TweenAlpha>().enabled = true;
			TweenAlpha.Begin(this.barWarningFrame, 0.3f, 1f);
			this.barWarningFrame.GetComponent<TweenAlpha>().style = UITweener.Style.PingPong;
			this.labelCount.color = this.color_Warning;
			this.progressBar.foregroundWidget.color = this.color_Warning;
		}
		else
		{
			this.barWarningFrame.GetComponent<TweenAlpha>().enabled = false;
			this.barWarningFrame.GetComponent<UISprite>().alpha = 0f;
			this.labelCount.color = this.color_Normal;
			this.progressBar.foregroundWidget.color = this.color_Normal;
		}
	}

	/// <summary>
	/// SetWarning(false) restores normal colours and hides the frame left over from any earlier
	/// run; setting isEnable starts Update's counting.
	/// </summary>
	public void StartProgress(float castingTime, float warningTime, bool isNight, string warningMsg, int currentFieldType, Action endCallback)
	{
		base.open();
		this.SetWarning(false);
		base.gameObject.SetActive(true);
		this.isNight = isNight;
		this.duration = castingTime;
		this.warningTime = warningTime;
		this.progressValue = 0f;
		this.isSentWarningMessage = false;
		this.warningMassage = warningMsg;
		this.currentFieldType = currentFieldType;
		this.endCallback = endCallback;
		this.isEnable = true;
	}
}
