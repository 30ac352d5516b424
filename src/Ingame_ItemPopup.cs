/*
 * Runs the in-game item popup. It shows either one item in a detail frame or up to three found
 * items side by side, tags each item with up to two badges, and wires three action buttons to
 * handler methods by name. Callers fill it through SetItems or SetItemBasic and then
 * SetItemBtnStatus. The button handlers check inventory or player state, then either send a
 * request through Ingame_Socket or, when no socket instance exists, apply the change to a
 * ScenarioPlayerContext at once. CurrentStatus is a small state machine the handlers share: most
 * actions run only from OPENED and move to CALL while a request is out. handOneItem holds the
 * detail-view item and handItems the found list; closing may send a dump request for the first
 * found item before both are cleared.
 */
using System.Collections.Generic;
using BlackSurvival.Model;
using DG.Tweening;
using UnityEngine;

public class Ingame_ItemPopup : Ingame_Panel<Ingame_ItemPopup>
{
	/// <summary>
	/// Request state that the handlers read to refuse clicks while a request is in flight. Change
	/// it through SetItemPopUpStatus so the transition rules apply; in this class only
	/// InitPopupStatus writes it without those checks.
	/// </summary>
	public ItemPopupStatus CurrentStatus;

	/// <summary>
	/// Set by SetItemBtnStatus. AutoAbandon and OnClickMakeItemPopup branch on it.
	/// </summary>
	private PopupType popupType;

	/// <summary>
	/// CheckIconObject can find or create this widget again when it is unset.
	/// </summary>
	private UITexture ItemIcon;

	private GameObject ItemIconObj;

	private UILabel Title;

	private UILabel ItemName;

	private UILabel ItemDesc;

	private UILabel GetItemType;

	private UILabel GetItemPoint;

	/// <summary>
	/// Index 0 is the main action, 1 the craft button and 2 the drop or abandon button, as
	/// SetItemBtnStatus sets them up. ItemBtn, SprItemBtn and ItemBtnMsg use the same indices.
	/// </summary>
	private GameObject[] ItemBtnObj;

	private UILabel[] ItemBtn;

	private UISprite[] SprItemBtn;

	private GameObject[] ObjItemOption;

	/// <summary>
	/// Marks which of the two badge slots is taken; AddOption fills slot 0 first, then slot 1.
	/// </summary>
	private bool[] OptionOn;

	private UILabel[] LabelItemOption;

	private UISprite[] SprItemOption;

	private UIButtonMessage[] ItemBtnMsg;

	/// <summary>
	/// Working values for SetBtnStatus. Because they are fields, a use type with no case there
	/// reuses the label and handler name from the previous call.
	/// </summary>
	private string BtnLabel = string.Empty;

	private string BtnMessage = string.Empty;

	private string CurrentFieldItemCode;

	private ItemData itemData;

	/// <summary>
	/// Single-item detail frame; SetActiveFrames always sets it opposite to the three found-item
	/// frames.
	/// </summary>
	private GameObject ItemFrameBasic;

	/// <summary>
	/// Frames for the first three found items; FocusControl numbers them 1 to 3.
	/// </summary>
	private FindedItemFrame[] FindedItemInfoObj;

	/// <summary>
	/// Copy of the item in the detail view, made by SetHandItemInfo. The use, drop, craft and
	/// supply-casting handlers act on it.
	/// </summary>
	private FieldItem handOneItem;

	/// <summary>
	/// Items offered by a find. The grid frames show the first three by index, and
	/// OnClickGetFocusItem maps frame number n to handItems[n-1].
	/// </summary>
	private List<FieldItem> handItems;

	private Equipments Equips;

	private FieldItem EquipedItem;

	private ItemData EquipedItemData;

	private int Familiarity;

	/// <summary>
	/// Caches every widget by child path once. The prefab must contain all these paths: FindChild
	/// returns null for a missing child, and the following .gameObject or GetComponent call then
	/// throws.
	/// </summary>
	protected override void _Awake()
	{
		SetOption(Options.Closable);
		handItems = new List<FieldItem>();
		OptionOn = new bool[2];
		ItemFrameBasic = base.transform.FindChild("ItemFrameBasic").gameObject;
		Title = base.transform.FindChild("Label_Title").GetComponent<UILabel>();
		ItemIconObj = base.transform.FindChild("ItemFrameBasic/Tx_ItemIcon").gameObject;
		ItemIcon = base.transform.FindChild("ItemFrameBasic/Tx_ItemIcon").GetComponent<UITexture>();
		ItemName = base.transform.FindChild("ItemFrameBasic/Label_Name").GetComponent<UILabel>();
		ItemDesc = base.transform.FindChild("ItemFrameBasic/Label_Desc").GetComponent<UILabel>();
		GetItemType = base.transform.FindChild("ItemFrameBasic/Label_Type").GetComponent<UILabel>();
		GetItemPoint = base.transform.FindChild("ItemFrameBasic/Label_Point").GetComponent<UILabel>();
		ItemBtnObj = new GameObject[3];
		ItemBtnObj[0] = base.transform.FindChild("ItemFrameBasic/Btn_01").gameObject;
		ItemBtnObj[1] = base.transform.FindChild("ItemFrameBasic/Btn_02").gameObject;
		ItemBtnObj[2] = base.transform.FindChild("ItemFrameBasic/Btn_03").gameObject;
		ItemBtnMsg = new UIButtonMessage[3];
		ItemBtnMsg[0] = ItemBtnObj[0].GetComponent<UIButtonMessage>();
		ItemBtnMsg[1] = ItemBtnObj[1].GetComponent<UIButtonMessage>();
		ItemBtnMsg[2] = ItemBtnObj[2].GetComponent<UIButtonMessage>();
		ObjItemOption = new GameObject[2];
		ObjItemOption[0] = base.transform.FindChild("ItemFrameBasic/Spr_Option_01").gameObject;
		ObjItemOption[1] = base.transform.FindChild("ItemFrameBasic/Spr_Option_02").gameObject;
		SprItemOption = new UISprite[2];
		SprItemOption[0] = ObjItemOption[0].GetComponent<UISprite>();
		SprItemOption[1] = ObjItemOption[1].GetComponent<UISprite>();
		LabelItemOption = new UILabel[2];
		LabelItemOption[0] = ObjItemOption[0].transform.FindChild("Label").GetComponent<UILabel>();
		LabelItemOption[1] = ObjItemOption[1].transform.FindChild("Label").GetComponent<UILabel>();
		SprItemBtn = new UISprite[3];
		SprItemBtn[0] = base.transform.FindChild("ItemFrameBasic/Btn_01").GetComponent<UISprite>();
		SprItemBtn[1] = base.transform.FindChild("ItemFrameBasic/Btn_02").GetComponent<UISprite>();
		SprItemBtn[2] = base.transform.FindChild("ItemFrameBasic/Btn_03").GetComponent<UISprite>();
		ItemBtn = new UILabel[3];
		ItemBtn[0] = base.transform.FindChild("ItemFrameBasic/Btn_01/Label_Btn_01").GetComponent<UILabel>();
		ItemBtn[1] = base.transform.FindChild("ItemFrameBasic/Btn_02/Label_Btn_02").GetComponent<UILabel>();
		ItemBtn[2] = base.transform.FindChild("ItemFrameBasic/Btn_03/Label_Btn_03").GetComponent<UILabel>();
		// Each found-item frame is a struct stored in this array. Later calls go through the array
		// element, so they change the stored value rather than a copy.
		FindedItemInfoObj = new FindedItemFrame[3];
		FindedItemInfoObj[0] = new FindedItemFrame(base.transform.FindChild("ItemFrame_01"));
		FindedItemInfoObj[1] = new FindedItemFrame(base.transform.FindChild("ItemFrame_02"));
		FindedItemInfoObj[2] = new FindedItemFrame(base.transform.FindChild("ItemFrame_03"));
	}

	/// <summary>
	/// AutoAbandon must run before the hand lists are cleared, because it reads handItems[0] to
	/// build its dump request.
	/// </summary>
	protected override void OnClose()
	{
		AutoAbandon();
		ClearAllHandItem();
		if (ItemIcon != null)
		{
			ItemIcon.mainTexture = null;
		}
	}

	/// <summary>
	/// Moves to OPENED from NONE or SUCCESS, and is forced through from CALL with an error log;
	/// from any other state the status stays as it is.
	/// </summary>
	protected override void OnOpen()
	{
		SetItemPopUpStatus(ItemPopupStatus.OPENED);
	}

	/// <summary>
	/// Sets OPENED unconditionally, skipping the transition checks in SetItemPopUpStatus.
	/// </summary>
	public void InitPopupStatus()
	{
		CurrentStatus = ItemPopupStatus.OPENED;
	}

	/// <summary>
	/// Allowed moves: any state to NONE; NONE or SUCCESS to OPENED, and CALL to OPENED with an
	/// error log; OPENED to CALL; CALL to SUCCESS; CALL to FAILED. A refused request leaves the
	/// status unchanged and only logs the old and new values.
	/// </summary>
	public void SetItemPopUpStatus(ItemPopupStatus _NewStatus)
	{
		switch (_NewStatus)
		{
			case ItemPopupStatus.NONE:
				CurrentStatus = _NewStatus;
				break;
			case ItemPopupStatus.OPENED:
				if (CurrentStatus == ItemPopupStatus.NONE || CurrentStatus == ItemPopupStatus.SUCCESS)
				{
					CurrentStatus = _NewStatus;
				}
				else
				{
					if (CurrentStatus == ItemPopupStatus.CALL)
					{
						ArchLogger.Error("[Ingame_ItemPopup.SetItemPopUpStatus] set open status : current status is call");
						CurrentStatus = _NewStatus;
					}
					ArchLogger.Debug("[ItemPopUp= STATUS]OPENED 비정상");
					ArchLogger.Debug("[ItemPopUp= STATUS] {0} ---> {1}", CurrentStatus, _NewStatus);
				}
				break;
			case ItemPopupStatus.FAILED:
				if (CurrentStatus == ItemPopupStatus.CALL)
				{
					// FAILED is recorded and at once replaced by OPENED, so after a failed call
					// the popup accepts clicks again. This method never leaves the status at
					// FAILED.
					CurrentStatus = _NewStatus;
					CurrentStatus = ItemPopupStatus.OPENED;
				}
				else
				{
					ArchLogger.Debug("[ItemPopUp= STATUS]FAILED 비정상");
					ArchLogger.Debug("[ItemPopUp= STATUS] {0} ---> {1}", CurrentStatus, _NewStatus);
				}
				break;
			case ItemPopupStatus.SUCCESS:
				if (CurrentStatus == ItemPopupStatus.CALL)
				{
					CurrentStatus = _NewStatus;
				}
				else
				{
					ArchLogger.Debug("[ItemPopUp= STATUS]SUCCESS 비정상");
					ArchLogger.Debug("[ItemPopUp= STATUS] {0} ---> {1}", CurrentStatus, _NewStatus);
				}
				break;
			case ItemPopupStatus.CALL:
				if (CurrentStatus == ItemPopupStatus.OPENED)
				{
					CurrentStatus = _NewStatus;
				}
				else
				{
					ArchLogger.Debug("[ItemPopUp= STATUS]CALL 비정상");
					ArchLogger.Debug("[ItemPopUp= STATUS] {0} ---> {1}", CurrentStatus, _NewStatus);
				}
				break;
		}
	}

	public ItemPopupStatus GetItemPopUpStatus()
	{
		return CurrentStatus;
	}

	/// <summary>
	/// Fills the first free badge slot. When both slots are taken the option is dropped, so the
	/// order of the Tag calls decides which two badges show.
	/// </summary>
	private void AddOption(ItemOption _Option)
	{
		if (!OptionOn[0])
		{
			SetupOption(0, _Option);
		}
		else if (OptionOn[0] && !OptionOn[1])
		{
			SetupOption(1, _Option);
		}
	}

	private void RefreshOption()
	{
		SetupOption(0, ItemOption.NONE);
		SetupOption(1, ItemOption.NONE);
	}

	/// <summary>
	/// Each call first resets the slot to the frame sprite and a white tint; the case then picks
	/// the tint and the localized label. NONE or any unlisted option clears the sprite name and
	/// text and frees the slot. Slot numbers above 1 are ignored.
	/// </summary>
	private void SetupOption(int _Numb, ItemOption _Option)
	{
		if (_Numb > 1)
		{
			return;
		}
		SprItemOption[_Numb].color = Color.white;
		SprItemOption[_Numb].spriteName = "Ingame_Info_Create_Frame";
		switch (_Option)
		{
			case ItemOption.HAVE:
				OptionOn[_Numb] = true;
				SprItemOption[_Numb].color = new Color(0.7f, 0.37f, 0.2f, 1f);
				LabelItemOption[_Numb].text = LocalizationDB.Dynamic("[DC6700]보유중");
				break;
			case ItemOption.RECOMMAND:
				OptionOn[_Numb] = true;
				SprItemOption[_Numb].color = new Color(0.1f, 0.6f, 0.57f, 1f);
				LabelItemOption[_Numb].text = LocalizationDB.Dynamic("[29F0E4]추천");
				break;
			case ItemOption.TRASH:
				OptionOn[_Numb] = true;
				SprItemOption[_Numb].color = new Color(0.45f, 0.45f, 0.45f, 1f);
				LabelItemOption[_Numb].text = LocalizationDB.Dynamic("[8A8A8A]쓸모없음");
				break;
			case ItemOption.NAVI_MATERIAL:
				OptionOn[_Numb] = true;
				SprItemOption[_Numb].color = new Color32(114, 227, 110, 255);
				LabelItemOption[_Numb].text = LocalizationDB.Dynamic("[72E26EFF]목표 재료");
				break;
			case ItemOption.BROKEN:
				OptionOn[_Numb] = true;
				SprItemOption[_Numb].color = new Color(1f, 0f, 0.01f, 1f);
				LabelItemOption[_Numb].text = LocalizationDB.Dynamic("[ff0003]파괴위험");
				break;
			default:
				OptionOn[_Numb] = false;
				SprItemOption[_Numb].spriteName = string.Empty;
				LabelItemOption[_Numb].text = string.Empty;
				break;
		}
	}

	/// <summary>
	/// Acts only when the panel alpha is exactly 1. It replaces the title with the message wrapped
	/// in a color tag and shakes the panel with DOTween for 0.5 s at strength 5, with 10 vibrations
	/// and randomness 90. The title keeps this text until SetItemBtnStatus rewrites it.
	/// </summary>
	public void Vibration(string _Text)
	{
		if (getAlpha() == 1f)
		{
			Title.text = string.Format("[DD5817FF]{0}[-]", _Text);
			Title.effectColor = new Color(0.28f, 0.08f, 0.02f);
			base.transform.DOShakePosition(0.5f, 5f, 10, 90f);
		}
	}

	/// <summary>
	/// true shows the three found-item frames and hides the detail frame; false does the reverse.
	/// </summary>
	private void SetActiveFrames(bool isActiveOn)
	{
		ItemFrameBasic.SetActive(!isActiveOn);
		FindedItemInfoObj[0].SetActive(isActiveOn);
		FindedItemInfoObj[1].SetActive(isActiveOn);
		FindedItemInfoObj[2].SetActive(isActiveOn);
	}

	/// <summary>
	/// handItems takes the caller's list object itself, so later removals through ClearHandItem
	/// also change that list. One item with isOpenPopUp false goes to the detail view, which also
	/// stores it as handOneItem. Otherwise up to three items fill the frames in order and the
	/// remaining frames show empty: two items fill frames 1 and 2, and frame 3 gets SetItemInfo().
	/// An empty list changes no frames.
	/// </summary>
	public void SetItems(List<FieldItem> items, bool isOpenPopUp)
	{
		handItems = items;
		if (isOpenPopUp == false && items.Count == 1)
		{
			SetActiveFrames(false);
			SetItemBasic(items[0]);
		}
		else if (items.Count > 0)
		{
			SetActiveFrames(true);
			for (int i = 0; i < 3; i++)
			{
				if (i < items.Count)
				{
					FindedItemInfoObj[i].SetItemInfo(items[i]);
				}
				else
				{
					FindedItemInfoObj[i].SetItemInfo();
				}
			}
		}
	}

	private void TagNavigatorMaterial(FieldItem fieldItem)
	{
		// Adds the navigator badge only when a tree navigator exists and reports this code as a
		// material.
		if (MonoBehaviourInstance<Ingame_TreeNavigator>.inst != null && MonoBehaviourInstance<Ingame_TreeNavigator>.inst.IsMaterial(fieldItem.ItemData.code))
		{
			AddOption(ItemOption.NAVI_MATERIAL);
		}
	}

	/// <summary>
	/// Applies to equipable items only. A weapon flagged almost broken gets BROKEN and nothing
	/// else. Otherwise RECOMMAND is added when nothing of that type is equipped or the item's
	/// valueScore is strictly higher: 12 against an equipped 10 is recommended, 10 against 10 is
	/// not.
	/// </summary>
	private void TagEquipable(FieldItem fieldItem)
	{
		if (!fieldItem.ItemData.IsEquipable())
		{
			return;
		}
		if (fieldItem.ItemData.itemType == ItemType.WEAPON && fieldItem.weaponAlmostBroken)
		{
			AddOption(ItemOption.BROKEN);
			return;
		}
		var currEquipedFieldItem = Ingame.inst.player.GetEquipedFieldItem(fieldItem.ItemData.itemType);
		if (currEquipedFieldItem == null || fieldItem.ItemData.valueScore > currEquipedFieldItem.ItemData.valueScore)
		{
			AddOption(ItemOption.RECOMMAND);
		}
	}

	/// <summary>
	/// Applies to food items only. Each other inventory item of the same itemType but a different
	/// code is scored as valueScore times quantity over initialBundleQty. RECOMMAND is added when
	/// this item's valueScore beats the highest of those scores. Example: a held stack with
	/// valueScore 30, quantity 2 and initialBundleQty 3 scores 30*2/3 = 20, so a food with
	/// valueScore 25 is recommended. With no such items the maximum stays 0, so any positive score
	/// qualifies.
	/// </summary>
	private void TagConsumable(FieldItem fieldItem)
	{
		if (!fieldItem.ItemData.IsFoodItem())
		{
			return;
		}
		var allItems = Ingame.inst.player.inventory.GetAllItems();
		var sameFunctionFieldItems = allItems.FindAll(t => t.ItemData.itemType == fieldItem.ItemData.itemType && t.ItemData.code != fieldItem.ItemData.code);
		var maxValue = 0f;
		foreach (var currFieldItem in sameFunctionFieldItems)
		{
			var valueScoreToOne = currFieldItem.ItemData.valueScore * currFieldItem.quantity / currFieldItem.ItemData.initialBundleQty;
			maxValue = Mathf.Max(maxValue, valueScoreToOne);
		}
		if (fieldItem.ItemData.valueScore > maxValue)
		{
			AddOption(ItemOption.RECOMMAND);
		}
	}

	/// <summary>
	/// Fills the detail frame for one item and rebuilds its badges. A null item or null ItemData
	/// only logs and leaves the frame as it was. With _Hand false the item is shown but handOneItem
	/// keeps its previous value, so the action buttons still act on that item.
	/// </summary>
	public void SetItemBasic(FieldItem item, bool _Hand = true)
	{
		if (item == null)
		{
			ArchLogger.Error("[ItemPopUp.SetItemBasic] item is null");
			return;
		}
		itemData = item.ItemData;
		if (itemData == null)
		{
			ArchLogger.Error("[ItemPopUp.SetItemBasic] itemData is null");
			return;
		}
		SetActiveFrames(false);
		if (_Hand)
		{
			SetHandItemInfo(item);
		}
		ItemName.text = item.GetFieldCompleteName();
		ItemDesc.text = itemData.GetItemDesc();
		GetItemType.text = itemData.GetItemTypeName();
		GetItemPoint.text = item.GetFieldActivePoint();
		SetItemIcon(itemData);
		// Badges are cleared before tagging, and the order of the calls below decides which two
		// survive. For example, a navigator material that is also recommended fills both slots,
		// and HAVE is then dropped.
		RefreshOption();
		TagNavigatorMaterial(item);
		TagEquipable(item);
		TagConsumable(item);
		// True only for an item that is not loadable and for which HaveItemAll is true; only then
		// is HAVE added, so loadable items never get this badge in the detail view.
		if (!(itemData.IsLoadableItem() || !Ingame_Panel<Ingame_Basic>.inst.HaveItemAll(item.ItemData.code)))
		{
			AddOption(ItemOption.HAVE);
		}
	}

	private void SetItemIcon(ItemData itemData)
	{
		CheckIconObject();
		if (itemData != null)
		{
			ItemIcon.mainTexture = itemData.GetIconTexture();
		}
		else
		{
			ItemIcon.mainTexture = null;
		}
	}

	/// <summary>
	/// Does nothing while ItemIcon is set. Otherwise it looks for Tx_ItemIcon directly under the
	/// panel, not under ItemFrameBasic as Awake does, and adds a UITexture if the child has none.
	/// Failing that, it instantiates the PoolPrefab/Tx_ItemIcon resource under the panel with the
	/// configured scale and position.
	/// </summary>
	private void CheckIconObject()
	{
		if (ItemIcon != null)
		{
			return;
		}
		if (base.transform.FindChild("Tx_ItemIcon"))
		{
			ItemIconObj = base.transform.FindChild("Tx_ItemIcon").gameObject;
			if (ItemIconObj.GetComponent<UITexture>() != null)
			{
				ItemIcon = ItemIconObj.GetComponent<UITexture>();
			}
			else
			{
				ItemIcon = ItemIconObj.AddComponent<UITexture>();
			}
		}
		else
		{
			GameObject objItemIcon = Resources.Load("PoolPrefab/Tx_ItemIcon") as GameObject;
			GameObject ItemIconInst = Object.Instantiate(objItemIcon);
			ItemIconInst.transform.parent = base.transform;
			ItemIconInst.transform.localScale = GlobalConfig.InitScale;
			ItemIconInst.transform.localPosition = GlobalConfig.ItemLocalPos;
			ItemIconInst.name = "Tx_ItemIcon";
			ItemIcon = ItemIconInst.GetComponent<UITexture>();
		}
	}

	/// <summary>
	/// Keeps the result of DeepCopy, not the caller's object.
	/// </summary>
	public void SetHandItemInfo(FieldItem _Item)
	{
		handOneItem = (FieldItem)_Item.DeepCopy();
	}

	private void SetHandItemsInfo(List<FieldItem> _Item)
	{
		handItems.Clear();
		handItems.AddRange(_Item);
	}

	/// <summary>
	/// With an empty code, returns handOneItem when it is set. Otherwise a non-empty handItems is
	/// searched by fieldItemCode, giving null when nothing matches. handOneItem is compared by code
	/// only when handItems is null or empty.
	/// </summary>
	public FieldItem GetHandItem(string _ItemCode = "")
	{
		if (string.IsNullOrEmpty(_ItemCode) && handOneItem != null)
		{
			return handOneItem;
		}
		if (handItems != null && handItems.Count > 0)
		{
			for (int i = 0; i < handItems.Count; i++)
			{
				if (handItems[i].fieldItemCode.Equals(_ItemCode))
				{
					return handItems[i];
				}
			}
		}
		else if (handOneItem != null && _ItemCode == handOneItem.fieldItemCode)
		{
			return handOneItem;
		}
		return null;
	}

	/// <summary>
	/// handOneItem is reset only inside this branch, so it survives when handItems is already
	/// empty.
	/// </summary>
	private void ClearAllHandItem()
	{
		if (handItems != null && handItems.Count > 0)
		{
			handItems.Clear();
			handOneItem = null;
		}
	}

	/// <summary>
	/// Also clears the detail icon; SetItemIcon(null) first makes sure the icon widget exists.
	/// </summary>
	public void ClearOneHandItem()
	{
		handOneItem = null;
		SetItemIcon(null);
	}

	/// <summary>
	/// Removes every found item with this code. When some remain, the grid is redrawn through
	/// SetItems with the same list, so later items move forward: taking the item in frame 1 of
	/// three moves the other two into frames 1 and 2. When none remain, the frames keep their old
	/// contents.
	/// </summary>
	public void ClearHandItem(string fieldItemCode)
	{
		if (string.IsNullOrEmpty(fieldItemCode))
		{
			ArchLogger.Error("[ItemPopUp.ClearHandItem] code is empty.");
			return;
		}
		handItems.RemoveAll((FieldItem x) => x.fieldItemCode.Equals(fieldItemCode));
		if (handItems.Count > 0)
		{
			SetItems(handItems, true);
		}
	}

	public bool IsEmptyHandItems()
	{
		// A null list counts as empty.
		if (handItems == null || handItems.Count <= 0)
		{
			ArchLogger.Debug("[ItemPopUp.IsEmptyHandItems] IsEmptyHandItems = true");
			return true;
		}
		ArchLogger.Debug("[ItemPopUp.IsEmptyHandItems] IsEmptyHandItems = false");
		return false;
	}

	/// <summary>
	/// Sets the title and the three buttons for the popup type, and asks for the OPENED status.
	/// SupplyItem and FindItem disable the craft button. Inventory enables craft and drop and picks
	/// the main button from the item type. Types with no case here, such as CharacterEquipment,
	/// leave the title and buttons as they were.
	/// </summary>
	public void SetItemBtnStatus(PopupType popupType, FieldItem selectedItem)
	{
		this.popupType = popupType;
		SetItemPopUpStatus(ItemPopupStatus.OPENED);
		Title.effectColor = new Color(0.42f, 0.21f, 0.15f);
		switch (this.popupType)
		{
			case PopupType.SupplyItem:
				Title.text = "보급 아이템을 발견!";
				SetBtnActive(0, true);
				SetBtnActive(1, false);
				SetBtnActive(2, true);
				SetBtnStatus(0, ItemUseType.CastingToGet);
				SetBtnStatus(1, ItemUseType.Mix);
				SetBtnStatus(2, ItemUseType.DropSupplyItem);
				break;
			case PopupType.FindItem:
				Title.text = string.Format(LocalizationDB.Dynamic("아이템을 발견했다"));
				SetBtnActive(0, true);
				SetBtnActive(1, false);
				SetBtnActive(2, true);
				SetBtnStatus(0, ItemUseType.Get);
				SetBtnStatus(1, ItemUseType.Mix);
				SetBtnStatus(2, ItemUseType.Abandon);
				break;
			case PopupType.Inventory:
				// The Inventory case dereferences selectedItem, so it must not be null here.
				ItemData itemData = selectedItem.ItemData;
				if (selectedItem.weaponAlmostBroken)
				{
					Title.text = string.Format(LocalizationDB.Dynamic("무기가 부서질지도 모르겠어..."));
				}
				else
				{
					Title.text = string.Format(LocalizationDB.Dynamic("가지고 있는 아이템을..."));
				}
				// Loadable items and items outside SPECIAL and MATERIAL keep the main button
				// enabled; for SPECIAL and MATERIAL only the listed item numbers enable it.
				if (itemData.IsLoadableItem())
				{
					SetBtnActive(0, true);
				}
				else if (itemData.itemType == ItemType.SPECIAL || itemData.itemType == ItemType.MATERIAL)
				{
					switch (selectedItem.item)
					{
						case 53001:
						case 53005:
						case 53007:
						case 53008:
						case 53009:
							SetBtnActive(0, true);
							break;
						default:
							SetBtnActive(0, false);
							break;
					}
				}
				else
				{
					SetBtnActive(0, true);
				}
				SetBtnActive(1, true);
				SetBtnActive(2, true);
				// The main button calls OnClickUseItem for equip, install and use alike; only the
				// label differs.
				if (itemData.IsEquipable())
				{
					SetBtnStatus(0, ItemUseType.Equip);
				}
				else if (itemData.itemType == ItemType.TRAP)
				{
					SetBtnStatus(0, ItemUseType.Install);
				}
				else
				{
					SetBtnStatus(0, ItemUseType.Use);
				}
				SetBtnStatus(1, ItemUseType.Mix);
				SetBtnStatus(2, ItemUseType.Drop);
				break;
		}
	}

	/// <summary>
	/// Blocks clicks by disabling the button's Collider2D and grays its sprite; the button stays
	/// visible.
	/// </summary>
	private void SetBtnActive(int _Select, bool _Flag)
	{
		ItemBtnObj[_Select].GetComponent<Collider2D>().enabled = _Flag;
		SprItemBtn[_Select].GrayScale(!_Flag);
	}

	/// <summary>
	/// Writes the label and the UIButtonMessage function name, which NGUI invokes by name on click.
	/// UnEquip sets an empty name. ItemUseType.None hides the button instead, and it keeps the
	/// label and handler from the previous call.
	/// </summary>
	private void SetBtnStatus(int _Select, ItemUseType _Type)
	{
		switch (_Type)
		{
			case ItemUseType.CastingToGet:
				BtnLabel = "줍기 시전";
				BtnMessage = "OnClickCastingToGet";
				break;
			case ItemUseType.DropSupplyItem:
				BtnLabel = LocalizationDB.Dynamic("버림");
				BtnMessage = "OnCickDropSupplyItem";
				break;
			case ItemUseType.Get:
				BtnLabel = LocalizationDB.Dynamic("획득");
				BtnMessage = "OnClickGetNewItem";
				break;
			case ItemUseType.Mix:
				BtnLabel = LocalizationDB.Dynamic("제작");
				BtnMessage = "OnClickMakeItemPopup";
				break;
			case ItemUseType.Abandon:
				BtnLabel = LocalizationDB.Dynamic("버림");
				BtnMessage = "OnClickDumpItem";
				break;
			case ItemUseType.Use:
				BtnLabel = LocalizationDB.Dynamic("사용");
				BtnMessage = "OnClickUseItem";
				break;
			case ItemUseType.Drop:
				BtnLabel = LocalizationDB.Dynamic("버림");
				BtnMessage = "OnClickDropItem";
				break;
			case ItemUseType.UnEquip:
				BtnLabel = LocalizationDB.Dynamic("해제");
				BtnMessage = string.Empty;
				break;
			case ItemUseType.Equip:
				BtnLabel = LocalizationDB.Dynamic("장착");
				BtnMessage = "OnClickUseItem";
				break;
			case ItemUseType.Install:
				BtnLabel = LocalizationDB.Dynamic("설치");
				BtnMessage = "OnClickUseItem";
				break;
		}
		if (_Type == ItemUseType.None)
		{
			ItemBtnObj[_Select].SetActive(false);
		}
		else
		{
			ItemBtnObj[_Select].SetActive(true);
		}
		ItemBtn[_Select].text = BtnLabel;
		ItemBtnMsg[_Select].functionName = BtnMessage;
	}

	/// <summary>
	/// Checks for inventory room, then starts a 5-second casting UI. The socket request is sent
	/// only from the casting callback, using whatever handOneItem holds when the casting ends.
	/// </summary>
	public void OnClickCastingToGet()
	{
		if (handOneItem == null)
		{
			ArchLogger.Error("[Ingame_ItemPopup.OnCickCastinToGet] handItem is null");
			return;
		}
		if (!Ingame.inst.player.inventory.IsAddableItem(handOneItem))
		{
			Vibration(LocalizationDB.Dynamic("인벤토리가 가득 찼어"));
			return;
		}
		SetItemPopUpStatus(ItemPopupStatus.SUCCESS);
		ClearHandItem(handOneItem.fieldItemCode); // as a find's take does, so that closing the popup keeps the hand item for the casting's end
		MonoBehaviourInstance<Ingame_MainCollider>.Instance.Close();
		MonoBehaviourInstance<IngameUIManager>.inst.ShowCastingUI(5f, "Ingame_Skill_Icon_06002", "보급아이템 줍기! 두근두근..", delegate
		{
			if (handOneItem != null)
			{
				FieldItem currFieldItem = (FieldItem)handOneItem.DeepCopy();
				Ingame_Socket.Instance.GetSupplyItem(currFieldItem);
			}
			else
			{
				ArchLogger.Error("[Ingame_ItemPopup.ShowCastingUI.Callback] handItem is null");
			}
		});
	}

	/// <summary>
	/// Plays the dump sound and closes; no request is sent for the supply item.
	/// </summary>
	public void OnCickDropSupplyItem()
	{
		SoundManager.Instance.PlaySoundFX(SoundFXType.ITEM_DUMP);
		SetItemPopUpStatus(ItemPopupStatus.SUCCESS);
		MonoBehaviourInstance<Ingame_MainCollider>.Instance.Close();
	}

	/// <summary>
	/// Runs on close. It sends a request only when the status is OPENED, the game has not ended,
	/// the popup is a FindItem popup, a socket instance exists and there are found items. In that
	/// case it moves to CALL and sends a dump request for handItems[0]. Supply and inventory popups
	/// send nothing.
	/// </summary>
	public void AutoAbandon()
	{
		ArchLogger.Debug("AutoAbandon : GetItemPopUpStatus() = " + GetItemPopUpStatus());
		if (GetItemPopUpStatus() != ItemPopupStatus.OPENED)
		{
			return;
		}
		if (GlobalData.ThisGameEnd || GlobalData.ModeStatus == GameMode.PLAYEND)
		{
			return;
		}
		if (popupType == PopupType.SupplyItem)
		{
			return;
		}
		if (popupType == PopupType.FindItem && Ingame_Socket.Instance != null)
		{
			if (handItems != null && handItems.Count > 0)
			{
				ArchLogger.Debug("AutoAbandon : HandItems = Call");
				SetItemPopUpStatus(ItemPopupStatus.CALL);
				FieldItem dumpItem = (FieldItem)handItems[0].DeepCopy();
				Ingame_Socket.Instance.DumpFindItem(dumpItem.fieldItemCode);
			}
			else
			{
				ArchLogger.Debug("AutoAbandon : HandItems = NULL");
			}
		}
	}

	/// <summary>
	/// _Select is 1-based: 2 focuses frame index 1 and unfocuses the other two, and the default 0
	/// unfocuses all three.
	/// </summary>
	public void FocusControl(int _Select = 0)
	{
		ArchLogger.Log("FocustControl = _Select = " + _Select);
		for (int i = 0; i < 3; i++)
		{
			if (_Select > 0 && i == _Select - 1)
			{
				FindedItemInfoObj[i].SetFocus(true);
			}
			else
			{
				FindedItemInfoObj[i].SetFocus(false);
			}
		}
	}

	/// <summary>
	/// The frame number is the text after the first underscore of the clicked object's name, so
	/// ItemFrame_02 gives 2. If parsing fails the result is 0, and all focus is cleared.
	/// </summary>
	public void OnClickFocusItem(GameObject _Target)
	{
		int.TryParse(_Target.name.Split('_')[1], out int result);
		FocusControl(result);
	}

	/// <summary>
	/// The get button sits inside a frame, so the number comes from the parent's name: Btn_Get
	/// under ItemFrame_03 picks handItems[2]. The inventory check runs before the status check, so
	/// a full inventory shakes the popup even while a request is pending.
	/// </summary>
	public void OnClickGetFocusItem(GameObject _Target)
	{
		int.TryParse(_Target.transform.parent.name.Split('_')[1], out int result);
		ArchLogger.Debug("[OnClickGetFocusItem] ItemPopupStatus = " + GetItemPopUpStatus());
		ArchLogger.Debug("OnClickGetFocusItem = _Select = " + result);
		if (handItems == null)
		{
			ArchLogger.Error("[OnClickGetFocusItem] handItems is null");
			return;
		}
		ArchLogger.Debug("[OnClickGetFocusItem] handItems.Count = " + handItems.Count);
		if (handItems.Count <= result - 1)
		{
			ArchLogger.Error("[OnClickGetFocusItem] error index");
			return;
		}
		FieldItem focusedItem = handItems[result - 1];
		if (handItems.Count > 0 && !Ingame.inst.player.inventory.IsAddableItem(focusedItem))
		{
			Vibration(LocalizationDB.Dynamic("인벤토리가 가득 찼어"));
			return;
		}
		if (GetItemPopUpStatus() != ItemPopupStatus.OPENED)
		{
			return;
		}
		// Focus is cleared before the request, which hides the get button while the status is
		// CALL.
		FocusControl();
		SetItemPopUpStatus(ItemPopupStatus.CALL);
		Ingame_Socket.Instance.GetItemInFoundItems((FieldItem)focusedItem.DeepCopy());
	}

	/// <summary>
	/// Takes handItems[0]. With a socket it sends the request, removes the item from the found list
	/// and closes. Without one it adds the item through the scenario context at once: more than
	/// five inventory items counts as full, and the status then goes through CALL to FAILED, which
	/// returns it to OPENED.
	/// </summary>
	public void OnClickGetNewItem()
	{
		ArchLogger.Debug("[OnClickGetNewItem] ItemPopupStatus = " + GetItemPopUpStatus());
		if (handItems.Count <= 0)
		{
			ArchLogger.Error("[OnClickGetNewItem] error index");
			return;
		}
		FieldItem newItem = handItems[0];
		if (handItems.Count > 0 && !Ingame.inst.player.inventory.IsAddableItem(newItem))
		{
			Vibration(LocalizationDB.Dynamic("인벤토리가 가득 찼어"));
			return;
		}
		if (GetItemPopUpStatus() != ItemPopupStatus.OPENED)
		{
			return;
		}
		if (Ingame_Socket.Instance != null)
		{
			if (handItems.Count > 0)
			{
				SetItemPopUpStatus(ItemPopupStatus.CALL);
				Ingame_Socket.Instance.GetFindItem((FieldItem)newItem.DeepCopy());
				ClearHandItem(newItem.fieldItemCode);
				MonoBehaviourInstance<Ingame_MainCollider>.Instance.Close();
			}
		}
		else
		{
			Ingame_Panel<Ingame_ItemPopup>.inst.SetItemPopUpStatus(ItemPopupStatus.CALL);
			if (Ingame.inst.player.inventory.FieldItems.Count > 5)
			{
				Vibration(LocalizationDB.Dynamic("인벤토리가 가득 찼어"));
				Ingame_Panel<Ingame_ItemPopup>.inst.SetItemPopUpStatus(ItemPopupStatus.FAILED);
			}
			else
			{
				(Ingame.inst.player as ScenarioPlayerContext).AddItem(newItem);
				Ingame_Panel<Ingame_ItemPopup>.inst.SetItemPopUpStatus(ItemPopupStatus.SUCCESS);
				MonoBehaviourInstance<Ingame_MainCollider>.Instance.Close();
			}
		}
	}

	/// <summary>
	/// For every popup type except FindItem the popup is closed before the craft panel opens, even
	/// when handOneItem is null; a find popup stays open under the craft panel. itemData is
	/// replaced by the GameDB record for handOneItem.item.
	/// </summary>
	public void OnClickMakeItemPopup()
	{
		ArchLogger.Debug("[OnClickMakeItemPopup] ItemPopupStatus = " + GetItemPopUpStatus());
		if (GetItemPopUpStatus() == ItemPopupStatus.OPENED)
		{
			if (popupType != PopupType.FindItem)
			{
				MonoBehaviourInstance<Ingame_MainCollider>.Instance.Close();
			}
			if (handOneItem == null)
			{
				ArchLogger.Error("[OnClickMakeItemPopup] handItem is null");
				return;
			}
			itemData = GameDB.item.Find(handOneItem.item);
			Ingame_Panel<Ingame_MakeItem>.inst.SetupAllMakeInfo(itemData);
			Ingame_Panel<Ingame_MakeItem>.inst.SetActiveMakeOrSearch(false);
			Ingame_Panel<Ingame_MakeItem>.inst.openPopup();
		}
	}

	/// <summary>
	/// Acts only from OPENED with a held item. Code 53009 cannot be dropped while the hacking panel
	/// is open and enabled; the popup logs a message and closes. With a socket, a copy goes to
	/// DropMyItem, the detail icon is cleared and the popup closes without waiting for a result.
	/// Without one, the scenario inventory entry with the same item number is removed, and the
	/// status ends at SUCCESS, or at OPENED through FAILED.
	/// </summary>
	public void OnClickDropItem()
	{
		ArchLogger.Debug("[OnClickDropItem] ItemPopupStatus = " + GetItemPopUpStatus());
		if (GetItemPopUpStatus() == ItemPopupStatus.OPENED)
		{
			if (handOneItem == null)
			{
				ArchLogger.Error("[OnClickDropItem] handItem is null");
				return;
			}
			if (handOneItem.ItemData.code == 53009 && MonoBehaviourInstance<IngameUIManager>.inst.panelHacking.IsOpened() && MonoBehaviourInstance<IngameUIManager>.inst.panelHacking.isEnable)
			{
				Ingame_Panel<Ingame_Basic>.inst.MakeActionLog(AllLogType.LOG, LocalizationDB.Dynamic("해킹중에는 네트워크PC를 버릴 수 없습니다."));
				MonoBehaviourInstance<Ingame_MainCollider>.Instance.Close();
			}
			else if (Ingame_Socket.Instance != null)
			{
				SetItemPopUpStatus(ItemPopupStatus.CALL);
				SoundManager.Instance.PlaySoundFX(SoundFXType.ITEM_DUMP);
				Ingame_Socket.Instance.DropMyItem((FieldItem)handOneItem.DeepCopy());
				Ingame_Panel<Ingame_ItemPopup>.inst.ClearOneHandItem();
				MonoBehaviourInstance<Ingame_MainCollider>.Instance.Close();
			}
			else
			{
				SetItemPopUpStatus(ItemPopupStatus.CALL);
				FieldItem dropItem = Ingame.inst.player.inventory.Find(handOneItem.item);
				if ((Ingame.inst.player as ScenarioPlayerContext).RemoveItem(dropItem))
				{
					SetItemPopUpStatus(ItemPopupStatus.SUCCESS);
				}
				else
				{
					Ingame_Panel<Ingame_Basic>.inst.MakeActionLog(AllLogType.LOG, LocalizationDB.Dynamic("아이템을 버릴 수 없어"));
					SetItemPopUpStatus(ItemPopupStatus.FAILED);
				}
				MonoBehaviourInstance<Ingame_MainCollider>.Instance.Close();
			}
		}
	}

	/// <summary>
	/// With a socket, local checks run before any request, so a refused use only shakes the popup.
	/// Item code 53001 must pass both equipment silencer checks; health food needs health below
	/// max, stamina food needs stamina below max. Only then does the status move to CALL and
	/// UseMyItem receive the ItemData; this path does not close the popup.
	/// </summary>
	public void OnClickUseItem()
	{
		ArchLogger.Debug("[OnClickUseItem] ItemPopupStatus = " + GetItemPopUpStatus());
		if (GetItemPopUpStatus() != ItemPopupStatus.OPENED)
		{
			return;
		}
		if (handOneItem == null)
		{
			ArchLogger.Error("[Ingame_ItemPopup.OnClickUseItem] handOneItem is null");
			return;
		}
		if (Ingame_Socket.Instance != null)
		{
			if (handOneItem.ItemData.code == 53001)
			{
				if (!Ingame.inst.player.equipments.IsUsableSilencer())
				{
					Ingame_Panel<Ingame_ItemPopup>.inst.Vibration(LocalizationDB.Dynamic("소음기는 총에만 장착할 수 있어."));
					return;
				}
				if (Ingame.inst.player.equipments.IsAttachedItemToWeapon(handOneItem.ItemData.code))
				{
					Ingame_Panel<Ingame_ItemPopup>.inst.Vibration(LocalizationDB.Dynamic("이미 소음기가 부착돼있어."));
					return;
				}
			}
			switch (handOneItem.ItemData.itemType)
			{
				case ItemType.HEALTH_FOOD:
					if (Ingame.inst.player.ability.health >= Ingame.inst.player.ability.maxHealth)
					{
						Ingame_Panel<Ingame_ItemPopup>.inst.Vibration(LocalizationDB.Dynamic("배불러서 더 먹을수 없어"));
						return;
					}
					break;
				case ItemType.STAMINA_FOOD:
					if (Ingame.inst.player.ability.stamina >= Ingame.inst.player.ability.maxStamina)
					{
						Ingame_Panel<Ingame_ItemPopup>.inst.Vibration(LocalizationDB.Dynamic("목마르지 않아"));
						return;
					}
					break;
				case ItemType.AMMO_BULLET:
				case ItemType.AMMO_ARROW:
					// Ammo is refused when LoadableProjectileQuantity is at or below
					// GetProjectileQuantity: 6 against 6 is refused, 6 against 4 goes through. A
					// null equipments skips this check.
					if (Ingame.inst.player.equipments != null && Ingame.inst.player.equipments.LoadableProjectileQuantity() <= Ingame.inst.player.equipments.GetProjectileQuantity())
					{
						Ingame_Panel<Ingame_ItemPopup>.inst.Vibration(LocalizationDB.Dynamic("장전할 수 없어"));
						return;
					}
					break;
			}
			SetItemPopUpStatus(ItemPopupStatus.CALL);
			Ingame_Socket.Instance.UseMyItem(handOneItem.ItemData);
		}
		else
		{
			// Without a socket the scenario context applies the use at once. A failed use returns
			// the status to OPENED through FAILED and keeps the popup open.
			ItemData itemData = GameDB.item.Find(handOneItem.item);
			SetItemPopUpStatus(ItemPopupStatus.CALL);
			if ((Ingame.inst.player as ScenarioPlayerContext).UseItem(handOneItem))
			{
				SetItemPopUpStatus(ItemPopupStatus.SUCCESS);
				MonoBehaviourInstance<Ingame_MainCollider>.Instance.Close();
			}
			else
			{
				SetItemPopUpStatus(ItemPopupStatus.FAILED);
			}
		}
	}

	/// <summary>
	/// Sends no request itself; it only closes the popup, and only while the status is OPENED.
	/// </summary>
	public void OnClickDumpItem()
	{
		ArchLogger.Debug("[OnClickDumpItem] ItemPopupStatus = " + GetItemPopUpStatus());
		if (GetItemPopUpStatus() == ItemPopupStatus.OPENED)
		{
			MonoBehaviourInstance<Ingame_MainCollider>.Instance.Close();
		}
	}

	/// <summary>
	/// One of the three found-item frames. It caches its widgets from the frame's transform and
	/// shows an item, an empty placeholder, or a focused state with its own get button. Its badge
	/// logic matches the outer class, except that a free slot has its sprite disabled and HAVE is
	/// added without the loadable-item check.
	/// </summary>
	private struct FindedItemFrame
	{
		private Transform Parent;

		private GameObject ParentObj;

		private UISprite ParentSpr;

		private bool[] OptionOn;

		private UISprite[] SprItemOption;

		private UILabel[] LabelItemOption;

		private UITexture ItemIcon;

		private UILabel ItemName;

		private UILabel ItemDesc;

		private UILabel GetItemType;

		private UILabel GetItemPoint;

		private GameObject ItemBG;

		private GameObject TypeBG;

		private GameObject BtnGetItem;

		private GameObject sprEmpty;

		/// <summary>
		/// Text labels start empty. Every child path must exist, or the lookups throw.
		/// </summary>
		public FindedItemFrame(Transform _Target)
		{
			Parent = _Target;
			ParentObj = Parent.gameObject;
			ParentSpr = ParentObj.GetComponent<UISprite>();
			OptionOn = new bool[2];
			OptionOn[0] = false;
			OptionOn[1] = false;
			SprItemOption = new UISprite[2];
			SprItemOption[0] = Parent.FindChild("Spr_Option_01").GetComponent<UISprite>();
			SprItemOption[1] = Parent.FindChild("Spr_Option_02").GetComponent<UISprite>();
			LabelItemOption = new UILabel[2];
			LabelItemOption[0] = Parent.FindChild("Spr_Option_01/Label").GetComponent<UILabel>();
			LabelItemOption[1] = Parent.FindChild("Spr_Option_02/Label").GetComponent<UILabel>();
			ItemIcon = Parent.FindChild("Tx_ItemIcon").GetComponent<UITexture>();
			ItemName = Parent.FindChild("Label_Name").GetComponent<UILabel>();
			ItemDesc = Parent.FindChild("Label_Desc").GetComponent<UILabel>();
			GetItemType = Parent.FindChild("Label_Type").GetComponent<UILabel>();
			GetItemPoint = Parent.FindChild("Label_Point").GetComponent<UILabel>();
			ItemBG = Parent.FindChild("Spr_ItemBG").gameObject;
			TypeBG = Parent.FindChild("Spr_TypeBG").gameObject;
			BtnGetItem = Parent.FindChild("Btn_Get").gameObject;
			sprEmpty = Parent.FindChild("Spr_Empty").gameObject;
			ItemName.text = string.Empty;
			ItemDesc.text = string.Empty;
			GetItemType.text = string.Empty;
			GetItemPoint.text = string.Empty;
		}

		public void SetActive(bool _Flag)
		{
			ParentObj.SetActive(_Flag);
		}

		/// <summary>
		/// true shows the Spr_Empty placeholder and hides the backgrounds, icon and labels.
		/// Disabling ItemIcon also makes SetFocus refuse to focus this frame.
		/// </summary>
		public void SetActiveEmpty(bool _Flag)
		{
			sprEmpty.SetActive(_Flag);
			ItemBG.SetActive(!_Flag);
			TypeBG.SetActive(!_Flag);
			ItemIcon.enabled = !_Flag;
			ItemName.enabled = !_Flag;
			ItemDesc.enabled = !_Flag;
			GetItemType.enabled = !_Flag;
			GetItemPoint.enabled = !_Flag;
		}

		/// <summary>
		/// Focus needs an enabled icon, so an empty frame always gets the unfocused look. Focused
		/// means depth 5, focus scale, get button shown and description hidden; unfocused means
		/// depth 4, base scale, button hidden and description shown.
		/// </summary>
		public void SetFocus(bool _Flag)
		{
			if (_Flag && ItemIcon.enabled)
			{
				ParentSpr.depth = 5;
				Parent.localScale = GlobalConfig.InitFocusScale;
				BtnGetItem.SetActive(true);
				ItemDesc.enabled = false;
			}
			else
			{
				ParentSpr.depth = 4;
				Parent.localScale = GlobalConfig.InitScale;
				BtnGetItem.SetActive(false);
				ItemDesc.enabled = true;
			}
		}

		/// <summary>
		/// Clears badges and focus first, so a reused frame keeps nothing from its last item; null
		/// shows the empty placeholder.
		/// </summary>
		public void SetItemInfo(FieldItem _ItemInfo = null)
		{
			RefreshOption();
			SetFocus(false);
			if (_ItemInfo == null)
			{
				SetActiveEmpty(true);
				SetItemIcon(null);
				ItemDesc.text = string.Empty;
			}
			else
			{
				SetActiveEmpty(false);
				SetItemBasic(_ItemInfo);
			}
		}

		private void SetItemIcon(ItemData itemData)
		{
			if (itemData != null)
			{
				ItemIcon.mainTexture = itemData.GetIconTexture();
			}
			else
			{
				ItemIcon.mainTexture = null;
			}
		}

		private void RefreshOption()
		{
			SetupOption(0, ItemOption.NONE);
			SetupOption(1, ItemOption.NONE);
		}

		private void AddOption(ItemOption _Option)
		{
			if (!OptionOn[0])
			{
				SetupOption(0, _Option);
			}
			else if (OptionOn[0] && !OptionOn[1])
			{
				SetupOption(1, _Option);
			}
		}

		/// <summary>
		/// Unlike the outer version, the tint is not reset to white; instead the slot sprite is
		/// enabled only while the slot is taken.
		/// </summary>
		private void SetupOption(int _Numb, ItemOption _Option)
		{
			if (_Numb > 1)
			{
				return;
			}
			SprItemOption[_Numb].spriteName = "Ingame_Info_Create_Frame";
			switch (_Option)
			{
				case ItemOption.HAVE:
					OptionOn[_Numb] = true;
					SprItemOption[_Numb].color = new Color(0.7f, 0.37f, 0.2f, 1f);
					LabelItemOption[_Numb].text = LocalizationDB.Dynamic("[DC6700]보유중");
					break;
				case ItemOption.RECOMMAND:
					OptionOn[_Numb] = true;
					SprItemOption[_Numb].color = new Color(0.1f, 0.6f, 0.57f, 1f);
					LabelItemOption[_Numb].text = LocalizationDB.Dynamic("[29F0E4]추천");
					break;
				case ItemOption.TRASH:
					OptionOn[_Numb] = true;
					SprItemOption[_Numb].color = new Color(0.45f, 0.45f, 0.45f, 1f);
					LabelItemOption[_Numb].text = LocalizationDB.Dynamic("[8A8A8A]쓸모없음");
					break;
				case ItemOption.BROKEN:
					OptionOn[_Numb] = true;
					SprItemOption[_Numb].color = new Color(1f, 0f, 0.01f, 1f);
					LabelItemOption[_Numb].text = LocalizationDB.Dynamic("[ff0003]파괴위험");
					break;
				case ItemOption.NAVI_MATERIAL:
					OptionOn[_Numb] = true;
					SprItemOption[_Numb].color = new Color32(114, 227, 110, 255);
					LabelItemOption[_Numb].text = LocalizationDB.Dynamic("[72E26EFF]목표 재료");
					break;
				default:
					OptionOn[_Numb] = false;
					SprItemOption[_Numb].spriteName = string.Empty;
					LabelItemOption[_Numb].text = string.Empty;
					break;
			}
			SprItemOption[_Numb].enabled = OptionOn[_Numb];
		}

		private void TagEquipable(FieldItem fieldItem)
		{
			if (!fieldItem.ItemData.IsEquipable())
			{
				return;
			}
			if (fieldItem.ItemData.itemType == ItemType.WEAPON && fieldItem.weaponAlmostBroken)
			{
				AddOption(ItemOption.BROKEN);
				return;
			}
			var currEquipedFieldItem = Ingame.inst.player.GetEquipedFieldItem(fieldItem.ItemData.itemType);
			if (currEquipedFieldItem == null || fieldItem.ItemData.valueScore > currEquipedFieldItem.ItemData.valueScore)
			{
				AddOption(ItemOption.RECOMMAND);
			}
		}

		private void TagConsumable(FieldItem fieldItem)
		{
			if (!fieldItem.ItemData.IsFoodItem())
			{
				return;
			}
			var allItems = Ingame.inst.player.inventory.GetAllItems();
			var sameFunctionFieldItems = allItems.FindAll(t => t.ItemData.itemType == fieldItem.ItemData.itemType && t.ItemData.code != fieldItem.ItemData.code);
			var maxValue = 0f;
			foreach (var currFieldItem in sameFunctionFieldItems)
			{
				var valueScoreToOne = currFieldItem.ItemData.valueScore * currFieldItem.quantity / currFieldItem.ItemData.initialBundleQty;
				maxValue = Mathf.Max(maxValue, valueScoreToOne);
			}
			if (fieldItem.ItemData.valueScore > maxValue)
			{
				AddOption(ItemOption.RECOMMAND);
			}
		}

		private void TagNavigatorMaterial(FieldItem fieldItem)
		{
			if (MonoBehaviourInstance<Ingame_TreeNavigator>.inst != null && MonoBehaviourInstance<Ingame_TreeNavigator>.inst.IsMaterial(fieldItem.ItemData.code))
			{
				AddOption(ItemOption.NAVI_MATERIAL);
			}
		}

		/// <summary>
		/// Tags run in the same order as in the detail view, so the first two that apply take the
		/// two slots.
		/// </summary>
		public void SetItemBasic(FieldItem fieldItem)
		{
			ItemName.text = fieldItem.GetFieldCompleteName();
			ItemDesc.text = fieldItem.ItemData.GetItemDesc();
			GetItemType.text = fieldItem.ItemData.GetItemTypeName();
			GetItemPoint.text = fieldItem.GetFieldActivePoint();
			SetItemIcon(fieldItem.ItemData);
			TagNavigatorMaterial(fieldItem);
			TagEquipable(fieldItem);
			TagConsumable(fieldItem);
			if (Ingame_Panel<Ingame_Basic>.inst.HaveItemAll(fieldItem.ItemData.code))
			{
				AddOption(ItemOption.HAVE);
			}
		}
	}

	/// <summary>
	/// Badge kinds; NONE clears a slot.
	/// </summary>
	private enum ItemOption
	{
		NONE,
		HAVE,
		RECOMMAND,
		TRASH,
		BROKEN,
		NAVI_MATERIAL
	}

	/// <summary>
	/// SetItemBtnStatus has cases for FindItem, SupplyItem and Inventory; the other values have
	/// none there.
	/// </summary>
	public enum PopupType
	{
		None,
		FindItem,
		SupplyItem,
		Inventory,
		CharacterEquipment
	}
}
