/*
 * Reloads one scenario: Start fetches the ScenarioInfo for "id" from GameDB and passes it to the
 * scenario manager as a one-item list.
 */
using UnityEngine;
using System.Collections.Generic;
using BlackSurvival.Model;
namespace Scenario.ScenarioMethods
{
	class ScenarioLoad : ScenarioMethod
	{
		public ScenarioLoad ()
		{
		}
		
		public override string GetID ()
		{
			return "scenarioLoad";
		}
		
		protected override bool IsBlockMethod ()
		{
			return true;
		}
		
		public override void Start (JobContext context)
		{
			List<ScenarioInfo> reloadScenarios = new List<ScenarioInfo>();
			reloadScenarios.Add(GameDB.scenario.GetScenario(context.GetValue("id")));
			MonoBehaviourInstance<ScenarioManager>.inst.ReloadScenarios(reloadScenarios);
		}
	}
}
