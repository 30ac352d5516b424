/*
 * Runs its child elements as a new line only when the switch named by its switch attribute is
 * "true". It then blocks its parent line until that child line is empty and idle. If the switch is
 * unset or not "true", it finishes at once.
 */
namespace Scenario.ScenarioMethods
{
	class Condition : ScenarioMethod
	{
		private JobQueue queue;

		public override string GetID()
		{
			return "condition";
		}

		protected override bool IsBlockMethod()
		{
			return true;
		}

		public override void Start(JobContext context)
		{
			string switchOn = context.GetValue("switch");
			string switchValue = MonoBehaviourInstance<ScenarioManager>.Instance.GetSwitch(switchOn);

			if (switchValue == "true")
			{
				queue = new JobQueue(context.GetJobNode());
				MonoBehaviourInstance<ScenarioManager>.Instance.BindQueue(queue);
			}
		}

		public override bool Update(JobContext context)
		{
			if (queue == null || (queue.Count == 0 && queue.ActiveCount == 0))
				return true;

			return false;
		}
	}
}
