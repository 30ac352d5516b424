/*
 * Fades the screen out over ms milliseconds. Type "eye" uses the eye effect, and any other type
 * uses a plain fade.
 */
using UnityEngine;
using ScenarioUI;

namespace Scenario.ScenarioMethods
{
	class FadeOut : ScenarioMethod
	{
		private FadeUI fadeUI;
		private float endTime;

		public FadeOut()
		{
			fadeUI = GameUtil.Bind<FadeUI>(MonoBehaviourInstance<ScenarioManager>.Instance.transform, "Fade");
		}

		public override string GetID()
		{
			return "fadeOut";
		}

		protected override bool IsBlockMethod()
		{
			return false;
		}

		public override void Start(JobContext context)
		{
			float ms = context.GetValue<float>("ms") * 0.001f;
			
			switch (context.GetValue("type"))
			{
			case "eye":
				fadeUI.EyeFadeIn(ms);
				break;
			case "nomal":
			default:
				fadeUI.Fade(1, ms);
				break;
			}

			endTime = Time.time + ms;
		}

		public override bool Update(JobContext context)
		{
			// At the end, both effects are set to their end values with zero duration, whichever
			// type ran. An ms of 1500 ends the step 1.5 seconds after Start.
			if (endTime <= Time.time)
			{
				fadeUI.Fade(1, 0);
				fadeUI.EyeFadeIn(0);
				return true;
			}
			return false;
		}
	}
}
