using System.Collections;
using System.Collections.Generic;
using BlackSurvival.Model;
using UnityEngine;

/// <summary>
/// Runs a search of the current field: asks the server (Ingame_Socket.StartSearch, or
/// StartItemSearch for a remembered item) while the background plays its search walk, and when
/// the walk ends (End, called by BackGroundMapEffect) takes the result from Ingame_Socket and
/// shows it. In a scenario there is no socket: the scenario sets searchResultProcess.searchResult
/// itself, and each search shows that.
/// </summary>
public class SearchManager : MonoBehaviourInstance<SearchManager>
{
	public enum SequenceSearch
	{
		None,		// the match has not started
		Ready,		// a search may start
		Searching,	// the search walk is playing
		Result,		// the walk is over, the result is awaited
	}

	public SearchResultProcess searchResultProcess = new SearchResultProcess();

	private SequenceSearch currentSequence = SequenceSearch.None;
	private float searchTimeScale = 1f;

	public SequenceSearch GetSequence()
	{
		return currentSequence;
	}

	public void Ready()
	{
		currentSequence = SequenceSearch.Ready;
	}

	// Scales how long the search walk takes (a debug chat command sets it).
	public void SetTimeScale(float timeScale)
	{
		searchTimeScale = timeScale;
	}

	public void Search()
	{
		if (!StartSearch())
		{
			return;
		}
		if (Ingame_Socket.Instance != null)
		{
			Ingame_Socket.Instance.StartSearch();
		}
	}

	public void SearchFieldItem(FieldItem fieldItem)
	{
		if (!StartSearch())
		{
			return;
		}
		if (Ingame_Socket.Instance != null)
		{
			Ingame_Socket.Instance.StartItemSearch(fieldItem);
		}
	}

	private bool StartSearch()
	{
		if (currentSequence != SequenceSearch.Ready || MonoBehaviourInstance<BackGroundMapEffect>.inst.GetSequence() != BackGroundMapEffect.SequenceBG.None)
		{
			ArchLogger.Debug("[SearchManager] can't search now : sequence = {0}", currentSequence);
			return false;
		}

		currentSequence = SequenceSearch.Searching;
		Ingame.inst.game.gameStatus = GameContext.IngameStatus.Searching;
		Ingame_Panel<Ingame_Basic>.inst.SetActiveSearch(false, string.Empty);
		SoundManager.Instance.PlaySoundFX(SoundFXType.SEARCH);
		MonoBehaviourInstance<BackGroundMapEffect>.inst.Search(searchTimeScale);
		return true;
	}

	/// <summary>
	/// The search walk is over: shows the result as soon as it is here.
	/// </summary>
	public void End()
	{
		if (currentSequence != SequenceSearch.Searching)
		{
			return;
		}
		currentSequence = SequenceSearch.Result;
		StartCoroutine(WaitResult());
	}

	private IEnumerator WaitResult()
	{
		if (Ingame_Socket.Instance != null)
		{
			SearchResult result = Ingame_Socket.Instance.GetSearchResult();
			while (result == null)
			{
				yield return null;
				result = Ingame_Socket.Instance.GetSearchResult();
			}
			searchResultProcess.searchResult = result;
		}

		Finish();
		searchResultProcess.Process();

		if (Ingame.inst.game.gameStatus != GameContext.IngameStatus.Battle)
		{
			NotificationsQueueMananger.Instance.ExecuteNotification();
		}
	}

	/// <summary>
	/// Someone attacked first while we search: the walk stops at once and the result shows.
	/// </summary>
	public void Interrupt()
	{
		MonoBehaviourInstance<BackGroundMapEffect>.inst.Interrupt();
	}

	/// <summary>
	/// The search failed or the match reconnects: the walk stops and nothing is shown.
	/// </summary>
	public void CancelSearch()
	{
		if (currentSequence != SequenceSearch.Searching && currentSequence != SequenceSearch.Result)
		{
			return;
		}

		StopAllCoroutines();
		MonoBehaviourInstance<BackGroundMapEffect>.inst.CancelSearch();
		if (Ingame_Socket.Instance != null)
		{
			Ingame_Socket.Instance.RemoveSearchResult();
		}
		Finish();
		NotificationsQueueMananger.Instance.ExecuteNotification();
	}

	private void Finish()
	{
		currentSequence = SequenceSearch.Ready;
		Ingame.inst.game.gameStatus = GameContext.IngameStatus.Idle;
		Ingame_Panel<Ingame_Basic>.inst.SetActiveSearch(true, string.Empty);
	}

	/// <summary>
	/// Shows one search result by its type: what was found, who was met, or what happened.
	/// </summary>
	public class SearchResultProcess
	{
		public SearchResult searchResult = new SearchResult();

		private IngameActionLogger actionLogger = new IngameActionLogger();

		public void Process()
		{
			SearchResult result = searchResult;

			if (Ingame_Socket.Instance != null && result.me != null)
			{
				Ingame_Socket.Instance.ProcessActionResult(result);
			}

			switch (result.searchResultType)
			{
				case BattleSearchResultType.BURNOUT:
					Ingame_Panel<EffectManager>.inst.OnStartExhaust();
					break;

				case BattleSearchResultType.TRAP:
					Ingame_Panel<EffectManager>.inst.OnStartTrapEffect((int)result.damage);
					actionLogger.MakeActionLog(ActionLogSequence.Trap, result);
					break;

				case BattleSearchResultType.ENCOUNTER_ENEMY:
					Ingame.inst.game.SetEnemySkinType(result.enemyNickname, result.enemySkinType);
					actionLogger.MakeActionLog(ActionLogSequence.Encounter, result);
					SingletonMonoBehaviour<BattleManager>.Instance.Encounter(result.myFightResult, result.enemyFightResult, result.items,
						new BattleUserInfo(Ingame.inst.game.GetEnemyInfomation(result.enemyNickname), result.healthStatus), Ingame.inst.player.GetEquipedWeaponType());
					break;

				case BattleSearchResultType.ENCOUNTER_MONSTER:
					actionLogger.MakeActionLog(ActionLogSequence.Encounter, result);
					SingletonMonoBehaviour<BattleManager>.Instance.Encounter(result.myFightResult, result.enemyFightResult, result.items,
						new BattleUserInfo(result.monsterClass.Value, result.monsterHealthStatus), Ingame.inst.player.GetEquipedWeaponType());
					break;

				case BattleSearchResultType.FIND_DEAD_ENEMY:
					SoundManager.Instance.PlaySoundFX(SoundFXType.SEARCH_BODY);
					actionLogger.MakeActionLog(ActionLogSequence.Discover, result);
					if (result.killerMonsterClass != null)
					{
						Ingame_Panel<Ingame_Corpse>.inst.SetupCorpseName(result.deadNickname, result.killerMonsterClass.Value);
					}
					else
					{
						Ingame_Panel<Ingame_Corpse>.inst.SetupCorpseName(result.deadNickname, result.killerNickname);
					}
					Ingame_Panel<Ingame_Corpse>.inst.SetupCorpsePlayer(result.enemySkinType);
					ShowCorpse(result.items);
					break;

				case BattleSearchResultType.FIND_DEAD_MONSTER:
					SoundManager.Instance.PlaySoundFX(SoundFXType.SEARCH_BODY);
					actionLogger.MakeActionLog(ActionLogSequence.Discover, result);
					Ingame_Panel<Ingame_Corpse>.inst.SetupCorpseName(result.monsterClass.Value, result.killerNickname);
					Ingame_Panel<Ingame_Corpse>.inst.SetupCorpseMonster(result.monsterClass.Value);
					ShowCorpse(result.items);
					break;

				case BattleSearchResultType.FIND_FIELD_ITEM:
					ShowItems(result.itemList, Ingame_ItemPopup.PopupType.FindItem);
					break;

				case BattleSearchResultType.SUPPLY_ITEM:
					ShowItems(new List<FieldItem> { result.supplyItem }, Ingame_ItemPopup.PopupType.SupplyItem);
					break;

				case BattleSearchResultType.EXP_ACQUISITION:
					Ingame_Panel<EffectManager>.inst.OnStartGetExpEffect();
					Ingame_Panel<Ingame_Basic>.inst.MakeActionLog(AllLogType.LOG, LocalizationDB.Dynamic("[C9C9C9][FFFFFF]경험치[-]를 획득했습니다"), string.Empty);
					break;

				case BattleSearchResultType.FIND_CLUE:
					Ingame_Panel<Ingame_Choices>.inst.SetupClueQuestion(0, LocalizationDB.Dynamic("비밀번호를 입력한다"), ClueType.PASSCODE);
					Ingame_Panel<Ingame_Choices>.inst.SetupClueQuestion(1, LocalizationDB.Dynamic("그냥 지나간다"), ClueType.NONE);
					Ingame_Panel<Ingame_Choices>.inst.SetupClueQuestion(2);
					Ingame_Panel<Ingame_Choices>.inst.openPopup();
					break;

				default:
					NothingFound();
					break;
			}
		}

		private void NothingFound()
		{
			Ingame_Panel<Ingame_Basic>.inst.MakeActionLog(AllLogType.LOG, string.Format("[C9C9C9]{0}[-]", LocalizationDB.Dynamic("아무것도 찾지 못했다")), string.Empty);
		}

		private void ShowCorpse(List<FieldItem> items)
		{
			Ingame_Panel<Ingame_Corpse>.inst.SetupCorpseItems(items);
			Ingame_Panel<Ingame_Corpse>.inst.openPopup();
		}

		private void ShowItems(List<FieldItem> items, Ingame_ItemPopup.PopupType popupType)
		{
			// A scenario's preset find is emptied once its item is taken.
			if (items == null || items.Count == 0)
			{
				NothingFound();
				return;
			}
			Ingame_Panel<Ingame_ItemPopup>.inst.SetItems(items, false);
			Ingame_Panel<Ingame_ItemPopup>.inst.SetItemBtnStatus(popupType, items[0]);
			Ingame_Panel<Ingame_ItemPopup>.inst.openPopup();
			Ingame_Panel<EffectManager>.inst.OnStartFindItem((byte)items[0].ItemData.itemGrade);
		}
	}
}
