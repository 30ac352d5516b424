/*
 * Generic base for in-game UI panels, with T as the concrete subclass so each panel type gets its
 * own static instance. Awake registers the instance with IngamePanelManager, resets the option
 * flags and runs the _Awake hook, where subclasses set options. Start runs OnInit once, and
 * activations after that run OnOpen. open and close switch the GameObject on and off, either at
 * once when FadeOff is set or through a TweenAlpha whose finish event calls onfinishedFadeIn or
 * onfinishedFadeOut by name, and those handlers run OnOpened and OnClosed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using BlackSurvival.Model;

public class Ingame_Panel<T> : MonoBehaviour, Ingame_Panel_Interface where T : Ingame_Panel<T>
{
	/// <summary>
	/// Each flag is one bit so several can be combined, e.g. Closable | BlockBackEvent is 8 + 16 =
	/// 24.
	/// </summary>
	public enum Options
	{
		None = 0,
		OpenableAfterEndGame = ( 1 << 0 ),
		FadeOff = ( 1 << 1 ),
		Static = ( 1 << 2 ),
		Closable = ( 1 << 3 ),
		BlockBackEvent = ( 1 << 4 ),
		OPEN_DELAY = ( 1 << 5 ),
		CLOSE_QUICK = ( 1 << 6 ),
		DestroyOnClose = ( 1 << 7 ),
		RenderCam = ( 1 << 8 ),
	}

    public static T inst
    {
        get
        {
            // Returns the instance cached by Awake, or searches the scene for an active object of
            // type T when none is cached; null when none is found.
            if ( _instance == null )
            {
                var type = typeof( T );
                _instance = FindObjectOfType( type ) as T;
            }

            return _instance;
        }
    }

	public bool isInitialized = false;

	private static T _instance;

	#region panel control

	protected UIPanel uiPanel;

	/// <summary>
	/// The duration of fade in
	/// </summary>
	protected float FADE_IN_DURATION 		= 0.25f;

	/// <summary>
	/// The duration of fade out
	/// </summary>
	protected float FADE_OUT_DURATION 		= 0.1f;

	/// <summary>
	/// Callback event when panel finishes fading
	/// </summary>
	protected EventDelegate eventOnFinishedFade;

	protected MonoBehaviour monoEventTargetClassFadeIn;

	protected MonoBehaviour monoEventTargetClassFadeOut;

	private List<EventDelegate> eventOnFinishedFadeList = new List<EventDelegate>();

	private string callbackFinishedFadeIn 	= "onfinishedFadeIn";

	private string callbackFinishedFadeOut 	= "onfinishedFadeOut";

	private Options options;

	protected bool isFading;
	protected bool isOpened;

	#endregion

	protected virtual void _Awake() {}

	protected virtual void _OnDestroy() {}


	void Awake()
	{
		if( _instance == null )
		{
			// The first instance of each T claims the static slot; a second one destroys its own
			// component and returns before registering, so the manager never lists it.
			_instance = this as T;
		}
		else if( _instance != this )
		{
			Debug.LogError( "MonoBehaviourInstance could not make duplicated instance" );

			Destroy( this );

			return;
		}

		Singleton<IngamePanelManager>.inst.addPanel( this );

		// Options are reset here, before _Awake, so subclasses must set them in _Awake or later.
		options = Options.None;


		#region panel control

		// if uipanel is not set yet, get it.
		if( uiPanel == null )
        {
			uiPanel = this.GetComponent<UIPanel>();
		}

		if( eventOnFinishedFadeList == null )
        {
			eventOnFinishedFadeList = new List<EventDelegate>();
		}

	    if( eventOnFinishedFade == null )
	    {
	        eventOnFinishedFade = new EventDelegate();
	    }

		// By default both fade finish events call back into this same T component.
		if( Event_Target_Class_Fade_In == null )
        {
			Event_Target_Class_Fade_In = this.gameObject.GetComponent<T>();
		}

		if( Event_Target_Class_Fade_Out == null )
        {
			Event_Target_Class_Fade_Out = this.gameObject.GetComponent<T>();
		}

		#endregion

		_Awake();
	}

	void OnDestroy()
	{
		// Only the registered instance unregisters and runs _OnDestroy.
		if( _instance == (T)this )
		{
			_instance = null;

			Singleton<IngamePanelManager>.inst.removePanel( this );

			_OnDestroy();
		}
	}

	void Start()
	{
		if( !isInitialized )
		{
			isInitialized = true;

			OnInit();

			// If open ran before Start, its OnEnable returned early, so the first OnOpen happens
			// here after OnInit.
			if( isOpened )
			{
				OnOpen();
			}
		}
	}

	void OnEnable()
	{
		// onenable is ignored until the panel is initialized
		if ( !isInitialized )
		{
			return;
		}

		// Runs on every activation after Start, including the SetActive(true) inside open.
		OnOpen();
	}

	protected void SetOption( Options options )
	{
		this.options = options;
	}

	protected void AddOption( Options option )
	{
		this.options = this.options | option;
	}

	public bool IsBlockBackEvent()
	{
		return ( options & Options.BlockBackEvent ) != 0;
	}

	public bool IsClosable()
	{
		return ( options & Options.Closable ) != 0;
	}

	public bool IsStaticPanel()
	{
		return ( options & Options.Static ) != 0;
	}

	public bool IsFadeOff()
	{
		return ( options & Options.FadeOff ) != 0;
	}

	#region Ingame_Panel Interface

	public string Name()		{ return gameObject.name;	}

	//Check this panel is fading
	public bool IsFading() 		{ return isFading;			}

	//Check this panel is opened
	public bool IsOpened() 		{ return isOpened;			}

	public MonoBehaviour Event_Target_Class_Fade_In
	{
		get { return monoEventTargetClassFadeIn; }
	    set { monoEventTargetClassFadeIn = value; }
	}

	public MonoBehaviour Event_Target_Class_Fade_Out
	{
		get { return monoEventTargetClassFadeOut; }
	    set { monoEventTargetClassFadeOut = value; }
	}

	protected virtual void OnInit()
	{
	}

	protected virtual void OnOpen()
	{
	}

	protected virtual void OnOpened()
	{
	}

	protected virtual void OnClose()
	{
	}

	protected virtual void OnClosed()
	{
	}


	protected virtual bool IsAvailable()
	{
		// OpenableAfterEndGame skips the checks; otherwise the panel is unavailable once the game
		// has ended or the mode is PLAYEND.
		if ( (options & Options.OpenableAfterEndGame ) != 0 )
		{
			return true;
		}

		if ( GlobalData.ThisGameEnd )
		{
			return false;
		}

		if ( GlobalData.ModeStatus == GameMode.PLAYEND )
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Close panel, if panel is not opened, noneffect
	/// </summary>
	public void close()
	{
		// isOpened stays true until the fade-out finishes, so a close during the fade-out runs
		// OnClose again and restarts the fade.
		if( isOpened == false )
		{
			return;
		}

		this.OnClose();

		if( IsFadeOff() )
		{
			setPanelAlpha( 0f );

			onfinishedFadeOut();
		}
		else
		{
			FadeOut();
		}

		// Only closable panels lower the main collider, matching openPopup, which raises it.
		if ( IsClosable() && MonoBehaviourInstance<Ingame_MainCollider>.Instance != null )
		{
			MonoBehaviourInstance<Ingame_MainCollider>.Instance.SetActiveMainCollider( false );
		}
	}

	/// <summary>
	/// Open panel, if panel is already opened or not available, noneffect
	/// </summary>
	public void openPopup()
	{
		// Unlike open, this also checks IsAvailable and raises the main collider for closable
		// panels.
		if ( isOpened == true || ! IsAvailable() )
		{
			return;
		}

		open();

		if ( IsClosable() && MonoBehaviourInstance<Ingame_MainCollider>.Instance != null )
		{
			MonoBehaviourInstance<Ingame_MainCollider>.Instance.SetActiveMainCollider( true );
		}
	}

	public void open()
	{
		if ( isOpened )
		{
			return;
		}

		// Set before activation so the OnEnable or Start path sees the panel as opened and calls
		// OnOpen.
		isOpened = true;

		this.activePanel();

		ArchLogger.Debug("[OPEN] Panel = " + this.gameObject.name );

        // FadeOff opens instantly and calls OnOpened here; otherwise onfinishedFadeIn calls it
        // when the tween ends.
        if( IsFadeOff() )
        {
            setPanelAlpha(1.0f);

            OnOpened();
        }
        else
        {
            FadeIn();
        }
	}

	#endregion

	//Get panel alpha
	public float getAlpha()
	{
		// Refetches the UIPanel when the cached reference is missing; setPanelAlpha relies on
		// Awake having set it.
		if ( uiPanel == null )
		{
			uiPanel = this.GetComponent<UIPanel>();
		}

		return uiPanel.alpha;
	}

	//Set panel alpha
	public void setPanelAlpha( float _alpha )
	{
		uiPanel.alpha = _alpha;
	}


	//set node that called when panel fade finished
	private void setFinishCallBack( MonoBehaviour EventTartget, string method )
	{
		// After the first call onFinished is eventOnFinishedFadeList itself, so this Clear also
		// empties that list and it keeps a single entry.
		if ( this.gameObject.GetComponent<TweenAlpha>().onFinished.Count > 0 )
		{
			this.gameObject.GetComponent<TweenAlpha>().onFinished.Clear();
		}

		this.eventOnFinishedFade.Set( EventTartget, method );
	    this.eventOnFinishedFadeList.Add( this.eventOnFinishedFade );
		this.gameObject.GetComponent<TweenAlpha>().onFinished = this.eventOnFinishedFadeList;
	}

	//release event node
	public void clearEventList()
	{
		if( this.eventOnFinishedFadeList != null || this.eventOnFinishedFadeList.Count > 0 )
		{
			this.eventOnFinishedFadeList.Clear();
		}
	}

	public void FadeIn()
	{
		this.isFading = true;

		// Added on demand because setFinishCallBack reads the component before Begin.
		if( !this.gameObject.GetComponent<TweenAlpha>() )
		{
			this.gameObject.AddComponent<TweenAlpha>();
		}

		this.setFinishCallBack( this.Event_Target_Class_Fade_In, this.callbackFinishedFadeIn );

		TweenAlpha.Begin( this.gameObject, this.FADE_IN_DURATION, 1f );
	}

	public void FadeOut()
	{
		this.isFading = true;

		if( !this.gameObject.GetComponent<TweenAlpha>() )
		{
			this.gameObject.AddComponent<TweenAlpha>();
		}

		this.setFinishCallBack( this.Event_Target_Class_Fade_Out, this.callbackFinishedFadeOut );

		TweenAlpha.Begin( this.gameObject, this.FADE_OUT_DURATION, 0f );
	}

	/// <summary>
	/// Called by name from the TweenAlpha finish event; renaming it requires changing
	/// callbackFinishedFadeIn.
	/// </summary>
	public void onfinishedFadeIn()
	{
		OnOpened();

		this.isFading = false;
	}

	private void activePanel()
	{
		this.gameObject.SetActive( true );
	}

	private void deactivePanel()
	{
		this.gameObject.SetActive( false );
	}

	public void onfinishedFadeOut()
	{
		// Ends every close: runs OnClosed, marks the panel closed, forces alpha 0, drops the
		// finish callback and deactivates the GameObject. Also called directly for FadeOff panels
		// and by IngamePanelManager.deactiveAllPopupPanel.
		OnClosed();

		this.isOpened = false;
		this.isFading = false;

		this.uiPanel.alpha = 0f;

		this.clearEventList();
		this.deactivePanel();
	}
}
