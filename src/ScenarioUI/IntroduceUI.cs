/*
 * Shows one highlighted section of an introduction overlay at a time and reports when the player
 * has dismissed it. Awake binds the child panels and hides the whole overlay. ShowType hides every
 * section, reveals the requested one, points the background's mask at a region and records the
 * time. Close hides the overlay and sets Finished, but only once at least one second has passed
 * since the last ShowType.
 */
using UnityEngine;
namespace ScenarioUI
{
    public class IntroduceUI : MonoBehaviour
    {
        UIPanel panel;
        UIPanel navi;
        UISprite naviEnglish;
        UISprite naviKorean;
        UIPanel inven;
        UIPanel make;
        UIPanel location;
        UIPanel stat;
        UIPanel fieldBtn;
        UIPanel naviBtn;

        UITexture background;

        /// <summary>
        /// Reset by ShowType through Init and set only by a Close that passes the one-second check;
        /// exposed read-only as Finished.
        /// </summary>
        bool finished  = false;
        public bool Finished { get{ return finished;}}

        private void Awake()
        {
            panel = GetComponent<UIPanel>();
            // The overlay starts invisible; Init is what makes it visible again when a section is
            // requested.
            panel.alpha = 0f;
            background = GameUtil.Bind<UITexture>(transform, "Tex_BG");
            navi = GameUtil.Bind<UIPanel>(transform, "Navi");
            naviEnglish = GameUtil.Bind<UISprite>(navi.transform, "Sprite_En");
            naviKorean = GameUtil.Bind<UISprite>(navi.transform, "Sprite_Ko");
            inven = GameUtil.Bind<UIPanel>(transform,"Inven");
            make = GameUtil.Bind<UIPanel>(transform, "Make");
            location = GameUtil.Bind<UIPanel>(transform, "Location");
            fieldBtn = GameUtil.Bind<UIPanel>(transform, "FieldBtn");
            stat = GameUtil.Bind<UIPanel>(transform, "Stat");
            naviBtn = GameUtil.Bind<UIPanel>(transform, "NaviBtn");
        }

        void Init()
        {
            // Every section is hidden before one is shown, so consecutive ShowType calls leave
            // only the newly requested section visible.
            finished = false;
            navi.alpha = 0f;
            inven.alpha = 0f;
            make.alpha = 0f;
            location.alpha = 0f;
            stat.alpha = 0f;
            fieldBtn.alpha = 0f;
            naviBtn.alpha = 0f;
            panel.alpha = 1f;
        }

        public void ShowType(string type)
        {
            Init();
            switch (type)
            {
                case "navi":
                    navi.alpha = 1f;
                    // Only the third component of the mask vector differs between the two
                    // languages, so the highlighted region follows whichever navi sprite is shown.
                    if (LocalizationDB.language == SupportLanguage.English)
                    {
                        naviEnglish.alpha = 1f;
                        naviKorean.alpha = 0f;
                        SetClipRect(new Vector4(0.1f, 0.78f, 0.25f, 0.12f));
                    }
                    else
                    {
                        naviKorean.alpha = 1f;
                        naviEnglish.alpha = 0f;
                        SetClipRect(new Vector4(0.1f, 0.78f, 0.17f, 0.12f));
                    }
                    break;
                case "inven":
                    inven.alpha = 1f;
                    SetClipRect(new Vector4(0.9f, 0.65f, 0.105f, 0.33f));
                    break;
                case "make":
                    make.alpha = 1f;
                    SetClipRect(new Vector4(0.583f, 0.7f, 0.225f, 0.11f));
                    break;
                case "location":
                    location.alpha = 1f;
                    SetClipRect(new Vector4(0.5f, 0.96f, 0.15f, 0.05f));
                    break;
                case "stat":
                    stat.alpha = 1f;
                    SetClipRect(new Vector4(0.1f, 0.19f, 0.17f, 0.19f));
                    break;
                case "fieldBtn":
                    fieldBtn.alpha = 1f;
                    SetClipRect(new Vector4(0.86f, 0.2f, 0.11f, 0.18f));
                    break;
                case "naviBtn":
				    naviBtn.alpha = 1f;
				    SetClipRect(new Vector4(0.1f, 0.84f, 0.13f, 0.05f));
				    break;
                // An unknown type still reveals the fieldBtn section and logs an error, but
                // SetClipRect is not called, so the mask keeps whatever vector it had before.
                default:
                    fieldBtn.alpha = 1f;
                    ArchLogger.Error("[IntroduceUI] 적합하지 않은 type {0}", type);
                    break;
            }
            showTime = Time.time;
        }

        /// <summary>
        /// Once NGUI has built a draw call for the background, rendering uses that draw call's
        /// dynamic material, so the vector is set there; before that it goes onto the widget's own
        /// material.
        /// </summary>
        void SetClipRect(Vector4 rect)
        {
            if (background.drawCall != null)
            {
                background.drawCall.dynamicMaterial.SetVector("_MaskRect", rect);
            }
            else
            {
                background.material.SetVector("_MaskRect", rect);
            }
        }

        float showTime;
        public void Close()
        {
            // For example, ShowType at 5.2 s and Close at 5.9 s gives 0.7 s, so the call is
            // ignored and the overlay stays; a Close at 6.3 s hides it and sets Finished.
            float elapsedTime = Time.time - showTime;
            float minimumShowTime = 1f;
            if (elapsedTime < minimumShowTime)
            {
                return;
            }
            finished = true;
            panel.alpha = 0f;
        }
    }
}
