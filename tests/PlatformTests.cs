/*
 * Drives the Lobby through typed session commands against an in-process server and checks each
 * platform feature against the server's account record and the log lines the run collects. It
 * covers the currency bar after a gem purchase, the game's own refusal when gems run short, a
 * real-money purchase that never completes, the support desk's Helpshift calls, and a guest linked
 * to a Google account who then signs in from a second data folder. Each test runs inside InLobby,
 * which hands it the session, the server and the shared log list. The log is read only under its
 * lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static LobbyWalk;

// The platform's parts as a player meets them in the Lobby: currencies that follow the server's reply
// headers, the support desk, store purchases for real money, and a Google account on the device.
public class PlatformTests
{
	/// <summary>
	/// Path prefix of the currency tab's shop items. A product id is appended to name one item, as
	/// in Purchase + "GDGM003".
	/// </summary>
	const string Purchase = "UI Root/Camera/Panel_Tab_Purchase/Panel_Tab_Purchase_Currency/Scroll_Purchase_Currency/Content_Shop_Item_";

	/// <summary>
	/// Takes the bar's show output and picks the first line holding
	/// Label_Main_Currency_&lt;name&gt; followed by a space, so "Gem" cannot match a longer label
	/// name. It returns the text between that line's first pair of double quotes. First throws if
	/// no such line exists.
	/// </summary>
	static string Currency(PlayerSession session, string name)
	{
		string bar = session.Execute("show UI Root/Camera/Panel_Main_Currency");
		return bar.Split('\n').First(l => l.Contains("Label_Main_Currency_" + name + " ")).Split('"')[1];
	}

	[Fact]
	public void CurrencyBarShowsTheServersAmountsAndTooFewGemsAreRefusedByTheGame()
	{
		InLobby((session, server, log) =>
		{
			Account account = server.Store.Accounts.Single();
			session.Execute("tap UI Root/Camera/Panel_Main_Currency/Btn_Main_Currency_Gem");
			Until(session, "show " + Purchase + "GDGM003", "Label_Shop_Item_Price  label \"100\"");
			session.Execute("tap " + Purchase + "GDGM003");
			Until(session, "find", "Panel_PopUp/ButtonPivot/Btn_1");
			session.Execute(PopUpOk);
			// The purchase counts as done only once the server's own record holds 10 gems, and the
			// bar is read only after that.
			Assert.True(EngineHost.RunUntil(() => (int)account.User["gem"] == 10, 10f));
			session.Execute("wait 2");
			// Gold is not touched by the purchase, so the bar must show the server's amount as
			// text.
			Assert.Equal((string)account.User["gld"], Currency(session, "Gold"));
			Assert.Equal("10", Currency(session, "Gem"));
			// Closes the purchase's result popup before the next item is tapped.
			session.Execute(PopUpOk);

			// 50 gems asked, 10 held: the game's own check answers, and nothing goes to the server.
			session.Execute("tap " + Purchase + "GDGM002");
			Until(session, "find", "Panel_PopUp/ButtonPivot/Btn_1");
			session.Execute(PopUpOk);
			Until(session, "show UI Root/Camera/Panel_PopUp", "보석부족", 5);
			// The server's count and the bar both stay at 10, so the refusal came from the game's
			// check and no spend request reached the server.
			Assert.Equal(10, (int)account.User["gem"]);
			Assert.Equal("10", Currency(session, "Gem"));
		});
	}

	[Fact]
	public void GemsForRealMoneyAreAnsweredUnpaidAndTheGameFailsThePurchase()
	{
		InLobby((session, server, log) =>
		{
			Account account = server.Store.Accounts.Single();
			int gems = (int)account.User["gem"];
			session.Execute("tap UI Root/Camera/Panel_Main_Currency/Btn_Main_Currency_Gem");
			// The price label carries the store's currency and amount, not a gem count as the
			// gem-priced items do.
			Until(session, "show " + Purchase + "GMIP001", "Label_Shop_Item_Price  label \"USD 1.99\"");
			session.Execute("tap " + Purchase + "GMIP001");
			Until(session, "find", "Panel_PopUp/ButtonPivot/Btn_1");
			session.Execute(PopUpOk);
			// Gives the store's answer time to come back and the game time to log its failure
			// before the log is read.
			session.Execute("wait 3");
			// The log is locked while the asserts walk it, so it does not change underneath them.
			lock (log)
			{
				Assert.Contains(log, l => l.Contains("[Unibill] initiatePurchase GMIP001: unpaid"));
				Assert.Contains(log, l => l.Contains("Purchase failed: id = GMIP001  / reason = USER_CANCELLED"));
				Assert.DoesNotContain(log, l => l.Contains("Purchase OK"));
			}
			// The unpaid answer must leave the server's gem count as it was before the tap.
			Assert.Equal(gems, (int)account.User["gem"]);
		});
	}

	[Fact]
	public void SupportDeskEntriesReachHelpshiftAndTitlesAskForGoogleWithoutAnAccount()
	{
		InLobby((session, server, log) =>
		{
			session.Execute("tap UI Root/Camera/Panel_Main/Btn_Main_Notice");
			// With no Google account on the device, the titles button asks for one through a popup
			// instead of opening the titles.
			session.Execute("tap UI Root/Camera/Panel_Main/Btn_Main_Title");
			Until(session, "show UI Root/Camera/Panel_PopUp", "Google Id");
			session.Execute(PopUpOk);
			// Prefix of the settings panel's problem entry. It is extended below with the detail
			// buttons' parent.
			string problem = "tap UI Root/Camera/Panel_Setting/Panel_Setting_Main/Obj_Setting_Main_Options_Bottom/Obj_Setting_Info_Problem/";
			session.Execute(problem + "Btn_Info_Problem");
			problem += "Obj_YN_Detail_Problem/";
			session.Execute(problem + "Btn_Detail_FAQ");
			session.Execute(problem + "Btn_Detail_Report");
			lock (log)
			{
				// EndsWith pins each call to the end of its log line, so a longer call name cannot
				// match.
				Assert.Contains(log, l => l.EndsWith("[Helpshift] showFAQSection 17"));
				Assert.Contains(log, l => l.EndsWith("[Helpshift] showFAQs"));
				Assert.Contains(log, l => l.EndsWith("[Helpshift] showConversation"));
				Assert.DoesNotContain(log, l => l.Contains("Exception"));
			}
			// Opening the support desk and the titles prompt must not sign the device in to
			// Google.
			Assert.False(GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated());
		});
	}

	[Fact]
	public void GuestLinkedToGoogleSignsInAsTheSameUserFromAnotherDataFolder()
	{
		const string google = "tester@example.com";
		InLobby((session, server, log) =>
		{
			Account account = server.Store.Accounts.Single();
			// A second, empty data folder plays the other device. It is deleted in finally even
			// when an assert fails.
			string data = Path.Combine(Path.GetTempPath(), "platform-" + Guid.NewGuid().ToString("N"));
			try
			{
				// The same device, now with a Google account: the guest signs in as before and links it; the
				// game then restarts from the title.
				session.Start(server.Url, EngineHost.DataFolder, google);
				// Gives the restarted game time to get through the title and back into the Lobby
				// before the nickname is checked.
				session.Execute("wait 20");
				Until(session, NickName, "label \"Tester\"");
				session.Execute("tap UI Root/Camera/Panel_Main/Btn_Main_Setting");
				string device = "tap UI Root/Camera/Panel_Setting/Panel_Setting_Main/Obj_Setting_Main_Options_Right/Obj_Setting_Device/";
				session.Execute(device + "Btn_YN_Device");
				session.Execute(device + "Obj_YN_Detail_Device/Btn_Detail_Google");
				Until(session, "show UI Root/Camera/Panel_PopUp", "계정 연동이 성공적으로");
				// Linking updates the guest's existing account rather than making a new one:
				// provider 1 and the Google id are stored on it.
				Assert.Equal(1, account.Provider);
				Assert.Equal(google, account.PlayerId);
				session.Execute(PopUpOk);
				// After the success popup the game goes back to the title's server list, and the
				// first server is tapped to sign in again.
				Until(session, "find LOCAL", "ServerButton");
				session.Execute("tap UI Root/Camera/Panel/ServerButton[0]/ServerLabel");
				Until(session, NickName, "label \"Tester\"");

				// The titles, by the ids Google holds them under, show their icons, grades and levels; a title's
				// detail closes by its button or by back over the titles, and the next one opens.
				FinishLobbyTutorial(session);
				// The tutorial leaves something open, and back closes it before the titles button
				// is tapped.
				session.Execute("back");
				session.Execute("tap UI Root/Camera/Panel_Main/Btn_Main_Title");
				session.Execute("tap UI Root/Camera/Panel_Tab_Title/Obj_Tab_Title_Btn_List/Btn_Tab_Title_NONEHAVE");
				string titles = "UI Root/Camera/Panel_Tab_Title/Panel_Tab_Title_Have_None/Scroll_Title/Grid_Title/Title_";
				// The captured show output of the first title is reused to check its frame and
				// name sprites too.
				string knight = Until(session, "show " + titles + "CgkIgdiVwYUbEAIQAQ", "Spr_Title_Icon  sprite Lobby_UserTitle_Icon_02", 5);
				Assert.Contains("Bg_Title_Icon_Back  sprite Lobby_UserTitle_Frame02", knight);
				Assert.Contains("Bg_Title_Name  sprite Lobby_UserTitleName_Bronze", knight);
				// Each row holds a title id, the name label its detail must show, and the command
				// that closes that detail.
				foreach (string[] title in new[] { new[] { "CgkIgdiVwYUbEAIQAQ", "Knight__lv_1", "tap UI Root/Camera/Panel_PopUp_Title_Detail/Btn_Title_Detail_Close" },
					new[] { "CgkIgdiVwYUbEAIQAg", "Knight__lv_2", "back" }, new[] { "CgkIgdiVwYUbEAIQMQ", "Winner__lv_3", "back" } })
				{
					session.Execute("tap " + titles + title[0]);
					Until(session, "show UI Root/Camera/Panel_PopUp_Title_Detail", "Label_PopUp_Title_Detail_Name  label \"" + title[1] + "\"", 5);
					session.Execute(title[2]);
					Until(session, "show UI Root/Camera/Panel_PopUp_Title_Detail", "no active object", 5);
					// Closing the detail must leave the titles tab open, so the next title can be
					// tapped from it.
					Assert.Contains("Btn_Tab_Title_NONEHAVE", session.Execute("show UI Root/Camera/Panel_Tab_Title"));
				}

				// Another device with the same Google account signs in as the same user.
				GlobalData.isSigninSession = false;
				session.Start(server.Url, data, google);
				Until(session, "find LOCAL", "ServerButton");
				session.Execute("tap UI Root/Camera/Panel/ServerButton[0]/ServerLabel");
				Until(session, "find", "Panel_PopUp/ButtonPivot/Btn_1");
				// Confirms the popup that the new device's sign-in raises before the Lobby loads.
				session.Execute("tap UI Root/Camera/Panel/Panel_PopUp/ButtonPivot/Btn_1");
				Until(session, NickName, "label \"Tester\"");
				// Still one account: the second device reached the same user and did not create
				// another.
				Assert.Single(server.Store.Accounts);
			}
			finally
			{
				if (Directory.Exists(data)) Directory.Delete(data, true);
			}
		});
	}
}
