/*
 * Shakes the scenario manager vertically for ms milliseconds, and ends by putting the manager back
 * at the origin.
 */
using UnityEngine;
using Scenario.ScenarioMethods;
namespace Scenario.ScenarioMethods
{
	class Shake : ScenarioMethod
	{
		float duration;
		float startTime;
		float endTime;
		float fq;
		float speed;
		int level;

		public Shake ()
		{
		}
		
		public override string GetID ()
		{
			return "shake";
		}
		
		protected override bool IsBlockMethod ()
		{
			return false;
		}
		
		public override void Start (JobContext context)
		{
			duration = context.GetValue<float> ("ms") * 0.001f;
			startTime = Time.time;
			endTime = Time.time + duration;
			fq = context.GetValue<float> ("fq");
			speed = context.GetValue<float> ("speed");
			level = context.GetValue<int> ("level");
		}
		
		public override bool Update (JobContext context)
		{
			if(endTime <= Time.time)
			{
				// Resetting to zero keeps the manager from staying offset after the shake ends.
				MonoBehaviourInstance<ScenarioManager>.Instance.transform.localPosition = Vector3.zero;
				return true;
			}
			
			float time = Time.time - startTime;  
			
			float shakeX = 0;            
			// Damped sine: amplitude 10·level halves every 1/speed seconds; e.g. level=2, speed=1
			// gives an envelope of 10 units at t=1.
			float shakeY = Mathf.Sin(time * fq) * Mathf.Pow(0.5f, time * speed) * 10 * level;        
			MonoBehaviourInstance<ScenarioManager>.Instance.transform.localPosition = new Vector3(shakeX, shakeY, 0);
			return false;
		}
	}
}
