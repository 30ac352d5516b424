/*
 * Runs queued method calls one after another, each after its own delay. The addEntry overloads
 * enqueue a target, a MethodInfo and the arguments. EnqueByTimeTable starts a coroutine that waits
 * out the head entry's delay frame by frame. DequeueSceanrioStep then invokes that entry and
 * starts the coroutine again for the next one. IsEndExcute is false while a chain is running,
 * which stops a second chain from starting, and SkipDelayTime cuts the current wait short.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using System.Collections;

public class DelegateQueueControl : MonoBehaviour
{
	#region Data Classes
	class Entry
	{
		public object _targetObj;
		public object[] _params;
		public MethodInfo _method;
		public float _delayTime;
	}
	#endregion

	private float currentDelayTime = 0;
	private Queue<Entry> queue;

	private object[] _params;
	private bool isEndExcute = true;
	public bool IsEndExcute { get { return isEndExcute; } set { isEndExcute = value; } }

	public void SkipDelayTime()
	{
		ArchLogger.Debug("***[DelegateQueueControl] SkipDelayTime");
		if (currentDelayTime > 0)
		{
			// Setting the delay to -1 ends the waiting loop at its next check. It only acts while
			// a wait is in progress.
			currentDelayTime = -1;
		}
	}

	public bool IsRemainQueue()
	{
		// Creates the queue on first use, so an unused control reports false instead of failing.
		if (queue == null) queue = new Queue<Entry>();
		if (queue.Count > 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The list is copied to an array when enqueued, so later changes to the list do not alter the
	/// call.
	/// </summary>
	public void addEntry(object targetObj, float delayTime, List<object> param, MethodInfo methodType)
	{
		if (queue == null) queue = new Queue<Entry>();
		queue.Enqueue(new Entry
		{
			_targetObj = targetObj,
			_delayTime = delayTime,
			_params = param.ToArray(),
			_method = methodType
		});
	}

	public void addEntry(object targetObj, float delayTime, object[] param, MethodInfo methodType)
	{
		if (queue == null) queue = new Queue<Entry>();
		queue.Enqueue(new Entry
		{
			_targetObj = targetObj,
			_delayTime = delayTime,
			_params = param,
			_method = methodType
		});
	}

	/// <summary>
	/// An Action takes no parameters, so the stored array is empty and the method is invoked with
	/// no arguments.
	/// </summary>
	public void addEntry(float delayTime, Action _action)
	{
		if (queue == null) queue = new Queue<Entry>();
		queue.Enqueue(new Entry
		{
			_targetObj = _action.Target,
			_delayTime = delayTime,
			_params = _action.Method.GetParameters(),
			_method = _action.Method
		});
	}

	public void EnqueByTimeTable()
	{
		// Starts a chain only when none is running, something is queued and the component is
		// active.
		if (IsEndExcute && queue.Count > 0 && isActiveAndEnabled)
		{
			IsEndExcute = false;

			if (isActiveAndEnabled)
			{
				StartCoroutine(ExcuteEnqueByTimeTable());
			}
		}
	}

	private IEnumerator ExcuteEnqueByTimeTable()
	{
		// This first yield means even a zero-delay entry runs at least one frame after the chain
		// starts.
		yield return null;

		if (queue.Count > 0)
		{
			Entry entry = queue.Peek();
			this.currentDelayTime = entry._delayTime;
			// The delay is lowered by deltaTime each frame. For example, 0.5 s at 60 fps is about
			// 30 frames.
			while (currentDelayTime > 0)
			{
				if (Application.isPlaying)
				{
					currentDelayTime -= Time.deltaTime;
					yield return new WaitForEndOfFrame();
				}
			}

			if (queue.Count > 0)
			{
				DequeueSceanrioStep();
			}
		}
		else
			yield return null;
	}

	/// <summary>
	/// Invokes the head entry at once. The queue must not be empty, because Dequeue on an empty
	/// Queue throws.
	/// </summary>
	public void DequeueSceanrioStep()
	{
		Entry entry = queue.Dequeue();
		entry._method.Invoke(entry._targetObj, entry._params);
		// If the component becomes inactive, the chain stops and is marked ended. The remaining
		// entries wait for a later EnqueByTimeTable call.
		if (queue.Count > 0 && isActiveAndEnabled)
		{
			StartCoroutine(ExcuteEnqueByTimeTable());
		}
		else
		{
			IsEndExcute = true;
		}
	}
}
