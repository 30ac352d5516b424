/*
 * Tests start a new user into the Lobby with LobbyWalk.InLobby and reach the settings, the league
 * panel, the records and the dictionary by taps. They check what the tree shows and what the
 * server account holds. Run passes only the single account in the store. The settings test takes
 * the server itself, because it signs in a second account and makes a transfer code for it.
 * GuestSignIn answers the Title's sign-in popup after the game restarts into an account.
 */
using System;
using UnityEngine;
using Xunit;
using static LobbyWalk;

// The Lobby's settings, league, records and dictionary, reached by taps from a new user's Lobby.
public class LobbySettingsTests
{
	const string Setting = "UI Root/Camera/Panel_Setting/Panel_Setting_Main/";
	const string Device = Setting + "Obj_Setting_Main_Options_Right/Obj_Setting_Device/";
	const string League = "UI Root/Camera/Panel_Tab_League/";
	const string Dictionary = "UI Root/Camera/Panel_Tab_Dictionary/";

	static void Run(Action<PlayerSession, Account> test)
	{
		// Single throws unless the store holds exactly one account.
		InLobby((session, server, log) => test(session, System.Linq.Enumerable.Single(server.Store.Accounts)));
	}

	// The restarted Title's sign-in: Google fails, the guest's is taken.
	static void GuestSignIn(PlayerSession session)
	{
		// Waits until find lists the two-button sign-in popup, then takes Btn_1.
		Until(session, "find", "Panel/Panel_PopUp/ButtonPivot/Btn_2");
		session.Execute("tap UI Root/Camera/Panel/Panel_PopUp/ButtonPivot/Btn_1");
	}

	[Fact]
	public void SettingsTurnMusicOffLoadAnotherAccountByItsCodeAndResetIt()
	{
		InLobby((session, server, log) =>
		{
			Account account = System.Linq.Enumerable.Single(server.Store.Accounts);
			session.Execute("tap UI Root/Camera/Panel_Main/Btn_Main_Setting");
			string shown = Until(session, "show " + Setting, "Btn_YN_Setting_Status_BgmOn");
			// At opening, no detail box is shown in the settings.
			Assert.DoesNotContain("Obj_YN_Detail_", shown);
			session.Execute("tap " + Setting + "Obj_Setting_Main_Options_Left/Obj_Setting_BGM/Btn_YN_Setting_Status_BgmOn");
			Until(session, "show " + Setting + "Obj_Setting_Main_Options_Left", "Btn_YN_Setting_Status_BgmOff");
			// Turning music off reaches the server, where bgm is false.
			Assert.Equal(false, account.User["bgm"]);
			Until(session, "show UI Root/Camera/Panel_PopUp", "Btn_1");
			session.Execute("tap UI Root/Camera/Panel_PopUp/ButtonPivot/Btn_1");

			// The language box shows the language's name and closes at the first tap on its back.
			string language = Setting + "Obj_Setting_Main_Options_Right/Obj_Setting_Language/";
			Assert.Contains("Label_Language  label \"English\"", session.Execute("show " + language));
			session.Execute("tap " + language + "Btn_YN_Language");
			session.Execute("wait 1"); // its fade-in
			session.Execute("tap " + language + "Obj_YN_Detail_Language");
			// The box closes within 3, after a single tap on its back.
			Until(session, () => !session.Execute("show " + language).Contains("Obj_YN_Detail_Language"), 3);

			session.Execute("tap " + Device + "Btn_YN_Device");
			// The device box's Google label shows the unlinked text for this guest.
			Assert.Contains("lbBtnGoogle  label \"구글연결안됨\"", session.Execute("show " + Device + "Obj_YN_Detail_Device"));
			// The code this device hands out does not move the account onto itself.
			session.Execute("tap " + Device + "Obj_YN_Detail_Device/Btn_Detail_CopyID");
			// The code is taken once the copy panel's label is six characters long; the next line
			// reads it again to type it.
			Assert.True(EngineHost.RunUntil(() => Lobby_Setting_Device_Copy_ID.Instance.transform.FindChild("label_key").GetComponent<UILabel>().text.Length == 6, 10f));
			string code = Lobby_Setting_Device_Copy_ID.Instance.transform.FindChild("label_key").GetComponent<UILabel>().text;
			session.Execute("wait 1");
			session.Execute("tap UI Root/Camera/Panel_Setting/Panel_Setting_Device_Copy_ID/btn_close");
			session.Execute("wait 2");
			session.Execute("tap " + Device + "Obj_YN_Detail_Device/Btn_Detail_LoadID");
			Until(session, "show UI Root/Camera/Panel_Setting/Panel_Setting_Device_Load_ID", "input_key");
			session.Execute("type UI Root/Camera/Panel_Setting/Panel_Setting_Device_Load_ID/input_key " + code);
			// Loading the device's own code is refused with a popup.
			Until(session, "show UI Root/Camera/Panel_PopUp/ContentPivot", "코드가 맞지 않습니다");
			session.Execute("tap UI Root/Camera/Panel_PopUp/ButtonPivot/Btn_1");
			session.Execute("tap UI Root/Camera/Panel_PopUp/ButtonPivot/Btn_1");

			// Another device's code moves its account here: the game restarts into it.
			Account moved;
			// SignIn under the store's lock makes a second account; the nickname set on it lets
			// the screen show that it was loaded.
			lock (server.Store.Lock) moved = server.Store.SignIn(0, "another device", 0);
			moved.User["nnm"] = "Mover";
			moved.User["tag"] = true;
			// NewCode makes the code for the moved account, and typing it runs the transfer.
			session.Execute("type UI Root/Camera/Panel_Setting/Panel_Setting_Device_Load_ID/input_key " + server.Store.NewCode(moved));
			Until(session, "show UI Root/Camera/Panel_PopUp/ContentPivot", "계정 이전에 성공했습니다");
			session.Execute("tap UI Root/Camera/Panel_PopUp/ButtonPivot/Btn_1");
			GuestSignIn(session);
			// After the restart and the guest sign-in, the Lobby shows the moved account's
			// nickname.
			Until(session, NickName, "label \"Mover\"");

			// Its reset starts it over on this device: the guest sign-in lands on it, not on the old account.
			session.Execute("tap UI Root/Camera/Panel_Main/Btn_Main_Setting");
			Until(session, "show " + Device, "Btn_YN_Device");
			session.Execute("tap " + Device + "Btn_YN_Device");
			session.Execute("wait 2");
			session.Execute("tap " + Device + "Obj_YN_Detail_Device/Btn_Detail_UserInfo");
			Until(session, "show UI Root/Camera/Panel_PopUp", "Btn_1");
			session.Execute("tap UI Root/Camera/Panel_PopUp/ButtonPivot/Btn_1");
			// The reset empties the moved account's nickname on the server.
			Assert.True(EngineHost.RunUntil(() => string.IsNullOrEmpty((string)moved.User["nnm"]), 10f));
			GuestSignIn(session);
			// The guest sign-in after the reset reaches the access terms, while the first account
			// still keeps Tester.
			Until(session, "show UI Root/Camera/Panel/Panel_AccessTerms", "Toggle_AccessTerms_PrivacyPolicy");
			Assert.Equal("Tester", (string)account.User["nnm"]);
		});
	}

	[Fact]
	public void LeagueShowsMyRankAndTheTop100AndSwitchesTabs()
	{
		Run((session, account) =>
		{
			session.Execute("tap UI Root/Camera/Panel_Main/Btn_Main_League");
			Until(session, "show " + League + "Panel_Tab_League_MyInfo", "Label_League_MyInfo_NickName  label \"Tester\"");
			session.Execute("tap " + League + "Obj_Tab_League_Btn_List/Btn_Tab_League_TOP100");
			Until(session, "show " + League + "Panel_Tab_League_Top100", "Label_League_Top100_NickName  label \"Tester\"");
			// Opening TOP100 hides the MyInfo panel.
			Assert.Contains("no active object", session.Execute("show " + League + "Panel_Tab_League_MyInfo"));
			session.Execute("tap " + League + "Obj_Tab_League_Btn_List/Btn_Tab_League_MYINFO");
			Until(session, "show " + League + "Panel_Tab_League_MyInfo", "Tester");
			// After switching back, the tab control's animation must be over.
			Assert.False(Lobby_Tab_League.Instance.GetComponent<Lobby_Tab_Control>().IsDoing_Tab_Animation);
			session.Execute("tap " + League + "Btn_League_Close");
			Until(session, "show " + League, "no active object");
		});
	}

	[Fact]
	public void RecordsLockScoresUntilTenMatchesInACarnivorousLeague()
	{
		Run((session, account) =>
		{
			// The lobby tutorial ends on the game-mode panel (after it, a match plays no lesson of the Story).
			FinishLobbyTutorial(session);
			Until(session, "show UI Root/Camera/Panel_Tab_GameMode", "Btn_GameMode_Close");
			session.Execute("tap UI Root/Camera/Panel_Tab_GameMode/Btn_GameMode_Close");
			Until(session, "show UI Root/Camera/Panel_Tab_GameMode", "no active object");
			// For a new user, the score title shows the locked text and no character rows.
			string score = Scores(session, "Label_Record_Score_Total_Title");
			Assert.Contains("육식 리그 진입 이후", score);
			Assert.DoesNotContain("Obj_Record_Character_1", score);

			// A fox league (26) user with eight such matches behind is being placed, after a restart too; the tenth
			// match opens the scores, where a character's own record counts its matches and wins.
			account.User["lpt"] = 2500;
			account.CarnivorePlays = 8;
			RestartByLanguage(session);
			Until(session, NickName, "label \"Tester\"");
			Assert.Equal("Lobby_Tutorial_Manager\n  alphaMask\n  arrow\n  nadja", session.Execute("show Lobby_Tutorial_Manager")); // no tutorial due
			session.Execute("tap UI Root/Camera/Panel_Main/Btn_Main_League");
			// Eight plays out of ten leave 2, which is what the placing label shows.
			Until(session, "show " + League + "Panel_Tab_League_MyInfo", "배치중 (2판 남음)");
			session.Execute("wait 1"); // the panel's opening
			session.Execute("tap " + League + "Btn_League_Close");
			Until(session, "show " + League, "no active object");
			Assert.Contains("육식 리그 진입 이후", Scores(session, "Label_Record_Score_Total_Title"));
			// Two wins bring CarnivorePlays from 8 to 10, which opens the scores.
			for (int i = 0; i < 2; i++)
			{
				NormalMatch(session);
				WinByThePassCode(session);
			}
			Assert.Equal(10, account.CarnivorePlays);
			// Character 1's record counts 2 games after the two wins.
			string character = Scores(session, "우승 2회", "Content_Scenario_Char_1");
			Assert.Contains("Label_Record_Score_Total_Count_TotalGame  label \"2회\"", character);
		});
	}

	[Fact]
	public void DictionaryListsItemsFieldsAndMonstersWithTheirDetails()
	{
		Run((session, account) =>
		{
			session.Execute("tap UI Root/Camera/Panel_Main/Btn_Main_Dictionary");
			Until(session, "show " + Dictionary + "Panel_Tab_Item/SearchList/Grid/SearchItem_01", "Kitchen Knife");
			// The weapon toggle changes the first row from Kitchen Knife to Old Pistol; BigType_02
			// then switches to a list whose first row is Bandage.
			session.Execute("tap " + Dictionary + "Panel_Tab_Item/Check_Weapon/Check_Weapon_5/Toggle");
			Until(session, "show " + Dictionary + "Panel_Tab_Item/SearchList/Grid/SearchItem_01", "Old Pistol");
			session.Execute("tap " + Dictionary + "Panel_Tab_Item/BigType_02");
			Until(session, "show " + Dictionary + "Panel_Tab_Item/SearchList/Grid/SearchItem_01", "Bandage");
			// The slots past the list are hidden by their alpha: a tap finds none.
			Assert.Equal("tap: UI Root/Camera/Panel_Tab_Dictionary/Panel_Tab_Item/SearchList/Grid/SearchItem_02 is not visible",
				session.Execute("tap " + Dictionary + "Panel_Tab_Item/SearchList/Grid/SearchItem_02"));
			session.Execute("tap " + Dictionary + "Panel_Tab_Item/SearchList/Grid/SearchItem_01");
			Until(session, "show UI Root/Camera/Panel_Dictionary_Item_Detail/CurrentItem/Name", "Bandage");
			session.Execute("tap UI Root/Camera/Panel_Dictionary_Item_Detail/Btn_Item_Detail_Close");

			session.Execute("wait 1");
			session.Execute("tap " + Dictionary + "Obj_Tab_Dictionary_Btn_List/Btn_Tab_Dic_FIELD");
			// Map node 11 is shown as Laboratory.
			session.Execute("tap " + Dictionary + "Panel_Tab_Field/Panel_Tab_Field_Map/11");
			Until(session, "show " + Dictionary + "Panel_Tab_Field", "Label_Place_Name  label \"Laboratory\"");

			session.Execute("tap " + Dictionary + "Obj_Tab_Dictionary_Btn_List/Btn_Tab_Dic_MONSTER");
			session.Execute("tap " + Dictionary + "Panel_Tab_Monster/Grid_Dic_Monster/Pool_Dic_Monster_03");
			Until(session, "show UI Root/Camera/Panel_Dictionary_Monster_Detail/UIPart_PicFrame", "Hunting Dog");
			// The right arrow moves the monster detail from Hunting Dog to Gorilla.
			session.Execute("tap UI Root/Camera/Panel_Dictionary_Monster_Detail/Btn_Monster_Right");
			Until(session, "show UI Root/Camera/Panel_Dictionary_Monster_Detail/UIPart_PicFrame", "Gorilla");
		});
	}
}
