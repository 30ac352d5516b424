/*
 * Holds one scenario line's XML step nodes in order and counts how many dequeued steps are still
 * running. Dequeue raises the count and each finishing JobContext calls Report once.
 * ScenarioManager pulls the next batch only when ActiveCount is back to zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace Scenario
{
	public class JobQueue
	{
		private Queue<XmlNode> jobs;
		/// <summary>
		/// Counts steps that were dequeued but have not reported yet. Report never takes it below
		/// zero.
		/// </summary>
		private int activeCount;
		public bool anonymous;

		public JobQueue()
		{
			Init();
		}

		public JobQueue(string str)
		{
			Init();
			LoadString(str);
		}

		public JobQueue(XmlNode xmlNode)
		{
			Init();
			EnqueueChilds(xmlNode);
		}

		public void Init()
		{
			jobs = new Queue<XmlNode>();
			activeCount = 0;
		}

		public void EnqueueChilds(XmlNode xml)
		{
			IEnumerator it = xml.GetEnumerator();
			while (it.MoveNext())
			{
				try
				{
					// Only direct children are queued and XML comments are skipped, so nested
					// elements stay inside their parent step's node.
					if ((it.Current as XmlNode).Name == "#comment")
						continue;
					Enqueue(it.Current as XmlNode);
				}
				catch
				{
					ArchLogger.Error((it.Current as XmlNode).OuterXml);
				}
			}
		}

		public void LoadString(string str)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(str);
			EnqueueChilds(doc.DocumentElement);
		}

		public void Enqueue(XmlNode xmlNode)
		{
			jobs.Enqueue(xmlNode);
		}

		public XmlNode Dequeue()
		{
			activeCount++;
			return jobs.Dequeue();
		}

		public int ActiveCount
		{
			get { return activeCount; }
		}

		public int Count
		{
			get { return jobs.Count; }
		}

		public void Report()
		{
			if (activeCount > 0)
			{
				activeCount--;
			}
		}

		public void ClearQueue()
		{
			jobs.Clear();
			activeCount = 0;
		}
	}
}
