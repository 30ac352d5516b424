/*
 * Plays a timed reveal: it starts the animation, fades the sprite in over 0.5 s after 0.5 s, then
 * fades it out over 0.3 s. After 0.2 s more it shows the scale tween's object and plays it forward
 * 0.1 s later. Stop hides the animation and both objects and rewinds the tween to its start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestPotentialAnim : MonoBehaviour
{
    public Animation PotentialEffect;
    public TweenScale newScale;
    public UISprite effect;

    void Play()
    {
        StartCoroutine(Show());
    }

    void Stop()
    {
        StopAllCoroutines();
        if (PotentialEffect.isPlaying == true)
        {
            PotentialEffect.Stop();
            PotentialEffect.gameObject.SetActive(false);
        }
        effect.gameObject.SetActive(false);
        newScale.ResetToBeginning();
        newScale.gameObject.SetActive(false);
    }

    IEnumerator Show()
    {
        PotentialEffect.gameObject.SetActive(true);
        PotentialEffect.Play();
        yield return new WaitForSeconds(0.5f);
        EffectControl.Play_Alpha_From_To(effect.gameObject, 0.5f, 0.0f, 1.0f, UITweener.Style.Once, null, null, null);
        yield return new WaitForSeconds(0.5f);
        EffectControl.Play_Alpha_From_To(effect.gameObject, 0.3f, 1.0f, 0.0f, UITweener.Style.Once, null, null, null);
        yield return new WaitForSeconds(0.2f);
        newScale.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        newScale.PlayForward();
    }


}
