/*
 * Each test goes through Run, which starts a new player into the Lobby, taps the lobby tutorial to
 * its end and opens the game-mode panel on the named tab before handing over the session and the
 * GameServer. From there the tests tap cards, the ready screen and the waiting room. They check
 * the shown tree as well as the server's rooms and account, with rooms read through RoomOf under
 * the store's lock. WinPractice and WinPastTheSupplyBox play a match to a win with the pass-code
 * helper and return to the Lobby, so a test can go on from there. Touch taps tutorial touch areas
 * in the order given.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static LobbyWalk;

// The Lobby's way into a match, by taps as a player makes them: the game-mode tabs and cards, the
// ready screen, the waiting room and its private-room tools, against the server stand-in in this process.
public class LobbyMatchTests
{
	/// <summary>
	/// These prefixes are completed with a suffix: Cards with the card index, Owner with the owner
	/// tool's name, and Boxes with the ready screen's item-box slot.
	/// </summary>
	const string Cards = "UI Root/Camera/Panel_Tab_GameMode/Scroll_Select_GameMode/Grid_Select_GameMode/Obj_Select_GameMode_";
	const string Room = "UI Root/Camera/Panel_WaitRoom/";
	const string Owner = Room + "Obj_WaitRoom_Hidden/Obj_WatiRoom_Hidden_Owner/Obj_WaitRoom_Hidden_Owner_";
	const string Boxes = "UI Root/Camera/Panel_Ready_Duel/UIPart_Ready_Duel_ItemBox_List/Obj_Ready_Duel_ItemBox_";

	// A first start into the Lobby, whose tutorial runs by its touch areas to its end; then the game-mode
	// panel on the tab the test names.
	static void Run(Action<PlayerSession, GameServer> job, string tab)
	{
		InLobby((session, server, log) =>
		{
			FinishLobbyTutorial(session);
			// The scenario script must be cleared before any tab is tapped.
			Assert.Empty(LobbyResult.scenarioData.GetScenarioData());
			Until(session, "show UI Root/Camera/Panel_Tab_GameMode", "Grid_Select_GameMode");
			session.Execute("tap UI Root/Camera/Panel_Tab_GameMode/Obj_Tab_GameMode_Btn_List/Btn_Tab_GameMode_" + tab);
			// The one-second wait lets the tab switch finish before the job taps a card.
			session.Execute("wait 1");
			job(session, server);
		});
	}

	// Practice 20001 from the Tutorial tab's second card, won by the lab's clue and pass code, then the Lobby again.
	static void WinPractice(PlayerSession session)
	{
		// On the TUTORIAL tab, card 2 is the practice that leads to the detail panel's start
		// button.
		session.Execute("tap " + Cards + "2/Btn_GameMode_Frame");
		Until(session, "show UI Root/Camera/Panel_Practice_Detail", "Btn_Practice_Detail_Start");
		session.Execute("tap UI Root/Camera/Panel_Practice_Detail/Btn_Practice_Detail_Start");
		Until(session, "show UI Root/Camera/Ingame_Basic/CharacterStatus", "HealthObject");
		WinByThePassCode(session);
	}

	// A match with a supply box chosen: its item, the first search's find, is dumped, then the lab's pass code wins.
	static void WinPastTheSupplyBox(PlayerSession session)
	{
		// The search collider is tapped only once the search sequence is Ready; until then the
		// popup checked next would not open.
		Until(session, () => SearchManager.inst.GetSequence() == SearchManager.SequenceSearch.Ready, 300);
		session.Execute("tap UI Root/Camera/Ingame_Basic/SearchCollider");
		Until(session, "show UI Root/Camera/Ingame_ItemPopup", "보급 아이템을 발견!");
		session.Execute("tap UI Root/Camera/Ingame_ItemPopup/ItemFrameBasic/Btn_03");
		WinByThePassCode(session);
	}

	/// <summary>
	/// Each area is tapped only after the manager lists it, and repeats are allowed, as in the
	/// practice test's MailBox and All sequence.
	/// </summary>
	static void Touch(PlayerSession session, params string[] areas)
	{
		foreach (string area in areas)
		{
			Until(session, "show Lobby_Tutorial_Manager/touchCollider", area);
			session.Execute("tap Lobby_Tutorial_Manager/touchCollider/" + area);
		}
	}

		/// <summary>
		/// Returns the newest room that has users and is not over, or null when there is none;
		/// tests use null to show that no room is open.
		/// </summary>
		static BattleRoom RoomOf(GameServer server)
	{
		lock (server.Store.Lock) return server.Store.Rooms.LastOrDefault(r => r.Users.Any() && !r.Over);
	}

	[Fact]
	public void VersusCardsCheckTheLeagueForRankAndLeadThroughTheReadyScreenIntoANormalMatch()
	{
		Run((session, server) =>
		{
			// The second PVP card only raises a popup, and no room exists on the server while the
			// popup is shown.
			session.Execute("tap " + Cards + "2/Btn_GameMode_Frame");
			Until(session, "show UI Root/Camera/Panel_PopUp", "Btn_1");
			Assert.Null(RoomOf(server));
			session.Execute(PopUpOk);

			session.Execute("tap " + Cards + "1/Btn_GameMode_Frame");
			Until(session, "show UI Root/Camera/Panel_Ready_Duel/summary", "title  label \"" + PlayMode.NORMAL.GetName() + "\"");
			session.Execute("tap " + Boxes + "0/Btn_Ready_Duel_ItemBox"); // the lunch box and the extender the user holds
			// Slot 4 is the extender; slot 0 above holds the lunch box.
			session.Execute("tap " + Boxes + "4/Btn_Ready_Duel_ItemBox");
			session.Execute("tap UI Root/Camera/Panel_Ready_Duel/startbuttons/btnStartDifiicultyRight");
			Until(session, "show " + Room + "Obj_WaitRoom_Rank", "Label_WaitRoom_Rank_NickName  label \"Tester\"");
			// The server room's Mode is 0 for this match, and it is checked before the Ingame
			// scene loads.
			Assert.Equal(0, RoomOf(server).Mode);
			// Loading into the match is slow, so the wait allows 200.
			Until(session, "show UI Root/Camera/Ingame_Basic/CharacterStatus", "HealthObject", 200);
			Assert.Equal("Ingame", SceneManager.GetActiveScene().name);
			Assert.True(RoomOf(server).Started);
			WinPastTheSupplyBox(session);

			// The mail's closing takes the server's user; the next match buys the extender used up (the waiting room's
			// purse is the ready screen's), leaves the purse as the server's and the ready screen the counts left.
			session.Execute("tap UI Root/Camera/Panel_Main/Btn_Main_MailBox");
			Until(session, "show UI Root/Camera/Panel_Mail", "Btn_Mail_Close");
			session.Execute("tap UI Root/Camera/Panel_Mail/Btn_Mail_Close");
			session.Execute("wait 2");
			Account account = server.Store.Accounts.Single();
			// Once the mail has closed, the server holds no extender (iex is 0) because the first
			// match used it up.
			Assert.Equal(0, (long)account.User["iex"]);
			NormalMatch(session, 0, 4);
			WinPastTheSupplyBox(session);
			// The Lobby's gold label has to equal the gold the server holds after the second win.
			Until(session, "show UI Root/Camera/Panel_Main_Currency/Btn_Main_Currency_Gold", "label \"" + account.User["gld"] + "\"");
			session.Execute("tap UI Root/Camera/Panel_Main/Btn_Main_GameMode");
			Until(session, "show UI Root/Camera/Panel_Tab_GameMode", "Grid_Select_GameMode");
			session.Execute("tap UI Root/Camera/Panel_Tab_GameMode/Obj_Tab_GameMode_Btn_List/Btn_Tab_GameMode_PVP");
			session.Execute("tap " + Cards + "1/Btn_GameMode_Frame");
			// Slot 0 is checked against lbx and slot 4 against iex: the held-count label carries
			// the count when it is above zero and is empty at zero, so an iex of 0 expects an
			// empty label.
			foreach (var (box, key) in new[] { (0, "lbx"), (4, "iex") })
			{
				long held = (long)account.User[key];
				Until(session, "show " + Boxes + box, "HaveCount  label \"" + (held > 0 ? "보유 " + held : "") + "\"");
			}
		}, "PVP");
	}

	[Fact]
	public void PrivateRoomChatsAddsAndBansAnAiAndIsLeft()
	{
		Run((session, server) =>
		{
			// Card 3 offers room creation, which gives a private room with a code.
			session.Execute("tap " + Cards + "3/Btn_GameMode_Frame");
			Until(session, "show UI Root/Camera/Panel_Ready_Duel/startbuttons", "btnCreateRoom");
			session.Execute("tap UI Root/Camera/Panel_Ready_Duel/startbuttons/btnCreateRoom");
			BattleRoom room = null;
			// The room is taken from the server as soon as it exists, so its RoomKey can be
			// compared with the code the panel shows.
			Until(session, () => (room = RoomOf(server)) != null);
			Until(session, "show " + Room + "Obj_WaitRoom_Hidden", "방 코드 : " + room.RoomKey);

			session.Execute("tap " + Room + "Obj_WaitRoom_Hidden/Obj_WaitRoom_Chat");
			session.Execute("type UI Root/Camera/Panel_Chat/Spr_InputBox/Label_Input hello room");
			// The message must appear in the room's chat after the nickname, and the input box
			// must be emptied.
			Until(session, "show " + Room + "Obj_WaitRoom_Hidden/Obj_WaitRoom_Chat", "\"Tester : hello room\"");
			Assert.DoesNotContain("hello", session.Execute("show UI Root/Camera/Panel_Chat/Spr_InputBox"));
			session.Execute("tap UI Root/Camera/Panel_Chat/Btn_Chat_Close");
			Until(session, "show UI Root/Camera/Panel_Chat", "no active object");

			session.Execute("tap " + Owner + "AI/Btn_WaitRoom_Hidden_Owner_AI");
			// The added AI takes member slot 2.
			Until(session, "show " + Room + "Obj_WaitRoom_JoinUser_List/Obj_WaitRoom_JoinUser_2", "label \"AI 1\"");
			session.Execute("tap " + Room + "Obj_WaitRoom_JoinUser_List/Obj_WaitRoom_JoinUser_1");
			// Tapping one's own slot 1 raises no popup; only another member's slot offers the ban.
			Assert.DoesNotContain("Btn_1", session.Execute("show UI Root/Camera/Panel_PopUp"));
			session.Execute("tap " + Room + "Obj_WaitRoom_JoinUser_List/Obj_WaitRoom_JoinUser_2");
			Until(session, "show UI Root/Camera/Panel_PopUp", "AI 1");
			session.Execute(PopUpOk);
			// The ban is checked on the server room under the store's lock, and then slot 2 must
			// be gone from the screen.
			Until(session, () => { lock (server.Store.Lock) return room.Find("AI 1") == null; });
			Assert.StartsWith("show: no active object", Until(session, "show " + Room + "Obj_WaitRoom_JoinUser_List/Obj_WaitRoom_JoinUser_2", "no active object"));

			session.Execute("tap " + Room + "Btn_WaitRoom_Close");
			// Leaving asks through a two-button popup; after OK the waiting room closes, the ready
			// screen offers creation again and the server has no live room.
			Until(session, "show UI Root/Camera/Panel_PopUp", "Btn_2");
			session.Execute(PopUpOk);
			Until(session, "show " + Room.TrimEnd('/'), "no active object");
			Assert.Contains("btnCreateRoom", session.Execute("show UI Root/Camera/Panel_Ready_Duel/startbuttons"));
			Until(session, () => RoomOf(server) == null);
		}, "PVP");
	}

	[Fact]
	public void PrivateRoomIsEnteredByItsCodeAndCodeZeroIsRefused()
	{
		Run((session, server) =>
		{
			session.Execute("tap " + Cards + "3/Btn_GameMode_Frame");
			Until(session, "show UI Root/Camera/Panel_Ready_Duel/startbuttons", "btnStart");
			session.Execute("tap UI Root/Camera/Panel_Ready_Duel/startbuttons/btnStart");
			Until(session, "show UI Root/Camera/Panel_PopUp", "PopupInput");
			// Code 0 is refused: the popup reports the key, and after OK the input popup returns
			// with no room made.
			session.Execute("type UI Root/Camera/Panel_PopUp/PopupInput 0");
			session.Execute(PopUpOk);
			Until(session, "show UI Root/Camera/Panel_PopUp", "RoomKey : 0");
			session.Execute(PopUpOk);
			Until(session, "show UI Root/Camera/Panel_PopUp", "PopupInput");
			Assert.Null(RoomOf(server));
			// Typing 4321 puts the player in a room whose server RoomKey is that same text.
			session.Execute("type UI Root/Camera/Panel_PopUp/PopupInput 4321");
			session.Execute(PopUpOk);
			Until(session, "show " + Room + "Obj_WaitRoom_Hidden", "방 코드 : 4321");
			Assert.Equal("4321", RoomOf(server).RoomKey);
		}, "PVP");
	}

	[Fact]
	public void PracticeWinsAreRewardedAndOpenTheMailThenTheRecordTutorial()
	{
		Run((session, server) =>
		{
			Account account = server.Store.Accounts.Single();
			WinPractice(session);
			// Practice 20001 is recorded as cleared on the server.
			Assert.True(account.Cleared.ContainsKey(20001));
			// The first clear's reward is counted once: the Lobby shows the gold the server holds.
			Assert.Contains("label \"" + account.User["gld"] + "\"", session.Execute("show UI Root/Camera/Panel_Main_Currency/Btn_Main_Currency_Gold"));
			// The tutorial after the first win is passed by these touch areas in this order; its
			// end sets lt2 on the server.
			Touch(session, "MailBox", "PopUp", "MailBox", "All", "All");
			Until(session, () => account.User["lt2"] != null);
			// Three matches played in a herbivore league open the record tutorial.
			for (int i = 0; i < 2; i++)
			{
				session.Execute("tap UI Root/Camera/Panel_Main/Btn_Main_GameMode");
				Until(session, "show UI Root/Camera/Panel_Tab_GameMode", "Grid_Select_GameMode");
				session.Execute("tap UI Root/Camera/Panel_Tab_GameMode/Obj_Tab_GameMode_Btn_List/Btn_Tab_GameMode_TUTORIAL");
				session.Execute("wait 1");
				WinPractice(session);
			}
			// The record tutorial's areas are tapped in order, and its end sets lt4.
			Touch(session, "All", "Record", "All", "All");
			Until(session, () => account.User["lt4"] != null);
		}, "TUTORIAL");
	}

	[Fact]
	public void SingleCardOpensARoomWhoseStartRunsAMatchAgainstAi()
	{
		Run((session, server) =>
		{
			session.Execute("tap " + Cards + "3/Btn_GameMode_Frame");
			Until(session, "show UI Root/Camera/Panel_Ready_Duel/startbuttons", "btnCreateRoom");
			session.Execute("tap UI Root/Camera/Panel_Ready_Duel/startbuttons/btnCreateRoom");
			// In this room the code line ends in a dash rather than a number.
			Until(session, "show " + Room + "Obj_WaitRoom_Hidden", "방 코드 : -");
			session.Execute("tap " + Owner + "AI/Btn_WaitRoom_Hidden_Owner_AI");
			Until(session, "show " + Room + "Obj_WaitRoom_JoinUser_List", "AI 1");
			// The owner's start runs the match with the added AI.
			session.Execute("tap " + Owner + "Start/Btn_WaitRoom_Hidden_Owner_Start");
			Until(session, "show UI Root/Camera/Ingame_Basic/CharacterStatus", "HealthObject");
			Assert.Equal("Ingame", SceneManager.GetActiveScene().name);
			BattleRoom room = RoomOf(server);
			// The server room's Mode is PlayMode.AI, and the room has started.
			Assert.Equal((int)PlayMode.AI, room.Mode);
			Assert.True(room.Started);
		}, "TUTORIAL");
	}

	[Fact]
	public void QueueWaitGoesOnInTheLobbyUntilTheMatchIsFound()
	{
		Run((session, server) =>
		{
			session.Execute("tap " + Cards + "1/Btn_GameMode_Frame");
			Until(session, "show UI Root/Camera/Panel_Ready_Duel", "btnStartDifiicultyRight");
			session.Execute("tap UI Root/Camera/Panel_Ready_Duel/startbuttons/btnStartDifiicultyRight");
			// The waiting button in the rank room moves the player into the queue panel.
			Until(session, "show " + Room + "Obj_WaitRoom_Rank", "Btn_WaitRoom_Waiting");
			session.Execute("tap " + Room + "Obj_WaitRoom_Rank/Btn_WaitRoom_Waiting");
			Until(session, "show UI Root/Camera/Panel_Waiting_Match", "Btn_Waiting_Match_Close");
			// While queued, Lobby_WaitingMatch reports waiting and the waiting room is hidden.
			Assert.True(Lobby_WaitingMatch.Instance.IsWaiting());
			Assert.StartsWith("show: no active object", session.Execute("show " + Room.TrimEnd('/')));
			// The match is found while the player is still in the Lobby; once Ingame loads, the
			// waiting flag is off.
			Until(session, () => SceneManager.GetActiveScene().name == "Ingame", 200);
			Assert.True(RoomOf(server).Started);
			Assert.False(Lobby_WaitingMatch.Instance.IsWaiting());
		}, "PVP");
	}
	// The bonus counts real seconds: a minute in the queue (the server holds the room longer) opens its button,
	// whose tap adds the server's gold to the purse.
	[Fact]
	public void AMinuteInTheQueueOpensTheWaitingBonus()
	{
		Run((session, server) =>
		{
			// QueueWait is set before the start tap, so it applies to this queue.
			server.Store.QueueWait = 600;
			session.Execute("tap " + Cards + "1/Btn_GameMode_Frame");
			Until(session, "show UI Root/Camera/Panel_Ready_Duel", "btnStartDifiicultyRight");
			session.Execute("tap UI Root/Camera/Panel_Ready_Duel/startbuttons/btnStartDifiicultyRight");
			Until(session, "show " + Room + "Obj_WaitRoom_Rank", "Btn_WaitRoom_Waiting");
			Account account = server.Store.Accounts.Single();
			long gold = (long)account.User["gld"];
			// Each check sleeps 200 ms, so real time passes for the bonus clock between engine
			// steps.
			Until(session, () => { System.Threading.Thread.Sleep(200); return Lobby_WaitingBonus.Instance.objButton.activeInHierarchy; }, 400);
			session.Execute("tap UI Root/Camera/Panel_Waiting_Bonus/objButton");
			Until(session, "show UI Root/Camera/Panel_Waiting_Bonus", "objReward");
			// The bonus adds 10 gold both on the server and in the client's LobbyResult user.
			Assert.Equal(gold + 10, (long)account.User["gld"]);
			Assert.Equal(gold + 10, LobbyResult.user.gold);
		}, "PVP");
	}
}
