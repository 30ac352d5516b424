/*
 * Draws a frame-time, frame-rate and UI draw-call readout in the top-left corner, using a smoothed
 * frame time updated every frame.
 */
using UnityEngine;

public class FrameChecker : MonoBehaviour
{
	private float deltaTime;
	private Rect rect_Frame;
	private Rect rect_DrawCall;
	private GUIStyle style;
	private BetterList<UIDrawCall> dcs;
	private Color color_Log;
	private float msec;
	private float fps;
	private int w;
	private int h;

	public FrameChecker ()
	{
	}

	void Start()
	{
		w = Screen.width;
		h = Screen.height;
		style = new GUIStyle();
		style.alignment = TextAnchor.UpperLeft;
		// Font size is 2% of the screen height, e.g. 21 for 1080 pixels.
		style.fontSize = h * 2 / 100;
		color_Log = new Color(0f, 0f, 0.5f, 1f);
		style.normal.textColor = color_Log;
		rect_Frame = new Rect(0f, 0f, w, h * 2 / 100);
		rect_DrawCall = new Rect(0f, 10f, w, h * 2 / 100);
		dcs = UIDrawCall.activeList;
	}

	void Update()
	{
		// Exponential average with weight 0.1: from 0.020 s, a 0.030 s frame gives 0.021 s, shown
		// as 21.0 ms (48 fps).
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}

	void OnGUI()
	{
		msec = deltaTime * 1000f;
		fps = 1f / deltaTime;
		dcs = UIDrawCall.activeList;
		GUI.Label(rect_Frame, string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps), style);
		GUI.Label(rect_DrawCall, "DrawCalls = " + dcs.size, style);
	}
}
