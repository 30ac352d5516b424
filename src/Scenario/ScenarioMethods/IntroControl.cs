/*
 * Drives the intro sequence according to the "type" value. "start" sets the title, begins the
 * intro direction and finishes on the first Update. "wait" holds until the intro is no longer
 * directing. "waitNormalGame" holds until an IntroEffect instance exists and has stopped playing.
 * Any other type never finishes.
 */
using UnityEngine;
using Scenario.ScenarioMethods;
using ScenarioUI;
namespace Scenario.ScenarioMethods
{
	class IntroControl : ScenarioMethod
	{
		IntroUI intro;
		public IntroControl ()
		{
			intro = GameUtil.Bind<IntroUI>(ScenarioManager.Instance.transform, "Intro");
		}

		public override string GetID ()
		{
			return "introControl";
		}

		protected override bool IsBlockMethod ()
		{
			return true;
		}

		public override void Start (JobContext context)
		{
			switch(context.GetValue("type")) {
			case "start":
				intro.SetIntroTitle(context.GetValue ("text"));
				intro.ShowDirecting_Intro ();
				break;
			case "wait":
				break;
			}
		}

		public override bool Update (JobContext context)
		{
			switch(context.GetValue("type")) {
			case "start":
				return true;
			case "wait":
				if(!intro.isDoingDirection)
					return true;
				break;
			case "waitNormalGame":
				// The null check keeps this waiting while no IntroEffect instance exists.
				if(MonoBehaviourInstance<IntroEffect>.inst != null 
				&& !MonoBehaviourInstance<IntroEffect>.inst.isPlayingIntro)
				   return true;
				break;
			}
			return false;
		}
	}
}
