/*
 * Fades an NGUI popup in when it is enabled, and fades it out before deactivating it, with a popup
 * sound for each. The shared isFading flag blocks a second fade while one is running. It is
 * cleared when a fade finishes through ClearEventList, which both default finish methods reach, or
 * when the object is disabled. Finish handling is bound by method name onto the object's
 * TweenAlpha through SetFinishCallBack, with this component as the default target.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class FadeControl : MonoBehaviour {
	///<summary>
	//FadeIn 은 켜질때
	//FadeOut 은 꺼질때 없애버림
	///</summary>

	public const float FADE_SPEED = 0.3f;// 0.3이 가장 나이스 하다...

	/// <summary>
	/// The default finish methods are looked up by name on the target, so renaming ClearEventList
	/// or DeActivePopUp needs these strings changed too.
	/// </summary>
	private const string DEFAULT_FINISHED_METHOD_FADE_IN = "ClearEventList";
	private const string DEFAULT_FINISHED_METHOD_FADE_OUT = "DeActivePopUp";

	#region variable
	private List<EventDelegate> eventOnFinishedFadeList;
	private EventDelegate eventOnFinishedFade;

	private MonoBehaviour monoEventTargetClassFadeIn;
	
	// OnFinished EventList추가시 사용
	private MonoBehaviour monoEventTargetClassFadeOut;
	//=================================================
	
	private string methodOnFinishedFadeIn = DEFAULT_FINISHED_METHOD_FADE_IN;
	
	private string methodOnFinishedFadeOut = DEFAULT_FINISHED_METHOD_FADE_OUT;
	
	public bool isFading = false;
	
	public bool onFadeEffect = true;

    public bool isSoundOn = true;
	#endregion
		   
	private void Init()
	{
		if(eventOnFinishedFadeList == null)	
		{
			eventOnFinishedFadeList = new List<EventDelegate>();
		}

		if(eventOnFinishedFade == null)
		{
			this.eventOnFinishedFade = new EventDelegate();
		}

		// Both targets default to this component, so the default method names resolve here.
		if(Event_Target_Class_Fade_In == null)
		{
			this.Event_Target_Class_Fade_In = gameObject.GetComponent<FadeControl>();
		}

		if(Event_Target_Class_Fade_Out == null)
		{
			this.Event_Target_Class_Fade_Out = gameObject.GetComponent<FadeControl>();
		}
	}

	public void InitAlphaAtFadeStart(float fAlpha)
	{
		if (this.gameObject.GetComponent<UIWidget>())
			this.gameObject.GetComponent<UIWidget>().alpha = fAlpha;
		
		if (this.gameObject.GetComponent<UIPanel>())
			this.gameObject.GetComponent<UIPanel>().alpha = fAlpha;
	}
	
	public MonoBehaviour Event_Target_Class_Fade_In
	{
		get	{ 	return monoEventTargetClassFadeIn;	}
		set	{	monoEventTargetClassFadeIn = value;	}
	}
	
	public MonoBehaviour Event_Target_Class_Fade_Out
	{
		get	{ 	return monoEventTargetClassFadeOut;	}
		set	{	monoEventTargetClassFadeOut = value;	}
	}
	
	
	public string Method_Onfinished_Fade_In
	{
		get{ 	return methodOnFinishedFadeIn; }
		set{	methodOnFinishedFadeIn = value;	}
	}

	public string Method_Onfinished_Fade_Out
	{
		get{ 	return methodOnFinishedFadeOut; }
		set{	methodOnFinishedFadeOut = value;	}
	}
	
	
	public bool IsFading
	{
		get{ 	return isFading; }
		set{	isFading = value;	}
	}

	void OnEnable()
	{
		Init();
		FadeIn();
	}


	void OnDisable()
	{
		// The flag is otherwise cleared only when a fade finishes, so disabling mid-fade would
		// leave it set and block the next FadeIn.
		if (IsFading)
			IsFading = false;
	}
	public void FadeIn() {
		ArchLogger.Debug("[FadeControl] FadeIn({0})_ isFading = {1}", gameObject.name, IsFading);
		if (IsFading) {
			return;
		}

        // Without the effect, the popup just appears: no sound plays and IsFading is not touched.
        if (!onFadeEffect)
        {
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);
            return;
        }
        if(isSoundOn && SoundManager.Instance != null)
            SoundManager.Instance.PlaySoundFX(SoundFXType.UI_POPUP_OPEN);
		IsFading = true;
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);
		// Alpha starts at 0 and reaches 1 over FADE_SPEED (0.3 s). When the fade ends,
		// ClearEventList by default empties the list and clears IsFading.
		InitAlphaAtFadeStart(0f);
		
		SetFinishCallBack(Event_Target_Class_Fade_In, Method_Onfinished_Fade_In, null);
		TweenAlpha.Begin(gameObject, FADE_SPEED, 1.0f);
		
		
	}
	// 값 전달 없이도, 바로 Onfinishiing 실행 시키기
	public void FadeOut() {
		if (IsFading)
			return;


		IsFading = true;
        if (isSoundOn && SoundManager.Instance != null)
            SoundManager.Instance.PlaySoundFX(SoundFXType.UI_POPUP_CLOSE);
        if (onFadeEffect)
		{
			InitAlphaAtFadeStart(1f);
			SetFinishCallBack(Event_Target_Class_Fade_Out, Method_Onfinished_Fade_Out, null );
			TweenAlpha.Begin(gameObject, FADE_SPEED, 0f);
		}
		else
		{
			// Without the effect, the popup closes at once, and DeActivePopUp also clears
			// IsFading.
			DeActivePopUp();
		}

	}

	//OnFinished 이벤트에 함수 추가 하는 타입(약식)
	public void FadeOut(Action onfinishedCallback)
	{
		if (IsFading)
			return;

		IsFading = true;
        if (isSoundOn && SoundManager.Instance != null)
            SoundManager.Instance.PlaySoundFX(SoundFXType.UI_POPUP_CLOSE);
        if (onFadeEffect)
		{
			InitAlphaAtFadeStart(1f);
			
			if (!gameObject.GetComponent<TweenAlpha>())
				gameObject.AddComponent<TweenAlpha>();


		    // The tween's finish list is replaced by a single delegate that runs the caller's
		    // callback and then closes the popup; eventOnFinishedFadeList is not used on this
		    // path.
		    Action setEvent = () =>
		    {
		        if (onfinishedCallback != null)
		            onfinishedCallback();
		        DeActivePopUp();
		    };
				
			gameObject.GetComponent<TweenAlpha>().SetOnFinished(new EventDelegate(setEvent.Invoke));

			TweenAlpha.Begin(gameObject, FADE_SPEED, 0f) ;
		}
		else
		{
			// On this path the popup closes at once and onfinishedCallback is not run.
			DeActivePopUp();
		}

	}
	
	
	/// <summary>
	/// One EventDelegate instance is rebound and appended on every call, and the whole list is
	/// handed to the tween. ClearEventList empties the list, so a fade after a finished one starts
	/// from a single entry.
	/// </summary>
	void SetFinishCallBack(MonoBehaviour EventTartget, string method, EventDelegate addEvent = null)
	{
		eventOnFinishedFade.Set(EventTartget, method);
		eventOnFinishedFadeList.Add(eventOnFinishedFade);
		
		if(addEvent != null)
		{
			eventOnFinishedFadeList.Add(addEvent);
		}
		
		if(!gameObject.GetComponent<TweenAlpha>())	
			gameObject.AddComponent<TweenAlpha>();
		
		gameObject.GetComponent<TweenAlpha>().onFinished = eventOnFinishedFadeList;
	}
	
	
	
	
	public void ClearEventList() {
		if(eventOnFinishedFadeList != null && eventOnFinishedFadeList.Count > 0)
		{
			eventOnFinishedFadeList.Clear();
		}
		
		IsFading = false;
	}
	
	
	/// <summary>
	/// SetActive(false) also runs OnDisable, which clears IsFading before ClearEventList does the
	/// same.
	/// </summary>
	public void DeActivePopUp() {

		gameObject.SetActive(false);

		ClearEventList();
	}

	public void FadeInAfterCancelFadeOut()
	{
		// Only a running fade is cancelled. Clearing the flag lets FadeIn past its guard, and
		// FadeIn then restarts the alpha tween from 0 towards 1.
		if(isFading)
		{
			isFading = false;
			FadeIn();
		}
	}
}
