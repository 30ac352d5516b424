/*
 * Loads a scene by enum name. If a scenarioID is given, it first logs a clear for every loaded
 * scenario, empties the loader, adds the new scenario and logs its start. For the in-game scene it
 * also initializes the game's scenario before loading.
 */
using UnityEngine;
using BlackSurvival.Model;
namespace Scenario.ScenarioMethods
{
	class SceneLoad : ScenarioMethod
	{
		public SceneLoad ()
		{
		}
		
		public override string GetID ()
		{
			return "sceneLoad";
		}
		
		protected override bool IsBlockMethod ()
		{
			return true;
		}
		
		public override void Start (JobContext context)
		{
			// Enum.Parse is case-sensitive and throws on a name that is not a SceneName.
			SceneName scene = (SceneName)System.Enum.Parse(typeof(SceneName), context.GetValue("scene"));
            string scenarioID = context.GetValue ("scenarioID");
			if (scenarioID != null) {	
				var scenarioInfos = ScenarioLoader.Instance.GetScenarioData ();
				for (int i = 0; i < scenarioInfos.Count; ++i) {
					Singleton<EventLogger>.inst.LogScenarioClear (scenarioInfos [i]);
				}
				// Clearing comes after the loop so every old scenario is logged before it is
				// dropped.
				ScenarioLoader.Instance.Clear ();
				ScenarioLoader.Instance.AddScenario (GameDB.scenario.GetScenario (scenarioID));
				Singleton<EventLogger>.inst.LogScenarioStart (GameDB.scenario.GetScenario (scenarioID));
			}

            if (scene == SceneName.Ingame) {
                Ingame.InitScenario();
            }

			GlobalData.LoadScene(scene);
		}

		public override bool Update (JobContext context)
		{
			return true;
		}
	}
}
