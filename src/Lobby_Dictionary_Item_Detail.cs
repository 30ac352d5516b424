/*
 * Drives an item detail panel built on NGUI: the upper area shows one item's name, points, icon,
 * description and special ability, a crafting tree shows the item with up to two levels of
 * materials, a scrolling list shows items that can be made from it, and a label lists where it can
 * be found. InitConnectObject must run once before anything else, because every widget field is
 * looked up there. Clicks on tree nodes, lower nodes or list entries push the shown item's code
 * onto a history stack and then refill the sections through SetupMainItem, SetupTree,
 * SetupHighRankList and SetupDropInfo. The back button pops that stack and rebuilds the panel for
 * the earlier item.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class Lobby_Dictionary_Item_Detail : Lobby_Panel_Parent
{
	#region Instance
	private static Lobby_Dictionary_Item_Detail instance;

	public static Lobby_Dictionary_Item_Detail Instance
	{
		get
		{
			return instance;
		}
		set
		{
			instance = value;
		}
	}
	#endregion

	// 히스토리 스택
	private Stack<int> selectedList;
	private UISprite returnBtn;
	/// <summary>
	/// Code of the item shown in the upper area; PushItem saves it before a click replaces it.
	/// </summary>
	private int currentItem;

	private ItemData selectedItem;
	private string[] SplitName;
	private int selectedItemNum;

	private UILabel currentItemName;
	private UILabel currentItemPoint;
	private UILabel currentItemDescLabel;
	private GameObject currentItemDesc;
	private UILabel currentItemAbilityLabel;
	private GameObject currentItemAbility;
	private GameObject currentItemAbilityIcon;
	private UISprite currentItemAbilitySprite;

	private Transform dropDetailTransform;
	private UILabel dropTitleLabel;
	private UILabel dropDetailLabel;

	private UILabel highRankLabel;
	private UITexture currentItemIcon;

	private ItemData treeTop;
	private ItemData ciTreeTop = null;
	private ItemData ciTempItem = null;
	/// <summary>
	/// Materials shown in the middle row, parallel to middleItemSet.
	/// </summary>
	private ItemData[] ciTreeMid;
	/// <summary>
	/// Materials shown in the bottom row, parallel to bottomItemSet: slots 0 and 1 belong to middle
	/// slot 0, and slots 2 and 3 belong to middle slot 1.
	/// </summary>
	private ItemData[] ciTreeBot;

	// 고급 아이템 섹션 멤버
	private UIPanel highRankPanel;
	private GameObject highRankObject;
	private UIWrapContent highRankContent;
	private HighRankInfo[] highRankInfoList;

	/// <summary>
	/// Markers beside the four bottom nodes, shown when that node has materials of its own that the
	/// tree does not draw.
	/// </summary>
	private GameObject[] botMore;
	private GameObject[] highRankItems;

	private ItemSetObj topItemSet;
	private ItemSetObj[] middleItemSet;
	private ItemSetObj[] bottomItemSet;

	// 조합 섹션 멤버
	private GameObject noMakeLabel;
	private GameObject noHighRankLabel;

	private GameObject lineTop;
	private GameObject lineLeft;
	private GameObject lineRight;

	private int deqItem;
	private StringBuilder strDropInfoBuilder;
	private List<ItemData> ResultList;
	/// <summary>
	/// Copy of the craftable-item list that the wrap-content callback and OnClickHighRankItem both
	/// index into by the data index stored in each slot's name.
	/// </summary>
	private List<ItemData> SortedResultList;

	/// <summary>
	/// Finds every child widget by its hierarchy path. Each FindChild path must exist, or the
	/// chained GetComponent or gameObject access fails. The panel expects six high-rank slots, two
	/// middle nodes and four bottom nodes, and the rest of the class indexes these arrays with
	/// fixed numbers.
	/// </summary>
	public void InitConnectObject()
	{
		selectedList = new Stack<int>();

		returnBtn = this.transform.FindChild("Return").GetComponent<UISprite>();
		ciTreeMid = new ItemData[2];
		ciTreeBot = new ItemData[4];

		highRankObject = this.transform.FindChild("HighRank").gameObject;
		topItemSet = new ItemSetObj(this.transform.FindChild("MakeTree/Top_ItemSet"));
		botMore = new GameObject[4];
		botMore[0] = this.transform.FindChild("MakeTree/More/More_01").gameObject;
		botMore[1] = this.transform.FindChild("MakeTree/More/More_02").gameObject;
		botMore[2] = this.transform.FindChild("MakeTree/More/More_03").gameObject;
		botMore[3] = this.transform.FindChild("MakeTree/More/More_04").gameObject;

		highRankItems = new GameObject[6];
		highRankItems[0] = this.transform.FindChild("HighRank/Grid/HighRankItem_1").gameObject;
		highRankItems[1] = this.transform.FindChild("HighRank/Grid/HighRankItem_2").gameObject;
		highRankItems[2] = this.transform.FindChild("HighRank/Grid/HighRankItem_3").gameObject;
		highRankItems[3] = this.transform.FindChild("HighRank/Grid/HighRankItem_4").gameObject;
		highRankItems[4] = this.transform.FindChild("HighRank/Grid/HighRankItem_5").gameObject;
		highRankItems[5] = this.transform.FindChild("HighRank/Grid/HighRankItem_6").gameObject;

		middleItemSet = new ItemSetObj[2];
		middleItemSet[0] = new ItemSetObj(this.transform.FindChild("MakeTree/Middle_ItemSet_1"));
		middleItemSet[1] = new ItemSetObj(this.transform.FindChild("MakeTree/Middle_ItemSet_2"));
		bottomItemSet = new ItemSetObj[4];
		bottomItemSet[0] = new ItemSetObj(this.transform.FindChild("MakeTree/Bottom_ItemSet_1"));
		bottomItemSet[1] = new ItemSetObj(this.transform.FindChild("MakeTree/Bottom_ItemSet_2"));
		bottomItemSet[2] = new ItemSetObj(this.transform.FindChild("MakeTree/Bottom_ItemSet_3"));
		bottomItemSet[3] = new ItemSetObj(this.transform.FindChild("MakeTree/Bottom_ItemSet_4"));

		lineTop = this.transform.FindChild("MakeTree/LineSet/Top").gameObject;
		lineLeft = this.transform.FindChild("MakeTree/LineSet/Left").gameObject;
		lineRight = this.transform.FindChild("MakeTree/LineSet/Right").gameObject;
		noMakeLabel = this.transform.FindChild("MakeTree/Label_NoMake").gameObject;
		noHighRankLabel = this.transform.FindChild("Label_NoHighRank").gameObject;

		highRankPanel = this.transform.FindChild("HighRank").GetComponent<UIPanel>();
		highRankContent = this.transform.FindChild("HighRank/Grid").GetComponent<UIWrapContent>();
		// One HighRankInfo wrapper for each of the six list slots, in the same order as
		// highRankItems, so wrap index i always refers to slot i.
		highRankInfoList = new HighRankInfo[highRankItems.Length];
		for (int i = 0; i < highRankItems.Length; i++)
		{
			highRankInfoList[i] = new HighRankInfo(highRankItems[i]);
		}

		currentItemName = this.transform.FindChild("CurrentItem/Name/Label_Name").GetComponent<UILabel>();
		currentItemPoint = this.transform.FindChild("CurrentItem/Name/Label_Point").GetComponent<UILabel>();
		currentItemDesc = this.transform.FindChild("CurrentItem/ItemDesc").gameObject;
		currentItemDescLabel = this.transform.FindChild("CurrentItem/ItemDesc/Label_Item").GetComponent<UILabel>();
		currentItemAbilityIcon = this.transform.FindChild("CurrentItem/AbilityIcon").gameObject;
		currentItemAbilitySprite = this.transform.FindChild("CurrentItem/AbilityIcon").GetComponent<UISprite>(); 
		currentItemAbility = this.transform.FindChild("CurrentItem/AbilityDesc").gameObject;
		currentItemAbilityLabel = this.transform.FindChild("CurrentItem/AbilityDesc/Label_Ability").GetComponent<UILabel>();
		currentItemIcon = this.transform.FindChild("CurrentItem/ItemSet/Tx_Icon").GetComponent<UITexture>();
		highRankLabel = this.transform.FindChild("HighRank_Label").GetComponent<UILabel>();

		dropTitleLabel = this.transform.FindChild("DropInfo/Label_Drop").GetComponent<UILabel>();
		dropDetailTransform = this.transform.FindChild("DropInfo/Label_Detail");
		dropDetailLabel = dropDetailTransform.GetComponent<UILabel>();
	}

	/// <summary>
	/// Each time the panel is enabled the return button is hidden. returnBtn is read here, so
	/// InitConnectObject must already have run.
	/// </summary>
	private void OnEnable()
	{
		returnBtn.gameObject.SetActive(false);
	}

	/// <summary>
	/// curren objects are disabled by this child class.
	/// </summary>
	public void	OnDisableTex(){
		selectedList.Clear();
		
		OnClearTextureRf();
	}

	/// <summary>
	/// Empties every list slot and tree node and clears the main icon's texture on both the
	/// material and the widget.
	/// </summary>
	void OnClearTextureRf(){
		ArchLogger.Debug("[Lobby_Dictionary_Item_Detail] OnClearTextureRf");
		
		if(highRankInfoList.Length > 0){
			for(int i = 0; i < highRankInfoList.Length; i++){
				highRankInfoList[i].ClearItem();
			}
		}
		
		if(middleItemSet.Length > 0){
			for(int i = 0; i < middleItemSet.Length; i++){
				middleItemSet[i].ClearItem();
			}
		}
		
		if(bottomItemSet.Length > 0){
			for(int i = 0; i < bottomItemSet.Length; i++){
				bottomItemSet[i].ClearItem();
			}
		}

		if(currentItemIcon.material != null){
			currentItemIcon.material.mainTexture = null;
		}
		currentItemIcon.mainTexture = null;

		topItemSet.ClearItem();
	}

	/// <summary>
	/// Shows the return button only on the first push, when the stack goes from empty to one entry.
	/// It must be called before currentItem is overwritten so that the previous item is saved.
	/// </summary>
	private void PushItem()
	{
		if (selectedList.Count == 0)
		{
			returnBtn.gameObject.SetActive(true);
		}
		selectedList.Push(currentItem);
	}

	/// <summary>
	/// Hides the return button when the last entry is removed. It returns 0 on an empty stack, so
	/// callers treat code 0 as "no history".
	/// </summary>
	private int PopItem()
	{
		if (selectedList.Count == 1)
		{
			returnBtn.gameObject.SetActive(false);
		}
		if (selectedList.Count > 0)
		{
			return selectedList.Pop();
		}
		return 0;
	}

	/// <summary>
	/// A null item leaves the upper area unchanged. The ability label is first set to the bare
	/// description and then replaced with "name : description" when the item has specialty data.
	/// The ability popup is closed each time a new item is shown.
	/// </summary>
	public void SetupMainItem(ItemData _Item)
	{
		if (_Item != null)
		{
			currentItem = _Item.code;
			currentItemName.text = string.Format("[{0}]{1}[-]", _Item.GetGradeColor(false), _Item.GetItemName());
			currentItemPoint.text = _Item.GetCompletePoint();
			currentItemDescLabel.text = _Item.GetItemDesc();
			currentItemAbilityLabel.text = _Item.GetItemSpecialtyDesc();
			currentItemIcon.mainTexture = _Item.GetIconTexture();
			SetActiveAbilityDesc(false);
			if (_Item.itemSpecialtyData != null)
			{
				currentItemAbilityIcon.SetActive(true);
				currentItemAbilityLabel.text = string.Format("{0} : {1}", _Item.GetItemSpecialtyName(), _Item.GetItemSpecialtyDesc());
				currentItemAbilitySprite.spriteName = _Item.GetItemSpecialtyIcon();
			}
			else
			{
				currentItemAbilityIcon.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Rebuilds the crafting tree with _Item at the top. If IsHighRankItem is false, the "no make"
	/// label is shown and every lower node and line is hidden. Otherwise its two materials fill the
	/// middle row. Each middle material that is itself a high-rank item has its own two materials
	/// shown in its bottom pair with the connecting line, and a bottom node gets a "more" marker
	/// when it too is a high-rank item.
	/// </summary>
	public void SetupTree(ItemData _Item)
	{
		// All nodes are cleared first, so icons from the previous tree do not remain in nodes that
		// stay hidden.
		topItemSet.ClearItem();
		for (int i = 0; i < middleItemSet.Length; i++)
		{
			middleItemSet[i].ClearItem();
		}
		for (int i = 0; i < bottomItemSet.Length; i++)
		{
			bottomItemSet[i].ClearItem();
		}

		topItemSet.SetupInfo(_Item);
		TreeFocus((int)FOCUS_STATE.FOCUS_TOP);

		if (_Item.IsHighRankItem())
		{
			noMakeLabel.SetActive(false);

			ciTreeMid[0] = _Item.GetMaterialData1();
			ciTreeMid[1] = _Item.GetMaterialData2();

			middleItemSet[0].SetupInfo(ciTreeMid[0]);
			middleItemSet[1].SetupInfo(ciTreeMid[1]);
			middleItemSet[0].SetActive(true);
			middleItemSet[1].SetActive(true);

			lineTop.SetActive(true);

			// if 1 is high rank item, do not ever show lowranks.
			if (ciTreeMid[0].IsHighRankItem())
			{

				ciTreeBot[0] = ciTreeMid[0].GetMaterialData1();
				ciTreeBot[1] = ciTreeMid[0].GetMaterialData2();

				bottomItemSet[0].SetupInfo(ciTreeBot[0]);
				bottomItemSet[1].SetupInfo(ciTreeBot[1]);
				bottomItemSet[0].SetActive(true);
				bottomItemSet[1].SetActive(true);

				lineLeft.SetActive(true);

				if (ciTreeBot[0].IsHighRankItem())
				{
					botMore[0].SetActive(true);
				}
				else
				{
					botMore[0].SetActive(false);
				}
				
				if (ciTreeBot[1].IsHighRankItem())
				{
					botMore[1].SetActive(true);
				}
				else
				{
					botMore[1].SetActive(false);
				}
			}
			else
			{
				bottomItemSet[0].SetActive(false);
				bottomItemSet[1].SetActive(false);
				botMore[0].SetActive(false);
				botMore[1].SetActive(false);

				lineLeft.SetActive(false);
			}

			// if 2 is high rank item, do not ever show lowranks.
			if (ciTreeMid[1].IsHighRankItem())
			{

				ciTreeBot[2] = ciTreeMid[1].GetMaterialData1();
				ciTreeBot[3] = ciTreeMid[1].GetMaterialData2();

				bottomItemSet[2].SetupInfo(ciTreeBot[2]);
				bottomItemSet[3].SetupInfo(ciTreeBot[3]);
				bottomItemSet[2].SetActive(true);
				bottomItemSet[3].SetActive(true);

				lineRight.SetActive(true);

				if (ciTreeBot[2].IsHighRankItem())
				{
					botMore[2].SetActive(true);
				}
				else
				{
					botMore[2].SetActive(false);
				}
				
				if (ciTreeBot[3].IsHighRankItem())
				{
					botMore[3].SetActive(true);
				}
				else
				{
					botMore[3].SetActive(false);
				}
			}
			else
			{
				bottomItemSet[2].SetActive(false);
				bottomItemSet[3].SetActive(false);
				botMore[2].SetActive(false);
				botMore[3].SetActive(false);

				lineRight.SetActive(false);
			}
		}
		else
		{
			noMakeLabel.SetActive(true);

			middleItemSet[0].SetActive(false);
			middleItemSet[1].SetActive(false);
			bottomItemSet[0].SetActive(false);
			bottomItemSet[1].SetActive(false);
			bottomItemSet[2].SetActive(false);
			bottomItemSet[3].SetActive(false);

			lineTop.SetActive(false);
			lineLeft.SetActive(false);
			lineRight.SetActive(false);

			botMore[0].SetActive(false);
			botMore[1].SetActive(false);
			botMore[2].SetActive(false);
			botMore[3].SetActive(false);
		}
	}

	/// <summary>
	/// Refreshes all four sections for one item. It is used when moving back through the history,
	/// which pushes nothing.
	/// </summary>
	public void SetupAllMakeInfo(ItemData _Item)
	{
		SetupMainItem(_Item);
		SetupTree(_Item);
		SetupHighRankList(_Item);
		SetupDropInfo(_Item);
	}

	/// <summary>
	/// Fills the list of items that can be made from itemData. The scroll view is reset to its
	/// starting position each time, and the list object is kept inactive while the slots are
	/// rewritten and only re-enabled at the end.
	/// </summary>
	public void SetupHighRankList(ItemData itemData)
	{
		highRankLabel.text = Korean.ReplaceJosa(LocalizationDB.StringFormat("제작 : {0}(으)로 만들기", itemData.GetItemName()));
		ResultList = itemData.GetSynthesizableItems();
		highRankObject.SetActive(false);

		int count = ResultList.Count;
		int maxActivatedMakingItems = highRankItems.Length; // 6

		highRankContent.minIndex = 0;

		if (highRankPanel.GetComponent<SpringPanel>() != null)
		{
			// immediate destroy should be called because it will renew an origin position value on each setup method.
			Object.DestroyImmediate((highRankPanel.GetComponent<SpringPanel>() as Object));
		}

		// UIPanel clipping offset for smooth scroll position.
		highRankPanel.transform.localPosition = GlobalConfig.posV3_LobbyHighRankItem;
		highRankPanel.clipOffset = GlobalConfig.offset_LobbyHighRankItem;

		// A new list is built on every call, so slot indices always refer to the current item's
		// results.
		SortedResultList = new List<ItemData>();

		for (int item = 0; item < ResultList.Count; item++)
		{
			SortedResultList.Add(ResultList[item]);
		}

		for (int item = 0; item < ResultList.Count; item++)
		{
			if (!SortedResultList.Contains(ResultList[item]))
			{
				SortedResultList.Add(ResultList[item]);
			}
		}

		if (count > 0)
		{
			noHighRankLabel.SetActive(false);

			// Only the first min(count, 6) slots are filled directly. Each slot's name is set to
			// its data index so later clicks can find the item. Any further entries are filled by
			// HighRankContents as the wrap content scrolls.
			for (int i = 0; i < maxActivatedMakingItems; i++)
			{
				if (i < count)
				{
					highRankItems[i].SetActive(true);
					highRankInfoList[i].SetupName(i);
					highRankInfoList[i].SetupInfo(SortedResultList[i]);
				}
				else
				{
					highRankItems[i].SetActive(false);
				}
			}

			// With count 3 this sets maxIndex to 3; with count 8 it sets maxIndex to 7.
			if (count < highRankInfoList.Length)
			{
				highRankContent.maxIndex = count;
			}
			else
			{
				highRankContent.maxIndex = count - 1;
			}
			highRankContent.onInitializeItem = HighRankContents;
		}
		else
		{
			noHighRankLabel.SetActive(true);
			// When nothing can be made, every slot is hidden and maxIndex is set to 1 while the
			// "no items" label is shown.
			highRankContent.maxIndex = 1;
			for (int i = 0; i < maxActivatedMakingItems; i++)
			{
				highRankItems[i].SetActive(false);
			}
		}

		highRankObject.SetActive(true);
	}

	/// <summary>
	/// Callback from UIWrapContent when a recycled slot moves. wrapIndex selects which of the six
	/// slot wrappers is reused, and realIndex is the position in SortedResultList. The slot is
	/// renamed to realIndex even when realIndex is past the end of the list, but its content is
	/// filled only when realIndex is in range.
	/// </summary>
	void HighRankContents(GameObject go, int wrapIndex, int realIndex)
	{
		if(realIndex < 0) return;

		if (highRankInfoList.Length > 0)
		{
			if (wrapIndex >= 0)
			{
				highRankInfoList[wrapIndex].SetupName(realIndex);

				if (realIndex >= 0 && realIndex < SortedResultList.Count)
				{
					highRankInfoList[wrapIndex].SetupInfo(SortedResultList[realIndex]);
				}
			}
		}
	}

	/// <summary>
	/// 어떤 트리 부분이 포커스되는지 관리
	/// </summary>
	/// <param name="_Select">Select.</param>
	void TreeFocus(int _Select)
	{
		// Exactly one of the seven nodes is highlighted. An unknown value changes nothing.
		switch (_Select)
		{
		case (int)FOCUS_STATE.FOCUS_TOP:
			topItemSet.SetActiveFocus(true);
			middleItemSet[0].SetActiveFocus(false);
			middleItemSet[1].SetActiveFocus(false);
			bottomItemSet[0].SetActiveFocus(false);
			bottomItemSet[1].SetActiveFocus(false);
			bottomItemSet[2].SetActiveFocus(false);
			bottomItemSet[3].SetActiveFocus(false);
			break;
		case (int)FOCUS_STATE.FOCUS_MID1:
			topItemSet.SetActiveFocus(false);
			middleItemSet[0].SetActiveFocus(true);
			middleItemSet[1].SetActiveFocus(false);
			bottomItemSet[0].SetActiveFocus(false);
			bottomItemSet[1].SetActiveFocus(false);
			bottomItemSet[2].SetActiveFocus(false);
			bottomItemSet[3].SetActiveFocus(false);
			break;
		case (int)FOCUS_STATE.FOCUS_MID2:
			topItemSet.SetActiveFocus(false);
			middleItemSet[0].SetActiveFocus(false);
			middleItemSet[1].SetActiveFocus(true);
			bottomItemSet[0].SetActiveFocus(false);
			bottomItemSet[1].SetActiveFocus(false);
			bottomItemSet[2].SetActiveFocus(false);
			bottomItemSet[3].SetActiveFocus(false);
			break;
		case (int)FOCUS_STATE.FOCUS_BOT1:
			topItemSet.SetActiveFocus(false);
			middleItemSet[0].SetActiveFocus(false);
			middleItemSet[1].SetActiveFocus(false);
			bottomItemSet[0].SetActiveFocus(true);
			bottomItemSet[1].SetActiveFocus(false);
			bottomItemSet[2].SetActiveFocus(false);
			bottomItemSet[3].SetActiveFocus(false);
			break;
		case (int)FOCUS_STATE.FOCUS_BOT2:
			topItemSet.SetActiveFocus(false);
			middleItemSet[0].SetActiveFocus(false);
			middleItemSet[1].SetActiveFocus(false);
			bottomItemSet[0].SetActiveFocus(false);
			bottomItemSet[1].SetActiveFocus(true);
			bottomItemSet[2].SetActiveFocus(false);
			bottomItemSet[3].SetActiveFocus(false);
			break;
		case (int)FOCUS_STATE.FOCUS_BOT3:
			topItemSet.SetActiveFocus(false);
			middleItemSet[0].SetActiveFocus(false);
			middleItemSet[1].SetActiveFocus(false);
			bottomItemSet[0].SetActiveFocus(false);
			bottomItemSet[1].SetActiveFocus(false);
			bottomItemSet[2].SetActiveFocus(true);
			bottomItemSet[3].SetActiveFocus(false);
			break;
		case (int)FOCUS_STATE.FOCUS_BOT4:
			topItemSet.SetActiveFocus(false);
			middleItemSet[0].SetActiveFocus(false);
			middleItemSet[1].SetActiveFocus(false);
			bottomItemSet[0].SetActiveFocus(false);
			bottomItemSet[1].SetActiveFocus(false);
			bottomItemSet[2].SetActiveFocus(false);
			bottomItemSet[3].SetActiveFocus(true);
			break;
		}
	}

	/// <summary>
	/// Looks up the item by its code and rebuilds the tree. ciTempItem keeps the result.
	/// </summary>
	public void SetupTree(int _Item)
	{
		ciTempItem = GameDB.item.Find(_Item);
		SetupTree(ciTempItem);
	}

	private void SetActiveItemDesc(bool _Flag)
	{
		currentItemDesc.SetActive(_Flag);
	}

	/// <summary>
	/// Toggles the description panel based on its own active state.
	/// </summary>
	private void ChangeActiveItemDesc()
	{
		SetActiveItemDesc(!currentItemDesc.activeSelf);
	}

	private void SetActiveAbilityDesc(bool _Flag)
	{
		currentItemAbility.SetActive(_Flag);
	}

	private void ChangeActiveAbilityDesc()
	{
		SetActiveAbilityDesc(!currentItemAbility.activeSelf);
	}

	/// <summary>
	/// Builds the text of the "where to find" label. Field names from the placement data come
	/// first, followed by a random-location entry when randomQuantity is above 0. The names are
	/// joined with ", " (for example "A", "B" becomes "A, B") and inserted into a localized
	/// sentence. A supply-box probability line, or otherwise a crafting-only line for high-rank
	/// items, is then added on a new line. The label ends up empty when none of these apply.
	/// </summary>
	public void SetupDropInfo(ItemData itemData)
	{
		ciTempItem = itemData;
		PlacedItemData.Entry CurPlacedItemData;

		PlacedItemData finalPlacedItemData = GameDB.fieldType.FindPlacedItemData(ciTempItem.code);
		dropTitleLabel.text = Korean.ReplaceJosa(LocalizationDB.StringFormat("탐색: {0}(을)를 찾으려면...", ciTempItem.GetItemName()));

		dropDetailLabel.text = string.Empty;

		List<string> earningNames = new List<string>();
		for (int i = 0, upto = finalPlacedItemData.Count; i < upto; ++i)
		{
			CurPlacedItemData = finalPlacedItemData.AtIndex(i);
			earningNames.Add(CurPlacedItemData.GetFieldName());
		}

		if (itemData.randomQuantity > 0)
		{
			earningNames.Add(LocalizationDB.Dynamic("무작위위치"));
		}

		StringBuilder dropInfoBuilder = new StringBuilder();
		StringBuilder names = new StringBuilder();
		int earningNames_length = earningNames.Count;
		if (earningNames_length > 0)
		{
			for (int i = 0; i < earningNames_length; ++i)
			{
				names.Append(earningNames[i]);
				if (earningNames_length > 1 && i != earningNames_length - 1)
				{
					names.Append(", ");
				}
			}
			dropInfoBuilder.Append(string.Format(LocalizationDB.Dynamic("에 등장합니다."), names.ToString()));
			dropDetailLabel.text = dropInfoBuilder.ToString();
		}

		if (itemData.supplyBoxType != BlackSurvival.Model.SupplyBoxType.NONE)
		{
			if(dropInfoBuilder.Length > 0)
				dropInfoBuilder.Append(System.Environment.NewLine);

            dropInfoBuilder.Append(LocalizationDB.StringFormat("{0}에서 {1:0.00}% 확률로 등장합니다",
	            itemData.GetSupplyBoxName(), ciTempItem.GetProbabilityFromBox()));
		}
		else if (itemData.IsHighRankItem())
		{
			if(dropInfoBuilder.Length > 0)
				dropInfoBuilder.Append(System.Environment.NewLine);
			dropInfoBuilder.Append(LocalizationDB.Dynamic("제작으로만 만들수 있습니다"));
		}
		dropDetailLabel.text = dropInfoBuilder.ToString();
	}

	/// <summary>
	/// 제작의 상위 아이템.
	/// </summary>
	/// <param name="_Target">_ target.</param>
	private void OnClickTreeItem(GameObject _Target)
	{
		// The parent's name sets the tree position: "Middle_ItemSet_2" splits into Middle, ItemSet
		// and 2, which selects middleItemSet[1]. Parent names of other kinds leave item null.
		string[] idx = _Target.transform.parent.name.Split('_');
		ItemData item = null;
		int clickIdx = -1;

		switch (idx[0])
		{
		case "Top":
			topItemSet.SetActiveFocus(true);
			item = topItemSet.GetItem();

			TreeFocus((int)FOCUS_STATE.FOCUS_TOP);
			break;
		case "Middle":
			clickIdx = int.Parse(idx[2]);
			item = middleItemSet[clickIdx - 1].GetItem();

			// This focus arithmetic needs FOCUS_STATE to run consecutively as TOP, MID1, MID2,
			// BOT1 to BOT4. Middle 2 gives TOP+2 (MID2), and in the Bottom case Bottom 3 gives
			// TOP+5 (BOT3).
			TreeFocus((int)FOCUS_STATE.FOCUS_TOP + clickIdx);

			break;
		case "Bottom":
			clickIdx = int.Parse(idx[2]);
			item = bottomItemSet[clickIdx - 1].GetItem();

			TreeFocus((int)FOCUS_STATE.FOCUS_TOP + 2 + clickIdx);

			break;
		}

		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);

		// The tree is not rebuilt here; only the upper area, the craftable list and the drop info
		// follow the clicked node, so the user can browse within the same tree.
		PushItem();
		SetupMainItem(item);
		SetupHighRankList(item);
		SetupDropInfo(item);
	}

	//제작 하위의 아이템
	public void OnClickLowItem(GameObject _Target)
	{
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);

		selectedItem = null;
		SplitName = _Target.name.Split('_');

		Debug.Log("[OnClickLowItem] " + _Target.name);
		selectedItemNum = int.Parse(SplitName[1]);

		selectedItem = bottomItemSet[selectedItemNum - 1].GetItem();

		PushItem();

		SetupTree(selectedItem);
		SetupMainItem(selectedItem);
		SetupHighRankList(selectedItem);
		SetupDropInfo(selectedItem);
	}

	//이전 아이템버튼
	public void OnClickBeforeItem()
	{
		ArchLogger.Debug("[Lobby_Dictionary_Item_Detail] OnClickBeforeItem");
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
		
		// The stack's top can equal the item already on screen, and in that case a second pop is
		// needed to actually move back. A result of 0 means the history is empty, and nothing is
		// changed.
		deqItem = PopItem();
		if (currentItem == deqItem)
		{
			deqItem = PopItem();
		}
		if (deqItem != 0)
		{
			ItemData item = GameDB.item.Find(deqItem);
			ArchLogger.Debug("[Lobby_Dictinary_Item_Detail] pop : Item {0}", item.GetItemName());
			SetupAllMakeInfo(item);
		}
	}

	//제작으로 만들수 있는 것들
	public void OnClickHighRankItem(GameObject _Target)
	{
		selectedItem = null;
		SplitName = _Target.name.Split('_');
		selectedItemNum = int.Parse(SplitName[1]);
		if (SortedResultList.Count > selectedItemNum)
		{
			selectedItem = SortedResultList[selectedItemNum];
			SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);

			PushItem();
			SetupTree(selectedItem);
			SetupMainItem(selectedItem);
			SetupHighRankList(selectedItem);
			SetupDropInfo(selectedItem);
		}
	}

	public void OnClickDictionaryItemDetail(GameObject _gameObj)
	{
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);

		// Only a button whose last name part is "Close" reacts here, and it closes the top panel.
		switch(StringUtil.GetLastIndexString(_gameObj.name)) {
		case "Close":
			MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel();
			break;
		}
	}

	/// <summary>
	/// The back key closes the ability popup first if it is open. Only when the popup is closed
	/// does it close the panel.
	/// </summary>
	public void OnClickBackKey()
	{
		if (currentItemAbility.active)
		{
			SetActiveAbilityDesc(false);
		}
		else
		{
			MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel();
		}
	}
}

/// <summary>
/// Struct to calculate items' information from subList
/// </summary>
struct HighRankInfo
{
	/// <summary>
	/// The root object of the slot. SetupName renames it, and the click handler parses that name.
	/// </summary>
	GameObject	Parent;

	UISprite		ItemBG;
	UITexture		Icon;
	UILabel		Name;
	UILabel		Point;

	ItemData	CompItem;

	/// <summary>
	/// Wraps one list slot's icon, name, points and background. Because this is a struct, calls
	/// such as highRankInfoList[i].SetupInfo act directly on the array element; a copy stored in a
	/// local variable would not update the array.
	/// </summary>
	public HighRankInfo(Transform _Target)
	{
		Parent = _Target.gameObject;

		Icon = _Target.FindChild("Tx_Icon").GetComponent<UITexture>();
		Name = _Target.FindChild("Label_Name").GetComponent<UILabel>();
		Point = _Target.FindChild("Label_Point").GetComponent<UILabel>();
		ItemBG = _Target.FindChild(".").GetComponent<UISprite>();
		
		// A new slot starts with empty labels and no icon.
		Name.text = string.Empty;
		Point.text = string.Empty;
		Icon.mainTexture = null;
		
		CompItem = null;
	}
	
	
	public HighRankInfo(GameObject _Target)
	{
		Parent = _Target;

		Icon = _Target.transform.FindChild("Tx_Icon").GetComponent<UITexture>();
		Name = _Target.transform.FindChild("Label_Name").GetComponent<UILabel>();
		Point = _Target.transform.FindChild("Label_Point").GetComponent<UILabel>();
		ItemBG = _Target.transform.FindChild("Spr_BG").GetComponent<UISprite>();
		
		Name.text = string.Empty;
		Point.text = string.Empty;
		Icon.mainTexture = null;
		
		CompItem = null;
	}

	/// <summary>
	/// Empties the labels and releases the icon texture. The slot can then be refilled by
	/// SetupInfo.
	/// </summary>
	public void ClearItem()
	{
		Name.text = string.Empty;
		Point.text = string.Empty;

		SetItemIcon(null);
		CompItem = null;
	}

	/// <summary>
	/// _Item must be non-null. The name is wrapped in the grade color tag, matching the main item's
	/// name format.
	/// </summary>
	public void SetupInfo(ItemData _Item)
	{
		CompItem = _Item;
		Name.text = string.Format("[{0}]{1}[-]", _Item.GetGradeColor(false), StringUtil.GetAddedFirstNewLine(_Item.GetItemName(), 14));
		Point.text = _Item.GetCompletePoint();

		SetItemIcon(CompItem);
	}

	/// <summary>
	/// Puts the data index into the slot's name. OnClickHighRankItem parses it from there, so the
	/// "HighRankItem_{n}" format must match the split on '_'.
	/// </summary>
	public void SetupName(int _Number)
	{
		Parent.name = string.Format("HighRankItem_{0}", _Number);
	}
	
	public void SetGray(bool _flag){
		Icon.GrayScale(_flag);
	}
		
	/// <summary>
	/// A null item clears the texture instead of assigning one.
	/// </summary>
	void SetItemIcon(ItemData itemData){
		if(itemData != null){
			Icon.mainTexture = itemData.GetIconTexture();
		}
		else{
			disposeRf();
		}
	}
	/// <summary>
	/// Clears the texture on the shared material as well as on the widget, so neither keeps a
	/// reference to the old icon.
	/// </summary>
	public void disposeRf(){
		if(Icon.material != null){
			Icon.material.mainTexture = null;
		}
		Icon.mainTexture = null;
	}
	
}
