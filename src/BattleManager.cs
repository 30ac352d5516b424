/*
 * Runs one battle from encounter to cleanup and keeps its state between calls. Encounter or
 * Counter records the fight results, sets the mode, switches the game to Battle status and has
 * BattleCharacter bring the enemy in. StartBattle is called directly for surprise and counter
 * attacks and separately otherwise; it picks a skill effect to show and starts BattleSequence.
 * That coroutine plays both attacks in firstAttack order, applies results in PostProcessBattle,
 * and after BattleCharacter's exit tween restores Idle status and may open the corpse popup.
 * currentSequence tracks progress so ForceEndBattle can stop midway without post-processing twice.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using BlackSurvival.Model;
using UnityEngine;

public class BattleManager : SingletonMonoBehaviour<BattleManager>
{
	/// <summary>
	/// Kept so ForceEndBattle can still post-process the results when it cuts the sequence short;
	/// EndBattle clears these.
	/// </summary>
	private FightResult savedMyResult;

	private FightResult savedEnemyResult;

	private BattleMode battleMode;

	private BattleActionLogger battleActionLogger;

	private BattleUserInfo enemyInfo;

	/// <summary>
	/// Progress marker; ForceEndBattle relies on the declaration order of Sequence.
	/// </summary>
	private BattleManager.Sequence currentSequence = BattleManager.Sequence.None;

	/// <summary>
	/// Handle of the running BattleSequence, which ForceEndBattle stops.
	/// </summary>
	private Coroutine battleSequenceCoroutine;

	public BattleManager()
	{
		this.battleActionLogger = new BattleActionLogger();
	}

	public BattleManager.Sequence GetSequence()
	{
		return this.currentSequence;
	}

	public BattleMode GetBattleMode()
	{
		return this.battleMode;
	}

	public BattleActionLogger GetBattleActionLogger()
	{
		return this.battleActionLogger;
	}

	/// <summary>
	/// When both results are already known at the encounter the mode is SurpriseAttack; if either
	/// is null it is NormalAttack.
	/// </summary>
	private BattleMode DetermineBattleMode(FightResult myResult, FightResult enemyResult, BattleUserInfo enemyInfo)
	{
		if (myResult != null && enemyResult != null)
		{
			return BattleMode.SurpriseAttack;
		}
		return BattleMode.NormalAttack;
	}

	/// <summary>
	/// Switches the game into Battle status and notifies the blur, appear effect, basic panel and
	/// event manager. These read battleMode and enemyInfo, so both must be set before this call.
	/// </summary>
	private void PrepareBattle()
	{
		Ingame.inst.game.gameStatus = GameContext.IngameStatus.Battle;
		MonoBehaviourInstance<BackGroundMapEffect>.Instance.SetBlurEffect(true);
		Ingame_Panel<EffectManager>.inst.OnStartBattleAppear(this.battleMode == BattleMode.SurpriseAttack);
		Ingame_Panel<Ingame_Basic>.inst.OnStartBattle(this.battleMode, this.enemyInfo);
		Ingame.inst.eventManager.StartBattle(this.battleMode, this.enemyInfo);
	}

	/// <summary>
	/// Undoes PrepareBattle: resets the sequence and saved results, returns to Idle, closes the
	/// enemy panel, lets queued notifications run, and reports the end to the event manager.
	/// </summary>
	private void EndBattle()
	{
		this.currentSequence = BattleManager.Sequence.None;
		this.savedMyResult = null;
		this.savedEnemyResult = null;
		Ingame.inst.game.gameStatus = GameContext.IngameStatus.Idle;
		MonoBehaviourInstance<BackGroundMapEffect>.Instance.SetBlurEffect(false);
		Ingame_Panel<Ingame_EnemyInfo>.inst.DisappearUI();
		Ingame_Panel<Ingame_Basic>.inst.OnEndBattle();
		NotificationsQueueMananger.Instance.ExecuteNotification();
		Ingame.inst.eventManager.EndBattle(this.battleMode, this.enemyInfo);
	}

	/// <summary>
	/// In NormalAttack mode only the encounter is shown. The sequence stays at Encounter until
	/// StartBattle is called, and StartBattle needs the enemyInfo stored here.
	/// </summary>
	public void Encounter(FightResult myResult, FightResult enemyResult, List<FieldItem> items, BattleUserInfo enemyInfo, WeaponType weaponType)
	{
		this.savedMyResult = myResult;
		this.savedEnemyResult = enemyResult;
		this.currentSequence = BattleManager.Sequence.Encounter;
		this.battleMode = this.DetermineBattleMode(myResult, enemyResult, enemyInfo);
		this.enemyInfo = enemyInfo;
		this.PrepareBattle();
		MonoBehaviourInstance<BattleCharacter>.inst.EncounterEnemy(enemyInfo, this.battleMode, Ingame.inst.game.PlayMode.GetAttackTimeScale());
		if (this.battleMode == BattleMode.SurpriseAttack)
		{
			this.StartBattle(myResult, enemyResult, null, items, weaponType);
		}
	}

	/// <summary>
	/// Same setup as Encounter, except the mode is always CounterAttack and the battle always
	/// starts at once.
	/// </summary>
	public void Counter(FightResult myResult, FightResult enemyResult, List<FieldItem> items, BattleUserInfo enemyInfo, WeaponType weaponType)
	{
		this.savedMyResult = myResult;
		this.savedEnemyResult = enemyResult;
		this.currentSequence = BattleManager.Sequence.Encounter;
		this.battleMode = BattleMode.CounterAttack;
		this.enemyInfo = enemyInfo;
		this.PrepareBattle();
		MonoBehaviourInstance<BattleCharacter>.inst.EncounterEnemy(enemyInfo, this.battleMode, Ingame.inst.game.PlayMode.GetAttackTimeScale());
		this.StartBattle(myResult, enemyResult, null, items, weaponType);
	}

	/// <summary>
	/// When enemyFightResultMap is given, this enemy's result is looked up by nickname, and a
	/// missing key throws KeyNotFoundException. The log name then becomes all keys joined, so keys
	/// A and B give "A, B".
	/// </summary>
	public void StartBattle(FightResult myResult, FightResult enemyResult, Dictionary<string, FightResult> enemyFightResultMap, List<FieldItem> items, WeaponType weaponType)
	{
		this.savedMyResult = myResult;
		this.savedEnemyResult = enemyResult;
		string enemyNameForLog = this.enemyInfo.nickname;
		if (enemyFightResultMap != null)
		{
			enemyResult = enemyFightResultMap[this.enemyInfo.nickname];
			this.savedEnemyResult = enemyResult;
			StringBuilder stringBuilder = new StringBuilder();
			foreach (string text in enemyFightResultMap.Keys)
			{
				if (stringBuilder.Length == 0)
				{
					stringBuilder.Append(text);
				}
				else
				{
					stringBuilder.Append(", ").Append(text);
				}
			}
			enemyNameForLog = stringBuilder.ToString();
		}
		// Skips specialty 0. confirmEffData ends as the Activated skill context with the highest
		// activateType seen by the callback, with ties keeping the first, so at most one skill
		// name is shown.
		if (myResult.effectedSpecialties != null)
		{
			CharacterSkillContext confirmEffData = null;
			foreach (SkillEffectResult current in myResult.effectedSpecialties)
			{
				if (current.specialty == 0)
				{
					continue;
				}
				Ingame.inst.player.FindSkillContext((Specialty)current.specialty, delegate(CharacterSkillContext ctx)
				{
					if (ctx == null)
					{
						return;
					}
					if (ctx.characterSpecialtyData.specialtyData.skillEffectType == SkillEffectType.None)
					{
						return;
					}
					if (confirmEffData == null || ctx.characterSpecialtyData.specialtyData.activateType > confirmEffData.GetActivateType())
					{
						if (ctx.characterSpecialtyData.specialtyData.skillEffectType == SkillEffectType.Activated)
						{
							confirmEffData = ctx;
						}
					}
				});
			}
			if (confirmEffData != null)
			{
				Ingame_Socket.Instance.ShowSkillEffect(confirmEffData.GetSkillName());
			}
		}
		this.battleSequenceCoroutine = base.StartCoroutine(this.BattleSequence(myResult, enemyResult, items, enemyNameForLog, weaponType));
	}

	/// <summary>
	/// Only DAMAGED and DEAD count as a successful hit.
	/// </summary>
	private bool IsAttackSucceed(FightResult fightResult)
	{
		return fightResult.fightResultType == FightResultType.DAMAGED || fightResult.fightResultType == FightResultType.DEAD;
	}

	/// <summary>
	/// Fills the corpse popup with the enemy's name (by monster class or nickname) beside the
	/// player's nickname, plus its portrait and the dropped items, then opens it.
	/// </summary>
	private void ShowCorpseItems(List<FieldItem> items)
	{
		string username = Ingame.inst.player.fieldCharacter.userNickname;
		if (this.enemyInfo.isMonster)
		{
			Ingame_Panel<Ingame_Corpse>.inst.SetupCorpseName(this.enemyInfo.monsterClass, username);
			Ingame_Panel<Ingame_Corpse>.inst.SetupCorpseMonster(this.enemyInfo.monsterClass);
		}
		else
		{
			Ingame_Panel<Ingame_Corpse>.inst.SetupCorpseName(this.enemyInfo.nickname, username);
			Ingame_Panel<Ingame_Corpse>.inst.SetupCorpsePlayer(this.enemyInfo.skinType);
		}
		Ingame_Panel<Ingame_Corpse>.inst.SetupCorpseItems(items);
		Ingame_Panel<Ingame_Corpse>.inst.openPopup();
	}

	/// <summary>
	/// Does nothing when the target was not attacked. Otherwise it waits for BattleCharacter's
	/// animation and, on a kill, plays the kill effect with the player's total kills.
	/// </summary>
	private IEnumerator MyAttack(BattleManager.AttackResultAttributes attributes)
	{
		if (!attributes.isShowAttack)
		{
			yield break;
		}
		yield return MonoBehaviourInstance<BattleCharacter>.inst.PlayAttack(attributes);
		if (attributes.isDead)
		{
			Ingame_Panel<EffectManager>.inst.OnStartKillEffect(Ingame.inst.player.GetTotalKill(), this.enemyInfo.isMonster);
		}
		yield return null;
		yield break;
	}

	private IEnumerator EnemyAttack(BattleManager.AttackResultAttributes attributes)
	{
		if (!attributes.isShowAttack)
		{
			yield break;
		}
		yield return MonoBehaviourInstance<BattleCharacter>.inst.PlayAttack(attributes);
		yield return null;
		yield break;
	}

	/// <summary>
	/// myAttackAttributes describes the player's hit, so it is built from the enemy's result;
	/// enemyAttackAttributes is built from the player's result.
	/// </summary>
	private IEnumerator BattleSequence(FightResult myResult, FightResult enemyResult, List<FieldItem> items, string enemyNameForLog, WeaponType weaponType)
	{
		BattleManager.AttackResultAttributes myAttackAttributes = new BattleManager.AttackResultAttributes(true, enemyResult);
		BattleManager.AttackResultAttributes enemyAttackAttributes = new BattleManager.AttackResultAttributes(false, myResult);
		BattleActionLogger.BattleType type = BattleActionLogger.BattleType.MyAttack;
		if (this.battleMode == BattleMode.SurpriseAttack)
		{
			type = BattleActionLogger.BattleType.EnemySurpriseAttack;
		}
		// Counter attacks are not logged here.
		if (this.battleMode != BattleMode.CounterAttack)
		{
			this.battleActionLogger.BattleLog(myResult, enemyResult, type, enemyNameForLog);
		}
		this.currentSequence = BattleManager.Sequence.Fighting;
		float motionChangeDuration = 0.15f;
		// Player first: attack with the given weaponType, pause 0.15 s, play the enemy's reaction,
		// then wait 0.1 s if the reaction was shown. Enemy first: enemy attack, then the player's
		// reaction using GetEquipFamiliarity's weapon type, then wait 0.15 s if shown.
		if (myResult.firstAttack)
		{
			myAttackAttributes.weaponType = weaponType;
			yield return base.StartCoroutine(this.MyAttack(myAttackAttributes));
			enemyAttackAttributes.isReact = true;
			yield return new WaitForSeconds(motionChangeDuration);
			yield return base.StartCoroutine(this.EnemyAttack(enemyAttackAttributes));
			if (enemyAttackAttributes.isShowAttack)
			{
				yield return new WaitForSeconds(0.1f);
			}
		}
		else
		{
			yield return base.StartCoroutine(this.EnemyAttack(enemyAttackAttributes));
			myAttackAttributes.isReact = true;
			myAttackAttributes.weaponType = Ingame.inst.player.GetEquipFamiliarity();
			yield return base.StartCoroutine(this.MyAttack(myAttackAttributes));
			if (myAttackAttributes.isShowAttack)
			{
				yield return new WaitForSeconds(motionChangeDuration);
			}
		}
		// The sequence is marked PostProcess before post-processing, so a ForceEndBattle from here
		// on skips that step.
		this.currentSequence = BattleManager.Sequence.PostProcess;
		this.PostProcessBattle(myResult, enemyResult);
		// Manager cleanup and the corpse popup wait for the portrait's exit tween; the corpse
		// popup shows only when the enemy died.
		MonoBehaviourInstance<BattleCharacter>.inst.EndBattle(delegate
		{
			this.EndBattle();
			if (enemyResult.IsDead())
			{
				this.ShowCorpseItems(items);
			}
		});
		yield break;
	}

	/// <summary>
	/// A destroyed weapon is unequipped and gets an event effect, while a nearly broken one only
	/// gets the effect. A wound other than NONE is added along with the INJURY effect, and then the
	/// battle log is flushed. Nothing happens if either result is null.
	/// </summary>
	public void PostProcessBattle(FightResult myResult, FightResult enemyResult)
	{
		if (myResult == null || enemyResult == null)
		{
			return;
		}
		if (myResult.weaponDestroyed)
		{
			Ingame.inst.player.RemoveEquipment(ItemType.WEAPON);
			Ingame_Panel<EventEffect>.inst.AddNewEventEffect(EventEffectType.BROKEN_WEAPON);
		}
		if (myResult.weaponAlmostBroken)
		{
			Ingame_Panel<EventEffect>.inst.AddNewEventEffect(EventEffectType.HALF_BROKEN_WEAPON);
		}
		if (myResult.woundedType != null && myResult.woundedType.Value != WoundType.NONE)
		{
			if (myResult.woundedType != null)
			{
				Ingame.inst.player.AddWound(myResult.woundedType.Value);
			}
			Ingame_Panel<EventEffect>.inst.AddNewEventEffect(EventEffectType.INJURY);
		}
		this.battleActionLogger.FlushAll();
	}

	/// <summary>
	/// Does nothing when no battle is active. Before PostProcess it stops the sequence and
	/// post-processes the saved results; from PostProcess onward that has already happened, so only
	/// the exit and cleanup run.
	/// </summary>
	public void ForceEndBattle()
	{
		if (this.currentSequence == BattleManager.Sequence.None)
		{
			return;
		}
		if (this.currentSequence < BattleManager.Sequence.PostProcess)
		{
			if (this.battleSequenceCoroutine != null)
			{
				base.StopCoroutine(this.battleSequenceCoroutine);
				this.battleSequenceCoroutine = null;
			}
			this.PostProcessBattle(this.savedMyResult, this.savedEnemyResult);
		}
		MonoBehaviourInstance<BattleCharacter>.inst.EndBattle(delegate
		{
			this.EndBattle();
		});
	}

	/// <summary>
	/// Declared in progress order; ForceEndBattle compares values with &lt;.
	/// </summary>
	public enum Sequence
	{
		None,
		Encounter,
		Fighting,
		Attack,
		Attacked,
		PostProcess
	}

	/// <summary>
	/// One side's attack, derived from the target's FightResult.
	/// </summary>
	public class AttackResultAttributes
	{
		public int damage;

		public bool isShowAttack;

		public bool isMyAttack;

		public bool isCritical;

		public bool isMissed;

		public bool isReact;

		public bool isDead;

		public bool showDamage;

		public WeaponType weaponType;

		public AttackResultAttributes(bool isMyAttack, FightResult targetResult)
		{
			this.isMyAttack = isMyAttack;
			// NOT_ATTACKED hides the attack, while NOT_DAMAGED still shows it but as a miss. The
			// critical flag is ignored on a miss, and a DEAD result counts as a kill only when
			// deadReasonResult is set.
			this.isShowAttack = (targetResult.fightResultType != FightResultType.NOT_ATTACKED);
			this.damage = targetResult.damagedAmount;
			this.isMissed = (targetResult.fightResultType == FightResultType.NOT_DAMAGED || targetResult.fightResultType == FightResultType.NOT_ATTACKED);
			this.isCritical = (!this.isMissed && targetResult.criticalAttacked);
			this.showDamage = true;
			this.isDead = (targetResult.fightResultType == FightResultType.DEAD && targetResult.deadReasonResult != null);
		}
	}
}

/// <summary>
/// Who the player is fighting, built from either a monster class or another player's data; the
/// fields of the other kind stay 0 or null.
/// </summary>
public class BattleUserInfo
{
	public readonly bool isMonster;

	public readonly string nickname;

	public readonly int monsterClass;

	public readonly int skinType;

	public readonly string watchWord;

	public readonly HealthStatus healthStatus;

	public readonly EnemyInfomation enemyInfo;

	/// <summary>
	/// Monster: the name and watchword come from the monster class data, skinType is 0 and
	/// enemyInfo stays null.
	/// </summary>
	public BattleUserInfo(int monsterClass, HealthStatus healthStatus = HealthStatus.NORMAL)
	{
		this.isMonster = true;
		MonsterClassData monsterClassData = GameDB.monster.FindClass(monsterClass);
		this.nickname = monsterClassData.GetName();
		this.watchWord = monsterClassData.GetWatchword();
		this.monsterClass = monsterClass;
		this.skinType = 0;
		this.healthStatus = healthStatus;
	}

	/// <summary>
	/// Player: the nickname, skin and watchword come from the enemy data, and monsterClass is 0.
	/// </summary>
	public BattleUserInfo(EnemyInfomation enemyInfo, HealthStatus healthStatus = HealthStatus.NORMAL)
	{
		this.isMonster = false;
		this.enemyInfo = enemyInfo;
		this.nickname = enemyInfo.userNickname;
		this.monsterClass = 0;
		this.skinType = enemyInfo.activeCharacterSkinType;
		this.watchWord = enemyInfo.userWatchword;
		this.healthStatus = healthStatus;
	}

	/// <summary>
	/// Empty for monsters, the nickname for players.
	/// </summary>
	public string BattleTargetName()
	{
		if (this.isMonster)
		{
			return string.Empty;
		}
		return this.nickname;
	}
}
