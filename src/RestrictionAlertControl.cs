/*
 * Flashes a background sprite toward targetColor and back in an endless loop while showing a
 * warning label, until end restores the sprite's color and hides the label. begin picks the label
 * text and starts the coroutine. The coroutine records the sprite's starting color and sets
 * isPlaying, and end relies on that recorded color. Waits and fades shrink once the in-game panel
 * timer drops below 30.
 */
using UnityEngine;
using System.Collections;

public class RestrictionAlertControl : MonoBehaviour
{
	private enum Phase { waitAtWhite, red, waitAtRed, original }

	public float durationRed = 0.05f;
	public float durationOriginal = 1.5f;
	public float durationWaitAtRed = 0.5f;
	public float durationWaitAtWhite = 2.0f;
	public Color targetColor = new Color(1,0,0,200f/255f);
	public Color blankColor = new Color(0,0,0,0);

	private UISprite bg;
	private UILabel label;
	private Color originColor;

	private IEnumerator coFlickering;
	private bool isPlaying = false;

	void Start ()
	{
		bg = GameUtil.Bind<UISprite>(this.transform, "BG");
		label = GameUtil.Bind<UILabel> (this.transform, "Label_Desc");
	}

	/// <summary>
	/// Returns early while isPlaying is set, so repeated calls don't stack coroutines. When the
	/// component is inactive, it only creates the enumerator without starting it.
	/// </summary>
	public void begin(bool isForeverRestriction){
		if (isPlaying){
			return;
		}
		if (isForeverRestriction)
		{
			if (isActiveAndEnabled)
			{
				label.text = LocalizationDB.Dynamic("곧 영구 금지구역이 됩니다.");
			}
		}
		else
		{
			if (isActiveAndEnabled)
			{
				label.text = LocalizationDB.Dynamic("곧 금지구역이 됩니다.");
			}
		}
		coFlickering = _flickering();
		if(isActiveAndEnabled == true)
		{
			label.gameObject.SetActive(true);
		}
        if (isActiveAndEnabled == true)
        {
            StartCoroutine(coFlickering);
        }
	}

	/// <summary>
	/// Without an earlier begin there is no enumerator to stop, so it only logs and returns.
	/// </summary>
	public void end(){
		if (coFlickering == null){
			ArchLogger.Log("[RestrictionAlertControl] There is no coroutine flickering");
			return;
		}
		if (isPlaying){
			bg.color = originColor;
		}
		label.gameObject.SetActive(false);
		StopCoroutine(coFlickering);
		isPlaying = false;
	}

	IEnumerator _flickering(){
		float tick = 0;
		Phase phase = Phase.waitAtWhite;

		// Captured on each start so that end can put the sprite back to its pre-flash color.
		originColor = bg.color;
		isPlaying = true;
		while (true){
			switch(phase){
				case Phase.red:
					float t = Mathf.Min(tick/durationRed, 1);
					bg.color = Color.Lerp(originColor, targetColor, t);
					label.color = Color.Lerp(new Color32(1,1,1,1), Color.white, t);
					if (t >= 1){
						phase = Phase.waitAtRed;
						tick = 0;
					}
					break;
				case Phase.original:
					// For example, durationOriginal 1.5 becomes a 0.45 second fade when the timer
					// is below 30.
					float t1 = Mathf.Min(tick/(durationOriginal * (Ingame_Panel<Ingame_Basic>.inst.GetTimer() >= 30 ? 1 : 0.3f)), 1);
					bg.color = Color.Lerp(targetColor, originColor, t1);
					label.color = Color.Lerp(Color.white, new Color32(1,1,1, 0), t1);
					if (t1 >= 1){
						phase = Phase.waitAtWhite;
						tick = 0;
					}
					break;
				case Phase.waitAtWhite:
				case Phase.waitAtRed:
					if(phase == Phase.waitAtWhite){
						// With the defaults, the waits are 2.0 and 0.5 seconds at timer 30 or
						// above, and 0.2 and 0.2 seconds below it.
						yield return new WaitForSeconds(durationWaitAtWhite * (Ingame_Panel<Ingame_Basic>.inst.GetTimer() >= 30 ? 1 : 0.1f));
						phase = Phase.red;
					}else{
						yield return new WaitForSeconds(durationWaitAtRed * (Ingame_Panel<Ingame_Basic>.inst.GetTimer() >= 30 ? 1 : 0.4f));
						phase = Phase.original;
					}
					tick = 0;
					break;
			}

			tick += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
	}
}
