/*
 * Shows the in-game UI effects: kill counts, battle-start banners, hit and trap flashes, level-up,
 * rest, exp coin, item-found and stance arrows, plus pooled weapon effects. _Awake finds each
 * effect object once by child name, under either HighDepthTransform or this panel's own transform,
 * and caches its components. The public OnStart methods then show those objects, mostly through
 * coroutines that chain DOTween and EffectControl tweens with WaitForSeconds. Several effects
 * share objects, such as the hit sprite used by normal hits, the looping hit and traps, so
 * starting one can cut another short. StopEffect halts every coroutine at once, and ShowPoolEffect
 * borrows instances from the pool and returns them through a despawn callback.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class EffectManager : Ingame_Panel<EffectManager> {
	/// <summary>
	/// Parent of the kill, exhaust, level-up, rest, item-found and stance objects; OnClose hides
	/// its UIPanel.
	/// </summary>
	public Transform HighDepthTransform;
	public Ingame_Monologue	mono;
	public RestrictionAlertControl restrictionAlert;
	public GameObject sirenObject;

	/// <summary>
	/// Parent of the battle-appear, trap, hit and exp objects.
	/// </summary>
	Transform ThisTransform;
	
	GameObject KillObject;
	Animator m_pKillEffect;
	UISprite m_sprKillCount;

	Transform BattleAppearText;
	Transform BattleAppearBG;
	GameObject BattleAppearTextObj;
	GameObject BattleAppearBGObj;
	UISprite BattleAppearTextSprite;
	UISprite BattleAppearBGSprite;
	
    GameObject Attack_Trap;

	
	public GameObject particle_trans;
	ParticleScaleManager particleScaleManager;
	GameObject HitObj;
    Transform HitTransform;
    UISprite HitSprite;
	
	GameObject Exhaust;
	
	GameObject Levelup;
	
	GameObject RestHp;
	GameObject RestSt;
	
	/// <summary>
	/// Coin positions for the exp effect: indices 0 to 10 are stepped through one per frame, and
	/// index 11 is the end point of the closing 0.3 s tween. The y steps shrink from 60 (-86 to
	/// -26) down to 2 (120 to 122), so the coin rises fast and then slows.
	/// </summary>
	Vector2[] arrExpCoinPos = {
		new Vector2(-52f, -86f),
		new Vector2(-52f, -26f),
		new Vector2(-52f,  24f),
		new Vector2(-52f,  64f),
		new Vector2(-52f,  94f),
		new Vector2(-52f, 104f),
		new Vector2(-52f, 109f),
		new Vector2(-52f, 112f),
		new Vector2(-52f, 116f),
		new Vector2(-52f, 120f),
		new Vector2(-52f, 122f),
		new Vector2(-52f, 134f)
	};
	Transform trCoin;
	GameObject GoCoin;
	GameObject GoLight;
	UISprite sprCoin;
	UISprite sprLight;
	
	/// <summary>
	/// Seconds per exp frame; with 11 steps the effect spends 0.88 s before the closing 0.3 s
	/// tween.
	/// </summary>
	float fDeltaTime = 0.08f;

    GameObject FindItem;
    UISpriteAnimation FindItemAnim;
	
	UISpriteAnimation sprAttackArrow;
	UISpriteAnimation sprDefenseArrow;
	GameObject Twinkle;
	GameObject AttackArrow;
	GameObject DefenseArrow;
	
	/// <summary>
	/// Attack and defence values recorded by SetPointBeforeChangeStance; both are 0 until it is
	/// first called.
	/// </summary>
	float PrePoint_Atk;
	float PrePoint_Dfn;


	/// <summary>
	/// Each Set...Object call finds its child by a fixed name, so a renamed or missing child makes
	/// that lookup throw here rather than when the effect is played. SetAttackObject also needs
	/// particle_trans assigned.
	/// </summary>
	protected override void _Awake()
	{
		SetOption(Options.Static);

		ThisTransform = transform;

		SetBattleApearObject();

        SetFindItemObject();
		
		SetExhaustObject();

		SetAttackObject();
		
		SetLevlupObject();
		
		SetRestHpObject();
		SetRestStObject();
		
		SetStanceObject();

		SetKillObject();
		SetExpObject();
		SetHitObject();
	}

	protected override void	OnClose()
	{
		HighDepthTransform.GetComponent<UIPanel>().alpha = 0f;
		HighDepthTransform.GetComponent<UIPanel>().enabled = false;
	}

	#region Kill
	void SetKillObject()
	{
		KillObject = HighDepthTransform.FindChild("Effect_Kill").gameObject;
		m_pKillEffect = KillObject.GetComponent<Animator>();
		m_sprKillCount = HighDepthTransform.FindChild("Effect_Kill/KillCount").GetComponent<UISprite>();
	}

	/// <summary>
	/// With isMonster the count sprite is only made transparent. Otherwise the sprite is picked by
	/// name, e.g. nCount 3 gives "Number_3".
	/// </summary>
	public void OnStartKillEffect(int nCount, bool isMonster = false)
	{
		KillObject.SetActive(true);

		if (isMonster)
		{
			m_sprKillCount.alpha = 0f;
		}
		else
		{
			m_sprKillCount.alpha = 1f;
			m_sprKillCount.spriteName = string.Format("Number_{0}", nCount.ToString());
		}

		// Replays the Animator's Kill state on each call; KillObject stays active until
		// ActiveFalseKillEffect hides it.
		m_pKillEffect.Play("Kill");
	}

	public void ActiveFalseKillEffect()
	{
		if (KillObject.activeSelf)
		{
			KillObject.SetActive(false);
		}
	}
	#endregion

	#region Battle Apear
	void SetBattleApearObject()
	{
		BattleAppearText = ThisTransform.FindChild("Battle_Apear");
		BattleAppearTextObj = BattleAppearText.gameObject;
		BattleAppearTextSprite = BattleAppearText.GetComponent<UISprite>();
		
		BattleAppearBG = ThisTransform.FindChild("Battle_Apear_BG");
		BattleAppearBGObj = BattleAppearBG.gameObject;
		BattleAppearBGSprite = BattleAppearBG.GetComponent<UISprite>();
	}
	
	/// <summary>
	/// Both branches stop both coroutines before starting one, because the two animate the same
	/// text and background transforms. StopCoroutine by name reaches them only because they are
	/// also started by name.
	/// </summary>
	public void OnStartBattleAppear(bool flagSurprize)
	{
		if(flagSurprize)
		{
			BattleAppearTextSprite.spriteName = "Fx_Battle_Surprise";
			BattleAppearBGSprite.spriteName = "Fx_Battle_Surprise_BG";
            StopCoroutine("IeBattleApear");
            StopCoroutine("IeBattleSurprize");
			StartCoroutine("IeBattleSurprize");
		}
		else
		{
			BattleAppearTextSprite.spriteName = "Fx_Battle_Find";
			BattleAppearBGSprite.spriteName = "Fx_Battle_Find_BG";
            StopCoroutine("IeBattleSurprize");
            StopCoroutine("IeBattleApear");
			StartCoroutine("IeBattleApear");
		}
	}

	/// <summary>
	/// The text enters from x -1120 and the background from +1120. They meet at 0 in 0.15 s, creep
	/// to 20 with an InExpo ease over 0.7 s, then leave toward the side opposite their entry over
	/// 0.15 s. The objects are not deactivated at the end.
	/// </summary>
	IEnumerator	IeBattleApear()
	{
		BattleAppearText.localPosition = new Vector2(-1120f, 0f);
		BattleAppearBG.localPosition = new Vector2(1120f, 0f);

		BattleAppearText.localScale = new Vector2(1f, 1f);
		BattleAppearBG.localScale = new Vector2(1f, 1f);

		BattleAppearTextObj.SetActive(true);
		BattleAppearBGObj.SetActive(true);

		BattleAppearTextSprite.alpha = 1f;
		BattleAppearBGSprite.alpha = 1f;

		// Clears tweens left by an interrupted run so they don't fight the new moves.
		BattleAppearText.DOKill();
		BattleAppearBG.DOKill();

		BattleAppearText.DOLocalMoveX(0f, 0.15f);
		BattleAppearBG.DOLocalMoveX(0f, 0.15f);
		
		yield return new WaitForSeconds(0.15f);
		
		BattleAppearText.DOLocalMoveX(20f, 0.7f).SetEase(Ease.InExpo);
		BattleAppearBG.DOLocalMoveX(20f, 0.7f).SetEase(Ease.InExpo);

		yield return new WaitForSeconds(0.7f);
		
		BattleAppearText.DOLocalMoveX(1120f, 0.15f);
		BattleAppearBG.DOLocalMoveX(-1120f, 0.15f);
	}

	/// <summary>
	/// The text pops from scale 0 to 1 while fading in over 0.05 s, then shakes. The background
	/// opens vertically from y scale 0 in 0.1 s and holds about 0.5 s. Then it folds back while
	/// both fade out over 0.5 s.
	/// </summary>
	IEnumerator	IeBattleSurprize()
	{
        BattleAppearText.localPosition = new Vector2(0f, 0f);
        BattleAppearBG.localPosition = new Vector2(0f, 0f);

        BattleAppearTextObj.transform.localScale = new Vector2(0f, 0f);
        BattleAppearBGObj.transform.localScale = new Vector2(1f, 0f);

        BattleAppearTextObj.SetActive(true);
		BattleAppearBGObj.SetActive(true);

		BattleAppearTextSprite.alpha = 1f;
		BattleAppearBGSprite.alpha = 1f;

        BattleAppearTextObj.transform.DOScale(1f, 0.05f);
        EffectControl.Play_Alpha_From_To(BattleAppearTextObj, 0.05f, 0f, 1f, UITweener.Style.Once, null, null, null);
		
		yield return new WaitForSeconds(0.05f);
        BattleAppearTextObj.transform.DOPunchPosition(new Vector3(30f, 30f, 0), 0.3f, 16, 1f, false);

		EffectControl.Play_Scale_From_To(BattleAppearBGObj, 0.1f, new Vector2(1f, 0f), new Vector2(1f, 1f), UITweener.Style.Once, null, null);

		yield return new WaitForSeconds(0.5f);

		EffectControl.Play_Scale_From_To(BattleAppearBGObj, 0.5f, new Vector2(1f, 1f), new Vector2(1f, 0f), UITweener.Style.Once, null, null);

		EffectControl.Play_Alpha_From_To(BattleAppearBGObj, 0.5f, 1f, 0f, UITweener.Style.Once, null, null, null);
		EffectControl.Play_Alpha_From_To(BattleAppearTextObj, 0.5f, 1f, 0f, UITweener.Style.Once, null, null, null);
	}
	#endregion
	
	#region Attack
	/// <summary>
	/// Bind must run before OnStartAttackEffect calls Play on this manager.
	/// </summary>
	void SetAttackObject()
	{
        particleScaleManager = particle_trans.GetComponent<ParticleScaleManager>();
        particleScaleManager.Bind();
		Attack_Trap = ThisTransform.FindChild("Attack_Trap").gameObject;
    }

	void SetHitObject()
	{
		HitTransform = ThisTransform.FindChild("Battle_Hit");
		HitObj = HitTransform.gameObject;
		HitSprite = HitObj.GetComponent<UISprite>();
    }

	public void OnStartAttackEffect(BlackSurvival.Model.WeaponType type, float effectScale)
	{
		particleScaleManager.Play(type, effectScale);
    }
	
	/// <summary>
	/// flagAttack true shows the Attacked sprite through IeHitEffect; false shows the Hit sprite
	/// through IeAttackEffect. Each branch stops both coroutines because they share HitObj and its
	/// transform.
	/// </summary>
	public void OnStartHitEffect(bool flagAttack = false)
	{
		HitObj.SetActive(true);
        
		if(flagAttack)
		{
			HitSprite.alpha = 0.4f;
			HitSprite.spriteName = "Fx_Battle_Attacked";
			StopCoroutine("IeAttackEffect");
			StopCoroutine("IeHitEffect");
			StartCoroutine("IeHitEffect");
		}
		else
		{
			HitSprite.alpha = 0f;
			HitSprite.spriteName = "Fx_Battle_Hit";
			StopCoroutine("IeHitEffect");
			StopCoroutine("IeAttackEffect");
			StartCoroutine("IeAttackEffect");
		}
    }

	/// <summary>
	/// Shrinks from scale 2 to 1 while fading in over 0.2 s, fades out over 0.3 s, and hides the
	/// object at 0.5 s.
	/// </summary>
	IEnumerator IeAttackEffect()
	{
		HitTransform.localScale = new Vector3(2f, 2f, 0);
		HitTransform.DOKill();
        HitTransform.DOScale(1f, 0.2f);
		EffectControl.Play_Alpha_From_To(HitSprite.gameObject, 0.2f, 0f, 1f, UITweener.Style.Once, null, null, null);
		
		yield return new WaitForSeconds(0.2f);
		
		EffectControl.Play_Alpha_From_To(HitSprite.gameObject, 0.3f, 1f, 0f, UITweener.Style.Once, null, null, null);

		yield return new WaitForSeconds(0.3f);
		
		HitObj.SetActive(false);
    }

	/// <summary>
	/// Fades in over 0.2 s and out over 0.3 s while growing toward 1.1. The object is hidden at 0.5
	/// s, before the 1.1 s scale tween ends.
	/// </summary>
	IEnumerator IeHitEffect()
	{
		HitTransform.localScale = new Vector3(1, 1, 0);
		HitTransform.DOKill();
		HitTransform.DOScale(1.1f, 1.1f);
		EffectControl.Play_Alpha_From_To(HitSprite.gameObject, 0.2f, 0f, 1f, UITweener.Style.Once, null, null, null);
		
		yield return new WaitForSeconds(0.2f);
		
		EffectControl.Play_Alpha_From_To(HitSprite.gameObject, 0.3f, 1f, 0f, UITweener.Style.Once, null, null, null);

		yield return new WaitForSeconds(0.3f);
		
		HitObj.SetActive(false);
    }
	
	/// <summary>
	/// Started from an IEnumerator rather than by name, so the named StopCoroutine calls in
	/// OnStartHitEffect do not stop it; only StopEffect does. It does not activate HitObj itself.
	/// </summary>
	public void OnStartHitEffect_Loop(float _Time)
	{
		StartCoroutine(IeHitEffect_Loop(_Time));
	}
	
	/// <summary>
	/// Runs 0.2 s of fade-in, _Time seconds of shaking, then a 3 s fade-out. For example, _Time 1
	/// hides the object after 4.2 s.
	/// </summary>
	IEnumerator IeHitEffect_Loop(float _Time)
	{
		HitTransform.localScale = new Vector3(1, 1, 0);
		HitTransform.DOKill();
		HitTransform.DOScale(1.1f, 1.1f);
		EffectControl.Play_Alpha_From_To(HitSprite.gameObject, 0.2f, 0f, 1f, UITweener.Style.Once, null, null, null);
		
		yield return new WaitForSeconds(0.2f);
		
		// A ten-vibrato shake of up to 10 units with no elasticity, snapped to whole units,
		// lasting the full _Time.
		HitTransform.DOPunchPosition(new Vector3(10, 10, 0), _Time, 10, 0, true);
		yield return new WaitForSeconds(_Time);
		
		EffectControl.Play_Alpha_From_To(HitSprite.gameObject, 3f, 1f, 0f, UITweener.Style.Once, null, null, null);

		yield return new WaitForSeconds(3);
		
		HitObj.SetActive(false);
	}
	#endregion
	
	#region OnStartTrapEffection
	/// <summary>
	/// Like the looping hit, this coroutine is not started by name, so only StopEffect stops it.
	/// Two calls close together drive the same trap and hit objects at once.
	/// </summary>
	public void	OnStartTrapEffect(int Damage)
	{
		StartCoroutine(ShowTrapEffect(Damage));
	}

	/// <summary>
	/// Timeline: slide up from y -530 and fade in over 0.2 s; start the sprite animation at 0.1 s.
	/// At 0.3 s it plays the sound, rotates the background, flashes the hit sprite and shows
	/// Damage. At 0.85 s it stops the animation and fades the trap, and at 1.35 s it hides both.
	/// </summary>
	IEnumerator ShowTrapEffect(int Damage)
	{
		Attack_Trap.transform.localPosition = new Vector2(0f, -530f);
		// The animation stays off until the trap has partly slid in.
		Attack_Trap.GetComponent<UISpriteAnimation>().enabled = false;
        Attack_Trap.GetComponent<UISpriteAnimation>().EndActive = true;
		Attack_Trap.SetActive(true);
		
		Attack_Trap.transform.DOLocalMoveY(0, 0.2f, true);
		EffectControl.Play_Alpha_From_To(Attack_Trap, 0.2f, 0f, 1f, UITweener.Style.Once, null, null, null);

		yield return new WaitForSeconds(0.1f);
		
		Attack_Trap.GetComponent<UISpriteAnimation>().enabled = true;
		
		yield return new WaitForSeconds(0.2f);
		SoundManager.Instance.PlaySoundFX(SoundFXType.SEARCH_TRAP);
        MonoBehaviourInstance<BackGroundMapEffect>.Instance.RotateEffect(4f);

        // An earlier hit coroutine may already have hidden the shared hit sprite, so it is
        // reactivated before reuse.
        if (!HitObj.activeSelf) HitObj.SetActive(true); 

        HitTransform.localScale = new Vector3(1, 1, 0);
		// Drops tweens that a running hit coroutine left on the shared transform.
		HitTransform.DOKill();
		HitTransform.DOScale(1.1f, 1.1f);
		EffectControl.Play_Alpha_From_To(HitSprite.gameObject, 0.15f, 0f, 1f, UITweener.Style.Once, null, null, null);
		MonoBehaviourInstance<DamageEffect>.Instance.SetHitDamage(Damage, false);

        yield return new WaitForSeconds(0.15f);
		EffectControl.Play_Alpha_From_To(HitSprite.gameObject, 0.3f, 1f, 0f, UITweener.Style.Once, null, null, null);

        yield return new WaitForSeconds(0.4f);
		
		Attack_Trap.GetComponent<UISpriteAnimation>().enabled = false;
		
		EffectControl.Play_Alpha_From_To(Attack_Trap, 0.5f, 1f, 0f, UITweener.Style.Once, null, null, null);

		yield return new WaitForSeconds(0.5f);
		Attack_Trap.SetActive(false);

        HitObj.SetActive(false);
    }
	#endregion
	
	#region Exhaust
	void SetExhaustObject()
	{
		Exhaust = HighDepthTransform.FindChild ("Exhaust").gameObject;
	}

	/// <summary>
	/// Nothing here hides Exhaust again.
	/// </summary>
	public void OnStartExhaust ()
	{
		SoundManager.Instance.PlaySoundFX(SoundFXType.SEARCH_EXHAUSTED);
		Exhaust.SetActive(true);
	}
	#endregion
	
	#region  Level Up
	void SetLevlupObject()
	{
		Levelup = HighDepthTransform.FindChild("LevelUp").gameObject;
	}

	/// <summary>
	/// Restarting by name cancels a running level-up, so its wait and fade start over.
	/// </summary>
	public void OnStartLevelUp()
	{
		SoundManager.Instance.PlaySoundFX(SoundFXType.EFFECT_LEVELUP);
		StopCoroutine("ShowLevelUp");
		StartCoroutine("ShowLevelUp");
	}

	IEnumerator ShowLevelUp()
	{
		// Resets a TweenAlpha left by an earlier fade, if the object has one, before alpha is
		// forced back to 1.
		if(Levelup.gameObject.GetComponent<TweenAlpha>())
			Levelup.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();

		Levelup.SetActive(true);

		Levelup.GetComponent<UISprite>().alpha = 1f;

		Levelup.GetComponent<UISpriteAnimation>().EndActive = true;
		// The object shows 0.8 s at full alpha, then fades over 1 s, and is hidden at 1.8 s.
		yield return new WaitForSeconds(0.8f);

		
		EffectControl.Play_Alpha_From_To(Levelup.gameObject, 1f, 1f, 0f, UITweener.Style.Once, null, null, null);

		yield return new WaitForSeconds(1f);
		
		Levelup.SetActive(false);
	}
	#endregion
	
	#region Rest
	void SetRestHpObject()
	{
		RestHp = HighDepthTransform.FindChild("Rest_HP").gameObject;
	}
	
	/// <summary>
	/// EndActive is cleared before activation; nothing here hides the object again.
	/// </summary>
	public void OnStartSetRestHp()
	{
		SoundManager.Instance.PlaySoundFX(SoundFXType.EFFECT_HP);
		RestHp.GetComponent<UISpriteAnimation>().EndActive = false;
		RestHp.SetActive(true);
	}
	
	void SetRestStObject()
	{
		RestSt = HighDepthTransform.FindChild("Rest_ST").gameObject;
	}
	
	public void OnStartSetRestSt()
	{
		SoundManager.Instance.PlaySoundFX(SoundFXType.EFFECT_STAMINA);
		RestSt.GetComponent<UISpriteAnimation>().EndActive = false;
		RestSt.SetActive(true);
	}
	#endregion
	
	#region Get Exp
	void SetExpObject()
	{
		trCoin = ThisTransform.FindChild("ExpCoin");
		sprCoin = trCoin.GetComponent<UISprite>();
		GoCoin = trCoin.gameObject;
		
		sprLight = ThisTransform.FindChild("ExpLight").GetComponent<UISprite>();
		GoLight = sprLight.gameObject;
	}
	
	/// <summary>
	/// Restarting by name sends the coin and light back to their first frame if a previous run is
	/// still going.
	/// </summary>
	public void OnStartGetExpEffect()
	{
		SoundManager.Instance.PlaySoundFX(SoundFXType.SEARCH_EXP);
		StopCoroutine("ExpEffect");
		StartCoroutine("ExpEffect");
	}
	
	/// <summary>
	/// nSelect must be 0 to 11, the index range of arrExpCoinPos.
	/// </summary>
	void SetCoinPos(int nSelect)
	{
		trCoin.localPosition = arrExpCoinPos[nSelect];
	}
	
	void SetLightPos(Vector2 _localPos)
	{
		GoLight.transform.localPosition = _localPos;
	}
	
	void SetCointAlpha(float _alpha)
	{
		sprCoin.alpha = _alpha;
	}

	/// <summary>
	/// {0:00} pads to two digits, so 3 gives "Fx_Common_Exp_Coin_03". MakePixelPerfect then sizes
	/// the widget to that sprite.
	/// </summary>
	void SetCoinSprite(int nSelect)
	{
		sprCoin.spriteName = string.Format("Fx_Common_Exp_Coin_{0:00}", nSelect);
		sprCoin.MakePixelPerfect();
	}

	void SetLightSprite(int nSelect)
	{
		sprLight.spriteName = string.Format("Fx_Common_Exp_Light_{0:00}", nSelect);
	}

	/// <summary>
	/// Each step sets the coin sprite, the position index and sometimes alpha, then waits
	/// fDeltaTime. The light appears at the second step at (-30, -4), steps through sprites 1 to 10
	/// and is hidden before the last tween. Coin alpha rises 0.39, 0.5, 0.7, 1, dips to 0.7 at the
	/// seventh step and returns to 1.
	/// </summary>
	IEnumerator ExpEffect()
	{
		GoCoin.SetActive(true);
		SetCoinSprite(1);
		SetLightSprite(1);
		SetCoinPos(0);
		SetCointAlpha(0.39f);
		yield return new WaitForSeconds(fDeltaTime);
		
		SetLightPos(new Vector2(-30f, -4f));
		GoLight.SetActive(true);
		SetCoinPos(1);
		SetCointAlpha(0.5f);
		SetLightSprite(1);
		yield return new WaitForSeconds(fDeltaTime);
		
		SetCoinSprite(2);
		SetCoinPos(2);
		SetCointAlpha(0.7f);
		SetLightSprite(2);
		yield return new WaitForSeconds(fDeltaTime);
		
		SetCoinSprite(3);
		SetCoinPos(3);
		SetCointAlpha(1f);
		SetLightSprite(3);
		yield return new WaitForSeconds(fDeltaTime);
		
		SetCoinSprite(4);
		SetCoinPos(4);
		SetLightSprite(4);
		yield return new WaitForSeconds(fDeltaTime);
		
		SetCoinSprite(1);
		SetCoinPos(5);
		SetLightSprite(5);
		yield return new WaitForSeconds(fDeltaTime);
		
		SetCoinSprite(2);
		SetCointAlpha(0.7f);
		SetCoinPos(6);
		SetLightSprite(6);
		yield return new WaitForSeconds(fDeltaTime);
		
		SetCoinSprite(3);
		SetCointAlpha(1f);
		SetCoinPos(7);
		SetLightSprite(7);
		yield return new WaitForSeconds(fDeltaTime);
		
		SetCoinSprite(5);
		SetCoinPos(8);
		SetLightSprite(8);
		yield return new WaitForSeconds(fDeltaTime);
		
		SetCoinSprite(6);
		SetCoinPos(9);
		SetLightSprite(9);
		yield return new WaitForSeconds(fDeltaTime);
		
		SetCoinSprite(3);
		SetCoinPos(10);
		SetLightSprite(10);
		yield return new WaitForSeconds(fDeltaTime);
		
		GoLight.SetActive(false);
		
		// Moves to the final position while fading out over 0.3 s; the coin is hidden once the
		// wait ends.
		EffectControl.Play_Position(GoCoin, 0.3f, arrExpCoinPos[11], UITweener.Style.Once, null, null);
		EffectControl.Play_Alpha(GoCoin, 0.3f, 0f, UITweener.Style.Once, null, null);
		
		yield return new WaitForSeconds(0.3f);
		
		GoCoin.SetActive(false);
	}
	#endregion
	
	#region Find Item
    void SetFindItemObject()
    {
        FindItem = HighDepthTransform.FindChild("FindItem").gameObject;
        FindItemAnim = FindItem.GetComponent<UISpriteAnimation>();
    }

    /// <summary>
    /// bType is compared with ItemGrade values cast to byte. Rare, epic and legend set the
    /// animation's sprite prefix, play the high sound and show FindItem. Every other value plays
    /// only the low sound, with no visual.
    /// </summary>
    public void OnStartFindItem(byte bType)
    {
        bool IsEffectFlag = false;

        switch (bType)
        {
            case (byte)BlackSurvival.Model.ItemGrade.RARE:
				SoundManager.Instance.PlaySoundFX(SoundFXType.SEARCH_ITEM_HIGH);
                FindItemAnim.namePrefix = "Fx_Create_Rare";
                IsEffectFlag = true;
                break;
                
			case (byte)BlackSurvival.Model.ItemGrade.EPIC:
				SoundManager.Instance.PlaySoundFX(SoundFXType.SEARCH_ITEM_HIGH);
                FindItemAnim.namePrefix = "Fx_Create_Epic";
                IsEffectFlag = true;
                break;
                
			case (byte)BlackSurvival.Model.ItemGrade.LEGEND:
				SoundManager.Instance.PlaySoundFX(SoundFXType.SEARCH_ITEM_HIGH);
                FindItemAnim.namePrefix = "Fx_Create_Legend";
                IsEffectFlag = true;
                break;

			default:
				SoundManager.Instance.PlaySoundFX(SoundFXType.SEARCH_ITEM_LOW);
                break;
        }

        if (IsEffectFlag)
            FindItem.SetActive(true);
    }
	#endregion
	
	#region Stance
	void SetStanceObject()
	{
		Twinkle			= HighDepthTransform.FindChild("StatTwinkle").gameObject;
		AttackArrow		= HighDepthTransform.FindChild("StatAtkArrow").gameObject;
		DefenseArrow	= HighDepthTransform.FindChild("StatDfnArrow").gameObject;

		sprAttackArrow	= AttackArrow.GetComponent<UISpriteAnimation>();
		sprDefenseArrow	= DefenseArrow.GetComponent<UISpriteAnimation>();
	}

	void SetAttackArrow(bool isAtkUp)
	{
		if(isAtkUp)
		{
			sprAttackArrow.namePrefix = "Fx_Status_Posture_Up_";
		}
		else
		{
			sprAttackArrow.namePrefix = "Fx_Status_Posture_Down_";
		}

		AttackArrow.SetActive(true);
	}
	
	void SetDefenseArrow(bool isDfnUp)
	{
		if(isDfnUp)
		{
			sprDefenseArrow.namePrefix = "Fx_Status_Posture_Up_";
		}
		else
		{
			sprDefenseArrow.namePrefix = "Fx_Status_Posture_Down_";
		}

		DefenseArrow.SetActive(true);
	}
	
	/// <summary>
	/// Call this before OnStartStanceEffect, which compares the new values against these.
	/// </summary>
	public void SetPointBeforeChangeStance(float _PrePoint_Atk, float _PrePoint_Dfn)
	{
		PrePoint_Atk = _PrePoint_Atk;
		PrePoint_Dfn = _PrePoint_Dfn;
	}
	
	/// <summary>
	/// The twinkle always shows; each arrow shows only when its value changed, and equal values
	/// show no arrow. For example, attack 10 to 12 shows an up arrow, while defence 8 to 8 shows
	/// none.
	/// </summary>
	public void OnStartStanceEffect(float _CurPoint_Atk, float _CurPont_Dfn)
	{
		SoundManager.Instance.PlaySoundFX(SoundFXType.COMMAND_STANCE);

		Twinkle.SetActive(true);

		if(_CurPoint_Atk > PrePoint_Atk)			SetAttackArrow(true);
		else if(_CurPoint_Atk < PrePoint_Atk)		SetAttackArrow(false);

		if(_CurPont_Dfn > PrePoint_Dfn)			SetDefenseArrow(true);
		else if(_CurPont_Dfn < PrePoint_Dfn)		SetDefenseArrow(false);
	}
	#endregion

	/// <summary>
	/// StopAllCoroutines also ends the trap and looping-hit coroutines, which the named
	/// StopCoroutine calls cannot reach. It does not kill DOTween tweens already running. The hit,
	/// kill and battle-appear objects are left as they are.
	/// </summary>
	public void StopEffect()
	{
		StopAllCoroutines();
		Levelup.SetActive(false);
		GoLight.SetActive(false);
		GoCoin.SetActive(false);
		Attack_Trap.SetActive(false);
	}

	/// <summary>
	/// The activeSelf checks skip redundant SetActive calls on the siren.
	/// </summary>
	public void SetRestrictionAlert(bool isOn, bool isReservedForeverRestriction = false)
	{
		if(isOn)
		{
			restrictionAlert.begin(isReservedForeverRestriction);

			if(!sirenObject.activeSelf)
				sirenObject.SetActive(true);
		}
		else
		{
			restrictionAlert.end();

			if(sirenObject.activeSelf)
				sirenObject.SetActive(false);
		}
	}

	/// <summary>
	/// The parent is set first, so scale and position are applied relative to this panel.
	/// GetEffectNamePrefix also plays the weapon sound. The despawn callback hands Eff back to
	/// DespawnEffect, which returns it to the pool.
	/// </summary>
	public void	ShowPoolEffect(EffectType _EffectType, Vector2 _SpawnPos, Vector2 _Scale, int _Frame)
	{
		Transform	Eff = MonoBehaviourInstance<PoolObjManager>.Instance.GetEffectPrefab();
		
		Eff.parent = this.transform; 
		Eff.localScale = _Scale;
		Eff.localPosition = _SpawnPos;
		
		Eff.GetComponent<UISpriteAnimation>().namePrefix = GetEffectNamePrefix(_EffectType);
		Eff.GetComponent<UISpriteAnimation>().framesPerSecond = _Frame;
		Eff.GetComponent<UISpriteAnimation>().EndActive = false;
		Eff.GetComponent<UISpriteAnimation>().SetDespawnInfo_MethodAndTransfrom(DespawnEffect, Eff);
	}

	public void DespawnEffect(Transform _Target)
	{
		MonoBehaviourInstance<PoolObjManager>.Instance.DespawnEffectPrefab(_Target);
	}
	
	/// <summary>
	/// Slice uses the pierce sound. Any type not listed plays no sound and leaves the prefix empty.
	/// </summary>
	public string GetEffectNamePrefix(EffectType _EffectType)
	{
		string	namePrefix = string.Empty;
		
		switch (_EffectType)
		{
		case EffectType.ATTACK_GUN:
			namePrefix = "Fx_Battle_Gun_";
			SoundManager.Instance.PlaySoundFX(SoundFXType.WEAPON_GUN);
			break;
			
		case EffectType.ATTACK_PUNCH:
			namePrefix = "Fx_Battle_Punch_";
            SoundManager.Instance.PlaySoundFX(SoundFXType.WEAPON_PUNCH);
			break;
			
		case EffectType.ATTACK_SLICE:
			namePrefix = "Fx_Battle_Slice_";
            SoundManager.Instance.PlaySoundFX(SoundFXType.WEAPON_PIERCE);
			break;
			
		case EffectType.ATTACK_THROW:
			namePrefix = "Attack_Throw";
            SoundManager.Instance.PlaySoundFX(SoundFXType.WEAPON_THROW);
			break;
		}
		
		return namePrefix;
	}
}
