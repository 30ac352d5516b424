using System;
using System.Collections.Generic;
using Valvador.Http;

/// <summary>
/// Base of the lobby tutorials. Each tutorial is a list of entries that run one by one as the
/// player taps through; clearNumber is its step on the server (lobbyTutorialProgress) and
/// sortingNumber its turn among the tutorials that are due.
/// </summary>
public class Lobby_Tutorial
{
	protected int sortingNumber;
	protected int clearNumber;
	protected bool isCleared = false;
	protected Lobby_Tutorial_Entries tutorialEntries = new Lobby_Tutorial_Entries();

	public int GetSortingOrder()
	{
		return sortingNumber;
	}

	public int GetClearNumber()
	{
		return clearNumber;
	}

	public bool IsCleared()
	{
		return isCleared;
	}

	public void SetClear()
	{
		isCleared = true;
	}

	/// <summary>
	/// True once every entry has run.
	/// </summary>
	public bool IsDone()
	{
		return tutorialEntries.IsFinished();
	}

	/// <summary>
	/// Whether a tap on the given point moves the tutorial on from the entry that ran last.
	/// </summary>
	public bool IsTouchArea(LobbyTouchPoint touchPoint)
	{
		return tutorialEntries.GetCurrentTouchPoint() == touchPoint;
	}

	/// <summary>
	/// Tells the server this tutorial is cleared, then calls onfinished.
	/// </summary>
	protected void ClearTutorial(Action onfinished)
	{
		isCleared = true;
		MonoBehaviourInstance<Lobby_Request_Manager>.inst.LoadingOn();

		HttpRequest request = LobbyApi.lobbyTutorialClear(LobbyResult.user.userNum, clearNumber);
		RequestDelegate.request<LobbyApi.LobbyTutorialClearResult>(request, delegate (RequestDelegateError err, LobbyApi.LobbyTutorialClearResult res)
		{
			MonoBehaviourInstance<Lobby_Request_Manager>.inst.LoadingOff();

			if (err != null)
			{
				ArchLogger.Error(err.message);
				return;
			}

			if (onfinished != null)
			{
				onfinished();
			}
		});
	}
}

/// <summary>
/// The steps of one lobby tutorial, run in the order of their numbers, each with the point the
/// player has to tap to go on from it. Adding an entry (setting the tutorial up again) starts it
/// over; an entry added under a number already used replaces that one.
/// </summary>
public class Lobby_Tutorial_Entries
{
	private class Entry
	{
		public Action action;
		public LobbyTouchPoint touchPoint;
	}

	private SortedList<int, Entry> entries = new SortedList<int, Entry>();
	private int current = -1;

	public void AddEntry(int number, Action action, LobbyTouchPoint touchPoint)
	{
		entries[number] = new Entry { action = action, touchPoint = touchPoint };
		current = -1;
	}

	/// <summary>
	/// Runs the next entry; after the last one it does nothing.
	/// </summary>
	public void ExecuteEntry()
	{
		if (IsFinished())
		{
			return;
		}
		current++;
		entries.Values[current].action();
	}

	public bool IsFinished()
	{
		return current + 1 >= entries.Count;
	}

	public LobbyTouchPoint GetCurrentTouchPoint()
	{
		return current < 0 ? LobbyTouchPoint.None : entries.Values[current].touchPoint;
	}
}
