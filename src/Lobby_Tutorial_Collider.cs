using UnityEngine;

/// <summary>
/// The lobby tutorial's touch blocker. While it is on, taps reach only the touch area that the
/// current step opens: one child per ColliderScale (named after it, carrying a
/// Lobby_Tutorial_Event), moved over the spot the player is told to tap.
/// </summary>
public class Lobby_Tutorial_Collider : MonoBehaviour
{
	/// <summary>
	/// Blocks every tap until a step opens a touch area.
	/// </summary>
	public void Init()
	{
		gameObject.SetActive(true);
		for (int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.SetActive(false);
		}
	}

	public void SetTouchCollider(ColliderScale scale, Vector2 position)
	{
		Init();
		Transform area = transform.FindChild(scale.ToString());
		area.localPosition = new Vector3(position.x, position.y, 0f);
		area.gameObject.SetActive(true);
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}
}
