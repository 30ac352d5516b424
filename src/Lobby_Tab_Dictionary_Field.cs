/*
 * Shows a clickable field map and, for a chosen field, a two-column list of its fixed drop items.
 * OnClickMap turns the clicked object's name into a field number and looks it up in
 * GameDB.fieldType. It then swaps the map for the drop view and fills four reused StringBuilders
 * that become the column texts. OnCloseDropInfo returns to the map, and OnClickBag shows or hides
 * the item list over the field background. InitConnectObject must run first, since it creates the
 * builders and caches the child objects.
 */
using UnityEngine;
using System.Collections.Generic;
using BlackSurvival.Model;
using System.Text;

public class Lobby_Tab_Dictionary_Field : MonoBehaviour {
	private static Lobby_Tab_Dictionary_Field instance;

	private GameObject ParentMap;
	private GameObject ParentDropInfo;
	private UISprite ObjBagIcon;
	private UILabel DropPlaceName;
	private UITexture BackgroundImg;
	private UITexture MapBackgroundImg;
	private StringBuilder sbItemNameLeft;
	private StringBuilder sbItemNameRight;
	private StringBuilder sbItemCountLeft;
	private StringBuilder sbItemCountRight;

	public UIScrollView scrollViewDropItem;
	public GameObject DropItemParent;
	public UILabel itemNameLeft;
	public UILabel itemCountLeft;
	public UILabel itemNameRight;
	public UILabel itemCountRight;
	
	public BoxCollider DragableCollider;
	public const int MAX_VISIABLE_COUNT = 24;

	public static Lobby_Tab_Dictionary_Field Instance{
		get { return instance; }
		set{ instance = value;}
	}

	public void InitConnectObject(){
		sbItemNameLeft = new StringBuilder ();
		sbItemCountLeft = new StringBuilder ();
		sbItemNameRight = new StringBuilder ();
		sbItemCountRight = new StringBuilder ();


		ParentMap = transform.FindChild("Panel_Tab_Field_Map").gameObject;
		MapBackgroundImg = ParentMap.transform.FindChild("Bg_Background").GetComponent<UITexture>();
		MapBackgroundImg.mainTexture = ModelEncoder.GetMapBackGround ();


		ParentDropInfo = transform.FindChild("Panel_Tab_Field_Info").gameObject;
		ObjBagIcon = ParentDropInfo.transform.FindChild("Btn_Bag").GetComponent<UISprite>();

		BackgroundImg = ParentDropInfo.transform.FindChild("Bg_Texture").GetComponent<UITexture>();

		DropPlaceName = ParentDropInfo.transform.FindChild("Label_Place_Name").GetComponent<UILabel>();
		
		
		SetActiveMiniMap(true);
		SetBagIconOpen(true);
	}

	void OnDisable(){
		ClearStringBuilder ();
	}

	public void SetActiveMiniMap(bool _Flag){
		ParentMap.SetActive(_Flag);
		// The map and the drop info view are always shown one at a time.
		ParentDropInfo.SetActive(!_Flag);
	}

	public void SetBagIconOpen(bool _Flag){
		// The background is greyed while the item list lies over it and turns white when the list
		// is hidden.
		if(_Flag){
			DropItemParent.SetActive(true);
			BackgroundImg.color = Color.grey;
			ObjBagIcon.spriteName = "Lobby_Guide_Map_Btn_Bag_02";
		}
		else{
			DropItemParent.SetActive(false);
			BackgroundImg.color = Color.white;
			ObjBagIcon.spriteName = "Lobby_Guide_Map_Btn_Bag_01";
		}
	}
	private void SetDragable(int countItemType)
	{
		// Dragging is enabled only when the items overflow the visible count: 24 items leave the
		// collider off, and 25 turn it on.
		if (countItemType > MAX_VISIABLE_COUNT)
		{
			DragableCollider.enabled = true;
		}
		else
		{
			DragableCollider.enabled = false;
		}


	}

	/// <summary>
	/// The builders are reused, so they must be emptied first. OnDisable also calls this, so
	/// InitConnectObject must already have created them.
	/// </summary>
	private void ClearStringBuilder(){
		if (sbItemNameLeft.Length > 0)
		{
			sbItemNameLeft.Remove(0, sbItemNameLeft.Length);
		}

		if (sbItemNameRight.Length > 0)
		{
			sbItemNameRight.Remove(0, sbItemNameRight.Length);
		}

		if (sbItemCountLeft.Length > 0)
		{
			sbItemCountLeft.Remove(0, sbItemCountLeft.Length);
		}

		if (sbItemCountRight.Length > 0)
		{
			sbItemCountRight.Remove(0, sbItemCountRight.Length);
		}
	}

	private void SetDropItemInfo(FieldTypeData fieldTypeData){
		ClearStringBuilder ();
		int tempCount = 1;
		int totalCount = fieldTypeData.fixedItems.Count;
		// Rounds half up so the left column takes the extra item on odd counts. For example, 5
		// items give middleCount 3, putting items 1 to 3 on the left and items 4 and 5 on the
		// right; 4 items split 2 and 2.
		int middleCount = (int)(totalCount * 0.5f + 0.5f);

		SetDragable (totalCount);

		// Each key is an item id looked up in GameDB.item, and each value is the count shown
		// beside it, in the dictionary's enumeration order.
		foreach (KeyValuePair<int, int> item in fieldTypeData.fixedItems) {
			ItemData itemData = GameDB.item.Find (item.Key);
			if(middleCount >= tempCount)
			{
				sbItemNameLeft.Append( itemData.GetItemName() );
				sbItemNameLeft.Append ("\n");
				sbItemCountLeft.Append(LocalizationDB.StringFormat("{0}개", item.Value));
				sbItemCountLeft.Append ("\n");
			}
			else
			{
				sbItemNameRight.Append( itemData.GetItemName() );
				sbItemNameRight.Append ("\n");
				sbItemCountRight.Append(LocalizationDB.StringFormat("{0}개", item.Value));
				sbItemCountRight.Append ("\n");
			}
			tempCount++;
		}
		
		itemNameLeft.text = sbItemNameLeft.ToString ();
		itemCountLeft.text = sbItemCountLeft.ToString();

		itemNameRight.text = sbItemNameRight.ToString ();
		itemCountRight.text = sbItemCountRight.ToString();

		scrollViewDropItem.ResetPosition();
	}
	
	public void OnClickMap(GameObject _Target){
		SoundManager.Instance.PlaySoundFX (SoundFXType.UI_BTN);	
		// Back-key status is NONE while the drop info is open and becomes CLOSE again after
		// OnCloseDropInfo.
		GlobalData.BackKeyStatusInScence = BackKeyStatus.NONE;
		int fieldType = 0;
		try { 
			// A non-numeric name is logged and leaves fieldType at 0, which then goes to the
			// lookup like any other number.
			fieldType = System.Convert.ToInt32(_Target.name); 
		}
		catch(System.Exception ex) { 
			ArchLogger.Error(ex.Message);
		}
		
		FieldTypeData fieldTypeData = GameDB.fieldType.Find (fieldType);
		
		// An unknown field number leaves the map showing and changes nothing.
		if(fieldTypeData != null){
			SetActiveMiniMap(false);
			SetBagIconOpen(true);
			
			DropPlaceName.text = fieldTypeData.Name;
			SetDropItemInfo(fieldTypeData);
			
			if(BackgroundImg.mainTexture != null){
				BackgroundImg.mainTexture = null;  
			}
			BackgroundImg.mainTexture = fieldTypeData.Background;
		}
	}

	public void OnCloseDropInfo(){
		SoundManager.Instance.PlaySoundFX (SoundFXType.UI_BTN);	
		GlobalData.BackKeyStatusInScence = BackKeyStatus.CLOSE;
		SetActiveMiniMap(true);
	}

	public void OnClickBag(){
		SoundManager.Instance.PlaySoundFX (SoundFXType.UI_BTN);	
		SetBagIconOpen(!DropItemParent.activeSelf);
	}

	private struct DropItemNameCount{
		private UILabel DropItemName;
		private UILabel DropItemCount;
	}
	
}
