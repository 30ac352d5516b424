using UnityEngine;
using ScenarioUI;

namespace Scenario.ScenarioMethods
{
	class Conversation : ScenarioMethod
	{
		/// <summary>
		/// Shared by all Conversation instances and bound once, on the first construction.
		/// </summary>
		private static ConversationUI conversationUI;

		public Conversation()
		{
			if (conversationUI == null)
			{
				conversationUI = GameUtil.Bind<ConversationUI>(MonoBehaviourInstance<ScenarioManager>.Instance.transform, "Conversation");
			}
		}
		
		public override string GetID()
		{
			return "conversation";
		}

		protected override bool IsBlockMethod()
		{
			return true;
		}
		
		public override void Start(JobContext context)
		{
			conversationUI.SetConversation(context.GetValue("name"), context.GetValue("text"));
		}
		
		public override bool Update(JobContext context)
		{
			// Shows a named conversation line and blocks until the shared UI returns to Idle or
			// its zero state. Release closes the UI.
			if (conversationUI.GetState() == ConversationUI.State.Idle || conversationUI.GetState() == 0)
				return true;
			
			return false;
		}

		public override void Release()
		{
			if (conversationUI != null)
				conversationUI.Close();
		}
	}
}
