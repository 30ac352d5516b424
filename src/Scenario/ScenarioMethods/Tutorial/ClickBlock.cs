/*
 * Block step that toggles a full-screen click blocker. The first instance builds a ClickBlock
 * panel, keeps it in static fields shared by all instances, and registers it in the scenario
 * manager's managed list. Start then shows or hides the blocker and, in the same step, locks or
 * unlocks touch gestures and inventory rotation.
 */
using UnityEngine;

namespace Scenario.ScenarioMethods.Tutorial
{
	// name="clickBlock" kind="block" dc="클릭 가능여부에 대한 설정"
	// command attr="enable" member="'true' 또는 'false'"
	internal class ClickBlock : ScenarioMethod
	{
		private static GameObject prefab;
		private static UIPanel blockUI;
		private static NavigatorTargetList navigator;
		private bool isEnable = true;

		public ClickBlock() : base()
		{
			// The static fields outlive each instance, so the prefab is created only while none
			// exists; once Release destroys it, Unity's null comparison becomes true and the next
			// constructor rebuilds and rebinds it.
			if (prefab == null)
			{
                prefab = Object.Instantiate(Resources.Load("PoolPrefab/Scenario/Tutorial/ClickBlock")) as GameObject;
                prefab.transform.parent = MonoBehaviourInstance<ScenarioManager>.Instance.transform;
				prefab.transform.localScale = Vector3.one;
				prefab.name = "ClickBlock";
                blockUI = GameUtil.Bind<UIPanel>(MonoBehaviourInstance<ScenarioManager>.Instance.transform, "ClickBlock");
                navigator = GameUtil.Bind<NavigatorTargetList>(MonoBehaviourInstance<Ingame_TreeNavigator>.inst.transform, "select");
                MonoBehaviourInstance<ScenarioManager>.inst.managed.Add(prefab);
			}
		}

		public override string GetID()
		{
			return "clickBlock";
		}

		protected override bool IsBlockMethod()
		{
			return true;
		}

		public override void Start(JobContext context)
		{
			// Only the exact string "true" enables blocking; any other value, such as "True",
			// disables it.
			isEnable = (context.GetValue("enable") == "true");

			switch (isEnable)
			{

			case true:
				blockUI.alpha = 1.0f;
				if (MonoBehaviourInstance<InventoryRotate>.inst != null)
				{
					MonoBehaviourInstance<InventoryRotate>.inst.SetRotateStatus(false);
				}
				TouchGesture.gestureLock = true;
				break;

			case false:
				blockUI.alpha = 0.0f;
				if (MonoBehaviourInstance<InventoryRotate>.inst != null)
				{
					MonoBehaviourInstance<InventoryRotate>.inst.SetRotateStatus(true);
				}
				TouchGesture.gestureLock = false;
				break;
			}
		}

		public override void Release()
		{
			Object.Destroy(prefab);
		}
	}
}
