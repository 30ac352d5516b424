/*
 * Delivers notifications as Unity SendMessage calls. Delivery is held back while the in-game scene
 * is searching, or is in a battle that is a surprise attack or in its fighting sequence. Queued
 * entries go out only when ExecuteNotification is called, which runs one coroutine that sends one
 * message per frame until the queue is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using BlackSurvival.Model;

public class NotificationsQueueMananger : SingletonMonoBehaviour<NotificationsQueueMananger>
{
    /// <summary>
    /// Names the receiving object, the method to call by name and its single argument.
    /// </summary>
    public class Model
    {
        public GameObject target;
        public object param;
        public string method;

        public Model(GameObject target, string method, object param)
        {
            this.target = target;
            this.param = param;
            this.method = method;
        }
    }

    Queue notiQue;
    bool isRunningDeque;

    void Awake()
    {
        notiQue = new Queue();
    }

    public bool IsRemainQue()
    {
        if (notiQue == null)
            return false;

        if (notiQue.Count > 0)
            return true;
        
        return false;
    }

    public void EnqueueNoti(NotificationsQueueMananger.Model model)
    {
        bool enqueueFlag = false;

        if (GlobalData.IsLoadedScene(SceneName.Ingame))
        {
            if (Ingame.inst.game.gameStatus == GameContext.IngameStatus.Searching)
                enqueueFlag = true;

            if (Ingame.inst.game.gameStatus == GameContext.IngameStatus.Battle)
            {
                if (BattleManager.Instance.GetBattleMode() == BattleMode.SurpriseAttack)
                    enqueueFlag = true;
                else if (BattleManager.Instance.GetSequence() == BattleManager.Sequence.Fighting)
                    enqueueFlag = true;               
            }
        }

        if (enqueueFlag)
            notiQue.Enqueue(model);
        else
            model.target.SendMessage(model.method, model.param, SendMessageOptions.DontRequireReceiver);
    }

    public void ExecuteNotification()
    {
        // The isRunningDeque flag keeps a second call from starting another drain while one is
        // running.
        if (!isRunningDeque)
            StartCoroutine(DequeueNoti());
    }

    IEnumerator DequeueNoti()
    {
        isRunningDeque = true;

        while (notiQue.Count > 0 && notiQue != null)
        {
            Model noti = (Model)notiQue.Dequeue();

            // An exception from one receiver is logged, and the loop moves on to the next entry.
            try
            {
                noti.target.SendMessage(noti.method, noti.param, SendMessageOptions.DontRequireReceiver);
            }
            catch (Exception e)
            {
                ArchLogger.Error("[Noti_Que] Dequeue.Exception = " + e.Message);
            }

            // Waiting for the end of the frame spreads deliveries out to one per frame.
            yield return new WaitForEndOfFrame();
        }

        isRunningDeque = false;
    }
}
