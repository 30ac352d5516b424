using UnityEngine;

namespace Scenario.ScenarioMethods.Tutorial
{
	// name="contextWait" kind="block" execute="prePanelTransition" dc="해당 컨텐츠가 진행되고 있는지의 여부를 리턴한다."
	// command attr="type" member="switch : 스위치가 off,on 되었는지|curField : 현재 지역 |equip : 착용했는지| item : 가지고 있는지| itemPopupState : 아이템 팝업 ui의 상태 open,close| makeItemPopupState : 재료아이템 팝업 ui의 상태 open,close | miniMapState : 미니맵 팝업 ui의 상태 open,close | characterInfoState : 캐릭터 정보 팝업 ui의 상태 open,close | gameStatus : 게임상태 idle,playing | handItem : 손에 장착된 아이템 itemCode | isSafeField : 안전 지역인지 | 체력이 가득찼는지 healthMax| 체력이 낮은지 healthLow| 스테미나가 낮은지 staminaLow"
	// command attr="id" member="스위치의 id"
	// command attr="value" member="성공으로 간주하는 값"
	// command attr="ms" member="남은 시간"
	// command attr="condition" member="비교조건 : equal(같다) | not(같지않다)"
	internal class ContextWait : ScenarioMethod
	{
		private string value;
		private string value2;
		private string type;
		private string condition;
		private string offSwitch;
		private float duration;
		private float endTime;

		public ContextWait() : base()
		{
		}

		public override string GetID()
		{
			return "contextWait";
		}

		protected override bool IsBlockMethod()
		{
			return true;
		}

		public override void Start(JobContext context)
		{
			if (context.GetValue("ms") != null)
			{
				duration = context.GetValue<float>("ms") * 0.001f;
				endTime = UnityEngine.Time.time + duration;
			}
			type = context.GetValue("type");
			condition = context.GetValue("condition");
			value = context.GetValue("value");
			offSwitch = context.GetValue("offSwitch");
		}

		public override bool Update(JobContext context)
		{
			switch (type)
			{
				case "switch":
					value2 = MonoBehaviourInstance<ScenarioManager>.Instance.GetSwitch(context.GetValue("id"));
					break;

				case "curField":
					value2 = Ingame.inst.player.currentFieldType.ToString();
					break;

				case "equip":
					value2 = (Ingame.inst.player.equipments.HaveItem(context.GetValue<int>("value")) == true) ? context.GetValue("value") : "0";
					break;

				case "item":
					value2 = (Ingame.inst.player.inventory.HaveItem(context.GetValue<int>("value")) == true) ? context.GetValue("value") : "0";
					break;

				case "itemPopupState":
					value2 = Ingame_Panel<Ingame_ItemPopup>.inst.IsOpened() == false ? "close" : "open";
					value = "open";
					break;

				case "makeItemPopupState":
					value2 = Ingame_Panel<Ingame_MakeItem>.inst.IsOpened() == false ? "close" : "open";
					value = "open";
					break;

				case "miniMapState":
					value2 = Ingame_Panel<Ingame_MiniMap>.inst.IsOpened() == false ? "close" : "open";
					value = "open";
					break;

				case "characterInfoState":
					value2 = Ingame_Panel<Ingame_CharInfo>.inst.IsOpened() == false ? "close" : "open";
					value = "open";
					break;

				case "gameStatus":
					value2 = Ingame.inst.game.gameStatus.ToString().ToLower();
					break;

				case "handItem":
					value2 = Ingame_Panel<Ingame_ItemPopup>.inst.GetHandItem(string.Empty).item.ToString();
					break;

				case "isSafeField":
					value2 = (Ingame.inst.game.IsRestrictedField(Ingame.inst.player.currentFieldType) == false && Ingame.inst.game.IsWarningField(Ingame.inst.player.currentFieldType) == false) ? "true" : "false";
					break;

				case "healthMax":
					value2 = (Ingame.inst.player.ability.health >= Ingame.inst.player.ability.maxHealth) ? "true" : "false";
					break;

				case "healthLow":
					value2 = (Ingame.inst.player.ability.health < 30.0f) ? "true" : "false";
					value = "true";
					break;

				case "staminaLow":
					value2 = (Ingame.inst.player.ability.stamina < 20.0f) ? "true" : "false";
					value = "true";
					break;

				default:
					ArchLogger.Error("[ContextWait] 적합하지 않은 타입 {0}", type);
					return true;
			}

			if (endTime > 0 && endTime <= Time.time)
			{
				SetSwitch(context.GetValue("switch"), false);
				return true;
			}

			switch (condition)
			{
				case "equal":
				if (value.Equals(value2) == true)
				{
					if (type.Equals("switch") == false)
					{
						SetSwitch(context.GetValue("switch"), true);
					}
					return true;
				}
				break;

				case "not":
				if (value.Equals(value2) == false)
				{
					if (type.Equals("switch") == false)
					{
						SetSwitch(context.GetValue("switch"), true);
					}
					return true;
				}
				break;

				default:
				ArchLogger.Error("[ContextWait] 적합하지 않은 비교자 {0}", context.GetValue("condition"));
				return true;
			}

			return false;
		}

		private void SetSwitch(string swt, bool value)
		{
			if (swt != null)
			{
				MonoBehaviourInstance<ScenarioManager>.Instance.SetSwitch(swt, value == true ? "true" : "false");
			}
		}
	}
}
