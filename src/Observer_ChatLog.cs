/*
 * Shows chat messages in a four-line scrolling log, using a pool of labels and a message queue.
 * ShowChatLog queues a message with an optional emoji and starts PlayLog if it is not already
 * running. Every 0.25 seconds PlayLog plays a chat sound, hands one message to the ChatObject of
 * the label at the front of the pool, moves that label to the back and lifts every label by 40.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;

public class Observer_ChatLog : MonoBehaviourInstance<Observer_ChatLog>
{
    private const float INIT_POS_Y = -40f;
    private const float GAP_POS_Y = 40f;

    public Queue<GameObject> log;
    private Queue<ChatLog> chatQueue;
    private bool isRunning;

    private GameObject dequeueObj;
    public class ChatLog
    {
        public readonly string message;
        public readonly string emoji;

        public ChatLog(string message, string emoji = "")
        {
            this.message = message;
            this.emoji = emoji;
        }
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    void Awake()
    {
        dequeueObj = null;
    }

    public void Init()
    {
        chatQueue = new Queue<ChatLog>();
        log = new Queue<GameObject>();
        for (int i = 0; i < 4; i++)
        {
            // Init must run before ShowChatLog, because it builds both queues and finds the
            // children Grid/Label (1) to (4).
            log.Enqueue(transform.FindChild(string.Format("Grid/Label ({0})", i + 1)).gameObject);
        }
        GameObject[] result = log.ToArray();
        for (int i = 0; i < result.Length; i++)
        {
            result[i].GetComponent<ChatObject>().Init();
            result[i].transform.localPosition = new Vector3(-500f, INIT_POS_Y, 0f);
        }

        isRunning = false;
        if (chatQueue.Count > 0)
        {
            isRunning = true;
            StartCoroutine(PlayLog());
        }
    }

    public void ShowChatLog(AllLogType type, string message, string emoji = "")
    {
        chatQueue.Enqueue(new ChatLog(message, emoji));
        if (!isRunning)
        {
            isRunning = true;
            StartCoroutine(PlayLog());
        }
    }

    IEnumerator PlayLog()
    {
        // Once started, the loop never clears isRunning, so it idles one frame at a time while the
        // queue is empty.
        while (isRunning)
        {
            if (chatQueue.Count <= 0)
            {
                yield return null;
            }
            else
            {
                try
                {
                    dequeueObj = log.Dequeue();
                    SoundManager.Instance.PlaySoundFX(SoundFXType.UI_CHAT);
                }
                catch (System.Exception e)
                {
                    ArchLogger.Error(e.ToString());
                }

                try
                {
                    dequeueObj.GetComponent<ChatObject>().SetObject(chatQueue.Dequeue());
                    log.Enqueue(dequeueObj);
                }
                catch(System.Exception e)
                {
                    ArchLogger.Error(e.ToString());
                }

                GameObject[] logArray = log.ToArray();
                for (int i = 0; i < logArray.Length; i++)
                {
                    // Each step lifts every label 40 units over 0.25s; a label starting at y -40
                    // reaches 0, then 40 after the next message.
                    logArray[i].transform.DOLocalMoveY(logArray[i].transform.localPosition.y + GAP_POS_Y, 0.25f, true);
                }

                // The wait matches the tween length, so at most four messages are shown per
                // second.
                yield return new WaitForSeconds(0.25f);
            }
        }
    }

}
