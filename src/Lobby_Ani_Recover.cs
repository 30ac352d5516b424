/*
 * Plays a two-phase syringe animation on a lobby panel, a regeneration phase and then a recovering
 * phase, and afterwards closes the top panel and fires a one-shot finish callback.
 * InitConnectObject must run before StartRecoveryAni, because it caches the child objects that
 * both phases move and fade. Each phase resets which objects are active, their positions and
 * sprite alphas, then slides its syringe in with two tweens, fades sprites, slides the syringe out
 * and fades the limit area. Steps chain through coroutines and DOTween OnComplete callbacks, and
 * every coroutine start is guarded by gameObject.activeSelf, so an inactive panel stops the chain.
 * A Confirm click ends early through the same close-and-callback path.
 */
using System;
using UnityEngine;
using System.Collections;
using DG.Tweening;



public class Lobby_Ani_Recover : Lobby_Panel_Parent
{
  private static Lobby_Ani_Recover instance;
  public static Lobby_Ani_Recover Instance
  {
    get { return instance; }
    set { instance = value; }
  }

  private GameObject objSyringeLimitArea;
  private GameObject objSyringeRegeneration;
  private GameObject objSyringeRecovering;

  private UISprite sprBloodVessel;
  private UISprite sprDeadBlood;
  private UISprite sprRecoveringBlood;

  private Transform transSyringeRegenerationPush;


  /// <summary>
  /// Both syringes share these local positions; the recovering phase reuses all of the regeneration
  /// vectors.
  /// </summary>
  private Vector2 syringeRegenerationInitVector = new Vector2(248f, 190f);
  private Vector2 syringeRegenerationInputFocusVector = new Vector2(151f, 117.6f);
  private Vector2 syringeRegenerationInputVector = new Vector2(120f, 94f);
  private Vector2 syringeRegenerationPushInitVector = new Vector2(264f, 3f);
  private Vector2 syringeRegenerationReturnVector = new Vector2(434f, 329f);


  /// <summary>
  /// Only the plunger's x is tweened, so its y stays at the 3 from
  /// syringeRegenerationPushInitVector.
  /// </summary>
  private float sringeRegenerationPushInputVectorX = 116f;


  /// <summary>
  /// One-shot callback: ExecuteFinishedCallback clears it after invoking it.
  /// </summary>
  System.Action onfinished = null;



  /// <summary>
  /// Each FindChild path must exist under this panel; a missing child makes the following
  /// .gameObject or GetComponent call throw a NullReferenceException.
  /// </summary>
  public void InitConnectObject()
  {
    objSyringeLimitArea = gameObject.transform.FindChild("Scroll_Ani_Recover_Limit_Area").gameObject;
    objSyringeRegeneration = gameObject.transform.FindChild("Scroll_Ani_Recover_Limit_Area/Obj_Ani_Recover_Regeneration_Syringe").gameObject;
    objSyringeRecovering = gameObject.transform.FindChild("Scroll_Ani_Recover_Limit_Area/Obj_Ani_Recover_Recovering_Syringe").gameObject;
    transSyringeRegenerationPush = objSyringeRegeneration.transform.FindChild("Spr_Ani_Recover_Regeneration_Push");
    sprBloodVessel = gameObject.transform.FindChild("Spr_Ani_Recover_Blood_Vessel").GetComponent<UISprite>();
    sprDeadBlood = gameObject.transform.FindChild("Spr_Ani_Recover_Dead_Blood").GetComponent<UISprite>();
    sprRecoveringBlood = gameObject.transform.FindChild("Spr_Ani_Recover_Recovering_Blood").GetComponent<UISprite>();

  }


  public void SetFisnishedCallback(System.Action action)
  {
    ArchLogger.DebugHighlight("[Ani_Recover] SetFisnishedCallback");
    // A null action leaves any previously set callback in place.
    if(action == null)
    {
      ArchLogger.Error("[Ani_Recover] SetFisnishedCallback : action is null");
      return;
    }

    onfinished = action;
  }



  private void ExecuteFinishedCallback()
  {
    if(onfinished != null)
    {
      ArchLogger.DebugHighlight("[Ani_Recover] execute onfinished callback");
      onfinished();
      // Cleared so that a second finish path, such as Confirm after the sequence ends, cannot run
      // it twice.
      onfinished = null;
    }
    else
    {
      ArchLogger.DebugHighlight("[Ani_Recover] execute onfinished callback is null");
    }
  }



  public void StartRecoveryAni()
  {
    // The back key stays disabled for the whole animation and is set to CLOSE again when the
    // sequence or Confirm finishes.
    GlobalData.BackKeyStatusInScence = BackKeyStatus.NONE;
    StartAniRegeneration();      
  }



  private void StartAniRegeneration()
  {
    InitRegenerationObjActive();
    InitRegenerationObjPosition();
    InitRegenerationSprAlpha();

    // If the panel is inactive the sequence never starts, so the finish callback is not fired from
    // here.
    if(gameObject.activeSelf == true)
      StartCoroutine(MoveInputSyringeRegeneration());

  }



  private void InitRegenerationObjActive()
  {
    objSyringeRegeneration.SetActive(true);
    objSyringeRecovering.SetActive(false);

    sprBloodVessel.gameObject.SetActive(false);
    sprDeadBlood.gameObject.SetActive(true);
    sprRecoveringBlood.gameObject.SetActive(true);

    // The limit area stays hidden until 0.5 s into MoveInputSyringeRegeneration.
    objSyringeLimitArea.SetActive(false);
  }



  private void InitRegenerationObjPosition()
  {
    objSyringeRegeneration.transform.localPosition = syringeRegenerationInitVector;
    transSyringeRegenerationPush.localPosition = syringeRegenerationPushInitVector;
  }



  private void InitRegenerationSprAlpha()
  {
    // The vessel starts fully transparent so that the later FadeIn can ramp it from 0 to 1.
    sprBloodVessel.color = new Color32(255, 255, 255, 0);
    sprDeadBlood.color = new Color32(255, 255, 255, 255);
    sprRecoveringBlood.color = new Color32(255, 255, 255, 255);
  }



  IEnumerator MoveInputSyringeRegeneration()
  {
    yield return new WaitForSeconds(0.5f);

    objSyringeLimitArea.SetActive(true);

    yield return new WaitForEndOfFrame();
    yield return new WaitForEndOfFrame();
    yield return new WaitForEndOfFrame();

    // The two moves below take 0.6 s and 0.4 s, with an extra 0.2 s pause between them because the
    // wait is 0.8 s.
    yield return new WaitForSeconds(0.5f);

    Vector3 _desPosition = (Vector3)syringeRegenerationInputFocusVector;

    // Snapping is on, so the target (151, 117.6) lands on whole units, for example y becomes 118.
    objSyringeRegeneration.transform.DOLocalMove(_desPosition, 0.6f, true);

    yield return new WaitForSeconds(0.8f);

    _desPosition = (Vector3)syringeRegenerationInputVector;

    // The plunger push starts only once this second move completes.
    objSyringeRegeneration.transform.DOLocalMove(_desPosition, 0.4f, true)
      .OnComplete(this.CallbackPushGreenLiquidRegeneration);
  }



  void CallbackPushGreenLiquidRegeneration()
  {
    if(gameObject.activeSelf == true)
      StartCoroutine(PushGreenLiquidRegeneration());
  }



  IEnumerator PushGreenLiquidRegeneration()
  {
    yield return null;

    sprBloodVessel.gameObject.SetActive(true);

    yield return new WaitForEndOfFrame();
    yield return new WaitForEndOfFrame();
    yield return new WaitForEndOfFrame();

    // Both fades run for 1.2 s, the same length as the plunger tween below, so the vessel appears
    // while the dead blood disappears.
    FadeIn(sprBloodVessel, 1.2f);
    FadeOut(sprDeadBlood, 1.2f);

    transSyringeRegenerationPush.DOLocalMoveX(sringeRegenerationPushInputVectorX, 1.2f, true)
      .OnComplete(this.CallbackMoveReturnrSyringeRegeneration);
  }



  void CallbackMoveReturnrSyringeRegeneration()
  {
    if(gameObject.activeSelf == true)
      StartCoroutine(MoveReturnSyringeRegeneration());

  }



  IEnumerator MoveReturnSyringeRegeneration()
  {
    yield return new WaitForSeconds(0.7f);

    FadeOut(sprBloodVessel, 1.5f);

    // Kills any tween still running on the syringe so that the return move does not fight it.
    objSyringeRegeneration.transform.DOKill();
    objSyringeRegeneration.transform.DOLocalMove((Vector3)syringeRegenerationReturnVector, 2f, true);

    yield return new WaitForSeconds(0.5f);

    // The limit area needs a FadeControl component; at this point the 2 s return tween still has
    // 1.5 s left.
    objSyringeLimitArea.GetComponent<FadeControl>().FadeOut();

    // 0.5 s plus 2 s means the 2 s return tween has finished before phase two resets positions.
    yield return new WaitForSeconds(2f);

    StartAniRecovering();
  }



  private void StartAniRecovering()
  {
    InitRecoveringObjActive();
    InitRecoveringObjPosition();
    InitRecoveringSprAlpha();

    if(gameObject.activeSelf == true)
      StartCoroutine(MoveInputSyringeRecovering());

  }



  private void InitRecoveringObjActive()
  {
    objSyringeRegeneration.SetActive(false);
    objSyringeRecovering.SetActive(true);

    sprBloodVessel.gameObject.SetActive(false);
    sprDeadBlood.gameObject.SetActive(false);
    // In phase two the dead blood stays hidden, and the recovering blood is what fades out.
    sprRecoveringBlood.gameObject.SetActive(true);

    objSyringeLimitArea.SetActive(false);
  }



  private void InitRecoveringObjPosition()
  {
    // Phase two starts from the same position as the regeneration syringe.
    objSyringeRecovering.transform.localPosition = syringeRegenerationInitVector;
  }



  private void InitRecoveringSprAlpha()
  {
    // The dead blood's colour is not reset here because it is inactive in this phase.
    sprBloodVessel.color = new Color32(255, 255, 255, 0);
    sprRecoveringBlood.color = new Color32(255, 255, 255, 255);
  }



  IEnumerator MoveInputSyringeRecovering()
  {
    yield return new WaitForSeconds(0.5f);

    objSyringeLimitArea.SetActive(true);

    yield return new WaitForEndOfFrame();
    yield return new WaitForEndOfFrame();
    yield return new WaitForEndOfFrame();

    yield return new WaitForSeconds(0.5f);

    Vector3 _desPosition = (Vector3)syringeRegenerationInputFocusVector;

    objSyringeRecovering.transform.DOLocalMove(_desPosition, 0.6f, true);

    yield return new WaitForSeconds(0.8f);

    _desPosition = (Vector3)syringeRegenerationInputVector;

    objSyringeRecovering.transform.DOLocalMove(_desPosition, 0.4f, true)
      .OnComplete(this.CallbackPushGreenLiquidRecovering);
  }



  void CallbackPushGreenLiquidRecovering()
  {
    if(gameObject.activeSelf == true)
      StartCoroutine(PushGreenLiquidRecovering());
  }



  IEnumerator PushGreenLiquidRecovering()
  {
    yield return null;

    sprBloodVessel.gameObject.SetActive(true);

    yield return new WaitForEndOfFrame();
    yield return new WaitForEndOfFrame();
    yield return new WaitForEndOfFrame();

    FadeIn(sprBloodVessel, 1.2f);
    FadeOut(sprRecoveringBlood, 1.2f);


    // Phase two has no plunger tween to signal completion, so it waits out the 1.2 s fade instead.
    yield return new WaitForSeconds(1.2f);

    if(gameObject.activeSelf == true)
      StartCoroutine(MoveReturnSyringeRecovering());

  }



  IEnumerator MoveReturnSyringeRecovering()
  {
    yield return new WaitForSeconds(0.7f);

    FadeOut(sprBloodVessel, 1.5f);

    objSyringeRecovering.transform.DOLocalMove((Vector3)syringeRegenerationReturnVector, 2f, true);

    yield return new WaitForSeconds(0.5f);

    objSyringeLimitArea.GetComponent<FadeControl>().FadeOut();

    yield return new WaitForSeconds(2f);

    // End of the full sequence: close the top panel, re-enable the back key, then fire the
    // one-shot callback.
    MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel();

    GlobalData.BackKeyStatusInScence = BackKeyStatus.CLOSE;
    ExecuteFinishedCallback();
  }



  /// <summary>
  /// These fields are shared by every fade, so starting any fade resets the clock of a fade that is
  /// still running.
  /// </summary>
  float m_FadeStartTime;
  float m_FadePercent;


  public void FadeOut(UISprite _sprImg, float fTime = 1.0f)
  {
    m_FadeStartTime = Time.realtimeSinceStartup;

    StopCoroutine( "IeFadeMiddleEffect" );

    if(gameObject.activeSelf == true)
      StartCoroutine( IeFadeMiddleEffect( _sprImg, fTime, true ) );
  }



  public void FadeIn(UISprite _sprImg, float fTime = 1.0f)
  {
    m_FadeStartTime = Time.realtimeSinceStartup;

    StopCoroutine( "IeFadeMiddleEffect" );

    if(gameObject.activeSelf == true)
      StartCoroutine( IeFadeMiddleEffect( _sprImg, fTime, false ) );
  }



  /// <summary>
  /// Each run waits one frame, sets alpha from the real time elapsed divided by the duration, and
  /// starts a new copy of itself until alpha passes 0 or 1. For example, with a duration of 1.2 s
  /// and 0.3 s elapsed the percent is 0.25, so a fade-out sets alpha to 0.75. Using
  /// realtimeSinceStartup makes the fade ignore timeScale. If the panel becomes inactive, alpha
  /// snaps to its end value. A fade-out on a sprite already at 0, or a fade-in on one already at 1,
  /// changes nothing.
  /// </summary>
  IEnumerator IeFadeMiddleEffect(UISprite _sprImg, float fdurationTime = 1.0f, bool IsFadeOut = true)
  {
    yield return null;
    if( IsFadeOut == true )
    {
      if( _sprImg.alpha > 0 )
      {
        m_FadePercent = ( Time.realtimeSinceStartup - m_FadeStartTime ) / fdurationTime;
        _sprImg.alpha = 1.0f - m_FadePercent;
        if( _sprImg.alpha > 0 )
        {
          if(gameObject.activeSelf == true)
            StartCoroutine( IeFadeMiddleEffect( _sprImg, fdurationTime, true ) );
          else
            _sprImg.alpha = 0.0f;
        }
      }
    }
    else
    {
      if( _sprImg.alpha < 1 )
      {
        m_FadePercent = ( Time.realtimeSinceStartup - m_FadeStartTime ) / fdurationTime;
        _sprImg.alpha = m_FadePercent;
        if( _sprImg.alpha < 1 )
        {
          if (gameObject.activeSelf == true)
            StartCoroutine( IeFadeMiddleEffect( _sprImg, fdurationTime, false ) );
          else
            _sprImg.alpha = 1.0f;
        }
      }
    }
  }



  public void OnClickAniRecover(GameObject _gameObj)
  {
    SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);

    // The switch matches the string that StringUtil.GetLastIndexString returns for the clicked
    // object's name.
    string buttonName = StringUtil.GetLastIndexString(_gameObj.name);
    switch(buttonName)
    {
      case "Confirm":
      {
        // Stops the pending coroutine steps and fades before closing the panel, so the sequence
        // does not continue behind it.
        StopAllCoroutines();
        MonoBehaviourInstance<Lobby_Request_Manager>.Instance.SetCharBuyProductPriceByResponseProductList();
        MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel();
        GlobalData.BackKeyStatusInScence = BackKeyStatus.CLOSE;
        ExecuteFinishedCallback();
      }
      break;

      case "Close":
      {
        // Close only closes the panel; the back key status and the finish callback are left
        // untouched.
        MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel();
      }
      break;
    }
  }
}
