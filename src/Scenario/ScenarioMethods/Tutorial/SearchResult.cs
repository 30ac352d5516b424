/*
 * Stages a scripted search outcome for the tutorial by writing directly into the SearchManager's
 * pending search result, then waits until the player has dealt with it. For type "item", Start
 * offers a field item, optionally only when the player stands on one of the listed fields. For
 * "monster", it sets up an encounter and pushes a prepared ActionResult onto the scenario game's
 * stack, recording the new stack depth. Update then polls the inventory, the current field or that
 * stack, and clears the staged result once the step ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Scenario;
using Scenario.ScenarioMethods;
using BlackSurvival.Model;

namespace Scenario.ScenarioMethods.Tutorial
{
	public class SearchResult : ScenarioMethod
	{
		public SearchResult()
		{
		}

		public override string GetID()
		{
			return "searchResult";
		}

		protected override bool IsBlockMethod()
		{
			return true;
		}

		public override void Start(JobContext context)
		{      
			switch(context.GetValue("type"))
			{
				case "item":
					FieldItem fieldItem = new FieldItem();
					fieldItem.item = context.GetValue<int>("itemCode");
					// An itemCode of 0 clears the result, and rewriting type to "null" sends
					// Update into its default branch, so the step ends at once.
					if (fieldItem.item == 0)
					{
						MonoBehaviourInstance<SearchManager>.inst.searchResultProcess.searchResult.searchResultType = BattleSearchResultType.NONE;
						MonoBehaviourInstance<SearchManager>.inst.searchResultProcess.searchResult.itemList = null;
						context.SetValue("type", "null");
						break;
					}

					// Quantity defaults to 1 when the context gives none.
					if (context.GetValue("quantity") != null)
					{
						fieldItem.quantity = context.GetValue<int>("quantity");
					}
					else
					{
						fieldItem.quantity = 1;
					}

					// The field value is a '|'-separated list whose entries are trimmed and
					// compared with the player's current field type name; for example, "A | B"
					// matches on field A or field B.
					string fieldContains = context.GetValue("field");
					if (fieldContains != null)
					{
						string[] myFieldList = fieldContains.Split('|');
						for (int i = 0; i < myFieldList.Length; ++i)
						{
							if (myFieldList[i].Trim() == Ingame.inst.player.currentFieldType.ToString())
							{
								// Remembers the matched field so that Update can end the step once
								// the player moves elsewhere.
								context.SetValue("curField", myFieldList[i].Trim());
								MonoBehaviourInstance<SearchManager>.inst.searchResultProcess.searchResult.itemList = new List<FieldItem>();
								MonoBehaviourInstance<SearchManager>.inst.searchResultProcess.searchResult.searchResultType = BattleSearchResultType.FIND_FIELD_ITEM;
								MonoBehaviourInstance<SearchManager>.inst.searchResultProcess.searchResult.itemList.Add(fieldItem);
								return;
							}
						}
						// No listed field matched, so nothing is offered and the "null" type makes
						// Update finish at once.
						context.SetValue("type", "null");
					}
					else
					{
						MonoBehaviourInstance<SearchManager>.inst.searchResultProcess.searchResult.itemList = new List<FieldItem>();
						MonoBehaviourInstance<SearchManager>.inst.searchResultProcess.searchResult.searchResultType = BattleSearchResultType.FIND_FIELD_ITEM;
						MonoBehaviourInstance<SearchManager>.inst.searchResultProcess.searchResult.itemList.Add(fieldItem);
					}
					break;
				case "monster":
					MonoBehaviourInstance<SearchManager>.inst.searchResultProcess.searchResult.searchResultType = BattleSearchResultType.ENCOUNTER_MONSTER;
					MonoBehaviourInstance<SearchManager>.inst.searchResultProcess.searchResult.monsterClass = context.GetValue<int>("monsterCode");
					// The same upper-case parse as in the other tutorial methods: a missing health
					// value, or one that is not a HealthStatus name, throws.
					MonoBehaviourInstance<SearchManager>.inst.searchResultProcess.searchResult.monsterHealthStatus = (HealthStatus)System.Enum.Parse(typeof(HealthStatus), context.GetValue("health").ToUpper());

					MonoBehaviourInstance<SearchManager>.inst.searchResultProcess.searchResult.myFightResult = null;
					MonoBehaviourInstance<SearchManager>.inst.searchResultProcess.searchResult.enemyFightResult = null;

					ScenarioGameContext game = (ScenarioGameContext) Ingame.inst.game;
					// Builds the fight outcome the scenario will play back, starting from the
					// player's current health and max health.
					ActionResult actionResult2 = new ActionResult();
					FightResultType meResult = FightResultType.NONE;
					FightResultType enemyResult = FightResultType.NONE;
					actionResult2.me = new FieldCharacter();
					actionResult2.me.characterAbility = new CharacterAbility();
					actionResult2.me.characterAbility.health = Ingame.inst.player.ability.health;
					actionResult2.me.characterAbility.maxHealth = Ingame.inst.player.ability.maxHealth;
					// Any kill value, whatever its text, selects the branch where the player is
					// not attacked, the monster is marked dead and three fixed item stacks are
					// attached. Otherwise both sides are marked damaged.
					if (context.GetValue("kill") != null)
					{
						actionResult2.items = new List<FieldItem>();
						actionResult2.items.Add(new FieldItem());
						actionResult2.items.Add(new FieldItem());
						actionResult2.items.Add(new FieldItem());
						actionResult2.items[0].item = 32004;
						actionResult2.items[0].quantity = 3;
						actionResult2.items[1].item = 31007;
						actionResult2.items[1].quantity = 2;
						actionResult2.items[2].item = 31011;
						actionResult2.items[2].quantity = 1;
						meResult = FightResultType.NOT_ATTACKED;
						enemyResult = FightResultType.DEAD;
					}
					else
					{
						meResult = FightResultType.DAMAGED;
						enemyResult = FightResultType.DAMAGED;
						// For example, health 100 and taken 30 give 70 in this result; the
						// player's own ability is not modified here.
						actionResult2.me.characterAbility.health = Ingame.inst.player.ability.health - context.GetValue<int>("taken");
					}
					// The taken and myDmg values feed both fight results in either branch.
					actionResult2.myFightResult = new FightResult(LobbyResult.user.nickname, 0, HealthStatus.SERIOUS, context.GetValue<int>("taken"), meResult);
					actionResult2.enemyFightResult = new FightResult(string.Empty, 1, HealthStatus.CRITICAL, context.GetValue<int>("myDmg"), enemyResult);

					game.actionResultStack.Push(actionResult2);
					// Stores the stack depth after the push; with depth 3, Update ends the step
					// once the count drops to 2 or below, meaning this result has been popped.
					context.SetValue("stackPoint", game.actionResultStack.Count.ToString());
					break;
				default:
					ArchLogger.Error("[SearchResult] 적합하지 않은 타입 {0}", context.GetValue("type"));
					break;
			} 
		}

		public override bool Update(JobContext context)
		{
			// Any async value ends the step immediately and leaves the staged result in place.
			if (context.GetValue("async") != null)
			{
				return true;
			}

			switch(context.GetValue("type"))
			{
				case "item":
					// Once the player holds the item, the offer is cleared and the step ends.
					if (Ingame.inst.player.inventory.HaveItem(context.GetValue<int>("itemCode")) == true)
					{
						MonoBehaviourInstance<SearchManager>.inst.searchResultProcess.searchResult.itemList = null;
						MonoBehaviourInstance<SearchManager>.inst.searchResultProcess.searchResult.searchResultType = BattleSearchResultType.NONE;
						return true;
					}
					else
					{
						string curField = context.GetValue("curField");
						// Leaving the matched field also clears the offer; curField is only set
						// when a field list matched, so this check is skipped otherwise.
						if (curField != null && curField != Ingame.inst.player.currentFieldType.ToString())
						{
							MonoBehaviourInstance<SearchManager>.inst.searchResultProcess.searchResult.itemList = null;
							MonoBehaviourInstance<SearchManager>.inst.searchResultProcess.searchResult.searchResultType = BattleSearchResultType.NONE;
							return true;
						}
					}

					// An item list that has been emptied also clears the result and ends the step.
					if (MonoBehaviourInstance<SearchManager>.inst.searchResultProcess.searchResult.itemList.Count <= 0)
					{
						MonoBehaviourInstance<SearchManager>.inst.searchResultProcess.searchResult.itemList = null;
						MonoBehaviourInstance<SearchManager>.inst.searchResultProcess.searchResult.searchResultType = BattleSearchResultType.NONE;
						return true;
					}
					break;
				case "monster":
					ScenarioGameContext game = (ScenarioGameContext) Ingame.inst.game;
					if (context.GetValue<int>("stackPoint") > game.actionResultStack.Count)
					{
						MonoBehaviourInstance<SearchManager>.inst.searchResultProcess.searchResult.searchResultType = BattleSearchResultType.NONE;
						return true;
					}
					break;
				// Unknown types, including the "null" that Start writes, finish immediately.
				default:
					return true;
			}
			return false;
		}
	}
}
