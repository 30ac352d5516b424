/*
 * Watches for the Escape key each frame and sends the press to a handler chosen by
 * GlobalData.ModeStatus (login, lobby, scenario, in-game, play end). The handlers read and rewrite
 * the shared GlobalData.BackKeyStatusInScence, which works as a small state machine. In the lobby,
 * QUIT means "offer to quit" and CLOSE means "close the topmost panel". In game and scenario, NONE
 * and QUIT take turns so that every other press acts. The lobby handler can change that state and
 * call itself again, so one press can move to the next state and act on it. When ignoreBackKey is
 * set, these handlers are skipped and only a give-up or a quit prompt remains.
 */
using UnityEngine;
using System;

public class BackKeyControl : MonoBehaviourInstance<BackKeyControl>
{
	/// <summary>
	/// When true, Update skips every per-mode handler. It then only gives up in PLAYING if the
	/// basic in-game panel is open, or shows a quit prompt in LOBBY or SCENARIO if no popup is up.
	/// </summary>
	public bool ignoreBackKey = false;

	#region delegate

	static EventDelegate.Callback _okEventCallback;
	static EventDelegate.Callback _cancelEventCallback;

	static Action _okCallback;
	static Action _cancelCallback;

	#endregion

	void Update()
	{
		if (IsOnClickedBackKey())
		{
			if (ignoreBackKey)
			{
				switch (GlobalData.ModeStatus)
				{
					case GameMode.PLAYING:
						if (Ingame_Panel<Ingame_Basic>.inst.IsOpened())
						{
							Ingame.inst.state.GiveUp();
						}
						break;
					case GameMode.LOBBY:
					case GameMode.SCENARIO:
						if (!PopUpControl.inst.gameObject.activeSelf)
						{
							PopUpControl.inst.TwoButtonAlert(LocalizationDB.Dynamic("종료"), LocalizationDB.Dynamic("게임을 종료하시겠습니까?"), delegate { Application.Quit(); }, null);
						}
						break;
				}
				// Returning here keeps the normal per-mode handling from also running on the same
				// press.
				return;
			}
			switch (GlobalData.ModeStatus)
			{
				case GameMode.LOGIN:
					CheckBackKeyEventInTitle();
					break;
				case GameMode.LOBBY:
					CheckBackKeyEventInLobby();
					break;
				case GameMode.SCENARIO:
					CheckBackKeyEventInScenario();
					break;
				case GameMode.PLAYING:
					CheckBackKeyEventInGame();
					break;
				case GameMode.PLAYEND:
					CheckBackKeyEventInPlayEnd();
					break;
				default:
					break;
			}
		}
	}

	/// <summary>
	/// GetKeyUp is true only on the frame the key is released, so holding the key fires once
	/// instead of every frame.
	/// </summary>
	public bool IsOnClickedBackKey()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	void CheckBackKeyEventInLobby()
	{
		Debug.Log(string.Format("[LobbyBackKey] curBackKey={0}", GlobalData.BackKeyStatusInScence));

		// While a tutorial, a promotion animation or a recover/roulette animation blocks input,
		// the press is swallowed and the state is left unchanged.
		if (IsDoingLobbyAction())
		{
			return;
		}

		switch (GlobalData.BackKeyStatusInScence)
		{
			case BackKeyStatus.NONE:
				break;

			case BackKeyStatus.QUIT:
				ArchLogger.Debug("[BackKey] QUIT[" + Lobby_WaitRoom.Instance.Wait_Room_Status + "]");
				// With no popup and no matchmaking wait, this shows the quit confirmation and
				// moves to CLOSE. The next press then closes that popup through the CLOSE branch
				// instead of stacking a second prompt.
				if (!PopUpControl.inst.gameObject.activeSelf && !Lobby_WaitingMatch.Instance.IsWaiting())
				{
					PopUpControl.inst.TwoButtonAlert(LocalizationDB.Dynamic("종료"), LocalizationDB.Dynamic("게임을 종료하시겠습니까?"), Lobby_Main.Instance.QuitApplication, null);
					GlobalData.BackKeyStatusInScence = BackKeyStatus.CLOSE;
					break;
				}

				// Reached when a popup is open or a match is being waited for. If panels are still
				// stacked, this switches to CLOSE and re-enters, so this same press closes the top
				// panel.
				if (MonoBehaviourInstance<LayerControl>.Instance.layerList.Count > 0)
				{
					GlobalData.BackKeyStatusInScence = BackKeyStatus.CLOSE;
					CheckBackKeyEventInLobby();
				}
				else
				{
					// 대기 중인 매칭 취소 처리
					if(Lobby_WaitingMatch.Instance.IsWaiting()) {
						PopUpControl.inst.TwoButtonAlert(
							LocalizationDB.Dynamic("나가기"), 
							LocalizationDB.StringFormat("{0} 대기열에서\\n나갈까요?", GlobalData.playMode.GetName()), 
							delegate {
								Lobby_WaitingMatch.Instance.CancelMatch(true);
							},
							null
						);
					}
					else {
						GlobalData.BackKeyStatusInScence = BackKeyStatus.QUIT;
					}
					
				}
				break;

			case BackKeyStatus.CLOSE:
				// The experiment scenario screen handles back itself, but not while a popup covers
				// it or its fade is still running.
				if (Lobby_Experiment_Scenario.Instance.gameObject.activeSelf)
				{
					if (PopUpControl.inst.gameObject.activeSelf)
					{
						return;
					}

					if (Lobby_Experiment_Scenario.Instance.gameObject.GetComponent<FadeControl>() && Lobby_Experiment_Scenario.Instance.gameObject.GetComponent<FadeControl>().isFading)
					{
						return;
					}

					Lobby_Experiment_Scenario.Instance.OnClickBack();
				}
				else
				{
					// Presses during a lobby fade are dropped so no panel is closed in the middle
					// of a transition.
					if (Lobby_Fade.Instance != null && Lobby_Fade.Instance.IsFading)
					{
						return;
					}

					if (Lobby_WaitRoom.Instance != null && Lobby_WaitRoom.Instance.gameObject.activeSelf)
					{
						ArchLogger.Debug("[BackKey] CLOSE 1 [" + Lobby_WaitRoom.Instance.Wait_Room_Status + "]");

						if (Lobby_WaitRoom.Instance.gameObject.GetComponent<FadeControl>() && Lobby_WaitRoom.Instance.gameObject.GetComponent<FadeControl>().isFading)
						{
							return;
						}

						// A popup over the wait room is closed through LayerControl, unless the
						// popup itself is fading.
						if (PopUpControl.inst.gameObject.activeSelf)
						{
							// Modal Panel
							if (!PopUpControl.inst.IsFading())
							{
								MonoBehaviourInstance<LayerControl>.Instance.CheckLayerCountAndExecuteLobbyFucntionAtClosePanel();
							}
						}
						else
						{
							// During the countdown, leaving is refused with an alert while seconds
							// remain. At START nothing happens, and any other status offers the
							// leave-room popup.
							if (Lobby_WaitRoom.Instance.Wait_Room_Status == WaitRoomStatus.COUNT_DOWN)
							{
								if (Lobby_WaitRoom.Instance.curCountDownSecond > 0)
								{
									ArchLogger.Debug("[BackKey] WaitRoom[" + Lobby_WaitRoom.Instance.Wait_Room_Status + "] _ curCountDownSecond(" + Lobby_WaitRoom.Instance.curCountDownSecond + ") > 0");
									PopUpControl.inst.AlertNoCallback(LocalizationDB.Dynamic("게임이 시작되었습니다."));
								}
							}
							else if (Lobby_WaitRoom.Instance.Wait_Room_Status != WaitRoomStatus.START)
							{
								ArchLogger.Debug("[BackKey] WaitRoom[" + Lobby_WaitRoom.Instance.Wait_Room_Status + "] ShowPopUp_LeftRoom");
								Lobby_WaitRoom.Instance.ShowPopUp_LeftRoom();
							}
						}
					}
					else
					{
						ArchLogger.Debug("[BackKey] CLOSE 2 [" + (Lobby_WaitRoom.Instance != null ? Lobby_WaitRoom.Instance.Wait_Room_Status.ToString() : "null") + "]");

						// Checked in priority order: generic popup, promotion select, title
						// detail, dictionary item detail, settings, then the layer stack. Only the
						// first match reacts to this press.
						if (PopUpControl.inst.gameObject.activeSelf)
						{
							// Modal Panel
							if (!PopUpControl.inst.IsFading())
							{
								MonoBehaviourInstance<LayerControl>.Instance.CheckLayerCountAndExecuteLobbyFucntionAtClosePanel();
							}
						}
						else if (Lobby_PopUp_Select_Promotion.Instance.gameObject.activeSelf)
						{
							if (!PopUpControl.inst.IsFading())
							{
								Lobby_PopUp_Select_Promotion.Instance.OnCilckCloseSelectPromotionPopUp();
							}
						}
						else if (Lobby_PopUp_Title_Detail.Instance.gameObject.activeSelf)
						{
							if (!PopUpControl.inst.IsFading())
							{
								Lobby_PopUp_Title_Detail.Instance.OnCilckCloseTitleDetailPopUp();
							}
						}
						else if (Lobby_Dictionary_Item_Detail.Instance.gameObject.activeSelf)
						{
							Lobby_Dictionary_Item_Detail.Instance.OnClickBackKey();
						}
						else if (Lobby_Setting_Main.Instance.gameObject.activeSelf)
						{
							Lobby_Setting_Main.Instance.OnClickBackKey();
						}
						else if (MonoBehaviourInstance<LayerControl>.Instance.layerList.Count > 0)
						{
							ArchLogger.Debug("[BackKey] CLOSE 3 _ layerList.Count [" + MonoBehaviourInstance<LayerControl>.Instance.layerList.Count + "]");
							MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel();
						}
						else
						{
							// With nothing left to close, this switches to QUIT and recurses, so
							// the same press goes on to the QUIT branch and its quit prompt.
							GlobalData.BackKeyStatusInScence = BackKeyStatus.QUIT;
							CheckBackKeyEventInLobby();
						}
					}
				}
				break;
		}
	}

	/// <summary>
	/// Returns true when a lobby animation or an unfinished tutorial should swallow the back press.
	/// </summary>
	bool IsDoingLobbyAction()
	{
		if (Lobby_Tutorial_Manager.Instance.gameObject.activeSelf && !Lobby_Tutorial_Manager.Instance.IsDone())
		{
			ArchLogger.DebugHighlight("[BackKey] is doing tutorial");
			return true;
		}

		if (Lobby_Ani_Promotion.Instance.gameObject.activeSelf)
		{
			return true;
		}

		if (Lobby_Ani_Recover.Instance.gameObject.activeSelf || Lobby_Ani_Roulette.Instance.gameObject.activeSelf)
		{
			// Recover and roulette block back only while no popup is shown, so a popup over them
			// can still be closed.
			if (!PopUpControl.inst.gameObject.activeSelf)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Ignores back during the intro, while the search sequence is not Ready, and while the socket
	/// is reconnecting.
	/// </summary>
	void CheckBackKeyEventInGame()
	{
		if (IntroEffect.Instance != null && IntroEffect.Instance.isPlayingIntro)
		{
			return;
		}

		if (SearchManager.inst != null && SearchManager.inst.GetSequence() != SearchManager.SequenceSearch.Ready)
		{
			return;
		}

		if(Ingame_Socket.Instance != null && Ingame_Socket.Instance.isReconnecting())
		{
			return;
		}

		ArchLogger.Log("[CheckBackKeyEventInGame]" + GlobalData.BackKeyStatusInScence);
		switch (GlobalData.BackKeyStatusInScence)
		{

			// NONE closes the highest open panel if there is one, otherwise it gives up the match,
			// and either way moves to QUIT. Trace: press 1 acts and sets QUIT; press 2 only resets
			// to NONE; press 3 acts again.
			case BackKeyStatus.NONE:
				// close panel the highest layer
				if (IsRemainClosePanel())
				{
					; // nothing to do
				}
				else
				{
					Ingame.inst.state.GiveUp();
				}
				GlobalData.BackKeyStatusInScence = BackKeyStatus.QUIT;
				break;

			case BackKeyStatus.QUIT:
				GlobalData.BackKeyStatusInScence = BackKeyStatus.NONE;
				break;

			case BackKeyStatus.CONFIRM:
				break;

			// CLOSE closes an open sub-panel first, otherwise the main collider. The state stays
			// CLOSE.
			case BackKeyStatus.CLOSE:
				if (IsRemainClosePanel())
				{
					; // nothing to do
				}
				else
				{
					Ingame_MainCollider.Instance.Close();
				}
				break;
		}
	}

	/// <summary>
	/// Finishes an open win effect, otherwise an open game-over effect. Returns true when one of
	/// them used up the press.
	/// </summary>
	private bool EndGameClosePanel()
	{
		if (Ingame_Panel<GameWinEffect>.inst != null && Ingame_Panel<GameWinEffect>.inst.IsOpened())
		{
			Ingame_Panel<GameWinEffect>.inst.OnClickEnd();
			return true;
		}
		if (Ingame_Panel<GameOverEffect>.inst != null && Ingame_Panel<GameOverEffect>.inst.IsOpened())
		{
			Ingame_Panel<GameOverEffect>.inst.OnClickEnd();
			return true;
		}

		return false;
	}

	/// <summary>
	/// Checks open in-game panels in priority order, closes the first one found and returns true.
	/// An open popup that is not fading returns true without being closed here. The item-making
	/// panel counts only if its item or ability description is open; otherwise the check falls
	/// through to character info.
	/// </summary>
	bool IsRemainClosePanel()
	{
		if (PopUpControl.inst != null && PopUpControl.inst.IsOpen() && !PopUpControl.inst.IsFading())
		{
			return true;
		}
		if (Ingame_TreeNavigator.inst != null && Ingame_TreeNavigator.inst.IsOpendTargetSelectPanel())
		{
			Ingame_TreeNavigator.inst.CloseTargetSelectPanel();
			return true;
		}
		if (Ingame_Panel<Ingame_MiniMap>.inst.IsOpened())
		{
			Ingame_Panel<Ingame_MiniMap>.inst.close();
			return true;
		}
		if (CastingUI.inst != null && CastingUI.inst.IsOpened())
		{
			CastingUI.inst.Close();
			return true;
		}
		if (Ingame_Emoji.inst != null && Ingame_Emoji.inst.IsOpened())
		{
			Ingame_Emoji.inst.CloseSelectEmoji();
			return true;
		}
		if (Ingame_Panel<Ingame_MakeItem>.inst != null && Ingame_Panel<Ingame_MakeItem>.inst.IsOpened())
		{
			if (Ingame_Panel<Ingame_MakeItem>.inst.ItemDescOpened())
			{
				Ingame_Panel<Ingame_MakeItem>.inst.SetActiveItemDesc(false);
				return true;
			}
			else if (Ingame_Panel<Ingame_MakeItem>.inst.AbilityDescOpened())
			{
				Ingame_Panel<Ingame_MakeItem>.inst.SetActiveAbilityDesc(false);
				return true;
			}
		}
		if (Ingame_Panel<Ingame_CharInfo>.inst != null && Ingame_Panel<Ingame_CharInfo>.inst.IsOpened())
		{
			Ingame_Panel<Ingame_CharInfo>.inst.OnClickBackKey();			
			return true;
		}
		return false;
	}

	/// <summary>
	/// Every case is empty, so back does nothing in LOGIN mode.
	/// </summary>
	void CheckBackKeyEventInTitle()
	{
		switch (GlobalData.BackKeyStatusInScence)
		{
			case BackKeyStatus.NONE:
				break;
			case BackKeyStatus.QUIT:
				break;
			case BackKeyStatus.CONFIRM:
				break;
			case BackKeyStatus.CLOSE:
				break;
		}
	}

	/// <summary>
	/// End effects take the press first. After that, nothing happens until the result panel exists
	/// and has finished showing its result effect.
	/// </summary>
	void CheckBackKeyEventInPlayEnd()
	{
		if (EndGameClosePanel())
		{
			return;
		}

		if (Ingame_Panel<Ingame_Result>.inst == null)
		{
			return;
		}

		if (!Ingame_Panel<Ingame_Result>.inst.IsSawResultEffect)
		{
			return;
		}

		switch (GlobalData.BackKeyStatusInScence)
		{
			// NONE and QUIT both pass the press to the result panel, but only while no popup is
			// showing.
			case BackKeyStatus.NONE:
			case BackKeyStatus.QUIT:
				if (Ingame_Panel<Ingame_Result>.inst != null && !PopUpControl.inst.gameObject.activeSelf && Ingame_Panel<Ingame_Result>.inst != null)
				{
					Ingame_Panel<Ingame_Result>.inst.OnClickBackKey();
				}
				break;

			case BackKeyStatus.CONFIRM:
				break;

			case BackKeyStatus.CLOSE:
				Ingame_MainCollider.Instance.Close();
				break;
		}
	}

	#region Scenario

	/// <summary>
	/// NONE shows a yes/no popup and moves to QUIT, so the next press only resets to NONE. By
	/// default, yes loads the lobby scene and sets LOBBY mode. When the skip UI allows skipping,
	/// its description and a skip action replace both.
	/// </summary>
	void CheckBackKeyEventInScenario()
	{
		BackKeyStatus curBackKey = GlobalData.BackKeyStatusInScence;

		switch (curBackKey)
		{
			case BackKeyStatus.NONE:
				string message = LocalizationDB.Dynamic("스토리 감상을 중단하시겠습니까?");
				string title = LocalizationDB.Dynamic("알림");
				Action YesCallback = () =>
					{
						GlobalData.LoadScene(SceneName.Lobby);
						GlobalData.ModeStatus = GameMode.LOBBY;
					};
				if (SkipUI.inst != null && SkipUI.inst.IsSkipable())
				{
					message = SkipUI.inst.desc;
					YesCallback = () =>
					{
						SkipUI.inst.DoSkip();
					};
				}
				// The delegate reads YesCallback when it runs, so the skip replacement assigned
				// above is the one invoked.
				PopUpControl.inst.CustomSimplePopup(ButtonCountType.TWO, title, message, "예", "아니오", delegate { YesCallback(); }, null);
				GlobalData.BackKeyStatusInScence = BackKeyStatus.QUIT;
				break;

			case BackKeyStatus.QUIT:
				GlobalData.BackKeyStatusInScence = BackKeyStatus.NONE;
				break;

			case BackKeyStatus.CONFIRM:
				break;

			case BackKeyStatus.CLOSE:
				Ingame_MainCollider.Instance.Close();
				break;
		}
	}

	#endregion
}
