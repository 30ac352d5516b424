/*
 * Connects a StroyDebugServer to the scenario player for remote testing. A message starting with
 * '@' carries an XML script, which is loaded into one shared JobQueue and bound to
 * ScenarioManager. The "%CL" command empties that queue and leaves a single end step. Once a
 * debugger is attached, each new touch is sent back as the absolute local x,y of the touched
 * point.
 */
using UnityEngine;
using Scenario;

public class ScenarioDebugger : MonoBehaviour
{
	private StroyDebugServer server;
	private bool connected = false;

	JobQueue queue = new JobQueue();
	
	void Start()
	{
		server = new StroyDebugServer();
		server.Init();
		server.OnDebuggerAttached += new StroyDebugServer.DebuggerAttachedHandler(Attached);
		server.OnReceiveData += new StroyDebugServer.ReceiveDataHandler(Receive);
		camera = transform.parent.GetComponent<Camera>();
	}
	
	
	void OnGUI()
	{
		// The device IP is shown until a debugger attaches.
		if (!connected)
		{
			GUI.Label(new Rect(10, 10, 100, 100), Network.player.ipAddress);
		}
		else
		{
			GUI.Label(new Rect(10, 10, 100, 100), "디버그 모드");
		}
	}
	
	void Attached()
	{
		connected = true;
	}
	
	public Camera camera;
	
	public void Receive(string data)
	{
		if (data[0] == '@')
		{
			queue.LoadString(data.Substring(1));
			MonoBehaviourInstance<ScenarioManager>.Instance.BindQueue(queue);
		}
		else if (data[0] == '%')
		{
			// Reads the two characters after '%', so a command message must be at least three
			// characters long.
			switch (data.Substring(1, 2))
			{
				case "CL": // Clear
				queue.ClearQueue();
				queue.LoadString("<contents> <end/> </contents>");
				break;
			}
		}

	}

	void Update()
	{
		if (Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			
			if (touch.phase == TouchPhase.Began)
			{
				// The parent camera maps the touch from screen to world space, then the point is
				// moved into this object's local space. Signs are dropped before sending.
				Vector3 pos = transform.InverseTransformPoint(camera.ScreenToWorldPoint(Input.GetTouch(0).position));

				Send(System.Math.Abs(pos.x) + "," + System.Math.Abs(pos.y));
			}
		}
	}

	void Send(string data)
	{
		// Messages are dropped until a debugger has attached.
		if (!connected)
			return;
		
		server.Send(data);
	}
}
