/*
 * Non-block step that controls a shared explanation panel. The first instance creates an Explain
 * prefab under the scenario manager, binds its ExplainUI into a public static field and registers
 * the prefab in the managed list. Start applies one command picked by "type", and Update returns
 * true right away.
 */
using ScenarioUI;
using UnityEngine;

namespace Scenario.ScenarioMethods.Tutorial
{
	// name="explain"
	internal class Explain : ScenarioMethod
	{
		private static GameObject prefab;
		public static ExplainUI explainUI;

		public Explain() : base()
		{
			if (prefab == null)
			{
                prefab = Object.Instantiate(Resources.Load("PoolPrefab/Scenario/Tutorial/Explain")) as GameObject;
                prefab.transform.parent = MonoBehaviourInstance<ScenarioManager>.Instance.transform;
				prefab.transform.localScale = Vector3.one;
				prefab.transform.localPosition = new Vector3(-640.0f, 360.0f, 0.0f);
				prefab.name = "Explain";
                explainUI = GameUtil.Bind<ExplainUI>(MonoBehaviourInstance<ScenarioManager>.inst.transform, "Explain");
                MonoBehaviourInstance<ScenarioManager>.inst.managed.Add(prefab);
			}
		}

		public override string GetID()
		{
			return "explain";
		}

		protected override bool IsBlockMethod()
		{
			// Returns false, unlike every other step in these files, which marks this as a
			// non-block method.
			return false;
		}

		public override void Start(JobContext context)
		{
			// Unknown types match no case and do nothing. "pivot" and "state" must match enum
			// member names, or Enum.Parse throws.
			string type = context.GetValue("type");

			switch (type)
			{
				case "show":
					explainUI.Show();
				break;
				case "hide":
					explainUI.Hide();
				break;
				case "setText":
					explainUI.SetText(context.GetValue("text"), new Vector2(context.GetValue<float>("x"), -context.GetValue<float>("y")));
				break;
				case "pivot":
					explainUI.SetPivot((UIWidget.Pivot)System.Enum.Parse(typeof(UIWidget.Pivot), context.GetValue("pivot")));
				break;
				case "ui":
					explainUI.SetUIState((ExplainUI.UIState)System.Enum.Parse(typeof(ExplainUI.UIState), context.GetValue("state")));
				break;
			}
		}

		public override bool Update(JobContext context)
		{
			return true;
		}
		public override void Release()
		{
			Object.Destroy(prefab);
		}
	}
}
