/*
 * Tweens the pooled texture named by id toward an RGB color over ms milliseconds, and Update
 * finishes once that time has passed.
 */
using UnityEngine;
using DG.Tweening;

namespace Scenario.ScenarioMethods
{
	class ImgColor : ScenarioMethod
	{
		public ImgColor ()
		{
		}
		public override string GetID ()
		{
			return "imgColor";
		}

		protected override bool IsBlockMethod ()
		{
			return false;
		}

		float endTime = 0f;
		public override void Start (JobContext context)
		{
			UITexture texture = UITexturePool.inst.GetTexture(context.GetValue("id"));

			float duration = context.GetValue<float> ("ms") * 0.001f;
			
			// Channels arrive as 0–255 integers and are cast before dividing, so 128 becomes about
			// 0.502 rather than 0 from integer division; the color's alpha is 1.
			float r = (float)context.GetValue<int> ("r")/255;
			float g = (float)context.GetValue<int> ("g")/255;
			float b = (float)context.GetValue<int> ("b")/255;
			Color color = new Color (r,g,b);
			EffectControl.Play_Color (texture.gameObject, duration, color, UITweener.Style.Once);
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
