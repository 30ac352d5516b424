using UnityEngine;

/// <summary>
/// Put on an object the lobby tutorial listens to: a tap on it asks the tutorial to go on, which
/// it does when the current step waits for this touch point (Basic always counts).
/// </summary>
public class Lobby_Tutorial_Event : MonoBehaviour
{
	public LobbyTouchPoint touchPoint = LobbyTouchPoint.Basic;

	void OnClick()
	{
		MonoBehaviourInstance<Lobby_Tutorial_Manager>.inst.OnClickNext(gameObject);
	}
}
