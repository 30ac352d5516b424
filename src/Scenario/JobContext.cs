/*
 * Holds the run state of one scenario step taken from a JobQueue: the step's XML node, its
 * attributes as a string dictionary, a per-step object store and the ScenarioMethod built for it.
 * ScenarioManager keeps a pool of these and reuses any that is not Active. ReadJob dequeues a
 * node, creates the method named by the node's element name, turns the attributes into the
 * dictionary and runs Parse then Start. Proc is then called every frame and calls the method's
 * Update. When Update returns true or throws, or when Release is called, the context reports back
 * to its queue and drops its queue reference, which makes it inactive again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System;
using Scenario;

namespace Scenario
{
	public class JobContext 
	{
		private JobQueue host;
		private XmlNode job;
		private Dictionary<string, string> dic;
		private Dictionary<string, object> objDic;
		private ScenarioMethod method;

		public JobContext()
		{
			objDic = new Dictionary<string, object>();
		}

		public bool Active
		{
			// A context is busy exactly while it holds a queue reference, and every finishing path
			// sets host back to null.
			get { return host != null; }
		}

		public XmlNode GetJobNode()
		{
			return job;
		}

		public void SetValue(string key, string value)
		{
			try
			{
				if (dic.ContainsKey(key))
				{
					dic[key] = value;
				}
				else
				{
					dic.Add(key, value);
				}
			}
			catch
			{

			}
		}

		public string GetValue(string key)
		{
			string value;
			if (dic.TryGetValue(key, out value))
				return value;
			return null;
		}

		public bool IsContainsValue(string key)
		{
			return dic.ContainsKey(key);
		}

		public T GetValue<T>(string key)
		{
			string value;
			if (dic.TryGetValue(key, out value))
			{
				// Conversion goes through Convert.ChangeType, so "1500" read as float gives 1500f.
				// A missing key gives default(T), such as 0 for numbers, and text that does not
				// convert throws.
				object obj = Convert.ChangeType(value, typeof(T));
				if (obj != null)
					return (T)obj;
			}
			return default(T);
		}

		public void SetObject(string key, object value)
		{
			try
			{
				if (objDic.ContainsKey(key))
				{
					objDic[key] = value;
				}
				else
				{
					objDic.Add(key, value);
				}
			}
			catch
			{

			}
		}

		public T GetObject<T>(string key)
		{
			object obj;
			if (objDic.TryGetValue(key, out obj))
			{
				if (obj is T)
					return (T)(object)obj;
			}
			return default(T);
		}

		public void Proc()
		{
			try
			{
				// Finishing and failing both report to the queue, so a step whose Update throws
				// cannot stall its queue.
				if (method.Update(this))
				{
					host.Report();
					host = null;
				}
			}
			catch
			{
				host.Report();
				host = null;
			}
		}

		public void ReadJob(JobQueue host)
		{
			// Contexts are pooled and reused, so objects stored by the previous step are cleared
			// first.
			objDic.Clear();
			this.host = host;
			job = host.Dequeue();
			ArchLogger.DebugHighlight(job.OuterXml);

			string icName = job.Name;
			method = MonoBehaviourInstance<ScenarioManager>.Instance.CreateMethod(icName);
			if (method == null || string.IsNullOrEmpty(icName))
			{
				ArchLogger.Error("Not registered type of scenario method: {0}", icName);
				host.Report();
				this.host = null;
				return;
			}

			// Parse may add a block entry to this same dictionary, and ScenarioManager then reads
			// that entry through GetValue.
			dic = ParseXmlToDictionary(job);

			try
			{
				method.Parse(dic, icName);
				method.Start(this);
			}
			catch (Exception e)
			{
				ArchLogger.Error(e.ToString());
			}
		}

		public void Release()
		{
			method.Release();
			host.Report();
			host = null;
		}

		public static Dictionary<string, string> ParseXmlToDictionary(XmlNode xmlNode)
		{
			Dictionary<string, string> dic = new Dictionary<string, string>();
			
			try
			{
				// A node with no attribute collection, such as a text node, has null Attributes.
				// The exception is logged and an empty dictionary is returned.
				IEnumerator it = xmlNode.Attributes.GetEnumerator();
				while (it.MoveNext())
				{
					XmlAttribute node = it.Current as XmlAttribute;
					if(node != null)
					    dic.Add(node.Name, node.Value);
				}
			}
			catch (Exception e)
			{
				ArchLogger.Exception(e);
				return dic;
			}

			return dic;
		}
	}
}
