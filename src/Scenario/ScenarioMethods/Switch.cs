/*
 * Block scenario step that writes one switch: Start passes the step's "id" and "value" attributes
 * to the scenario manager's SetSwitch, and Update returns true at once so the step ends
 * immediately.
 */
using UnityEngine;

namespace Scenario.ScenarioMethods
{
	// name="switch" kind="block" execute="preCanvasTransition" dc="스위치 조작"
	// command attr="id,value" dc="스위치 id, 조작값"
	internal class Switch : ScenarioMethod
	{
		public Switch() : base()
		{
		}

		public override string GetID()
		{
			return "switch";
		}

		protected override bool IsBlockMethod()
		{
			return true;
		}

		public override void Start(JobContext context)
		{
			MonoBehaviourInstance<ScenarioManager>.Instance.SetSwitch(context.GetValue("id"), context.GetValue("value"));
		}

		public override bool Update(JobContext context)
		{
			return true;
		}
	}
}
