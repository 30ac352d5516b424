/*
 * Plays a sound effect by parsing "src" as a SoundFXType name and passing it to SoundManager;
 * Enum.Parse throws on an unknown name. The command finishes on its first Update.
 */
using UnityEngine;
using Scenario.ScenarioMethods;

namespace Scenario.ScenarioMethods
{
	class Se : ScenarioMethod
	{
		AudioSource audio;
		public Se ()
		{
			audio = MonoBehaviourInstance<ScenarioManager>.Instance.GetComponent<AudioSource> ();
		}
		
		public override string GetID ()
		{
			return "se";
		}
		
		protected override bool IsBlockMethod ()
		{
			return true;
		}
		
		public override void Start (JobContext context)
		{
            SoundFXType type = (SoundFXType)System.Enum.Parse(typeof(SoundFXType), context.GetValue("src"));
            SoundManager.Instance.PlaySoundFX(type);
		}

		public override bool Update (JobContext context)
		{
			return true;
		}
	}
}
