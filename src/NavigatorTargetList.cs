/*
 * Shows a paged grid of craft target items, filtered by category and weapon sub-type, and passes
 * the code of a tapped item to the tree navigator. Toggle names such as "Check_Weapon_6" are split
 * on '_' to set the type filters. GetItemList queries GameDB with those filters, and UpdateUI
 * stores the result in targetItemList, works out maxPage and shows the page dots.
 * UpdateSearchListPage then clamps currentPage and fills the eight slots, flagging each item as
 * selected, not makeable or random drop. Swipes and SetItemPage also change pages through
 * UpdateSearchListPage, and SetItemPage briefly ignores toggle callbacks while it sets the toggles
 * itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BlackSurvival.Model;

public class NavigatorTargetList : MonoBehaviour
{
	/// <summary>
	/// pageIcon holds maxPageCount + 1 = 9 dots, so at most nine pages get a dot.
	/// </summary>
	const int maxPageCount = 8;
	/// <summary>
	/// Must match the eight slots that Awake builds; page p shows list indices 8p through 8p+7.
	/// </summary>
	const int maxItemCountPerPage = 8;

	/// <summary>
	/// Wraps one grid slot's widgets. It is a struct in an array, so calls made through items[i]
	/// change the array element itself, and CompItem persists between calls.
	/// </summary>
	struct NaviTargetItem
	{
		GameObject Parent;
		UIWidget ParentWidget;
		UITexture Icon;
		UILabel Name;
		UILabel Point;

		ItemData CompItem;
		GameObject selectedItemIcon;
		GameObject nonMakeableIcon;
		GameObject randomIcon;

		/// <summary>
		/// Looks up the children Tx_Icon, Label_Name, Label_Point, selected, nonMakeable and
		/// randomDrop by name; if any is missing, a null reference is thrown here. The slot starts
		/// blank with all three flag icons hidden.
		/// </summary>
		public NaviTargetItem (Transform _Target)
		{
			Parent = _Target.gameObject;
			ParentWidget = Parent.GetComponent<UIWidget> ();
			Icon = _Target.FindChild ("Tx_Icon").GetComponent<UITexture> ();
			Name = _Target.FindChild ("Label_Name").GetComponent<UILabel> ();
			Point = _Target.FindChild ("Label_Point").GetComponent<UILabel> ();
			CompItem = null;
			Name.text = string.Empty;
			Point.text = string.Empty;
			Icon.mainTexture = null;

			selectedItemIcon = _Target.FindChild ("selected").gameObject;
			selectedItemIcon.SetActive (false);
			nonMakeableIcon = _Target.FindChild ("nonMakeable").gameObject;
			nonMakeableIcon.SetActive (false);
			randomIcon = _Target.FindChild ("randomDrop").gameObject;
			randomIcon.SetActive (false);
		}

		public void SetupInfo (ItemData _Item, bool isSelected, bool isMakeable, bool isRandomDrop)
		{
			// An empty slot is hidden by alpha rather than deactivated, so the object keeps its
			// name and its click target.
			if (_Item == null) {
				ParentWidget.alpha = 0;
				ClearItem ();
				return;
			}
			ParentWidget.alpha = 1;
			CompItem = _Item;
			SetItemIcon (_Item);
			// The grade color is put before the name as an NGUI color tag in brackets.
			Name.text = string.Format ("[{1}]{0}", _Item.GetItemName (), _Item.GetGradeColor (false));
			Point.text = _Item.GetCompletePoint ();
			selectedItemIcon.SetActive (isSelected);
			nonMakeableIcon.SetActive (!isMakeable);
			randomIcon.SetActive (isRandomDrop);
		}

		public void SetupName(int _Number)
		{
			Parent.name = string.Format ("SearchItem_{0}", _Number);
		}

		public ItemData GetItem()
		{
			return CompItem;
		}

		public void ClearItem()
		{
			CompItem = null;
			Name.text = string.Empty;
			Point.text = string.Empty;
			SetItemIcon (null);
		}

        /// <summary>
        /// Sets the item icon.
        /// </summary>
        /// <param name="itemData">Item data.</param>
        void SetItemIcon(ItemData itemData)
		{
			if (itemData != null) 
			{
				Icon.mainTexture = itemData.GetIconTexture();
			}
			else
			{
				disposeRf();
			}
		}

        /// <summary>
        /// Clears the texture on both the shared material and the widget, so no icon stays visible.
        /// </summary>
        public void disposeRf()
        {
            if (Icon.material != null)
            {
                Icon.material.mainTexture = null;
            }
            Icon.mainTexture = null;
        }
	};



	/// <summary>
	/// Slot wrappers; index = slot position − 1, the same mapping OnClickSearchItem uses.
	/// </summary>
	NaviTargetItem[] items;

	/// <summary>
	/// The full filtered list, not just the visible page.
	/// </summary>
	List<ItemData> targetItemList;
	Transform pageIconParent;
	GameObject[] pageIcon;
	UISprite[] pageIconSpite;
	/// <summary>
	/// Never below 1, so maxPage − 1 is always a valid page.
	/// </summary>
	int maxPage;
	int currentPage = 0;

	GameObject[] itemTypes;
	ItemType selectedItemType = ItemType.NONE;
	WeaponType selectedSubItemType = WeaponType.NONE;

	public GameObject pageLeft;
	public GameObject pageRight;
	/// <summary>
	/// Compared with item codes to show the selected marker; −1 matches no item.
	/// </summary>
	int selectedItemCode = -1;
	Dictionary<int, UIToggle> weaponToggles;

	/// <summary>
	/// 터치제스쳐의 세팅
	/// </summary>
	public TouchGesture.GestureSettings GestureSetting;
	TouchGesture touch;
	/// <summary>
	/// True for 0.2 seconds while SetItemPage changes toggles, so OnClickItemSubType ignores the
	/// callbacks this causes.
	/// </summary>
	bool isBlockingToggleEvent = false;

	void Awake()
	{
		items = new NaviTargetItem[8];
		targetItemList = new List<ItemData>();
		for(int i = 0; i < items.Length; i++)
		{
			// Slot paths are zero-padded, for example SearchItem_01; OnClickSearchItem parses "01"
			// back to 1.
			string path = string.Format ("items/list/grid/SearchItem_{0:00}", i+1);
			items[i] = new NaviTargetItem (transform.FindChild (path));
		}
		pageIconParent = transform.FindChild ("items/list/pages");
		pageIcon = new GameObject[maxPageCount + 1];
		for (int i = 0; i < pageIcon.Length; i++)
		{
			string path = string.Format ("items/list/pages/Circle_{0:00}", i + 1);
			pageIcon [i] = transform.FindChild(path).gameObject;
		}
		pageIconSpite = new UISprite[pageIcon.Length];
		for (int i = 0; i < pageIcon.Length; i++)
		{
			pageIconSpite[i] = pageIcon[i].GetComponent<UISprite> ();
		}
		maxPage = 1;
		currentPage = 0;

		itemTypes = new GameObject[4];
		itemTypes [0] = transform.FindChild ("items/check_itemSubType/check_weapon").gameObject;
		itemTypes [1] = transform.FindChild ("items/check_itemSubType/check_armor").gameObject;
		itemTypes [2] = transform.FindChild ("items/check_itemSubType/check_food").gameObject;
		itemTypes [3] = transform.FindChild ("items/check_itemSubType/check_miscellany").gameObject;

		weaponToggles = new Dictionary<int, UIToggle> ();
		// Keys are weapon-category numbers and match each toggle name's suffix. SetWeaponToggle
		// compares these keys with the equipped weapon category.
		weaponToggles.Add (1, itemTypes [0].transform.FindChild ("Check_Weapon_1/Box").gameObject.GetComponent<UIToggle> ());
		weaponToggles.Add (6, itemTypes [0].transform.FindChild ("Check_Weapon_6/Box").gameObject.GetComponent<UIToggle> ());
		weaponToggles.Add (4, itemTypes [0].transform.FindChild ("Check_Weapon_4/Box").gameObject.GetComponent<UIToggle> ());
		weaponToggles.Add (8, itemTypes [0].transform.FindChild ("Check_Weapon_8/Box").gameObject.GetComponent<UIToggle> ());
		weaponToggles.Add (5, itemTypes [0].transform.FindChild ("Check_Weapon_5/Box").gameObject.GetComponent<UIToggle> ());
		weaponToggles.Add (2, itemTypes [0].transform.FindChild ("Check_Weapon_2/Box").gameObject.GetComponent<UIToggle> ());
		weaponToggles.Add (7, itemTypes [0].transform.FindChild ("Check_Weapon_7/Box").gameObject.GetComponent<UIToggle> ());
		weaponToggles.Add (12, itemTypes [0].transform.FindChild ("Check_Weapon_12/Box").gameObject.GetComponent<UIToggle> ());
	}

	void OnEnable()
	{
		// 관련 trigger 처리
		GlobalData.BackKeyStatusInScence = BackKeyStatus.CLOSE;

		// The TouchGesture component is found or added only once, then reused on later enables.
		if(touch == null) 
		{
			if(GetComponent<TouchGesture> () != null)
			{
				touch = gameObject.GetComponent<TouchGesture> ();
			} 
			else 
			{
				touch = gameObject.AddComponent<TouchGesture> ();
			}
		}

        // Each time the list opens, it resets the weapon sub-type and toggles to the equipped
        // weapon's category. selectedItemType keeps its earlier value.
        selectedSubItemType = Ingame.inst.player.GetEquipedWeaponCategory();
        SetWeaponToggle((int)selectedSubItemType);

		UpdateIconState ();
		GestureSetting.maxSwipeTime = 3f ;
		// The first callback handles a swipe to the next page and the second a swipe back.
		StartCoroutine (touch.CheckHorizontalSwipes (
			() => { 
				SearchNextPage(); 
			},
			() => { 
				SearchBeforePage();
			}));
	}

	void OnDisable()
	{
		// A coroutine can be stopped by its string name only if it was started by name, which
		// SetItemPage does. Clearing the flag keeps the next opening from starting blocked.
		StopCoroutine ("BlockToggleStartEvent");
		isBlockingToggleEvent = false;

		OnClearTextureRf ();

		// 관련 trigger 처리
		GlobalData.BackKeyStatusInScence = BackKeyStatus.NONE;
	}

	void SetWeaponToggle (int weaponType)
	{
		// Turns on only the toggle whose key matches; if no key matches, all are turned off.
		foreach (KeyValuePair<int, UIToggle> pair in weaponToggles) {
			if (pair.Key == weaponType) {
				pair.Value.Set (true);
			} else {
				pair.Value.Set (false);
			}
		}
	}

	public void UpdateIconState()
	{
		UpdateUI (GetItemList ());
	}

	List<ItemData> GetItemList()
	{
		// Ammo is added first, so for guns and bows it fills the first page ahead of the weapons.
		List<ItemData> itemList = new List<ItemData> ();
        // 총인 경우 총알 표시
        if (selectedSubItemType == WeaponType.GUN)
        {
            itemList.AddRange(GameDB.item.FindItemsByItemType(ItemType.AMMO_BULLET));
        }

        // 활인 경우 화살 표시
        if (selectedSubItemType == WeaponType.BOW)
        {
            itemList.AddRange(GameDB.item.FindItemsByItemType(ItemType.AMMO_ARROW));
        }

        itemList.AddRange(GameDB.item.FindItemsByTypes (selectedItemType, selectedSubItemType));
		return itemList;
	}

	public void SetSelectedItem(int itemCode)
	{
		selectedItemCode = itemCode;
	}

	void OnClearTextureRf()
	{
		if (items.Length > 0) 
		{
			for (int i = 0; i < items.Length; i++) 
			{
				items [i].ClearItem ();
			}
		}
	}

	public void ToggleCheckBox(string _Name)
	{
		// Expects names of the form Check_<Category>_<number>. A non-numeric number leaves t at 0,
		// and a name with fewer than three parts throws.
		string[] toggleAry = _Name.Split ('_');
		int t = 0;
		int.TryParse (toggleAry [2], out t);

		// Both filters are reset, so each call sets at most one of them.
		selectedItemType = ItemType.NONE;
		selectedSubItemType = WeaponType.NONE;

		// A new filter always starts on the first page.
		currentPage = 0;
		string key = toggleAry [1];
		if (key != null) {
			int categoryIndex;

			// Built on first use and static, so it is shared by every instance.
			if (categoryIndices == null) {
				categoryIndices = new Dictionary<string, int> (4) {
					{"Weapon", 0},
					{"Armor", 1},
					{"Food", 2},
					{"Miscellany", 3}
				};
			}

			if (categoryIndices.TryGetValue (key, out categoryIndex)) {
				switch (categoryIndex) {
				case 0:
					// In the Weapon category, number 12 selects traps by item type and leaves the
					// sub-type as NONE. For example, "Check_Weapon_12" → TRAP, while
					// "Check_Weapon_6" → sub-type 6.
					if (t == 12) {
						selectedItemType = ItemType.TRAP;
					} else {
						selectedSubItemType = (WeaponType)t;
					}
					break;

				case 1:
					// For Armor, Food and Miscellany, the number is used directly as an ItemType
					// value.
					selectedItemType = (ItemType)t;
					break;

				case 2:
					selectedItemType = (ItemType)t;
					break;

				case 3:
					selectedItemType = (ItemType)t;
					break;
				}
			}
		}

		UpdateUI (GetItemList());
	}

	/// <summary>
	/// The parameter hides the slot array field of the same name; inside this method, items means
	/// the list.
	/// </summary>
	void UpdateUI(List<ItemData> items)
	{
		targetItemList = items;
		if (items.Count > 0) 
		{
			// Rounds up: 17 items → 17 / 8 = 2, remainder 1 → 3 pages, so dots 0–2 are shown.
			maxPage = items.Count / maxItemCountPerPage;
			if (items.Count % maxItemCountPerPage != 0) 
			{
				maxPage++;
			}

			for (int i = 0; i < pageIcon.Length; i++) 
			{
				if (maxPage <= i) {
					pageIcon [i].SetActive (false);
				} else {
					pageIcon [i].SetActive (true);
				}
			}
			// currentPage is not reset here; UpdateIconState keeps the current page, and
			// UpdateSearchListPage clamps it if the list got shorter.
			UpdateSearchListPage (currentPage, maxPage);
			pageIconParent.GetComponent<UIGrid> ().Reposition ();
			// The grid is repositioned first, then the whole dot row is put back at a fixed spot.
			pageIconParent.localPosition = new Vector2 (554f, -270.6f);
		}
		else
		{
			// An empty list still gives one page, so every slot is blanked and both arrows are
			// hidden.
			maxPage = 1;
			for (int i = 0; i < pageIcon.Length; i++) 
			{
				pageIcon [i].SetActive (false);
			}
			UpdateSearchListPage (0, maxPage);
		}
	}

	void SearchNextPage()
	{
		SoundManager.Instance.PlaySoundFX (SoundFXType.UI_SLIDE);
		// Past the last page, the clamp keeps the page the same, but the slide sound still plays.
		UpdateSearchListPage (currentPage+1, maxPage);
	}

	void SearchBeforePage()
	{
		SoundManager.Instance.PlaySoundFX (SoundFXType.UI_SLIDE);
		UpdateSearchListPage (currentPage-1, maxPage);
	}

    /// <summary>
    /// Updates the search list page.
    /// </summary>
    /// <param name="page">Page.</param>
    /// <param name="maxPage">Max page.</param>
    void UpdateSearchListPage(int page, int maxPage)
	{
		if (page < 0) {
			page = 0;
		}
		if (maxPage <= page) {
			page = maxPage - 1;
		}

		SetActiveArrow (page, maxPage);
		currentPage = page;
		// Restyles all nine dot sprites, hidden ones included; only the current page gets the
		// larger 18×18 sprite.
		for (int i = 0; i < pageIconSpite.Length; i++)
		{
			if (i == currentPage) 
			{
				pageIconSpite [i].spriteName = "Ingame_Create_Search_Icon_Page_02";
				pageIconSpite [i].SetDimensions (18, 18);
			} 
			else 
			{
				pageIconSpite [i].spriteName = "Ingame_Create_Search_Box";
				pageIconSpite [i].SetDimensions (16, 16);
			}
		}

		for (int i = 0; i < maxItemCountPerPage; i++)
		{
			// Slot i shows list index i + 8·page; for example, page 1, slot 2 → index 10. Slots
			// past the end of the list are blanked.
			if (i + maxItemCountPerPage * page < targetItemList.Count) {
				ItemData compItem = targetItemList [i + maxItemCountPerPage * page];
				bool isSelected = selectedItemCode == compItem.code;

				// Equipment and inventory are read again for each slot, so the flags reflect what
				// the player holds at this moment.
				List<FieldItem> haveItems = GetHaveItems ();
				List<NavigatorMaterialData> materials = compItem.GetTotalMaterials (0);

				items [i].SetupInfo (compItem, isSelected, IsMakeable(compItem, materials, haveItems), IsRandomDrop(materials));
			} else {
				items [i].SetupInfo (null, false, true, true);
			}
		}
	}

	/// <summary>
	/// Equipped items come first, then inventory; only item codes are compared later, so duplicates
	/// do not matter.
	/// </summary>
	List<FieldItem> GetHaveItems ()
	{
		List<FieldItem> ret = new List<FieldItem> ();

		ret.AddRange (Ingame.inst.player.equipments.GetAllItems ());
		ret.AddRange (Ingame.inst.player.inventory.FieldItems);
		return ret;
	}

	bool IsMakeable(ItemData item, List<NavigatorMaterialData> materials, List<FieldItem> haveItems)
	{
		// An item with no recipe counts as its own only material, so it is makeable only if it can
		// still drop.
		if (!item.IsExsitMaterial ()) {
			List<NavigatorMaterialData> itemList = new List<NavigatorMaterialData>();
			itemList.Add (new NavigatorMaterialData {
				isLeft = false,
				item = item,
				targetItem = item,
				TreeGrade = 0
			});
			return IsDropable (itemList);
		}

		List<NavigatorMaterialData> matesto = new List<NavigatorMaterialData>();
		for (int i = 0; i < materials.Count; i++)
		{
			int code = materials [i].item.code;
			// Materials the player already holds are skipped, as are intermediate materials. The
			// remaining base materials must all still be droppable; an empty list gives true.
			if (!haveItems.Exists (x => x.ItemData.code == code)) 
			{
				// 재료에 재료가 있으면 implement에서 뺴서 처리하므로, 막는다.
				if (!materials[i].item.IsExsitMaterial ())
					matesto.Add (materials[i]);
			}
		}

		return IsDropable (matesto);
	}

	/// <summary>
	/// Returns false at the first item whose every placed field is banned and permanently
	/// restricted. A null field map counts as droppable, but an empty one does not, because 0 == 0.
	/// For example, an item on 3 fields with 2 banned forever → 2 ≠ 3 → droppable.
	/// </summary>
	bool IsDropable(List<NavigatorMaterialData> items)
	{
		for (int i = 0; i < items.Count; i++) 
		{
			Dictionary<int, FieldStatus>  fieldStatus = Ingame.inst.game.GetPlacedFields (items[i].item);
			if (fieldStatus != null) 
			{
				int status = 0;
				foreach (KeyValuePair<int, FieldStatus> field in fieldStatus) 
				{
					if (field.Value == FieldStatus.Ban) 
					{
						if(Ingame.inst.game.IsForeverRestriction(field.Key))
						{
							status++;
						}
					}
				}

				if (status == fieldStatus.Count) 
				{
					return false;
				}
			}
		}

		return true;
	}

	/// <summary>
	/// True if any base material has no placed-item data or no entries, meaning it is not placed on
	/// any field.
	/// </summary>
	bool IsRandomDrop(List<NavigatorMaterialData> materials)
	{
		for (int i = 0; i < materials.Count; i++) 
		{
			ItemData itemData = materials [i].item;
			if (!itemData.IsExsitMaterial ()) 
			{
				PlacedItemData placedItemData = GameDB.fieldType.FindPlacedItemData (itemData.code);
				if (placedItemData == null || placedItemData.entries == null || placedItemData.entries.Count <= 0) 
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// With a single page, both arrows are hidden.
	/// </summary>
	void SetActiveArrow(int page, int maxPage)
	{
		if (page == 0) {
			pageLeft.SetActive (false);
		} else {
			pageLeft.SetActive (true);
		}
		if (page == maxPage - 1) {
			pageRight.SetActive (false);
		} else {
			pageRight.SetActive (true);
		}
	}

	public void OnClickSearchItem(GameObject _Target)
	{
		SoundManager.Instance.PlaySoundFX (SoundFXType.UI_BTN);

		// The slot name "SearchItem_03" → 3 → index 2. A non-numeric suffix makes int.Parse throw.
		string[] tem = _Target.name.Split ('_');
		int itemPosition = int.Parse (tem [1]);
		int itemIndex = itemPosition - 1;

		if (items != null && items.Length > itemIndex)
		{
			// Hidden slots hold a null item, so tapping one only logs a warning.
			if (items [itemIndex].GetItem () != null
				&& MonoBehaviourInstance<Ingame_TreeNavigator>.inst != null) 
			{
				MonoBehaviourInstance<Ingame_TreeNavigator>.inst.OnClickTarget (items [itemIndex].GetItem ().code);
			}
			else
			{
				ArchLogger.Warning ("[NavigatorTargetList] GetItem() is null");
			}			
		}
		else
		{
			ArchLogger.Error ("[NavigatorTargetList] over index  = {0}", itemIndex);
		}
	}

	public void OnClckClose()
	{
        // A second tap during a fade is ignored. Without a FadeControl, the object is deactivated
        // at once, which runs OnDisable.
        if (gameObject.GetComponent<FadeControl>())
        {
            if (gameObject.GetComponent<FadeControl>().isFading)
            {
                return;
            }
            gameObject.GetComponent<FadeControl>().FadeOut();

        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    static Dictionary<string, int> categoryIndices;

    public void OnClickItemType(GameObject _Target)
	{
		// The suffix 1–4 picks the Weapon, Armor, Food or Miscellany panel; only that panel is
		// shown.
		string[] tem = _Target.name.Split ('_');
		int t =0;
		int.TryParse(tem[1], out t);
		int itemTypeIndex = t-1;
		GameObject itemType = itemTypes [itemTypeIndex];

		foreach (GameObject typeObject in itemTypes) 
		{
			if (typeObject == itemType) {
				typeObject.SetActive (true);
			} else {
				typeObject.SetActive (false);
			}
		}

		// Applies the filter of each child whose Box toggle is on. Each ToggleCheckBox call resets
		// the filters, so the last checked child wins.
		for (int j = 0; j < itemType.transform.childCount; j++) 
		{
			Transform subType = itemType.transform.GetChild (j).transform;
			UIToggle toggle = GameUtil.Bind<UIToggle> (subType, "Box");
			if (toggle != null && toggle.value) 
			{
				this.ToggleCheckBox (subType.name); 
			}
		}
	}

	public void OnClickItemSubType(GameObject _Selected, bool _Flag)
	{
		if (isBlockingToggleEvent) {
			return;
		}

		// Reacts only to a toggle being turned on, so the toggle turned off in the same switch
		// does not apply its filter.
		if (!_Flag) {
			return;
		}
		SoundManager.Instance.PlaySoundFX (SoundFXType.UI_BTN);
		ToggleCheckBox (_Selected.transform.name);
	}

	/// <summary>
	/// Shows the item's category and sub-type, moves to the page that holds it, and returns its
	/// slot within that page.
	/// </summary>
	public int SetItemPage(int itemCode)
	{
		ItemData item = GameDB.item.Find (itemCode);
		string subTypeName = item.itemType.GetNavigatorObejctName (item.weaponType);
		ToggleCheckBox (subTypeName);

		int categoryIndex = item.itemType.GetNavigatorCategoryIndex ();

		GameObject itemType = itemTypes [categoryIndex];

		foreach (GameObject typeObject in itemTypes) 
		{
			if (typeObject == itemType) {
				typeObject.SetActive (true);
			} else {
				typeObject.SetActive (false);
			}
		}

		// Started before the toggles are set, so sub-type callbacks from those changes fall within
		// the 0.2-second block.
		StartCoroutine ("BlockToggleStartEvent");
		for (int i = 0; i < itemType.transform.childCount; i++) 
		{
			Transform subType = itemType.transform.GetChild (i).transform;
			UIToggle toggle = GameUtil.Bind<UIToggle> (subType, "Box");
			if (toggle != null) 
			{
				if (subType.name.Equals (subTypeName)) {
					toggle.Set (true);
					// ToggleCheckBox runs again here and resets currentPage to 0; the jump to the
					// item's page happens after the loop.
					ToggleCheckBox (subType.name); 
				} else {
					toggle.Set (false);
				}
			}
		}

		int targetIndex = targetItemList.FindIndex (x=>x.code == itemCode);
		// Example: index 19 → page 2, slot 3. If the code is not in the list, FindIndex gives −1,
		// which yields page 0 and a returned index of −1.
		int nextPage = targetIndex / maxItemCountPerPage;
		int index = targetIndex % maxItemCountPerPage;

		UpdateSearchListPage (nextPage, maxPage);

		return index;
	}

	IEnumerator BlockToggleStartEvent()
	{
		isBlockingToggleEvent = true;
		yield return new WaitForSeconds (0.2f);
		isBlockingToggleEvent = false;
	}
}
