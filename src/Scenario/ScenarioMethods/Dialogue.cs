/*
 * Shows a dialogue line with a speaker name and text, plus an optional face and screen position.
 * It blocks its line until the shared DialogueUI returns to Idle or its zero state.
 */
using UnityEngine;
using ScenarioUI;

namespace Scenario.ScenarioMethods
{
	class Dialogue : ScenarioMethod
	{
		private static DialogueUI dialogueUI;

		public Dialogue()
		{
			if (dialogueUI == null)
			{
				dialogueUI = GameUtil.Bind<DialogueUI>(MonoBehaviourInstance<ScenarioManager>.Instance.transform, "Dialogue");
				dialogueUI.Init();
			}
		}
		
		public override string GetID()
		{
			return "dialogue";
		}

		protected override bool IsBlockMethod()
		{
			return true;
		}
		
		public override void Start(JobContext context)
		{
			// The position is applied only when both x and y are present, and each is converted to
			// float.
			if (context.GetValue("x") != null && context.GetValue("y") != null)
			{
				dialogueUI.SetPosition(new Vector2(context.GetValue<float>("x"), context.GetValue<float>("y")));
			}
			if (context.GetValue("face") != null)
			{
				dialogueUI.SetFace(context.GetValue("face"));
			}

			dialogueUI.SetDialogue(context.GetValue("name"), context.GetValue("text"));
		}

		public override bool Update(JobContext context)
		{
			if (dialogueUI.GetState() == DialogueUI.State.Idle || dialogueUI.GetState() == 0)
				return true;

			return false;
		}

		public override void Release()
		{
			if (dialogueUI != null)
			{
				dialogueUI.Clear();
				// Clearing the static reference makes the next constructed Dialogue bind and Init
				// the UI again. ReloadScenarios calls ClearContext before Init, so the
				// registration pass in Init rebinds it.
				dialogueUI = null;
			}
		}
	}
}
