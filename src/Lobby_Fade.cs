/*
 * Fades a UI texture's alpha over time using coroutines. FadeIn, FadeOut and FadeOutIn each refuse
 * to start while a fade is running. Otherwise they build an array of PlayFade coroutines and hand
 * it to StartFades, which runs them in order while isFading is true, hides fadeObject if the alpha
 * ended at zero, and then invokes the callback. PlayFade turns elapsed time into a 0..1 progress
 * value, shapes it with GetCurveValue and lerps the texture alpha. A fade out raises alpha from 0
 * to 1 to cover the screen; a fade in lowers it from 1 to 0.
 */
using System.Collections;
using UnityEngine;
using System;

public class Lobby_Fade : MonoBehaviourInstance<Lobby_Fade>
{
    public enum Curve
    {
        None,
        Linear,
        EaseIn,
        SmoothStep,
            
        Expo,
    }


    /// <summary>
    /// Set by StartFades for the whole sequence, so a FadeOutIn counts as one fade and blocks new
    /// requests until both halves finish.
    /// </summary>
    private bool isFading;
    public bool IsFading { get { return this.isFading; } }

    public GameObject fadeObject;
    public UITexture texture;
    public bool IsEaseIn = false;

    protected override void _Awake()
    {

    }

    public void FadeIn(float duration, Curve curve, Action callback)
    {
        if (this.isFading)
        {
            ArchLogger.Warning("[Lobby_Fade.FadeIn] is already fading");
            return;
        }

        // A single-element array lets single fades and chained fades share the StartFades path.
        IEnumerator[] fade = new IEnumerator[1];
        fade[0] = this.PlayFade(duration, false, curve);

        this.StartCoroutine(this.StartFades(fade, callback));
    }

    public void FadeOut(float duration, Curve curve, Action callback)
    {
        if (this.isFading)
        {
            ArchLogger.Warning("[Lobby_Fade.FadeOut] is already fading");
            return;
        }

        IEnumerator[] fade = new IEnumerator[1];
        fade[0] = this.PlayFade(duration, true, curve);

        this.StartCoroutine(this.StartFades(fade, callback));
    }

    public void FadeOutIn(float outDuration, float inDuration, Curve curve, Action callback)
    {
        if (this.isFading)
        {
            ArchLogger.Warning("[Lobby_Fade.FadeOutIn] is already fading");
            return;
        }

        IEnumerator[] fade = new IEnumerator[2];
        // The out half runs first. For example, FadeOutIn(0.5, 0.3, ...) takes alpha from 0 to 1
        // over 0.5 s, then from 1 to 0 over 0.3 s, and the object is hidden afterwards because
        // alpha ends at 0.
        fade[0] = this.PlayFade(outDuration, true, curve);
        fade[1] = this.PlayFade(inDuration, false, curve);


        this.StartCoroutine(this.StartFades(fade, callback));
    }

    private IEnumerator PlayFade(float duration, bool isFadeOut, Curve curve)
    {
        if (this.fadeObject.activeSelf == false)
        {
            this.fadeObject.SetActive(true);
        }

        float currentDuration = 0f;

        // Multiplying by this reciprocal gives t = elapsed / duration. With a duration of 0 the
        // loop never runs and alpha jumps straight to the target.
        float timeValue = 1f / duration;

        float from = 0f;
        float to = 0f;

        if(isFadeOut)
        {
            from = 0f;
            to = 1f;
        }
        else
        {
            from = 1f;
            to = 0f;
        }

        while (currentDuration < duration)
        {
            // t stays below 1 inside the loop. For example, with duration 2 and 0.5 s elapsed, t
            // is 0.25.
            float t = currentDuration * timeValue;

            t = this.GetCurveValue(curve, t);

            this.texture.alpha = Mathf.Lerp(from, to, t);

            yield return new WaitForEndOfFrame();
            // Time is added after the wait, so the first frame shows the exact starting alpha.
            currentDuration += Time.deltaTime;
        }

        // Snaps to the exact target, because the loop exits before t reaches 1.
        this.texture.alpha = to;
    }

    private IEnumerator StartFades(IEnumerator[] fade, Action callback)
    {
        this.isFading = true;

        for (int i = 0; i < fade.Length; i++)
        {
            // Yielding the nested enumerator makes Unity run each fade to completion before the
            // next one starts.
            yield return fade[i];
        }

        // Cleared before the callback runs, so the callback can start another fade.
        this.isFading = false;


        // The object is deactivated only when alpha ended at 0, i.e. after a fade in; after a fade
        // out it stays active and covering.
        if (this.fadeObject.activeSelf == true && this.texture.alpha <= 0f)
        {
            this.fadeObject.SetActive(false);
        }

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// EaseIn at t=0.5 gives 1-cos(π/4) ≈ 0.293; SmoothStep gives 0.5 at 0.5 and 0.15625 at 0.25;
    /// Expo squares t, so 0.5 becomes 0.25. None and Linear return t unchanged.
    /// </summary>
    private float GetCurveValue(Curve curve, float t)
    {
        switch (curve)
        {
            case Curve.EaseIn:
                {
                    return 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
                }
            case Curve.SmoothStep:
                {
                    return t * t * (3f - 2f * t);
                }
            case Curve.Expo:
                {
                    return t * t;
                }
        }

        return t;
    }
}
