/*
 * Animates an enemy's two-layer portrait, with front and back textures, when it strikes the player
 * or is struck. At fixed points in that timeline it fires the damage number, hit effect, sound and
 * background shake. InitTexture must be called before anything else, and InitType supplies skin
 * and class for sounds. SetValue supplies weapon, damage and critical flag before Attack or
 * Damaged plays. Both sequences restore position, scale, color and alpha through
 * InitValueForAttackToMe.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using BlackSurvival.Model;

public class CharEffect : MonoBehaviour
{
	UITexture texture_Front;
	UITexture texture_Back;

	Transform trans_Front;
	Transform trans_Back;

    int mobClass = 0;
    int charSkin = 0;

	public WeaponType useWeapon = WeaponType.NONE;
	public int damage = 0;
	public bool isCritical = false;

	/// <summary>
	/// Rest and lowered positions chosen by Attack. Until Attack has run once they are
	/// Vector2.zero, and Damaged resets to that value.
	/// </summary>
	Vector2 EnemyPosBeforeAttack2Me;
	Vector2 EnemyPosBeforeDownAttack2Me;
	/// <summary>
	/// Picks the exception pair of GlobalConfig positions instead of the normal pair.
	/// </summary>
	bool PosException;

	public void InitTexture( UITexture _front, UITexture _back)
	{
		texture_Front = _front;
		texture_Back= _back;

		trans_Front = _front.transform;
		trans_Back = _back.transform;
	}

	public void InitType(int _charSkin, int _mobClass)
	{
		this.charSkin  = _charSkin;
		this.mobClass = _mobClass;
	}

	public void SetValue(WeaponType _useWeaponType, int _damage, bool _isCri)
	{
		this.useWeapon 	= _useWeaponType;
		this.damage 	= _damage;
		this.isCritical = _isCri;
	}

	public void InitValueForAttackToMe() 
	{
		// Restores the full-color, fully opaque, initial-scale pose at the rest position. Both the
		// start and the end of each sequence use it.
		texture_Front.color = Color.white;
		texture_Back.color = Color.white;
		trans_Back.GetComponent<UITexture>().alpha = 1.0f;

		trans_Front.localPosition = EnemyPosBeforeAttack2Me;
		trans_Back.localPosition = EnemyPosBeforeAttack2Me;

		trans_Front.localScale = GlobalConfig.scale_Init;
		trans_Back.localScale = GlobalConfig.scale_Init;
	}

	public void Attack(bool _isCounter)
	{
		// Killing running tweens first lets a new attack start from the rest position instead of
		// mid-animation.
		trans_Front.DOKill(false);
		trans_Back.DOKill(false);

		if(this.PosException)
		{
			EnemyPosBeforeAttack2Me = GlobalConfig.posV2_Character_AfterExceptionAppear;
			EnemyPosBeforeDownAttack2Me = GlobalConfig.posV2_Character_Down_AfterExceptionAppear;
		}
		else
		{
			EnemyPosBeforeAttack2Me = GlobalConfig.posV2_Character_AfterAppear;
			EnemyPosBeforeDownAttack2Me = GlobalConfig.posV2_Character_Down_AfterAppear;
		}

		trans_Front.localPosition = EnemyPosBeforeAttack2Me;
		trans_Back.localPosition = EnemyPosBeforeAttack2Me;

		this.InitValueForAttackToMe();

		// Uses the string form so the StopCoroutine call above can cancel an earlier run.
		StopCoroutine("ShowAttack2Me");
        StartCoroutine("ShowAttack2Me", _isCounter);
	}
	
	/// <summary>
	/// With timePerStep 0.1: a counter first dips to the lowered position at scale 0.9 and waits
	/// 0.15 s. The lunge follows, front 1.4 and back 1.0. Impact comes 0.05 s later, the front
	/// fades over 0.5 s from 0.025 s after impact, and the shake follows after another 0.075 s. The
	/// reset comes 0.5 s after that: 0.65 s in total, or 0.8 s with a counter.
	/// </summary>
	IEnumerator ShowAttack2Me(bool _isCounter)
	{
		float timePerStep = 0.1f;

		if(_isCounter)
		{
			trans_Front.DOLocalMove(EnemyPosBeforeDownAttack2Me, timePerStep);
			trans_Back.DOLocalMove(EnemyPosBeforeDownAttack2Me, timePerStep);
			
			trans_Front.DOScale(0.9f, timePerStep);
			trans_Back.DOScale(0.9f, timePerStep);

			yield return new WaitForSeconds(timePerStep + 0.05f);
		}

		trans_Front.DOScale(1.4f, timePerStep);
		trans_Back.DOScale(1.0f, timePerStep);

		if(_isCounter)
		{
			trans_Front.DOLocalMove(EnemyPosBeforeAttack2Me, timePerStep);
			trans_Back.DOLocalMove(EnemyPosBeforeAttack2Me, timePerStep);
		}

		yield return new WaitForSeconds(timePerStep * 0.5f);

		// Impact point: damage number, hit flash and attack sound fire together.
		MonoBehaviourInstance<DamageEffect>.Instance.SetHitDamage(this.damage, this.isCritical);
		Ingame_Panel<EffectManager>.inst.OnStartHitEffect(true);
        SoundManager.Instance.EnemySound(this.charSkin, this.mobClass, SoundTotalSituation.ATTACK);

        yield return new WaitForSeconds(timePerStep * 0.25f);

        EffectControl.Play_Alpha_From_To(trans_Front.gameObject, (timePerStep * 5.0f), 1f, 0f);

        yield return new WaitForSeconds(timePerStep * 0.75f);

		MonoBehaviourInstance<BackGroundMapEffect>.Instance.MoveLeftRight(true);

		yield return new WaitForSeconds(timePerStep * 5f);

		this.InitValueForAttackToMe();
	}
	
	public void Damaged()  // 사용자가 데미지를 입는 효과
	{
		// 보이기
		this.InitValueForAttackToMe();

		EffectControl.Play_Color_From_To(trans_Front.gameObject, 1f, GlobalConfig.color_PlayChar_1, GlobalConfig.color_Full);
		EffectControl.Play_Color_From_To(trans_Back.gameObject, 1f, GlobalConfig.color_PlayChar_2, GlobalConfig.color_Full);
		
		trans_Front.DOKill(false);
		// After a 0.5 s punch with 23 vibrations, the back texture is made fully transparent.
		trans_Front.DOPunchPosition(GlobalConfig.posV3_Punch, 0.5f, 23, 5f).OnComplete(()=>SetAlphaTextureSub(0)); 

		// The weapon effect plays only when SetValue supplied a weapon.
		if(this.useWeapon != WeaponType.NONE)
		{
			Ingame_Panel<EffectManager>.inst.OnStartAttackEffect(this.useWeapon, 1f);
		}
		

		MonoBehaviourInstance<DamageEffect>.Instance.SetAttackDamage(this.damage, this.isCritical);

        SoundManager.Instance.EnemySound(this.charSkin, this.mobClass, SoundTotalSituation.HIT);
    }
	
	public void SetAlphaTextureSub(float _alpha)
	{
		texture_Back.alpha = _alpha;
	}
}
