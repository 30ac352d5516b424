/*
 * Changes the fog colour to the r, g and b attributes over ms milliseconds. It stays active until
 * the time passes without blocking later steps.
 */
using UnityEngine;
using ScenarioUI;

namespace Scenario.ScenarioMethods
{
	class FogColor : ScenarioMethod
	{
		private FogUI fogUI;
		private float endTime;

		public FogColor()
		{
			fogUI = GameUtil.Bind<FogUI>(MonoBehaviourInstance<ScenarioManager>.Instance.transform, "Fog");
		}

		public override string GetID()
		{
			return "fogColor";
		}

		protected override bool IsBlockMethod()
		{
			return false;
		}

		public override void Start(JobContext context)
		{
			float dur = context.GetValue<float>("ms") * 0.001f;
			// Channels are read as integers from 0 to 255 and scaled to the range 0 to 1, so r=128
			// gives about 0.502. A value with a decimal point fails conversion and throws, and
			// ReadJob logs the exception.
			float r = context.GetValue<int>("r") / 255.0f;
			float g = context.GetValue<int>("g") / 255.0f;
			float b = context.GetValue<int>("b") / 255.0f;
			fogUI.FogColor(new Color(r, g, b), dur);
			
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
