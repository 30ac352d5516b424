/*
 * Turns a tutorial health warning on or off through a shared AssertUI for the "health" type, and
 * finishes as soon as it is started.
 */
using UnityEngine;

namespace Scenario.ScenarioMethods.Tutorial
{
	public class TutoAssertEffect : ScenarioMethod
	{
		static GameObject prefab;
		static ScenarioUI.AssertUI assertUI;

		/// <summary>
		/// The prefab is static, so only the first instance creates it. It is placed at (-640, 360)
		/// under the ScenarioManager and added to its managed list, and assertUI is then bound by
		/// the name "Assert" assigned just before.
		/// </summary>
		public TutoAssertEffect()
    {
			if (prefab == null)
			{
				prefab = Object.Instantiate(Resources.Load("PoolPrefab/Scenario/Tutorial/Assert")) as GameObject;
				prefab.transform.parent = MonoBehaviourInstance<ScenarioManager>.Instance.transform;
				prefab.transform.localScale = Vector3.one;
				prefab.transform.localPosition = new Vector3(-640f, 360f, 0f);
				prefab.name = "Assert";
				assertUI = GameUtil.Bind<ScenarioUI.AssertUI>(MonoBehaviourInstance<ScenarioManager>.inst.transform, "Assert");
				assertUI = GameUtil.Bind<ScenarioUI.AssertUI>(MonoBehaviourInstance<ScenarioManager>.inst.transform, "Assert");
				MonoBehaviourInstance<ScenarioManager>.inst.managed.Add(prefab);
			}
    }

		public override string GetID()
		{
			return "tutoAssertEffect";
		}

		protected override bool IsBlockMethod()
		{
			return true;
		}

		public override void Start(JobContext context)
		{
			switch (context.GetValue("type"))
			{
				case "health":
					ArchLogger.DebugHighlight("assert : {0} enable : {1}", assertUI, context.GetValue("enable"));
					// Only the exact string "true" enables the warning; any other value, or a
					// missing one, disables it.
					assertUI.SetHealthAssert(context.GetValue("enable") == "true" ? true : false);
					break;
				default:
					ArchLogger.Error("[TutoAssertEffect] 적합하지 않은 타입 {0}", context.GetValue("type"));
					break;
			} 
		}

		public override bool Update(JobContext context)
		{
			return true;
		}

		public override void Release()
		{
			assertUI.Hide();
			Object.Destroy(assertUI.gameObject);
		}	
	}
}
