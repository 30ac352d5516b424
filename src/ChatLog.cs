/*
 * Renders one row of the chat list. A row shows either a plain text label or an emoji entry made
 * of a name label and a sprite, and hides the other. The row's own sprite alpha can be dimmed by
 * the caller.
 */
using UnityEngine;
using BlackSurvival.Model;

public class ChatLog : MonoBehaviour {

	private UILabel message;
	private UILabel macro;
	private UISprite icon;
	private UISprite emoji;

	private void Awake() {
		icon = this.gameObject.GetComponent<UISprite>();
		message = GameUtil.Bind<UILabel>(transform, "Label");
		macro = GameUtil.Bind<UILabel>(transform, "Macro");
		// The emoji sprite is looked up under the Macro label, so macro must already be bound when
		// this line runs.
		emoji = GameUtil.Bind<UISprite>(macro.gameObject.transform, "Sprite");
	}

	public void SetLog(string message) {
		macro.gameObject.SetActive(false);
		this.message.gameObject.SetActive(true);
		this.message.text = message;
	}

	public void SetEmojiLog(string name, string spriteName) {
		macro.gameObject.SetActive(true);
		message.gameObject.SetActive(false);

		emoji.spriteName = spriteName;
		macro.text = name;
	}

	public void SetIconAlpha(float amount) {
		icon.alpha = amount;
	}
}
