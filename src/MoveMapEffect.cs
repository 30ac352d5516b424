/*
 * Plays the full-screen cover used when the player moves between map places, plus standalone fade
 * helpers. OnStartMoveEffect locks the search and move-button controls and fades the main sprite
 * in. When that fade ends, CallbackMoveEnd switches the place, monologue and background, and
 * MoveEffectEndFadeIn then restores the controls and reveals the screen. SetupDarkScreen and
 * StartDarkScreen run only the reveal half, finishing in ComplateDarkScreen. m_flagMoveAction and
 * the active state of MoveEffectCollider are always set together, so the collider is up exactly
 * while a move or dark-screen sequence runs.
 */
using UnityEngine;
using System.Collections;

public class MoveMapEffect : Ingame_Panel<MoveMapEffect>
{
    private UISprite sprMoveEffectLeft;
    private UISprite sprMoveEffectRight;
    private UISprite sprMoveEffectMain;
    /// <summary>
    /// Fade tween on the SpriteFade child; only OnFade drives it, while every other fade here
    /// animates the main sprite.
    /// </summary>
    private TweenAlpha twMainShade;


    private GameObject MoveEffectCollider;


    Transform  ThisTransform;

    /// <summary>
    /// Base duration of the move sequence: 0.5 s for the cover and side fades, halved to 0.25 s for
    /// the main sprite's reveal.
    /// </summary>
    float fAlphaTime = 0.5f;
    bool m_flagMoveAction = false;
    /// <summary>
    /// Place id to switch to once the cover is complete; 0 leaves the current place and background
    /// unchanged.
    /// </summary>
    public int MoveFieldTarget;

    public bool flagGUI = false;

    
    
    protected override void _Awake()
    {
        SetOption(Options.Static);
        ThisTransform = transform;

        sprMoveEffectLeft = ThisTransform.FindChild("SpriteLeft").GetComponent<UISprite>();
        sprMoveEffectRight = ThisTransform.FindChild("SpriteRight").GetComponent<UISprite>();
        sprMoveEffectMain = ThisTransform.FindChild("SpriteMain").GetComponent<UISprite>();
        twMainShade = ThisTransform.FindChild("SpriteFade").GetComponent<TweenAlpha>();

        twMainShade.delay = 0f;
        twMainShade.duration = 0.3f;

        MoveEffectCollider = ThisTransform.FindChild("BlankCollider").gameObject;
        
    }
    
    /// <summary>
    /// Plays twMainShade forward when _FadeOut is true and in reverse otherwise, over _Time
    /// seconds.
    /// </summary>
    public void OnFade(float _Time = 0.3f, bool _FadeOut = true, GameObject _Target = null, string _SendMsg = "")
    {
        sprMoveEffectMain.enabled = true;
        twMainShade.duration = _Time;

        if (_FadeOut)
        {
            twMainShade.PlayForward();
        }
        else
        {
            twMainShade.PlayReverse();
        }

        // The message goes to _Target at once rather than when the tween ends, and is skipped for
        // a null target or an empty name.
        if (_Target != null && _SendMsg != string.Empty)
            _Target.SendMessage(_SendMsg);
    }

    public void OnFadeIn(float _Time, bool isAllCover = true)
    {
        // Depth 1900 when isAllCover, else 1000, so the same panel can sit above or below other
        // panels; the main sprite then goes from alpha 1 to 0.
        if (isAllCover)
        {
            this.gameObject.GetComponent<UIPanel>().depth = 1900;
        }
        else
        {
            this.gameObject.GetComponent<UIPanel>().depth = 1000;
        }

        EffectControl.Play_Alpha_From_To(sprMoveEffectMain.gameObject, _Time, 1f, 0f, UITweener.Style.Once);
    }

    /// <summary>
    /// Same depth choice as OnFadeIn, but animates the main sprite from alpha 0 to 1, covering the
    /// screen.
    /// </summary>
    public void OnFadeOut(float _Time, bool isAllCover = true)
    {
        if (isAllCover)
        {
            this.gameObject.GetComponent<UIPanel>().depth = 1900;
        }
        else
        {
            this.gameObject.GetComponent<UIPanel>().depth = 1000;
        }

        EffectControl.Play_Alpha_From_To(sprMoveEffectMain.gameObject, _Time, 0f, 1f, UITweener.Style.Once);
    }

    /// <summary>
    /// True only while a TweenAlpha on the main sprite's object, not twMainShade, exists and is
    /// active and enabled.
    /// </summary>
    public bool IsEffectFading()
    {
        if (sprMoveEffectMain.gameObject.GetComponent<TweenAlpha>())
        {
            if (sprMoveEffectMain.gameObject.GetComponent<TweenAlpha>().isActiveAndEnabled)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        return false;
    }

    public void SkipFade()
    {
        if (sprMoveEffectMain.gameObject.GetComponent<TweenAlpha>() && sprMoveEffectMain.gameObject.GetComponent<TweenAlpha>().isActiveAndEnabled)
        {
            // Setting tweenFactor to 1 jumps the running tween to its end value instead of leaving
            // it partway.
            sprMoveEffectMain.gameObject.GetComponent<TweenAlpha>().tweenFactor = 1f;
        }
    }

    public void SetMapFadeAlpha(float _alpha)
    {
        sprMoveEffectMain.alpha = _alpha;
    }


    public void OnStartMoveEffect(int _Type = 0)
    {
        Ingame_Panel<Ingame_Basic>.inst.SetActiveSearch(false, string.Empty);
        Ingame_Panel<Ingame_Basic>.inst.SetMoveBtnColliderEnabled(false);

        // Side sprites start transparent at the full 1200 width; the end phase animates them from
        // alpha 1 and width 1200 down to 0.
        sprMoveEffectLeft.enabled = true;
        sprMoveEffectLeft.width = 1200;
        sprMoveEffectLeft.alpha = 0f;

        sprMoveEffectRight.enabled = true;
        sprMoveEffectRight.width = 1200;
        sprMoveEffectRight.alpha = 0f;

        sprMoveEffectMain.enabled = true;
        // Main starts faint at 0.1, and the tween below takes it from 0 to 1 over fAlphaTime, then
        // calls CallbackMoveEnd.
        sprMoveEffectMain.alpha = 0.1f;

        m_flagMoveAction = true;
        SoundManager.Instance.PlaySoundFX(SoundFXType.COMMAND_MOVE);
        MoveEffectCollider.SetActive(m_flagMoveAction);

        MoveFieldTarget = _Type;

        EffectControl.Play_Alpha_From_To(sprMoveEffectMain.gameObject, fAlphaTime, 0.0f, 1.0f, UITweener.Style.Once, this, "CallbackMoveEnd");
    }

    void CallbackMoveEnd()
    {

        // Runs while the screen is fully covered by the main sprite.
        Resources.UnloadUnusedAssets();
        if (MoveFieldTarget != 0)
        {
            Ingame_Panel<Ingame_Basic>.inst.SetCurMapPlace(MoveFieldTarget);
            Ingame_Panel<EffectManager>.inst.mono.ShowMonologue_MoveMap(MoveFieldTarget, 1f);
            MonoBehaviourInstance<BackGroundMapEffect>.Instance.ChangeBackGround(MoveFieldTarget);
        }

        StartCoroutine(MoveEffectEndFadeIn());
    }


    IEnumerator MoveEffectEndFadeIn()
    {
        // Timeline: 0.3 s pause, controls restored, 0.5 s reveal with the main sprite gone after
        // 0.25 s, then flag, collider and search cleared; a whole move takes about 1.3 s from
        // OnStartMoveEffect.
        yield return new WaitForSeconds(0.3f);

        // The socket's moving flag is cleared only when an instance exists.
        if (Ingame_Socket.Instance != null)
        {
            Ingame_Socket.Instance.SetMovingMap(false);
        }

        Ingame_Panel<Ingame_Basic>.inst.SetMoveBtnColliderEnabled(true);

        EffectControl.Play_Size_Width_From_To(sprMoveEffectLeft.gameObject, fAlphaTime, 1200, 0, UITweener.Style.Once);
        EffectControl.Play_Size_Width_From_To(sprMoveEffectRight.gameObject, fAlphaTime, 1200, 0, UITweener.Style.Once);

        EffectControl.Play_Alpha_From_To(sprMoveEffectLeft.gameObject, fAlphaTime, 1f, 0f, UITweener.Style.Once);
        EffectControl.Play_Alpha_From_To(sprMoveEffectRight.gameObject, fAlphaTime, 1f, 0f, UITweener.Style.Once);
        EffectControl.Play_Alpha_From_To(sprMoveEffectMain.gameObject, fAlphaTime * 0.5f, 1f, 0f, UITweener.Style.Once);

        yield return new WaitForSeconds(fAlphaTime);

        m_flagMoveAction = false;
        MoveEffectCollider.SetActive(m_flagMoveAction);
        Ingame_Panel<Ingame_Basic>.inst.SetActiveSearch(true, string.Empty);

    }


    public void SetupDarkScreen()
    {
        sprMoveEffectLeft.enabled = true;
        sprMoveEffectLeft.width = 1200;
        sprMoveEffectLeft.alpha = 1f;

        sprMoveEffectRight.enabled = true;
        sprMoveEffectRight.width = 1200;
        sprMoveEffectRight.alpha = 1f;

        sprMoveEffectMain.enabled = true;
        sprMoveEffectMain.alpha = 0.1f;

        m_flagMoveAction = true;
        MoveEffectCollider.SetActive(m_flagMoveAction);

        StartDarkScreen();
    }

    public void StartDarkScreen()
    {
        EffectControl.Play_Size_Width_From_To(sprMoveEffectLeft.gameObject, fAlphaTime, 1200, 0, UITweener.Style.Once);
        EffectControl.Play_Size_Width_From_To(sprMoveEffectRight.gameObject, fAlphaTime, 1200, 0, UITweener.Style.Once);

        EffectControl.Play_Alpha_From_To(sprMoveEffectLeft.gameObject, fAlphaTime, 1f, 0f, UITweener.Style.Once);
        EffectControl.Play_Alpha_From_To(sprMoveEffectRight.gameObject, fAlphaTime, 1f, 0f, UITweener.Style.Once);
        // GetComponent<MoveMapEffect>() is this component, so ComplateDarkScreen is called back
        // here.
        EffectControl.Play_Alpha_From_To(sprMoveEffectMain.gameObject, fAlphaTime * 0.5f, 1f, 0f, UITweener.Style.Once, GetComponent<MoveMapEffect>(), "ComplateDarkScreen");
    }

    void ComplateDarkScreen()
    {
        // Main stays enabled at alpha 0; only the side sprites are turned off.
        sprMoveEffectMain.alpha = 0f;
        sprMoveEffectLeft.enabled = false;
        sprMoveEffectRight.enabled = false;

        m_flagMoveAction = false;
        MoveEffectCollider.SetActive(m_flagMoveAction);
    }
}
