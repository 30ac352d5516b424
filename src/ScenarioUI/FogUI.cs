using UnityEngine;

namespace ScenarioUI
{
    /// <summary>
    /// Holds a fog sprite whose colour can be tweened, and whose panel alpha can be tweened for
    /// fading. GetFog returns the sprite for direct changes, and Start caches both components.
    /// </summary>
    public class FogUI : MonoBehaviour
    {
        private UIPanel fogPanel;
        private UISprite fogSprite;

        void Start()
        {
            fogPanel = GetComponent<UIPanel>();
            fogSprite = GameUtil.Bind<UISprite>(transform, "Spr_Fog");
        }

        public UISprite GetFog()
        {
            return fogSprite;
        }

        public void FogColor(Color color, float duration)
        {
            EffectControl.Play_Color(fogSprite.gameObject, duration, color, UITweener.Style.Once);
        }

        public void FogAlpha(float a, float duration)
        {
            // Alpha is applied to the whole panel, while FogColor changes only the sprite.
            EffectControl.Play_Alpha(fogPanel.gameObject, duration, a, UITweener.Style.Once);
        }
    }
}
