/*
 * Fades the pooled texture named by id toward alpha "a" over ms milliseconds, and Update finishes
 * once that time has passed.
 */
using UnityEngine;
using DG.Tweening;

namespace Scenario.ScenarioMethods
{
	class ImgAlpha : ScenarioMethod
	{
		public ImgAlpha ()
		{
		}
		public override string GetID ()
		{
			return "imgAlpha";
		}

		protected override bool IsBlockMethod ()
		{
			return false;
		}

		float endTime = 0f;
		public override void Start (JobContext context)
		{
			UITexture texture = UITexturePool.inst.GetTexture(context.GetValue("id"));

			// ms is converted to seconds, e.g. 500 becomes 0.5.
			float duration = context.GetValue<float> ("ms") * 0.001f;
			EffectControl.Play_Alpha (texture.gameObject, duration, context.GetValue<float> ("a"), UITweener.Style.Once);
			endTime = Time.time + duration;
		}

		public override bool Update (JobContext context)
		{
			if(endTime <= Time.time)
				return true;
			return false;
		}
	}
}
