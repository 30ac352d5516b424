/*
 * Block step that prints one line to the action log: the "text" attribute is run through
 * Korean.ReplaceJosa and handed to the first ActionLogUI found in the scene, and Update reports
 * completion at once.
 */
using UnityEngine;

namespace Scenario.ScenarioMethods.Tutorial
{
	// name="actionLog" kind="block" dc="행동로그 출력"
	// command attr="text" dc="출력 문자열"
	internal class ActionLog	: ScenarioMethod
	{
		private ActionLogUI actionLogUI;

		public ActionLog() : base()
		{
		}

		public override string GetID()
		{
			return "actionLog";
		}

		protected override bool IsBlockMethod()
		{
			return true;
		}

		public override void Start(JobContext context)
		{
			string text = null;
			// If processing the text throws, the exception is logged and nothing is shown, but
			// Update still returns true, so the scenario moves on.
			try
			{
				text = Korean.ReplaceJosa(context.GetValue("text"));
			}
			catch (System.Exception e)
			{
				ArchLogger.Exception(e);
				return;
			}

			if (actionLogUI == null)
				actionLogUI = UnityEngine.Object.FindObjectOfType<ActionLogUI>();
			if (actionLogUI == null)
				return;

			actionLogUI.showLog(AllLogType.LOG, text, string.Empty);
		}

		public override bool Update(JobContext context)
		{
			return true;
		}
	}
}
