/*
 * Opens and closes the emoji picker panel and limits how often emojis are sent. OnClickEmoji
 * counts clicks in emojiStack. The first click starts StartDelayEmoji, which adds up frame time
 * and resets the count once more than 5 seconds have passed, so at most two emojis go out per
 * window.
 */
using UnityEngine;
using System.Collections;
using BlackSurvival;
using BlackSurvival.Model;
using System.Collections.Generic;


public class Ingame_Emoji : MonoBehaviourInstance<Ingame_Emoji>
{
	public GameObject selectEmojiPanel;

	private int emojiStack;
	private bool timerIsEnabled;
	private float timer;

	/// <summary>
	/// Open means active with a UIPanel whose alpha is above zero. An active panel faded to zero
	/// counts as closed.
	/// </summary>
	public bool IsOpened()
	{
		if (!selectEmojiPanel.activeSelf)
		{
			return false;
		}

		if (selectEmojiPanel.GetComponent<UIPanel>() && selectEmojiPanel.GetComponent<UIPanel>().alpha > 0)
		{
			return true;
		}

		return false;
	}

	void Awake()
	{
		emojiStack = 0;
		timer = 0;
		timerIsEnabled = false;
	}

	public void CloseSelectEmoji()
	{
		if (selectEmojiPanel.GetComponent<FadeControl>())
		{
			if(!selectEmojiPanel.GetComponent<FadeControl>().IsFading)
				selectEmojiPanel.GetComponent<FadeControl>().FadeOut();
		}
		else
		{
			selectEmojiPanel.SetActive(false);
		}
	}

	/// <summary>
	/// Works as a toggle. An inactive panel is activated, a faded-out one fades in, and one above
	/// 0.9 alpha closes. A panel mid-fade is left alone.
	/// </summary>
	public void OpenSelectEmoji()
	{
		if (!selectEmojiPanel.activeSelf)
		{
			GlobalData.BackKeyStatusInScence = BackKeyStatus.NONE;
			selectEmojiPanel.gameObject.SetActive(true);
		}
		else if (selectEmojiPanel.GetComponent<UIPanel>())
		{
			if (selectEmojiPanel.GetComponent<UIPanel>().alpha < 0.1f)
			{
				if (selectEmojiPanel.GetComponent<FadeControl>() && !selectEmojiPanel.GetComponent<FadeControl>().IsFading)
				{
					selectEmojiPanel.GetComponent<FadeControl>().FadeIn();
					GlobalData.BackKeyStatusInScence = BackKeyStatus.NONE;
				}
			}
			else if (selectEmojiPanel.GetComponent<UIPanel>().alpha > 0.9f)
			{
				CloseSelectEmoji();
			}
		}
	}

	public void OnClickEmoji(UISprite obj)
	{
		emojiStack += 1;
		if (emojiStack <= 2 && timerIsEnabled == false)
		{
			StartCoroutine(StartDelayEmoji());
		}

		// A third click inside the window raises the count to 3 and is refused with a log entry
		// instead of being sent.
		if (emojiStack > 2)
		{
			Ingame.inst.state.MakeActionLog(AllLogType.LOG, LocalizationDB.Dynamic("메시지 숫자를 초과했습니다. 잠시 후에 시도해주세요."), string.Empty);
			return;
		}

		// Only the come-on icon carries the player's current field type. All other emojis send 0.
		if (obj.spriteName == "Ingame_Chat_Icon_Comeon")
		{
			ChattingManager.inst.SendEmojiMessage(obj.spriteName, Ingame.inst.player.currentFieldType); 
		}
		else
		{
			ChattingManager.inst.SendEmojiMessage(obj.spriteName, 0);
		}
	}

	IEnumerator StartDelayEmoji()
	{
		timerIsEnabled = true;
		if (emojiStack >= 2)
		{
			timer = 0;
		}
		while (true)
		{
			if (timer > 5)
			{
				timer = 0;
				emojiStack = 0;
				timerIsEnabled = false;
				yield break;
			}
			timer += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}

	}
}
