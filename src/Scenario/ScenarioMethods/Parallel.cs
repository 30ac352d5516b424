/*
 * Starts an anonymous JobQueue from the context's job node and binds it to the scenario manager.
 * It also stores the queue in the context under its hash code as a string. The command finishes on
 * its first Update.
 */
using UnityEngine;
using Scenario.ScenarioMethods;

namespace Scenario.ScenarioMethods
{
	class Parallel : ScenarioMethod
	{
		public Parallel ()
		{
		}
		
		public override string GetID ()
		{
			return "parallel";
		}
		
		protected override bool IsBlockMethod ()
		{
			return true;
		}
		
		public override void Start (JobContext context)
		{
			JobQueue jobQ = new JobQueue(context.GetJobNode());
			jobQ.anonymous = true;
			MonoBehaviourInstance<ScenarioManager>.Instance.BindQueue(jobQ);
			context.SetObject (jobQ.GetHashCode().ToString(), jobQ);
		}

		public override bool Update (JobContext context)
		{
			return true;
		}
	}
}
