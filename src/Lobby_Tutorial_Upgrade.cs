/*
 * Runs a scripted four-step lobby tutorial that ends in a free character upgrade. SetEntry
 * registers steps 1 to 4 in tutorialEntries, and each NextEntry call runs the next one. Steps 1 to
 * 3 move the alpha mask, touch collider and arrow onto the next button to press. Steps 2 and 3
 * wait to do this until a panel's show animation has finished. Step 4 sends the free-upgrade
 * request, and the finished callback it registers on Lobby_Ani_Promotion runs
 * WhenTutorialIsFinished, which clears the tutorial and opens the practice detail panel. The back
 * key stays ignored from step 1 until the tutorial finishes or the upgrade request fails.
 */
using System;
using BlackSurvival.Model;
using Valvador.Http;
using UnityEngine;

public class Lobby_Tutorial_Upgrade : Lobby_Tutorial, Lobby_Tutorial_Interface
{
	private Lobby_Tutorial_Manager manager;

	public Lobby_Tutorial_Upgrade(Lobby_Tutorial_Manager manager)
	{
		this.manager = manager;
		sortingNumber = 1;
		clearNumber = 1;
	}

	public void SetEntry()
	{
		// Step 1 turns the back key off. Only WhenTutorialIsFinished or a failed upgrade request
		// turns it back on.
		tutorialEntries.AddEntry(1, delegate
		{
			MonoBehaviourInstance<BackKeyControl>.inst.ignoreBackKey = true;
			manager.alphaMask.SetMask(MaskScale.MiddleButton, MaskPosition.MainCharacter);
			manager.touchCollider.SetTouchCollider(ColliderScale.MiddleButton, new Vector2(465f, 202f));
			manager.arrow.SetArrow(new Vector2(465f, 202f), Lobby_Arrow.Direction.Down);
		}, LobbyTouchPoint.Basic);
		tutorialEntries.AddEntry(2, delegate
		{
			SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
			// The callback is registered before the request that opens the panel, so it is already
			// in place when the show animation ends. The mask and arrow then land on the panel
			// that has just opened.
			MonoBehaviourInstance<LayerControl>.inst.SetCallbackOnfinished_Ani_Show(delegate
			{
				manager.alphaMask.SetMask(MaskScale.Profile, MaskPosition.SelectCharacter1);
				manager.touchCollider.SetTouchCollider(ColliderScale.Profile, new Vector2(-245f, 60f));
				manager.arrow.SetArrow(new Vector2(-245f, 60f), Lobby_Arrow.Direction.Down);
			});
			MonoBehaviourInstance<Lobby_Request_Manager>.Instance.GetSelectCharListAndShowPanel(4);
		}, LobbyTouchPoint.Basic);
		tutorialEntries.AddEntry(3, delegate
		{
			// Selects the first character in charList whose class is 4. If none matches, FindIndex
			// returns -1 and that value is passed on unchanged.
			LobbyResult.SetSelctedCharacter(LobbyResult.charList.FindIndex((Character x) => x.characterClass == 4));
			MonoBehaviourInstance<LayerControl>.inst.SetCallbackOnfinished_Ani_Show(delegate
			{
				SoundManager.Instance.PlaySoundVoice_Character(LobbyResult.selectedChar.characterClass, SoundTotalSituation.SELECT);
				manager.alphaMask.SetMask(MaskScale.SmallButton, MaskPosition.Upgrade);
				manager.touchCollider.SetTouchCollider(ColliderScale.SmallButon, new Vector2(190f, -179.5f));
				manager.arrow.SetArrow(new Vector2(190f, -179.5f), Lobby_Arrow.Direction.Down);
			});
			MonoBehaviourInstance<Lobby_Request_Manager>.Instance.GetSelectedCharProductPriceAndShowPanel();
			// When the tab is already on STATUS, the assignment is skipped and the status data is
			// refreshed directly instead.
			if (Lobby_Tab_Character.Instance.Tab_Char_Panel_Type != Lobby_Tab_Character.PanelCharacterTabType.STATUS)
			{
				Lobby_Tab_Character.Instance.Tab_Char_Panel_Type = Lobby_Tab_Character.PanelCharacterTabType.STATUS;
			}
			else
			{
				MonoBehaviourInstance<Lobby_UIData_Refresher>.Instance.RefreshUIDataInTabCharacterStatus();
			}
			MonoBehaviourInstance<LayerControl>.Instance.ShowPanel(Lobby_Tab_Character.Instance.gameObject);
		}, LobbyTouchPoint.Basic);
		tutorialEntries.AddEntry(4, delegate
		{
			// The finish handler is attached before the request is sent. The touch collider is
			// closed because this step has no next button to guide.
			Lobby_Ani_Promotion.Instance.SetFisnishedCallback(WhenTutorialIsFinished);
			manager.touchCollider.Close();
			// Passing null means RefreshEnhancedCharacter gets no extra completion callback.
			FreeUpgrade(null);
		}, LobbyTouchPoint.Basic);
	}

	private void FreeUpgrade(Action onfinished)
	{
		MonoBehaviourInstance<Lobby_Request_Manager>.inst.LoadingOn();
		HttpRequest request = CharacterApi.freeUpgrade(LobbyResult.user.userNum);
		RequestDelegate.request(request, delegate(RequestDelegateError err, CharacterApi.FreeUpgradeResult res)
		{
			MonoBehaviourInstance<Lobby_Request_Manager>.inst.LoadingOff();
			// On failure the tutorial is closed and the back key is turned back on, but Clear is
			// not called.
			if (err != null)
			{
				ArchLogger.Error(err.message);
				manager.Close();
				MonoBehaviourInstance<BackKeyControl>.inst.ignoreBackKey = false;
			}
			else
			{
				// On success, all panels are closed before the upgraded character returned by the
				// server is applied.
				MonoBehaviourInstance<LayerControl>.Instance.CloseAllPanel();
				MonoBehaviourInstance<Lobby_Request_Manager>.inst.RefreshEnhancedCharacter(res.character, onfinished);
			}
		});
	}

	public void NextEntry()
	{
		tutorialEntries.ExecuteEntry();
	}

	public void Clear()
	{
		ClearTutorial(manager.RequestProgress);
	}

	/// <summary>
	/// Returns true only when the tutorial is not yet cleared, the entry character exists, its
	/// class is 4 and its grade is below FOUR_STAR. Every other case returns false.
	/// </summary>
	public bool IsTrigger()
	{
		if (!isCleared)
		{
			if (LobbyResult.enterChar == null)
			{
				ArchLogger.Error("[Lobby_Tuto_Upgrade] Trigger : enterChar is null");
				return false;
			}
			if (LobbyResult.enterChar == null)
			{
				ArchLogger.Error("[Lobby_Tuto_Upgrade] Trigger : hyunwoo is null");
				return false;
			}
			if (LobbyResult.enterChar.characterClass != 4)
			{
				ArchLogger.Debug("[Lobby_Tuto_Upgrade] Trigger : enterChar is not hyunwoo");
				return false;
			}
			if (LobbyResult.enterChar.characterGrade < CharacterGrade.FOUR_STAR)
			{
				return true;
			}
		}
		return false;
	}

	private void WhenTutorialIsFinished()
	{
		manager.Close();
		// Clear reports progress through manager.RequestProgress.
		Clear();
		MonoBehaviourInstance<BackKeyControl>.inst.ignoreBackKey = false;
		MonoBehaviourInstance<LayerControl>.Instance.ShowPanel(Lobby_Tab_GameMode.Instance.gameObject);
		Lobby_Tab_GameMode.Instance.Tab_GameMode_Type = Lobby_Tab_GameMode.PanelGameModeTabType.TUTORIAL;
		// If scenario 10101 is cleared, scenario "20001" opens in Practice mode. Otherwise "10101"
		// opens in Tutorial mode. Each branch shows its own localized alert.
		if (GameDB.scenario.GetScenario(10101).IsClearedScenario())
		{
			MonoBehaviourInstance<LayerControl>.Instance.ShowPanel(Lobby_Practice_Detail.Instance.gameObject);
			Lobby_Practice_Detail.Instance.SetPlayMode(Lobby_Practice_Detail.ScenarioMode.Practice);
			Lobby_Practice_Detail.Instance.SetStatus(GameDB.scenario.GetScenario("20001"));
			PopUpControl.inst.AlertNoCallback(LocalizationDB.Dynamic("전투 훈련이 열렸습니다.\\n충분히 조작법을 숙지한 뒤\\n[대전]에 도전해 보세요."));
		}
		else
		{
			MonoBehaviourInstance<LayerControl>.Instance.ShowPanel(Lobby_Practice_Detail.Instance.gameObject);
			Lobby_Practice_Detail.Instance.SetPlayMode(Lobby_Practice_Detail.ScenarioMode.Tutorial);
			Lobby_Practice_Detail.Instance.SetStatus(GameDB.scenario.GetScenario("10101"));
			PopUpControl.inst.AlertNoCallback(LocalizationDB.Dynamic("튜토리얼을 클리어하면 전투 훈련이 개방됩니다.\\n충분히 조작법을 숙지한 뒤\\n[대전]에 도전해 보세요."));
		}
	}
}
