/*
 * Drives the Animator on the child "Char_Anim". Initialize must run first to find it. SetHit
 * pulses the Hit bool for 0.1 s, and SetNextIdle picks a random IdleType.
 */
using UnityEngine;
using System.Collections;

public class CharAnimationControl : MonoBehaviour
{
	private Animator AniController;
	public int MaxIdleCount = 1;

	private string IdleType = "IdleType";
	private string Hit = "Hit";

	public void Initialize()
	{
		AniController = transform.FindChild("Char_Anim").GetComponent<Animator>();
	}

	public void SetHit()
	{
		StartCoroutine(SetBoolParameter(Hit));
	}

	IEnumerator SetBoolParameter(string _Name)
	{
		AniController.SetBool(_Name, true);
		// This runs as a coroutine, so the flag resets after 0.1 s without blocking the caller.
		yield return new WaitForSeconds(0.1F);
		AniController.SetBool(_Name, false);
	}

	public void SetNextIdle()
	{
		AniController.SetInteger(IdleType, MakeRandomIdle());
	}

	int MakeRandomIdle()
	{
		if (MaxIdleCount == 1)
			return 1;
		// Random.Range excludes the upper bound for ints, so the +1 makes MaxIdleCount reachable.
		// For example, 3 gives 1, 2 or 3.
		return Random.Range(1, MaxIdleCount + 1);
	}

}
