/*
 * Starts a job queue from its own job node, gated by a named switch. The first run with the switch
 * unset sets it to "true". If the switch is "false", Start returns without binding anything.
 * Otherwise it builds a JobQueue from the context's node and binds it to the scenario manager.
 * While the switch is "true", it also enqueues that same node again.
 */
using UnityEngine;
using Scenario.ScenarioMethods;

namespace Scenario.ScenarioMethods
{
	class Loop : ScenarioMethod
	{
		string switchKey;

		public Loop ()
		{
		}

		public override string GetID ()
		{
			return "loop";
		}

		protected override bool IsBlockMethod ()
		{
			return true;
		}

		public override void Start (JobContext context)
		{
			switchKey = context.GetValue ("switch");
			string switchValue = MonoBehaviourInstance<ScenarioManager>.Instance.GetSwitch (switchKey);
			if (switchValue == null) {
				MonoBehaviourInstance<ScenarioManager>.Instance.SetSwitch (switchKey, "true");
			}
			if (switchValue == "false") {
				return;
			}
			
			var jobQueue = new JobQueue(context.GetJobNode());
			// The switch is read again because the step above may have just set it.
			if(MonoBehaviourInstance<ScenarioManager>.Instance.GetSwitch(switchKey).Equals("true"))
				jobQueue.Enqueue(context.GetJobNode());
			MonoBehaviourInstance<ScenarioManager>.Instance.BindQueue(jobQueue);
		}

		public override bool Update (JobContext context)
		{
			return true;
		}
	}
}
