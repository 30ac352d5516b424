/*
 * Plays a noise effect on a pooled texture for ms milliseconds. Start turns the shader's
 * _GrayScale on. Each Update then scrolls the UV rect upward and raises _Noise from 0 to the given
 * level. When the time ends, grayscale, noise and the UV rect are all reset. When the texture has
 * a draw call, its dynamic material is changed; otherwise the texture's own material is.
 */
using UnityEngine;

namespace Scenario.ScenarioMethods
{
	class Noise : ScenarioMethod
	{
		float startTime;
		float endTime;
		float duration;
		string id;
		float uvY;
		float noise;

		public Noise ()
		{
		}
		
		public override string GetID ()
		{
			return "noise";
		}
		
		protected override bool IsBlockMethod ()
		{
			return false;
		}
		
		public override void Start (JobContext context)
		{
			id = context.GetValue("id");
			// "speed" is the final UV y offset reached at the end, not a rate.
			uvY = context.GetValue<float> ("speed");
			noise = context.GetValue<float> ("level");

			UITexture texture = UITexturePool.inst.GetTexture(id);

			if(texture.drawCall == null)
				texture.material.SetFloat("_GrayScale", 1f);
			else
				texture.drawCall.dynamicMaterial.SetFloat("_GrayScale", 1f);

			duration = context.GetValue<float>("ms") * 0.001f;
			endTime = Time.time + duration;
			startTime = Time.time;
		}
		
		public override bool Update (JobContext context)
		{
			UITexture texture = UITexturePool.inst.GetTexture(id);
			if(endTime <= Time.time)
			{
				if(texture.drawCall == null)
					texture.material.SetFloat("_GrayScale", 0f);
				else
					texture.drawCall.dynamicMaterial.SetFloat("_GrayScale", 0f);
				// The full 0..1 UV rect is restored so the image is no longer shifted.
				texture.uvRect = new Rect(0, 0, 1, 1);
				if(texture.drawCall == null)
					texture.material.SetFloat("_Noise", 0f);
				else
					texture.drawCall.dynamicMaterial.SetFloat("_Noise", 0f);
				return true;
			}

			float time = (Time.time - startTime)/duration;
			// E.g. speed=0.5 halfway through gives a y offset of 0.25.
			texture.uvRect = new Rect 	(0, Mathf.Lerp(0, uvY, time), 1, 1);
			if(texture.drawCall == null)
				texture.material.SetFloat("_Noise", Mathf.Lerp(0, noise, time));
			else
				texture.drawCall.dynamicMaterial.SetFloat("_Noise", Mathf.Lerp(0, noise, time));
			return false;
		}
	}
}
