/*
 * Rotates the pooled texture named by id to an absolute z angle of -r degrees over ms milliseconds
 * using DOTween, and Update finishes when that time has passed.
 */
using UnityEngine;
using DG.Tweening;

namespace Scenario.ScenarioMethods
{
	class ImgRotate : ScenarioMethod
	{
		public ImgRotate ()
		{
		}
		public override string GetID ()
		{
			return "imgRotate";
		}

		protected override bool IsBlockMethod ()
		{
			return false;
		}

		float endTime = 0f;
		public override void Start (JobContext context)
		{
			UITexture texture = UITexturePool.inst.GetTexture(context.GetValue("id"));

			int r = context.GetValue<int> ("r");
			float duration = context.GetValue<float> ("ms") * 0.001f;
			// The angle is negated, so a positive r turns the image clockwise on screen.
			texture.transform.DOLocalRotate(new Vector3(0, 0, -r), duration, RotateMode.Fast);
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
