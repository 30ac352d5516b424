/*
 * Queues event effects and shows them one at a time through three UI forms that sit under the
 * Anchor child. Adding an effect starts a repeating check every 0.3 seconds if none is running.
 * Each tick hands the head of the queue to a free form. Once the queue is empty, the repeating
 * check cancels itself.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

public class EventEffect : Ingame_Panel<EventEffect>
{
	private const float INTERVAL_EVENT_WAIT_TIME = 0.3f;

	public Queue<EventEffectData> queEventEffect;

	private UIWidget anchor;

	private EventEffectUI[] arrEventEffectForm;

	/// <summary>
	/// Starts at -1 so the first round-robin pick is form 0.
	/// </summary>
	private int lastExcuteFormNumb = -1;

	protected override void _Awake()
	{
		base.SetOption(Ingame_Panel<EventEffect>.Options.Static);
		this.queEventEffect = new Queue<EventEffectData>();
		this.arrEventEffectForm = new EventEffectUI[3];
		for (int i = 0; i < this.arrEventEffectForm.Length; i++)
		{
			// Each form is built from child EventStat_0 to EventStat_2, together with its own
			// index.
			this.arrEventEffectForm[i] = new EventEffectUI(base.gameObject.transform.FindChild(string.Format("Anchor/EventStat_{0}", i)).gameObject, i);
		}
		this.anchor = GameUtil.Bind<UIWidget>(base.gameObject.transform, "Anchor");
	}

	public void AddNewEventEffect(EventEffectType effectType)
	{
		if (effectType == EventEffectType.NONE)
		{
			return;
		}
		this.queEventEffect.Enqueue(new EventEffectData(effectType, 0));
		// This guard keeps a single repeating check alive, so a burst of additions does not speed
		// up the draining.
		if (base.IsInvoking("CheckRemainQueueEventEffectAndExcute"))
		{
			return;
		}
		// A zero delay runs the first check right away.
		base.InvokeRepeating("CheckRemainQueueEventEffectAndExcute", 0f, 0.3f);
	}

	public void AddNewEventEffect(EventEffectType effectType, int _Type, string nickname, int damage, int skill = 0)
	{
		if (effectType == EventEffectType.NONE)
		{
			return;
		}
		this.queEventEffect.Enqueue(new EventEffectData(effectType, _Type, nickname, damage, skill));
		if (base.IsInvoking("CheckRemainQueueEventEffectAndExcute"))
		{
			return;
		}
		base.InvokeRepeating("CheckRemainQueueEventEffectAndExcute", 0f, 0.3f);
	}

	private void CheckRemainQueueEventEffectAndExcute()
	{
		if (this.queEventEffect.Count > 0)
		{
			int nextEventExcuteNumb = this.GetNextEventExcuteNumb(this.lastExcuteFormNumb);
			// A form is free only when its previous effect has finished and its object is
			// inactive. Otherwise the effect stays queued until a later tick.
			if (this.arrEventEffectForm[nextEventExcuteNumb].GetEventEffectStep().IsEndExcute && !this.arrEventEffectForm[nextEventExcuteNumb].GetGameObject().activeSelf && this.queEventEffect.Count > 0)
			{
				EventEffectData eventEffectData = this.queEventEffect.Dequeue();
				float x = -200f;
				if (MonoBehaviourInstance<Ingame_TreeNavigator>.inst != null && MonoBehaviourInstance<Ingame_TreeNavigator>.inst.IsListOpened())
				{
					// With the list open, the effect shifts right of the anchor. For example, an
					// anchor width of 300 gives 300/2 + 10 = 160 instead of -200.
					x = this.anchor.width / 2f + 10f;
				}
				this.arrEventEffectForm[nextEventExcuteNumb].SetActive(true);
				this.arrEventEffectForm[nextEventExcuteNumb].SetEventEffectTypeAndShowEffect(eventEffectData, x);
				this.lastExcuteFormNumb = nextEventExcuteNumb;
			}
		}
		else if (base.IsInvoking("CheckRemainQueueEventEffectAndExcute"))
		{
			base.CancelInvoke("CheckRemainQueueEventEffectAndExcute");
		}
	}

	/// <summary>
	/// Cycles 0→1→2→0 but falls back to form 0 whenever it is free. For example, last=1 gives 2, or
	/// 0 if form 0 is idle.
	/// </summary>
	private int GetNextEventExcuteNumb(int lastExcuteFormNumb)
	{
		int num = lastExcuteFormNumb + 1;
		if (num > 2)
		{
			num = 0;
		}
		if (this.arrEventEffectForm[0].GetEventEffectStep().IsEndExcute && !this.arrEventEffectForm[0].GetGameObject().activeSelf)
		{
			num = 0;
		}
		return num;
	}
}
