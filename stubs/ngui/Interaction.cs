// Stand-in for NGUI's buttons, toggles, listeners, inputs, progress bar and UICamera. A tap is the OnClick
// message sent to the object (gameObject.SendMessage("OnClick")); each part here answers it.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }

    State mState = State.Normal;

    public State state { get { return mState; } set { SetState(value, false); } }

    public virtual void SetState(State state, bool instant) { mState = state; }
}

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    bool mClickable = true;
    string mNormalSprite;

    // Off, the button ignores taps (NGUI turns its collider off) and shows its disabled state.
    public bool isEnabled
    {
        get { return enabled && mClickable; }
        set { mClickable = value; SetState(value ? State.Normal : State.Disabled, true); }
    }

    // The sprite shown in the normal state: the object's sprite changes with it.
    public string normalSprite
    {
        get { return mNormalSprite; }
        set
        {
            mNormalSprite = value;
            UISprite sprite = NGUITools.Existing<UISprite>(gameObject);
            if (sprite != null && state == State.Normal) sprite.spriteName = value;
        }
    }

    void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}

public class UIButtonMessage : MonoBehaviour
{
    // A property, so the engine stand-in does not fill it with a made-up child: unset, the message
    // goes to the button's own object, as in NGUI.
    public GameObject target { get; set; }
    public string functionName;

    void OnClick()
    {
        if (!enabled || string.IsNullOrEmpty(functionName)) return;
        GameObject receiver = target != null ? target : gameObject;
        receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }

    public static UIEventListener Get(GameObject go)
    {
        return NGUITools.Existing<UIEventListener>(go) ?? go.AddComponent<UIEventListener>();
    }
}

public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick() { EventDelegate.Execute(onClick); }
}

// A check box; toggles of one group (not 0) are radio buttons: turning one on turns the others off,
// and tapping the one that is on leaves it on.
public class UIToggle : MonoBehaviour
{
    static readonly List<UIToggle> live = new List<UIToggle>();

    public int group;
    public bool startsActive;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    bool? mIsActive;

    public bool value { get { return mIsActive ?? startsActive; } set { Set(value); } }

    void OnEnable() { live.Add(this); }
    void OnDisable() { live.Remove(this); }

    void OnClick()
    {
        if (enabled && (group == 0 || !value)) value = !value;
    }

    public void Set(bool state)
    {
        if (state == value) return;
        mIsActive = state;
        if (state && group != 0)
            foreach (UIToggle other in live.ToArray())
                if (other != this && other.group == group && other.value) other.Set(false);
        EventDelegate.Execute(onChange);
    }

    // This game's addition: the toggles of a group go back to how they started.
    public static void Reset(int group)
    {
        foreach (UIToggle t in live.ToArray())
            if (t.group == group) t.Set(t.startsActive);
    }
}

// Clicks its object when its key is pressed (the player's `back` presses Escape).
public class UIKeyBinding : MonoBehaviour
{
    public KeyCode keyCode = KeyCode.None;

    void Update()
    {
        if (keyCode != KeyCode.None && Input.GetKeyDown(keyCode))
            gameObject.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
    }
}

// Plays an animation on hover; nothing hovers here.
public class UIPlayAnimation : MonoBehaviour
{
}

public class UICamera : MonoBehaviour
{
    public LayerMask eventReceiverMask = -1;
    public float rangeDistance = -1f;

    public Camera cachedCamera { get { return GetComponent<Camera>(); } }

    // This game's addition: a made-up touch (press, then release) at a screen point. It reaches the
    // object under that point by a raycast, and raycasts hit nothing here, so it reaches nothing.
    public void FakeInput(Vector2 screenPos, bool pressed, bool unpressed, bool newTouch) { }
}

public class UIInput : MonoBehaviour
{
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    string mValue = "";

    // The typed text; the input's label (on its object, else below it) shows it.
    public string value
    {
        get { return mValue; }
        set
        {
            value = value ?? "";
            if (mValue == value) return;
            mValue = value;
            UILabel label = NGUITools.Existing<UILabel>(gameObject);
            if (label == null)
            {
                UILabel[] below = GetComponentsInChildren<UILabel>();
                if (below != null && below.Length > 0) label = below[0];
            }
            if (label != null) label.text = value;
            EventDelegate.Execute(onChange);
        }
    }

    // Stand-in only: what the keyboard's Enter does (the player's `type PATH TEXT` sets value, then
    // calls this).
    public void Submit() { EventDelegate.Execute(onSubmit); }
}

public class UIProgressBar : MonoBehaviour
{
    public UIWidget foregroundWidget;
    float mValue = 1f;

    public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); ForceUpdate(); } }

    // As NGUI: a filled foreground sprite shows the value as its fill amount.
    public void ForceUpdate()
    {
        UIBasicSprite sprite = foregroundWidget as UIBasicSprite;
        if (sprite != null && sprite.type == UIBasicSprite.Type.Filled) sprite.fillAmount = mValue;
    }
}
