/*
 * Lists items for the dictionary in pages of eight, filtered by an item type or a weapon type
 * chosen through category toggles. InitConnectObject caches the eight slots, nine page circles and
 * four category groups. EndInit then loads results for ItemType.NONE with WeaponType.BLADE and
 * selects the first group with its first toggle on. A toggle turning on reaches ToggleCheckBox,
 * which parses the toggle's name into the filters, reruns GameDB.item.FindItemsByTypes and redraws
 * through UpdateUI and UpdateSearchListPage. Horizontal swipes change the page, and clicking a
 * slot opens the detail panel for its item.
 */
using UnityEngine;
using System.Collections.Generic;
using BlackSurvival.Model;

public class Lobby_Tab_Dictionary_Item : MonoBehaviour {
	private static Lobby_Tab_Dictionary_Item instance;
	public static Lobby_Tab_Dictionary_Item Instance{
		get{return instance;} set {instance = value;}
	}

	private Transform ThisTransform;

	private SearchItemInfo[] SearchObjects;
	private Transform CircleParent;
	private GameObject[] Circle;
	private UISprite[] CircleObject;

	private int SearchMaxPage;
	private int SearchCurPage;

	private int MaxPageCount = 8;
	private GameObject[] ItemTypes;

	private List<ItemData> SearchResult;

	public TouchGesture.GestureSettings GestureSetting;
	private TouchGesture touch;

	private ItemType SelectType;
	private WeaponType SelectWpType;
	public void InitConnectObject(){
		instance = this;
		ThisTransform = transform;

		SearchObjects = new SearchItemInfo[MaxPageCount];
		string tempPath = string.Empty;
		for(int i = 0; i < SearchObjects.Length; i++){
			tempPath = string.Format("SearchList/Grid/SearchItem_{0:00}", i + 1);
			SearchObjects[i] = new SearchItemInfo(ThisTransform.FindChild(tempPath));
		}
		CircleParent = ThisTransform.FindChild("SearchList/Pages");
		Circle = new GameObject[9];
		for(int i = 0; i < Circle.Length; i++)
		{
			Circle[i] = ThisTransform.FindChild(string.Format("SearchList/Pages/Circle_{0:00}", i + 1)).gameObject;
		}
		
		CircleObject = new UISprite[Circle.Length];
		for(int i = 0; i < Circle.Length; i++)
		{
			CircleObject[i] = Circle[i].GetComponent<UISprite>();
		}
		
		SearchMaxPage = 1;
		SearchCurPage = 0;

		SearchResult = new List<ItemData>();

		// Groups are stored in the order weapon, armor, food, miscellany; setToggleBox takes a
		// 1-based index into this order.
		ItemTypes = new GameObject[4];
		ItemTypes [0] = ThisTransform.FindChild ("Check_Weapon").gameObject;
		ItemTypes [1] = ThisTransform.FindChild ("Check_Armor").gameObject;
		ItemTypes [2] = ThisTransform.FindChild ("Check_Food").gameObject;
		ItemTypes [3] = ThisTransform.FindChild ("Check_Miscellany").gameObject;
	}

	public void EndInit(){
		SearchResult.Clear ();
		
		SelectType = ItemType.NONE;
		SelectWpType = WeaponType.BLADE;
		SearchResult = GameDB.item.FindItemsByTypes(SelectType, SelectWpType);
		UpdateUI(SearchResult);
		// Index 1 shows the weapon group. Passing true sets its first toggle on and the others
		// off, instead of replaying them through ToggleCheckBox.
		setToggleBox (1, true);
	}

	public void OnClearTextureRf(){
		if (SearchObjects.Length > 0) {
			for (int i = 0; i < SearchObjects.Length; i++) {
				SearchObjects [i].ClearItem ();
			}	
		}
	}
	public void SetupItemDetailType(GameObject _Target){	
		// The second underscore-separated part of the name is the 1-based group index; for
		// example, X_3 shows the food group. A non-number leaves 0, which hides all four groups.
		var name = _Target.name.Split ('_');
		var itemTypeIndex = 0;
		int.TryParse (name [1], out itemTypeIndex);

		setToggleBox (itemTypeIndex, false);
	}

	private void setToggleBox(int selectedItemIdex, bool initToggle){		
		for (int i = 0; i < 4; i++) {
			if (i == selectedItemIdex - 1) {
				ItemTypes[i].SetActive(true);
				for(int j=0; j < ItemTypes[i].transform.childCount; j++)
				{
					if(initToggle)
					{
						if (j == 0) {
							ItemTypes [i].transform.GetChild (j).GetComponentInChildren<UIToggle> ().Set (true);
						} else {
							ItemTypes [i].transform.GetChild (j).GetComponentInChildren<UIToggle>().Set(false);
						}
					}
					else
					{
						// Each toggle in the shown group is replayed through ToggleCheckBox. Only
						// toggles whose value is true start a search, so the checked one reloads
						// the results.
						ToggleCheckBox(ItemTypes[i].transform.GetChild(j).GetComponentInChildren<UIToggle>().transform.parent.name, ItemTypes[i].transform.GetChild(j).GetComponentInChildren<UIToggle>().value);
					}
				}
			} else {
				ItemTypes[i].SetActive(false);
			}
		}
	}

	public void SetCheckBox(GameObject _Selected, bool _Flag){

		if(_Flag){
		SoundManager.Instance.PlaySoundFX (SoundFXType.UI_BTN);	
		}
		ToggleCheckBox (_Selected.transform.name, _Flag);
		
	}

	public void ToggleCheckBox(string _Name, bool _Value){

		if(_Value == false){
			return;
		}

		// Names split as prefix_Category_Number: X_Armor_3 sets SelectType to (ItemType)3,
		// X_Weapon_2 sets SelectWpType to (WeaponType)2, and X_Weapon_12 selects ItemType.TRAP
		// instead. Both filters are reset to NONE first, so each search uses only the one just
		// parsed.
		string[] name = _Name.Split ('_');
		int index = 0;
		int.TryParse (name [2], out index);

		SelectType = ItemType.NONE;
		SelectWpType = WeaponType.NONE;
		switch (name [1]) {
			case "Weapon":
				if(index == 12)
				{
					SelectType = ItemType.TRAP;
				}
				else 
				{
					SelectWpType = (WeaponType)index;
				}
				break;
				
			case "Armor":
				SelectType = (ItemType)index;
				break;
				
			case "Food":
				SelectType = (ItemType)index;
				break;
				
			case "Miscellany":
				SelectType = (ItemType)index;
				break;
		}
		
		SearchResult.Clear ();
		SearchResult = GameDB.item.FindItemsByTypes(SelectType, SelectWpType);
		
		UpdateUI(SearchResult);
	}
	
	private void UpdateUI(List<ItemData> items)
	{
		if(items.Count > 0)
		{
			// Ceiling division: 17 items give 17 / 8 = 2, plus 1 for the remainder, so there are 3
			// pages and circles 1 to 3 show.
			SearchMaxPage = items.Count / MaxPageCount;
			
			if(items.Count % MaxPageCount != 0)
			{
				SearchMaxPage++;
			}
			
			for(int i = 0; i < Circle.Length; i++)
			{
				if(SearchMaxPage <= i)
				{
					Circle[i].SetActive(false);
				}
				else
				{
					Circle[i].SetActive(true);
				}
			}
			
			SearchCurPage = 0;
			UpdateSearchListPage(0);
			
			CircleParent.GetComponent<UIGrid>().Reposition();
			// The grid is laid out again for the changed set of circles, then its parent is set to
			// a fixed local position.
			CircleParent.localPosition = new Vector2(515, -362);
		}
		else
		{
			// With no results there is one empty page: every circle is hidden and every slot is
			// cleared and made transparent.
			SearchMaxPage = 1;
			SearchCurPage = 0;
			for(int i = 0; i < Circle.Length; i++)
			{
				Circle[i].SetActive(false);
			}
			for(int i = 0; i < MaxPageCount; i++)
			{
				SearchObjects[i].SetupInfo(null);
			}
		}
	}

	private void SearchNextPage(){
		SoundManager.Instance.PlaySoundFX (SoundFXType.UI_SLIDE);	
		UpdateSearchListPage(SearchCurPage + 1);
	}
	
	private void SearchBeforePage(){
		SoundManager.Instance.PlaySoundFX (SoundFXType.UI_SLIDE);	
		UpdateSearchListPage(SearchCurPage - 1);
	}

	private void UpdateSearchListPage(int _Page)
	{
		// Out-of-range pages are clamped, so swiping past either end redraws the first or last
		// page.
		if(_Page < 0)
		{
			_Page = 0;
		}
		if(SearchMaxPage <= _Page)
		{
			_Page = SearchMaxPage - 1;
		}
		
		SearchCurPage = _Page;
		
		for(int i = 0; i < CircleObject.Length; i++)
		{
			if(i == SearchCurPage)
			{
				CircleObject[i].spriteName = "Lobby_Main_UI_News_Slt";
				CircleObject[i].depth = 6;
			}
			else
			{
				CircleObject[i].spriteName = "Lobby_Main_UI_News_Emf";
				CircleObject[i].depth = 5;
			}
		}
		
		for(int i = 0; i < MaxPageCount; i++)
		{
			// Slot i on page p shows result i + 8p. On page 1 with 10 results, slots 0 and 1 show
			// results 8 and 9, and slots 2 to 7 are blanked.
			if(i + MaxPageCount * _Page < SearchResult.Count)
			{
				SearchObjects[i].SetupInfo(SearchResult[i + MaxPageCount * _Page]);
			}
			else
			{
				SearchObjects[i].SetupInfo(null);
			}
		}
		
	}

	void OnEnable(){
		// Unity stops coroutines when the object is disabled, so the swipe watcher is started
		// again on every enable. The TouchGesture component is reused if present, otherwise added,
		// and then cached.
		GestureSetting.maxSwipeTime = 3;
		if(touch == null){
			if(GetComponent<TouchGesture> () != null) {
				touch = gameObject.GetComponent<TouchGesture> ();
			} else {
				touch = gameObject.AddComponent<TouchGesture> ();
			}
		}
		
		StartCoroutine (touch.CheckHorizontalSwipes (() => {
			SearchNextPage();
		}, () => {
			SearchBeforePage();
		}));
	}

	public void OnClickSearchItem(GameObject _Target)
	{
		SoundManager.Instance.PlaySoundFX (SoundFXType.UI_BTN);	
		string[] nameSplit = _Target.name.Split('_');
		// The slot name's second underscore-separated part is a 1-based slot index. That slot's
		// current item, which is null for an empty slot, goes to the detail panel after the panel
		// is shown.
		int index = int.Parse(nameSplit[1]);
		
		MonoBehaviourInstance<LayerControl>.inst.ShowPanel (Lobby_Dictionary_Item_Detail.Instance.gameObject);
		Lobby_Dictionary_Item_Detail.Instance.SetupAllMakeInfo(SearchObjects[index - 1].GetItem());
	}

	/// <summary>
	/// The array stores these structs by value, so methods called through SearchObjects[i] update
	/// the stored element. Its fields refer to the shared UI objects found in the constructor.
	/// </summary>
	private struct SearchItemInfo
	{
		private GameObject Parent;
		private UIWidget ParentWidget;
		private UITexture Icon;
		private UILabel Name;
		private UILabel Point;
		
		private ItemData CompItem;
		
		public SearchItemInfo (Transform _Target)
		{
			Parent = _Target.gameObject;
			ParentWidget = Parent.GetComponent<UIWidget>();
			Icon = _Target.FindChild("Tx_Icon").GetComponent<UITexture>();
			Name = _Target.FindChild("Label_Name").GetComponent<UILabel>();
			Point = _Target.FindChild("Label_Point").GetComponent<UILabel>();
			
			CompItem = null;
			Name.text = string.Empty;
			Point.text = string.Empty;
			Icon.mainTexture = null;
		}
		
		public void SetupInfo(ItemData _Item)
		{
			if(_Item == null)
			{
				ParentWidget.alpha = 0;
				ClearItem();
				return;
			}
			
			ParentWidget.alpha = 1;
			
			CompItem = _Item;
			
			SetItemIcon(_Item);
			Name.text = string.Format("[{1}]{0}", _Item.GetItemName(), _Item.GetGradeColor(false));
			Point.text = _Item.GetCompletePoint();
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

		void SetItemIcon(ItemData itemData){
			
			if (itemData != null) {
				Icon.mainTexture = itemData.GetIconTexture();
			} else {
				disposeRf();
			}
		}
		
		public void disposeRf(){
			
			// Drops the texture from both the material and the widget, so the UnloadUnusedAssets
			// call that follows OnClearTextureRf can free it.
			if (Icon.material != null) { 
				Icon.material.mainTexture = null;
			}
			
			Icon.mainTexture = null;
			
		}
	}
	
}
