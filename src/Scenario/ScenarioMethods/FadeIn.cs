/*
 * Fades the screen in over ms milliseconds and stays active until that time has passed.
 */
using UnityEngine;

using ScenarioUI;

namespace Scenario.ScenarioMethods
{
	class FadeIn : ScenarioMethod
	{
		private FadeUI fadeUI;
		private float endTime;

		public FadeIn()
		{
			fadeUI = GameUtil.Bind<FadeUI>(MonoBehaviourInstance<ScenarioManager>.Instance.transform, "Fade");
		}

		public override string GetID()
		{
			return "fadeIn";
		}

		protected override bool IsBlockMethod()
		{
			return false;
		}

		public override void Start(JobContext context)
		{
			// ms is in milliseconds, so 500 gives 0.5 seconds. A missing ms gives 0, and the step
			// ends on its first Update.
			float ms = context.GetValue<float>("ms") * 0.001f;

			switch (context.GetValue("type"))
			{
			case "eye":
				fadeUI.EyeFadeOut(ms);
				fadeUI.Fade(0, 0);
				break;
			case "nomal":
			// Any type other than "eye", including no type, fades normally and resets the eye
			// effect at once.
			default:
				fadeUI.Fade(0, ms);
				fadeUI.EyeFadeOut(0);
				break;
			}

			// The step does not block, so later steps start in the same frame. The line's next
			// batch still waits for this time, because the step stays counted in ActiveCount.
			endTime = Time.time + ms;
		}

		public override bool Update(JobContext context)
		{
			if (endTime <= Time.time)
				return true;
			return false;
		}
	}
}
