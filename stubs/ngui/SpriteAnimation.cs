// Stand-in for this game's copy of NGUI's UISpriteAnimation (with its additions EndActive,
// isReturnAfterSprite and a despawn callback) and NGUI's TypewriterEffect.
using System;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
    // Frames are the atlas's sprites named namePrefix...; the stand-in's atlases are blank, so every
    // animation counts this many frames, named namePrefix + 1, 2, ...
    const int FrameCount = 10;

    public int framesPerSecond = 30;
    public string namePrefix = "";
    public bool loop = true;
    // This game's additions: whether the object stays active when a run ends (else it turns itself
    // off), and whether the sprite shown before the run comes back at its end.
    public bool EndActive;
    public bool isReturnAfterSprite;

    bool mActive = true;
    int mIndex;
    float mDelta;
    string mSpriteBefore;
    Action<Transform> mDespawn;
    Transform mDespawnTarget;

    public bool isPlaying { get { return enabled && mActive; } }

    // This game's addition: at the end of the run, method(target) is called (a pool takes the effect
    // back) instead of the object turning itself off.
    public void SetDespawnInfo_MethodAndTransfrom(Action<Transform> method, Transform target)
    {
        mDespawn = method;
        mDespawnTarget = target;
    }

    void OnEnable() { ResetToBeginning(); }

    public void Play() { mActive = true; }
    public void Pause() { mActive = false; }

    public void ResetToBeginning()
    {
        mActive = true;
        mIndex = 0;
        mDelta = 0f;
        UISprite sprite = NGUITools.Existing<UISprite>(gameObject);
        mSpriteBefore = sprite != null ? sprite.spriteName : null;
        ShowFrame();
    }

    void Update()
    {
        if (!mActive || framesPerSecond <= 0) return;
        mDelta += Time.deltaTime;
        float rate = 1f / framesPerSecond;
        while (mDelta >= rate)
        {
            mDelta -= rate;
            if (++mIndex < FrameCount) continue;
            if (loop) { mIndex = 0; continue; }
            mIndex = 0;
            mActive = false;
            Finish();
            return;
        }
        ShowFrame();
    }

    void ShowFrame()
    {
        UISprite sprite = NGUITools.Existing<UISprite>(gameObject);
        if (sprite != null && !string.IsNullOrEmpty(namePrefix)) sprite.spriteName = namePrefix + (mIndex + 1);
    }

    void Finish()
    {
        UISprite sprite = NGUITools.Existing<UISprite>(gameObject);
        if (isReturnAfterSprite && sprite != null) sprite.spriteName = mSpriteBefore;
        if (mDespawn != null)
        {
            Action<Transform> despawn = mDespawn;
            mDespawn = null;
            despawn(mDespawnTarget);
        }
        else if (!EndActive) gameObject.SetActive(false);
    }
}

// Types its label's text out over time. The label keeps its whole text (so it can always be read);
// only how far the typing has got is counted.
public class TypewriterEffect : MonoBehaviour
{
    const float charsPerSecond = 20f;
    float mShown;

    int length
    {
        get
        {
            UILabel label = NGUITools.Existing<UILabel>(gameObject);
            return label != null && label.text != null ? label.text.Length : 0;
        }
    }

    public bool isActive { get { return enabled && mShown < length; } }

    void OnEnable() { mShown = 0f; }
    void Update() { mShown += charsPerSecond * Time.deltaTime; }

    public void ResetToBeginning() { mShown = 0f; }
    public void Finish() { mShown = length; }
}
