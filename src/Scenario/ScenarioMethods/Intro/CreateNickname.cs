/*
 * Holds the scenario until the player has a nickname. If the nickname is empty, Start opens the
 * popup, and Update waits for the UI's nicknameFinish flag. If a nickname already exists, it
 * finishes at once. The UI prefab is created once into static fields shared by every instance, and
 * Release destroys it.
 */
using UnityEngine;
using ScenarioUI;
namespace Scenario.ScenarioMethods.Intro
{
	class CreateNickname : ScenarioMethod
	{
		static GameObject prefab;
		static CreateNicknameUI createNicknameUI;
		public CreateNickname()
		{
			// The static check keeps later instances from creating a second copy of the UI.
			if(prefab == null) {
				prefab = Object.Instantiate(Resources.Load("PoolPrefab/Scenario/Intro/CreateNicknameUI")) as GameObject;
				prefab.transform.parent = ScenarioManager.Instance.transform;
				prefab.transform.localScale = Vector3.one;
				prefab.name = "CreateNicknameUI";
	            createNicknameUI = GameUtil.Bind<CreateNicknameUI>(ScenarioManager.Instance.transform, "CreateNicknameUI");
			}			
		}
		
		public override string GetID()
		{
			return "createNickname";
		}
		
		protected override bool IsBlockMethod ()
		{
			return true;
		}

		bool isSkip;
		public override void Start (JobContext context)
		{
			if (string.IsNullOrEmpty (LobbyResult.user.nickname)) {
				createNicknameUI.OnClickShowNickNamePopUp ();
			} else {
				isSkip = true;
			}
		}

		public override bool Update (JobContext context)
		{
			if(isSkip)
				return true;
			if (createNicknameUI.nicknameFinish) {
				// Clearing the flag means a later run waits for a new confirmation.
				createNicknameUI.nicknameFinish = false;
				return true;
			}
			return false;
		}

		public override void Release ()
		{
			Object.Destroy (prefab);
		}
	}
}
