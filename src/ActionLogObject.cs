/*
 * Fills one recycled feed row: text goes in the row's own label with Macro hidden, while emoji
 * entries blank that label and show Macro's name and sprite instead.
 */
using UnityEngine;

public class ActionLogObject : MonoBehaviour {
	UILabel message;
	UILabel macro;
	UISprite emoji;
	  
	/// <summary>
	/// Must run before either setter, since both use these cached references.
	/// </summary>
	public void Init() {
		message = gameObject.GetComponent<UILabel>();
		macro = GameUtil.Bind<UILabel>(gameObject.transform, "Macro");
		emoji = GameUtil.Bind<UISprite>(gameObject.transform, "Macro/Sprite");
	}
	  
	public void SetLog(string message) {
		macro.gameObject.SetActive(false);
		this.message.text = message;
	}
	  
	public void SetEmojiLog(string name, string spriteName) {
		macro.gameObject.SetActive(true);
		message.text = string.Empty;
		macro.text = name;
		emoji.spriteName = spriteName;
	}
}
