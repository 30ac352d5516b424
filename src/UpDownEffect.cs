/*
 * Bobs a target object back and forth around a given local position, either vertically or
 * horizontally, after rotating it to face one of four directions. Play places and rotates the
 * target. SetFromTo then picks the axis, computes the two end points and starts the looping
 * coroutine. Only one loop runs at a time, because Play stops the previous one first.
 */
using UnityEngine;
using System.Collections;

public class UpDownEffect : MonoBehaviour 
{
	public GameObject target;
	public float duration = 0.5f;
	public float upDownValue = 5.0f;

	public enum Direction{
		NONE,UP,DOWN,LEFT,RIGHT
	}

	IEnumerator coroutinePingPong;

	private Vector2 originPos;
	private Vector2 fromPos;
	private Vector2 toPos;
	private Quaternion originRotation;
	private Direction direction;

	void Awake()
	{
		// Replaced by Play's localPos before any loop starts.
		originPos = target.transform.localPosition;
		originRotation = target.transform.localRotation;
	}

	public void Play(Vector2 localPos, Direction direction)
	{
		if (!this.gameObject.activeSelf) {
			this.gameObject.SetActive (true);	
		}

		if (coroutinePingPong != null) {
			StopCoroutine (coroutinePingPong);
		}

		originPos = localPos;
		target.transform.localPosition = localPos;
		this.direction = direction;
		switch (this.direction)
		{
		case Direction.UP:
			target.transform.localRotation = Quaternion.Euler (0f, 0f, 0f);
			break;
		case Direction.DOWN:
			target.transform.localRotation = Quaternion.Euler (0f, 0f, -180f);
			break;
		case Direction.LEFT:
			target.transform.localRotation = Quaternion.Euler (0f, 0f, -90f);
			break;
		case Direction.RIGHT:
			target.transform.localRotation = Quaternion.Euler (0f, 0f, 90f);
			break;
		default:
			target.transform.localRotation = Quaternion.Euler (0f, 0f, 0f);
			break;

		}
		SetFromTo(this.direction);
	}

	void SetFromTo(Direction direction)
	{
		// With upDownValue 5 and an origin of (0,0), a horizontal loop swings between x 5 and x
		// -5, and a vertical one between y 5 and y -5.
		if (direction == Direction.LEFT || direction == Direction.RIGHT)
		{
			coroutinePingPong = _LefRight (direction);
			fromPos = new Vector2 (originPos.x + upDownValue, originPos.y);
			toPos = new Vector2 (originPos.x - upDownValue, originPos.y);
		}
		else{
			coroutinePingPong = _UpDown(direction);
			fromPos = new Vector2 (originPos.x, originPos.y + upDownValue);
			toPos = new Vector2 (originPos.x, originPos.y - upDownValue);
		}

		StartCoroutine (coroutinePingPong);
	}

	void Stop(){
		if (coroutinePingPong != null) {
			StopCoroutine (coroutinePingPong);
		}
	}

	/// <summary>
	/// Each half swing lerps from where the previous half ended toward one end point over duration
	/// seconds, then switches to the other end point.
	/// </summary>
	IEnumerator _UpDown(Direction direction){
		yield return new WaitForEndOfFrame();

		float tick = 0;
		var y = target.transform.localPosition.y;
		bool isUp = false;
		while(true)
		{
			// t can pass 1 on the last frame of a half swing. Mathf.Lerp clamps it, so the swing
			// lands exactly on the end point.
			float t = tick/duration;
			float resultY = 0;
			if(isUp)
			{
				resultY = Mathf.Lerp(y, toPos.y, t);
			}
			else
			{
				resultY= Mathf.Lerp(y, fromPos.y, t);
			}

			target.transform.localPosition = new Vector2(target.transform.localPosition.x,resultY);
			
			tick += Time.deltaTime;
			yield return new WaitForEndOfFrame();
			
			if(t >= 1)
			{
				y = target.transform.localPosition.y;
				tick = 0;
				isUp = !isUp;
			}
		}
	}

	/// <summary>
	/// Works like _UpDown on the x axis, swinging between fromPos.x and toPos.x.
	/// </summary>
	IEnumerator _LefRight(Direction direction){
		yield return new WaitForEndOfFrame();
		
		float tick = 0;
		var x = target.transform.localPosition.x;
		bool isUp = false;
		while(true)
		{
			float t = tick/duration;
			float resultX = 0;
			if(isUp)
			{
				resultX = Mathf.Lerp(x, toPos.x, t);
			}
			else
			{
				resultX= Mathf.Lerp(x, fromPos.x, t);
			}
			
			target.transform.localPosition = new Vector2(resultX, target.transform.localPosition.y);
			
			tick += Time.deltaTime;
			yield return new WaitForEndOfFrame();
			
			if(t >= 1)
			{
				x = target.transform.localPosition.x;
				tick = 0;
				isUp = !isUp;
			}
		}
	}
}
