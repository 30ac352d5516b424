/*
 * Queues observer event effects and plays each one on the next banner in eventStats, cycling
 * through the slots. Show ignores NONE, queues the event type with an optional skin id, and starts
 * Run if it is not already running. Run takes one event every 0.25 seconds and calls the matching
 * Show method on the banner at idx. Init must run first to create the queue and initialise every
 * banner, and each banner calls ResetIndex when it finishes sliding out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Observer_EffectUI : MonoBehaviourInstance<Observer_EffectUI>
{
    private class EffectQueue
    {
        public readonly ObserverEffectType effectType;
        public readonly int skinType;

        public EffectQueue(ObserverEffectType effType, int skinType = 0)
        {
            this.effectType = effType;
            this.skinType = skinType;
        }

        public string skinSprite()
        {
            // A skin id of 0 means no character, so a DEAD event gets an empty sprite name.
            if (skinType == 0)
                return string.Empty;

            return GameDB.character.GetEventStatSprite(skinType);
        }
    }

    private Queue<EffectQueue> que;
    private bool isRunning;

    private int idx;
    public GameObject[] eventStats;

    public void Init()
    {
        que = new Queue<EffectQueue>();
        isRunning = false;
        idx = 0;

        // Init에서 각 아이콘 초기화
        for (int i = 0; i < eventStats.Length; i++)
        {
            eventStats[i].GetComponent<ObserverEventEffect>().Init();
        }
    }

    public enum ObserverEffectType
    {
        NONE = 0,
        DEAD,
        SIREN,
        NOISY,
        SCREAM
    }

    public void Show(ObserverEffectType type, int skinType = 0)
    {
        if (type == ObserverEffectType.NONE)
            return;
        
        que.Enqueue(new EffectQueue(type,skinType));
        if(!isRunning)
        {
            isRunning = true;
            StartCoroutine(Run());
        }
    }

    IEnumerator Run()
    {
        while(isRunning)
        {
            if(que.Count <= 0)
            {
                yield return null;
            }
            else
            {
                try
                {
                    var deQue = que.Dequeue();
                    switch (deQue.effectType)
                    {
                        case ObserverEffectType.DEAD:
                            eventStats[idx].GetComponent<ObserverEventEffect>().ShowDead(deQue.skinSprite());
                            break;
                        case ObserverEffectType.SIREN:
                            eventStats[idx].GetComponent<ObserverEventEffect>().ShowSiren();
                            break;
                        case ObserverEffectType.NOISY:
                            eventStats[idx].GetComponent<ObserverEventEffect>().ShowNoise();
                            break;
                        case ObserverEffectType.SCREAM:
                            eventStats[idx].GetComponent<ObserverEventEffect>().ShowScream();
                            break;
                        // Only NONE can reach here, and Show already filters it out; continue
                        // skips both the index advance and the wait.
                        default:
                            continue;
                    }
                }
                catch(Exception e)
                {
                    ArchLogger.Error(e.ToString());
                }
                // The slot advances even when the effect call threw, so a failing banner does not
                // block the next event.
                idx = NextCount(idx);
                yield return new WaitForSeconds(0.25f);
            }
        }
    }

    /// <summary>
    /// A banner calls this when its exit slide completes, so new events restart at slot 0 even if
    /// later slots may still be showing.
    /// </summary>
    public void ResetIndex()
    {
        idx = 0;
    }

    // 다음 아이콘
    private int NextCount(int idx)
    {
        // Wraps after the last slot; with three banners, idx goes 0, 1, 2, 0.
        if (idx >= eventStats.Length - 1)
            return 0;
        else
            return idx += 1;
    }
}
