/*
 * Registers a method group with the scenario manager by prefixing the given namespace; e.g.
 * "Intro" becomes "Scenario.ScenarioMethods.Intro", the namespace of the Intro folder's commands.
 * It finishes on its first Update.
 */
using UnityEngine;
using Scenario.ScenarioMethods;

namespace Scenario.ScenarioMethods
{
	class MethodLoader : ScenarioMethod
	{
		public MethodLoader ()
		{
		}
		
		public override string GetID ()
		{
			return "methodLoader";
		}
		
		protected override bool IsBlockMethod ()
		{
			return true;
		}
		
		public override void Start (JobContext context)
		{
			string nameSpace = context.GetValue ("namespace");
			MonoBehaviourInstance<ScenarioManager>.Instance.AddMethodGroup ("Scenario.ScenarioMethods." + nameSpace);
		}

		public override bool Update (JobContext context)
		{
			return true;
		}
	}
}
