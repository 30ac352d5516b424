/*
 * Sets the pooled texture's depth to z at once, then tweens its local position to (x, -y) over ms
 * milliseconds with DOTween; Update finishes when the time is up.
 */
using UnityEngine;
using DG.Tweening;

namespace Scenario.ScenarioMethods
{
	class ImgMove : ScenarioMethod
	{
		public ImgMove()
		{
		}

		public override string GetID ()
		{
			return "imgMove";
		}

		protected override bool IsBlockMethod ()
		{
			return false;
		}

		float endTime = 0f;
		public override void Start (JobContext context)
		{
			UITexture texture = UITexturePool.inst.GetTexture(context.GetValue("id"));
            texture.depth = context.GetValue<int>("z");
			float duration = context.GetValue<float> ("ms") * 0.001f;
			// y is negated to match the downward coordinates used by Img.
			texture.transform.DOLocalMove(new Vector3(context.GetValue<float>("x"), -context.GetValue<float>("y"), 0), duration);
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
