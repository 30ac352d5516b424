/*
 * Blocks the scenario for the number of milliseconds in the context's ms value, measured against
 * Time.time.
 */
using UnityEngine;

namespace Scenario.ScenarioMethods
{
	class Wait : ScenarioMethod
	{
		private float endTime;

		public Wait()
		{ }

		public override string GetID()
		{
			return "wait";
		}

		protected override bool IsBlockMethod()
		{
			return true;
		}

		public override void Start(JobContext context)
		{
			// The ms value is scaled to seconds, so 1500 gives 1.5; Update finishes on the first
			// frame where Time.time reaches endTime.
			float delaySecond = context.GetValue<float>("ms") * .001f;
			endTime = Time.time + delaySecond;
		}

		public override bool Update(JobContext context)
		{
			if (endTime <= Time.time)
			{
				return true;
			}

			return false;
		}
	}
}
