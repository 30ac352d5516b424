/*
 * Builds in-game action log lines from localized templates and posts them to the basic in-game
 * panel. Each Make method picks a localization key from the event kind and fills positional
 * arguments, often as colour-tagged names. It then passes them to FlushLog, which formats the
 * template, wraps it in a fixed colour tag and posts it. The class keeps no fields, so its methods
 * can be called in any order.
 */
using UnityEngine;

namespace BlackSurvival.Model
{
	public class IngameActionLogger
	{
		public IngameActionLogger()
		{
		}

		public void FlushLog(AllLogType type, string key, params object[] param)
		{
			// Arguments are positional, so a template uses {0}, {1} and so on to pick them; any
			// argument the template does not reference is ignored.
			string text = string.Format(LocalizationDB.ActionLogger(key), param);
			// An empty formatted result posts nothing.
			if (text == string.Empty)
			{
				return;
			}
			string content = string.Format("[C9C9C9]{0}[-]", text);
			// When no panel instance exists, the message is dropped without an error.
			if (Ingame_Panel<Ingame_Basic>.inst != null)
			{
				Ingame_Panel<Ingame_Basic>.inst.MakeActionLog(type, content, string.Empty);
			}
		}

		public void MakeActionLog(ActionLogSequence seq, SearchResult searchResult = null, FieldTypeData fieldData = null)
		{
			string text = string.Empty;
			string text2 = string.Empty;
			string text3 = string.Empty;
			string text4 = string.Empty;
			string text5 = string.Empty;
			bool flag = false;
			// A monster's name comes from its class data and sets flag; otherwise the enemy's
			// nickname is used.
			if (searchResult != null && searchResult.monsterClass != null)
			{
				MonsterClassData monsterClassData = GameDB.monster.FindClass(searchResult.monsterClass.Value);
				text5 = monsterClassData.GetName();
				flag = true;
			}
			else if (searchResult != null)
			{
				text5 = searchResult.enemyNickname;
			}
			text = text5;
			string key = string.Empty;
			switch (seq)
			{
			case ActionLogSequence.Trap:
				key = "action/trap_0";
				// This case reads searchResult.trap, so the caller must pass a search result that
				// holds a trap. The damage is cast to int, so 12.7 is shown as "12".
				text2 = string.Format("[{0}]{1}[-]", searchResult.trap.ItemData.GetGradeColor(false), searchResult.trap.ItemData.GetItemName());
				text4 = string.Format("{0}", (int)searchResult.damage);
				break;
			case ActionLogSequence.Move_Field:
				key = "action/movefield";
				if (fieldData == null)
				{
					ArchLogger.Error("[MakeActionLog] fieldData is null", null);
					return;
				}
				text3 = fieldData.Name;
				break;
			case ActionLogSequence.Encounter:
				key = "action/encounter";
				// Monster and player names get different colour tags, chosen by flag.
				if (!flag)
				{
					text = string.Format("[FEE3AC]{0}[-]", text5);
				}
				else
				{
					text = string.Format("[FFFFFF]{0}[-]", text5);
				}
				break;
			case ActionLogSequence.Discover:
				key = "action/discover";
				break;
			}
			// The order is fixed: name, trap item, field name, damage. Templates pick them by
			// index.
			this.FlushLog(AllLogType.LOG, key, new object[]
			{
				text,
				text2,
				text3,
				text4
			});
		}

		public void MakeNoticeLog(ActionLogSequence seq, FieldTypeData fieldData = null, EventEffectType soundType = EventEffectType.NONE)
		{
			bool flag = false;
			string text = string.Empty;
			string text2 = string.Empty;
			string text3 = string.Empty;
			string text4 = string.Empty;
			string key = string.Empty;
			// A NONE sound type is rejected before the sequence is checked.
			if (soundType == EventEffectType.NONE)
			{
				ArchLogger.Error("[MakeNoticeLog] soundType is None", null);
				return;
			}
			// Any sequence other than Sound returns without logging. Only the field name is
			// filled, at index 2.
			if (seq == ActionLogSequence.Sound)
			{
				if (fieldData == null)
				{
					ArchLogger.Error("[MakeNoticeLog] fieldData is null", null);
					return;
				}
				text3 = fieldData.Name;
				switch (soundType)
				{
				case EventEffectType.NOISY:
					key = "notice/fuss";
					break;
				case EventEffectType.SCREAM:
					key = "notice/scream";
					break;
				case EventEffectType.GUN_SHOT_SOUND:
					key = "notice/gunshot";
					break;
				// Any other sound type sets flag, and nothing is logged.
				default:
					flag = true;
					break;
				}
				if (flag)
				{
					return;
				}
				this.FlushLog(AllLogType.LOG, key, new object[]
				{
					text,
					text2,
					text3,
					text4
				});
			}
		}

		public void MakeUseItemLog(ItemData useItemdata, FieldTypeData fieldData = null, HackResult hackResult = HackResult.NONE, WeaponEnhanceResult enhanceResult = WeaponEnhanceResult.NONE, float increaseHealth = 0f, float increaseStamina = 0f, int hackCoolTime = 0)
		{
			// Equipable items are never logged. A null item goes on, so hack results can be logged
			// without one.
			if (useItemdata != null && useItemdata.IsEquipable())
			{
				return;
			}
			string text = string.Empty;
			string text2 = string.Empty;
			string text3 = string.Empty;
			string text4 = string.Empty;
			object text5 = string.Empty;
			string text6 = string.Empty;
			// Hack results are handled before the item's null check. A cool-time result passes
			// hackCoolTime as the only argument; other results pass none.
			if (hackResult != HackResult.NONE)
			{
				switch (hackResult)
				{
				case HackResult.SUCCESS:
					text6 = "useitem/hacking_success";
					break;
				case HackResult.FAIL:
					text6 = "useitem/hacking_failed";
					break;
				case HackResult.DEAD:
					text6 = "useitem/hacking_killed";
					break;
				case HackResult.PC_BROKEN:
					text6 = "useitem/hacking_broken";
					break;
				case HackResult.COOL_TIME:
					text6 = "useitem/hacking_coolTime";
					this.FlushLog(AllLogType.LOG, text6, new object[]
					{
						hackCoolTime
					});
					return;
				}
				this.FlushLog(AllLogType.LOG, text6, new object[0]);
				return;
			}
			if (useItemdata == null)
			{
				ArchLogger.Error("[MakeUseItemLog] useItemData is null", null);
				return;
			}
			text = string.Format("[{0}]{1}[-]", useItemdata.GetGradeColor(false), useItemdata.GetItemName());
			// When no weapon is equipped, text2 stays empty.
			ItemData itemData = new ItemData();
			if (Ingame.inst.player.equipments.GetEquipItem(ItemType.WEAPON) != null)
			{
				itemData = Ingame.inst.player.equipments.GetEquipItem(ItemType.WEAPON).ItemData;
				text2 = string.Format("[{0}]{1}[-]", itemData.GetGradeColor(false), itemData.GetItemName());
			}
			// A specialty takes precedence over the enhance result and the item type. Only the
			// item and weapon names are passed.
			if (useItemdata.itemSpecialty != ItemSpecialty.NONE)
			{
				switch (useItemdata.itemSpecialty)
				{
				case ItemSpecialty.SILENCE:
					text6 = "useitem/use_silencer";
					break;
				case ItemSpecialty.STIMULATION:
					text6 = "useitem/use_drug";
					break;
				case ItemSpecialty.PASSCODE:
					text6 = "useitem/use_pwcode";
					break;
				case ItemSpecialty.JEOMHYEOL:
					text6 = "useitem/use_forcepower";
					break;
				case ItemSpecialty.HACK:
					break;
				}
				this.FlushLog(AllLogType.LOG, text6, new object[]
				{
					text,
					text2
				});
				return;
			}
			// The enhance outcome is logged with the item name at index 0 and the weapon name at
			// index 1.
			if (enhanceResult != WeaponEnhanceResult.NONE)
			{
				switch (enhanceResult)
				{
				case WeaponEnhanceResult.SUCCEED:
					text6 = "useitem/strengthen_success";
					break;
				case WeaponEnhanceResult.WEAKENED:
					text6 = "useitem/strengthen_failed";
					break;
				case WeaponEnhanceResult.DESTROYED:
					text6 = "useitem/strengthen_broken";
					break;
				}
				this.FlushLog(AllLogType.LOG, text6, new object[]
				{
					text,
					text2,
					text3,
					text4
				});
				return;
			}
			// text5 is an object, so the float amount keeps its type and is formatted by the
			// template at index 4. For example, an increaseHealth of 25 is passed as 25.
			switch (useItemdata.itemType)
			{
			case ItemType.HEALTH_FOOD:
				text6 = "useitem/use_food";
				text5 = increaseHealth;
				break;
			case ItemType.STAMINA_FOOD:
				text6 = "useitem/use_drink";
				text5 = increaseStamina;
				break;
			case ItemType.TRAP:
				// Installing a trap needs the field, whose name goes to index 2.
				if (fieldData == null)
				{
					ArchLogger.Error("[MakeUseItemLog] FieldTypeData is null", null);
					return;
				}
				text6 = "useitem/install_trap";
				text3 = fieldData.Name;
				break;
			// Reloading logs only the item and weapon names.
			case ItemType.AMMO_BULLET:
			case ItemType.AMMO_ARROW:
				text6 = "useitem/use_reload";
				break;
			}
			this.FlushLog(AllLogType.LOG, text6, new object[]
			{
				text,
				text2,
				text3,
				text4,
				text5
			});
		}
	}
}
