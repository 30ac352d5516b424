using System;
using System.IO;
using UnityEngine;
using Xunit;
using static LobbyWalk;

// The player stand-in runs the game from its first scene as a person would: typed commands between
// frames, against the server stand-in in this process.
public class PlayerTests
{
	[Fact]
	public void NewUserGoesThroughStoryAndSignsInAgainIntoTheLobby()
	{
		string data = Path.Combine(Path.GetTempPath(), "player-" + Guid.NewGuid().ToString("N"));
		using (GameServer server = GameServer.Start(0))
		{
			PlayerSession session = ToStory(server, data);
			Assert.Equal("Story", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			// Back at the nickname prompt asks to stop the Story in its place; after No, a tap brings the prompt back.
			session.Execute("back");
			Until(session, "show UI Root/Camera/PopUp", "label \"No\"", 5);
			session.Execute("tap UI Root/Camera/PopUp/ButtonPivot/Btn_2");
			Until(session, "show UI Root/Camera/PopUp", "no active object", 5);
			session.Execute("tap UI Root/Camera/ScenarioManager/CreateNicknameUI");
			Until(session, "show UI Root/Camera/PopUp", "PopupInput", 5);
			session.Execute("type UI Root/Camera/PopUp/PopupInput Tester");
			session.Execute("tap UI Root/Camera/PopUp/ButtonPivot/Btn_1");
			Until(session, "show UI Root/Camera/PopUp", "Tester");
			session.Execute("tap UI Root/Camera/PopUp/ButtonPivot/Btn_1");
			Account account = null;
			foreach (Account a in server.Store.Accounts) account = a;
			Assert.True(EngineHost.RunUntil(() => (string)account.User["nnm"] == "Tester", 10f));

			// Second start with the same data folder: the stored user number signs in, and Lobby loads. In one
			// process the game's statics stay, so the title restores the session as on a return to it (no
			// server picker, no plugin set-up) before it signs in again.
			session.Start(server.Url, data);
			session.Execute("wait 20");
			Until(session, "show UI Root/Camera/Panel_Main/Obj_Main_User_NickName_Record", "label \"Tester\"");
			Assert.Equal("Lobby", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			string currency = session.Execute("show UI Root/Camera/Panel_Main_Currency");
			Assert.Contains("Label_Main_Currency_Gold  label \"" + account.User["gld"] + "\"", currency);
			Assert.Contains("Label_Main_Currency_Gem  label \"" + account.User["gem"] + "\"", currency);
			Assert.Single(server.Store.Accounts);
		}
		EngineHost.Reset();
		GlobalData.ModeStatus = default(GameMode); // the game's statics stay in this process; other tests start from none
		Directory.Delete(data, true);
	}
}
