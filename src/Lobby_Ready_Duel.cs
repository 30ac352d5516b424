/*
 * Drives the duel ready panel, where the player toggles five ready items, sees what they will
 * cost, and opens a booster bonus tooltip. InitConnectObject must run first. It resolves every UI
 * reference and builds arrReadyItem. RefeshTotalUIDataInThisPanel then loads products and owned
 * and bonus counts from LobbyResult. A toggle click stores the slot index in
 * lastSelectedReadyItemNumb, which all the selection helpers read. Each selection either uses
 * owned stock or is checked against gold or gem funds, then the product id list is rebuilt and a
 * temporary currency total is sent to Lobby_UIData_Refresher. The tooltip builds bonus text and
 * animates open and close with DOTween, with a busy flag that blocks overlapping clicks.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using BlackSurvival.Model;
using DG.Tweening;

public class Lobby_Ready_Duel : Lobby_Panel_Parent {
	/// <summary>
	/// Number of slots in arrReadyItem. Slots are indexed by the int value of a ReadyItemType, so
	/// every type used here must map to 0..4.
	/// </summary>
	const byte MAX_KIND_OF_READY_ITEM_COUNT = 5;

	/// <summary>
	/// Backing field for Instance. Within this class it is written only through the public setter.
	/// </summary>
	private static Lobby_Ready_Duel instance;
	/// <summary>
	/// One slot per ready item type. It is created in InitConnectObject, so every other method here
	/// needs that call first.
	/// </summary>
	private ReadyItem[] arrReadyItem;

	/// <summary>
	/// Product ids of the selected items. SetSelectedSupplyProductID rebuilds it from the slot
	/// flags. In observer mode it holds only the observer product id.
	/// </summary>
	private List<string> selectedSupplyProductID;

	private UILabel lbReadyDuelPanelTitle;

	private UILabel lbLastSelectedItemDesc;
	private UISprite sprLastSelectedItemImg;
	private string readyItemDefaultDesc;
	/// <summary>
	/// Slot index taken from the last toggle click. The select, check, return and count helpers all
	/// act on this slot, so it must be set before they are called.
	/// </summary>
	private byte lastSelectedReadyItemNumb;

	// For Item Bonus
	private bool isDoingOpenTooltipDetail = false;

	private UILabel lbTooltipItemBonusExpTitle;
	private UILabel lbTooltipItemBonusInfo;

	/// <summary>
	/// The tooltip's detail panel. Its activeSelf state decides whether a BoosterInfo click opens
	/// or closes the tooltip.
	/// </summary>
	private GameObject objTooltipItemBonusInfo;

	private UILabel lbTooltipItemBonusInfoGold;
	private UILabel lbTooltipItemBonusInfoExp;
	private GameObject objTooltipItemBonus_BG;

	private Transform transTooltipItemBonus_Arrow;
	/// <summary>
	/// SetItemBonusBoxCollider switches this collider between a 340x100 hit area and a 1280x720
	/// area, which is used while the detail is open.
	/// </summary>
	private BoxCollider boxColliderTooltipItemBonus;


	public Lobby_Ready_Duel_StartButton startbuttons;
	public Lobby_Ready_Duel_Summary summary;

	public static Lobby_Ready_Duel Instance {
		get { return instance; }
		set { instance = value; }
	}

	/// <summary>
	/// Reused buffer for the total bonus label. RefreshToolTip_Booster_Total empties it before each
	/// build, so text never piles up.
	/// </summary>
	StringBuilder bonusInfoTotal = new StringBuilder();


	/// <summary>
	/// Finds each UI reference by child path. If a path is missing, FindChild returns null and the
	/// chained GetComponent call throws. The ItemBox_0..4 suffixes matter: OnClickReadyItemToggle
	/// turns the last part of a clicked object's parent name into a slot index, so these names must
	/// follow the enum order.
	/// </summary>
	public void InitConnectObject() {
		arrReadyItem = new ReadyItem[MAX_KIND_OF_READY_ITEM_COUNT];
		arrReadyItem[(int)ReadyItemType.LIGHT_LUNCH_BOX] = new ReadyItem(gameObject.transform.FindChild("UIPart_Ready_Duel_ItemBox_List/Obj_Ready_Duel_ItemBox_0"));
		arrReadyItem[(int)ReadyItemType.OFFENSIVE_SUPPLY_BOX] = new ReadyItem(gameObject.transform.FindChild("UIPart_Ready_Duel_ItemBox_List/Obj_Ready_Duel_ItemBox_1"));
		arrReadyItem[(int)ReadyItemType.DEFFENSIVE_SUPPLY_BOX] = new ReadyItem(gameObject.transform.FindChild("UIPart_Ready_Duel_ItemBox_List/Obj_Ready_Duel_ItemBox_2"));
		arrReadyItem[(int)ReadyItemType.ICE_BOX] = new ReadyItem(gameObject.transform.FindChild("UIPart_Ready_Duel_ItemBox_List/Obj_Ready_Duel_ItemBox_3"));
		arrReadyItem[(int)ReadyItemType.INVENTORY_EXTENDER] = new ReadyItem(gameObject.transform.FindChild("UIPart_Ready_Duel_ItemBox_List/Obj_Ready_Duel_ItemBox_4"));

		selectedSupplyProductID = new List<string>();

		lbReadyDuelPanelTitle = transform.FindChild("Label_Ready_Duel_Start_Title").GetComponent<UILabel>();

		lbLastSelectedItemDesc = transform.FindChild("UIPart_Ready_Duel_Selected_ItemInfo/Label_Ready_Duel_Selected_ItemInfo").GetComponent<UILabel>();
		sprLastSelectedItemImg = transform.FindChild("UIPart_Ready_Duel_Selected_ItemInfo/Spr_Ready_Duel_Selected_ItemInfo").GetComponent<UISprite>();

		/////////////////////////////////////////////////////////////////////
		// ToolTip (Item Bonus)
		lbTooltipItemBonusInfo = transform.FindChild("UIPart_Ready_Duel_BoosterInfo/Label_Ready_Duel_BoosterInfo").GetComponent<UILabel>();

		objTooltipItemBonusInfo = transform.FindChild("UIPart_Ready_Duel_BoosterInfo/Obj_YN_Ready_Duel_BoosteInfo_ToolTip").gameObject;
		lbTooltipItemBonusExpTitle = objTooltipItemBonusInfo.transform.FindChild("Label_Ready_Duel_BoosteInfo_ToolTip_Exp_Title").GetComponent<UILabel>();
		lbTooltipItemBonusInfoGold = objTooltipItemBonusInfo.transform.FindChild("Label_Ready_Duel_BoosteInfo_ToolTip_Gold").GetComponent<UILabel>();
		lbTooltipItemBonusInfoExp = objTooltipItemBonusInfo.transform.FindChild("Label_Ready_Duel_BoosteInfo_ToolTip_Exp").GetComponent<UILabel>();

		objTooltipItemBonus_BG = transform.FindChild("UIPart_Ready_Duel_BoosterInfo/Bg_Ready_Duel_BoosterInfo").gameObject;

		transTooltipItemBonus_Arrow = transform.FindChild("UIPart_Ready_Duel_BoosterInfo/Spr_Ready_Duel_BoosterInfo_Arrow");
		boxColliderTooltipItemBonus = objTooltipItemBonus_BG.GetComponent<BoxCollider>();


		// Item names are localized by enum name. The inventory extender uses the Shop table; the
		// other items use the Dual table.
		lbReadyDuelPanelTitle.text = LocalizationDB.Dynamic("Lobby_RUI/Dual/Dual_Head");
		arrReadyItem[(int)ReadyItemType.LIGHT_LUNCH_BOX].Readey_Item_Name_UILabel.text = LocalizationDB.Dynamic(string.Format("Lobby_RUI/Dual/{0}", ReadyItemType.LIGHT_LUNCH_BOX));
		arrReadyItem[(int)ReadyItemType.OFFENSIVE_SUPPLY_BOX].Readey_Item_Name_UILabel.text = LocalizationDB.Dynamic(string.Format("Lobby_RUI/Dual/{0}", ReadyItemType.OFFENSIVE_SUPPLY_BOX));
		arrReadyItem[(int)ReadyItemType.DEFFENSIVE_SUPPLY_BOX].Readey_Item_Name_UILabel.text = LocalizationDB.Dynamic(string.Format("Lobby_RUI/Dual/{0}", ReadyItemType.DEFFENSIVE_SUPPLY_BOX));
		arrReadyItem[(int)ReadyItemType.ICE_BOX].Readey_Item_Name_UILabel.text = LocalizationDB.Dynamic(string.Format("Lobby_RUI/Dual/{0}", ReadyItemType.ICE_BOX));
		arrReadyItem[(int)ReadyItemType.INVENTORY_EXTENDER].Readey_Item_Name_UILabel.text = LocalizationDB.Dynamic(string.Format("Lobby_LUI/Shop/{0}", ReadyItemType.INVENTORY_EXTENDER));

		// Starts with the small hit area (the default argument true), which matches a closed
		// tooltip.
		SetItemBonusBoxCollider();
	}

	/// <summary>
	/// Clears all selections when the panel is disabled while a wait room exists but is inactive.
	/// If the wait room is active, or there is no wait room instance, the selections are kept.
	/// </summary>
	void OnDisable() {
		if (Lobby_WaitRoom.Instance != null && !Lobby_WaitRoom.Instance.isActiveAndEnabled) {
			ClearSelectedSupplyProductID();
		}
	}

	public void DeActiveSummary() {
		if (summary.gameObject.activeSelf == true) {
			summary.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The summary is shown only for modes that PlayModeExtension.IsNecessarySummary accepts. Its
	/// data is set before it is activated.
	/// </summary>
	public void SetActiveSummary(PlayMode mode, BlackSurvival.Model.League league, bool isFreeTrial) {
		if (PlayModeExtension.IsNecessarySummary(mode) == true) {
			summary.SetSummary(mode, league, isFreeTrial);
			summary.gameObject.SetActive(true);
		} else {
			summary.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Resets each slot through ReadyItem.Init and shows the default description. It then fills
	/// type, product, owned count and bonus count from LobbyResult, in that order.
	/// </summary>
	void InitSupplyProductInfo() {
		InitTotalReadyItemStatus();
		SetBasicReadyItemDescAndImg();

		SetTotalReadyItemType();
		SetTotalReadyItemProduct();

		SetTotalReadyItemHaveCount();
		SetTotalReadyItemBounusCount();
	}

	void InitTotalReadyItemStatus() {
		for (byte i = 0; i < MAX_KIND_OF_READY_ITEM_COUNT; i++) {
			arrReadyItem[i].Init();
		}
	}
	void SetTotalReadyItemType() {
		arrReadyItem[(int)ReadyItemType.LIGHT_LUNCH_BOX].Ready_Item_Type = ReadyItemType.LIGHT_LUNCH_BOX;
		arrReadyItem[(int)ReadyItemType.OFFENSIVE_SUPPLY_BOX].Ready_Item_Type = ReadyItemType.OFFENSIVE_SUPPLY_BOX;
		arrReadyItem[(int)ReadyItemType.DEFFENSIVE_SUPPLY_BOX].Ready_Item_Type = ReadyItemType.DEFFENSIVE_SUPPLY_BOX;
		arrReadyItem[(int)ReadyItemType.ICE_BOX].Ready_Item_Type = ReadyItemType.ICE_BOX;
		arrReadyItem[(int)ReadyItemType.INVENTORY_EXTENDER].Ready_Item_Type = ReadyItemType.INVENTORY_EXTENDER;
	}

	/// <summary>
	/// Products are taken by fixed position. supplyBoxList entries 0–3 go to the lunch box,
	/// offensive box, defensive box and ice box, and inventoryExtenderList[0] goes to the extender.
	/// The lists need at least four and one entries, or the indexing throws.
	/// </summary>
	void SetTotalReadyItemProduct() {
		arrReadyItem[(int)ReadyItemType.LIGHT_LUNCH_BOX].Ready_Item_Product = LobbyResult.supplyBoxList[0];
		arrReadyItem[(int)ReadyItemType.OFFENSIVE_SUPPLY_BOX].Ready_Item_Product = LobbyResult.supplyBoxList[1];
		arrReadyItem[(int)ReadyItemType.DEFFENSIVE_SUPPLY_BOX].Ready_Item_Product = LobbyResult.supplyBoxList[2];
		arrReadyItem[(int)ReadyItemType.ICE_BOX].Ready_Item_Product = LobbyResult.supplyBoxList[3];
		arrReadyItem[(int)ReadyItemType.INVENTORY_EXTENDER].Ready_Item_Product = LobbyResult.inventoryExtenderList[0];
	}

	void SetTotalReadyItemHaveCount() {
		arrReadyItem[(int)ReadyItemType.LIGHT_LUNCH_BOX].Ready_Item_Have_Count = LobbyResult.user.lightSupplyBox;
		arrReadyItem[(int)ReadyItemType.OFFENSIVE_SUPPLY_BOX].Ready_Item_Have_Count = LobbyResult.user.offensiveSupplyBox;
		arrReadyItem[(int)ReadyItemType.DEFFENSIVE_SUPPLY_BOX].Ready_Item_Have_Count = LobbyResult.user.deffensiveSupplyBox;
		arrReadyItem[(int)ReadyItemType.ICE_BOX].Ready_Item_Have_Count = LobbyResult.user.iceBox;
		arrReadyItem[(int)ReadyItemType.INVENTORY_EXTENDER].Ready_Item_Have_Count = LobbyResult.user.inventoryExtender;
	}

	/// <summary>
	/// Bonus counts come from the user's vip fields, one per item type.
	/// </summary>
	void SetTotalReadyItemBounusCount() {
		arrReadyItem[(int)ReadyItemType.LIGHT_LUNCH_BOX].Ready_Item_Bonus_Count = LobbyResult.user.vipLightSupplyBox;
		arrReadyItem[(int)ReadyItemType.OFFENSIVE_SUPPLY_BOX].Ready_Item_Bonus_Count = LobbyResult.user.vipOffensiveSupplyBox;
		arrReadyItem[(int)ReadyItemType.DEFFENSIVE_SUPPLY_BOX].Ready_Item_Bonus_Count = LobbyResult.user.vipDeffensiveSupplyBox;
		arrReadyItem[(int)ReadyItemType.ICE_BOX].Ready_Item_Bonus_Count = LobbyResult.user.vipIceBox;
		arrReadyItem[(int)ReadyItemType.INVENTORY_EXTENDER].Ready_Item_Bonus_Count = LobbyResult.user.vipInventoryExtender;
	}

	/// <summary>
	/// Full refresh entry point. It sets the start buttons for GlobalData.playMode, then reloads
	/// slot data, then rebuilds the tooltip text.
	/// </summary>
	public void RefeshTotalUIDataInThisPanel() {
		startbuttons.SetButton(GlobalData.playMode);
		InitSupplyProductInfo();
		RefreshToolTipItemBounusInfo();
	}

	/// <summary>
	/// Shows the description and sprite for the slot in lastSelectedReadyItemNumb. The sprite name
	/// is "Lobby_Shop_Item_" followed by the slot's product config.
	/// </summary>
	public void SetSetectedLastReadyItemDescAndImg(byte selectedItemNumb) {
		lbLastSelectedItemDesc.text = arrReadyItem[lastSelectedReadyItemNumb].Ready_Item_Type.GetDesc();
		sprLastSelectedItemImg.spriteName = string.Format("Lobby_Shop_Item_{0}", arrReadyItem[lastSelectedReadyItemNumb].Ready_Item_Product_Config);

		// Each type chooses the atlas that holds its sprite and a scale that is set after
		// MakePixelPerfect. The supply boxes use 0.7, the lunch box 0.8, and the extender and any
		// other type 1.
		switch (arrReadyItem[lastSelectedReadyItemNumb].Ready_Item_Type) {
		case BlackSurvival.Model.ReadyItemType.OFFENSIVE_SUPPLY_BOX:
		case BlackSurvival.Model.ReadyItemType.DEFFENSIVE_SUPPLY_BOX:
			sprLastSelectedItemImg.atlas = Resources.Load("Atlas/LobbyUI_4th", typeof(UIAtlas)) as UIAtlas;
			sprLastSelectedItemImg.MakePixelPerfect();
			sprLastSelectedItemImg.transform.localScale = new Vector2(0.7f, 0.7f);
			break;

		case BlackSurvival.Model.ReadyItemType.ICE_BOX:
			sprLastSelectedItemImg.atlas = Resources.Load("Atlas/Common", typeof(UIAtlas)) as UIAtlas;
			sprLastSelectedItemImg.MakePixelPerfect();
			sprLastSelectedItemImg.transform.localScale = new Vector2(0.7f, 0.7f);
			break;

		case BlackSurvival.Model.ReadyItemType.LIGHT_LUNCH_BOX:
			sprLastSelectedItemImg.atlas = Resources.Load("Atlas/LobbyUI_4th", typeof(UIAtlas)) as UIAtlas;
			sprLastSelectedItemImg.MakePixelPerfect();
			sprLastSelectedItemImg.transform.localScale = new Vector2(0.8f, 0.8f);
			break;
		case BlackSurvival.Model.ReadyItemType.INVENTORY_EXTENDER:
			sprLastSelectedItemImg.atlas = Resources.Load("Atlas/Common", typeof(UIAtlas)) as UIAtlas;
			sprLastSelectedItemImg.MakePixelPerfect();
			sprLastSelectedItemImg.transform.localScale = new Vector2(1, 1);
			break;
		default:
			sprLastSelectedItemImg.atlas = Resources.Load("Atlas/LobbyUI_4th", typeof(UIAtlas)) as UIAtlas;
			sprLastSelectedItemImg.MakePixelPerfect();
			sprLastSelectedItemImg.transform.localScale = new Vector2(1, 1);
			break;
		}
	}

	/// <summary>
	/// Shows the NONE description and sprite. The atlas is set before the sprite name so the name
	/// is looked up in LobbyUI_4th. localScale is left as the last selection set it.
	/// </summary>
	public void SetBasicReadyItemDescAndImg() {
		sprLastSelectedItemImg.atlas = Resources.Load("Atlas/LobbyUI_4th", typeof(UIAtlas)) as UIAtlas;
		lbLastSelectedItemDesc.text = ReadyItemType.NONE.GetDesc();
		sprLastSelectedItemImg.spriteName = ReadyItemType.NONE.GetSpriteName();
		sprLastSelectedItemImg.MakePixelPerfect();
	}

	/// <summary>
	/// Adds up the prices of selected slots with no stock left. GEM products go to the gem total
	/// and every other method goes to gold. Example: a selected offensive box with no stock and a
	/// gem price of 30, plus a selected ice box with stock left, gives gem 30 and gold 0. The
	/// totals are skipped if no refresher exists.
	/// </summary>
	public void RefreshMainCurrencyBySelectedLastReadyItem() {
		float hardCalculateGoldPrice = 0;
		float hardCalculateGemPrice = 0;

		for (byte i = 0; i < MAX_KIND_OF_READY_ITEM_COUNT; i++) {
			if (arrReadyItem[i].IsSelectedReadyItem) {
				if (arrReadyItem[i].Ready_Item_Product.purchaseMethod == PurchaseMethod.GEM) {
					if (!arrReadyItem[i].IsRemainItemCount()) {
						hardCalculateGemPrice += arrReadyItem[i].Readey_Item_Price;
					}
				} else {
					if (!arrReadyItem[i].IsRemainItemCount()) {
						hardCalculateGoldPrice += arrReadyItem[i].Readey_Item_Price;
					}
				}
			}
		}

		if (MonoBehaviourInstance<Lobby_UIData_Refresher>.Instance != null) {
			MonoBehaviourInstance<Lobby_UIData_Refresher>.Instance.RefreshUIDataInMainCurrencyTempDataBySelectedReadyItem(hardCalculateGoldPrice, hardCalculateGemPrice);
		}
	}

	/// <summary>
	/// Lets the slot update its shown counts for its current selection flag.
	/// </summary>
	public void RefreshHaveAndBonusCountBySelectedLastReadyItem() {
		arrReadyItem[lastSelectedReadyItemNumb].SetUseItemCountBySelect();
	}

	/// <summary>
	/// Stock path. The flag is set first so the count update sees the slot as selected, then the id
	/// list is rebuilt.
	/// </summary>
	public void MinusSelectedItemCountAndChangeSelectedStatus() {
		arrReadyItem[lastSelectedReadyItemNumb].IsSelectedReadyItem = true;

		RefreshHaveAndBonusCountBySelectedLastReadyItem();
		SetSelectedSupplyProductID();
	}

	/// <summary>
	/// Out-of-stock path. Lobby_Data_Checker is asked whether funds cover all selected unpaid items
	/// plus this slot. Only on success is the flag set and the id list rebuilt; on failure the slot
	/// stays unselected.
	/// </summary>
	public void CheckEnoughPriceAndChangeSelectedStatus() {
		if (arrReadyItem[lastSelectedReadyItemNumb].Ready_Item_Product.purchaseMethod == PurchaseMethod.GEM) {
			if (MonoBehaviourInstance<Lobby_Data_Checker>.Instance.IsHaveEnoughGem(GetCalculateSelectedItemSumPrice_Gem(lastSelectedReadyItemNumb), true)) {
				arrReadyItem[lastSelectedReadyItemNumb].IsSelectedReadyItem = true;
				SetSelectedSupplyProductID();
			} else {
				arrReadyItem[lastSelectedReadyItemNumb].IsSelectedReadyItem = false;
			}
		} else {
			if (MonoBehaviourInstance<Lobby_Data_Checker>.Instance.IsHaveEnoughGold(GetCalculateSelectedItemSumPrice_Gold(lastSelectedReadyItemNumb), true)) {
				arrReadyItem[lastSelectedReadyItemNumb].IsSelectedReadyItem = true;
				SetSelectedSupplyProductID();
			} else {
				arrReadyItem[lastSelectedReadyItemNumb].IsSelectedReadyItem = false;
			}
		}
	}

	/// <summary>
	/// Clears the flag, rebuilds the ids, then lets the slot restore its counts.
	/// </summary>
	public void ReturnSelectedItemCountAndClearSelectedStatus() {
		arrReadyItem[lastSelectedReadyItemNumb].IsSelectedReadyItem = false;

		SetSelectedSupplyProductID();
		RefreshHaveAndBonusCountBySelectedLastReadyItem();
	}

	/// <summary>
	/// Gold cost if the given slot is added. Selected GOLD slots with no stock count, and the given
	/// slot counts even while unselected. Example: a selected lunch box at 100 plus a clicked,
	/// unselected defensive box at 150, both out of stock, gives 250. A slot that is already
	/// selected is counted once, because the else branch handles only unselected slots.
	/// </summary>
	float GetCalculateSelectedItemSumPrice_Gold(byte _lastSelectReadyItemNumb) {
		float retSum = 0;

		for (byte i = 0; i < MAX_KIND_OF_READY_ITEM_COUNT; i++) {
			if (arrReadyItem[i].IsSelectedReadyItem) {
				if (!arrReadyItem[i].IsRemainItemCount() && arrReadyItem[i].Ready_Item_Product.purchaseMethod == PurchaseMethod.GOLD) {
					retSum += arrReadyItem[i].Readey_Item_Price;
				}
			} else {
				if (i == _lastSelectReadyItemNumb) {
					if (!arrReadyItem[i].IsRemainItemCount() && arrReadyItem[i].Ready_Item_Product.purchaseMethod == PurchaseMethod.GOLD) {
						retSum += arrReadyItem[_lastSelectReadyItemNumb].Readey_Item_Price;
					}
				}
			}
		}
		return retSum;
	}

	/// <summary>
	/// Same calculation as the gold version, counting only GEM products.
	/// </summary>
	float GetCalculateSelectedItemSumPrice_Gem(byte _lastSelectReadyItemNumb) {
		float retSum = 0;

		for (byte i = 0; i < MAX_KIND_OF_READY_ITEM_COUNT; i++) {
			if (arrReadyItem[i].IsSelectedReadyItem) {
				if (!arrReadyItem[i].IsRemainItemCount() && arrReadyItem[i].Ready_Item_Product.purchaseMethod == PurchaseMethod.GEM) {
					retSum += arrReadyItem[i].Readey_Item_Price;
				}
			} else {
				if (i == _lastSelectReadyItemNumb) {
					if (!arrReadyItem[i].IsRemainItemCount() && arrReadyItem[i].Ready_Item_Product.purchaseMethod == PurchaseMethod.GEM) {
						retSum += arrReadyItem[_lastSelectReadyItemNumb].Readey_Item_Price;
					}
				}
			}
		}
		return retSum;
	}

	/// <summary>
	/// Rebuilds the list from the slot flags. Contains keeps an id once even if two slots share a
	/// product. Clear also removes an observer id added earlier.
	/// </summary>
	public void SetSelectedSupplyProductID() {
		selectedSupplyProductID.Clear();

		for (byte i = 0; i < MAX_KIND_OF_READY_ITEM_COUNT; i++) {
			if (arrReadyItem[i].IsSelectedReadyItem && !selectedSupplyProductID.Contains(arrReadyItem[i].Ready_Item_Product.productId)) {
				selectedSupplyProductID.Add(arrReadyItem[i].Ready_Item_Product.productId);
			}
		}
	}

	/// <summary>
	/// Entering observer mode drops every item selection and its cost and leaves only OBSE001 in
	/// the list. Leaving observer mode removes only that id.
	/// </summary>
	public void SetSelectedObserver(bool isObserver) {
		startbuttons.SetObserverMode(isObserver);
		if (isObserver == true) {
			ClearSelectedSupplyProductID();
			if (!selectedSupplyProductID.Contains(ProductConfig.OBSE001.ToString())) {
				selectedSupplyProductID.Add(ProductConfig.OBSE001.ToString());
			}
		} else {
			if (selectedSupplyProductID.Contains(ProductConfig.OBSE001.ToString())) {
				selectedSupplyProductID.Remove(ProductConfig.OBSE001.ToString());
			}
		}
	}
	/// <summary>
	/// Assigns the same list object to LobbyResult.selectedReadyProductItemList, so later changes
	/// here show up there as well.
	/// </summary>
	public List<string> GetSelectedSupplyProductID() {
		LobbyResult.selectedReadyProductItemList = selectedSupplyProductID;
		return selectedSupplyProductID;
	}

	/// <summary>
	/// Clears ids and flags, then recomputes currency so the temporary totals drop to zero.
	/// </summary>
	public void ClearSelectedSupplyProductID() {
		selectedSupplyProductID.Clear();
		for (byte i = 0; i < MAX_KIND_OF_READY_ITEM_COUNT; i++) {
			arrReadyItem[i].IsSelectedReadyItem = false;
		}
		RefreshMainCurrencyBySelectedLastReadyItem();
	}

	private void RefreshToolTipItemBounusInfo() {
		RefreshToolTip_Booster_Gold();
		RefreshToolTip_Booster_EXP();
		RefreshToolTip_Booster_Total();
	}

	/// <summary>
	/// The league line is always built; the league name shows as "????" while a league is being
	/// assigned. If the timed gold booster is running, its remaining time is shown. Otherwise the
	/// count booster with games left is shown, if any remain.
	/// </summary>
	private void RefreshToolTip_Booster_Gold() {
		LeagueData data = GameDB.league.Find(LobbyResult.user.league);

		string goldBooster = string.Empty;
		string goldBooster_2 = string.Empty;
		string goldBooster_league = string.Empty;

		if (LobbyResult.isAssigningLeague) {
			goldBooster_league = "????";
		} else {
			goldBooster_league = data.name;
		}

		goldBooster_league = string.Format("{0} {1} [FFDC50]+{2}%[-]", goldBooster_league, LocalizationControl.GetTextData(eTextPath_01.Lobby_LUI, eTextPath_02.League, "League"), LeagueExtension.RewardGoldPercent(LobbyResult.user.league));

		if (MonoBehaviourInstance<Lobby_Data_Checker>.Instance.IsRemainGoldBoosterTime()) {
			goldBooster = string.Format("{0}({1}) [FFDC50]+100%[-]", LocalizationControl.GetTextData(eTextPath_01.Lobby_LUI, eTextPath_02.Shop, "Booster_Gold_Head"),
																	MonoBehaviourInstance<Lobby_Data_Checker>.Instance.GetBoosterItemRemainTime(LobbyResult.goldBoosterExpirationTime));
		} else {
			goldBooster = string.Empty;

			if (MonoBehaviourInstance<Lobby_Data_Checker>.Instance.IsRemainGoldBoosterCount()) {
				goldBooster_2 = string.Format("{0}({1}) [FFDC50]+100%[-]", LocalizationControl.GetTextData(eTextPath_01.Lobby_LUI, eTextPath_02.Shop, "Booster_Gold_Head"),
																			LocalizationDB.StringFormat("{0}판 남음", LobbyResult.user.goldBoosterRemainCount));
			} else {
				goldBooster_2 = string.Empty;
			}
		}

		// While the timed booster runs, goldBooster_2 stays empty, so the label ends with an empty
		// line.
		if (MonoBehaviourInstance<Lobby_Data_Checker>.Instance.IsRemainGoldBoosterTime()) {
			lbTooltipItemBonusInfoGold.text = string.Format("{0}\n{1}\n{2}", goldBooster_league, goldBooster, goldBooster_2);
		} else {
			lbTooltipItemBonusInfoGold.text = string.Format("{0}\n{1}", goldBooster_league, goldBooster_2);
		}
	}

	/// <summary>
	/// Same timed-or-count choice as the gold tooltip, without a league line. With neither booster
	/// active, the label becomes empty.
	/// </summary>
	private void RefreshToolTip_Booster_EXP() {
		string leagueRankBooster = string.Empty;
		string leagueRankBooster_2 = string.Empty;

		if (MonoBehaviourInstance<Lobby_Data_Checker>.Instance.IsRemainRankBoosterTime()) {
			leagueRankBooster = string.Format("{0}({1})  [4CF0F2]+100%[-]", LocalizationControl.GetTextData(eTextPath_01.Lobby_LUI, eTextPath_02.Shop, "Booster_Exp_Head"),
																			MonoBehaviourInstance<Lobby_Data_Checker>.Instance.GetBoosterItemRemainTime(LobbyResult.leagueRankBoosterExpirationTime));
		} else {
			leagueRankBooster = string.Empty;

			if (MonoBehaviourInstance<Lobby_Data_Checker>.Instance.IsRemainRankBoosterCount()) {
				leagueRankBooster_2 = string.Format("{0}({1}) [4CF0F2]+100%[-]", LocalizationControl.GetTextData(eTextPath_01.Lobby_LUI, eTextPath_02.Shop, "Booster_Exp_Head"),
																					LocalizationDB.StringFormat("{0}판 남음", LobbyResult.user.leagueRankBoosterRemainCount));
			} else {
				leagueRankBooster_2 = string.Empty;
			}
		}

		if (MonoBehaviourInstance<Lobby_Data_Checker>.Instance.IsRemainRankBoosterTime()) {
			lbTooltipItemBonusInfoExp.text = string.Format("{0}\n{1}", leagueRankBooster, leagueRankBooster_2);
		} else {
			lbTooltipItemBonusInfoExp.text = leagueRankBooster_2;
		}
	}

	/// <summary>
	/// The gold total is always shown. The exp total is added only when it is above 0, and that
	/// also shows or hides the exp title. A free revive line is added while its expiration is later
	/// than local DateTime.Now.
	/// </summary>
	private void RefreshToolTip_Booster_Total() {
		if (bonusInfoTotal.Length > 0) {
			bonusInfoTotal.Remove(0, bonusInfoTotal.Length);
		}
		bonusInfoTotal.Append(LocalizationDB.StringFormat("금화 보너스 [FFDC50]+{0}%[-]", MonoBehaviourInstance<Lobby_Data_Checker>.Instance.GetTotalBonusAddPercentGold()));
		if (MonoBehaviourInstance<Lobby_Data_Checker>.Instance.GetTotalBonusAddPercentExp() > 0) {
			bonusInfoTotal.Append("\n").Append(LocalizationDB.StringFormat("경험치 보너스 [4CF0F2]+{0}%[-]", MonoBehaviourInstance<Lobby_Data_Checker>.Instance.GetTotalBonusAddPercentExp()));
			lbTooltipItemBonusExpTitle.gameObject.SetActive(true);
		} else {
			lbTooltipItemBonusExpTitle.gameObject.SetActive(false);
		}

		if (LobbyResult.freeReviveExpirationTime > DateTime.Now) {
			string freeReviveTime_2 = MonoBehaviourInstance<Lobby_Data_Checker>.inst.GetBoosterItemRemainTime(LobbyResult.freeReviveExpirationTime);
			bonusInfoTotal.Append("\n").Append(LocalizationDB.StringFormat("보조 연구원 [4CF0F2]{0}[-]", freeReviveTime_2));
		}
		lbTooltipItemBonusInfo.text = bonusInfoTotal.ToString();
	}

	private bool IsDoingOpen_Tooltip_Detail {
		get { return isDoingOpenTooltipDetail; }
		set { isDoingOpenTooltipDetail = value; }
	}

	/// <summary>
	/// These four helpers check activeSelf before changing it. The detail and label "on" helpers
	/// are also called by name as tween finish callbacks.
	/// </summary>
	public void SetAcitveOn_TooltipItemBonus_Detail() {
		if (!objTooltipItemBonusInfo.activeSelf) {
			objTooltipItemBonusInfo.SetActive(true);
		}
	}

	public void SetAcitveFalse_TooltipItemBonus_Detail() {
		if (objTooltipItemBonusInfo.activeSelf) {
			objTooltipItemBonusInfo.SetActive(false);
		}
	}

	public void SetAcitveOn_TooltipItemBonus_Label() {
		if (!lbTooltipItemBonusInfo.gameObject.activeSelf) {
			lbTooltipItemBonusInfo.gameObject.SetActive(true);
		}
	}

	public void SetAcitveFalse_TooltipItemBonus_Label() {
		if (lbTooltipItemBonusInfo.gameObject.activeSelf) {
			lbTooltipItemBonusInfo.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// true gives the small hit area for the closed tooltip. false gives the 1280x720 area used
	/// while the detail is open.
	/// </summary>
	private void SetItemBonusBoxCollider(bool isBeforeOpen_ItemBonus_Detail = true) {
		if (isBeforeOpen_ItemBonus_Detail) {
			boxColliderTooltipItemBonus.center = new Vector3(170, 50, -2);
			boxColliderTooltipItemBonus.size = new Vector2(340, 100);
		} else {
			boxColliderTooltipItemBonus.center = new Vector3(545, 310, -2);
			boxColliderTooltipItemBonus.size = new Vector2(1280, 720);
		}
	}

	/// <summary>
	/// Runs when the arrow move ends and clears the busy flag, which allows the next tooltip click.
	/// </summary>
	void ComplateItemBonusTooltipEffect() {
		IsDoingOpen_Tooltip_Detail = false;
	}

	/// <summary>
	/// Turns the arrow over 0.2 s. Rotating to 0 leads into opening and rotating to 180 leads into
	/// closing, chained through OnComplete.
	/// </summary>
	void OnRotateItemBonus_Tooltip_Arrow(bool isRotateOn = true) {
		if (isRotateOn) {
			transTooltipItemBonus_Arrow.DOLocalRotate(new Vector3(0, 0, 0), 0.2f).OnComplete(ShowItemBonusTooltip_Detail);
		} else {
			transTooltipItemBonus_Arrow.DOLocalRotate(new Vector3(0, 0, 180), 0.2f).OnComplete(CloseItemBonusTooltip_Detail);
		}
	}

	/// <summary>
	/// Opening moves the arrow to y 88 and grows the background from 100 to 415. The detail panel
	/// is activated only when the size tween ends.
	/// </summary>
	void ShowItemBonusTooltip_Detail() {
		transTooltipItemBonus_Arrow.DOLocalMoveY(88, 0.2f, true).OnComplete(ComplateItemBonusTooltipEffect);
		EffectControl.Play_Size_Height_From_To(objTooltipItemBonus_BG, 0.2f, 100, 415, UITweener.Style.Once, GetComponent<Lobby_Ready_Duel>(), "SetAcitveOn_TooltipItemBonus_Detail");
	}

	/// <summary>
	/// Closing hides the detail at once, moves the arrow to -224 and shrinks the background from
	/// 415 to 100. It then shows the total label again.
	/// </summary>
	void CloseItemBonusTooltip_Detail() {
		SetAcitveFalse_TooltipItemBonus_Detail();
		transTooltipItemBonus_Arrow.DOLocalMoveY(-224, 0.2f, true).OnComplete(ComplateItemBonusTooltipEffect);
		EffectControl.Play_Size_Height_From_To(objTooltipItemBonus_BG, 0.2f, 415, 100, UITweener.Style.Once, GetComponent<Lobby_Ready_Duel>(), "SetAcitveOn_TooltipItemBonus_Label");
	}

	/// <summary>
	/// The index comes from the parent name's last part. A non-numeric suffix makes Convert.ToByte
	/// throw, and a value of 5 or more fails on arrReadyItem. A selected slot is reset and
	/// released. Otherwise its info is shown, then it takes from stock if any is left, or else
	/// tries to buy. Currency is always recomputed afterwards.
	/// </summary>
	public void OnClickReadyItemToggle(GameObject _gameObj) {
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);

		lastSelectedReadyItemNumb = Convert.ToByte(StringUtil.GetLastIndexString(_gameObj.transform.parent.name));

		if (arrReadyItem[lastSelectedReadyItemNumb].IsSelectedReadyItem) {
			SetBasicReadyItemDescAndImg();
			ReturnSelectedItemCountAndClearSelectedStatus();

		} else {
			SetSetectedLastReadyItemDescAndImg(lastSelectedReadyItemNumb);

			if (arrReadyItem[lastSelectedReadyItemNumb].IsRemainItemCount()) {
				MinusSelectedItemCountAndChangeSelectedStatus();

			} else {
				CheckEnoughPriceAndChangeSelectedStatus();
			}
		}
		RefreshMainCurrencyBySelectedLastReadyItem();
	}
	/// <summary>
	/// The busy flag blocks clicks until ComplateItemBonusTooltipEffect runs. Closing restores the
	/// small collider and disables the key binding. Opening refreshes the text first, hides the
	/// total label and enables the full-screen collider before the animation starts.
	/// </summary>
	private void OnClickShowItemBonusInfo() {
		if (IsDoingOpen_Tooltip_Detail) {
			return;
		} else {
			IsDoingOpen_Tooltip_Detail = true;
		}

		if (objTooltipItemBonusInfo.activeSelf) {
			GlobalData.BackKeyStatusInScence = BackKeyStatus.CLOSE;
			objTooltipItemBonus_BG.GetComponent<UIKeyBinding>().enabled = false;
			SetItemBonusBoxCollider(true);
			OnRotateItemBonus_Tooltip_Arrow(false);
		} else {
			GlobalData.BackKeyStatusInScence = BackKeyStatus.NONE;
			objTooltipItemBonus_BG.GetComponent<UIKeyBinding>().enabled = true;
			RefreshToolTipItemBounusInfo();
			SetAcitveFalse_TooltipItemBonus_Label();
			SetItemBonusBoxCollider(false);
			OnRotateItemBonus_Tooltip_Arrow();
		}
	}

	/// <summary>
	/// Shows the wait room only if it is not already on a layer. The status is set to WAIT either
	/// way, and currency is recomputed if the wait room is active.
	/// </summary>
	public void ShowWaitRoom() {
		if (!MonoBehaviourInstance<LayerControl>.Instance.IsSameLayerExist(Lobby_WaitRoom.Instance.gameObject)) {
			Lobby_WaitRoom.Instance.ClearUserList();
			Lobby_Main_BG.Instance.ShowReady_VersusOrScenario(false);
			MonoBehaviourInstance<LayerControl>.Instance.ShowPanel(Lobby_WaitRoom.Instance.gameObject);
			SoundManager.Instance.PlaySoundFX(SoundFXType.WAITROOM_READY);
		}
		Lobby_WaitRoom.Instance.Wait_Room_Status = WaitRoomStatus.WAIT;
		if (Lobby_WaitRoom.Instance.gameObject.activeSelf) {
			RefreshMainCurrencyBySelectedLastReadyItem();
		}
	}

	/// <summary>
	/// Dispatches on the last part of the clicked object's name. Any other name only plays the
	/// sound.
	/// </summary>
	void OnClickReadyDuel(GameObject _gameObj) {
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
		switch (StringUtil.GetLastIndexString(_gameObj.name)) {
		case "Close":
			MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel();
			break;

		case "BoosterInfo":
			OnClickShowItemBonusInfo();
			break;
		}
	}
}
