/*
 * Shows up to three choices from the id1–id3 and text1–text3 attributes and blocks its line until
 * one is picked. The picked choice's id value is then stored as a switch set to "true" for later
 * Condition steps.
 */
using ScenarioUI;

namespace Scenario.ScenarioMethods
{
	class Choice : ScenarioMethod
	{
		/// <summary>
		/// Shared by all Choice instances and bound once, on the first construction.
		/// </summary>
		private static ChoiceUI choiceUI;

		public Choice()
		{
			if (choiceUI == null)
			{
				choiceUI = GameUtil.Bind<ChoiceUI>(MonoBehaviourInstance<ScenarioManager>.Instance.transform, "Choices");
			}
		}

		public override string GetID()
		{
			return "choice";
		}

		protected override bool IsBlockMethod()
		{
			return true;
		}

		public override void Start(JobContext context)
		{
			int choiceCount = 0;
			if (context.IsContainsValue("id1"))
			{
				choiceUI.SetText(context.GetValue("text1"), 0);
				choiceCount++;
			}
			if (context.IsContainsValue("id2"))
			{
				choiceUI.SetText(context.GetValue("text2"), 1);
				choiceCount++;
			}
			if (context.IsContainsValue("id3"))
			{
				choiceUI.SetText(context.GetValue("text3"), 2);
				choiceCount++;
			}
			choiceUI.Show(choiceCount);
		}

		public override bool Update(JobContext context)
		{
			if (choiceUI.result != 0)
			{
				// The result is read as a 1-based choice number. A result of 2 reads id2, so with
				// id2="left" the switch "left" becomes "true".
				MonoBehaviourInstance<ScenarioManager>.Instance.SetSwitch(context.GetValue("id" + choiceUI.result), "true");
				return true;
			}
			return false;
		}

		public override void Release()
		{
			if (choiceUI != null)
				choiceUI.Close();
		}
	}
}
