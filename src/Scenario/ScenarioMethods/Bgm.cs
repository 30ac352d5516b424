/*
 * Plays the background track named by the src attribute, written as "Map_" followed by a
 * SoundBGMType member name. The step does not block and finishes on its first Update.
 */
using UnityEngine;
namespace Scenario.ScenarioMethods
{
	class Bgm : ScenarioMethod
	{
		public override string GetID()
		{
			return "bgm";
		}

		protected override bool IsBlockMethod()
		{
			return false;
		}

		public override void Start(JobContext context)
		{
			string[] SplitString = context.GetValue("src").Split('_');
			// Only the first two parts are used, and a src without '_' does nothing. A name that
			// is not a SoundBGMType member makes Enum.Parse throw, and ReadJob logs the exception.
			if (SplitString.Length >= 2)
			{
				switch (SplitString[0])
				{
				case "Map":
					SoundManager.Instance.PlaySoundBGM((SoundBGMType)System.Enum.Parse(typeof(SoundBGMType), SplitString[1]));
					break;
				default:
					ArchLogger.Error("[ScenarioMethod.Bgm] Src 파라미터에 문제가 있습니다.");
					break;
				}
			}
		}
		
		public override bool Update(JobContext context)
		{

			return true;
		}
	}
}
