/*
 * Coroutine helper that hands each coroutine to a delegate supplied by its owner; with no delegate
 * it throws in debug builds, and otherwise returns null without starting the coroutine.
 */
using System.Collections;
using UnityEngine;

public class GameInitializeHelper_Delegate : GameInitializeHelper
{
	public delegate Coroutine CoroutineDelegate (IEnumerator enumerator);

	public CoroutineDelegate coroutineDelegate;

	public GameInitializeHelper_Delegate (CoroutineDelegate coroutineDelegate)
	{
		this.coroutineDelegate = coroutineDelegate;
	}

	public Coroutine _Coroutine (IEnumerator enumerator)
	{
		if (coroutineDelegate != null) {
			return coroutineDelegate.Invoke (enumerator);
		} else {
			if (Debug.isDebugBuild) {
				throw new System.Exception ("[GameInitializedHelper_Delegate] Coroutine delegate is not assigned");
			}
		}

		return null;
	}
}
