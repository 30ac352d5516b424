/*
 * Fades three child sprites in one after another, then resets them all to transparent and repeats
 * while the object stays active. OnEnable restarts the cycle from zero.
 */
using UnityEngine;
using System.Collections;

public class SleepLoopEffect : MonoBehaviour
{
	Transform ThisTransform;
	UISprite[] SleepObj;


	private float fChangeAlpha = 0.1f;
	private float fTime		   = 0.04f;
	void Awake()
	{
		ThisTransform = transform;
		SleepObj = new UISprite[3];
		SleepObj[0] = ThisTransform.FindChild("Sleep_01").GetComponent<UISprite>();
		SleepObj[1] = ThisTransform.FindChild("Sleep_02").GetComponent<UISprite>();
		SleepObj[2] = ThisTransform.FindChild("Sleep_03").GetComponent<UISprite>();
	}

	void OnEnable()
	{
		Init();
	}

	void Init()
	{
		SleepObj[0].alpha = 0;
		SleepObj[1].alpha = 0;
		SleepObj[2].alpha = 0;
		StartCoroutine(StartAnimation());
	}

	IEnumerator StartAnimation()
	{
		//첫번째
		{
			// Raises alpha by 0.1 every 0.04 seconds, so each sprite takes roughly 0.4 seconds to
			// appear.
			for(var fAlpha=0.0f;fAlpha<=1.0f;fAlpha+=fChangeAlpha)
			{
				SleepObj[0].alpha = fAlpha;
				yield return new WaitForSeconds(fTime);
			}
		}

		yield return null;
		
		//두번째
		{
			for(var fAlpha=0.0f;fAlpha<=1.0f;fAlpha+=fChangeAlpha)
			{
				SleepObj[1].alpha = fAlpha;
				yield return new WaitForSeconds(fTime);
			}
		}

		yield return null;

		//세번째
		{
			for(var fAlpha=0.0f;fAlpha<=1.0f;fAlpha+=fChangeAlpha)
			{
				SleepObj[2].alpha = fAlpha;
				yield return new WaitForSeconds(fTime);
			}
		}

		yield return null;

		// Init resets the alphas and starts a new coroutine, and this one then finishes. If the
		// object is deactivated the loop stops, and OnEnable starts it again.
		if(gameObject.activeSelf)
			Init();
	}
}
