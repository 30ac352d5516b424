using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The Lobby's way into a match, by taps as a player makes them: the game-mode tabs and cards, the
// ready screen, the waiting room and its private-room tools, against the server stand-in in this process.
public class LobbyMatchTests
{
	const string Cards = "UI Root/Camera/Panel_Tab_GameMode/Scroll_Select_GameMode/Grid_Select_GameMode/Obj_Select_GameMode_";
	const string Room = "UI Root/Camera/Panel_WaitRoom/";
	const string Owner = Room + "Obj_WaitRoom_Hidden/Obj_WatiRoom_Hidden_Owner/Obj_WaitRoom_Hidden_Owner_";
	const string PopUpOk = "UI Root/Camera/Panel_PopUp/ButtonPivot/Btn_1";

	// Game time passes a second a step until the command's answer shows the wanted text; bounded.
	static string Until(PlayerSession session, string command, string wanted, int seconds = 60)
	{
		string output = session.Execute(command);
		for (int i = 0; i < seconds && !output.Contains(wanted); i++)
		{
			session.Execute("wait 1");
			output = session.Execute(command);
		}
		Assert.Contains(wanted, output);
		return output;
	}

	// The same for a condition on the game or the server.
	static void Until(PlayerSession session, Func<bool> condition, int seconds = 60)
	{
		for (int i = 0; i < seconds && !condition(); i++) session.Execute("wait 1");
		Assert.True(condition());
	}

	// A new user up to the nickname, then a second start into the Lobby, whose tutorial runs by its
	// touch areas to its end; then the game-mode panel on the tab the test names.
	static void Run(Action<PlayerSession, GameServer> job, string tab)
	{
		string data = Path.Combine(Path.GetTempPath(), "lobbymatch-" + Guid.NewGuid().ToString("N"));
		try
		{
			using (GameServer server = GameServer.Start(0))
			{
				PlayerSession session = new PlayerSession();
				GlobalData.isSigninSession = false;
				session.Start(server.Url, data);
				Until(session, "find LOCAL", "ServerButton");
				session.Execute("tap UI Root/Camera/Panel/ServerButton[0]/ServerLabel");
				Until(session, "find", "Panel_PopUp/ButtonPivot/Btn_1");
				session.Execute("tap UI Root/Camera/Panel/Panel_PopUp/ButtonPivot/Btn_1");
				Until(session, "find", "Panel_PopUp/ButtonPivot/Btn_2");
				session.Execute("tap UI Root/Camera/Panel/Panel_PopUp/ButtonPivot/Btn_1");
				Until(session, "show UI Root/Camera/Panel/Panel_AccessTerms", "Toggle_AccessTerms_PrivacyPolicy");
				session.Execute("tap UI Root/Camera/Panel/Panel_AccessTerms/Toggle_AccessTerms");
				session.Execute("tap UI Root/Camera/Panel/Panel_AccessTerms/Toggle_AccessTerms_PrivacyPolicy");
				Until(session, "show UI Root/Camera/PopUp", "PopupInput");
				session.Execute("type UI Root/Camera/PopUp/PopupInput Tester");
				session.Execute("tap UI Root/Camera/PopUp/ButtonPivot/Btn_1");
				Until(session, "show UI Root/Camera/PopUp", "Tester");
				session.Execute("tap UI Root/Camera/PopUp/ButtonPivot/Btn_1");
				Account account = server.Store.Accounts.Single();
				Assert.True(EngineHost.RunUntil(() => (string)account.User["nnm"] == "Tester", 10f));

				session.Start(server.Url, data);
				foreach (string area in new[] { "MiddleButton", "Profile", "SmallButon" })
				{
					Until(session, "show Lobby_Tutorial_Manager/touchCollider", area);
					session.Execute("tap Lobby_Tutorial_Manager/touchCollider/" + area);
				}
				Until(session, "show UI Root/Camera/Panel_PopUp", "Btn_1");
				session.Execute("tap " + PopUpOk);
				Assert.Empty(LobbyResult.scenarioData.GetScenarioData());
				Until(session, "show UI Root/Camera/Panel_Tab_GameMode", "Grid_Select_GameMode");
				session.Execute("tap UI Root/Camera/Panel_Tab_GameMode/Obj_Tab_GameMode_Btn_List/Btn_Tab_GameMode_" + tab);
				session.Execute("wait 1");
				job(session, server);
			}
		}
		finally
		{
			EngineHost.Reset();
			GlobalData.ModeStatus = default(GameMode);
			GlobalData.playMode = PlayMode.NONE;
			Directory.Delete(data, true);
		}
	}

	static BattleRoom RoomOf(GameServer server)
	{
		lock (server.Store.Lock) return server.Store.Rooms.LastOrDefault(r => r.Users.Any() && !r.Over);
	}

	[Fact]
	public void VersusCardsCheckTheLeagueForRankAndLeadThroughTheReadyScreenIntoANormalMatch()
	{
		Run((session, server) =>
		{
			session.Execute("tap " + Cards + "2/Btn_GameMode_Frame");
			Until(session, "show UI Root/Camera/Panel_PopUp", "Btn_1");
			Assert.Null(RoomOf(server));
			session.Execute("tap " + PopUpOk);

			session.Execute("tap " + Cards + "1/Btn_GameMode_Frame");
			Until(session, "show UI Root/Camera/Panel_Ready_Duel/summary", "title  label \"" + PlayMode.NORMAL.GetName() + "\"");
			session.Execute("tap UI Root/Camera/Panel_Ready_Duel/startbuttons/btnStartDifiicultyRight");
			Until(session, "show " + Room + "Obj_WaitRoom_Rank", "Label_WaitRoom_Rank_NickName  label \"Tester\"");
			Assert.Equal(0, RoomOf(server).Mode);
			Until(session, "show UI Root/Camera/Ingame_Basic/CharacterStatus", "HealthObject", 200);
			Assert.Equal("Ingame", SceneManager.GetActiveScene().name);
			Assert.True(RoomOf(server).Started);
		}, "PVP");
	}

	[Fact]
	public void PrivateRoomChatsAddsAndBansAnAiAndIsLeft()
	{
		Run((session, server) =>
		{
			session.Execute("tap " + Cards + "3/Btn_GameMode_Frame");
			Until(session, "show UI Root/Camera/Panel_Ready_Duel/startbuttons", "btnCreateRoom");
			session.Execute("tap UI Root/Camera/Panel_Ready_Duel/startbuttons/btnCreateRoom");
			BattleRoom room = null;
			Until(session, () => (room = RoomOf(server)) != null);
			Until(session, "show " + Room + "Obj_WaitRoom_Hidden", "방 코드 : " + room.RoomKey);

			session.Execute("tap " + Room + "Obj_WaitRoom_Hidden/Obj_WaitRoom_Chat");
			session.Execute("type UI Root/Camera/Panel_Chat/Spr_InputBox/Label_Input hello room");
			Until(session, "show " + Room + "Obj_WaitRoom_Hidden/Obj_WaitRoom_Chat", "\"Tester : hello room\"");
			Assert.DoesNotContain("hello", session.Execute("show UI Root/Camera/Panel_Chat/Spr_InputBox"));
			session.Execute("tap UI Root/Camera/Panel_Chat/Btn_Chat_Close");
			Until(session, "show UI Root/Camera/Panel_Chat", "no active object");

			session.Execute("tap " + Owner + "AI/Btn_WaitRoom_Hidden_Owner_AI");
			Until(session, "show " + Room + "Obj_WaitRoom_JoinUser_List/Obj_WaitRoom_JoinUser_2", "label \"AI 1\"");
			session.Execute("tap " + Room + "Obj_WaitRoom_JoinUser_List/Obj_WaitRoom_JoinUser_1");
			Assert.DoesNotContain("Btn_1", session.Execute("show UI Root/Camera/Panel_PopUp"));
			session.Execute("tap " + Room + "Obj_WaitRoom_JoinUser_List/Obj_WaitRoom_JoinUser_2");
			Until(session, "show UI Root/Camera/Panel_PopUp", "AI 1");
			session.Execute("tap " + PopUpOk);
			Until(session, () => { lock (server.Store.Lock) return room.Find("AI 1") == null; });
			Assert.StartsWith("show: no active object", Until(session, "show " + Room + "Obj_WaitRoom_JoinUser_List/Obj_WaitRoom_JoinUser_2", "no active object"));

			session.Execute("tap " + Room + "Btn_WaitRoom_Close");
			Until(session, "show UI Root/Camera/Panel_PopUp", "Btn_2");
			session.Execute("tap " + PopUpOk);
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
			session.Execute("type UI Root/Camera/Panel_PopUp/PopupInput 0");
			session.Execute("tap " + PopUpOk);
			Until(session, "show UI Root/Camera/Panel_PopUp", "RoomKey : 0");
			session.Execute("tap " + PopUpOk);
			Until(session, "show UI Root/Camera/Panel_PopUp", "PopupInput");
			Assert.Null(RoomOf(server));
			session.Execute("type UI Root/Camera/Panel_PopUp/PopupInput 4321");
			session.Execute("tap " + PopUpOk);
			Until(session, "show " + Room + "Obj_WaitRoom_Hidden", "방 코드 : 4321");
			Assert.Equal("4321", RoomOf(server).RoomKey);
		}, "PVP");
	}

	[Fact]
	public void SingleCardOpensARoomWhoseStartRunsAMatchAgainstAi()
	{
		Run((session, server) =>
		{
			session.Execute("tap " + Cards + "3/Btn_GameMode_Frame");
			Until(session, "show UI Root/Camera/Panel_Ready_Duel/startbuttons", "btnCreateRoom");
			session.Execute("tap UI Root/Camera/Panel_Ready_Duel/startbuttons/btnCreateRoom");
			Until(session, "show " + Room + "Obj_WaitRoom_Hidden", "방 코드 : -");
			session.Execute("tap " + Owner + "AI/Btn_WaitRoom_Hidden_Owner_AI");
			Until(session, "show " + Room + "Obj_WaitRoom_JoinUser_List", "AI 1");
			session.Execute("tap " + Owner + "Start/Btn_WaitRoom_Hidden_Owner_Start");
			Until(session, "show UI Root/Camera/Ingame_Basic/CharacterStatus", "HealthObject");
			Assert.Equal("Ingame", SceneManager.GetActiveScene().name);
			BattleRoom room = RoomOf(server);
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
			Until(session, "show " + Room + "Obj_WaitRoom_Rank", "Btn_WaitRoom_Waiting");
			session.Execute("tap " + Room + "Obj_WaitRoom_Rank/Btn_WaitRoom_Waiting");
			Until(session, "show UI Root/Camera/Panel_Waiting_Match", "Btn_Waiting_Match_Close");
			Assert.True(Lobby_WaitingMatch.Instance.IsWaiting());
			Assert.StartsWith("show: no active object", session.Execute("show " + Room.TrimEnd('/')));
			Until(session, () => SceneManager.GetActiveScene().name == "Ingame", 200);
			Assert.True(RoomOf(server).Started);
			Assert.False(Lobby_WaitingMatch.Instance.IsWaiting());
		}, "PVP");
	}
}
