/*
 * Shows the items left on a dead player or monster in twelve slots and lets the user take one.
 * Setup goes through a SetupCorpseName overload, SetupCorpseMonster or SetupCorpsePlayer, and
 * SetupCorpseItems. Whichever of MonsterType or EnemySkin is nonzero decides which Ingame_Socket
 * request GetSelectedItem or AbandonCorpse sends. A slot click goes through OnClickHaveItem, which
 * records selectedItemIndex and shows the get or memory button, and GetSelectedItem then uses that
 * index. Closing without taking an item abandons the corpse, tracked by isGetItem.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using BlackSurvival;
using BlackSurvival.Model;
using System.Linq;

public class Ingame_Corpse : Ingame_Panel<Ingame_Corpse>
{
	/// <summary>
	/// Slot count. _Awake expects children ItemParent/Inven_01 through ItemParent/Inven_12.
	/// </summary>
	const int MAX_INVEN_FORM = 12;

	/// <summary>
	/// Caches the widgets of one slot. Because it is a struct kept in an array, methods and setters
	/// must be called on InvenItem[i] directly, since calling them on a local copy would not change
	/// the stored element.
	/// </summary>
	struct InvenItemForm
	{
		Transform InvenItem;
		UIWidget InvenItemWidget;
		UITexture InvenItemIcon;
		UILabel InvenItemName;
		UILabel InvenItemPoint;
		UISprite MainBG;
		GameObject brokenMark;
		GameObject LabelNone;
		FieldItem ItemInfo;
		bool isUpGetButton;
		bool isEmpty;

		public InvenItemForm(Transform _Target)
		{
			InvenItem = _Target;
			InvenItemWidget = InvenItem.GetComponent<UIWidget>();
			brokenMark = InvenItem.FindChild("BrokenMark").gameObject;
			InvenItemIcon = InvenItem.FindChild("Tx_ItemIcon").GetComponent<UITexture>();
			InvenItemName = InvenItem.FindChild("Label_Name").GetComponent<UILabel>();
			InvenItemPoint = InvenItem.FindChild("Label_Point").GetComponent<UILabel>();
			MainBG = InvenItem.FindChild("Spr_MainBG").GetComponent<UISprite>();
			LabelNone = InvenItem.FindChild("Spr_None").gameObject;
			// A fresh slot starts empty, with item 0 and an empty field item code.
			ItemInfo = new FieldItem();
			ItemInfo.item = 0;
			ItemInfo.fieldItemCode = string.Empty;
			isUpGetButton = false;
			isEmpty = true;
		}

		public Transform GetTransform
		{
			get { return InvenItem; }
		}

		public bool IsUpGetButton
		{
			get { return isUpGetButton; }
			set { isUpGetButton = value; }
		}

		public void SetLocalScale(Vector3 _Scale)
		{
			InvenItem.localScale = _Scale;
		}

		public void SetAlpha(float _Alpha)
		{
			InvenItemWidget.alpha = _Alpha;
		}

		public void SetInven(FieldItem fieldItem)
		{
			// A null item clears the slot and shows the Spr_None marker, which SelectInvenItem
			// reads later.
			if (null == fieldItem)
			{
				isEmpty = true;
				SetItemIcon(null);
				InvenItemIcon.enabled = false;
				brokenMark.SetActive(false);
				LabelNone.SetActive(true);
				InvenItemName.text = string.Empty;
				InvenItemPoint.text = string.Empty;
			}
			else
			{
				isEmpty = false;
				SetItemIcon(fieldItem.ItemData);
				ItemInfo = fieldItem;
				InvenItemIcon.enabled = true;
				brokenMark.SetActive(fieldItem.weaponAlmostBroken);

				LabelNone.SetActive(false);
				// For quantity 3 the label reads the item name followed by x3.
				InvenItemName.text = string.Format("{0} x{1}", fieldItem.ItemData.GetItemName(), fieldItem.quantity);
				InvenItemPoint.text = fieldItem.GetFieldCompletePoint();
			}
		}

		void SetItemIcon(ItemData itemData)
		{
			if (itemData == null)
			{
				InvenItemIcon.mainTexture = null;
				return;
			}

			InvenItemIcon.mainTexture = itemData.GetIconTexture();
		}

		public void UnloadAllAssests()
		{
			InvenItemIcon.mainTexture = null;
		}

		/// <summary>
		/// Depth 6 draws the focused slot's background above the others, which sit at depth 1.
		/// </summary>
		public void SetDepthButton(bool isDepthHigh)
		{
			if (isDepthHigh)
				MainBG.depth = 6;
			else
				MainBG.depth = 1;
		}

		/// <summary>
		/// Returns true when the Spr_None marker is hidden, meaning SetInven last received an item.
		/// </summary>
		public bool SelectInvenItem()
		{
			if (LabelNone.activeSelf)
			{
				return false;
			}

			return true;
		}

		public FieldItem GetItemInfo()
		{
			return ItemInfo;
		}

		public bool IsEmpty()
		{
			return isEmpty;
		}
	}

	Transform ThisTransform;

	InvenItemForm[] InvenItem;

	UITexture CorpseFull;
	UILabel CorpseName;

	UILabel Title;

	int EnemySkin = 0;

	int MonsterType = 0;

	bool isGetItem;

	bool isFullInventory;

	public GameObject buttonGet;
	public GameObject buttonMemory;
	public UpDownEffect buttonArrowEffect;

	Vector2 arrowUpPostion = new Vector2(0, 100f);
	Vector2 arrowDownPostion = new Vector2(0, -78.5f);

	int nSelect = 0;

	int selectedItemIndex = -1;

	protected override void _Awake()
	{
        SetOption(Options.Closable);

        ThisTransform = this.transform;

		Title = ThisTransform.FindChild("Label_Title").GetComponent<UILabel>();

		CorpseFull = ThisTransform.FindChild("Tx_Corpse").GetComponent<UITexture>();
		CorpseName = ThisTransform.FindChild("Label_Name").GetComponent<UILabel>();

		InvenItem = new InvenItemForm[MAX_INVEN_FORM];

		for (int i = 0; i < MAX_INVEN_FORM; ++i)
		{
			InvenItem[i] = new InvenItemForm(ThisTransform.FindChild(string.Format("ItemParent/Inven_{0:00}", i + 1)));
			InvenItem[i].SetInven(null);

			// Slots 10 to 12 (indices 9 to 11) get their buttons placed above the slot instead of
			// below it.
			if(i > 8)
				InvenItem[i].IsUpGetButton = true;
		}
	}

	protected override void OnOpen()
	{
		Title.text = LocalizationDB.Dynamic("시체를 찾았다");
		// Cleared on each open so that closing without taking anything abandons the corpse.
		isGetItem = false;
	}

	protected override void OnClosed()
	{
		buttonGet.SetActive(false);
		buttonMemory.SetActive(false);
		buttonArrowEffect.gameObject.SetActive(false);

		FocusOff();

		for (int i = 0; i < MAX_INVEN_FORM; ++i)
		{
			InvenItem[i].UnloadAllAssests();
		}
		// isGetItem is false unless GetSelectedItem ran after the panel opened or last shook, so
		// in that case this sends the abandon request.
		if (isGetItem == false)
			AbandonCorpse();
	}

	void FocusOff()
	{
		for (int i = 0; i < MAX_INVEN_FORM; ++i)
		{
			setFocusOff(i);
		}
	}

	public void Vibration(string _Text)
	{
		// Runs only while the panel alpha is exactly 1. It shows the text in red, shakes for 0.5
		// seconds with strength 5 and vibrato 10, and clears isGetItem so a later close abandons
		// the corpse.
		if (uiPanel.alpha == 1.0f)
		{
			Title.text = string.Format("[FF0000]{0}[-]", _Text);
			ThisTransform.DOShakePosition(0.5f, 5, 10);
			isGetItem = false;
		}
	}

	public void SetupCorpseName(int _Monster, string _Killer)
	{
		ArchLogger.Debug("[몬스터 시체]::" + (MonsterClass)_Monster + " || [킬러]::" + _Killer);
		// Monster corpse: the monster's name takes the place of the nickname, and the killer
		// arrives as text.
		SetupCorpseName(GameDB.monster.GetName(_Monster), _Killer);
	}

    public void SetupCorpseName(string _NickName, int _Killer)
    {
        // Player corpse killed by a monster: the killer's class id is resolved to its name.
        MonsterClassData _KillerMobClass = GameDB.monster.FindClass(_Killer);
        ArchLogger.Debug("[유저 시체]::" + _NickName + " || [킬러]::" + (MonsterClass)_Killer);

        SetupCorpseName(_NickName, _KillerMobClass.GetName());
    }

    public void SetupCorpseName(string _NickName, string _Killer)
	{
        // An empty or null killer picks the format without a killer. In both formats {0} is the
        // corpse's name and {1} is the killer.
        if (string.IsNullOrEmpty(_Killer))
        {
            CorpseName.text = LocalizationDB.StringFormat("삶을 포기한 {0}의 시체", _NickName, _Killer);
        }
        else { 
		    CorpseName.text = LocalizationDB.StringFormat("{1}(이)가 죽인 {0}의 시체", _NickName, _Killer);
        }
	}

    public void SetupCorpseMonster(int monsterClass)
    {
        if (CorpseFull != null)
        {
            CorpseFull.mainTexture = null;
        }

        // MonsterType and EnemySkin mark the kind of corpse. Setting one zeroes the other, and
        // GetSelectedItem and AbandonCorpse branch on whichever is nonzero.
        MonsterType = monsterClass;
        EnemySkin = 0;

        SetCorpseTexture(GameDB.monster.GetFullTexture(monsterClass));
    }


    public void SetupCorpsePlayer(int skinType)
    {
        if (CorpseFull != null)
        {
            CorpseFull.mainTexture = null;
        }

        // With skinType 0 both fields end up zero, so neither a take request nor an abandon
        // request is sent.
        MonsterType = 0;
        EnemySkin = skinType;

        SetCorpseTexture(GameDB.character.GetSkinTexture(skinType));
    }

	void SetCorpseTexture(Texture2D _Texture)
    {
		CorpseFull.mainTexture = _Texture;
	}

	public void GetSelectedItem()
	{
		isGetItem = true;
		buttonGet.SetActive(false);
		buttonMemory.SetActive(false);

		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN_WEAK);

		// Needs a prior OnClickHaveItem that set selectedItemIndex to a filled slot. InitCorpseUI
		// at the end resets it to -1.
		string fieldItemCode = InvenItem[selectedItemIndex].GetItemInfo().fieldItemCode;

		if (EnemySkin != 0)
		{
			// Zeroing the kind field means a later take or abandon on this corpse sends nothing
			// until the next setup.
			EnemySkin = 0;

			if (null != Ingame_Socket.Instance)
				Ingame_Socket.Instance.TakeEnemyItem(fieldItemCode);
		}
        else if (MonsterType != 0)
        {
            MonsterType = 0;

            // Without a socket the item is added straight to the local scenario player, the
            // collider panel is closed and all slots are emptied.
            if (null != Ingame_Socket.Instance)
                Ingame_Socket.Instance.TakeMonsterItem(fieldItemCode);
            else
            {
                (Ingame.inst.player as ScenarioPlayerContext).AddItem(InvenItem[selectedItemIndex].GetItemInfo());
                Ingame_MainCollider.Instance.Close();
                Ingame_Corpse.inst.ClearCorpseItem();

            }
        }
        InitCorpseUI();
    }

    public void AbandonCorpse()
	{
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN_WEAK);

		ArchLogger.Debug("[AbandonCorpse]");

        // Same branching as GetSelectedItem, with the kind field zeroed before the request.
        if (EnemySkin != 0)
		{
			EnemySkin = 0;

			if (null != Ingame_Socket.Instance)
				Ingame_Socket.Instance.AbandonDeadEnemy();
		}
        else if (MonsterType != 0)
        {
            MonsterType = 0;

            if (null != Ingame_Socket.Instance)
                Ingame_Socket.Instance.AbandonDeadMonster();
        }
	}

	public void OnClickHaveItem(GameObject _Target)
	{
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN_WEAK);

		ArchLogger.Debug("[OnClickHaveItem_Corpse]" + _Target.name);
		// A slot named Inven_05 yields 5, which is slot index 4.
		string[] _splits = _Target.name.Split('_');
		int.TryParse(_splits[1], out nSelect);

		if (InvenItem[nSelect - 1].IsEmpty() == true)
			return;

		if (InvenItem[nSelect - 1].SelectInvenItem() == true)
		{
			for (int i = 0; i < MAX_INVEN_FORM; ++i)
			{
				if (i == nSelect - 1)
				{
					setSelectedIndex(i);
					setFocusOn(i);
					FieldItem item = InvenItem[i].GetItemInfo();

					// The get button appears only if the inventory can accept the item. Otherwise
					// the memory button and its arrow are shown.
					if (Ingame.inst.player.inventory.IsAddableItem(item) == true)
					{
						ShowGetButton(InvenItem[i].GetTransform, InvenItem[i].IsUpGetButton);                        
					}
					else
					{
						ShowMemoryButton(InvenItem[i].GetTransform, InvenItem[i].IsUpGetButton);
					}
                }
				else
				{
					setFocusOff(i);
				}
			}
		}
		else
		{
			InitCorpseUI();
		}
	}

	public void ShowGetButton(Transform itemPosition, bool isReverse)
	{
		buttonGet.SetActive(true);
		buttonMemory.SetActive(false);
		buttonArrowEffect.gameObject.SetActive(false);

		// isReverse places the button 100 above the slot instead of 100 below. For a slot at y
		// -200, false puts the button at -300.
		if (isReverse == true)
		{
			buttonGet.transform.localPosition = new Vector2(itemPosition.localPosition.x, itemPosition.localPosition.y + 100f);
		}
		else
		{
			buttonGet.transform.localPosition = new Vector2(itemPosition.localPosition.x, itemPosition.localPosition.y - 100f);
		}
	}

	public void ShowMemoryButton(Transform itemPosition, bool isReverse)
	{
		buttonGet.SetActive(false);
		buttonMemory.SetActive(true);

		// The memory button sits 150 away. The arrow plays at a fixed position, pointing down when
		// the button is above the slot and up otherwise.
		if (isReverse == true)
		{
			buttonArrowEffect.Play(arrowDownPostion, UpDownEffect.Direction.DOWN);
			buttonMemory.transform.localPosition = new Vector2(itemPosition.localPosition.x, itemPosition.localPosition.y + 150f);
		}
		else
		{
			buttonArrowEffect.Play(arrowUpPostion, UpDownEffect.Direction.UP);
			buttonMemory.transform.localPosition = new Vector2(itemPosition.localPosition.x, itemPosition.localPosition.y - 150f);
		}
		buttonArrowEffect.gameObject.SetActive(true);
	}

	void InitCorpseUI()
	{
		// Clears the selection and restores normal scale and full alpha, but leaves each slot's
		// depth as it was.
		setSelectedIndex(-1);
		for (int i = 0; i < MAX_INVEN_FORM; ++i)
		{
			InvenItem[i].SetLocalScale(GlobalConfig.scale_Init);
			InvenItem[i].SetAlpha(1.0f);
		}
	}

	public void setFocusOn(int _index)
	{
		InvenItem[_index].SetLocalScale(GlobalConfig.scale_Big_ItemIcon);
		InvenItem[_index].SetDepthButton(true);
		InvenItem[_index].SetAlpha(1.0f);
	}

	public void setFocusOff(int _index)
	{
		InvenItem[_index].SetLocalScale(GlobalConfig.scale_Init);
		InvenItem[_index].SetDepthButton(false);
		InvenItem[_index].SetAlpha(0.8f);
	}

	public void setSelectedIndex(int _index)
	{
		selectedItemIndex = _index;
	}

	public void SetupCorpseItems(List<FieldItem> _ItemList)
	{
		// A null list leaves the slots unchanged. Items past the twelfth are not shown, and slots
		// past the end of the list are emptied.
		if (_ItemList == null)
			return;

		Title.text = string.Format(LocalizationDB.Dynamic("시체를 찾았다"));

		for (int i = 0; i < MAX_INVEN_FORM; ++i)
		{
			if( i < _ItemList.Count)
			{
				InvenItem[i].SetInven(_ItemList[i]);
			}
			else
			{
				InvenItem[i].SetInven(null);
			}
		}
	}

	public void ClearCorpseItem()
	{
		for (int i = 0; i < MAX_INVEN_FORM; ++i)
		{
			InvenItem[i].SetInven(null);
		}
	}
}
