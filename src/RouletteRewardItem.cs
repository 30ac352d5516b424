/*
 * Shows one roulette reward entry; Awake caches the sprite and label, so Init works only after
 * Awake has run.
 */
using UnityEngine;
using UnityEngine.UI;

public class RouletteRewardItem : MonoBehaviour {
	private UISprite sprite;
	private UILabel label;

	void Awake() {
		sprite = GetComponent<UISprite>();
		label = GameUtil.Bind<UILabel>(transform, "Label_Ani_Roulette_BearPoint_Reward");
	}

	public void Init(RouletteRewardData.Entry entry) {
		sprite.spriteName = entry.spriteName;
		// Resizes the widget to the new sprite's native size, since entry sprites are swapped at
		// runtime.
		sprite.MakePixelPerfect();
		label.text = entry.title;
	}

	void Start () {
	}
	
	void Update () {
	
	}
}
