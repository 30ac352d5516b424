/*
 * Shows or hides a loading overlay by setting sprite alpha rather than toggling objects.
 * InitConnectObject must run first to cache the shade and spinner sprites.
 */
using UnityEngine;
using System.Collections;

public class Lobby_Loading : MonoBehaviour 
{
	private static Lobby_Loading instance;
	public static Lobby_Loading Instance { get { return instance; } set { instance = value; } }
	
	private UISprite sprShade;
	private UISprite sprSpinner;
	
	public void InitConnectObject()
	{
		sprShade = transform.FindChild("Bg_Loading").GetComponent<UISprite>();
		sprSpinner = transform.FindChild( "Icon_Loading_Rotate" ).GetComponent<UISprite>();
	}
	
	public void ShowLoadingPanel(bool isShowImg)
	{
		if(isShowImg)
		{
			sprShade.alpha = 0.65f;
			sprSpinner.alpha = 0.67f;
		}
		else
		{
			sprShade.alpha = 0f;
			sprSpinner.alpha = 0f;
		}
	}
	
	public void ShowDelayLoadingImg(float _delayTime)
	{
		// Stopping by name first means a repeated call restarts the delay instead of adding a
		// second pending reveal.
		StopCoroutine("DelayLoadingImg");
		StartCoroutine("DelayLoadingImg", _delayTime);
	}
	IEnumerator DelayLoadingImg(float _delayTime)
	{
		yield return new WaitForSeconds(_delayTime);
		ShowLoadingPanel(true);
	}
	
    public void CancelShowLoadingImg()
    {
		StopCoroutine("DelayLoadingImg");
        ShowLoadingPanel(false);
    }
}
