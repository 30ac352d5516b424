// How tests reach the Lobby as a player does: the README's first start, typed commands between frames,
// against the server stand-in in this process; afterwards, what the game's statics and the device keep
// in this process is cleared.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public static class LobbyWalk
{
	public const string PopUpOk = "tap UI Root/Camera/Panel_PopUp/ButtonPivot/Btn_1";
	public const string NickName = "show UI Root/Camera/Panel_Main/Obj_Main_User_NickName_Record";

	// Game time passes a second a step until the command's answer shows the wanted text; bounded.
	public static string Until(PlayerSession session, string command, string wanted, int seconds = 60)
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
	public static void Until(PlayerSession session, Func<bool> condition, int seconds = 60)
	{
		for (int i = 0; i < seconds && !condition(); i++) session.Execute("wait 1");
		Assert.True(condition());
	}

	// The server picker, the bundles, a guest sign-in (or the Google account on the device) and the terms,
	// up to the Story's nickname popup.
	public static PlayerSession ToStory(GameServer server, string data, string google = null)
	{
		PlayerSession session = new PlayerSession();
		GlobalData.isSigninSession = false; // as in a new process
		session.Start(server.Url, data, google);
		Until(session, "find LOCAL", "ServerButton");
		session.Execute("tap UI Root/Camera/Panel/ServerButton[0]/ServerLabel");
		Until(session, "find", "Panel_PopUp/ButtonPivot/Btn_1");
		session.Execute("tap UI Root/Camera/Panel/Panel_PopUp/ButtonPivot/Btn_1");
		if (google == null)
		{
			Until(session, "find", "Panel_PopUp/ButtonPivot/Btn_2");
			session.Execute("tap UI Root/Camera/Panel/Panel_PopUp/ButtonPivot/Btn_1");
		}
		Until(session, "show UI Root/Camera/Panel/Panel_AccessTerms", "Toggle_AccessTerms_PrivacyPolicy");
		session.Execute("tap UI Root/Camera/Panel/Panel_AccessTerms/Toggle_AccessTerms");
		session.Execute("tap UI Root/Camera/Panel/Panel_AccessTerms/Toggle_AccessTerms_PrivacyPolicy");
		Until(session, "show UI Root/Camera/PopUp", "PopupInput");
		return session;
	}

	// From there, the nickname and the tutorial match into the Lobby.
	public static PlayerSession FirstStart(GameServer server, string data, string google = null)
	{
		PlayerSession session = ToStory(server, data, google);
		session.Execute("type UI Root/Camera/PopUp/PopupInput Tester");
		session.Execute("tap UI Root/Camera/PopUp/ButtonPivot/Btn_1");
		Until(session, "show UI Root/Camera/PopUp", "Tester");
		session.Execute("tap UI Root/Camera/PopUp/ButtonPivot/Btn_1");
		WonToLobby(session);
		return session;
	}

	// A won match's end, by taps: its win screen, the result, "go to the lobby?" answered yes, up to the Lobby.
	public static void WonToLobby(PlayerSession session)
	{
		session.Execute("wait 20");
		session.Execute("back");
		session.Execute("wait 8");
		session.Execute("back");
		Until(session, "find", "PopUp/ButtonPivot/Btn_1");
		session.Execute("tap UI Root/Camera/PopUp/ButtonPivot/Btn_1");
		Until(session, NickName, "label \"Tester\"");
	}

	// From the Lobby, a normal match by the game-mode taps, with the ready screen's items of those numbers chosen
	// (0-3 the supply boxes, 4 the inventory extender), up to the match's first search. The waiting room's purse
	// is the ready screen's, the chosen items' prices taken off once.
	public static void NormalMatch(PlayerSession session, params int[] readyItems)
	{
		const string Purse = "show UI Root/Camera/Panel_Main_Currency/Btn_Main_Currency_G";
		session.Execute("tap UI Root/Camera/Panel_Main/Btn_Main_GameMode");
		Until(session, "show UI Root/Camera/Panel_Tab_GameMode", "Grid_Select_GameMode");
		session.Execute("tap UI Root/Camera/Panel_Tab_GameMode/Obj_Tab_GameMode_Btn_List/Btn_Tab_GameMode_PVP");
		string card = "UI Root/Camera/Panel_Tab_GameMode/Scroll_Select_GameMode/Grid_Select_GameMode/Obj_Select_GameMode_1";
		Until(session, "show " + card, PlayMode.NORMAL.GetName());
		session.Execute("tap " + card + "/Btn_GameMode_Frame");
		Until(session, "show UI Root/Camera/Panel_Ready_Duel/startbuttons", "btnStartDifiicultyRight");
		foreach (int i in readyItems)
			session.Execute("tap UI Root/Camera/Panel_Ready_Duel/UIPart_Ready_Duel_ItemBox_List/Obj_Ready_Duel_ItemBox_" + i + "/Btn_Ready_Duel_ItemBox");
		string gold = session.Execute(Purse + "old"), gem = session.Execute(Purse + "em");
		session.Execute("tap UI Root/Camera/Panel_Ready_Duel/startbuttons/btnStartDifiicultyRight");
		Until(session, "show UI Root/Camera/Panel_WaitRoom", "Label_WaitRoom_Status_Desc");
		session.Execute("wait 1");
		Assert.Equal(gold + gem, session.Execute(Purse + "old") + session.Execute(Purse + "em"));
		Until(session, () => SearchManager.inst != null && SearchManager.inst.GetSequence() == SearchManager.SequenceSearch.Ready, 300);
	}

	// In a match, the lab's clue (a first search there) and its pass code: every other player drops, and the won
	// match's way back to the Lobby.
	public static void WinByThePassCode(PlayerSession session)
	{
		session.Execute("tap UI Root/Camera/Ingame_Basic/FieldCommand/Button_01");
		session.Execute("wait 1");
		session.Execute("tap UI Root/Camera/Ingame_MiniMap/Map/11");
		Until(session, () => SearchManager.inst.GetSequence() == SearchManager.SequenceSearch.Ready && Ingame.inst.player.currentFieldType == 11
			&& !session.Execute("show UI Root/Camera/Ingame_Basic/SearchCollider").Contains("no active object"));
		session.Execute("tap UI Root/Camera/Ingame_Basic/SearchCollider");
		Until(session, () => Ingame_Panel<Ingame_Choices>.inst.IsOpened());
		session.Execute("wait 2");
		session.Execute("tap UI Root/Camera/Ingame_Choices/Select_01");
		WonToLobby(session); // the hacking screen's clip sends the pass code, then the win shows
	}

	// The records on recent games, then the scores' tab (with a tap on one of its objects), shown until closed.
	public static string Scores(PlayerSession session, string wanted, string tap = null)
	{
		const string Score = "UI Root/Camera/Panel_Tab_Record/Panel_Tab_Record_Score";
		session.Execute("tap UI Root/Camera/Panel_Main/Obj_Main_User_NickName_Record");
		Until(session, "show UI Root/Camera/Panel_Tab_Record", "Panel_Tab_Record_Recent");
		session.Execute("tap UI Root/Camera/Panel_Tab_Record/Obj_Tab_Record_Btn_List/Btn_Tab_Record_SCORE");
		if (tap != null)
		{
			Until(session, "show " + Score, tap);
			session.Execute("tap " + Score + "/recordCharacters/Scroll_Record_Score_Character/Grid_Rcord_Score_Character/" + tap);
		}
		string score = Until(session, "show " + Score, wanted);
		session.Execute("wait 1");
		session.Execute("tap " + Score + "/Btn_Score_Close");
		Until(session, "show UI Root/Camera/Panel_Tab_Record", "no active object");
		return score;
	}

	// A change of the language to Korean restarts the game from the Title, into the Lobby by a guest sign-in.
	public static void RestartByLanguage(PlayerSession session)
	{
		string language = "UI Root/Camera/Panel_Setting/Panel_Setting_Main/Obj_Setting_Main_Options_Right/Obj_Setting_Language/";
		session.Execute("tap UI Root/Camera/Panel_Main/Btn_Main_Setting");
		session.Execute("tap " + language + "Btn_YN_Language");
		session.Execute("tap " + language + "Obj_YN_Detail_Language/Btn_Detail_Korean");
		Until(session, "show UI Root/Camera/Panel_PopUp", "Btn_2");
		session.Execute(PopUpOk);
		session.Execute("wait 2");
		session.Execute(PopUpOk); // "changed": the game restarts from the title, which downloads that language's bundles
		Until(session, "find", "Panel/Panel_PopUp/ButtonPivot/Btn_1");
		session.Execute("tap UI Root/Camera/Panel/Panel_PopUp/ButtonPivot/Btn_1");
	}

	// The lobby tutorial that opens at once, tapped through to its end: the entered character, its profile
	// in the picker, the free upgrade.
	public static void FinishLobbyTutorial(PlayerSession session)
	{
		foreach (string area in new[] { "MiddleButton", "Profile", "SmallButon" })
		{
			Until(session, "show Lobby_Tutorial_Manager/touchCollider", area);
			session.Execute("tap Lobby_Tutorial_Manager/touchCollider/" + area);
		}
		Until(session, "show UI Root/Camera/Panel_PopUp", "Btn_1");
		session.Execute(PopUpOk);
	}

	// A first start on a new server and data folder; the test gets the log since the Lobby loaded.
	public static void InLobby(Action<PlayerSession, GameServer, List<string>> test, string google = null)
	{
		string data = Path.Combine(Path.GetTempPath(), "player-" + Guid.NewGuid().ToString("N"));
		List<string> log = new List<string>();
		Application.LogCallback keep = (text, stack, type) => { lock (log) log.Add(type + " " + text); };
		Application.logMessageReceived += keep;
		try
		{
			using (GameServer server = GameServer.Start(0))
			{
				PlayerSession session = FirstStart(server, data, google);
				lock (log) log.Clear();
				test(session, server, log);
			}
		}
		finally
		{
			Application.logMessageReceived -= keep;
			EngineHost.Reset();
			GlobalData.ModeStatus = default(GameMode);
			GlobalData.playMode = PlayMode.NONE;
			GooglePlayGames.PlayGamesPlatform.SetDeviceAccount(null);
			Directory.Delete(data, true);
		}
	}
}
