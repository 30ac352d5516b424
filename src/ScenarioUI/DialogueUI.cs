/*
 * Runs a dialogue box with a portrait, using the same typing state machine as a conversation box
 * plus a Died state. Init caches the components and must be called before any other method, since
 * there is no Awake. SetDialogue starts typing, Update and OnClick step through TypeFinished and
 * Idle to a delayed fade-out, and SetFace picks a portrait from an atlas sprite or a loaded
 * texture. SetPosition moves the box and offsets its collider, and Clear fades it out and enters
 * Died, where SetDialogue is ignored until Init resets the state.
 */
using UnityEngine;

namespace ScenarioUI
{
    public class DialogueUI : MonoBehaviour
    {
        /// <summary>
        /// Seconds between the click that ends a line and the fade-out; it is also the duration of
        /// the fade-in and of the fade in Clear.
        /// </summary>
        private const float FadeOutInterval = 0.1f;

        private UIPanel dialoguePanel;
        private UILabel nameLable;
        private UISprite faceSprite;
        private UITexture faceTexture;
        private UILabel textLabel;
        private TypewriterEffect typewriter;

        private float fadeOutTime;

        /// <summary>
        /// Died is set only by Clear, and only Init puts the box back to Disable.
        /// </summary>
        public enum State { Disable, Typing, TypeFinished, Idle, Died }
        public State state = State.Disable;

        public void Init()
        {
            // cache
            dialoguePanel = GetComponent<UIPanel>();
            nameLable = GameUtil.Bind<UILabel>(transform, "Label_Name");
            faceSprite = GameUtil.Bind<UISprite>(transform, "Spr_CharProfile");
            faceTexture = GameUtil.Bind<UITexture>(transform, "Tex_CharProfile");
            textLabel = GameUtil.Bind<UILabel>(transform, "Scroll View/Label_Text");
            typewriter = textLabel.GetComponent<TypewriterEffect>();
            // The typewriter stays off until SetDialogue enables and resets it.
            typewriter.enabled = false;
            dialoguePanel.alpha = 0;
            state = State.Disable;
        }

        void Update()
        {
            // update state
            switch (state)
            {
                case State.Typing:
                    if (!typewriter.isActive)
                    {
                        state = State.TypeFinished;
                    }
                    break;
                case State.TypeFinished:
                    // Runs on every TypeFinished frame; this box has no next arrow.
                    typewriter.enabled = false;
                    break;
                case State.Idle:
                    // For example, a click at Time.time 2.00 sets fadeOutTime to 2.10, and the
                    // first frame after that starts a 0.3 s fade.
                    if (fadeOutTime < Time.time)
                    {
                        EffectControl.Play_Alpha(dialoguePanel.gameObject, 0.3f, 0, UITweener.Style.Once);
                        state = State.Disable;
                    }
                    break;
            }
        }

        public void OnClick()
        {
            // update state
            switch (state)
            {
                case State.Typing:
                    typewriter.Finish();
                    state = State.TypeFinished;
                    break;
                case State.TypeFinished:
                    state = State.Idle;
                    fadeOutTime = Time.time + FadeOutInterval;
                    break;
            }
        }

        /// <summary>
        /// Restarts typing from any state except Died, even in the middle of a line.
        /// </summary>
        public void SetDialogue(string name, string text)
        {
            if (state == State.Died)
            {
                return;
            }
            // Disabling before the text changes, then enabling and resetting below, makes the
            // typewriter start over on the new text.
            typewriter.enabled = false;
            nameLable.text = name;
            textLabel.text = text;

            // 이름이 있을 경우
            if (nameLable.text.Trim() != string.Empty)
            {
                nameLable.gameObject.SetActive(true);
                EffectControl.Play_Alpha(nameLable.gameObject, 0.3f, 1, UITweener.Style.Once);
            }
            // 이름이 없을 경우
            else
            {
                nameLable.gameObject.SetActive(false);
            }

            typewriter.enabled = true;
            typewriter.ResetToBeginning();
            EffectControl.Play_Alpha(dialoguePanel.gameObject, FadeOutInterval, 1, UITweener.Style.Once);
            state = State.Typing;
        }

        public void SetFace(string name)
        {
            // The part of the name before the first '_' picks the source. "CharProfile_X" uses the
            // whole name as the sprite, and "Resource_X" loads "Character/Resource_X" with only
            // the second part, so "Resource_A_B" loads Resource_A. Any other prefix logs an error
            // and leaves the portrait unchanged.
            string[] split = name.Split('_');

            switch (split[0])
            {
                // Atlas로 접근
                case "CharProfile":
                    faceSprite.spriteName = name;
                    // Only one of the sprite and the texture is visible at a time, chosen by its
                    // alpha.
                    faceTexture.alpha = 0;
                    faceSprite.alpha = 1;
                    break;
                // Resources로 접근
                case "Resource":
                    Debug.Log("Character/Resource_" + split[1]);
                    faceTexture.mainTexture = (Texture2D)Resources.Load("Character/Resource_" + split[1]);
                    faceTexture.alpha = 1f;
                    faceSprite.alpha = 0;
                    break;
                default:
                    ArchLogger.Error("[DialogueUI] 유효하지 않은 face 이름입니다.");
                    break;
            }
        }

        public void SetPosition(Vector2 position)
        {
            transform.localPosition = position;
            // The collider offset is the negated position; for example, a position of (100, -50)
            // gives an offset of (-100, 50). This puts the click area back at the parent's origin
            // if the box has unit scale and no rotation.
            GetComponent<BoxCollider2D>().offset = new Vector2(-transform.localPosition.x, -transform.localPosition.y);
        }

        /// <summary>
        /// Fades out at once, with no Idle delay, and hides both portraits. Died then makes
        /// SetDialogue ignore further lines until Init runs.
        /// </summary>
        public void Clear()
        {
            EffectControl.Play_Alpha(dialoguePanel.gameObject, FadeOutInterval, 0, UITweener.Style.Once);
            faceTexture.alpha = 0;
            faceSprite.alpha = 0;

            typewriter.enabled = false;
            nameLable.text = string.Empty;
            textLabel.text = string.Empty;
            state = State.Died;
        }

        public State GetState()
        {
            return state;
        }
    }
}
