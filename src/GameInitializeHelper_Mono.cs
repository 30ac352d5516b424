/*
 * Coroutine helper on a scene singleton, with a reference count whose release to zero destroys its
 * GameObject and so stops its coroutines.
 */
using System.Collections;
using UnityEngine;

public class GameInitializeHelper_Mono : SingletonMonoBehaviour<GameInitializeHelper_Mono>, GameInitializeHelper
{
	private int refCount;

	public void Retain()
	{
		++refCount;
	}

	public void Release()
	{
		--refCount;

		if (refCount == 0)
		{
			Destroy(this.gameObject);
		}
	}

	public Coroutine _Coroutine(IEnumerator enumerator)
	{
		return StartCoroutine(enumerator);
	}
}
