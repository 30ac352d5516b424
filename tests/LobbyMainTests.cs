using System;
using System.IO;
using UnityEngine;
using Xunit;

// The Lobby's main screen, its tutorial, mail, notices, roulette and experiment journal, reached by taps
// from a first start, against the server stand-in in this process.
public class LobbyMainTests
{
	const string Touch = "tap Lobby_Tutorial_Manager/touchCollider/";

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

	// A first start through Story and the tutorial match into the Lobby, where the lobby tutorial opens;
	// with finishTutorial, it is tapped through to its end. Runs the test, then clears what it left.
	static void InLobby(bool finishTutorial, Action<PlayerSession, Account> test)
	{
		string data = Path.Combine(Path.GetTempPath(), "player-" + Guid.NewGuid().ToString("N"));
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
				Until(session, "show UI Root/Camera", "GameWinEffect", 40);
				session.Execute("wait 3");
				session.Execute("back");
				session.Execute("wait 8");
				session.Execute("back");
				Until(session, "show UI Root/Camera/PopUp", "Btn_1");
				session.Execute("tap UI Root/Camera/PopUp/ButtonPivot/Btn_1");
				Until(session, "show Lobby_Tutorial_Manager", "MiddleButton");
				Account account = null;
				foreach (Account a in server.Store.Accounts) account = a;
				if (finishTutorial) FinishTutorial(session);
				test(session, account);
			}
		}
		finally
		{
			EngineHost.Reset();
			GlobalData.ModeStatus = default(GameMode);
			Directory.Delete(data, true);
		}
	}

	// The first lobby tutorial: the entered character, its profile in the picker, the free upgrade.
	static void FinishTutorial(PlayerSession session)
	{
		session.Execute(Touch + "MiddleButton");
		Until(session, "show Lobby_Tutorial_Manager", "Profile");
		session.Execute(Touch + "Profile");
		Until(session, "show Lobby_Tutorial_Manager", "SmallButon");
		session.Execute(Touch + "SmallButon");
		Until(session, "show UI Root/Camera/Panel_PopUp", "Btn_1");
		session.Execute("tap UI Root/Camera/Panel_PopUp/ButtonPivot/Btn_1");
	}

	[Fact]
	public void LobbyTutorialRunsToItsEndByTapsAndStartsTheLobby()
	{
		InLobby(false, (session, account) =>
		{
			Assert.NotEmpty(LobbyResult.scenarioData.GetScenarioData()); // the tutorial match's script is still held
			FinishTutorial(session);
			Assert.True(EngineHost.RunUntil(() => LobbyResult.scenarioData.GetScenarioData().Count == 0, 10f));
			Assert.True((bool)account.User["lt1"]);
			Assert.Equal(2, (int)account.Characters[0]["crd"]);
			Assert.DoesNotContain("touchCollider", session.Execute("show Lobby_Tutorial_Manager"));
		});
	}
}
