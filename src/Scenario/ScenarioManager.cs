/*
 * Drives all scenario playback each frame. It registers every class in the
 * Scenario.ScenarioMethods namespace by its ID. It keeps a list of JobQueue lines, a pool of
 * JobContexts and a table of string switches shared by all steps. Each Update first starts new
 * steps on idle lines, then advances every active context. Choice steps write switches, and
 * Condition steps read them and bind their child steps as a new line. Reload and Release wait
 * until the end of the frame, then tear down running contexts and destroy managed objects before
 * rebuilding or clearing state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Reflection;
using System.Linq;

namespace Scenario
{
	public class ScenarioManager : MonoBehaviourInstance<ScenarioManager>
	{
		/// <summary>
		/// Number of contexts created up front. The pool grows on demand in GetJobContext and is
		/// emptied only by Reset.
		/// </summary>
		private const int JOB_CONTEXT_MIN = 5;

		public List<GameObject> managed = new List<GameObject>();
		private Dictionary<string, Type> methodTypes;
		private List<JobContext> contextPool;
		private List<JobQueue> jobLines;
		private Dictionary<string, string> switchDic;

		private List<BlackSurvival.Model.ScenarioInfo> scenarioList;

		public void Awake()
		{
			methodTypes = new Dictionary<string, Type>();
			contextPool = new List<JobContext>();
			jobLines = new List<JobQueue>();
			switchDic = new Dictionary<string, string>();

			scenarioList = new List<BlackSurvival.Model.ScenarioInfo>();
			Init();

			// Scenarios handed over through LobbyResult start as soon as the manager wakes, with
			// one line each.
			List<BlackSurvival.Model.ScenarioInfo> list = LobbyResult.scenarioData.GetScenarioData();
			if (list.Count > 0)
			{
				for (int i = 0; i < list.Count; i++)
					BindQueue(new JobQueue(list[i].data));
			}
		}

		public void Init()
		{
			Reset();
			
			for (int i = 0; i < JOB_CONTEXT_MIN; ++i)
				contextPool.Add(new JobContext());

			AddMethodGroup("Scenario.ScenarioMethods");

		}

		private void Reset()
		{
			methodTypes.Clear();;
			jobLines.Clear();
			contextPool.Clear();
			switchDic.Clear();
		}

		public void AddMethodGroup(string groupName)
		{
			Type[] allTypes = Assembly.GetExecutingAssembly().GetTypes();

			for (int i = 0; i < allTypes.Length; i++)
			{
				if (allTypes[i].IsClass && allTypes[i].Namespace == groupName)
				{
					Type type = allTypes[i];
					// Each class is constructed once just to read its ID, so constructors run at
					// registration. Every class in the namespace needs a public parameterless
					// constructor and must derive from ScenarioMethod. A repeated ID makes
					// Dictionary.Add throw.
					ScenarioMethod instance = (ScenarioMethod)Activator.CreateInstance(type);
					string key = instance.GetID();
					methodTypes.Add(key, type);
				}
			}
		}

		public ScenarioMethod CreateMethod(string id)
		{
			Type type;
			if (methodTypes.TryGetValue(id, out type))
				return (ScenarioMethod)Activator.CreateInstance(type);
			else
				throw new Exception("Failed to find scenario method " + id);
		}

		public string GetSwitch(string key)
		{
			string value;
			if (switchDic.TryGetValue(key, out value))
				return value;
			return null;
		}

		public void SetSwitch(string key, string value)
		{
			if (switchDic.Keys.Contains(key))
				switchDic[key] = value;
			else
				switchDic.Add(key, value);
		}

		public void Update()
		{
			// Loading runs first, so a step read this frame gets its first Update in the same
			// frame.
			LoadProcess();

			for (int i = 0; i < contextPool.Count; i++)
			{
				if (contextPool[i].Active)
				{
					contextPool[i].Proc();
				}
			}
		}
		
		private void LoadProcess()
		{
			for (int i = 0; i < jobLines.Count; i++)
			{
				// A line gets new steps only once every step it started has reported.
				if (jobLines[i].ActiveCount == 0 && jobLines[i].Count > 0)
					LoadNextJob(jobLines[i]);
				// Only lines flagged anonymous are dropped when drained. The index steps back so
				// the element shifted into slot i is not skipped. Because Count is re-read, lines
				// bound during this loop, such as a Condition's child line, are reached in the
				// same pass.
				if (jobLines[i].ActiveCount == 0 && jobLines[i].Count == 0 && jobLines[i].anonymous)
				{
					jobLines.RemoveAt(i);
					i--;
				}
			}
		}

		private void LoadNextJob(JobQueue jobQueue)
		{
			JobContext job = GetJobContext();
			job.ReadJob(jobQueue);

			// 다음 job 로딩 조건 체크
			string nextJobContinue = job.GetValue("block");
			// Non-blocking steps keep pulling the next node, and a step whose block value is
			// "true" ends the batch. For the line bgm, fadeIn, dialogue, end: bgm and fadeIn load,
			// then dialogue gets block=true from Parse and stops the batch, leaving ActiveCount at
			// 3. The end step loads on the first frame after all three have reported.
			if (nextJobContinue == null || nextJobContinue.CompareTo("true") != 0)
			{
				if (jobQueue.Count > 0)
					LoadNextJob(jobQueue);
			}
		}

		private JobContext GetJobContext()
		{
			JobContext context = null;
			for (int i = 0; i < contextPool.Count; i++)
			{
				if (!contextPool[i].Active)
				{
					context = contextPool[i];
					break;
				}
			}

			if (context == null)
			{
				context = new JobContext();
				contextPool.Add(context);
			}
			return context;
		}

		public void BindQueue(JobQueue jobQueue)
		{
			jobLines.Add(jobQueue);
		}

		public void ReloadScenarios(List<BlackSurvival.Model.ScenarioInfo> scenarios)
		{
			StartCoroutine(_ReloadScenarios(scenarios));
		}

		IEnumerator _ReloadScenarios(List<BlackSurvival.Model.ScenarioInfo> scenarios)
		{
			// Teardown is deferred until the end of the current frame.
			yield return new WaitForEndOfFrame();
			MonoBehaviourInstance<UITexturePool>.inst.ReleaseAllTexture();
			ClearContext();
			// Init clears switches, lines and the pool before rebuilding them, so choices made in
			// the old scenarios do not carry over.
			Init();
			
			for (int i = 0; i < scenarios.Count; i++)
				BindQueue(new JobQueue(scenarios[i].data));
		}
		
		public void Release()
		{
			StartCoroutine(_Release());
		}
		
		IEnumerator _Release()
		{
			yield return new WaitForEndOfFrame();
			ClearContext();
			// Reset empties the method table and the context pool without refilling them, so
			// Update does nothing until Init runs again.
			Reset();
		}

		void ClearContext()
		{
			for (int i = 0; i < contextPool.Count; ++i)
			{
				if (contextPool[i].Active)
				{
					contextPool[i].Release();
				}
			}
			
			for (int i = 0; i < managed.Count; i++)
			{
				if (managed[i] != null)
				{
					GameObject.Destroy(managed[i]);
					managed[i] = null;
				}
			}

			managed.Clear();
		}
	}
}
