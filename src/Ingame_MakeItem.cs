/*
 * Drives an in-game crafting panel with two views that cross-fade: a make view and a search view.
 * The make view shows a chosen item's details, a material tree up to three levels deep, the items
 * it can be combined into, and where it can be found. The search view lists items of a chosen
 * category in pages of twelve. _Awake caches every child widget by hierarchy path, so every other
 * method assumes it has run and that those paths exist. Shared fields hold the shown item
 * (CurrentItem), a back-navigation stack (SelectedList), the search results and page, the
 * combine-into list, and the two field codes for the move buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System.Text;
using BlackSurvival.Model;

/// <summary>
/// The Ingame_Panel base supplies the static inst, SetOption, the fade values, isFading, getAlpha
/// and close that this panel relies on.
/// </summary>
public class Ingame_MakeItem : Ingame_Panel<Ingame_MakeItem>
{
	#region UI Object
	private Transform ThisTransform;
	private GameObject MakeParentObject;
	private GameObject SearchParentObject;
	private TweenAlpha MakeParentTween;
	private TweenAlpha SearchParentTween;
	
	private UILabel TitleLabel;
	
	/// <summary>
	/// The item shown in the detail area. Only SetupMainItem assigns it, and only with a non-null
	/// item. The make, target, debug and history methods all read it.
	/// </summary>
	private ItemData CurrentItem;
	private UILabel CurrentItemName;
	private UILabel CurrentItemPoint;
	private UILabel CurrentItemDescLabel;
	private GameObject CurrentItemDesc;
	private UILabel CurrentItemCompare;
	private UILabel CurrentItemAbilityLabel;
	private GameObject CurrentItemAbility;
	private GameObject CurrentItemAbilityIcon;
	private UISprite CurrentItemAbilitySprite;
	private UISprite CurrentItemMakeBtnSpr;
	private UILabel CurrentItemMakeBtnLabel;

	private UILabel DropTitleLabel;
	private UILabel DropDetailLabel;
	
	private UILabel HighRankLabel;
	private UITexture CurrentItemIcon;

	/// <summary>
	/// The tree has one top slot for the item, two middle slots for its two materials, and four
	/// bottom slots. Bottom 0–1 hold the materials of middle 0 and bottom 2–3 hold those of middle
	/// 1.
	/// </summary>
	private ItemSetObj TopItemSet;
	private ItemSetObj[] MiddleItemSet;
	private ItemSetObj[] BottomItemSet;

	private Transform DropDetailTransform;

	private GameObject NoMakeLabel;
	private GameObject NoHighRankLabel;

	// Make Tree Line
	private GameObject LineTop;
	private GameObject LineLeft;
	private GameObject LineRight;
	/// <summary>
	/// Each tree line set has a top stub plus two pairs of branches. SetupTree tints them on or off
	/// according to whether the items below are owned.
	/// </summary>
	private UISprite LineL_Top;
	private UISprite LineL_LeftMid;
	private UISprite LineL_LeftBot;
	private UISprite LineL_RightMid;
	private UISprite LineL_RightBot;
	
	private UISprite LineR_Top;
	private UISprite LineR_LeftMid;
	private UISprite LineR_LeftBot;
	private UISprite LineR_RightMid;
	private UISprite LineR_RightBot;

	private UISprite LineT_Top;
	private UISprite LineT_Left;
	private UISprite LineT_Right;
	
	/// <summary>
	/// One marker per bottom slot. It is shown when that bottom item has materials of its own,
	/// which this panel does not draw.
	/// </summary>
	private GameObject[] BotMore;

	/// <summary>
	/// Six pooled rows for the combine-into list. UIWrapContent recycles them as the list scrolls.
	/// </summary>
	private GameObject[] HighRankItems;

	private UIPanel HighRankPanel;
	private GameObject HighRankObject;
	private UIWrapContent HighRankContent;

	/// <summary>
	/// Wrappers over HighRankItems, kept at the same indexes, so wrapIndex in HighRankContents
	/// addresses both arrays alike.
	/// </summary>
	private HighRankInfo[] HighRankInfoList;

	// Search Parent
	private GameObject[] ItemTypes;
	private GameObject[] DropBtn;
	private UILabel[] lbDropPlace;
	private UILabel[] lbDropCount;

	private List<SearchItemInfo> SearchList;
	/// <summary>
	/// Twelve slots make up one search page. The page size used in the paging maths is this array's
	/// length.
	/// </summary>
	private SearchItemInfo[] SearchObjects;

	/// <summary>
	/// Items matching the current search filter. UpdateSearchListPage reads it directly, so it must
	/// be reassigned before UpdateUI is called.
	/// </summary>
	private List<ItemData> SearchResult;
	/// <summary>
	/// Page count for SearchResult. It is kept at 1 or more so the clamp in UpdateSearchListPage
	/// never produces a negative page.
	/// </summary>
	private int SearchMaxPage;
	private int SearchCurPage;
	private UIGrid PageCircleGrid;

	private GameObject[] Circle;
	private UISprite[] CircleObject;

	/// <summary>
	/// Field type codes behind the two drop-place buttons, set by the last SetupDropInfo call. They
	/// are 0 when the matching button is hidden.
	/// </summary>
	private int FirstMap;
	private int SecondMap;

	private UISprite ReturnBtn;
	/// <summary>
	/// Back-navigation history of previously shown items. It is pushed before each switch and
	/// popped by the return button.
	/// </summary>
	private Stack<ItemData> SelectedList;

	private ItemData TreeTop;
	/// <summary>
	/// Scratch arrays for materials read during SetupTree. The ci copies keep the values that end
	/// up in the slots, because TreeBot is overwritten when the right branch is read.
	/// </summary>
	private ItemData[] TreeMid;
	private ItemData[] TreeBot;

	private ItemData ciTreeTop;
	private ItemData ciTempItem;
	private ItemData[] ciTreeMid;
	private ItemData[] ciTreeBot;

	private string[] SplitName;

	/// <summary>
	/// Item and slot number parsed from the last clicked low or combine-into object name.
	/// </summary>
	private ItemData UiSelectItem;
	private int UiSelectNum;

	private StringBuilder strDropInfoBuilder;

	private SupplyBoxType spBox;
	private UIScrollView scrollhighRank;

	private UISprite[] searchParent_Btns;
	private UISprite spriteBtnTarget;	// 목표 버튼 회색 처리 
	private UILabel labelTarget;
	#endregion


	/// <summary>
	/// Current search filter. Both set to NONE means no category has been picked yet. In that case
	/// SetSelectedCategory falls back to the blade weapon type.
	/// </summary>
	private ItemType SelectType;
	private WeaponType SelectWpType;

	public TouchGesture.GestureSettings GestureSetting;
	private TouchGesture touch;

	private List<ItemData> ResultList;
	/// <summary>
	/// The ordered combine-into list that both the pooled rows and the click handler index into. It
	/// is replaced on each SetupHighRankList call.
	/// </summary>
	private List<ItemData> sortedSynthesizableItems;
	private int nMaxCount;

	/// <summary>
	/// Number of pooled combine-into rows. It matches the six entries created for HighRankItems and
	/// HighRankInfoList.
	/// </summary>
	private int MAX_COUNT = 6;

	/// <summary>
	/// Looks up every widget by its path under this panel. If any path is renamed in the scene, a
	/// null reference occurs here when the panel wakes.
	/// </summary>
	protected override void _Awake ()
	{
		this.SetOption (Options.Closable);
		
		// Shortens the base panel's fade-in to 0.17 seconds.
		FADE_IN_DURATION = 0.17f;
		
		ThisTransform = transform;
		TreeMid = new ItemData[2];
		TreeBot = new ItemData[4];

		ciTreeMid = new ItemData[2];
		ciTreeBot = new ItemData[4];

		TitleLabel = ThisTransform.FindChild ("TitleLabel").GetComponent<UILabel> ();

		MakeParentObject = ThisTransform.FindChild ("MakeParent").gameObject;
		HighRankObject = ThisTransform.FindChild ("MakeParent/HighRank").gameObject;
		scrollhighRank = ThisTransform.FindChild ("MakeParent/HighRank").GetComponent<UIScrollView> ();

		SearchParentObject = ThisTransform.FindChild ("SearchParent").gameObject;

		MakeParentTween = MakeParentObject.GetComponent<TweenAlpha> ();
		SearchParentTween =  SearchParentObject.GetComponent<TweenAlpha> ();

		searchParent_Btns = new UISprite[4];
		for (int i = 0; i < 4; i++)
		{
			// Names are built with a 1-based, two-character index. i = 0 gives "BigType_01" and i
			// = 3 gives "BigType_04".
			searchParent_Btns[i] = SearchParentObject.transform.FindChild(string.Format("BigType_0{0}", i+1)).GetComponent<UISprite>();
		}

		SelectedList = new Stack<ItemData> ();

		ReturnBtn = ThisTransform.FindChild ("MakeParent/Return").GetComponent<UISprite> ();

		CurrentItemName = ThisTransform.FindChild ("MakeParent/CurrentItem/Name/Label_Name").GetComponent<UILabel> ();
		CurrentItemPoint = ThisTransform.FindChild ("MakeParent/CurrentItem/Name/Label_Point").GetComponent<UILabel> ();
		CurrentItemCompare = ThisTransform.FindChild ("MakeParent/CurrentItem/Name/Label_Compare").GetComponent<UILabel> ();
		CurrentItemDesc = ThisTransform.FindChild ("MakeParent/CurrentItem/ItemDesc").gameObject;
		CurrentItemDescLabel = ThisTransform.FindChild ("MakeParent/CurrentItem/ItemDesc/Label_Item").GetComponent<UILabel> ();
		CurrentItemAbilityIcon = ThisTransform.FindChild ("MakeParent/CurrentItem/AbilityIcon").gameObject;
		CurrentItemAbilitySprite = ThisTransform.FindChild ("MakeParent/CurrentItem/AbilityIcon").GetComponent<UISprite> ();
		CurrentItemAbility = ThisTransform.FindChild ("MakeParent/CurrentItem/AbilityDesc").gameObject;
		CurrentItemAbilityLabel = ThisTransform.FindChild ("MakeParent/CurrentItem/AbilityDesc/Label_Ability").GetComponent<UILabel> ();
		CurrentItemIcon = ThisTransform.FindChild ("MakeParent/CurrentItem/ItemSet/Tx_Icon").GetComponent<UITexture> ();
		CurrentItemMakeBtnSpr = ThisTransform.FindChild("MakeParent/CurrentItem/Btn_Make").GetComponent<UISprite>();
		CurrentItemMakeBtnLabel = ThisTransform.FindChild("MakeParent/CurrentItem/Btn_Make/Label_Produce").GetComponent<UILabel>();

		HighRankLabel = ThisTransform.FindChild ("MakeParent/HighRank_Label").GetComponent<UILabel> ();

		DropTitleLabel = ThisTransform.FindChild ("MakeParent/DropInfo/Label_Drop").GetComponent<UILabel> ();
		DropDetailTransform = ThisTransform.FindChild ("MakeParent/DropInfo/Label_Detail");
		DropDetailLabel = DropDetailTransform.GetComponent<UILabel> ();
		DropBtn = new GameObject[2];
		DropBtn [0] = ThisTransform.FindChild ("MakeParent/DropInfo/Place_1").gameObject;
		DropBtn [1] = ThisTransform.FindChild ("MakeParent/DropInfo/Place_2").gameObject;
		lbDropPlace = new UILabel[2];
		lbDropPlace [0] = ThisTransform.FindChild ("MakeParent/DropInfo/Place_1/Label_Place").GetComponent<UILabel> ();
		lbDropPlace [1] = ThisTransform.FindChild ("MakeParent/DropInfo/Place_2/Label_Place").GetComponent<UILabel> ();
		lbDropCount = new UILabel[2];
		lbDropCount [0] = ThisTransform.FindChild ("MakeParent/DropInfo/Place_1/Label_Count").GetComponent<UILabel> ();
		lbDropCount [1] = ThisTransform.FindChild ("MakeParent/DropInfo/Place_2/Label_Count").GetComponent<UILabel> ();


		TopItemSet = new ItemSetObj (ThisTransform.FindChild ("MakeParent/MakeTree/Top_ItemSet"));
		MiddleItemSet = new ItemSetObj[2];
		MiddleItemSet [0] = new ItemSetObj (ThisTransform.FindChild ("MakeParent/MakeTree/Middle_ItemSet_1"));
		MiddleItemSet [1] = new ItemSetObj (ThisTransform.FindChild ("MakeParent/MakeTree/Middle_ItemSet_2"));

		BottomItemSet = new ItemSetObj[4];
		BottomItemSet [0] = new ItemSetObj (ThisTransform.FindChild ("MakeParent/MakeTree/Bottom_ItemSet_1"));
		BottomItemSet [1] = new ItemSetObj (ThisTransform.FindChild ("MakeParent/MakeTree/Bottom_ItemSet_2"));
		BottomItemSet [2] = new ItemSetObj (ThisTransform.FindChild ("MakeParent/MakeTree/Bottom_ItemSet_3"));
		BottomItemSet [3] = new ItemSetObj (ThisTransform.FindChild ("MakeParent/MakeTree/Bottom_ItemSet_4"));

		// Make Tree Line
		LineTop = ThisTransform.FindChild ("MakeParent/MakeTree/LineSet/Top").gameObject;
		LineLeft = ThisTransform.FindChild ("MakeParent/MakeTree/LineSet/Left").gameObject;
		LineRight = ThisTransform.FindChild ("MakeParent/MakeTree/LineSet/Right").gameObject;

		LineL_Top =LineLeft.transform.FindChild ("Line_Top").GetComponent<UISprite> ();
		LineL_LeftMid = LineLeft.transform.FindChild ("Line_LeftMid").GetComponent<UISprite> ();
		LineL_LeftBot = LineLeft.transform.FindChild ("Line_LeftBot").GetComponent<UISprite> ();
		LineL_RightMid = LineLeft.transform.FindChild ("Line_RightMid").GetComponent<UISprite> ();
		LineL_RightBot = LineLeft.transform.FindChild ("Line_RightBot").GetComponent<UISprite> ();

		LineR_Top = LineRight.transform.FindChild ("Line_Top").GetComponent<UISprite> ();
		LineR_LeftMid = LineRight.transform.FindChild ("Line_LeftMid").GetComponent<UISprite> ();
		LineR_LeftBot = LineRight.transform.FindChild ("Line_LeftBot").GetComponent<UISprite> ();
		LineR_RightMid = LineRight.transform.FindChild ("Line_RightMid").GetComponent<UISprite> ();
		LineR_RightBot = LineRight.transform.FindChild ("Line_RightBot").GetComponent<UISprite> ();

		LineT_Top = LineTop.transform.FindChild ("Line_Top").GetComponent<UISprite> ();
		LineT_Left = LineTop.transform.FindChild ("Line_Left").GetComponent<UISprite> ();
		LineT_Right = LineTop.transform.FindChild ("Line_Right").GetComponent<UISprite> ();


		NoMakeLabel = ThisTransform.FindChild ("MakeParent/MakeTree/Label_NoMake").gameObject;
		NoHighRankLabel = ThisTransform.FindChild ("MakeParent/Label_NoHighRank").gameObject;
		BotMore = new GameObject[4];
		BotMore [0] = ThisTransform.FindChild ("MakeParent/MakeTree/More/More_01").gameObject;
		BotMore [1] = ThisTransform.FindChild ("MakeParent/MakeTree/More/More_02").gameObject;
		BotMore [2] = ThisTransform.FindChild ("MakeParent/MakeTree/More/More_03").gameObject;
		BotMore [3] = ThisTransform.FindChild ("MakeParent/MakeTree/More/More_04").gameObject;

		HighRankItems = new GameObject[6];
		HighRankItems [0] = ThisTransform.FindChild ("MakeParent/HighRank/Grid/HighRankItem_1").gameObject;
		HighRankItems [1] = ThisTransform.FindChild ("MakeParent/HighRank/Grid/HighRankItem_2").gameObject;
		HighRankItems [2] = ThisTransform.FindChild ("MakeParent/HighRank/Grid/HighRankItem_3").gameObject;
		HighRankItems [3] = ThisTransform.FindChild ("MakeParent/HighRank/Grid/HighRankItem_4").gameObject;
		HighRankItems [4] = ThisTransform.FindChild ("MakeParent/HighRank/Grid/HighRankItem_5").gameObject;
		HighRankItems [5] = ThisTransform.FindChild ("MakeParent/HighRank/Grid/HighRankItem_6").gameObject;


		SearchResult = new List<ItemData> ();
		// Twelve search slots. The format {0:00} pads the number, so slot i = 0 is found at
		// "SearchItem_01" and i = 11 at "SearchItem_12".
		SearchObjects = new SearchItemInfo [12];
		string objName = string.Empty;
		PageCircleGrid = ThisTransform.FindChild ("SearchParent/SearchList/Grid").GetComponent<UIGrid> ();
		for (int i = 0; i < SearchObjects.Length; i++)
		{
			objName = string.Format ("SearchParent/SearchList/Grid/SearchItem_{0:00}", (i + 1));
			SearchObjects [i] = new SearchItemInfo (ThisTransform.FindChild (objName));
		}

		// Six page indicator circles. UpdateUI shows one per page, up to six.
		Circle = new GameObject[6];
		for (int i = 0; i < Circle.Length; i++)
			Circle [i] = ThisTransform.FindChild (string.Format("SearchParent/SearchList/Pages/Circle_{0:00}", (i+1))).gameObject;

		CircleObject = new UISprite[6];
		for (int i = 0; i < Circle.Length; i++)
			CircleObject [i] = Circle [i].GetComponent<UISprite> ();

		// Start state: one empty page, with page 0 selected.
		SearchMaxPage = 1;
		SearchCurPage = 0;

		HighRankPanel = ThisTransform.FindChild ("MakeParent/HighRank").GetComponent<UIPanel> ();
		HighRankContent = ThisTransform.FindChild ("MakeParent/HighRank/Grid").GetComponent<UIWrapContent> ();
		HighRankInfoList = new HighRankInfo[6];
		HighRankInfoList [0] = new HighRankInfo (HighRankItems [0]);
		HighRankInfoList [1] = new HighRankInfo (HighRankItems [1]);
		HighRankInfoList [2] = new HighRankInfo (HighRankItems [2]);
		HighRankInfoList [3] = new HighRankInfo (HighRankItems [3]);
		HighRankInfoList [4] = new HighRankInfo (HighRankItems [4]);
		HighRankInfoList [5] = new HighRankInfo (HighRankItems [5]);


		SearchList = new List<SearchItemInfo> ();

		// Checkbox groups in the order weapon, armor, food, miscellany. setToggleBox treats this
		// order as its 1-based category number minus one.
		ItemTypes = new GameObject[4];
		ItemTypes [0] = ThisTransform.FindChild ("SearchParent/Check_Weapon").gameObject;
		ItemTypes [1] = ThisTransform.FindChild ("SearchParent/Check_Armor").gameObject;
		ItemTypes [2] = ThisTransform.FindChild ("SearchParent/Check_Food").gameObject;
		ItemTypes [3] = ThisTransform.FindChild ("SearchParent/Check_Miscellany").gameObject;


		// 검색탭 버튼 Gray set
		SetButtonGray (0);

		spriteBtnTarget = ThisTransform.FindChild ("MakeParent/CurrentItem/Btn_Target").GetComponent<UISprite> ();
		labelTarget = ThisTransform.FindChild ("MakeParent/CurrentItem/Btn_Target/Label_Target").GetComponent<UILabel> ();
	}

	/// <summary>
	/// Empties the history and drops the icon textures when the panel closes, so the next open
	/// starts without stale entries.
	/// </summary>
	protected override void OnClosed()
	{
		OnClearSelectedList();
		OnClearAllItemTexture();
	}

	/// <summary>
	/// Works only in debug builds, and only when an item is shown and a socket exists. It sends the
	/// current item's code to Ingame_Socket.FreeFieldItem.
	/// </summary>
	public void FreeFieldItem(){

		if(Debug.isDebugBuild == false)
		{
			return;
		}

		if(CurrentItem != null && Ingame_Socket.Instance != null){
			Ingame_Socket.Instance.FreeFieldItem(CurrentItem.code);
		}
	}


	/// <summary>
	/// The category number comes from the clicked object's name. For example, "BigType_03" splits
	/// into "BigType" and "03", which gives 3. If the parse fails, itemType stays 0: setToggleBox
	/// then hides every group and SetButtonGray(-1) grays every button.
	/// </summary>
	public void SetupItemDetailType(GameObject _Target)
	{
		string[] objName = _Target.name.Split ('_');
		int itemType = 0;
		int.TryParse (objName [1], out itemType);

		ArchLogger.Log ("[SetupItemDetailType] " + itemType);

		setToggleBox (itemType, false);
		SetButtonGray (itemType-1);
	}

	/// <summary>
	/// Leaves exactly one button in color when select is 0–3. Any other value grays all four.
	/// </summary>
	private void SetButtonGray(int select)
	{
		for (int i = 0; i < 4; i++) 
		{
			if(i == select){
				searchParent_Btns[i].GrayScale(false);
			}else{
				searchParent_Btns[i].GrayScale(true);
			}
		}
	}

	/// <summary>
	/// selectedItemIdex is 1-based. Only the matching checkbox group is activated and the rest are
	/// hidden.
	/// </summary>
	private void setToggleBox(int selectedItemIdex, bool initToggle)
	{
		
		for (int i = 0; i < 4; i++) 
		{
			if(i == selectedItemIdex-1)
			{
				ItemTypes[i].SetActive(true);
				for( int j = 0; j < ItemTypes[i].transform.childCount; ++j )
				{
					// With initToggle, the first checkbox of the group is checked and the others
					// are cleared.
					if(initToggle)
					{
						if(j == 0)
						{
							ItemTypes[i].transform.GetChild (j).GetComponentInChildren <UIToggle> ().Set(true);																			
						}
						else
						{
							ItemTypes[i].transform.GetChild (j).GetComponentInChildren <UIToggle> ().Set(false);													
						}
					}
					else
					{
						// Otherwise each checkbox's current state is replayed through
						// ToggleCheckBox. Unchecked ones are ignored there, so the group's checked
						// filter runs again. If several are checked, the last one's search is what
						// remains.
						ToggleCheckBox(ItemTypes[i].transform.GetChild (j).GetComponentInChildren <UIToggle> ().transform.parent.name, 
						               ItemTypes[i].transform.GetChild (j).GetComponentInChildren <UIToggle> ().value);					
					}
				}
			}
			else
			{
				ItemTypes[i].SetActive(false);
			}
		}
		// 타입에 따라서 체크박스가 바뀌도록 구현
	}
	
	public void SetCheckBox(GameObject _Selected, bool _Flag)
	{
		SoundManager.Instance.PlaySoundFX (SoundFXType.UI_BTN);
		ToggleCheckBox (_Selected.transform.name, _Flag);
	}
	
	/// <summary>
	/// _Name must have at least three parts separated by underscores. The second part is the
	/// category and the third is a number. For example, "X_Weapon_12" gives category "Weapon" and
	/// number 12.
	/// </summary>
	public void ToggleCheckBox(string _Name, bool _Value)
	{
		// OnChange만 체크하기.
		if(_Value == false) return;
		
		string[] objNames = _Name.Split('_');
		int temp = 0;
		int.TryParse (objNames [2], out temp);
		
		// Both filters are reset first, so only one of the two is ever set. An unknown category
		// leaves both at NONE.
		SelectType = ItemType.NONE;
		SelectWpType = WeaponType.NONE;

		switch (objNames [1])
		{
		case "Weapon":
			// In the weapon group, number 12 selects the trap item type. Any other number is cast
			// to a weapon type.
			if(temp == 12)	SelectType = ItemType.TRAP;
			else			SelectWpType = (WeaponType)temp;
			break;
		case "Armor":
			SelectType = (ItemType)temp;
			break;
		case "Food":
			SelectType = (ItemType)temp;
			break;
		case "Miscellany":
			SelectType = (ItemType)temp;
			break;
		default:
			break;
		}
		
		SearchResult.Clear();
		// Replaces the result list with a fresh query and then redraws from page 0.
		SearchResult = GameDB.item.FindItemsByTypes(SelectType, SelectWpType);
		UpdateUI(SearchResult);
	}
	
	/// <summary>
	/// Computes the page count by ceiling division over the twelve slots, shows one circle per
	/// page, and jumps to page 0.
	/// </summary>
	private void UpdateUI(List<ItemData> _Items)
	{


		if(_Items.Count > 0)
		{
			// Worked example: 25 items give 25 / 12 = 2 with a remainder of 1, so 3 pages. 24
			// items give exactly 2 pages.
			SearchMaxPage = _Items.Count / SearchObjects.Length;
			if(_Items.Count % SearchObjects.Length != 0)
				SearchMaxPage ++;
			
			
			for (int i = 0; i < Circle.Length; i++)
			{
				if(SearchMaxPage <= i)	Circle[i].SetActive(false);
				else					Circle[i].SetActive(true);
			}
			
			// The grid is repositioned after circles are toggled so the visible circles close up.
			PageCircleGrid.Reposition();
			
			SearchCurPage = 0;
			UpdateSearchListPage(0);
			
		}
		else
		{
			// With no results there is one empty page. All circles are hidden and all twelve slots
			// are cleared.
			SearchMaxPage = 1;
			for (int i = 0; i < Circle.Length; i++)
				Circle[i].SetActive(false);
			SearchCurPage = 0;
			UpdateSearchListPage(0);
		}
		
	}
	
	/// <summary>
	/// 검색리스트 다음페이지
	/// </summary>
	private void SearchNextPage ()
	{ 
		if (SearchParentTween.value != 1)
		{
			return;
		}
		
		UpdateSearchListPage(SearchCurPage + 1);
	}
	
	/// <summary>
	/// 검색 리스트의 이전페이지
	/// </summary>
	private void SearchBeforePage ()
	{
		// Same guard as SearchNextPage. The clamp in UpdateSearchListPage stops this at page 0.
		if (SearchParentTween.value != 1)
		{
			return;
		}
		
		UpdateSearchListPage(SearchCurPage - 1);
	}
	
	// 2015 0312 change searchlist size. 12 items
	private void UpdateSearchListPage(int _Page)
	{
		if(_Page < 0) _Page = 0;
		if(SearchMaxPage <= _Page) _Page = SearchMaxPage-1;
		
		SearchCurPage = _Page;
		
		// Update Circle Select
		for (int i = 0; i < CircleObject.Length; i++)
		{
			// The selected circle gets the _02 sprite and all others get _01.
			if(i == SearchCurPage)
				CircleObject [i].spriteName = "Ingame_Create_Search_Icon_Page_02";
			else
				CircleObject [i].spriteName = "Ingame_Create_Search_Icon_Page_01";
		}
		
		for (int i = 0; i < SearchObjects.Length; i++)
		{
			// Slot i shows result i + 12 × page. On page 1, slot 0 shows result 12. Slots past the
			// end get null, which hides them.
			if(i + SearchObjects.Length * _Page < SearchResult.Count)
				SearchObjects [i].SetupInfo (SearchResult[i + SearchObjects.Length * _Page]);
			else 
				SearchObjects [i].SetupInfo (null);		
		}
	}

    /// <summary>
    /// Creates the swipe detector object once and reuses it. The swipe coroutine is restarted on
    /// every open, with the first callback going forward a page and the second going back.
    /// </summary>
    protected override void OnOpen()
    {

		GestureSetting.maxSwipeTime = 3;

		if(touch == null)
		{
			GameObject go = new GameObject("TouchGesture");
			touch = go.AddComponent<TouchGesture>();
		}

		StartCoroutine(touch.CheckHorizontalSwipes(
			() => {
				this.SearchNextPage();
			},
			() => {
				this.SearchBeforePage();
			}));
    }


	/// <summary>
	/// true shows the search view, and false shows the make view. Both tweens always play in the
	/// same direction, so the two views fade in step.
	/// </summary>
	public void SetActiveMakeOrSearch(bool isSearchPanel)
	{
		if(isSearchPanel)
		{
			// Runs before the fade so the list is filled with the remembered category as it
			// appears.
			SetSelectedCategory();
			MakeParentTween.PlayReverse();
			SearchParentTween.PlayReverse();				
		}
		else
		{
			MakeParentTween.PlayForward();
			SearchParentTween.PlayForward();	
			// Leaving search drops the search slot textures and resets the title to the default
			// localized prompt.
			OnClearSearchItemListTexture();
			SetTitleText(LocalizationDB.Dynamic("뭔가 만들어 볼 수 있을 것 같은데..."));
		}			
	}

	/// <summary>
	/// 카테고리 선택한것을 유지함 
	/// </summary>
	private void SetSelectedCategory()
	{
		if(SelectType == ItemType.NONE && SelectWpType == WeaponType.NONE)
		{
			SelectWpType = WeaponType.BLADE;
			ItemTypes[0].SetActive(true);
		}

		SearchResult = GameDB.item.FindItemsByTypes(SelectType,SelectWpType);
		UpdateUI(SearchResult);
	}	
		
	/// <summary>
	/// Refreshes all four make-view areas for one item. It does not push history, so callers call
	/// EnqueueItem first when they want the return button to come back here.
	/// </summary>
	public void SetupAllMakeInfo(ItemData itemData)
	{
		SetupMainItem(itemData);
		SetupTree(itemData);
		SetupHighRankList(itemData);
		SetupDropInfo(itemData);
	}
	
	/// <summary>
	/// Rebuilds the whole tree with itemData at the top. It is also called on its own when a bottom
	/// or combine-into item becomes the new top.
	/// </summary>
	public void SetupTree(ItemData itemData)
	{
		ciTempItem = itemData;
		TopItemSet.ClearItem();
		for (int i = 0; i < MiddleItemSet.Length; i++)
			MiddleItemSet [i].ClearItem ();
		for (int i = 0; i < BottomItemSet.Length; i++)
			BottomItemSet [i].ClearItem ();
		
		// The make area is inactive while the slots are rebuilt and is reactivated at the end of
		// this method.
		MakeParentObject.SetActive (false);
		
		////////////////////////////
		
		TopItemSet.SetupInfo(itemData);
		
		if( Ingame.inst.player.inventory.HaveItem(itemData.code) )
		{
			TopItemSet.SetActiveHave( true );
		}
		else
		{
			TopItemSet.SetActiveHave( false );
		}
		
		// The top slot always takes focus after a rebuild.
		TreeFocus (1);
		
		// Only items for which IsHighRankItem is true have their two materials read. Otherwise the
		// no-make label is shown and everything below the top is hidden.
		if (itemData.IsHighRankItem ())
		{
			NoMakeLabel.SetActive (false);

			TreeMid [0] = itemData.GetMaterialData1 ();
			TreeMid [1] = itemData.GetMaterialData2 ();

			// The top slot is in color only when HaveItemMaterialInInventory reports its materials
			// as held.
			if(Ingame_Basic.inst.HaveItemMaterialInInventory(itemData, true))
			{
				TopItemSet.SetGray(false);
			}
			else
			{
				TopItemSet.SetGray(true);
			}
			
			ciTreeMid [0] = TreeMid [0];
			ciTreeMid [1] = TreeMid [1];

			MiddleItemSet [0].SetupInfo (ciTreeMid [0]);
			MiddleItemSet [1].SetupInfo (ciTreeMid [1]);

			// A side line turns on when HaveItemAll is true for that material. The top line turns
			// on only when both middle "have" markers are on.
			if(Ingame_Basic.inst.HaveItemAll(TreeMid [0].code) == true)
			{
				LineT_Left.color = GlobalConfig.color32_MakeLineOn;
				MiddleItemSet [0].SetActiveHave(true);
			}
			else
			{
				LineT_Left.color = GlobalConfig.color32_MakeLineOff;
				MiddleItemSet [0].SetActiveHave(false);
			}
			
			if(Ingame_Basic.inst.HaveItemAll(TreeMid [1].code) == true)
			{
				LineT_Right.color = GlobalConfig.color32_MakeLineOn;
				MiddleItemSet [1].SetActiveHave(true);
			}
			else
			{
				LineT_Right.color = GlobalConfig.color32_MakeLineOff;
				MiddleItemSet [1].SetActiveHave(false);
			}
			
			if(MiddleItemSet [0].GetActiveHave() == true && MiddleItemSet [1].GetActiveHave() == true)
			{
				LineT_Top.color = GlobalConfig.color32_MakeLineOn;
			}
			else
			{
				LineT_Top.color = GlobalConfig.color32_MakeLineOff;
			}
			
			MiddleItemSet [0].SetActive (true);
			MiddleItemSet [1].SetActive (true);
			LineTop.SetActive (true);

			// Expands the left branch only when middle 0 itself has materials. Otherwise middle 0
			// is grayed and its two bottom slots, markers and lines are hidden.
			if (ciTreeMid [0].IsHighRankItem ()) {

				TreeBot [0] = ciTreeMid [0].GetMaterialData1 ();
				TreeBot [1] = ciTreeMid [0].GetMaterialData2 ();

				// Middle 0 stays in color only if its own materials are held.
				if(Ingame_Basic.inst.HaveItemMaterialInInventory(ciTreeMid[0], true))
				{
					MiddleItemSet [0].SetGray(false);
				}
				else
				{
					MiddleItemSet [0].SetGray(true);
				}

				ciTreeBot [0] = TreeBot [0];
				ciTreeBot [1] = TreeBot [1];

				BottomItemSet [0].SetupInfo (ciTreeBot [0]);
				BottomItemSet [1].SetupInfo (ciTreeBot [1]);


				// Each bottom material tints its own branch (mid and bottom segment) and sets its
				// "have" marker. LineL_Top needs both markers.
				if(Ingame_Basic.inst.HaveItemAll(TreeBot [0].code) == true)
				{
					LineL_LeftMid.color = GlobalConfig.color32_MakeLineOn;
					LineL_LeftBot.color = GlobalConfig.color32_MakeLineOn;
					BottomItemSet [0].SetActiveHave(true);
				}
				else
				{
					LineL_LeftMid.color = GlobalConfig.color32_MakeLineOff;
					LineL_LeftBot.color = GlobalConfig.color32_MakeLineOff;
					BottomItemSet [0].SetActiveHave(false);
				}
				
				if(Ingame_Basic.inst.HaveItemAll(TreeBot [1].code) == true)
				{
					LineL_RightMid.color = GlobalConfig.color32_MakeLineOn;
					LineL_RightBot.color = GlobalConfig.color32_MakeLineOn;
					BottomItemSet [1].SetActiveHave(true);
				}
				else
				{
					LineL_RightMid.color = GlobalConfig.color32_MakeLineOff;
					LineL_RightBot.color = GlobalConfig.color32_MakeLineOff;
					BottomItemSet [1].SetActiveHave(false);
				}
				
				if(BottomItemSet [0].GetActiveHave() == true && BottomItemSet [1].GetActiveHave() == true)
				{
					LineL_Top.color = GlobalConfig.color32_MakeLineOn;
				}
				else
				{
					LineL_Top.color = GlobalConfig.color32_MakeLineOff;
				}
				
				
				// A bottom slot is grayed unless HaveItemMaterialInInventory is true for that
				// bottom item.
				if(Ingame_Basic.inst.HaveItemMaterialInInventory(ciTreeBot[0], true))
				{
					BottomItemSet [0].SetGray(false);
				}
				else
				{
					BottomItemSet [0].SetGray(true);
				}


				if(Ingame_Basic.inst.HaveItemMaterialInInventory(ciTreeBot[1], true))
				{
					BottomItemSet [1].SetGray(false);
				}
				else
				{
					BottomItemSet [1].SetGray(true);
				}

				BottomItemSet [0].SetActive (true);
				BottomItemSet [1].SetActive (true);
				LineLeft.SetActive (true);
	
				// The "more" marker appears when the bottom item has materials of its own, because
				// a fourth level is not drawn.
				if (ciTreeBot [0].IsHighRankItem ()) {
					BotMore [0].SetActive (true);
				} else {
					BotMore [0].SetActive (false);
				}
	
				if (ciTreeBot [1].IsHighRankItem ()) {
					BotMore [1].SetActive (true);
				} else {
					BotMore [1].SetActive (false);
				}
	

			} 
			else 
			{
				MiddleItemSet [0].SetGray(true);
				BottomItemSet [0].SetActive (false);
				BottomItemSet [1].SetActive (false);
				BotMore [0].SetActive (false);
				BotMore [1].SetActive (false);
				LineLeft.SetActive (false);
			}
			// Right branch, mirroring the left. TreeBot[0..1] are reused as scratch here, and the
			// values kept for display go to ciTreeBot[2..3].
			if (ciTreeMid [1].IsHighRankItem ()) {

				TreeBot [0] = ciTreeMid [1].GetMaterialData1 ();
				TreeBot [1] = ciTreeMid [1].GetMaterialData2 ();


				if(Ingame_Basic.inst.HaveItemMaterialInInventory(ciTreeMid[1], true))
				{
					MiddleItemSet [1].SetGray(false);
				}
				else
				{
					MiddleItemSet [1].SetGray(true);
				}
				ciTreeBot [2] = TreeBot [0];
				ciTreeBot [3] = TreeBot [1];
				
				BottomItemSet [2].SetupInfo (ciTreeBot [2]);
				BottomItemSet [3].SetupInfo (ciTreeBot [3]);

				if(Ingame_Basic.inst.HaveItemAll(TreeBot [0].code) == true)
				{
					LineR_LeftMid.color = GlobalConfig.color32_MakeLineOn;
					LineR_LeftBot.color = GlobalConfig.color32_MakeLineOn;
					BottomItemSet [2].SetActiveHave(true);
				}
				else
				{
					LineR_LeftMid.color = GlobalConfig.color32_MakeLineOff;
					LineR_LeftBot.color = GlobalConfig.color32_MakeLineOff;
					BottomItemSet [2].SetActiveHave(false);
				}
				
				if(Ingame_Basic.inst.HaveItemAll(TreeBot [1].code) == true)
				{
					LineR_RightMid.color = GlobalConfig.color32_MakeLineOn;
					LineR_RightBot.color = GlobalConfig.color32_MakeLineOn;
					BottomItemSet [3].SetActiveHave(true);
				}
				else
				{
					LineR_RightMid.color = GlobalConfig.color32_MakeLineOff;
					LineR_RightBot.color = GlobalConfig.color32_MakeLineOff;
					BottomItemSet [3].SetActiveHave(false);
				}
				
				if(BottomItemSet [2].GetActiveHave() == true && BottomItemSet [3].GetActiveHave() == true)
				{
					LineR_Top.color = GlobalConfig.color32_MakeLineOn;
				}
				else
				{
					LineR_Top.color = GlobalConfig.color32_MakeLineOff;
				}
				
				
				if(Ingame_Basic.inst.HaveItemMaterialInInventory(ciTreeBot[2], true))
				{
					BottomItemSet [2].SetGray(false);
				}
				else
				{
					BottomItemSet [2].SetGray(true);
				}
				
				
				if(Ingame_Basic.inst.HaveItemMaterialInInventory(ciTreeBot[3], true))
				{
					BottomItemSet [3].SetGray(false);
				}
				else
				{
					BottomItemSet [3].SetGray(true);
				}
				BottomItemSet [2].SetActive (true);
				BottomItemSet [3].SetActive (true);
				LineRight.SetActive (true);
				
				if (ciTreeBot [2].IsHighRankItem ()) {
					BotMore [2].SetActive (true);
				} else {
					BotMore [2].SetActive (false);
				}
				
				if (ciTreeBot [3].IsHighRankItem ()) {
					BotMore [3].SetActive (true);
				} else {
					BotMore [3].SetActive (false);
				}

				
			} 
			else 
			{
				MiddleItemSet [1].SetGray(true);
				BottomItemSet [2].SetActive (false);
				BottomItemSet [3].SetActive (false);
				BotMore [2].SetActive (false);
				BotMore [3].SetActive (false);
				LineRight.SetActive (false);
			}
		} 
		else 
		{
			// Items without materials are shown grayed at the top. Every lower slot, "have"
			// marker, line and "more" marker is turned off.
			TopItemSet.SetGray(true);
			
			NoMakeLabel.SetActive (true);
			MiddleItemSet [0].SetActive (false);
			MiddleItemSet [1].SetActive (false);
			BottomItemSet [0].SetActive (false);
			BottomItemSet [1].SetActive (false);
			BottomItemSet [2].SetActive (false);
			BottomItemSet [3].SetActive (false);
			MiddleItemSet [0].SetActiveHave (false);
			MiddleItemSet [1].SetActiveHave (false);
			BottomItemSet [0].SetActiveHave (false);
			BottomItemSet [1].SetActiveHave (false);
			BottomItemSet [2].SetActiveHave (false);
			BottomItemSet [3].SetActiveHave (false);
			LineTop.SetActive (false);
			LineLeft.SetActive (false);
			LineRight.SetActive (false);
			BotMore [0].SetActive (false);
			BotMore [1].SetActive (false);
			BotMore [2].SetActive (false);
			BotMore [3].SetActive (false);
		}
		
		MakeParentObject.SetActive (true);
	}

	/// <summary>
	/// Fills the "where to find it" area. The first two places become buttons, and further places,
	/// random spawns, supply boxes and craft-only status become a text block.
	/// </summary>
	public void SetupDropInfo (ItemData itemData)
	{
		ciTempItem = itemData;
		
		DropTitleLabel.text = Korean.ReplaceJosa(LocalizationDB.StringFormat ("탐색: {0}(을)를 찾으려면...",ciTempItem.GetItemName()) );
		DropDetailLabel.text = string.Empty;
		
		FirstMap = 0;
		SecondMap = 0;
		
		// 지형 정보
		PlacedItemData placedData = GameDB.fieldType.FindPlacedItemData(itemData.code);
		// AtIndexExclude receives the game's restricted field types, so either entry can be null
		// even when placedData exists.
		PlacedItemData.Entry data1 = placedData != null ? placedData.AtIndexExclude(0, Ingame.inst.game.GetRestrictedFieldTypes()) : null;
		PlacedItemData.Entry data2 = placedData != null ? placedData.AtIndexExclude(1, Ingame.inst.game.GetRestrictedFieldTypes()) : null;
		
		if( placedData != null )
		{
			// With no usable entry, the text is centered and both buttons are hidden. With only
			// the first entry, the text moves left and one button is shown. Otherwise both buttons
			// are filled from data1 and data2.
			if( data1 == null && data2 == null )
			{
				DropDetailTransform.localPosition = GlobalConfig.posV3_DropDetail_Center;
				DropBtn [0].SetActive (false);
				DropBtn [1].SetActive (false);
				FirstMap = 0;
				SecondMap = 0;
			}
			else if(data1 != null && data2 == null)
			{
				DropDetailTransform.localPosition = GlobalConfig.posV3_DropDetail_Left;
				DropBtn [0].SetActive (true);
				DropBtn [1].SetActive (false);
				FirstMap = data1.fieldTypeCode;
				SecondMap = 0;
				lbDropPlace [0].text = string.Format ("{0}",data1.GetFieldName());
				// The count label is a localized format with the entry's count as {0}.
				lbDropCount [0].text = LocalizationDB.StringFormat("{0}개",data1.count);
			}
			else
			{
				DropDetailTransform.localPosition = GlobalConfig.posV3_DropDetail_Left;
				DropBtn [0].SetActive (true);
				DropBtn [1].SetActive (true);
				FirstMap = data1.fieldTypeCode;
				SecondMap = data2.fieldTypeCode;
				lbDropPlace [0].text = string.Format ("{0}",data1.GetFieldName());
				lbDropCount [0].text = LocalizationDB.StringFormat("{0}개",data1.count); 
				lbDropPlace [1].text = string.Format ("{0}",data2.GetFieldName());
				lbDropCount [1].text = LocalizationDB.StringFormat("{0}개",data2.count);
			}
		}
		else
		{
			DropDetailTransform.localPosition = GlobalConfig.posV3_DropDetail_Center;
			DropBtn [0].SetActive (false);
			DropBtn [1].SetActive (false);
		}
		
		List<string> dropPlaceNames = new List<string>();
		
		// Places from index 2 onward are only listed as text. For example, Count 4 adds indexes 2
		// and 3 if they are not excluded. Fewer than three places add nothing here.
		int placeCount = placedData != null ? placedData.Count : 0;
		if(placeCount > 2)
		{
			for(int i = 2; i < placeCount; i++)
			{
				PlacedItemData.Entry entry = placedData.AtIndexExclude(i, Ingame.inst.game.GetRestrictedFieldTypes());
				if(entry != null) dropPlaceNames.Add(entry.GetFieldName());
			}
		}
		
		// 무작위 위치
		if(itemData.randomQuantity > 0)
		{
			dropPlaceNames.Add ( LocalizationDB.Dynamic("무작위위치") );
		}
		
		// This local builder shadows the field of the same name, so each call starts from an empty
		// string.
		System.Text.StringBuilder strDropInfoBuilder = new System.Text.StringBuilder();
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		
		int count = dropPlaceNames.Count;
		
		if(count > 0)
		{
			// Joins the names with ", ". ["A", "B", "C"] becomes "A, B, C", with no separator
			// after the last name.
			for(int i=0;i<count; i++)
			{
				sb.Append(dropPlaceNames[i]);
				if(count > 1 && i != count-1)
				{
					sb.Append(", ");
				}
			}

			// The joined names fill {0} of a localized sentence. One sentence key is used for a
			// single name and a different one for several names.
			if(count > 1)
			{
				strDropInfoBuilder.Append(string.Format(LocalizationDB.Dynamic("에도 등장합니다."), sb.ToString()));
			}
			else
			{
				strDropInfoBuilder.Append(string.Format(LocalizationDB.Dynamic("에 등장합니다."), sb.ToString()));
			}
		}
		
		// A supply-box line takes precedence over the craft-only line. Either one starts on a new
		// line when earlier text exists.
		if(itemData.supplyBoxType != SupplyBoxType.NONE)
		{
			if(strDropInfoBuilder.Length > 0) strDropInfoBuilder.Append(System.Environment.NewLine);
			strDropInfoBuilder.Append( LocalizationDB.StringFormat ("{0}에서 {1:0.00}% 확률로 등장합니다",itemData.GetSupplyBoxName(),itemData.GetProbabilityFromBox()));
		}else if(itemData.IsHighRankItem() == true){
			if(strDropInfoBuilder.Length > 0) strDropInfoBuilder.Append(System.Environment.NewLine);
			strDropInfoBuilder.Append( LocalizationDB.Dynamic ("제작으로만 만들수 있습니다"));
		}
		
		DropDetailLabel.text = strDropInfoBuilder.ToString();
	}

	// Make Item Info////////
	public void SetupMainItem(ItemData itemData)
	{
		if (itemData != null)
		{
			CurrentItem = itemData;
			CurrentItemName.text = itemData.GetItemName ();
			CurrentItemPoint.text = itemData.GetCompletePoint ();
			CurrentItemDescLabel.text = itemData.GetItemDesc ();
			CurrentItemCompare.text = CompareEquipedItem (itemData);
			CurrentItemAbilityLabel.text = itemData.GetItemSpecialtyDesc ();
			// The icon is cleared before the new texture is assigned.
			if (CurrentItemIcon != null)
				CurrentItemIcon.mainTexture = null;

			if (itemData != null) {
				CurrentItemIcon.mainTexture = itemData.GetIconTexture();
			} else {
				CurrentItemIcon.mainTexture = null;
			}

			// Both description pop-ups are collapsed whenever the shown item changes.
			SetActiveItemDesc (false);
			SetActiveAbilityDesc (false);

			if (itemData.itemSpecialty == ItemSpecialty.NONE) {
				CurrentItemAbilityIcon.SetActive (false);
			} 
			else 
			{
				CurrentItemAbilityIcon.SetActive (true);
				// When the item has a specialty, the ability label is rewritten as "name:desc",
				// replacing the plain description set above.
				CurrentItemAbilityLabel.text = string.Format ("{0}:{1}", itemData.GetItemSpecialtyName (), itemData.GetItemSpecialtyDesc ());
				CurrentItemAbilitySprite.spriteName = itemData.GetItemSpecialtyIcon ();
			}

			// The make button's label and gray state are set only when an Ingame_Basic instance
			// exists. Otherwise they keep their previous state.
			if(Ingame_Basic.inst != null)
			{
				CurrentItemMakeBtnLabel.text = LocalizationDB.Dynamic ("제작");
				if(Ingame_Basic.inst.HaveItemMaterialInInventory(itemData, true))
				{
					SetGrayMakeButtn(false);
				}
				else
				{
					SetGrayMakeButtn(true);
				}
			}

			// The target button reflects whether the navigator already targets this item.
			if (MonoBehaviourInstance<Ingame_TreeNavigator>.inst != null) 
			{
				if (MonoBehaviourInstance<Ingame_TreeNavigator>.inst.IsTarget(itemData.code)) 
				{
					SetNavigatorTargetButton(true);
				} 
				else 
				{
					SetNavigatorTargetButton(false);
				}
			}
		}
	}

	/// <summary>
	/// Graying also disables the button's Collider2D, so a grayed make button cannot be clicked.
	/// </summary>
	private void SetGrayMakeButtn(bool isGray)
	{
		CurrentItemMakeBtnSpr.GetComponent<Collider2D>().enabled	= !isGray;
		CurrentItemMakeBtnSpr.GrayScale(isGray);
	}

	/// <summary>
	/// An item that is already the target shows the grayed button with the current-target label.
	/// Any other item shows the colored set-target label.
	/// </summary>
	private void SetNavigatorTargetButton(bool isTarget)
	{
		if (isTarget) 
		{
			spriteBtnTarget.GrayScale(true);
			labelTarget.text = LocalizationDB.Dynamic ("현재 목표");
		} 
		else 
		{
			spriteBtnTarget.GrayScale(false);
			labelTarget.text = LocalizationDB.Dynamic ("목표 설정");
		}
	}

	/// <summary>
	/// Makes the shown item the navigator target, then closes Ingame_MainCollider. Nothing happens
	/// when no item is shown, no navigator exists, or the item is already the target.
	/// </summary>
	public void OnClickSelectTarget()
	{
		if (CurrentItem == null) 
		{
			ArchLogger.Error("[Ingame_MakeItem.OnClickSelectTarget] currentItem is null");
			return;
		}

		if (MonoBehaviourInstance<Ingame_TreeNavigator>.inst != null) 
		{
			if(MonoBehaviourInstance<Ingame_TreeNavigator>.inst.IsTarget(CurrentItem.code))
			{
				ArchLogger.Warning("[Ingame_MakeItem.OnClickSelectTarget] is same traget");
				return;
			}

			MonoBehaviourInstance<Ingame_TreeNavigator>.inst.OnClickTarget (CurrentItem.code);
			SetNavigatorTargetButton(true);
			MonoBehaviourInstance<Ingame_MainCollider>.inst.Close ();			
		}
	}



	/// <summary>
	/// These pairs report, set or flip the visibility of the description and ability pop-ups.
	/// </summary>
	public bool ItemDescOpened()
	{
		return CurrentItemDesc.activeSelf;
	}
	public void SetActiveItemDesc(bool _Flag)
	{ 		
		CurrentItemDesc.SetActive (_Flag);
	}
	
	private void ChangeActiveItemDesc()
	{
		SetActiveItemDesc (!CurrentItemDesc.activeSelf);
	}
	
	public bool AbilityDescOpened()
	{
		return CurrentItemAbility.activeSelf;
	}
	
	public void SetActiveAbilityDesc(bool _Flag)
	{
		CurrentItemAbility.SetActive (_Flag);
	}
	
	private void ChangeActiveAbilityDesc()
	{
		SetActiveAbilityDesc (!CurrentItemAbility.activeSelf);
	}
	
	/// <summary>
	/// Gives the localized stat name shown in the comparison line: attack for weapons, defense for
	/// the four protector types, and both for trinkets. Any other type gets an empty string.
	/// </summary>
	private string GetItemActiveTypeString(ItemType itemType)
	{
		ItemType type = itemType;
		
		switch(type)
		{
		case ItemType.WEAPON:
			return LocalizationDB.Dynamic ("공격력");
		case ItemType.ARM_PROTECTOR:
		case ItemType.CHEST_PROTECTOR:
		case ItemType.HEAD_PROTECTOR:
		case ItemType.LEG_PROTECTOR:
			return LocalizationDB.Dynamic ("방어력");
		case ItemType.TRINKET:
			return LocalizationDB.Dynamic ("공격/방어력");
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// Compares the selected item's active point with the item equipped in the same slot. The
	/// leading [RRGGBB] tag colors the line green for a gain, red for a loss, and white for no
	/// change.
	/// </summary>
	private string CompareEquipedItem (ItemData _SelectItem)
	{
		if (_SelectItem.IsEquipable ())
		{
			string str = string.Empty;
			ItemData itemData = null;
			BlackSurvival.Model.FieldItem fieldItem = Ingame.inst.player.GetEquipedFieldItem (_SelectItem.itemType);
			if (fieldItem != null)
				itemData = fieldItem.ItemData;
			
			string ActiveTypeString = GetItemActiveTypeString(_SelectItem.itemType);
			
			// Worked example: with nothing equipped and a selected value of 25, the line shows an
			// increase of 25. With 30 equipped, it shows a decrease of 5. With 20 equipped, it
			// shows an increase of 5.
			if(itemData == null)
			{
				str = LocalizationDB.StringFormat("[00B700]{1} {0} 증가", _SelectItem.GetActivePoint(), ActiveTypeString);
			}
			else if(itemData.GetActivePoint () > _SelectItem.GetActivePoint ())
			{
				str = LocalizationDB.StringFormat("[FF0000]{1} {0} 감소", itemData.GetActivePoint () - _SelectItem.GetActivePoint (), ActiveTypeString);
			}
			else if(itemData.GetActivePoint () < _SelectItem.GetActivePoint ())
			{
				str = LocalizationDB.StringFormat("[00B700]{1} {0} 증가", _SelectItem.GetActivePoint () - itemData.GetActivePoint (), ActiveTypeString);
			}
			else if(itemData.GetActivePoint () == _SelectItem.GetActivePoint ())
			{
				str = LocalizationDB.StringFormat("[FFFFFF]{1} 변화없음", itemData.GetActivePoint () - _SelectItem.GetActivePoint (), ActiveTypeString);
			}
			return str;
		}	
		// Items that cannot be equipped show no comparison.
		return string.Empty;
	}

	/// <summary>
	/// Builds the list of items this one can be combined into. Items whose materials are already
	/// held come first, then the rest, each group keeping its original order.
	/// </summary>
	public void SetupHighRankList (ItemData itemData)
	{
		HighRankLabel.text = Korean.ReplaceJosa( LocalizationDB.StringFormat("제작 : {0}(으)로 만들기",itemData.GetItemName()) );
		
		ItemData ReturnItem = null;
		ResultList = itemData.GetSynthesizableItems ();
		// Resets scrolling before refilling. The list is hidden, any leftover SpringPanel is
		// destroyed so it stops moving the panel, and the position and clip offset are restored so
		// the list starts at the top.
		HighRankObject.SetActive(false);
		HighRankContent.minIndex = 0;
		if(HighRankPanel.GetComponent<SpringPanel>() != null)
			DestroyImmediate(HighRankPanel.GetComponent<SpringPanel>());
		HighRankPanel.transform.localPosition = GlobalConfig.posV3_HighRankItem;
		HighRankPanel.clipOffset = GlobalConfig.offset_HighRankItem;
		
		List<ItemData> temp = new List<ItemData> ();
		if (ReturnItem != null) 
		{
			temp.Add(ReturnItem);
		}
		// Example: ResultList [A, B, C] with only C makeable gives [C, A, B]. The Contains checks
		// keep any entry from appearing twice.
		for (int i = 0; i < ResultList.Count; i++)
		{
			ItemData resItem = ResultList [i];
			if(Ingame_Basic.inst != null && Ingame_Basic.inst.HaveItemMaterialInInventory(resItem, true) && !temp.Contains(ResultList [i]))
			{
				temp.Add (ResultList [i]);
			}
		}
		for (int i = 0; i < ResultList.Count; i++)
		{
			if(!temp.Contains(ResultList [i]))
			{
				temp.Add (ResultList [i]);
			}
		}
		
		ShowHighRankList (temp);
	}
	
	/// <summary>
	/// Fills up to six pooled rows directly and hands later indexes to HighRankContents through the
	/// wrap content.
	/// </summary>
	public void ShowHighRankList(List<ItemData> items)
	{
		ArchLogger.Debug("[Ingame_MakeItem]  ShowHighRankList [HIGH RANK LIST COUNT] {0}", items.Count);
		sortedSynthesizableItems = items;
		nMaxCount = sortedSynthesizableItems.Count;
		if (nMaxCount > 0) 
		{
			NoHighRankLabel.SetActive(false);
			for (int i = 0; i < MAX_COUNT; i++)
			{
				if(i < nMaxCount)
				{
					HighRankItems[i].SetActive (true);
					// Each row is renamed after its list index, which OnClickHighRankItem later
					// parses back.
					HighRankInfoList [i].SetupName (i);
					HighRankInfoList [i].SetupInfo (sortedSynthesizableItems [i]);		
				}
				else
				{
					HighRankItems[i].SetActive (false);
				}
			}
			
			// Sets the highest index the wrap may scroll to. For 3 items, maxIndex becomes 3. For
			// 8 items, it becomes 7.
			if(nMaxCount < HighRankInfoList.Length)
			{
				HighRankContent.maxIndex = nMaxCount;
			}
			else
			{
				HighRankContent.maxIndex = nMaxCount-1;
			}
			HighRankContent.onInitializeItem = HighRankContents;
		} 
		else 
		{
			// With an empty list, the no-result label is shown and all six rows are hidden.
			NoHighRankLabel.SetActive(true);
			HighRankContent.maxIndex = 1;
			for (int i = 0; i < MAX_COUNT; i++)
			{
				HighRankItems[i].SetActive (false);
			}
		}

		// Reactivated here after SetupHighRankList hid it.
		HighRankObject.SetActive(true);
	}

	/// <summary>
	/// UIWrapContent callback for recycled rows. Negative indexes are ignored. The row is renamed
	/// to its list index so clicks map correctly, and indexes past the list end keep the row's
	/// previous content.
	/// </summary>
	void HighRankContents(GameObject go, int wrapIndex, int realIndex)
	{
		if (realIndex < 0)
			return;
		try{
			HighRankInfoList [wrapIndex].SetupName(realIndex);
			
			if(realIndex < sortedSynthesizableItems.Count)
			{
				HighRankInfoList [wrapIndex].SetupInfo (sortedSynthesizableItems [realIndex]);
			}
		}catch(System.Exception e)
		{
			// Any exception while filling a row is logged at debug level and swallowed, so
			// scrolling continues.
			ArchLogger.Debug("[HighRankContents] Exception :: " + e.ToString());
		}
	}

	/// <summary>
	/// Moves the focus frame to one slot: 1 = top, 2–3 = middle 0–1, 4–7 = bottom 0–3. Other values
	/// leave the focus unchanged.
	/// </summary>
	private void TreeFocus (int _Select)
	{
		switch (_Select)
		{
		case 1:
			TopItemSet.SetActiveFocus (true);
			MiddleItemSet [0].SetActiveFocus (false);
			MiddleItemSet [1].SetActiveFocus (false);
			BottomItemSet [0].SetActiveFocus (false);
			BottomItemSet [1].SetActiveFocus (false);
			BottomItemSet [2].SetActiveFocus (false);
			BottomItemSet [3].SetActiveFocus (false);
			break;
		case 2:
			TopItemSet.SetActiveFocus (false);
			MiddleItemSet [0].SetActiveFocus (true);
			MiddleItemSet [1].SetActiveFocus (false);
			BottomItemSet [0].SetActiveFocus (false);
			BottomItemSet [1].SetActiveFocus (false);
			BottomItemSet [2].SetActiveFocus (false);
			BottomItemSet [3].SetActiveFocus (false);
			break;
		case 3:
			TopItemSet.SetActiveFocus (false);
			MiddleItemSet [0].SetActiveFocus (false);
			MiddleItemSet [1].SetActiveFocus (true);
			BottomItemSet [0].SetActiveFocus (false);
			BottomItemSet [1].SetActiveFocus (false);
			BottomItemSet [2].SetActiveFocus (false);
			BottomItemSet [3].SetActiveFocus (false);
			break;
		case 4:
			TopItemSet.SetActiveFocus (false);
			MiddleItemSet [0].SetActiveFocus (false);
			MiddleItemSet [1].SetActiveFocus (false);
			BottomItemSet [0].SetActiveFocus (true);
			BottomItemSet [1].SetActiveFocus (false);
			BottomItemSet [2].SetActiveFocus (false);
			BottomItemSet [3].SetActiveFocus (false);
			break;
		case 5:
			TopItemSet.SetActiveFocus (false);
			MiddleItemSet [0].SetActiveFocus (false);
			MiddleItemSet [1].SetActiveFocus (false);
			BottomItemSet [0].SetActiveFocus (false);
			BottomItemSet [1].SetActiveFocus (true);
			BottomItemSet [2].SetActiveFocus (false);
			BottomItemSet [3].SetActiveFocus (false);
			break;
		case 6:
			TopItemSet.SetActiveFocus (false);
			MiddleItemSet [0].SetActiveFocus (false);
			MiddleItemSet [1].SetActiveFocus (false);
			BottomItemSet [0].SetActiveFocus (false);
			BottomItemSet [1].SetActiveFocus (false);
			BottomItemSet [2].SetActiveFocus (true);
			BottomItemSet [3].SetActiveFocus (false);
			break;
		case 7:
			TopItemSet.SetActiveFocus (false);
			MiddleItemSet [0].SetActiveFocus (false);
			MiddleItemSet [1].SetActiveFocus (false);
			BottomItemSet [0].SetActiveFocus (false);
			BottomItemSet [1].SetActiveFocus (false);
			BottomItemSet [2].SetActiveFocus (false);
			BottomItemSet [3].SetActiveFocus (true);
			break;
		}
	}

	/// <summary>
	/// Shows a tree slot's item in the detail areas without rebuilding the tree. The slot is
	/// identified by its parent's name. For example, "Middle_ItemSet_2" gives Depth 2, so
	/// MiddleItemSet[1] and focus 3. "Bottom_ItemSet_3" gives BottomItemSet[2] and focus 6.
	/// </summary>
	private void OnClickTreeItem(GameObject _Target)
	{
		string[] splitName = _Target.transform.parent.name.Split('_');
		
		ItemData itemData = null;
		int Depth = -1;
		switch (splitName [0])
		{
		case "Top":
			
			TopItemSet.SetActiveFocus(true);
			itemData = TopItemSet.GetItemData();
			TreeFocus(1);
			break;
		case "Middle":
			Depth = int.Parse(splitName[2]);
			
			itemData = MiddleItemSet[Depth-1].GetItemData();
			
			TreeFocus(1 + Depth);
			break;
		case "Bottom":
			
			Depth = int.Parse(splitName[2]);
			itemData = BottomItemSet[Depth-1].GetItemData();
			TreeFocus(3 + Depth);
			break;
		}
		
		// The current item is pushed before switching so the return button can come back to it.
		EnqueueItem();
		SetupMainItem(itemData);
		SetupHighRankList(itemData);
		SetupDropInfo(itemData);
	}

	/// <summary>
	/// Object names end in a 1-based bottom slot number. "X_3" selects BottomItemSet[2], which then
	/// becomes the top of a rebuilt tree.
	/// </summary>
	private void OnClickLowItem(GameObject _Target)
	{		
		UiSelectItem = null;
		SplitName = _Target.name.Split('_');
		
		// MiddleItemSet_01 ( low )
		UiSelectNum = int.Parse(SplitName[1]);
		UiSelectItem = BottomItemSet[UiSelectNum-1].GetItemData();
		EnqueueItem();
		SetupTree(UiSelectItem);
		SetupMainItem(UiSelectItem);
		SetupHighRankList(UiSelectItem);
		SetupDropInfo(UiSelectItem);
	}

	/// <summary>
	/// Row names carry a 0-based list index set by SetupName. "HighRankItem_5" selects
	/// sortedSynthesizableItems[5]. An index past the list is ignored.
	/// </summary>
	private void OnClickHighRankItem(GameObject _Target)
	{
		UiSelectItem = null;
		SplitName = _Target.name.Split('_');

		// MiddleItemSet_01 ( low )
		UiSelectNum = int.Parse (SplitName [1]);
		if (sortedSynthesizableItems.Count > UiSelectNum) {
			UiSelectItem = sortedSynthesizableItems [UiSelectNum];
			EnqueueItem ();
			SetupTree (UiSelectItem);
			SetupMainItem (UiSelectItem);
			// This call replaces sortedSynthesizableItems with the new item's list.
			SetupHighRankList (UiSelectItem);
			SetupDropInfo (UiSelectItem);
		}
	}

	/// <summary>
	/// Crafts the shown item from its two materials. Nothing happens if either material code is 0
	/// or while the panel is fading.
	/// </summary>
	public void OnClickMakeSelectItem()
	{
		if (CurrentItem.GetMaterial1 () == 0 || CurrentItem.GetMaterial2 () == 0) {
			ArchLogger.Debug("[OnClickMakeSelectItem] There is no materials");
			return;
		}
		if(this.isFading)
		{
			ArchLogger.Debug("[OnClickMakeSelectItem] isFading - return");
			return;
		}
		
		if(Ingame_Socket.Instance != null)
		{
			// With a socket, the two material codes and the result code are sent, and the rest
			// happens elsewhere.
			Ingame_Socket.Instance.MixMyItem(CurrentItem.GetMaterial1(), CurrentItem.GetMaterial2(), CurrentItem.code);
		}
		else
		{
			// Without a socket, the combine runs locally on the scenario player. One found
			// inventory entry of each material is removed, and the result is added with its
			// initial bundle quantity.
			ItemData comItem = GameDB.item.Combine(CurrentItem.GetMaterial1(), CurrentItem.GetMaterial2());
			
			(Ingame.inst.player as ScenarioPlayerContext).RemoveItem(Ingame.inst.player.inventory.Find(CurrentItem.GetMaterial1()));
			(Ingame.inst.player as ScenarioPlayerContext).RemoveItem(Ingame.inst.player.inventory.Find(CurrentItem.GetMaterial2()));
			
			BlackSurvival.Model.FieldItem fieldItem = new BlackSurvival.Model.FieldItem();
			fieldItem.item = comItem.code;
			fieldItem.quantity = comItem.initialBundleQty;

			(Ingame.inst.player as ScenarioPlayerContext).AddItem(fieldItem);
			
			SoundManager.Instance.PlaySoundFX(SoundFXType.ITEM_TAKEOFF);

			
			// Closes the panel and rotates the inventory to the slot that now holds the crafted
			// item.
			Ingame_MakeItem.inst.close();
			MonoBehaviourInstance<InventoryRotate>.Instance.SetInventoryPosition(Ingame_Panel<Ingame_Basic>.inst.GetSelectItemNumber(comItem.code));
		}
	}

	/// <summary>
	/// 만들기에서 아이템에 보이는 것을 선택했을 경우 (middle item)
	/// </summary>
	/// <param name="_Target">Target.</param>
	public void OnClickSearchItem(GameObject _Target)
	{
		
		SplitName = _Target.name.Split('_');
		UiSelectNum = int.Parse(SplitName[1]);	
		int checkArray = UiSelectNum - 1;
		
		if(SearchObjects != null && SearchObjects.Length > checkArray)
		{
			if(SearchObjects[checkArray].GetItemData() != null)
			{
				OnOpenItemTree(SearchObjects[checkArray].GetItemData());
			}
			else
			{
				ArchLogger.Error("[Ingame_MakeItem.OnClickSearchItem] ItemData is null / index = {0}", checkArray);
			}
		}
	}
	
	/// <summary>
	/// Opens the make view for an item picked outside the tree. The shown item is pushed first,
	/// then all areas are filled, then the view switches from search to make.
	/// </summary>
	public void OnOpenItemTree(ItemData selectedItemData)
	{		
		EnqueueItem ();
		
		SetupAllMakeInfo (selectedItemData);	
		SetActiveMakeOrSearch (false);	//제거 하면 그대로 검색화면으로 넘어감
	}

	private void OnClickSearchPanel(GameObject _Target)
	{		
		SetActiveMakeOrSearch (true);
	}

	private void OnClickBack2MakePanel(GameObject _Target)
	{
		SetActiveMakeOrSearch (false);
	}
	
	/// <summary>
	/// Goes back one step in the history without pushing. An empty history, or a null entry, posts
	/// a localized message to the action log instead.
	/// </summary>
	private void OnClickBeforeItem()
	{
		ItemData item = DequeueItem ();
		
		if(item != null)
		{	
			SetupAllMakeInfo (item);
		}
		else
		{
			Ingame_Panel<Ingame_Basic>.inst.MakeActionLog(AllLogType.LOG, LocalizationDB.Dynamic("이전에 선택한 아이템이 없어"), string.Empty);
			return;
		}
		
	}

	/// <summary>
	/// 지도에서 선택한 아이템 정보 종류로 이동하기
	/// </summary>
	/// <param name="_FieldType">Field type.</param>
	public void OnClickMovePlace(int _FieldType)
	{
		if(Ingame_Socket.Instance != null)
		{
			Ingame_Socket.Instance.StartMoveMap(_FieldType);
		}
		else
		{
			Ingame.inst.player.SetCurrentFieldType(_FieldType);
			Ingame_Panel<MoveMapEffect>.inst.OnStartMoveEffect(_FieldType);
		}
		MonoBehaviourInstance<Ingame_MainCollider>.Instance.Close();
	}
	
	/// <summary>
	/// These two use the field codes stored by the last SetupDropInfo call.
	/// </summary>
	public void OnClickMoveFirstMap()
	{
		this.OnClickMovePlace(this.FirstMap);
	}
	
	public void OnClickMoveSecondMap()
	{
		this.OnClickMovePlace(this.SecondMap);
	}
	


	/// <summary>
	/// Pushes CurrentItem, which may be null if no item has been shown yet. Popping that entry
	/// later leads to the "no previous item" message. The return button leaves gray on the first
	/// push.
	/// </summary>
	private void EnqueueItem()
	{
		// Gray Return btn
		if (SelectedList.Count == 0)
		{
			ReturnBtn.GrayScale(false);
		}
		SelectedList.Push (CurrentItem);
	}

	/// <summary>
	/// The return button is grayed again when the last entry is about to be popped. For example,
	/// Count 1 grays it and the pop leaves 0.
	/// </summary>
	private ItemData DequeueItem()
	{
		// Return back
		if (SelectedList.Count == 1)
		{
			ReturnBtn.GrayScale(true);
		}
		
		if (SelectedList.Count > 0)
		{
			return SelectedList.Pop ();
		}
		return null;	
	}

	public void OnClearSelectedList()
	{
		SelectedList.Clear();
	}

	/// <summary>
	/// Turns dragging of the combine-into scroll view on or off.
	/// </summary>
	public void ScrollActive (bool isActiveOn)
	{
		scrollhighRank.enabled = isActiveOn;
	}
	
	/// <summary>
	/// Flashes a message only while the panel is fully visible (alpha 1). The title turns red, and
	/// DOTween shakes the panel for 0.5 s with strength 5, vibrato 10 and randomness 90, with
	/// snapping off.
	/// </summary>
	public void Vibration(string _Text)
	{
		if(getAlpha() != 1)
			return;

		SetTitleText(string.Format("[FF0000]{0}[-]", _Text));
		ThisTransform.DOShakePosition(0.5f, 5f, 10, 90, false);
	}
	
	public void SetTitleText(string _Text)
	{
		TitleLabel.text = _Text;
	}
	
	/// <summary>
	/// Drops icon texture references from the search list, the combine-into rows, the tree slots
	/// and the main icon.
	/// </summary>
	public void OnClearAllItemTexture()
	{
		OnClearSearchItemListTexture();
		OnClearTextureRf();
	}
	
	/// <summary>
	/// Clears and empties SearchList when it holds any entries.
	/// </summary>
	public void OnClearSearchItemListTexture()
	{
		if(SearchList.Count > 0 )
		{
			for (int i = 0; i < SearchList.Count; i++)
			{
				SearchList[i].ClearItem();
			}
			SearchList.Clear();
		}
	}
	/// <summary>
	/// Each icon has its texture removed both from its material and from the widget.
	/// </summary>
	public void OnClearTextureRf()
	{
		if(HighRankInfoList.Length > 0)
		{
			for(int i=0; i<HighRankInfoList.Length; i++)
			{
				HighRankInfoList[i].ClearItem();
			}
		}
		
		if(SearchObjects.Length > 0)
		{
			for(int i=0; i<SearchObjects.Length; i++)
			{
				SearchObjects[i].ClearItem();
			}
		}
		
		if(MiddleItemSet.Length > 0)
		{
			for(int i=0; i<MiddleItemSet.Length; i++)
			{
				MiddleItemSet[i].ClearItem();
			}
		}
		
		if(BottomItemSet.Length > 0)
		{
			for(int i=0; i<BottomItemSet.Length; i++)
			{
				BottomItemSet[i].ClearItem();
			}
		}
		if(CurrentItemIcon.material != null)
		{				
			CurrentItemIcon.material.mainTexture = null;
		}
		CurrentItemIcon.mainTexture = null;
		TopItemSet.ClearItem();
	}
	
	/// <summary>
	/// Search item info.
	/// </summary>
	private struct SearchItemInfo
	{
		private GameObject Parent;
		private UIWidget ParentWidget;
		private UITexture    Icon;
		private UILabel      Name;
		private UILabel      Point;
		
		private ItemData currentItem;
		
		public SearchItemInfo (Transform _Target)
		{
			Parent = _Target.gameObject;
			ParentWidget = Parent.GetComponent<UIWidget>();
			Icon = _Target.FindChild ("Tx_Icon").GetComponent<UITexture> ();
			Name = _Target.FindChild ("Label_Name").GetComponent<UILabel> ();
			Point = _Target.FindChild ("Label_Point").GetComponent<UILabel> ();
			currentItem = null;
			Name.text = string.Empty;
			Point.text = string.Empty;
			Icon.mainTexture = null;
		}
		
		/// <summary>
		/// A null item hides the slot by setting its alpha to 0 and clears it. A real item makes
		/// the slot visible again. The name is tinted with the grade color in an [color] tag and
		/// passed to GetAddedFirstNewLine with 14.
		/// </summary>
		public void SetupInfo (ItemData itemData)
		{
			if (itemData == null)
			{
				ParentWidget.alpha = 0;
				ClearItem();
				return;
			}
			
			ParentWidget.alpha = 1;
			currentItem = itemData;
			SetItemIcon(currentItem);
			Name.text = string.Format ("[{1}]{0}", StringUtil.GetAddedFirstNewLine(itemData.GetItemName(),14), itemData.GetGradeColor(false));
			Point.text = itemData.GetCompletePoint();
		}
		
		/// <summary>
		/// Renames the slot's object to "SearchItem_" followed by the given number.
		/// </summary>
		public void SetupName (int _Number)
		{
			Parent.name = string.Format ("SearchItem_{0}", _Number);
		}
		
		/// <summary>
		/// 여기서 obj에 itemdata를 넣어서 리턴 시킴
		/// </summary>
		/// <returns>The item data.</returns>
		public ItemData GetItemData()
		{
			return currentItem;
		}
		
		
		/// <summary>
		/// Clears the data and labels and drops the icon texture, but leaves alpha unchanged.
		/// </summary>
		public void ClearItem()
		{
			currentItem = null;
			Name.text = string.Empty;
			Point.text = string.Empty;
			SetItemIcon(null);
		}
		
		private void SetItemIcon(ItemData itemData)
		{
			if (itemData != null)
			{
				Icon.mainTexture = itemData.GetIconTexture();
			}
			else
				disposeRf();		
		}
		/// <summary>
		/// Removes the texture from the icon's material as well as from the widget.
		/// </summary>
		public void disposeRf(){
			if(Icon.material != null){				
				Icon.material.mainTexture = null;				
			}
			Icon.mainTexture = null;
		}
	}
	
	
	/// <summary>
	/// Highitem info.
	/// </summary>
	private struct HighRankInfo
	{
		private GameObject Parent;
		private UISprite ItemBG;
		private UITexture        Icon;
		private UILabel        Name;
		private UILabel        Point;
		private UISprite focus;
		private ItemData currentItem;
		
		public HighRankInfo (Transform _Target)
		{
			Parent = _Target.gameObject;
			Icon = _Target.FindChild ("Tx_Icon").GetComponent<UITexture> ();
			Name = _Target.FindChild ("Label_Name").GetComponent<UILabel> ();
			Point = _Target.FindChild ("Label_Point").GetComponent<UILabel> ();
			ItemBG = _Target.FindChild(".").GetComponent<UISprite>();
			focus = _Target.transform.FindChild("focus").GetComponent<UISprite>();
			Name.text = string.Empty;
			Point.text = string.Empty;
			Icon.mainTexture = null;
			currentItem = null;
		}
		
		/// <summary>
		/// This constructor, used by _Awake, looks for the background under Spr_BG and the focus
		/// sprite under Spr_BG/focus.
		/// </summary>
		public HighRankInfo (GameObject _Target)
		{
			Parent = _Target;
			Icon = _Target.transform.FindChild ("Tx_Icon").GetComponent<UITexture> ();
			Name = _Target.transform.FindChild ("Label_Name").GetComponent<UILabel> ();
			Point = _Target.transform.FindChild ("Label_Point").GetComponent<UILabel> ();
			ItemBG = _Target.transform.FindChild ("Spr_BG").GetComponent<UISprite> ();
			focus = _Target.transform.FindChild("Spr_BG/focus").GetComponent<UISprite>();
			Name.text = string.Empty;
			Point.text = string.Empty;
			Icon.mainTexture = null;
			currentItem = null;
		}
		
		public void ClearItem()
		{
			Name.text = string.Empty;
			Point.text = string.Empty;
			SetItemIcon(null);
			currentItem = null;
		}
		
		/// <summary>
		/// Rows whose materials are held are shown at full color with the focus sprite on. Other
		/// rows are grayed, at half color with a quarter-color point label, and use the alternate
		/// grade color.
		/// </summary>
		public void SetupInfo (ItemData itemData)
		{
			if (itemData == null)
			{
				ClearItem();
				return;
			}
			
			currentItem = itemData;
			Point.text = currentItem.GetCompletePoint();
			SetItemIcon(currentItem);
			
			if(Ingame_Basic.inst != null && Ingame_Basic.inst.HaveItemMaterialInInventory(currentItem, true))
			{
				SetGray(false);
				Icon.color = GlobalConfig.color_Full;
				ItemBG.color = GlobalConfig.color_Full;
				Point.color = GlobalConfig.color_Full;
				Name.text = string.Format ("[{1}]{0}", StringUtil.GetAddedFirstNewLine(currentItem.GetItemName(),14), currentItem.GetGradeColor(false));
			}
			else
			{
				SetGray(true);
				Icon.color = GlobalConfig.color_Half;
				ItemBG.color = GlobalConfig.color_Half;
				Point.color = GlobalConfig.color_Quater;
				Name.text = string.Format ("[{1}]{0}", StringUtil.GetAddedFirstNewLine(currentItem.GetItemName(),14), currentItem.GetGradeColor(true));
			}
		}
		
		/// <summary>
		/// The number becomes the list index that OnClickHighRankItem parses back from the name.
		/// </summary>
		public void SetupName (int _Number)
		{
			Parent.name = string.Format ("HighRankItem_{0}", _Number);
		}
		
		/// <summary>
		/// The focus sprite is visible only when the row is not gray.
		/// </summary>
		public void SetGray(bool _flag)
		{
			focus.gameObject.SetActive (!_flag);
			Icon.GrayScale(_flag);
		}
		
		private void SetItemIcon(ItemData itemData)
		{
			if (itemData != null)
			{
				Icon.mainTexture = itemData.GetIconTexture();
			}
			else
				disposeRf();
		}
		public void disposeRf(){
			if(Icon.material != null){				
				Icon.material.mainTexture = null;				
			}
			Icon.mainTexture = null;
		}
		
	}
	
	/// <summary>
	/// Wraps one tree slot and keeps the shown item in currentItem. It is stored in fields and
	/// arrays and changed in place through them.
	/// </summary>
	public struct ItemSetObj 
	{
		private GameObject Parent;
		private GameObject Focus;
		private GameObject Have;
		private UISprite IconBG;
		private UILabel        Name;
		private UILabel        Point;
		private UILabel        MakeCount;
		private UITexture      Icon;
		public ItemData  currentItem;
		
		public ItemSetObj (Transform _Target)
		{
			currentItem = null;
			Parent = _Target.gameObject;
			Focus = _Target.FindChild ("Spr_Focus").gameObject;
			Have = _Target.FindChild ("Spr_Have").gameObject;
			Name = _Target.FindChild ("Label_Name").GetComponent<UILabel> ();
			Point = _Target.FindChild ("Label_Point").GetComponent<UILabel> ();
			IconBG = _Target.FindChild ("Spr_BG").GetComponent<UISprite> ();
			// The count label is optional. When it is absent, MakeCount stays null, and every use
			// checks for that.
			if (_Target.FindChild ("Label_MakeCount")) {
				MakeCount = _Target.FindChild ("Label_MakeCount").GetComponent<UILabel> ();
			}else{
				MakeCount = null;
			}
			Icon = _Target.FindChild ("Tx_Icon").GetComponent<UITexture> ();
		}
		
		public ItemSetObj (GameObject _Target)
		{
			currentItem = null;
			Parent = _Target;
			Focus = _Target.transform.FindChild ("Spr_Focus").gameObject;
			Have = _Target.transform.FindChild ("Spr_Have").gameObject;
			Name = _Target.transform.FindChild ("Label_Name").GetComponent<UILabel> ();
			Point = _Target.transform.FindChild ("Label_Point").GetComponent<UILabel> ();
			IconBG = _Target.transform.FindChild ("Spr_BG").GetComponent<UISprite> ();
			if (_Target.transform.FindChild ("Label_MakeCount")) {
				MakeCount = _Target.transform.FindChild ("Label_MakeCount").GetComponent<UILabel> ();
			}else{
				MakeCount = null;
			}
			Icon = _Target.transform.FindChild ("Tx_Icon").GetComponent<UITexture> ();
		}
		
		/// <summary>
		/// Shows or hides the whole slot.
		/// </summary>
		public void SetActive (bool _flag)
		{
			Parent.SetActive (_flag);
		}
		
		public void SetActiveFocus (bool _flag)
		{
			Focus.SetActive (_flag);
		}
		
		public void SetActiveHave (bool _flag)
		{
			Have.SetActive (_flag);
		}
		
		/// <summary>
		/// SetupTree reads this marker back to decide whether a branch's top line is tinted on.
		/// </summary>
		public bool GetActiveHave ()
		{
			return Have.activeSelf;
		}
		
		public void ClearItem()
		{
			currentItem = null;
			Name.text = string.Empty;
			Point.text = string.Empty;
			if(MakeCount != null) MakeCount.text = string.Empty;
			SetItemIcon(null);
		}
		
		private void SetItemIcon(ItemData itemData)
		{
			if (itemData != null)
			{
				Icon.mainTexture = itemData.GetIconTexture();
			}
			else
				disposeRf();
		}
		
		/// <summary>
		/// 만들기 트리에 각 ITEM 정보 셋팅 SET 필요한 아이템 정보 보여짐!!
		/// </summary>
		/// <param name="itemData">Item data.</param>
		public void SetupInfo (ItemData itemData)
		{
			if (itemData == null)
			{
				ClearItem();
				return;
			}
			
			currentItem = itemData;
			Name.text = string.Format ("[{1}]{0}", currentItem.GetItemName(), currentItem.GetGradeColor(false));
			Point.text = currentItem.GetCompletePoint();
			if(MakeCount != null) MakeCount.text = LocalizationDB.StringFormat("{0}개",currentItem.initialBundleQty);
			SetItemIcon(currentItem);
		}
		
		/// <summary>
		/// Owned items get full color. Unowned items get half color, a quarter-color point label
		/// and the alternate grade color. Nothing changes when the slot is empty.
		/// </summary>
		public void SetupGradeHaveColor(bool ColorHave = true)
		{	// 아이템 정보 color 병경에 사용중인 메소드 숙지 후 사용 필요
			if (currentItem != null)
			{
				Name.text = string.Format ("[{1}]{0}", currentItem.GetItemName(), currentItem.GetGradeColor(!ColorHave));
				if(ColorHave) 
				{	// 보유중 일때
					Icon.color = GlobalConfig.color_Full;
					IconBG.color = GlobalConfig.color_Full;
					Point.color = GlobalConfig.color_Full;
				}
				else
				{	// 미보유 일때
					Icon.color = GlobalConfig.color_Half;
					IconBG.color = GlobalConfig.color_Half;
					Point.color = GlobalConfig.color_Quater;
				}
			}
		}
		public ItemData GetItemData ()
		{
			return currentItem;
		}
		
		/// <summary>
		/// Graying and the owned coloring are linked: a gray slot gets the unowned colors, and a
		/// colored slot gets the owned colors.
		/// </summary>
		public void SetGray(bool _flag)
		{
			Icon.GrayScale(_flag);
			SetupGradeHaveColor(!_flag);
		}
		public void disposeRf(){
			if(Icon.material != null){				
				Icon.material.mainTexture = null;				
			}
			Icon.mainTexture = null;
		}
	}
}
