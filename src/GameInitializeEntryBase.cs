/*
 * Base for one step of a chained startup sequence: Init injects the coroutine helper and the
 * progress UI, Start begins the work, and a step reports completion only by calling Done, which
 * sets the flag that IsDone returns.
 */
using System;
using System.Collections;
using UnityEngine;

public abstract class GameInitializeEntryBase
{
	/// <summary>
	/// helper SHOULD NOT be initialized, it'll be injected in runtime
	/// </summary>
	protected GameInitializeHelper helper;

	public bool isDone;

	protected InitializeProgressUIDelegate progress;

	public string title;

	public GameInitializeEntryBase nextEntry;

	public void SetNext(GameInitializeEntryBase next)
	{
		nextEntry = next;
	}

	public void Reset()
	{
		isDone = false;
		_Reset();
	}

	public bool IsDone()
	{
		return isDone;
	}

	public void Done()
	{
		isDone = true;
	}

	public void Init(GameInitializeHelper helper, InitializeProgressUIDelegate progress)
	{
		this.helper = helper;
		this.progress = progress;
	}

	protected void DelayCall(Action delayAction)
	{
		// Needs Init to have run first, since helper is null until then; the action runs once, one
		// second after this call.
		helper._Coroutine(DelayActionCoroutine(delayAction));
	}

	private IEnumerator DelayActionCoroutine (Action action)
	{
		yield return new WaitForSeconds (1f);

		action.Invoke ();
	}

	/// <summary>
	/// Optional
	/// </summary>
	public virtual void _Reset()
	{ }

	public abstract void Start();
}
