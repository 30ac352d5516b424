/*
 * Drives the Lobby the way a player would, by sending tap, show and wait commands to a
 * PlayerSession and checking both the UI text those commands return and the account JSON held by
 * the server in this process. Every test goes through InLobby, which waits five seconds and then
 * hands its job the session and the store's only account. Until either polls a show command until
 * its text contains a substring, or polls a predicate over the account. Costs are checked by
 * reading gold or gems before a tap and comparing them after the server has replied.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using static LobbyWalk;

// The Lobby's character picker and tabs, shop, purchase tabs, promotion and recovery, by a player's taps from a
// first start, against the server stand-in in this process.
public class LobbyCharactersTests
{
	/// <summary>
	/// Path prefixes for the character tab and the shop, joined to child paths by plain string
	/// concatenation, so each needs its trailing slash.
	/// </summary>
	const string Tab = "UI Root/Camera/Panel_Tab_Character/";
	const string Shop = "UI Root/Camera/Panel_Tab_Shop/";

	/// <summary>
	/// Runs the job once the Lobby has had five seconds to settle after a first start.
	/// </summary>
	static void InLobby(Action<PlayerSession, Account> job)
	{
		LobbyWalk.InLobby((session, server, log) =>
		{
			session.Execute("wait 5");
			// Single throws if the store holds no account or more than one, so each test assumes
			// exactly one player.
			job(session, System.Linq.Enumerable.Single(server.Store.Accounts));
		});
	}

	/// <summary>
	/// Finds the account's character whose "cls" equals the class number; the purchase test waits
	/// until this stops returning null.
	/// </summary>
	static JObject Character(Account account, int cls)
	{
		return account.Characters.Find(c => (int)c["cls"] == cls);
	}

	[Fact]
	public void PickerOpensACharactersTabsAndItsSelectedSkinMakesItTheActiveOne()
	{
		InLobby((session, account) =>
		{
			session.Execute("tap UI Root/Camera/Panel_Main/Btn_Main_SelectCharacter");
			// Until returns the shown text once it contains the first entry, so the same text is
			// then checked for entry 4.
			string picker = Until(session, "show UI Root/Camera/Panel_Select_Character", "Content_SelectChar_Have_1");
			Assert.Contains("Content_SelectChar_Have_4", picker);
			session.Execute("wait 1");
			// After the mastery filter tap the list is read again without waiting, and entry 4
			// must have gone from it.
			session.Execute("tap UI Root/Camera/Panel_Select_Character/Obj_Select_Character_Mastery/2");
			picker = session.Execute("show UI Root/Camera/Panel_Select_Character/UIPart_Select_Character_List");
			Assert.DoesNotContain("Content_SelectChar_Have_4", picker);
			session.Execute("tap UI Root/Camera/Panel_Select_Character/UIPart_Select_Character_List/Scroll_Select_Character/Grid_Select_Character_Have/Content_SelectChar_Have_1");
			// Opening entry 1 lands on the character tab with Jackie's frame and the status panel.
			Until(session, "show " + Tab + "UIPart_YN_Character_PicFrame", "label \"Jackie\"");
			Assert.Contains("Btn_YN_Character_Status_Enter", session.Execute("show " + Tab + "Panel_Tab_Character_Status"));

			// The help lights the maps of its recommended areas (Jackie's: hospital and camp), found by map code,
			// and shows what each recommended item makes with its partner.
			session.Execute("tap " + Tab + "Obj_Tab_Character_Btn_List/Btn_Tab_Character_HELP");
			string help = Until(session, "show " + Tab + "Panel_Tab_Character_Help", "Label_Character_Help_Recommend_Course");
			Assert.Contains("label \"Kitchen Knife + Whetstone = Honed Knife\"", help);
			Assert.Contains("label \"Needle + Feather = Dart\"", help);
			// A map counts as lit when its sprite's red channel is exactly 1; the lit names are
			// compared in child order, Map02 then Map07.
			Transform maps = Lobby_Tab_Character_Help.Instance.transform.Find("UIPart_Character_Help_Recommend/Obj_Character_Help_Recommend_Map/Obj_Character_Help_Recommend_Map_List");
			Assert.Equal(new[] { "Map_Map02", "Map_Map07" }, Enumerable.Range(0, maps.childCount).Select(i => maps.GetChild(i))
				.Where(map => map.GetComponent<UISprite>().color.r == 1f).Select(map => map.name));

			session.Execute("tap " + Tab + "Obj_Tab_Character_Btn_List/Btn_Tab_Character_STORY");
			Until(session, "show " + Tab + "Panel_Tab_Character_Story", "Story_Character");
			session.Execute("tap " + Tab + "Obj_Tab_Character_Btn_List/Btn_Tab_Character_SKIN");
			Until(session, "show " + Tab + "Panel_Tab_Character_Skin", "Btn_Character_Skin_Selected");
			// The active character differs from Jackie before the tap, so the later wait shows
			// that the selected-skin tap changed "acn".
			Assert.NotEqual((long)Character(account, 1)["cnm"], (long)account.User["acn"]);
			session.Execute("tap " + Tab + "Panel_Tab_Character_Skin/Scroll_Character_Skin/Grid_Character_Skin/Content_Selected_Char_Skin_0/Obj_YN_Character_Skin_State_Selected/Btn_Character_Skin_Selected");
			// Polls until the server has set the account's active character to Jackie's number.
			Until(session, () => (long)account.User["acn"] == (long)Character(account, 1)["cnm"]);
			Until(session, "show UI Root/Camera/Panel_Main/Obj_Main_Enter_Character", "label \"Jackie\"");
		});
	}

	/// <summary>
	/// The second skin costs 200 gems; the test needs fewer gems than that before it taps buy.
	/// </summary>
	[Fact]
	public void SkinDearerThanTheGemsOwnedIsNotBought()
	{
		InLobby((session, account) =>
		{
			session.Execute("tap UI Root/Camera/Panel_Main/Btn_Main_Frame");
			Until(session, "show " + Tab + "Panel_Tab_Character_Status", "Btn_YN_Character_Status_Enter");
			session.Execute("tap " + Tab + "Obj_Tab_Character_Btn_List/Btn_Tab_Character_SKIN");
			Until(session, "show " + Tab + "Panel_Tab_Character_Skin", "label \"200\"");
			long gems = (long)account.User["gem"];
			Assert.True(gems < 200);
			int skins = account.Skins.Count;
			session.Execute("tap " + Tab + "Panel_Tab_Character_Skin/Scroll_Character_Skin/Grid_Character_Skin/Content_Selected_Char_Skin_1/Obj_YN_Character_Skin_State_Buy_Skin/Btn_Character_Skin_Buy");
			session.Execute(PopUpOk);
			// The popup text is the only sign of refusal, and the skin count and gems must stay
			// unchanged.
			Until(session, "show UI Root/Camera/Panel_PopUp", "보석부족");
			Assert.Equal(skins, account.Skins.Count);
			Assert.Equal(gems, (long)account.User["gem"]);
		});
	}

	// Each upgrade button shows its grade's price, and the gold one charges its grade's gold, at one star and at two.
	[Fact]
	public void PromotionButtonsShowTheirGradesPricesAndGoldPaysItsGrade()
	{
		InLobby((session, account) =>
		{
			const string promotion = Tab + "Panel_Tab_Character_Status/Obj_YN_Character_Status_Promotion/";
			session.Execute("tap UI Root/Camera/Panel_Main/Btn_Main_Frame");
			// At one star the gold button reads 2000 and the gem button 100.
			string prices = Until(session, "show " + promotion, "Gold_Price  label \"2000\"");
			Assert.Contains("Gem_Price  label \"100\"", prices);
			// Captures the active character's JObject so that its grade "crd" can be polled after
			// each promotion.
			JObject active = account.Characters.Find(c => (long)c["cnm"] == (long)account.User["acn"]);
			long gold = (long)account.User["gld"], gems = (long)account.User["gem"];
			session.Execute("tap " + promotion + "Btn_Character_Status_PromotionGold");
			Until(session, "show UI Root/Camera/Panel_PopUp_Select_Promotion", "Btn_PopUp_Select_Promotion_Yes");
			session.Execute("tap UI Root/Camera/Panel_PopUp_Select_Promotion/Btn_PopUp_Select_Promotion_Yes");
			// Gold drops by 2000, for example from 3000 to 1000, while gems stay the same.
			Until(session, () => (int)active["crd"] == 2);
			Assert.Equal(gold - 2000, (long)account.User["gld"]);
			Assert.Equal(gems, (long)account.User["gem"]);
			Until(session, "show UI Root/Camera/Panel_Ani_Promotion", "Btn_Ani_Promotion_Confirm");
			session.Execute("tap UI Root/Camera/Panel_Ani_Promotion/Btn_Ani_Promotion_Confirm");
			// Waits until the promotion panel no longer has an active object before reading the
			// stars.
			Until(session, "show UI Root/Camera/Panel_Ani_Promotion", "show: no active object", 2);
			// After the first promotion the grade frame lists star index 1 but not index 2.
			string stars = session.Execute("show " + Tab + "UIPart_YN_Character_PicFrame/Obj_YN_Character_PicFrame_Grade");
			Assert.Contains("Spr_Grade_Star[1]", stars);
			Assert.DoesNotContain("Spr_Grade_Star[2]", stars);

			// At two stars the gold button shows and takes 4000 gold, no gems; the gem button shows 200.
			account.User["gld"] = gold = 5000; // the client reads it from the next reply
			prices = Until(session, "show " + promotion, "Gold_Price  label \"4000\"");
			Assert.Contains("Gem_Price  label \"200\"", prices);
			session.Execute("tap " + promotion + "Btn_Character_Status_PromotionGold");
			session.Execute(PopUpOk); // a herbivore league's warning about two stars
			Until(session, "show UI Root/Camera/Panel_PopUp_Select_Promotion", "Btn_PopUp_Select_Promotion_Yes");
			session.Execute("tap UI Root/Camera/Panel_PopUp_Select_Promotion/Btn_PopUp_Select_Promotion_Yes");
			// The grade moves from 2 to 3, and gold drops by exactly 4000.
			Until(session, () => (int)active["crd"] == 3);
			Assert.Equal(gold - 4000, (long)account.User["gld"]);
			Assert.Equal(gems, (long)account.User["gem"]);
		});
	}

	// A class bought from its status tab is entered on the server too: the admin kill that follows kills it.
	[Fact]
	public void ClassBoughtFromTheShopIsTheEnteredOneOnTheServer()
	{
		InLobby((session, account) =>
		{
			session.Execute("tap UI Root/Camera/Panel_Main/Btn_Main_Shop");
			Until(session, "show " + Shop + "Panel_Tab_Shop_Character", "Content_Shop_Char_Have_1");
			session.Execute("wait 1");
			session.Execute("tap " + Shop + "Panel_Tab_Shop_Character/Scroll_Shop_Character/Grid_Shop_Character/Content_Shop_Char_Have_1");
			// Opening class 1 from the shop lands on its status tab with a gold buy price of 3000.
			Until(session, "show " + Tab + "Panel_Tab_Character_Status", "Buy_Gold_Price  label \"3000\"");
			session.Execute("tap " + Tab + "Panel_Tab_Character_Status/Obj_YN_Character_Status_Buy/Btn_Character_Status_BuyGold");
			session.Execute(PopUpOk);
			// Class 2 shows up in the account only after the server has handled the purchase.
			Until(session, () => Character(account, 2) != null);
			Assert.Equal((long)Character(account, 2)["cnm"], (long)account.User["acn"]);
			session.Execute("tap UI Root/Camera/Panel_Main/Btn_Main_Admin_Kill");
			// The admin kill must mark the newly bought class 2 as dead ("ctt" 3), which shows
			// that the server took it as the entered one.
			Until(session, () => (int)Character(account, 2)["ctt"] == 3, 10);
		});
	}

	[Fact]
	public void ShopTabsOpenAndAnItemAndABoosterAreBought()
	{
		InLobby((session, account) =>
		{
			session.Execute("tap UI Root/Camera/Panel_Main/Btn_Main_Shop");
			Until(session, "show " + Shop + "Panel_Tab_Shop_Character", "Content_Shop_Char_Have_1");
			session.Execute("tap " + Shop + "Obj_Tab_Shop_Btn_List/Btn_Tab_Shop_SKIN");
			Until(session, "show " + Shop + "Panel_Tab_Shop_Skin", "Content_Shop_Skin_Have_");
			session.Execute("tap " + Shop + "Obj_Tab_Shop_Btn_List/Btn_Tab_Shop_POTENTIAL");
			Until(session, "show " + Shop + "Panel_Tab_Shop_Potential", "Ingame_Abil_Icon_Char_6002");

			session.Execute("tap " + Shop + "Obj_Tab_Shop_Btn_List/Btn_Tab_Shop_ITEM");
			Until(session, "show " + Shop + "Panel_Tab_Shop_Item", "Content_Shop_Item_SBGD001");
			// SBGD001 costs 300 gold and adds one to "lbx".
			long gold = (long)account.User["gld"], boxes = (long)account.User["lbx"];
			session.Execute("tap " + Shop + "Panel_Tab_Shop_Item/Scroll_Shop_Item/Content_Shop_Item_SBGD001");
			session.Execute(PopUpOk);
			Until(session, () => (long)account.User["lbx"] == boxes + 1);
			Assert.Equal(gold - 300, (long)account.User["gld"]);
			// A second OK closes the popup that follows the purchase, before the booster tab is
			// opened.
			session.Execute(PopUpOk);

			session.Execute("tap " + Shop + "Obj_Tab_Shop_Btn_List/Btn_Tab_Shop_BOOSTER");
			Until(session, "show " + Shop + "Panel_Tab_Shop_Booster", "Content_Shop_Item_GBGM001");
			long gems = (long)account.User["gem"];
			session.Execute("tap " + Shop + "Panel_Tab_Shop_Booster/Scroll_Shop_Booster/Content_Shop_Item_GBGM001");
			session.Execute(PopUpOk);
			// GBGM001 costs 10 gems; "gbc" is checked against an absolute 10, not against a before
			// value.
			Until(session, () => (long)account.User["gem"] == gems - 10);
			Assert.Equal(10L, (long)account.User["gbc"]);
		});
	}

	[Fact]
	public void GoldBoughtWithGemsInThePurchaseTab()
	{
		InLobby((session, account) =>
		{
			session.Execute("tap UI Root/Camera/Panel_Main_Currency/Btn_Main_Currency_Gold");
			const string currency = "UI Root/Camera/Panel_Tab_Purchase/Panel_Tab_Purchase_Currency/Scroll_Purchase_Currency/";
			// GDGM001 trades 10 gems for 1000 gold, for example 50 gems and 0 gold becoming 40 and
			// 1000.
			Until(session, "show " + currency, "Content_Shop_Item_GDGM001");
			long gold = (long)account.User["gld"], gems = (long)account.User["gem"];
			session.Execute("tap " + currency + "Content_Shop_Item_GDGM001");
			session.Execute(PopUpOk);
			Until(session, () => (long)account.User["gld"] == gold + 1000);
			Assert.Equal(gems - 10, (long)account.User["gem"]);
			// Closes the popup that follows the purchase before switching to the VIP tab.
			session.Execute(PopUpOk);
			session.Execute("tap UI Root/Camera/Panel_Tab_Purchase/Obj_Tab_Purchase_Btn_List/Btn_Tab_Purchase_VIP");
			Until(session, "show UI Root/Camera/Panel_Tab_Purchase", "Panel_Tab_Purchase_VIP");
		});
	}

	[Fact]
	public void DeadCharacterIsRevivedAndTheRecoveryShows()
	{
		InLobby((session, account) =>
		{
			// Jackie is marked dead in the server's data before the picker opens, so the client
			// reads it from the next reply and shows the dead state.
			JObject jackie = Character(account, 1);
			jackie["ctt"] = 3; // died in a match just now: the server counts its recovery time from then
			jackie["ddm"] = Store.Now();
			session.Execute("tap UI Root/Camera/Panel_Main/Btn_Main_SelectCharacter");
			Until(session, "show UI Root/Camera/Panel_Select_Character", "Obj_YN_Select_Char_State_Dead");
			session.Execute("wait 1");
			session.Execute("tap UI Root/Camera/Panel_Select_Character/UIPart_Select_Character_List/Scroll_Select_Character/Grid_Select_Character_Have/Content_SelectChar_Have_1");
			// A dead character's status tab offers the paid revival button.
			Until(session, "show " + Tab + "Panel_Tab_Character_Status", "Btn_Character_Status_RevivalPay");
			session.Execute("tap " + Tab + "Panel_Tab_Character_Status/Obj_YN_Character_Status_Revival/Btn_Character_Status_RevivalPay");
			session.Execute(PopUpOk);
			// Paying for revival returns "ctt" to 1, and the recovery animation then shows its
			// confirm button.
			Until(session, () => (int)jackie["ctt"] == 1);
			Until(session, "show UI Root/Camera/Panel_Ani_Recover", "Btn_Ani_Recover_Confirm");
			// Waits two seconds before confirming, then waits for the recovery panel to close.
			session.Execute("wait 2");
			session.Execute("tap UI Root/Camera/Panel_Ani_Recover/Btn_Ani_Recover_Confirm");
			Until(session, "show UI Root/Camera/Panel_Ani_Recover", "show: no active object", 2);
		});
	}
}
