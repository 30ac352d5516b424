/*
 * Drives a screen fade and an eyelid effect. Fade tweens the alpha of a full-screen sprite, and
 * the eye methods tween the upper and lower lid sprites to fixed local positions. Start caches the
 * sprites, so calls made before it run would find them unset.
 */
using UnityEngine;
using DG.Tweening;

namespace ScenarioUI
{
    public class FadeUI : MonoBehaviour
    {
        private UIPanel fadePanel;
        private UISprite fadeSprite;
        private UISprite eyeUpper;
        private UISprite eyeLower;

        void Start()
        {
            fadePanel = GetComponent<UIPanel>();
            fadeSprite = GameUtil.Bind<UISprite>(transform, "Spr_Fade");
            eyeUpper = GameUtil.Bind<UISprite>(transform, "Spr_EyeUpper");
            eyeLower = GameUtil.Bind<UISprite>(transform, "Spr_EyeLower");
        }

        public void Fade(float a, float duration)
        {
            EffectControl.Play_Alpha(fadeSprite.gameObject, duration, a, UITweener.Style.Once);
        }

        public void EyeFadeIn(float duration)
        {
            // Closing sends the upper lid down to y -200 and the lower lid up to y 200; EyeFadeOut
            // moves them apart to 350 and -350.
            eyeUpper.transform.DOLocalMove(new Vector3(0, -200, 0), duration);
            eyeLower.transform.DOLocalMove(new Vector3(0, 200, 0), duration);
        }

        public void EyeFadeOut(float duration)
        {
            eyeUpper.transform.DOLocalMove(new Vector3(0, 350, 0), duration);
            eyeLower.transform.DOLocalMove(new Vector3(0, -350, 0), duration);
        }
    }
}
