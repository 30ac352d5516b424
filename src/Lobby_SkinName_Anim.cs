/*
 * Sizes a horizontal tween for a skin name label. The part of the label's half width beyond a
 * fixed slot half width becomes the offset of the from and to anchors and, scaled by 0.1, the
 * tween duration.
 */
using UnityEngine;

public class Lobby_SkinName_Anim : MonoBehaviour {

	private const float skinName_width_half = 78f;
	private const float place_width_half = 48f;
	private const int MIN_GAP_SIZE = 3;

	public UILabel skinName_Label;
	public Transform from;
	public Transform to;

	public void Init()
	{
		// A 200-wide label gives a half width of 100 and a gap of 22, so from sits at x=22, to at
		// x=-22, and the duration is 2.2. A 160-wide label gives a gap of 2, which is below 3 and
		// becomes 0, so there is no movement.
		float width_half = skinName_Label.width * 0.5f;
		float gap = width_half - Lobby_SkinName_Anim.skinName_width_half;

		if (gap < MIN_GAP_SIZE) {
			gap = 0;
		}

		from.transform.localPosition = new Vector3( gap, 0f, 0f);
		to.transform.localPosition = new Vector3( -gap, 0f, 0f);

		transform.GetComponent<TweenTransform> ().duration = gap * 0.1f;
	}

	public void Init_Observer()
	{
		float width_half = skinName_Label.width * 0.5f;
		// Same as Init but measured against the smaller 48 half width. A 200-wide label here gives
		// a gap of 52.
		float gap = width_half - Lobby_SkinName_Anim.place_width_half;
		
		if (gap < MIN_GAP_SIZE) {
			gap = 0;
		}

		from.transform.localPosition = new Vector3( gap, 0f, 0f);
		to.transform.localPosition = new Vector3( -gap, 0f, 0f);
		
		transform.GetComponent<TweenTransform> ().duration = gap * 0.1f;
	}
}
