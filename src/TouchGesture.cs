using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Watches one-finger horizontal swipes. Panels run CheckHorizontalSwipes as their own coroutine,
/// so watching stops when the panel is turned off.
/// </summary>
public class TouchGesture : MonoBehaviour
{
	[Serializable]
	public struct GestureSettings
	{
		public float minSwipeDist;	// shortest sideways move that counts as a swipe (pixels)
		public float maxSwipeTime;	// a touch held longer than this is no swipe (seconds)
	}

	// While a tutorial blocks the screen, no swipe is reported.
	public static bool gestureLock = false;

	public GestureSettings settings = new GestureSettings { minSwipeDist = 50f, maxSwipeTime = 0.5f };

	private bool isEnabled = true;

	public void SetEnabled(bool enable)
	{
		isEnabled = enable;
	}

	/// <summary>
	/// A swipe to the left calls onSwipeLeft (the next page), a swipe to the right onSwipeRight
	/// (the previous one).
	/// </summary>
	public IEnumerator CheckHorizontalSwipes(Action onSwipeLeft, Action onSwipeRight)
	{
		bool isTouching = false;
		Vector2 startPos = Vector2.zero;
		float startTime = 0f;

		while (true)
		{
			if (!isEnabled || gestureLock || Input.touchCount != 1)
			{
				isTouching = false;
			}
			else
			{
				Touch touch = Input.GetTouch(0);
				if (touch.phase == TouchPhase.Began)
				{
					isTouching = true;
					startPos = touch.position;
					startTime = Time.time;
				}
				else if (touch.phase == TouchPhase.Canceled)
				{
					isTouching = false;
				}
				else if (touch.phase == TouchPhase.Ended && isTouching)
				{
					isTouching = false;
					Vector2 delta = touch.position - startPos;
					if (Time.time - startTime <= settings.maxSwipeTime && Mathf.Abs(delta.x) >= settings.minSwipeDist && Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
					{
						if (delta.x < 0f)
							onSwipeLeft();
						else
							onSwipeRight();
					}
				}
			}
			yield return null;
		}
	}
}
