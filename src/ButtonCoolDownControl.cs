/*
 * Puts a cooldown over a button. StartCoolDown turns on a blocking collider and starts a timer
 * that Update advances each frame. As time passes, the cover sprite's fill shrinks from full
 * toward empty and the label counts down in whole seconds. When time runs out, the end callback
 * fires once, the blocker turns off and the label returns to its localized idle text. Touches that
 * hit the blocker during the cooldown go to OnClickBlock.
 */
using System;
using UnityEngine;

public class ButtonCoolDownControl : MonoBehaviour
{
	public UISprite buttonCover;
	public BoxCollider blockCollider;
	public UILabel desc;

	private float duration;
	private bool isEnable;
	private float currentDuration;
	private Action endCallback;
	private Action blockTouchEvent;

	void Awake()
	{
		// The cover starts at fill 0, so a button that is not cooling down is not covered.
		buttonCover.fillAmount = 0;
		this.buttonCover.gameObject.SetActive(true);
	}

	void Update()
	{
		if (isEnable)
		{
			currentDuration += Time.deltaTime;

			// For example, with duration 3 and 2.2 s elapsed, the else branch sets fill to 1 -
			// 2.2/3 ≈ 0.27 and the label to Ceil(0.8) = "1".
			if (currentDuration > duration)
			{
				if (endCallback != null)
				{
					endCallback();
					// The callback is cleared after being invoked, so it runs at most once per
					// cooldown.
					endCallback = null;
				}

				if (blockCollider != null)
				{
					blockCollider.enabled = false;
				}
				currentDuration = 0;
				SetLabel(-1);
				// Passing (1, 1) gives fill 1 - 1 = 0, which clears the cover.
				SetFillAmount(1, 1);
				isEnable = false;
			}
			else
			{
				SetFillAmount(currentDuration, duration);
				SetLabel(duration - currentDuration);
			}
		}
	}

	private void SetFillAmount(float currentDuration, float maxDuration)
	{
		buttonCover.fillAmount = 1 - (currentDuration / maxDuration);
	}

	/// <summary>
	/// Zero or less shows the localized idle text. Anything positive is rounded up, so 0.2 s still
	/// shows "1".
	/// </summary>
	private void SetLabel(float duration)
	{
		if (duration <= 0)
		{
			desc.text = LocalizationDB.Dynamic("이동");
		}
		else
			desc.text = Mathf.Ceil(duration).ToString();
	}

	public bool IsDuration()
	{
		return isEnable;
	}

	/// <summary>
	/// A restart resets elapsed time to 0 and replaces both callbacks. The cover fill is only
	/// updated on the next Update.
	/// </summary>
	public void StartCoolDown(float duration, Action endCallback, Action blockTouchEvent)
	{
		if (blockCollider != null)
		{
			blockCollider.enabled = true;
		}
		isEnable = true;
		this.duration = duration;
		this.endCallback = endCallback;
		this.blockTouchEvent = blockTouchEvent;
		currentDuration = 0;
		SetLabel(duration);
	}

	public void OnClickBlock()
	{
		if (blockTouchEvent != null)
		{
			blockTouchEvent();
		}
	}
}
