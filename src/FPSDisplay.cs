/*
 * Shows frame time and frame rate on an NGUI label, moving the average a tenth of the way toward
 * each new frame.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
	float deltaTime = 0.0f;
	float msec;
	float fps;

    public UILabel label;

	void Update()
	{
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        msec = deltaTime * 1000.0f;
        fps = 1.0f / deltaTime;
        if (label != null)
        {
            label.text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        }
	}
}
