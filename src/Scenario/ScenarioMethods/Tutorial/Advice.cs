/*
 * Block step that instantiates an Advice prefab under the scenario manager and configures its
 * AdviceUI from the step's attributes. Update holds the scenario until the UI reports Finished,
 * then destroys it; Release hides and destroys it.
 */
using ScenarioUI;
using UnityEngine;

namespace Scenario.ScenarioMethods.Tutorial
{
	// name="advice" kind="block"
	public class Advice : ScenarioMethod
	{
		private AdviceUI adviceUI;

		public Advice() : base()
		{
		}

		public override string GetID()
		{
			return "advice";
		}

		protected override bool IsBlockMethod()
		{
			return true;
		}

		public override void Start(JobContext context)
		{
            GameObject resource = (GameObject)Object.Instantiate(Resources.Load("PoolPrefab/Scenario/Tutorial/Advice"));
            resource.transform.parent = MonoBehaviourInstance<ScenarioManager>.Instance.transform;
			resource.transform.localScale = Vector3.one;
			resource.transform.localPosition = new Vector3(-640.0f, 360.0f, 0.0f);
			resource.name = "Advice";

			adviceUI = resource.GetComponent<AdviceUI>();
			// The y coordinate is negated, and "ms" is divided by 1000 to get seconds (ms=1500
			// gives 1.5). "pivot" and "trigger" must name enum members exactly, or Enum.Parse
			// throws.
			adviceUI.SetAdviceUI(context.GetValue("text"), new Vector2(context.GetValue<float>("x"), -context.GetValue<float>("y")), context.GetValue<float>("ms") / 1000, (UIWidget.Pivot)System.Enum.Parse(typeof(UIWidget.Pivot), context.GetValue("pivot")), (AdviceUI.AdviceTrigger)System.Enum.Parse(typeof(AdviceUI.AdviceTrigger), context.GetValue("trigger")), context.GetValue<float>("offset"));
		}

		public override bool Update(JobContext context)
		{
			if (adviceUI == null)
				return true;

			if (adviceUI.Finished == true)
			{
				Object.Destroy(adviceUI.gameObject);
				return true;
			}

			return false;
		}

		public override void Release()
		{
			adviceUI.Hide();
			Object.Destroy(adviceUI.gameObject);
		}
	}
}
