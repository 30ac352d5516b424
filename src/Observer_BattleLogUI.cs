/*
 * Plays fight and trap results in a scrolling battle log built from seven pooled entry objects.
 * updateLog queues each result and starts the PlayLog coroutine if it is not already running. The
 * coroutine takes one queued result every 0.25 seconds, writes it into the entry at the front of
 * the pool, moves that entry to the back and scrolls every entry up. Init must run before
 * updateLog, because it creates both queues and finds the children Grid/EventLog (1) to (7).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Observer_BattleLogUI : MonoBehaviourInstance<Observer_BattleLogUI>
{

    public const float GAP_POS_Y = 80f;
    private const int LOG_OBJECT_COUNT = 7;

    private Queue<GameObject> log;
    private Queue<QueueLog> queLog;
    private bool isRunning;

    private GameObject dequeueObj;

    void Awake()
    {
        dequeueObj = null;
    }

    public void Init()
    {
        queLog = new Queue<QueueLog>();
        log = new Queue<GameObject>();
        for(int i = 0; i < LOG_OBJECT_COUNT; i++)
        {
            log.Enqueue(transform.FindChild(string.Format("Grid/EventLog ({0})", i + 1)).gameObject);
        }
        isRunning = false;
        GameObject[] result = log.ToArray();
        for (int i = 0; i < result.Length; i++)
        {
            result[i].GetComponent<GM_BattleResult>().Init();
            // Every entry starts at (400, -90), and after that only PlayLog's upward steps move
            // it.
            result[i].transform.localPosition = new Vector3(400f, -90f, 0f);
        }
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    public void updateLog(GMFightResult result, GMFightType type)
    {
        if (result == null)
        {
            ArchLogger.Warning( "updateLog :: GMFightResult is NULL");
            return;
        }
        queLog.Enqueue(new QueueLog(result, type));
        if (!isRunning)
        {
            isRunning = true;
            StartCoroutine(PlayLog());
        }
    }

    IEnumerator PlayLog()
    {
        // isRunning is never cleared when the queue empties, so the loop keeps polling once per
        // frame until the object is disabled.
        while (isRunning)
        {
            if (queLog.Count <= 0)
            {
                yield return null;
            }
            else
            {
                try
                {
                    dequeueObj = log.Dequeue();
                }
                catch(Exception e)
                {
                    ArchLogger.Error(e.ToString());
                }
                setLog(queLog.Dequeue(), dequeueObj);

                log.Enqueue(dequeueObj);
                GameObject[] logArray = log.ToArray();
                for (int i = 0; i < logArray.Length; i++)
                {
                    // Every pooled entry moves up by GAP_POS_Y (80) over 0.25s with pixel
                    // snapping, not only the new one; for example, an entry at y -90 ends at -10.
                    logArray[i].transform.DOLocalMoveY(logArray[i].transform.localPosition.y + GAP_POS_Y, 0.25f, true);
                }
                // The wait is as long as the tween, so one scroll step does not start before the
                // previous one ends.
                yield return new WaitForSeconds(0.25f);
            }
        }
    }

    private void setLog(QueueLog newLog, GameObject target)
    {
        try
        {
            var logObj = target.GetComponent<GM_BattleResult>();
            // For any type other than Fight or Trap, the entry keeps its previous contents and
            // only a warning is logged.
            switch (newLog.type)
            {
                case GMFightType.Fight:
                    logObj.Init(newLog.result);
                    break;
                case GMFightType.Trap:
                    logObj.Init_Trap(newLog.result);
                    break;
                default:
                    ArchLogger.Warning("setLog :: GMFightType is None");
                    break;
            }
        }
        catch(Exception e)
        {
            ArchLogger.Error(e.ToString());
        }
    }

    private class QueueLog
    {
        public readonly GMFightResult result;
        public readonly GMFightType type;

        public QueueLog(GMFightResult result, GMFightType type)
        {
            this.result = result;
            this.type = type;
        }
    }
}
