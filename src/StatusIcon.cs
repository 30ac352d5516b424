using System;
using UnityEngine;

/// <summary>
/// One icon of the match's status bar (a skill, wound, item skill, food or status effect): its
/// stack count, a cooldown cover that shrinks away and a duration that counts down, each with a
/// callback at its end. A tap shows its tooltip.
/// </summary>
public class StatusIcon : MonoBehaviour
{
	private const int NO_MAX_STACK = 99999;

	public UISprite icon;
	public UISprite cover;
	public UILabel stackLabel;
	public UILabel durationLabel;
	public GameObject effect;

	// Grid order: by group (PanelStatusIcon.IconGroup), then by creation.
	public int sortingGroup;
	public int index;

	private string nameText;
	private string conditionText;
	private string descText;
	private string descAffectText;
	private StatusIconTooltip tooltip;

	private bool isStackShown;

	private float cooltime;
	private float cooltimeLeft;
	private Action cooltimeCallback;

	private float durationLeft;
	private Action durationCallback;

	public void Init(string iconSpriteName, int sortingGroup, string name, string condition, string desc, string desc_affect, StatusIconTooltip tooltip, int index)
	{
		icon.spriteName = iconSpriteName;
		this.sortingGroup = sortingGroup;
		this.index = index;
		nameText = name;
		conditionText = condition;
		descText = desc;
		descAffectText = desc_affect;
		this.tooltip = tooltip;

		cover.fillAmount = 0f;
		stackLabel.gameObject.SetActive(false);
		durationLabel.gameObject.SetActive(false);
		effect.SetActive(false);
	}

	void Update()
	{
		if (cooltimeLeft > 0f)
		{
			cooltimeLeft -= Time.deltaTime;
			cover.fillAmount = Mathf.Max(cooltimeLeft, 0f) / cooltime;
			if (cooltimeLeft <= 0f)
			{
				Finish(ref cooltimeCallback);
			}
		}

		if (durationLeft > 0f)
		{
			durationLeft -= Time.deltaTime;
			durationLabel.text = Mathf.Ceil(Mathf.Max(durationLeft, 0f)).ToString();
			if (durationLeft <= 0f)
			{
				durationLabel.gameObject.SetActive(false);
				Finish(ref durationCallback);
			}
		}
	}

	private void Finish(ref Action callback)
	{
		Action action = callback;
		callback = null;
		if (action != null)
		{
			action();
		}
	}

	void OnClick()
	{
		tooltip.Show(nameText, conditionText, descText, descAffectText);
	}

	public void Enable()
	{
		icon.GrayScale(false);
	}

	public void Disable()
	{
		icon.GrayScale(true);
	}

	/// <summary>
	/// Keeps the count on show even at zero.
	/// </summary>
	public void ShowStack()
	{
		isStackShown = true;
		stackLabel.gameObject.SetActive(true);
	}

	/// <summary>
	/// Shows "stack/maxStack", or the stack alone when there is no real maximum (99999 or below 1).
	/// </summary>
	public void SetStack(int stack, int maxStack)
	{
		if (maxStack > 0 && maxStack < NO_MAX_STACK)
		{
			stackLabel.text = string.Format("{0}/{1}", stack, maxStack);
		}
		else
		{
			stackLabel.text = stack.ToString();
		}
		stackLabel.gameObject.SetActive(isStackShown || stack > 0);
	}

	/// <summary>
	/// Covers the icon and uncovers it over the cooltime; a new call restarts it.
	/// </summary>
	public void StartCooltime(float cooltime, Action callback)
	{
		this.cooltime = cooltime;
		cooltimeLeft = cooltime;
		cooltimeCallback = callback;
		cover.fillAmount = 1f;
	}

	/// <summary>
	/// Counts the seconds left down on the icon; a new call restarts it with the new callback.
	/// </summary>
	public void StartDuration(float duration, Action callback)
	{
		durationLeft = duration;
		durationCallback = callback;
		durationLabel.text = Mathf.Ceil(duration).ToString();
		durationLabel.gameObject.SetActive(true);
	}

	/// <summary>
	/// Plays the icon's highlight again from its start.
	/// </summary>
	public void ShowEffect()
	{
		effect.SetActive(false);
		effect.SetActive(true);
	}
}
