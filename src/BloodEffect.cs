/*
 * Drives a full-screen wound overlay that follows the player's health status. The event manager
 * pushes a target status into SetStatus, which restarts a named coroutine; each pass moves the
 * displayed status one step toward that target and applies the matching look. Each look turns the
 * blood spot and background objects on or off, fades spots in, starts looping background and
 * vessel pulses, and starts or stops the heartbeat sound. The pulses keep running by chaining each
 * finished tween back into the same method, and they end when the status changes or the tweens are
 * killed.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using BlackSurvival.Model;

public class BloodEffect : Ingame_Panel<BloodEffect>
{
    /// <summary>
    /// Blood spot objects. The code below uses indexes 0 to 6: spots 0–2 form the SLIGHT look and
    /// spots 3–6 the SERIOUS look. The loops use BloodType.BLOOD_COUNT as the length.
    /// </summary>
    public GameObject[] Blood;
    /// <summary>
    /// Background layers, indexed by BloodType.BLOOD_BG and BloodType.BLOOD_VESSEL.
    /// SetObjStatus_NORMAL_SCRATCHED hides the first BloodType.BLOOD_BG_COUNT of them.
    /// </summary>
    public GameObject[] Back;
    public UISprite sprBackAlpha_Black;

    /// <summary>
    /// The status currently on screen. Only CheckCurHealthStatus changes it, and it moves toward
    /// goaltHealthStatus.
    /// </summary>
    public HealthStatus curHealthStatus = HealthStatus.NORMAL;
    public HealthStatus goaltHealthStatus = HealthStatus.NORMAL;

    public bool flagGUI;
    /// <summary>
    /// Toggle for PlayBloodVesselScale. When true, the next call beats up to scale 1.02; otherwise
    /// it relaxes to 1.0. Every call flips it.
    /// </summary>
    bool isBloodVesselScaleUp; // heart beat
    bool isBloodVesselScaleUp_Slow; // breathe

    /// <summary>
    /// Direction toggles for the background alpha pulses. When true, the next call fades 0.4 to
    /// 0.7.
    /// </summary>
    bool isBloodBGFadeOn_SERIOUS;
    bool isBloodBGFadeOn_CRITICAL;

    float fHeight = 30.0f;
    float fWidth = 80.0f;

	protected override void _Awake()
	{
        this.SetOption(Ingame_Panel<BloodEffect>.Options.Static);

        // Found once by child name. Every SetObjStatus method reads it, so the child must exist.
        this.sprBackAlpha_Black = this.transform.FindChild("Spr_BloodAlpha_Black").GetComponent<UISprite>();
	}

	protected override void OnClose ()
	{
		EndPanel();
	}

    protected override void OnInit()
    {
        Ingame.inst.eventManager.OnUpdateHealthStatus += SetStatus;
    }

    protected override void _OnDestroy()
    {
        // Ingame.inst may already be gone when this panel is destroyed, so the unsubscribe is
        // skipped in that case.
        if(Ingame.inst != null)
        {
            Ingame.inst.eventManager.OnUpdateHealthStatus -= SetStatus;
        }
    }

	void EndPanel()
	{
		// Stopping by name only affects coroutines that were started with that string. The
		// SetBlood_ sequences were started from an IEnumerator, so they run to their end.
		StopCoroutine("CheckStatusAndChangeStatus");
        SoundManager.Instance.StopSoundHeartBeat();
	}

	/// <summary>
	/// Converts a grid cell to screen space, starting at half the screen height. For example, raw 2
	/// and column 1 give x 160, y Screen.height/2 + 30, with a size of 80 by 30.
	/// </summary>
	Rect GetRectPos(int raw, int column)
	{
		return new Rect(fWidth * raw, Screen.height * 0.5f + fHeight * column, fWidth, fHeight);
	}

    public void SetStatus(HealthStatus _healthStatus)
    {
        this.goaltHealthStatus = _healthStatus;

        // A target equal to the shown status does nothing. A different target stops the chain and
        // starts it again, so only one named chain runs.
        if(this.curHealthStatus != this.goaltHealthStatus)
        {
            StopCoroutine("CheckStatusAndChangeStatus");
            StartCoroutine("CheckStatusAndChangeStatus");
        }
    }

    /// <summary>
    /// Each pass applies one step, waits 0.5 s, then starts itself again while the status is still
    /// below the target and play has not ended. A target two steps higher is reached in two passes
    /// 0.5 s apart, and the in-between look is shown first. A lower target is applied in the first
    /// pass, and the chain then ends.
    /// </summary>
    IEnumerator CheckStatusAndChangeStatus()
    {
        ShowBloodEffectByUserStatus();

        yield return new WaitForSeconds(0.5f);

        if (GlobalData.ModeStatus != GameMode.PLAYEND && this.curHealthStatus < this.goaltHealthStatus)
        {
            StartCoroutine("CheckStatusAndChangeStatus");
        }
    }

    /// <summary>
    /// Moving up advances one enum value per call. Moving down jumps straight to the target, so
    /// recovery shows at once.
    /// </summary>
    public void CheckCurHealthStatus()
    {
        if (this.curHealthStatus != this.goaltHealthStatus)
        {
            if(this.goaltHealthStatus > this.curHealthStatus)
            {
                this.curHealthStatus++;
            }
            else
            {
                this.curHealthStatus = this.goaltHealthStatus;
            }
        }
    }

	public void ShowBloodEffectByUserStatus()
	{
        // True when the status shown before this pass was SLIGHT or higher. Only then does a
        // return to NORMAL or SCRATCHED hide the overlay objects.
        bool isDeadBefore = false;
        
        if(this.curHealthStatus >= HealthStatus.SLIGHT)
        {
            isDeadBefore = true;
        }

        // Must run after the previous status is captured above, because it changes
        // curHealthStatus.
        CheckCurHealthStatus();

		switch(this.curHealthStatus)
		{
		case HealthStatus.NORMAL : case HealthStatus.SCRATCHED:
            {
                if(isDeadBefore == true)
                {
                    SetObjStatus_NORMAL_SCRATCHED();
                }

			    SoundManager.Instance.StopSoundHeartBeat();
            }
            break;

        case HealthStatus.SLIGHT : // 경상
			{
				SetObjStatus_SLIGHT();

				StartCoroutine(SetBlood_SLIGHT());

				SoundManager.Instance.StopSoundHeartBeat();
            }
			break;
			
		case HealthStatus.SERIOUS : // 중상
			{
				SetObjStatus_SERIOUS();

				StartCoroutine(SetBlood_SERIOUS());
				
				PlayBloodBGAlpah_SERIOUS();
                
                SoundManager.Instance.StopSoundHeartBeat();
            }
			break;
		
		case HealthStatus.CRITICAL : //위급
			{
				SetObjStatus_CRITICAL();

				PlayBloodBGAlpah_CRITICAL();

				PlayBloodVesselScale();

                // The guard keeps repeated CRITICAL passes from restarting the sound. Every other
                // status stops it.
                if(SoundManager.Instance.IsPlayingHeartBeat() == false)
                {
                    SoundManager.Instance.PlaySoundHeartBeat();
                }
            }
			break;
		}
	}

	/// <summary>
	/// Heartbeat loop: each scale tween's OnComplete calls this method again. The up beat scales to
	/// 1.02 in 0.2 s with alpha 0.7→1.0; the down beat scales to 1.0 in 0.5 s with alpha 1.0→0.7,
	/// so one beat lasts 0.7 s. The check at entry ends the loop once the status is no longer
	/// CRITICAL.
	/// </summary>
	public void PlayBloodVesselScale()
	{
		if(this.curHealthStatus != HealthStatus.CRITICAL)
		{
			return;
		}

		if(isBloodVesselScaleUp == true)
		{
			isBloodVesselScaleUp = false;

            Back[(int)BloodType.BLOOD_VESSEL].transform.DOScale(1.02f, 0.2f).OnComplete(PlayBloodVesselScale);

			EffectControl.Play_Alpha_From_To(Back[(int)BloodType.BLOOD_VESSEL], 0.2f, 0.7f, 1.0f);
		}
		else
		{
			isBloodVesselScaleUp = true;

            Back[(int)BloodType.BLOOD_VESSEL].transform.DOScale(1.0f, 0.5f).OnComplete(PlayBloodVesselScale);
			
			EffectControl.Play_Alpha_From_To(Back[(int)BloodType.BLOOD_VESSEL], 0.5f, 1.0f, 0.7f);
		}
	}

    /// <summary>
    /// Slower variant: 0.1 s up and 3.0 s down, a 3.1 s cycle. It has no status check, so it loops
    /// until the tweens on the vessel transform are killed, as StopBloodVessel does.
    /// </summary>
    public void PlayBloodVesselScale_Slow()
    {
        if(isBloodVesselScaleUp_Slow == true)
        {
            isBloodVesselScaleUp_Slow = false;

            Back[(int)BloodType.BLOOD_VESSEL].transform.DOScale(1.02f, 0.1f).OnComplete(PlayBloodVesselScale_Slow);
        }
        else
        {
            isBloodVesselScaleUp_Slow = true;

            Back[(int)BloodType.BLOOD_VESSEL].transform.DOScale(1.0f, 3.0f).OnComplete(PlayBloodVesselScale_Slow);
        }
    }

	/// <summary>
	/// Pulses background alpha between 0.4 and 0.7, taking 0.3 s to rise and 0.7 s to fall. It
	/// passes this and its own name to Play_Alpha_From_To with Style.Once.
	/// </summary>
	public void PlayBloodBGAlpah_SERIOUS()
	{
		if(isBloodBGFadeOn_SERIOUS == true)
		{
			isBloodBGFadeOn_SERIOUS = false;

			EffectControl.Play_Alpha_From_To(Back[(int)BloodType.BLOOD_BG], 0.3f, 0.4f, 0.7f, UITweener.Style.Once, this, "PlayBloodBGAlpah_SERIOUS");
		}
		else
		{
			isBloodBGFadeOn_SERIOUS = true;

            EffectControl.Play_Alpha_From_To(Back[(int)BloodType.BLOOD_BG], 0.7f, 0.7f, 0.4f, UITweener.Style.Once, this, "PlayBloodBGAlpah_SERIOUS");
		}
	}

	/// <summary>
	/// Same pulse as the SERIOUS one but faster: 0.2 s rising and 0.5 s falling.
	/// </summary>
	public void PlayBloodBGAlpah_CRITICAL()
	{
		if(isBloodBGFadeOn_CRITICAL == true)
		{
			isBloodBGFadeOn_CRITICAL = false;
			
			EffectControl.Play_Alpha_From_To(Back[(int)BloodType.BLOOD_BG], 0.2f, 0.4f, 0.7f, UITweener.Style.Once, this, "PlayBloodBGAlpah_CRITICAL");
		}
		else
		{
			isBloodBGFadeOn_CRITICAL = true;
			
			EffectControl.Play_Alpha_From_To(Back[(int)BloodType.BLOOD_BG], 0.5f, 0.7f, 0.4f, UITweener.Style.Once, this, "PlayBloodBGAlpah_CRITICAL");
		}
	}

	public void StopBloodBGAlpah()
	{
		// Only clears the onFinished list of the background's TweenAlpha, when one exists. The
		// alpha tween already running is not stopped here.
		if(Back[(int)BloodType.BLOOD_BG].GetComponent<TweenAlpha>())
		{
			Back[(int)BloodType.BLOOD_BG].GetComponent<TweenAlpha>().onFinished = null;
		}
	}

	public void StopBloodVessel()
	{
		// DOKill(false) kills the tweens without completing them, so their OnComplete callbacks do
		// not fire and both scale loops stop where they are.
		Back[(int)BloodType.BLOOD_VESSEL].transform.DOKill(false);
	}

    public void SetObjStatus_NORMAL_SCRATCHED()
    {
        for(int i = 0; i < (int)BloodType.BLOOD_COUNT; ++i)
        {
            Blood[i].SetActive(false);
        }

        for(int i = 0; i < (int)BloodType.BLOOD_BG_COUNT; ++i)
        {
            Back[i].SetActive(false);
        }

        if(sprBackAlpha_Black.gameObject.activeSelf == true)
        {
            sprBackAlpha_Black.gameObject.SetActive(false);
        }
    }

	public void SetObjStatus_SLIGHT()
	{
		// Hides both background layers and spots 3–6, so dropping from SERIOUS to SLIGHT leaves
		// only spots 0–2.
		Back[(int)BloodType.BLOOD_BG].SetActive(false);
		Back[(int)BloodType.BLOOD_VESSEL].SetActive(false);

		Blood[3].SetActive(false);
		Blood[4].SetActive(false);
		Blood[5].SetActive(false);
		Blood[6].SetActive(false);

        if(sprBackAlpha_Black.gameObject.activeSelf == true)
        {
            sprBackAlpha_Black.gameObject.SetActive(false);
        }
	}
	
	public void SetObjStatus_SERIOUS()
	{
		Back[(int)BloodType.BLOOD_BG].SetActive(true);
		Back[(int)BloodType.BLOOD_VESSEL].SetActive(false);

		// Spots 0–2 are held at 0.7 while spots 3–6 fade in.
		Blood[0].GetComponent<UISprite>().alpha = 0.7f;
		Blood[1].GetComponent<UISprite>().alpha = 0.7f;
		Blood[2].GetComponent<UISprite>().alpha = 0.7f;

        if(sprBackAlpha_Black.gameObject.activeSelf == true)
        {
            sprBackAlpha_Black.gameObject.SetActive(false);
        }
	}

	public void SetObjStatus_CRITICAL()
	{
		// Every spot is set to full alpha and made active, then both background layers are shown.
		for(int i = 0; i < (int)BloodType.BLOOD_COUNT; ++i)
		{
			Blood[i].GetComponent<UISprite>().alpha = 1.0f;

			Blood[i].SetActive(true);
		}

		Back[(int)BloodType.BLOOD_BG].SetActive(true);
		Back[(int)BloodType.BLOOD_VESSEL].SetActive(true);
		Blood[1].SetActive(true);
		Blood[2].SetActive(true);

        if(sprBackAlpha_Black.gameObject.activeSelf == true)
        {
            sprBackAlpha_Black.gameObject.SetActive(false);
        }
	}

	#region COROUTINE AND SUB.

	/// <summary>
	/// Spots 0 and 1 appear together and spot 2 follows 0.25 s later. Each fades 0.5→0.6 over 0.2
	/// s.
	/// </summary>
	IEnumerator SetBlood_SLIGHT()
	{
		ShowBloodSpot(0, 0.5f, 0.6f, 0.2f);
		ShowBloodSpot(1, 0.5f, 0.6f, 0.2f);

		yield return new WaitForSeconds(0.25f);

		ShowBloodSpot(2, 0.5f, 0.6f, 0.2f);
	}

	/// <summary>
	/// Spots 3 to 6 start 0.2 s apart, so the last one begins 0.6 s after the first. Each fades
	/// 0.6→0.7.
	/// </summary>
	IEnumerator SetBlood_SERIOUS()
	{
		ShowBloodSpot(3, 0.6f, 0.7f, 0.2f);

        yield return new WaitForSeconds(0.2f);

		ShowBloodSpot(4, 0.6f, 0.7f, 0.2f);

        yield return new WaitForSeconds(0.2f);

        ShowBloodSpot(5, 0.6f, 0.7f, 0.2f);

        yield return new WaitForSeconds(0.2f);

        ShowBloodSpot(6, 0.6f, 0.7f, 0.2f);
	}

	public void ShowBloodSpot(int _bloodSpotIndex, float _fromAlpha, float _toAlpha, float _fadeTime = 0.2f)
	{
		EffectControl.Play_Alpha_From_To(Blood[_bloodSpotIndex], _fadeTime, _fromAlpha, _toAlpha);
	}

	/// <summary>
	/// This overload also sets the spot's scale and position before fading it.
	/// </summary>
	public void ShowBloodSpot(int _bloodSpotIndex, Vector2 _Scale, Vector2 _Pos, float _fromAlpha, float _toAlpha, float _fadeTime = 0.2f)
	{
		Blood[_bloodSpotIndex].transform.localScale = _Scale;
		Blood[_bloodSpotIndex].transform.localPosition = _Pos;
		EffectControl.Play_Alpha_From_To(Blood[_bloodSpotIndex], _fadeTime, _fromAlpha, _toAlpha);
	}

	public void SetBloodBG(float _toAlpha, float _fadeTime)
	{
		EffectControl.Play_Alpha(Back[(int)BloodType.BLOOD_BG], _fadeTime, _toAlpha);
	}

	public void SetBloodVesselAlpha(float _toAlpha, float _fadeTime)
	{
		EffectControl.Play_Alpha(Back[(int)BloodType.BLOOD_VESSEL], _fadeTime, _toAlpha);
	}

	public void SetBloodVesselAlpha_From_To(float _fromAlpha, float _toAlpha, float _fadeTime)
	{
		EffectControl.Play_Alpha_From_To(Back[(int)BloodType.BLOOD_VESSEL], _fadeTime, _fromAlpha, _toAlpha);
	}

    public void SetBloodAlphaBlack(float _fromAlpha, float _toAlpha, float _fadeTime)
    {
        // Fades the black overlay. Every SetObjStatus method hides this object if it is active.
        EffectControl.Play_Alpha_From_To(sprBackAlpha_Black.gameObject, _fadeTime, _fromAlpha, _toAlpha);
    }
	#endregion COROUTINE AND SUB.
}
