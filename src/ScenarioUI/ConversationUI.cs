/*
 * Runs a conversation box as a small state machine driven by Update and OnClick. SetConversation
 * fills the name and text, shows or hides the name line, restarts the typewriter, fades the panel
 * in and enters Typing. Update moves to TypeFinished once the typewriter stops, then shows the
 * arrow. A click either skips the typing or starts Idle, after which Update clears the box and
 * fades it out to Disable. Close does that clearing and fade at once, and every method relies on
 * the components that Awake caches.
 */
using UnityEngine;

namespace ScenarioUI
{
    public class ConversationUI : MonoBehaviour
    {
        /// <summary>
        /// Seconds between the click that ends a line and the fade-out in Update; SetConversation
        /// also uses it as the fade-in duration.
        /// </summary>
        private const float FadeOutInterval = 0.1f;

        private UIPanel conversationPanel;
        private UILabel nameLable;
        private UISprite nameSprite;
        private UILabel textLabel;
        private UISprite nextArrow;
        private TypewriterEffect typewriter;

        /// <summary>
        /// Time.time after which an Idle box fades out; set by OnClick when it leaves TypeFinished.
        /// </summary>
        private float fadeOutTime;

        /// <summary>
        /// Disable is hidden or waiting, Typing has the typewriter running, TypeFinished shows the
        /// full text with the arrow, and Idle waits for fadeOutTime.
        /// </summary>
        public enum State { Disable, Typing, TypeFinished, Idle }
        public State state = State.Disable;

        void Awake()
        {
            // cache
            conversationPanel = GetComponent<UIPanel>();
            nameLable = GameUtil.Bind<UILabel>(transform, "Label_Name");
            nameSprite = GameUtil.Bind<UISprite>(transform, "Spr_NameLine");
            textLabel = GameUtil.Bind<UILabel>(transform, "Scroll View/Label_Text");
            nextArrow = GameUtil.Bind<UISprite>(transform, "Spr_Arrow");
            typewriter = textLabel.GetComponent<TypewriterEffect>();
            // Starts fully transparent, so the box stays hidden until SetConversation fades it in.
            conversationPanel.alpha = 0;
        }

        void Update()
        {
            // update state
            switch (state)
            {
                case State.Typing:
                    if (nextArrow.gameObject.active)
                    {
                        nextArrow.gameObject.SetActive(false);
                    }
                    // The typewriter goes inactive once it has revealed the whole text, so typing
                    // can end without a click.
                    if (!typewriter.isActive)
                    {
                        state = State.TypeFinished;
                    }
                    break;
                case State.TypeFinished:
                    if (!nextArrow.gameObject.active)
                    {
                        nextArrow.gameObject.SetActive(true);
                        // Runs only on the frame the arrow is first shown; the typewriter stays
                        // off until SetConversation enables and resets it.
                        typewriter.enabled = false;
                    }
                    break;
                case State.Idle:
                    // Cleared on every Idle frame until the delay passes; for example, a click at
                    // Time.time 5.00 sets fadeOutTime to 5.10, and the fade starts on the first
                    // frame after 5.10.
                    nameLable.text = string.Empty;
                    nameSprite.alpha = 0;
                    textLabel.text = string.Empty;
                    nextArrow.gameObject.SetActive(false);
                    if (fadeOutTime < Time.time)
                    {
                        EffectControl.Play_Alpha(conversationPanel.gameObject, 0.3f, 0, UITweener.Style.Once);
                        state = State.Disable;
                    }
                    break;
            }
        }

        /// <summary>
        /// Hides the box at once from any state, skipping the Idle delay.
        /// </summary>
        public void Close()
        {
            nameLable.text = string.Empty;
            nameSprite.alpha = 0;
            textLabel.text = string.Empty;
            nextArrow.gameObject.SetActive(false);
            EffectControl.Play_Alpha(conversationPanel.gameObject, 0.3f, 0, UITweener.Style.Once);
            state = State.Disable;
        }

        /// <summary>
        /// The first click during Typing reveals the rest of the text, and the next click starts
        /// Idle; clicks in Idle or Disable do nothing.
        /// </summary>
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

        public void SetConversation(string name, string text)
        {
            nameLable.text = name;
            textLabel.text = text;

            // 이름이 있을 경우
            if (nameLable.text.Trim() != string.Empty)
            {
                nameLable.gameObject.SetActive(true);
                nameSprite.gameObject.SetActive(true);
                EffectControl.Play_Alpha(nameLable.gameObject, 0.3f, 1, UITweener.Style.Once);
                EffectControl.Play_Alpha(nameSprite.gameObject, 0.3f, 1, UITweener.Style.Once);
            }
            // 이름이 없을 경우
            else
            {
                nameLable.gameObject.SetActive(false);
                nameSprite.gameObject.SetActive(false);
            }

            typewriter.enabled = true;
            typewriter.ResetToBeginning();
            // The fade-in takes FadeOutInterval (0.1 s), while both fade-outs take 0.3 s.
            EffectControl.Play_Alpha(conversationPanel.gameObject, FadeOutInterval, 1, UITweener.Style.Once);
            state = State.Typing;
        }

        public State GetState()
        {
            return state;
        }
    }
}
