/*
 * Stops the background music when the step starts. The step does not block and finishes on its
 * first Update.
 */
using UnityEngine;

namespace Scenario.ScenarioMethods
{
	class BgmOff : ScenarioMethod
	{
		public override string GetID()
		{
			return "bgmOff";
		}
		
		protected override bool IsBlockMethod()
		{
			return false;
		}
		
		public override void Start(JobContext context)
		{
			// command bgm stop
			SoundManager.Instance.StopSoundBGM();
		}
		
		public override bool Update(JobContext context)
		{

			return true;
		}
	}
}
