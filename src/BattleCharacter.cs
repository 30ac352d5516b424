/*
 * Drives the on-screen enemy portrait during a battle. It slides the enemy in on encounter, plays
 * the attack and hit animations and sounds for each exchange, and slides the portrait out when the
 * battle ends. EncounterEnemy must run first, because it stores the enemyInfo and timeScale that
 * the sound and attack code read later. PlayAttack starts MyAttack or EnemyAttack as a coroutine
 * that a caller can yield on. Each animation starts from ResetCharacterPosition, which kills
 * running tweens and restores the position, scale and alpha of the portrait and its sub texture.
 */
using System;
using System.Collections;
using BlackSurvival.Model;
using DG.Tweening;
using UnityEngine;

public class BattleCharacter : MonoBehaviourInstance<BattleCharacter>
{
	public static Vector3 CHARACTER_POSITION = new Vector3(11f, 0f, 0f);
	/// <summary>
	/// Off-screen parking spot. ResetCharacterPosition overwrites its y, so this shared static
	/// carries the y of the last enemy, and EndBattle slides out at that height.
	/// </summary>
	public static Vector3 CHARACTER_POSITION_HIDE = new Vector3(-1000f, 0f, 0f);
	/// <summary>
	/// These replace CHARACTER_POSITION when EncounterEnemy sees monsterClass 6 or 3 respectively.
	/// </summary>
	public static Vector3 WICKELINE_POSITION = new Vector3(-9f, -30f, 0f);
	public static Vector3 HUNTING_DOG_POSITION = new Vector3(-9f, -18f, 0f);
	/// <summary>
	/// Resting position for the current enemy, chosen in EncounterEnemy; the hide position's y and
	/// the slide-in target both derive from it.
	/// </summary>
	private Vector3 characterPosition = CHARACTER_POSITION;
	private const float DEFAULT_SCALE_X = 1.41f;
	/// <summary>
	/// Scale restored on both textures by every reset; EnemyAttack tweens away from 1.41 and back
	/// to it.
	/// </summary>
	private static Vector3 DEFAULT_CHARACTER_SCALE = new Vector3(1.41f, 1.41f, 0f);
	/// <summary>
	/// Horizontal offset for the portrait shake when the player hits the enemy.
	/// </summary>
	private static Vector3 POSITION_PUNCH = new Vector3(-80f, 0f, 0f);
	/// <summary>
	/// Start tints for the hit flash in MyAttack: the main texture starts at about 59% alpha and
	/// the sub texture starts opaque; both fade to white.
	/// </summary>
	private static Color CHARACTER_COLOR_1 = new Color(1f, 0.3764f, 0f, 0.5882f);
	private static Color CHARACTER_COLOR_2 = new Color(1f, 0.3764f, 0f, 1f);
	private const float APPEAR_TIME = 0.25f;
	private const float DEFAULT_EFFECT_SCALE = 0.7f;
	private Transform characterTransform;
	private Transform characterTextureTransform;
	private UITexture characterTexture;
	private Transform characterTextureSubTransform;
	private UITexture characterTextureSub;
	private GameObject watchWordLabelTransform;
	private UILabel watchWordLabel;
	/// <summary>
	/// Set per encounter from the play mode; only MyAttack's punch duration and its wait scale with
	/// it.
	/// </summary>
	private float timeScale = 1f;
	/// <summary>
	/// EnemySound reads this, so EncounterEnemy must run before any attack or enemy sound.
	/// </summary>
	public BattleUserInfo enemyInfo;

	/// <summary>
	/// Caches the child transforms and textures by their hierarchy paths, then hides everything
	/// through Reset.
	/// </summary>
	protected override void _Awake()
	{
		this.characterTransform = base.transform.FindChild("Obj_Character");
		this.characterTextureTransform = this.characterTransform.FindChild("Tx_Character");
		this.characterTextureSubTransform = this.characterTransform.FindChild("Tx_CharacterSub");
		this.characterTexture = this.characterTextureTransform.GetComponent<UITexture>();
		this.characterTextureSub = this.characterTextureSubTransform.GetComponent<UITexture>();
		this.watchWordLabelTransform = base.transform.FindChild("BattleWord_AppearChar").gameObject;
		this.watchWordLabel = base.transform.FindChild("BattleWord_AppearChar/Label_BattleWord").GetComponent<UILabel>();
		this.Reset();
	}

	/// <summary>
	/// Stops coroutines, closes the enemy info panel and the battle word, and parks the portrait
	/// off-screen at full alpha and default scale.
	/// </summary>
	public void Reset()
	{
		base.StopAllCoroutines();
		this.ShowEnemyInfoPanel(false);
		this.ShowBattleWord(false);
		this.ResetCharacterPosition(false);
	}

	/// <summary>
	/// Kills tweens without completing them. It places the portrait at characterPosition when
	/// isShow is true, otherwise off-screen at the same y, and returns both textures to the local
	/// origin, DEFAULT_CHARACTER_SCALE and alpha 1. EnemyAttack calls it mid-sequence to undo its
	/// lunge and fade.
	/// </summary>
	private void ResetCharacterPosition(bool isShow)
	{
		this.StopAllTweens();
		if (!isShow)
		{
			BattleCharacter.CHARACTER_POSITION_HIDE.y = this.characterPosition.y;
			this.characterTransform.localPosition = BattleCharacter.CHARACTER_POSITION_HIDE;
		}
		else
		{
			this.characterTransform.localPosition = this.characterPosition;
		}
		this.characterTransform.gameObject.SetActive(true);
		this.characterTextureTransform.localPosition = Vector3.zero;
		this.characterTextureTransform.localScale = BattleCharacter.DEFAULT_CHARACTER_SCALE;
		this.characterTextureTransform.GetComponent<UITexture>().alpha = 1f;
		this.characterTextureTransform.gameObject.SetActive(true);
		this.characterTextureSubTransform.localPosition = Vector3.zero;
		this.characterTextureSubTransform.localScale = BattleCharacter.DEFAULT_CHARACTER_SCALE;
		this.characterTextureSubTransform.GetComponent<UITexture>().alpha = 1f;
		this.characterTextureSubTransform.gameObject.SetActive(true);
	}

	/// <summary>
	/// Plays the local player's voice line for the situation, keyed by the player's skin; it is
	/// skipped when no SoundManager exists.
	/// </summary>
	private void MySound(SoundTotalSituation situtation)
	{
		if (SoundManager.Instance == null)
		{
			return;
		}
		SoundManager.Instance.PlaySoundVoice_Character_InGame(Ingame.inst.player.SkinType, situtation, false);
	}

	/// <summary>
	/// Voice for the current enemy: monsters use monsterClass, while players use a character voice
	/// by skinType, with true as the third argument where MySound passes false.
	/// </summary>
	private void EnemySound(SoundTotalSituation situation)
	{
		if (SoundManager.Instance == null)
		{
			return;
		}
		if (this.enemyInfo.isMonster)
		{
			SoundManager.Instance.PlaySoundVoice_Monster(this.enemyInfo.monsterClass, situation);
		}
		else
		{
			SoundManager.Instance.PlaySoundVoice_Character_InGame(this.enemyInfo.skinType, situation, true);
		}
	}

	private void StopAllTweens()
	{
		this.characterTransform.DOKill(false);
		this.characterTextureTransform.DOKill(false);
		this.characterTextureSubTransform.DOKill(false);
	}

	public void ShowBattleWord(bool isVisible)
	{
		this.watchWordLabelTransform.gameObject.SetActive(isVisible);
	}

	/// <summary>
	/// Logs an error and returns when the panel instance is absent, so Reset does not depend on the
	/// panel existing.
	/// </summary>
	private void ShowEnemyInfoPanel(bool isVisible)
	{
		if (Ingame_Panel<Ingame_EnemyInfo>.inst == null)
		{
			ArchLogger.Error("Ingame_EnemyInfo is null");
			return;
		}
		if (isVisible)
		{
			Ingame_Panel<Ingame_EnemyInfo>.inst.AppearUI();
		}
		else
		{
			Ingame_Panel<Ingame_EnemyInfo>.inst.DisappearUI();
		}
	}

	/// <summary>
	/// Monsters use the full monster texture and players use their skin texture; the same texture
	/// goes on both the main and sub UITexture.
	/// </summary>
	private void SetupCharacterTexture(BattleUserInfo enemyInfo)
	{
		Texture2D mainTexture = null;
		if (enemyInfo.isMonster)
		{
			mainTexture = GameDB.monster.GetFullTexture(enemyInfo.monsterClass);
		}
		else
		{
			mainTexture = GameDB.character.GetSkinTexture(enemyInfo.skinType);
		}
		this.characterTexture.mainTexture = mainTexture;
		this.characterTextureSub.mainTexture = mainTexture;
	}

	/// <summary>
	/// Clears the texture from each material that exists and from both widgets; EndBattle calls
	/// this once the exit tween finishes.
	/// </summary>
	private void ReleaseTextures()
	{
		if (this.characterTexture.material != null)
		{
			this.characterTexture.material.mainTexture = null;
		}
		if (this.characterTextureSub.material != null)
		{
			this.characterTextureSub.material.mainTexture = null;
		}
		this.characterTexture.mainTexture = null;
		this.characterTextureSub.mainTexture = null;
	}

	/// <summary>
	/// Order matters here. The panel, texture and word are filled before
	/// ResetCharacterPosition(false) parks the portrait off-screen, and only then does the slide-in
	/// tween start.
	/// </summary>
	public void EncounterEnemy(BattleUserInfo enemyInfo, BattleMode battleMode, float timeScale)
	{
		base.gameObject.SetActive(true);
		this.timeScale = timeScale;
		this.enemyInfo = enemyInfo;
		if (enemyInfo.isMonster)
		{
			Ingame_Panel<Ingame_EnemyInfo>.inst.SetupMonster(enemyInfo.monsterClass);
			Ingame_Panel<Ingame_EnemyInfo>.inst.SetupStatus(enemyInfo.healthStatus);
		}
		else
		{
			Ingame_Panel<Ingame_EnemyInfo>.inst.SetupEnemy(enemyInfo.enemyInfo);
			Ingame_Panel<Ingame_EnemyInfo>.inst.SetupStatus(enemyInfo.healthStatus);
		}
		this.SetupCharacterTexture(enemyInfo);
		this.watchWordLabel.text = enemyInfo.watchWord;
		this.StopAllTweens();
		// Starts from the default spot, then overrides it for monsterClass 6 and 3 below, so a
		// position from an earlier enemy never carries over.
		this.characterPosition = BattleCharacter.CHARACTER_POSITION;
		if (enemyInfo.isMonster)
		{
			if (enemyInfo.monsterClass == 6)
			{
				this.characterPosition = BattleCharacter.WICKELINE_POSITION;
			}
			else if (enemyInfo.monsterClass == 3)
			{
				this.characterPosition = BattleCharacter.HUNTING_DOG_POSITION;
			}
		}
		// No encounter voice plays in SurpriseAttack mode. Monster classes 6 and 7 play the
		// monster's MEET voice, and every other enemy plays the player's own.
		if (battleMode != BattleMode.SurpriseAttack)
		{
			if (enemyInfo.isMonster && (enemyInfo.monsterClass == 6 || enemyInfo.monsterClass == 7))
			{
				this.EnemySound(SoundTotalSituation.MEET);
			}
			else
			{
				this.MySound(SoundTotalSituation.MEET);
			}
		}
		this.ResetCharacterPosition(false);
		this.ShowEnemyInfoPanel(true);
		// Slide in: starting from x -1000, the portrait snaps toward characterPosition.x - 15 over
		// 0.25 s after a 0.1 s delay. It then shows the battle word and drifts back to
		// characterPosition.x over 2 s. With CHARACTER_POSITION (x 11) the path is -1000 to -4,
		// then to 11.
		this.characterTransform.DOLocalMoveX(this.characterPosition.x - 15f, 0.25f, true).SetDelay(0.1f).OnComplete(delegate
		{
			this.ShowBattleWord(true);
			this.characterTransform.DOLocalMoveX(this.characterPosition.x, 2f, false);
		});
	}

	/// <summary>
	/// Hides the word and panel at once and slides the portrait to CHARACTER_POSITION_HIDE over
	/// 0.25 s. Only after that does it release textures, deactivate this object and run callback,
	/// which may be null.
	/// </summary>
	public void EndBattle(Action callback)
	{
		this.ShowBattleWord(false);
		this.ShowEnemyInfoPanel(false);
		this.characterTransform.DOLocalMove(BattleCharacter.CHARACTER_POSITION_HIDE, 0.25f, false).OnComplete(delegate
		{
			this.ReleaseTextures();
			base.gameObject.SetActive(false);
			if (callback != null)
			{
				callback();
			}
		});
	}

	/// <summary>
	/// Restarts from a clean state each time: it stops any earlier attack coroutine and tween and
	/// puts the portrait at characterPosition. It returns the started coroutine so BattleManager
	/// can yield until the animation ends.
	/// </summary>
	public Coroutine PlayAttack(BattleManager.AttackResultAttributes attributes)
	{
		base.StopAllCoroutines();
		this.StopAllTweens();
		this.ResetCharacterPosition(true);
		if (attributes.isMyAttack)
		{
			return base.StartCoroutine(this.MyAttack(attributes));
		}
		return base.StartCoroutine(this.EnemyAttack(attributes));
	}

	/// <summary>
	/// Player hits enemy: flashes both textures to white over 1 s, punches the portrait left, and
	/// starts the hit effect, weapon effect and damage number. It waits for the punch plus 0.1 s
	/// (0.45 s at timeScale 1), then plays a miss, critical or enemy hurt sound.
	/// </summary>
	public IEnumerator MyAttack(BattleManager.AttackResultAttributes attributes)
	{
		ArchLogger.Debug("[BattleCharacter] MyAttack");
		this.MySound(SoundTotalSituation.ATTACK);
		EffectControl.Play_Color_From_To(this.characterTextureTransform.gameObject, 1f, BattleCharacter.CHARACTER_COLOR_1, Color.white, UITweener.Style.Once, null, null);
		EffectControl.Play_Color_From_To(this.characterTextureSubTransform.gameObject, 1f, BattleCharacter.CHARACTER_COLOR_2, Color.white, UITweener.Style.Once, null, null);
		this.characterTextureTransform.DOPunchPosition(BattleCharacter.POSITION_PUNCH, 0.35f * this.timeScale, 23, 5f, false);
		Ingame_Panel<EffectManager>.inst.OnStartHitEffect(false);
		// The weapon effect is skipped when no Ingame_Basic panel exists.
		if (Ingame_Panel<Ingame_Basic>.inst != null)
		{
			Ingame_Panel<EffectManager>.inst.OnStartAttackEffect(attributes.weaponType, this.GetEffectScale(attributes.weaponType));
		}
		MonoBehaviourInstance<DamageEffect>.Instance.SetAttackDamage(attributes.damage, attributes.isCritical);
		yield return new WaitForSeconds(0.35f * this.timeScale + 0.1f);
		if (attributes.isMissed)
		{
			SoundManager.Instance.PlaySoundFX(SoundFXType.HIT_MISS);
		}
		else if (attributes.isCritical)
		{
			SoundManager.Instance.PlaySoundFX(SoundFXType.HIT_CRITICAL);
		}
		else
		{
			this.EnemySound(SoundTotalSituation.HIT);
		}
		yield break;
	}

	/// <summary>
	/// The weapon effect's scale comes from the equipped weapon's grade; with no weapon equipped it
	/// falls back to 0.7, the same value as DEFAULT_EFFECT_SCALE.
	/// </summary>
	private float GetEffectScale(WeaponType weaponType)
	{
		FieldItem equipedFieldItem = Ingame.inst.player.GetEquipedFieldItem(ItemType.WEAPON);
		if (equipedFieldItem == null)
		{
			return 0.7f;
		}
		return equipedFieldItem.ItemData.itemGrade.GetScale(weaponType);
	}

	/// <summary>
	/// Enemy hits player in fixed steps that do not use timeScale. The enemy lunges to y -30 at
	/// scale 1.31, then springs back with the main texture at 2.01 and shows the hit. It then fades
	/// the main texture over 0.5 s while the background shakes, resets, and waits out the rest.
	/// </summary>
	private IEnumerator EnemyAttack(BattleManager.AttackResultAttributes attributes)
	{
		ArchLogger.Debug("[BattleCharacter] EnemyAttack");
		float timePerStep = 0.1f;
		// The whole sequence has a 1 s budget and each wait is subtracted from it, so the final
		// wait is 1 - 0.15 - 0.05 - 0.05 - 0.5 = 0.25 s and the coroutine takes 1 s in total.
		float lastWaitingTime = 1f;
		// This is applied to the textures' local position inside characterTransform, with
		// characterPosition.x as the x.
		Vector2 characterPositionAfterAttack = new Vector2(this.characterPosition.x, -30f);
		this.EnemySound(SoundTotalSituation.ATTACK);
		this.characterTextureTransform.DOLocalMove(characterPositionAfterAttack, timePerStep, false);
		this.characterTextureSubTransform.DOLocalMove(characterPositionAfterAttack, timePerStep, false);
		this.characterTextureTransform.DOScale(1.31f, timePerStep);
		this.characterTextureSubTransform.DOScale(1.31f, timePerStep);
		yield return new WaitForSeconds(timePerStep * 1.5f);
		lastWaitingTime -= timePerStep * 1.5f;
		this.characterTextureTransform.DOScale(2.01f, timePerStep);
		this.characterTextureSubTransform.DOScale(1.41f, timePerStep);
		this.characterTextureTransform.DOLocalMove(Vector2.zero, timePerStep, false);
		this.characterTextureSubTransform.DOLocalMove(Vector2.zero, timePerStep, false);
		yield return new WaitForSeconds(timePerStep * 0.5f);
		lastWaitingTime -= timePerStep * 0.5f;
		MonoBehaviourInstance<DamageEffect>.Instance.SetHitDamage(attributes.damage, attributes.isCritical);
		Ingame_Panel<EffectManager>.inst.OnStartHitEffect(true);
		yield return new WaitForSeconds(timePerStep * 0.5f);
		lastWaitingTime -= timePerStep * 0.5f;
		EffectControl.Play_Alpha_From_To(this.characterTextureTransform.gameObject, timePerStep * 5f, 1f, 0f, UITweener.Style.Once, null, null, null);
		MonoBehaviourInstance<BackGroundMapEffect>.Instance.MoveLeftRight(true);
		if (attributes.isMissed)
		{
			SoundManager.Instance.PlaySoundFX(SoundFXType.HIT_MISS);
		}
		else if (attributes.isCritical)
		{
			SoundManager.Instance.PlaySoundFX(SoundFXType.HIT_CRITICAL);
		}
		else
		{
			this.MySound(SoundTotalSituation.HIT);
		}
		yield return new WaitForSeconds(timePerStep * 5f);
		lastWaitingTime -= timePerStep * 5f;
		// Restores the faded main texture and both scales before the final wait.
		this.ResetCharacterPosition(true);
		yield return new WaitForSeconds(lastWaitingTime);
		yield break;
	}
}
