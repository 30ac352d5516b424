/*
 * Turns back-key handling on or off. For key "back", enable "true" clears ignoreBackKey, and any
 * other enable value sets it. Other keys are logged as an error. The command finishes on its first
 * Update.
 */
using UnityEngine;
using Scenario.ScenarioMethods;

namespace Scenario.ScenarioMethods
{
	class KeyControl : ScenarioMethod
	{
		public KeyControl ()
		{
		}

		public override string GetID ()
		{
			return "keyControl";
		}

		protected override bool IsBlockMethod ()
		{
			return false;
		}

		public override void Start (JobContext context)
		{
			switch(context.GetValue("key")) {
			case "back":
				MonoBehaviourInstance<BackKeyControl>.inst.ignoreBackKey = context.GetValue("enable") == "true"? false : true;
				break;
			default:
				ArchLogger.Error("[IngameUIContext] 적합하지 않은 key : {0}", context.GetValue("key"));
				break;
			}
		}

		public override bool Update (JobContext context)
		{
			return true;
		}
	}
}
