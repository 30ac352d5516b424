/*
 * Renders the main camera into a width by height texture at the end of a frame and shows the
 * result on a UITexture. The image is applied through a new material built from the
 * Shader/Arch_Noise resource. Capture only starts the coroutine, so the UITexture changes a frame
 * later.
 */
using UnityEngine;
using System.Collections;

public class ScreenCapture : MonoBehaviour 
{
    public int  width;
    public int  height;

	public void Capture (UITexture texture) {
        StartCoroutine(RenderToTexture(texture));
	}

    private IEnumerator RenderToTexture(UITexture texture)
    {
        // Waiting for end of frame lets the current frame finish before the camera is redirected.
        yield return new WaitForEndOfFrame();

        RenderTexture   rt = new RenderTexture(width, height, 24);
        Texture2D   screenShot = new Texture2D(width, height, TextureFormat.RGB24, false);

        Camera.main.targetTexture = rt;
        Camera.main.Render();

        RenderTexture.active = rt;

        screenShot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        screenShot.Apply();

        Material    mat = new Material((Shader)Resources.Load("Shader/Arch_Noise"));
        mat.mainTexture      = screenShot;
        texture.material     = mat;

        RenderTexture.active        = null;
        Camera.main.targetTexture   = null;

        Destroy(rt);

        texture.SetDimensions(width, height);
    }
}
