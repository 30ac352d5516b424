/*
 * Each test starts a new player into the Lobby through InLobby, which waits for the lobby tutorial
 * to open, can tap it through, and then hands the test the session and the one account in the
 * server store. The tests drive the screen only with tap, show and find commands on the session.
 * They check both the object tree text the session returns and the server account's fields: user
 * keys such as gld, lt1 and lt3, the characters and the mails. Results arrive on later frames, so
 * every check waits, either with Until on a command's output or a condition, or with
 * EngineHost.RunUntil and a limit.
 */
using System;
using UnityEngine;
using Xunit;
using static LobbyWalk;

// The Lobby's main screen, its tutorial, mail, notices, roulette and experiment journal, reached by taps
// from a first start, against the server stand-in in this process.
public class LobbyMainTests
{
	// A first start into the Lobby, where the lobby tutorial opens; with finishTutorial, it is tapped
	// through to its end.
	static void InLobby(bool finishTutorial, Action<PlayerSession, Account> test)
	{
		// The class's own InLobby hides the statically imported one, so the call names LobbyWalk;
		// without the prefix only this class's two-argument form would be found.
		LobbyWalk.InLobby((session, server, log) =>
		{
			// Waits until the tutorial manager's tree lists MiddleButton, so both the finishing
			// taps and a test that looks at the unfinished tutorial start from an opened tutorial.
			Until(session, "show Lobby_Tutorial_Manager", "MiddleButton");
			if (finishTutorial) FinishLobbyTutorial(session);
			// Single throws unless the store holds exactly one account, which ties the test to the
			// account this start created.
			test(session, System.Linq.Enumerable.Single(server.Store.Accounts));
		});
	}

	[Fact]
	public void LobbyTutorialRunsToItsEndByTapsAndStartsTheLobby()
	{
		InLobby(false, (session, account) =>
		{
			// The test starts with finishTutorial false, so the tutorial is still running when it
			// is checked.
			Assert.NotEmpty(LobbyResult.scenarioData.GetScenarioData()); // the tutorial match's script is still held
			FinishLobbyTutorial(session);
			// The held script is cleared only some frames after the last tap, so RunUntil polls
			// the count with a limit of 10.
			Assert.True(EngineHost.RunUntil(() => LobbyResult.scenarioData.GetScenarioData().Count == 0, 10f));
			// The end is recorded on the server: the user's lt1 flag is true and the first
			// character's crd field is 2.
			Assert.True((bool)account.User["lt1"]);
			Assert.Equal(2, (int)account.Characters[0]["crd"]);
			// Once the tutorial has ended, its touch areas are gone from the manager's tree.
			Assert.DoesNotContain("touchCollider", session.Execute("show Lobby_Tutorial_Manager"));
		});
	}

	// The admin button kills the entered character; the next start of the Lobby (the language's restart) opens
	// the revival tutorial, whose free revival ends it and reaches the server.
	[Fact]
	public void DeadCharacterOpensTheRevivalTutorialAfterTheLobbyRestarts()
	{
		InLobby(true, (session, account) =>
		{
			// This is a Func rather than a stored object: each call finds the character whose cnm
			// equals the user's acn again, so every read sees the account's current entry.
			Func<Newtonsoft.Json.Linq.JObject> active = () => account.Characters.Find(c => (long)c["cnm"] == (long)account.User["acn"]);
			session.Execute("tap " + Camera + "Panel_Main/Btn_Main_Admin_Kill");
			// The kill counts as done once the server sets the entered character's ctt to 3.
			Until(session, () => (int)active()["ctt"] == 3, 10);
			RestartByLanguage(session);
			// The revival tutorial is passed by tapping Frame and then SmallButon, each only after
			// the manager lists it.
			foreach (string area in new[] { "Frame", "SmallButon" })
			{
				Until(session, "show Lobby_Tutorial_Manager/touchCollider", area);
				session.Execute("tap Lobby_Tutorial_Manager/touchCollider/" + area);
			}
			// lt3 can be absent until the server first sets it, so it is checked for null before
			// the cast.
			Until(session, () => account.User["lt3"] != null && (bool)account.User["lt3"], 30);
			// The free revival puts the character's ctt back to 1.
			Assert.Equal(1, (int)active()["ctt"]);
		});
	}

	const string Camera = "UI Root/Camera/";
	/// <summary>
	/// Rows is the mail list's wrap, whose children are named Item_Mail_0 onward.
	/// </summary>
	const string Rows = Camera + "Panel_Mail/Scroll_Mail/Wrap_Mail/";

	[Fact]
	public void MailShowsFiveRowsAndClaimsReadsAndDeletesThroughTheServer()
	{
		InLobby(true, (session, account) =>
		{
			// Gold is read before the claim, so the checks below expect exactly 1000 more.
			long gold = (long)account.User["gld"];
			session.Execute("tap " + Camera + "Panel_Main/Btn_Main_MailBox");
			// Item_Mail_4 appearing means five rows are built; the pattern counts only title
			// labels with non-empty text.
			string rows = Until(session, "show " + Rows, "Item_Mail_4");
			Assert.Equal(5, System.Text.RegularExpressions.Regex.Matches(rows, "mailTitle_label  label \"[^\"]+\"").Count);

			// The first row is the gold gift: its popup's button claims it.
			Assert.Contains("Welcome", session.Execute("show " + Rows + "Item_Mail_0"));
			session.Execute("tap " + Rows + "Item_Mail_0/button");
			Until(session, "show " + Camera + "Panel_PopUp", "Btn_1");
			session.Execute("tap " + Camera + "Panel_PopUp/ButtonPivot/Btn_1");
			// The claim lands on the server: for example, 500 gold before the claim must read
			// 1500.
			Assert.True(EngineHost.RunUntil(() => (long)account.User["gld"] == gold + 1000, 10f));
			// The currency button must show the same total, so the client also took the new gold
			// from the reply.
			Until(session, "show " + Camera + "Panel_Main_Currency/Btn_Main_Currency_Gold", "label \"" + (gold + 1000) + "\"", 5);
			// The claimed mail leaves the list, so the fifth row, Item_Mail_4, goes away.
			Until(session, () => !session.Execute("show " + Rows).Contains("Item_Mail_4"));

			// The notice mail is read when opened and deleted by its popup's button.
			string notice = null;
			// find lists the path of each matching object; a line inside Wrap_Mail with its last
			// segment cut off gives the notice's row, whatever Item_Mail index it now has.
			foreach (string line in session.Execute("find Notice").Split('\n'))
				if (line.Contains("Wrap_Mail/")) notice = line.Substring(0, line.LastIndexOf('/'));
			Assert.NotNull(notice);
			// The server's mail number, mnm, identifies the notice even though rows shift on
			// screen.
			long num = (long)account.Mails.Find(m => (string)m["ttl"] == "Notice")["mnm"];
			session.Execute("tap " + notice + "/button");
			// An mst of 2 on the server marks the notice as read by the opening tap alone.
			Assert.True(EngineHost.RunUntil(() => (int)account.Mails.Find(m => (long)m["mnm"] == num)["mst"] == 2, 10f));
			Until(session, "show " + Camera + "Panel_PopUp", "Btn_1");
			session.Execute("tap " + Camera + "Panel_PopUp/ButtonPivot/Btn_1");
			// The popup's button deletes the mail on the server, and then only three rows remain
			// on screen.
			Assert.True(EngineHost.RunUntil(() => !account.Mails.Exists(m => (long)m["mnm"] == num), 10f));
			Until(session, () => !session.Execute("show " + Rows).Contains("Item_Mail_3"));
		});
	}

	// Each gun's spin lands on a prize its wheel shows, paid as its popup shows it, with its text.
	[Fact]
	public void BearPointRouletteSpinsAndShowsItsReward()
	{
		InLobby(true, (session, account) =>
		{
			// Points are set on the server account, and the two spins below spend from them.
			account.User["bpt"] = 400; // the client reads it from the next reply
			session.Execute("tap " + Camera + "Panel_Main_Currency/Btn_Main_Currency_BearPoint");
			Until(session, "show " + Camera + "Panel_BearPoint", "Btn_BearPoint_OldGun");
			foreach (string gun in new[] { "OldGun", "NewGun" })
			{
				// Each store and the character count are taken before this gun's spin, so the
				// payout can be found as a difference.
				long points = (long)account.User["bpt"], gold = (long)account.User["gld"], gems = (long)account.User["gem"], boxes = (long)account.User["obx"];
				int classes = account.Characters.Count;
				session.Execute("tap " + Camera + "Panel_BearPoint/Btn_BearPoint_" + gun);
				// The wheel counts as shown once its sixth reward image is listed.
				Until(session, "show " + Camera + "Panel_Ani_Roulette", "Img_Ani_Roulette_BearPoint_Reward_6");
				Assert.True((long)account.User["bpt"] < points);
				// The paid prize comes from the first store found to have grown, checked in order:
				// characters, gold, gems, else supply boxes. For example, gold going from 300 to
				// 800 gives a Gold entry of 500.
				RouletteRewardData.Entry paid =
					account.Characters.Count > classes ? new RouletteRewardData.Entry(RouletteRewardData.Type.Character, account.Characters.Count - classes)
					: (long)account.User["gld"] > gold ? new RouletteRewardData.Entry(RouletteRewardData.Type.Gold, (int)((long)account.User["gld"] - gold))
					: (long)account.User["gem"] > gems ? new RouletteRewardData.Entry(RouletteRewardData.Type.Gem, (int)((long)account.User["gem"] - gems))
					: new RouletteRewardData.Entry(RouletteRewardData.Type.SupplyBox, (int)((long)account.User["obx"] - boxes));
				// The type and amount must match an entry in the reward table of the gun that was
				// tapped.
				Assert.Contains((gun == "OldGun" ? RouletteRewardData.oldRouletteReward : RouletteRewardData.newRouletteReward),
					e => e.type == paid.type && e.amount == paid.amount);
				// The popup has to show the matched entry's title; the wait allows 20.
				string popup = Until(session, "show " + Camera + "Panel_PopUp", "label \"" + paid.title + "\"", 20);
				Assert.DoesNotContain("Bearpoint_Reward_Desc", popup);
				session.Execute("tap " + Camera + "Panel_PopUp/ButtonPivot/Btn_1");
				// Closing the popup hides the roulette panel, so the next gun's tap starts from
				// the BearPoint panel.
				Until(session, "show " + Camera + "Panel_Ani_Roulette", "no active object");
			}
			Assert.Contains("Btn_BearPoint_Close", session.Execute("show " + Camera + "Panel_BearPoint"));
			session.Execute("tap " + Camera + "Panel_BearPoint/Btn_BearPoint_Close");
			Until(session, "show " + Camera + "Panel_BearPoint", "no active object");
		});
	}

	[Fact]
	public void NoticeOpensFromTheMiniNoticeAndTurnsPages()
	{
		InLobby(true, (session, account) =>
		{
			// The mini notice's first page is the help desk's, not a promotion: it opens no notice panel.
			Lobby_MiniNotice mini = Lobby_Main.Instance.miniNotice;
			// At most ten left taps bring the mini notice to index 0, whatever page it has rotated
			// to.
			for (int i = 0; i < 10 && mini.GetCurNoiceIndex() != 0; i++) session.Execute("tap " + Camera + "Panel_Main/Btn_Main_ArrowLeft");
			session.Execute("tap " + Camera + "Panel_Main/Btn_Main_Notice");
			Assert.Contains("no active object", session.Execute("show " + Camera + "Panel_Notice"));
			session.Execute("tap " + Camera + "Panel_Main/Btn_Main_ArrowRight");
			// One right tap from index 0 gives index 1.
			Assert.Equal(1, mini.GetCurNoiceIndex());
			session.Execute("tap " + Camera + "Panel_Main/Btn_Main_Notice");
			Until(session, "show " + Camera + "Panel_Notice", "Texture_Notice");
			// The selected notice's id is compared across the arrow taps: right moves to another
			// notice and left returns to the first one.
			long first = Lobby_Notice.Instance.Selected_Notice.id;
			session.Execute("tap " + Camera + "Panel_Notice/Btn_Notice_ArrowRight");
			Assert.NotEqual(first, Lobby_Notice.Instance.Selected_Notice.id);
			session.Execute("tap " + Camera + "Panel_Notice/Btn_Notice_ArrowLeft");
			Assert.Equal(first, Lobby_Notice.Instance.Selected_Notice.id);
			session.Execute("tap " + Camera + "Panel_Notice/Btn_Notice_Close");
			Until(session, "show " + Camera + "Panel_Notice", "no active object");
		});
	}

	[Fact]
	public void ExperimentJournalOpensACharacterRecordAndItsPages()
	{
		InLobby(true, (session, account) =>
		{
			const string Journal = Camera + "Panel_Experiment_Scenario/";
			session.Execute("tap " + Camera + "Panel_Main/Obj_Main_Experiment");
			Until(session, "show " + Journal + "Main_Menu", "Record");
			session.Execute("tap " + Journal + "Main_Menu/Record");
			// Grid slot 1 is Jackie's record, at 0% for a new user.
			string first = Until(session, "show " + Journal + "Character_Index/Character_Grid/1", "label \"Jackie\"");
			Assert.Contains("percent  label \"0%\"", first);
			session.Execute("tap " + Journal + "Character_Index/Character_Grid/1");
			// A child named 5 at the listing's first indent shows that the entries have been
			// built.
			string entries = Until(session, "show " + Journal + "Select/Buttons_Grid", "  5");
			Assert.DoesNotContain("Lobby_Scenario/", entries);
			Assert.Contains("Nadja: record of JACKIE", session.Execute("show " + Journal + "Main_Menu/Common/Character/Bubble"));
			session.Execute("tap " + Journal + "Select/Buttons_Grid/0");
			// Entry 0 opens the pages, and Button_Back closes them again before the journal itself
			// is closed.
			Until(session, "show " + Journal + "Pages", "Page_Right");
			session.Execute("tap " + Journal + "Common/Buttons/Button_Back");
			Until(session, "show " + Journal + "Pages", "no active object");
			session.Execute("tap " + Journal + "Main_Menu/Btn_Close");
			Until(session, "show " + Camera + "Panel_Experiment_Scenario", "no active object");
		});
	}
}
