/*
 * Resizes the pooled texture from its current size to a target size over ms milliseconds. The
 * resize runs frame by frame rather than through a tween: Start records the original and target
 * sizes, and Update interpolates between them. When the time ends, Update snaps the texture to the
 * exact target.
 */
using UnityEngine;
using DG.Tweening;

namespace Scenario.ScenarioMethods
{
	class ImgSize : ScenarioMethod
	{
		float oriWidth = 0.0f, oriHeight = 0.0f;
		float width = 0.0f, height = 0.0f;
		float startTime = 0f;
		float endTime = 0f;
		float duration = 0f;

		public ImgSize ()
		{
		}
		public override string GetID ()
		{
			return "imgSize";
		}

		protected override bool IsBlockMethod ()
		{
			return false;
		}

		public override void Start (JobContext context)
		{
			UITexture texture = UITexturePool.inst.GetTexture(context.GetValue("id"));

			duration = context.GetValue<float> ("ms") * 0.001f;
			oriWidth = texture.width;
			oriHeight = texture.height;

			// Unless absolute is "true", targets are integer percentages of the source image, e.g.
			// 200x100 with width=150 gives 300.
			if(context.GetValue("absolute") != "true")
			{
				width  = texture.mainTexture.width * context.GetValue<int> ("width")  / 100;
				height = texture.mainTexture.height * context.GetValue<int> ("height") / 100;
			}
			else
			{
				width  = context.GetValue<int> ("width");
				height = context.GetValue<int> ("height");
			}
			startTime = Time.time;
			endTime = Time.time + duration;
		}

		public override bool Update (JobContext context)
		{
			if(endTime <= Time.time)
			{
				// The final set guarantees the exact target, since the last interpolated frame may
				// stop short of it.
				UITexturePool.inst.GetTexture(context.GetValue("id")).SetDimensions((int)width, (int)height);
				return true;
			}

			// time runs from 0 to 1 across the duration, and Mathf.Lerp clamps values past 1.
			float time = (Time.time - startTime) / duration;
			UITexture texture = UITexturePool.inst.GetTexture(context.GetValue("id"));
			texture.SetDimensions((int)Mathf.Lerp(oriWidth, width, time), (int)Mathf.Lerp(oriHeight, height, time));
			return false;
		}
	}
}
