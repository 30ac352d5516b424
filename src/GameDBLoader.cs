/*
 * Loads every reference table into GameDB as a coroutine, with a progress bar on the title scene.
 * All jobs are queued first. A per-frame loop then starts at most one job per frame while fewer
 * than two are running, updates the progress, and finishes when no job is queued or running. Each
 * job ends by decrementing concurrentJob. Any exception polled from GameDBPersist, or thrown by a
 * local job, shows an error popup whose button restarts the whole load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BlackSurvival.Model;
using UnityEngine;

public class GameDBLoader : SingletonMonoBehaviour<GameDBLoader> 
{
    /// <summary>
    /// Cap on jobs that have been started but have not yet counted themselves finished.
    /// </summary>
    private const int MAX_CONCURRENT_JOB = 2;

    public bool isInitialized = false;
    private GameDBPersist persist;
    private Queue<Action> jobQueue;
    private int maxJobCount;
    private int concurrentJob;

    /// <summary>
    /// Resets all state before starting. A retry from the error popup therefore begins with a fresh
    /// queue and a new GameDBPersist.
    /// </summary>
    public Coroutine Load()
    {
        this.isInitialized = false;
        this.persist = null;
        this.jobQueue = null;
        this.maxJobCount = 0;
        this.concurrentJob = 0;
        return this.StartCoroutine(this._Load());
    }

    /// <summary>
    /// Queues a server table job. The downloaded TypeModel is passed to TypeDB's constructor
    /// through reflection, so TypeDB needs a public constructor taking that model. The result goes
    /// to callback, and then the job counts itself finished.
    /// </summary>
    private void AddEntry<TypeDB, TypeModel>(string key, Action<TypeDB> callback) where TypeModel : class
    {
        this.maxJobCount++;
        GameDBPersist owner = this.persist;
        this.jobQueue.Enqueue(() =>
        {
            this.persist.Load<TypeModel>(key, (TypeModel data) =>
            {
                if (owner != this.persist)
                {
                    return;
                }
                callback((TypeDB)Activator.CreateInstance(typeof(TypeDB), data));
                this.concurrentJob--;
            });
        });
    }

    private void AddEntry(Action action)
    {
        this.maxJobCount++;
        this.jobQueue.Enqueue(action);
    }

    private void HandleException(Exception e)
    {
        ArchLogger.Exception(e);
        Singleton<ArchFabric>.inst.logException(e);
        Singleton<ArchFabric>.inst.logCustom(ArchFabric.CustomLog.GameDB, "Success", "false", "Cause", e.ToString());
        PopUpControl.inst.Error(
            LocalizationDB.Dynamic("알림"),
            LocalizationDB.Dynamic("데이터를 불러오지 못했습니다.\\n네트워크 상태를 확인해주세요."),
            () =>
            {
                this.Load();
            }
        );
    }

    private IEnumerator _Load()
    {
        this.persist = new GameDBPersist();
        GameDBPersist current = this.persist;
        this.jobQueue = new Queue<Action>();


        if (MonoBehaviourInstance<SceneTitle >.Instance != null)
        {
            MonoBehaviourInstance<SceneTitle>.Instance.SetProgressBar(0f);
            MonoBehaviourInstance<SceneTitle>.Instance.SetSubText(LocalizationDB.Dynamic("실험 결과 데이터를 수집하고 있습니다."));
        }

        yield return new WaitForSeconds(0.5f);
        // Repeats the version request until it succeeds; each failed attempt also shows an error
        // popup.
        while (!this.persist.isInitialized)
        {
            yield return this.persist.Init();
        }

        this.AddEntry<ItemDB, ItemDB.Model>("item", (ItemDB data) => { GameDB.item = data; });
        this.AddEntry<BattleDB, BattleDB.Model>("battle", (BattleDB data) => { GameDB.battle = data; });
        this.AddEntry<CharacterDB, CharacterDB.Model>("character", (CharacterDB data) => { GameDB.character = data; });
        this.AddEntry<MonsterDB, MonsterDB.Model>("monster", (MonsterDB data) => { GameDB.monster = data; });
        this.AddEntry<FieldTypeDB, FieldTypeDB.Model>("field", (FieldTypeDB data) => { GameDB.fieldType = data; });
        this.AddEntry<LeagueDB, LeagueDB.Model>("league", (LeagueDB data) => { GameDB.league = data; });
        this.AddEntry(() =>
        {
            try
            {
                GameDB.specialty = Singleton<SpecialtyDB>.inst;
                GameDB.specialty.load();
                this.concurrentJob--;
            }
            catch (Exception e)
            {
                this.HandleException(e);
            }
        });
        this.AddEntry(() =>
        {
            try
            {
                GameDB.scenario = new ScenarioDB();
                this.concurrentJob--;
            }
            catch (Exception e)
            {
                this.HandleException(e);
            }
        });
        this.AddEntry(() =>
        {
            try
            {
                GameDB.itemSkill = Singleton<ItemSkillDB>.inst;
                GameDB.itemSkill.Init();
                this.concurrentJob--;
            }
            catch (Exception e)
            {
                this.HandleException(e);
            }
        });

        while (true)
        {
            if (current != this.persist)
            {
                yield break;
            }

            // Counts jobs already started, not finished. For example, with 9 jobs queued and 3
            // dequeued, the bar shows 3/9.
            var remainJobCount = this.maxJobCount - this.jobQueue.Count;


            if (MonoBehaviourInstance<SceneTitle>.Instance != null)
            {   
                MonoBehaviourInstance<SceneTitle>.Instance.SetSubText(string.Format(LocalizationDB.Dynamic("실험 결과 보고서를 작성중입니다."), remainJobCount, this.maxJobCount));
                MonoBehaviourInstance<SceneTitle>.Instance.SetProgressBar((float)remainJobCount / this.maxJobCount);
            }

            // Checked before any job is started. The loop therefore ends only once every job has
            // been dequeued and has counted itself finished.
            if (this.concurrentJob == 0 && this.jobQueue.Count == 0)
            {
                Singleton<ArchFabric>.inst.logCustom(ArchFabric.CustomLog.GameDB, "Success", "true");
                this.isInitialized = true;
                break;
            }

            // Only one polled exception is handled; the loop then stops and leaves any retry to
            // the popup.
            Exception persistException = this.persist.DequeueException();
            if (persistException != null)
            {
                this.HandleException(persistException);
                break;
            }

            if (this.concurrentJob < MAX_CONCURRENT_JOB && this.jobQueue.Count > 0)
            {
                // Counted before the job runs, because a job answered from cache, or built
                // locally, finishes synchronously inside jobAction and decrements at once.
                this.concurrentJob++;
                Action jobAction = this.jobQueue.Dequeue();
                jobAction();
            }

            yield return null;
        }
    }
}
