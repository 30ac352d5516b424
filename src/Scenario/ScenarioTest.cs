/*
 * Runs a scenario snippet from the Unity inspector. Ticking run, which resets after one call, or
 * choosing Run Test wraps textXml in a <c> root, loads it into a new JobQueue and binds that queue
 * to the ScenarioManager.
 */
using UnityEngine;

namespace Scenario
{
	public class ScenarioTest : MonoBehaviour
	{
		public string textXml;
		public bool run;

		public ScenarioTest()
		{
		}

		void Update()
		{
			if (run)
			{
				test();
				run = false;
			}
		}

		[ContextMenu("Run Test")]
		void test()
		{
			JobQueue testQueue = new JobQueue();
			testQueue.LoadString("<c>" + textXml + "</c>");
			MonoBehaviourInstance<ScenarioManager>.Instance.BindQueue(testQueue);
		}
	}
}
