/*
 * Block step that drives a shared tutorial cursor. The first instance creates a Cursor prefab,
 * binds its CursorUI in static fields and registers it with the scenario manager. Start issues one
 * command chosen by "type" and stores an end time. Update waits until that time, or, for "click",
 * until CursorUI.ClickEnd returns true.
 */
using UnityEngine;

namespace Scenario.ScenarioMethods.Tutorial
{
	// name="cursor" kind="block" dc="커서 조작"
	// command attr="type" member="커서 조작 타입 'move' 'caption' 'click' 'effect' 'show' 'hide' 중 한가지"
	// command attr="ms" member="이동 시 이동하는 시간"
	// command attr="x,y" dc="이동 할 위치"
	// command attr="text" dc="표시 문구"
	internal class Cursor : ScenarioMethod
	{
		private static GameObject prefab;
		private static CursorUI cursorUI;
		private string type;
		private float endTime;

		public Cursor() : base()
		{
			if (prefab == null)
			{
                prefab = Object.Instantiate(Resources.Load("PoolPrefab/Scenario/Tutorial/Cursor")) as GameObject;
                prefab.transform.parent = MonoBehaviourInstance<ScenarioManager>.Instance.transform;
				prefab.transform.localScale = Vector3.one;
				prefab.transform.localPosition = new Vector3(-640.0f, 360.0f, 0.0f);
				prefab.name = "Cursor";
				cursorUI = GameUtil.Bind< CursorUI>(MonoBehaviourInstance<ScenarioManager>.Instance.transform, "Cursor");
                MonoBehaviourInstance<ScenarioManager>.inst.managed.Add(prefab);
			}
		}

		public override string GetID()
		{
			return "cursor";
		}

		protected override bool IsBlockMethod()
		{
			return true;
		}

		public override void Start(JobContext context)
		{
			// This local holds a duration in seconds; it becomes an absolute deadline in the field
			// at the end. Types that set no duration leave it at 0, so Update completes on its
			// first check.
			float endTime = 0.0f;
			type = context.GetValue("type");
			switch (type)
			{
				case "move":
					endTime = (float)context.GetValue<float>("ms") * 0.001f;
					// 특별 이동
					if (string.IsNullOrEmpty(context.GetValue("special")) != true)
					{
						// A special move places the cursor on a four-column grid, indexed by the
						// "index" switch that the navigator branch of ingameContextControl writes.
						// For index 5: column 1, row 1, so x = 420 + 160 = 580 and y = -(300 +
						// 130) = -430.
						int startX = 420;
						int colSize = 160;
						int startY = 300;
						int rowSize = 130;
						int index = System.Convert.ToInt32(MonoBehaviourInstance<ScenarioManager>.inst.GetSwitch("index"));
						cursorUI.Move(startX + ((index % 4) * colSize), -(startY + ((index / 4) * rowSize)), endTime);
					}
					else
						cursorUI.Move(context.GetValue<float>("x"), -context.GetValue<float>("y"), endTime);
				break;

				case "caption":
					cursorUI.SetCaption(context.GetValue("text"));
				break;

				case "click":
					cursorUI.ClickReady();
					break;

				case "effect":
					cursorUI.PlayEffect();
				break;

				case "show":
					cursorUI.SetAlpha(1.0f);
					endTime = 0.3f;
				break;

				case "hide":
					cursorUI.SetAlpha(0.0f);
					endTime = 0.3f;
				break;
			}

			this.endTime = Time.time + endTime;
		}

		public override bool Update(JobContext context)
		{
			if (type == "click")
			{
				return cursorUI.ClickEnd();
			}
			else if (endTime <= Time.time)
				return true;

			return false;
		}

		public override void Release()
		{
			Object.Destroy(prefab);
		}
	}
}
