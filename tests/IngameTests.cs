using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using Xunit;
using static LobbyWalk;
using Xunit.Abstractions;
using Xunit.Sdk;
using BlackSurvival.Model;
using Newtonsoft.Json.Linq;

// The game never releases the scenario debugger's port, so only the first Story of a process listens on
// it: the test of the debugger runs before any other that loads the Story.
[assembly: TestCollectionOrderer("DebuggerFirst", "Game.Tests")]

public class DebuggerFirst : ITestCollectionOrderer, ITestCaseOrderer
{
	public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> collections)
	{
		return collections.OrderBy(c => c.DisplayName.Contains(nameof(IngameTests)) ? 0 : 1);
	}

	public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> cases) where T : ITestCase
	{
		return cases.OrderBy(c => c.TestMethod.Method.Name.Contains("Debugger") ? 0 : 1);
	}
}

// A new user plays a normal match, started from the Lobby, by taps in the player stand-in; the Story's
// scenario debugger is checked at the nickname step.
[TestCaseOrderer("DebuggerFirst", "Game.Tests")]
public class IngameTests
{
	// Game time passes a second a step until cond holds; bounded.
	static void Until(PlayerSession session, Func<bool> cond, int seconds = 120)
	{
		for (int i = 0; i < seconds && !cond(); i++) session.Execute("wait 1");
		Assert.True(cond());
	}

	static bool Shows(PlayerSession session, string command, string wanted) { return session.Execute(command).Contains(wanted); }

	const string ActionLog = "show UI Root/Camera/Ingame_Basic/ActionLog";

	// A nickname, a second start into the Lobby, then a normal match by the game-mode taps (with those ready
	// items chosen); returns the player's character on the server once the match has started.
	static Fighter Match(GameServer server, string data, out PlayerSession session, params int[] readyItems)
	{
		session = ToStory(server, data);
		session.Execute("type UI Root/Camera/PopUp/PopupInput Tester");
		session.Execute("tap UI Root/Camera/PopUp/ButtonPivot/Btn_1");
		PlayerSession s = session;
		Until(session, () => Shows(s, "show UI Root/Camera/PopUp", "Tester"));
		session.Execute("tap UI Root/Camera/PopUp/ButtonPivot/Btn_1");
		Account account = server.Store.Accounts.Single();
		Until(session, () => (string)account.User["nnm"] == "Tester");
		account.User["lbx"] = 0; // a light lunch box chosen at the ready screen is bought there
		session.Start(server.Url, data);
		LobbyResult.scenarioData.Clear(); // a new process holds no scenario of the Story
		Until(session, () => Shows(s, "show UI Root/Camera/Panel_Main/Obj_Main_User_NickName_Record", "Tester"));
		NormalMatch(session, readyItems);
		return BattleRoom.Of(server.Store, account);
	}

	// A normal match on a new server and data folder; the test gets the player's character on the server.
	static void InMatch(Action<PlayerSession, Fighter, GameServer> test, params int[] readyItems)
	{
		string data = NewData();
		using (GameServer server = GameServer.Start(0))
		{
			PlayerSession session;
			Fighter me = Match(server, data, out session, readyItems);
			me.Hp = me.MaxHp = 5000; // the fights are the test's, not the dice's
			test(session, me, server);
		}
		End(data);
	}

	static void End(string data)
	{
		EngineHost.Reset();
		GlobalData.ModeStatus = default(GameMode);
		Directory.Delete(data, true);
	}

	static string NewData() { return Path.Combine(Path.GetTempPath(), "ingame-" + Guid.NewGuid().ToString("N")); }

	static void Search(PlayerSession session, Fighter me, Func<bool> found)
	{
		for (int i = 0; i < 20 && !found(); i++)
		{
			session.Execute("tap UI Root/Camera/Ingame_Basic/SearchCollider");
			Until(session, () => SearchManager.inst.GetSequence() == SearchManager.SequenceSearch.Ready && !me.Room.Over);
		}
		Assert.True(found());
	}

	[Fact]
	public void SearchTakesAndDumpsWhatIsFound()
	{
		InMatch((session, me, server) =>
		{
			Search(session, me, () => me.Found.Count > 0);
			string found = (string)me.Found[0]["fic"];
			session.Execute("tap UI Root/Camera/Ingame_ItemPopup/ItemFrameBasic/Btn_01");
			Until(session, () => me.Bag.Any(i => (string)i["fic"] == found));
			Assert.DoesNotContain("label \"\"", session.Execute("show UI Root/Camera/Ingame_Basic/Inventory/InvenScroll/Inven_01/Label_Name"));

			int bag = me.Bag.Count;
			Search(session, me, () => me.Found.Count > 0);
			session.Execute("tap UI Root/Camera/Ingame_ItemPopup/ItemFrameBasic/Btn_03");
			Until(session, () => me.Found.Count == 0);
			Assert.Equal(bag, me.Bag.Count);

			// A body lying in the area is the next search's find, told in the action log by its name.
			Fighter ai = me.Room.Alive.First(f => f.Ai);
			lock (server.Store.Lock) { ai.Field = me.Field; me.Room.Die(ai, 3, null); }
			Search(session, me, () => me.SeenBodies.Contains(ai));
			LobbyWalk.Until(session, ActionLog, "You found the body of " + ai.Nick + ".");
		});
	}

	[Fact]
	public void ChosenSupplyBoxIsTheFirstSearchsFindAndTheExtenderWidensTheBag()
	{
		InMatch((session, me, server) =>
		{
			Assert.Equal(BattleRoom.BagSize + 1, Ingame.inst.player.inventory.capacity);
			session.Execute("tap UI Root/Camera/Ingame_Basic/SearchCollider");
			Until(session, () => Shows(session, "show UI Root/Camera/Ingame_ItemPopup", "보급 아이템을 발견!"));
			// The light lunch box holds an item of the item table whose sbt is LIGHT_LUNCH_BOX.
			JObject box = me.Found.Single();
			Assert.Equal(1, (int)server.Store.Tables["item"]["items"].Single(i => (int)i["cod"] == (int)box["itm"])["sbt"]);
			session.Execute("tap UI Root/Camera/Ingame_ItemPopup/ItemFrameBasic/Btn_01");
			Until(session, () => Ingame.inst.player.inventory.FieldItems.Any(i => i.fieldItemCode == (string)box["fic"]));
		}, 0, 4); // the light lunch box and the inventory extender
	}

	[Fact]
	public void MinimapMovesAndAnAiIsFoughtToDeathAndItsBodyTakenFrom()
	{
		InMatch((session, me, server) =>
		{
			Fighter ai = me.Room.Alive.First(f => f.Ai);
			session.Execute("tap UI Root/Camera/Ingame_Basic/FieldCommand/Button_01");
			session.Execute("tap UI Root/Camera/Ingame_MiniMap/Map/" + ai.Field);
			Until(session, () => me.Field == ai.Field);
			string place = GameDB.fieldType.Find(ai.Field).Name;
			Until(session, () => Shows(session, "show UI Root/Camera/Ingame_Basic/InfoCommand/LeftTime/Label_Place", place));

			// The AI moves now and then: follow it by the minimap, search until it is met (or its body is found),
			// attack until it falls; another body opened on the way (a monster's met there too) is left.
			for (int round = 0; round < 60 && !(me.SeenBodies.Contains(ai) && Ingame_Corpse.inst.IsOpened()); round++)
			{
				bool battle = Ingame.inst.game.gameStatus == GameContext.IngameStatus.Battle;
				if (battle) Assert.StartsWith("show: no active object", session.Execute("show UI Root/Camera/Ingame_Basic/SearchCollider")); // the move's fade ended once
				if (me.SeenBodies.Contains(ai)) session.Execute("wait 1"); // its body opens
				else if (Ingame_Corpse.inst.IsOpened()) session.Execute("tap UI Root/Camera/Ingame_MainCollider");
				else if (!battle && ai.Field != me.Field)
				{
					session.Execute("tap UI Root/Camera/Ingame_Basic/FieldCommand/Button_01");
					session.Execute("tap UI Root/Camera/Ingame_MiniMap/Map/" + ai.Field);
				}
				else session.Execute(battle ? "tap UI Root/Camera/Ingame_Basic/CombatCommand/Button_01" : "tap UI Root/Camera/Ingame_Basic/SearchCollider");
				session.Execute("wait 4");
			}
			Assert.True(ai.Dead);
			string item = (string)ai.Bag.Single()["fic"];
			Until(session, () => Shows(session, "show UI Root/Camera/Ingame_Corpse", "Inven_01"));
			session.Execute("tap UI Root/Camera/Ingame_Corpse/ItemParent/Inven_01");
			session.Execute("tap UI Root/Camera/Ingame_Corpse/buttonGet");
			Until(session, () => me.Bag.Any(i => (string)i["fic"] == item));
		});
	}

	// Moves to the area by the minimap and waits for the move to end.
	static void MoveTo(PlayerSession session, Fighter me, int field)
	{
		session.Execute("tap UI Root/Camera/Ingame_Basic/FieldCommand/Button_01");
		session.Execute("tap UI Root/Camera/Ingame_MiniMap/Map/" + field);
		Until(session, () => me.Field == field && SearchManager.inst.GetSequence() == SearchManager.SequenceSearch.Ready);
	}

	// Searches until want holds, going past what else turns up: the clue left, a found item dumped, a
	// fight run from.
	static void SearchFor(PlayerSession session, Fighter me, Func<bool> want)
	{
		bool clue = me.ClueField != 0;
		for (int i = 0; i < 90 && !want() && !me.Dead; i++)
		{
			if (Ingame.inst.game.gameStatus == GameContext.IngameStatus.Battle) session.Execute("tap UI Root/Camera/Ingame_Basic/CombatCommand/Button_03");
			else if (me.Found.Count > 0) session.Execute("tap UI Root/Camera/Ingame_ItemPopup/ItemFrameBasic/Btn_03");
			else if (Ingame_Corpse.inst.IsOpened()) session.Execute("tap UI Root/Camera/Ingame_MainCollider"); // a body left
			else if (!clue && me.ClueField != 0 && (clue = true)) session.Execute("tap UI Root/Camera/Ingame_Choices/Select_02");
			else session.Execute("tap UI Root/Camera/Ingame_Basic/SearchCollider");
			session.Execute("wait 3");
		}
		Assert.True(want());
	}

	[Fact]
	public void TheLabsCluesPassCodeWinsTheMatchAndLeadsBackToTheLobby()
	{
		InMatch((session, me, server) =>
		{
			MoveTo(session, me, 11);
			Search(session, me, () => me.ClueField == 11);
			Until(session, () => !Shows(session, "show UI Root/Camera/Ingame_Choices/Select_01", "label \"\""));
			session.Execute("tap UI Root/Camera/Ingame_Choices/Select_01");
			Assert.Equal(GameMode.PASSCODE, GlobalData.ModeStatus);
			Assert.Contains("Hacking_Camera_Obj", session.Execute("show UI Root/Camera/HackObject"));
			// The hacking camera's clip sends the pass code, then closes into the win.
			Until(session, () => me.Room.Over && me.Room.Alive.Single() == me, 10);
			Until(session, () => Shows(session, "show UI Root/Camera/GameWinEffect", "Ingame_Win_Font"), 10);
			Assert.Equal(GameMode.PLAYEND, GlobalData.ModeStatus);
			Assert.DoesNotContain("Hacking_Camera_Obj", session.Execute("show UI Root/Camera/HackObject"));
			WonToLobby(session);
		});
	}

	// A give-up from the character sheet, through the lose screen and the result, its detail too (both returned),
	// to the Lobby.
	static string GiveUpToLobby(PlayerSession session)
	{
		session.Execute("tap UI Root/Camera/Ingame_Basic/CharacterStatus/ProfileObject");
		session.Execute("tap UI Root/Camera/Ingame_CharInfo/Btn_GiveUp");
		session.Execute("tap UI Root/Camera/PopUp/ButtonPivot/Btn_1");
		session.Execute("wait 6"); // the lose screen waits out its five seconds while a hack is shown
		LobbyWalk.Until(session, "show UI Root/Camera/GameOverEffect", "Btn_Confirm");
		session.Execute("tap UI Root/Camera/GameOverEffect/Btn_Confirm");
		string result = LobbyWalk.Until(session, "show UI Root/Camera/Ingame_Result/BasicResult", "Btn_End");
		session.Execute("tap UI Root/Camera/Ingame_Result/BasicResult/Btn_Detail");
		result += LobbyWalk.Until(session, "show UI Root/Camera/Ingame_Result/DetailResult", "Label_NickName  label \"Tester\"");
		session.Execute("tap UI Root/Camera/Ingame_Result/DetailResult/Btn_End");
		session.Execute("wait 1");
		session.Execute("tap UI Root/Camera/Ingame_Result/BasicResult/Btn_End");
		LobbyWalk.Until(session, "show UI Root/Camera/PopUp", "로비로 이동하시겠습니까?");
		session.Execute("tap UI Root/Camera/PopUp/ButtonPivot/Btn_1");
		LobbyWalk.Until(session, NickName, "label \"Tester\"");
		return result;
	}

	[Fact]
	public void AMonsterIsFoughtItsItemTakenAndItsKillCounted()
	{
		InMatch((session, me, server) =>
		{
			// The second search of a visit meets the area's monster: one exchange a meeting, so again after a
			// visit elsewhere until it dies. The action log tells the meeting and the blows. No game-over or win
			// screen takes a tap before the match ends.
			Assert.EndsWith("is not visible", session.Execute("tap UI Root/Camera/GameOverEffect/Btn_Confirm"));
			Assert.EndsWith("is not visible", session.Execute("tap UI Root/Camera/GameWinEffect/Btn_Result"));
			Assert.EndsWith("is not visible", session.Execute("tap UI Root/Camera/Ingame_Result/BasicResult/Btn_Detail"));
			Fighter monster = null;
			for (int i = 0; i < 4 && (monster == null || !monster.Dead) && !me.Dead; i++)
			{
				MoveTo(session, me, 2 - i % 2);
				SearchFor(session, me, () => Ingame.inst.game.gameStatus == GameContext.IngameStatus.Battle && me.Searches == 2);
				monster = me.Room.Monsters.Single(m => m.Field == me.Field);
				LobbyWalk.Until(session, ActionLog, "You ran into [FFFFFF]" + GameDB.monster.GetName(monster.Monster) + "[-].");
				session.Execute("tap UI Root/Camera/Ingame_Basic/CombatCommand/Button_01");
				Until(session, () => Ingame.inst.game.gameStatus != GameContext.IngameStatus.Battle, 20);
			}
			Assert.True(monster.Dead);
			LobbyWalk.Until(session, ActionLog, "You killed " + GameDB.monster.GetName(monster.Monster) + ".");
			// The first blow on each opponent activates the class's passive skill: its effect, then its log line.
			string passive = System.Text.RegularExpressions.Regex.Match(session.Execute("show UI Root/Camera/Ingame_Basic/SkillEffect/skillName"), "label \"(.+)\"").Groups[1].Value;
			Assert.NotEmpty(passive);
			LobbyWalk.Until(session, ActionLog, passive + " took effect.");
			Until(session, () => Shows(session, "show UI Root/Camera/Ingame_Corpse/ItemParent/Inven_01", "Inven_01"), 20);
			session.Execute("tap UI Root/Camera/Ingame_Corpse/ItemParent/Inven_01");
			session.Execute("tap UI Root/Camera/Ingame_Corpse/buttonGet");
			Until(session, () => !monster.Belongings.Any(), 10);

			// The blows taken are rested off: the rest's end reaches the server, whose health the client shows.
			float hurt = me.Hp;
			session.Execute("tap UI Root/Camera/Ingame_Basic/FieldCommand/Button_02");
			session.Execute("wait 1");
			session.Execute("tap UI Root/Camera/Ingame_Rest/Box_02");
			System.Threading.Thread.Sleep(1000); // the server counts the rest's whole seconds by its own clock
			Until(session, () => me.Hp > hurt && Math.Abs(Ingame.inst.player.GetHealth() - me.Hp) < 0.01f, 60);
			Assert.Equal(Math.Floor(Ingame.inst.player.GetHealth()), Ingame.inst.player.GetHealth());

			// The kill, the level and the top mastery count on the result, its detail and the records' recent row.
			int level = BattleRoom.Level(me);
			KeyValuePair<int, float> top = me.Mastery.MaxBy(m => m.Value);
			string result = GiveUpToLobby(session);
			Assert.Matches(@"sprite Common_League\b", result); // a versus result's reward icon
			Assert.Matches(@"몬스터 킬""\s+Label_Value  label ""1""", result);
			Assert.Matches(@"Label_NickName  label ""Tester""[\s\S]*?Label_Level\s+Label_Value  label """ + level + @"""\s+Label_Skill  label """
				+ ((BlackSurvival.Model.WeaponType)top.Key).GetName() + @"""\s+Label_Value  label """ + (int)top.Value + @"""[\s\S]*?Label_MobKill\s+Label_KillCount  label ""1""", result);
			session.Execute("tap UI Root/Camera/Panel_Main/Obj_Main_User_NickName_Record");
			string recent = LobbyWalk.Until(session, "show UI Root/Camera/Panel_Tab_Record", "Label_Recent_Kill_Value");
			Assert.Contains("Label_Recent_Kill_Value  label \"" + level + "\\n" + (int)top.Value + "\\n0\\n1\"", recent);
		});
	}

	[Fact]
	public void TheLabsLaptopIsUsedAndUnlocksTheMap()
	{
		InMatch((session, me, server) =>
		{
			MoveTo(session, me, 11);
			SearchFor(session, me, () => me.Found.Any(i => (int)i["itm"] == 53009));
			session.Execute("tap UI Root/Camera/Ingame_ItemPopup/ItemFrameBasic/Btn_01");
			Until(session, () => me.Bag.Any(i => (int)i["itm"] == 53009));
			Assert.NotEmpty(me.Room.Warned);
			Action useLaptop = () =>
			{
				Until(session, () => Ingame_Panel<Ingame_Basic>.inst.GetActiveSearch(), 10); // the move's fade ends
				session.Execute("tap UI Root/Camera/Ingame_Basic/Inventory/InvenScroll/Inven_0" + (me.Bag.FindIndex(i => (int)i["itm"] == 53009) + 1));
				session.Execute("wait 1"); // the popup's fade
				session.Execute("tap UI Root/Camera/Ingame_ItemPopup/ItemFrameBasic/Btn_01");
			};
			// Outside the lab the hack fails, as the action log tells.
			MoveTo(session, me, Enumerable.Range(1, 10).First(a => !me.Room.Warned.Contains(a) && !me.Room.Restricted.Contains(a)));
			useLaptop();
			LobbyWalk.Until(session, ActionLog, "The hacking failed.");
			MoveTo(session, me, 11);
			useLaptop();
			// checkHackStatus, the casting, useMyItem, the hacking panel's progress, then unlockMap.
			Until(session, () => me.Room.Warned.Count == 0 && me.Room.Restricted.Count == 0, 60);
			LobbyWalk.Until(session, ActionLog, "The hacking succeeded.");
			// Given up, the match counts the hack in the records' scores, shown to a user placed in a carnivore league.
			me.Account.User["lpt"] = 2500;
			me.Account.CarnivorePlays = 10;
			GiveUpToLobby(session);
			Scores(session, "해킹 1회");
		});
	}

	[Fact]
	public void ATargetIsChosenASkillUsedAPlayerMutedAndAnItemWornAndTakenOff()
	{
		InMatch((session, me, server) =>
		{
			// The target navigator's list picks the tree navigator's target.
			session.Execute("tap UI Root/Camera/Ingame_TargetNavigator/Btn_Select");
			string first = "UI Root/Camera/Ingame_TargetNavigator/targetSelectList/items/list/grid/SearchItem_01";
			string name = System.Text.RegularExpressions.Regex.Match(session.Execute("show " + first + "/Label_Name"), @"\](.+)""").Groups[1].Value;
			session.Execute("tap " + first);
			Assert.NotEmpty(name);
			Until(session, () => Shows(session, "show UI Root/Camera/Ingame_TreeNavigator/targetDesc", ": " + name + "\""), 5);

			session.Execute("tap UI Root/Camera/Ingame_Basic/FieldCommand/SkillBtn");
			Until(session, () => me.Skills.Count > 0, 10);
			string skill = LocalizationDB.Dynamic("Character/Skill_Name/" + me.Skills.Keys.Single());
			Assert.DoesNotContain("/", skill);
			LobbyWalk.Until(session, ActionLog, "You used " + skill + ".");
			Assert.Contains(skill + " worked in " + GameDB.fieldType.Find(me.Field).Name + ".", session.Execute(ActionLog));

			session.Execute("tap UI Root/Camera/Ingame_Basic/InfoCommand/Alive/Btn_Alive");
			session.Execute("tap UI Root/Camera/Ingame_AliveList/ListScroll/Grid/UserListInfo_01/Btn_Mute_01");
			Until(session, () => me.Muted.Count == 1, 10);
			session.Execute("tap UI Root/Camera/Ingame_AliveList/ListScroll/Grid/UserListInfo_01/Btn_Mute_01");
			Until(session, () => me.Muted.Count == 0, 10);
			session.Execute("back");

			Func<JObject, bool> wearable = i => GameDB.item.Find((int)i["itm"]).IsEquipable();
			MoveTo(session, me, 3);
			SearchFor(session, me, () => me.Found.Any(wearable));
			session.Execute("tap UI Root/Camera/Ingame_ItemPopup/ItemFrameBasic/Btn_01");
			Until(session, () => me.Bag.Any(wearable));
			int code = (int)me.Bag.First(wearable)["itm"];
			session.Execute("tap UI Root/Camera/Ingame_Basic/Inventory/InvenScroll/Inven_0" + (me.Bag.FindIndex(i => (int)i["itm"] == code) + 1));
			session.Execute("tap UI Root/Camera/Ingame_ItemPopup/ItemFrameBasic/Btn_01");
			Until(session, () => me.Equips.Values.Any(i => (int)i["itm"] == code), 20);
			ItemType[] slots = { ItemType.WEAPON, ItemType.ARM_PROTECTOR, ItemType.TRINKET, ItemType.HEAD_PROTECTOR, ItemType.CHEST_PROTECTOR, ItemType.LEG_PROTECTOR };
			int worn = Array.IndexOf(slots, GameDB.item.Find(code).itemType) + 1;
			// Shown by their fades only: the combat buttons outside a fight, the item popup after an empty slot.
			Assert.EndsWith("CombatCommand/Button_03 is not visible", session.Execute("tap UI Root/Camera/Ingame_Basic/CombatCommand/Button_03"));
			session.Execute("tap UI Root/Camera/Ingame_Basic/CharacterStatus/ProfileObject");
			session.Execute("tap UI Root/Camera/Ingame_CharInfo/Equip/Equip_" + (worn == 2 ? 3 : 2));
			Assert.EndsWith("ItemPopup/Btn_01 is not visible", session.Execute("tap UI Root/Camera/Ingame_CharInfo/ItemPopup/Btn_01"));
			session.Execute("tap UI Root/Camera/Ingame_CharInfo/Equip/Equip_" + worn);
			session.Execute("tap UI Root/Camera/Ingame_CharInfo/ItemPopup/Btn_01");
			Until(session, () => !me.Equips.Values.Any(i => (int)i["itm"] == code) && me.Bag.Any(i => (int)i["itm"] == code), 20);
		});
	}

	// Bread and ham, found in area 4, make a sandwich; the make panel then opens for it too. A give-up shows
	// the lose screen once the health bar has emptied, before its five-second time-out, with the reason.
	[Fact]
	public void AnItemIsMadeTheMakePanelOpensForTheNextAndAGiveUpShowsItsReason()
	{
		InMatch((session, me, server) =>
		{
			Func<int, string> slot = code => "tap UI Root/Camera/Ingame_Basic/Inventory/InvenScroll/Inven_0" + (me.Bag.FindIndex(i => (int)i["itm"] == code) + 1);
			me.Hp = me.MaxHp - 1000; // room to eat
			MoveTo(session, me, 4);
			foreach (int food in new[] { 6001, 6003 })
			{
				SearchFor(session, me, () => me.Found.Any(i => (int)i["itm"] == food) || me.Bag.Any(i => (int)i["itm"] == food));
				if (me.Found.Count > 0) session.Execute("tap UI Root/Camera/Ingame_ItemPopup/ItemFrameBasic/Btn_01");
				Until(session, () => me.Bag.Any(i => (int)i["itm"] == food));
			}
			session.Execute(slot(6001));
			session.Execute("tap UI Root/Camera/Ingame_ItemPopup/ItemFrameBasic/Btn_02");
			session.Execute("tap UI Root/Camera/Ingame_MakeItem/MakeParent/HighRank/Grid/HighRankItem_0");
			session.Execute("tap UI Root/Camera/Ingame_MakeItem/MakeParent/CurrentItem/Btn_Make");
			Until(session, () => me.Bag.Any(i => (int)i["itm"] == 6002) && Shows(session, "show UI Root/Camera/Ingame_ItemPopup", "Sandwich"), 10);
			session.Execute("back");
			session.Execute(slot(6002));
			session.Execute("tap UI Root/Camera/Ingame_ItemPopup/ItemFrameBasic/Btn_02");
			Assert.Contains("Sandwich", session.Execute("show UI Root/Camera/Ingame_MakeItem/MakeParent/CurrentItem/Name"));
			session.Execute("back");
			ItemData sandwich = GameDB.item.Find(6002);
			session.Execute(slot(6002));
			session.Execute("tap UI Root/Camera/Ingame_ItemPopup/ItemFrameBasic/Btn_01");
			LobbyWalk.Until(session, ActionLog, "You ate [" + sandwich.GetGradeColor(false) + "]Sandwich[-]: " + sandwich.healthContribution + " health.");

			session.Execute("tap UI Root/Camera/Ingame_Basic/CharacterStatus/ProfileObject");
			session.Execute("tap UI Root/Camera/Ingame_CharInfo/Btn_GiveUp");
			session.Execute("tap UI Root/Camera/PopUp/ButtonPivot/Btn_1");
			Until(session, () => Ingame_Panel<GameOverEffect>.inst.IsOpened(), 3);
			Until(session, () => Shows(session, "show UI Root/Camera/GameOverEffect/Label_DeadReason", "Tester gave up."), 10);
		});
	}

	[Fact]
	public void ChatTypedAndEmojiReachTheMatch()
	{
		InMatch((session, me, server) =>
		{
			session.Execute("tap UI Root/Camera/Ingame_Basic/InfoCommand/Chat/Btn_Chat");
			session.Execute("type UI Root/Camera/ChattingManager/Label_Input hello all");
			Until(session, () => Shows(session, "find hello all", "ChattingManager"));
			session.Execute("tap UI Root/Camera/Ingame_Emoji/Btn_Emoji");
			session.Execute("tap UI Root/Camera/Ingame_Emoji/selectEmojiPanel/Emoji_Comeon");
			Until(session, () => Shows(session, "show UI Root/Camera/Ingame_Basic/ActionLog", "Ingame_Chat_Icon_Comeon"));
		});
	}

	[Fact]
	public void TheDebuggerPlaysAScriptBesideTheStoryAndHearsATouch()
	{
		string data = NewData();
		using (GameServer server = GameServer.Start(0))
		{
			PlayerSession session = ToStory(server, data);
			// A debugger on the port: a script it sends plays beside the Story's, and a tap's touch goes back.
			using (TcpClient debugger = new TcpClient("127.0.0.1", 10414))
			{
				NetworkStream stream = debugger.GetStream();
				byte[] script = Encoding.UTF8.GetBytes("@<contents><skip type=\"show\" desc=\"Remote\"/></contents>");
				stream.Write(script, 0, script.Length);
				Until(session, () => SkipUI.inst.IsSkipable() && SkipUI.inst.desc == "Remote", 30);
				session.Execute("tap UI Root/Camera/ScenarioDebugger");
				session.Execute("wait 1");
				stream.ReadTimeout = 5000;
				byte[] buffer = new byte[64];
				int read = stream.Read(buffer, 0, buffer.Length);
				Assert.Matches(@"^[\d.E+-]+,[\d.E+-]+$", Encoding.UTF8.GetString(buffer, 0, read));
			}
		}
		End(data);
	}
}
