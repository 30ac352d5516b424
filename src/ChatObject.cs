/*
 * Shows one chat-log line, either as plain message text or as a macro label with an emoji sprite,
 * and replays its appear animation each time it is set. Init must run before SetObject, because it
 * binds the labels and the sprite that SetObject writes to.
 */
using UnityEngine;
using DG.Tweening;

public class ChatObject : MonoBehaviour
{
	const float INIT_POS_Y = -40f;

	UILabel message;
    UILabel macro;
    UISprite emoji;

	public void Init()
	{
		message = this.GetComponent<UILabel>();
        macro = GameUtil.Bind<UILabel>(this.transform, "Macro");
        emoji = GameUtil.Bind<UISprite>(this.transform, "Macro/Sprite");
    }

    public void SetObject(Observer_ChatLog.ChatLog log)
    {
        // A log with a non-empty emoji name uses the macro child and clears the main label, so
        // only one text shows.
        if (log.emoji != string.Empty)
        {
            macro.gameObject.SetActive(true);
            message.text = string.Empty;
            macro.text = log.message;
            emoji.spriteName = log.emoji;
        }
        else
        {
            message.text = log.message;
            macro.gameObject.SetActive(false);
        }

		Play();
    }

	void Play()
	{
		// Stopping the running tweens before the reset keeps an earlier animation from moving the
		// object afterwards.
		this.transform.DOKill();
		this.transform.localPosition = new Vector3(0f, INIT_POS_Y, 0f);

		this.GetComponent<TweenAlpha>().ResetToBeginning();
        this.GetComponent<TweenAlpha>().PlayForward();
	}
}
