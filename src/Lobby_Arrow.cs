/*
 * Shows an animated arrow at a given local position, rotated to a Direction, and hides it again
 * with Close.
 */
using UnityEngine;

public class Lobby_Arrow : MonoBehaviour
{
	public enum Direction
	{
		None,
		Up,
		Down,
		Left,
		Right
	}

	public GameObject go;

	public UISpriteAnimation arrow;

	private void Awake()
	{
	}

	public void SetArrow(Vector2 position, Direction direction)
	{
		float z = 0f;
		// Down and None fall through with rotation 0; Up is a half turn, and Left and Right are
		// quarter turns in opposite directions.
		Direction direction2 = direction;
		switch (direction2)
		{
		case Direction.Up:
			z = 180f;
			break;
		case Direction.Right:
			z = -90f;
			break;
		case Direction.Left:
			z = 90f;
			break;
		}
		arrow.transform.localPosition = new Vector3(position.x, position.y, 0f);
		arrow.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, z));
		// The active and playing checks keep repeated calls from restarting the animation.
		if (!go.activeSelf)
		{
			go.SetActive(true);
		}
		if (!arrow.isPlaying)
		{
			arrow.Play();
		}
	}

	public void Close()
	{
		if (arrow.isPlaying)
		{
			arrow.Pause();
		}
		if (go.activeSelf)
		{
			go.SetActive(false);
		}
	}
}
