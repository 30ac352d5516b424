/*
 * Moves the fog alpha to the value of the a attribute over ms milliseconds. It stays active until
 * then without blocking later steps in its line.
 */
using UnityEngine;
using ScenarioUI;

namespace Scenario.ScenarioMethods
{
	class FogAlpha : ScenarioMethod
	{
		private FogUI fogUI;
		private float endTime;

		public FogAlpha()
		{
			fogUI = GameUtil.Bind<FogUI>(MonoBehaviourInstance<ScenarioManager>.Instance.transform, "Fog");
		}

		public override string GetID()
		{
			return "fogAlpha";
		}

		protected override bool IsBlockMethod()
		{
			return false;
		}

		public override void Start(JobContext context)
		{
			// An ms of 2000 gives a 2 second change, and a missing a gives a target alpha of 0.
			float dur = context.GetValue<float>("ms") * 0.001f;
			fogUI.FogAlpha(context.GetValue<float>("a"), dur);

			endTime = Time.time + dur;
		}

		public override bool Update(JobContext context)
		{
			if (endTime <= Time.time)
				return true;

			return false;
		}
	}
}
