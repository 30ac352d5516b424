/*
 * Block step that edits in-game state for the tutorial, picked by "type". It can add a field to
 * the restricted or warning lists, jump the navigator to an item page, give the player an item, or
 * update battle stats. Every branch acts in Start, and Update returns true at once.
 */
using UnityEngine;
using System.Collections.Generic;
using BlackSurvival.Model;

namespace Scenario.ScenarioMethods.Tutorial
{
	// name="ingameContextControl" kind="block" dc="Ingame Context 제어"
	// command attr="type" member="fieldRestricted : 출입 금지 경고 지역 추가|fieldWill : 경계 경고 지역 추가|navigator : navigator Item page 점프|takeItem : 아이템 획득|characterUpdate : 캐릭터 스텟 갱신"
	internal class IngameContextControl : ScenarioMethod
	{
		private List<int> restricted = new List<int>();

		public IngameContextControl() : base()
		{
		}

		public override string GetID()
		{
			return "ingameContextControl";
		}

		protected override bool IsBlockMethod()
		{
			return true;
		}

		public override void Start(JobContext context)
		{
			switch (context.GetValue("type"))
			{
				case "fieldRestricted":
					// The list from GetRestrictedFieldTypes gets one more field and is passed back
					// through SetFieldInfo. A "num" of "cur" is first rewritten in the context to
					// the player's current field number, so GetValue<int> can read it.
					List<int> restricted = Ingame.inst.game.GetRestrictedFieldTypes();
					// num="cur" 이면 현재 지역을 출입금지로 추가
					if (context.GetValue("num") == "cur")
						context.SetValue("num", Ingame.inst.player.currentFieldType.ToString());
					restricted.Add(context.GetValue<int>("num"));
					Ingame.inst.game.SetFieldInfo(restricted);
				break;
				case "fieldWill":
					List<int> willFields = Ingame.inst.game.GetWarningFieldTypes();
					if (context.GetValue("num") == "cur")
					{
						context.SetValue("num", Ingame.inst.player.currentFieldType.ToString());
					}

					willFields.Add(context.GetValue<int>("num"));
					Ingame.inst.game.SetFieldInfo(null, willFields);

					// After the warning list grows, the restriction alert is refreshed from
					// whether the player now stands in a warning field, but only if the effect
					// panel exists.
					if (Ingame_Panel<EffectManager>.inst != null)
						Ingame_Panel<EffectManager>.inst.SetRestrictionAlert(Ingame.inst.player.IsInWarningField());
				break;
				case "navigator":
					NavigatorTargetList navigator = GameUtil.Bind<NavigatorTargetList>(MonoBehaviourInstance<Ingame_TreeNavigator>.inst.transform, "select");
					// The page index returned by SetItemPage is stored as the "index" switch,
					// which the cursor step's special move reads to position itself.
					if (context.GetValue("itemCode") != null)
						MonoBehaviourInstance<ScenarioManager>.inst.SetSwitch("index", navigator.SetItemPage(System.Convert.ToInt32(context.GetValue("itemCode"))).ToString());
				break;
				case "takeItem":
				{
					FieldItem item = new FieldItem();
					item.item = context.GetValue<int>("itemCode");
					item.quantity = context.GetValue<int>("quantity");
					(Ingame.inst.player as ScenarioPlayerContext).AddItem(item);
					MonoBehaviourInstance<InventoryRotate>.Instance.SetInventoryPosition(Ingame_Panel<Ingame_Basic>.inst.GetSelectItemNumber(item.item));
				}
				break;
				case "characterUpdate":
					Ingame.inst.player.UpdateBattleAbility(context.GetValue<float>("offence"), context.GetValue<float>("deffence"));
				break;
			}
		}

		public override bool Update(JobContext context)
		{
			return true;
		}
	}
}
