/*
 * Fills an observer panel with up to ten rows describing the other players. Each row is an
 * AliveListItem that looks up its child widgets once by path, then repaints name, level, portrait,
 * kills, last field, health, weapon familiarity, wounds and six equipment icons from an
 * EnemyInfomation. _Awake builds the rows and OnInit hooks the enemy-updated event. That event and
 * OnOpen both run the UserList coroutine, which waits a quarter second, sorts the enemies and
 * writes them into the rows in order. Clicking an equipment icon reaches OnClickEquipItem through
 * UIButtonMessage, which reads the row's stored item code and toggles a tooltip beside the icon.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using BlackSurvival.Model;

public class Observer_UserList : Ingame_Panel<Observer_UserList>
{
	/// <summary>
	/// Row count of the panel; _Awake and UserList use the same value as the literal 10.
	/// </summary>
	private const int MAX_USER_LIST = 10;

	/// <summary>
	/// Horizontal start offset that matches the -600 shift applied in OnOpen before the slide-in
	/// tween.
	/// </summary>
	private const float READY_POS_X = -600f;

	/// <summary>
	/// One entry per row object, Grid/UserListInfo_01 to _10. Because AliveListItem is a struct,
	/// methods are called directly on the array elements rather than on copies.
	/// </summary>
	private Observer_UserList.AliveListItem[] UserListInfo;

	private GameObject Panel;

	private UILabel lbTitle;

	private GameObject objToolTip_EquipedItem_Info;

	private UILabel lbToolTip_EquipedItem_Info_Name;

	private UILabel lbToolTip_EquipedItem_Info_Desc;

	/// <summary>
	/// Slot icon the tooltip was last opened for; OnClickEquipItem uses it so that a second click
	/// on the same icon closes the tooltip.
	/// </summary>
	private Transform selectedItemTransForm;

	/// <summary>
	/// Wraps one row's widgets. Every lookup happens in the constructor, so a child path missing
	/// under the row throws as soon as its component or gameObject is read.
	/// </summary>
	public struct AliveListItem
	{
		private GameObject Parent;

		private UISprite Img;

		private UISprite DeadImg;

		private UILabel KillCount;

		private UILabel UserLevel;

		private UILabel UserName;

		private UILabel lbLastTime;

		/// <summary>
		/// Item code whose icon is currently loaded in each slot, with 0 meaning empty.
		/// ChangeItemTexture only fetches a texture when this code changes.
		/// </summary>
		private int[] ItemCode;

		/// <summary>
		/// Item code SetEquipSlot last saw in each slot; it is used only to restart the grade
		/// effect when the slot's item changes.
		/// </summary>
		private int[] TempItem;

		private UITexture[] ItemList;

		private GameObject[] itemEffects;

		private GameObject[] ObjItem;

		private UISprite hp;

		private GameObject[] woundObjects;

		private UILabel[] woundType;

		private GameObject brokenMark;

		private UILabel weaponType;

		private UILabel weaponTypeCount;

		/// <summary>
		/// Slots are named Item_01 to Item_06, since {0:00} pads i + 1 to two digits, and wounds
		/// are Wounds/Wound_1 to _3. Each slot button sends its message to the panel instance, so
		/// Observer_UserList.inst must already be set when the rows are built.
		/// </summary>
		public AliveListItem(Transform pParent)
		{
			this.Parent = pParent.gameObject;
			this.Img = pParent.FindChild("Spr_CharProfile").GetComponent<UISprite>();
			this.DeadImg = pParent.FindChild("Spr_DeadMark").GetComponent<UISprite>();
			this.KillCount = pParent.FindChild("Spr_KillCount/Label_KillCount").GetComponent<UILabel>();
			this.UserLevel = pParent.FindChild("Label_Level").GetComponent<UILabel>();
			this.UserName = pParent.FindChild("Label_Name").GetComponent<UILabel>();
			this.lbLastTime = pParent.FindChild("PlacePanel/Label_Time").GetComponent<UILabel>();
			this.hp = pParent.FindChild("Hp_Bar").GetComponent<UISprite>();
			this.weaponType = pParent.FindChild("Label_Familiarity").GetComponent<UILabel>();
			this.weaponTypeCount = pParent.FindChild("Label_FamiliarityCount").GetComponent<UILabel>();
			this.brokenMark = pParent.FindChild("Item_01/Broken_Mark").gameObject;
			this.ItemCode = new int[6];
			this.ObjItem = new GameObject[6];
			this.ItemList = new UITexture[6];
			this.itemEffects = new GameObject[6];
			this.TempItem = new int[6];
			this.woundObjects = new GameObject[3];
			this.woundType = new UILabel[3];
			for (int i = 0; i < 6; i++)
			{
				string name = string.Format("Item_{0:00}", i + 1);
				this.ObjItem[i] = pParent.FindChild(name).gameObject;
				this.ObjItem[i].GetComponent<UIButtonMessage>().target = Observer_UserList.inst.gameObject;
				this.ItemList[i] = pParent.FindChild(name).FindChild("Tx_Icon").GetComponent<UITexture>();
				this.ItemList[i].mainTexture = null;
				this.ItemCode[i] = 0;
				this.itemEffects[i] = this.ObjItem[i].transform.FindChild("FindItem").gameObject;
				this.TempItem[i] = 0;
			}
			for (int j = 0; j < 3; j++)
			{
				this.woundObjects[j] = pParent.FindChild(string.Format("Wounds/Wound_{0}", j + 1)).gameObject;
				this.woundType[j] = this.woundObjects[j].transform.FindChild("Label").GetComponent<UILabel>();
			}
		}

		public GameObject GetParent()
		{
			return this.Parent;
		}

		/// <summary>
		/// Resets the row to a neutral state before each SetInfo: default portrait, initial
		/// colours, full health, a hidden broken mark and hidden wounds, and ??? for familiarity
		/// and wound text.
		/// </summary>
		public void initInfo()
		{
			this.Img.spriteName = "Pic001";
			this.Img.color = GlobalConfig.color32_AliveList_Init;
			this.UserName.color = GlobalConfig.color32_AliveList_Init;
			this.UserLevel.color = GlobalConfig.color32_AliveList_Init;
			this.KillCount.color = GlobalConfig.color32_AliveList_Init;
			this.lbLastTime.color = GlobalConfig.color32_AliveList_Init;
			this.weaponType.text = "???";
			this.weaponTypeCount.text = "???";
			this.brokenMark.SetActive(false);
			this.hp.fillAmount = 1f;
			for (int i = 0; i < this.woundObjects.Length; i++)
			{
				this.woundObjects[i].SetActive(false);
				this.woundType[i].text = "???";
			}
		}

		/// <summary>
		/// Repaints the whole row; a null info leaves it untouched. Equipment is applied before
		/// SetAliveList, so for a dead player the icons just set are cleared again and the
		/// last-field text is blanked. Wounds are shown only for a non-empty list, because initInfo
		/// has already hidden all three.
		/// </summary>
		public void SetInfo(EnemyInfomation pInfo)
		{
			if (pInfo == null)
			{
				return;
			}
			this.initInfo();
			this.SetName(pInfo.userNickname);
			this.SetLevel(pInfo.FieldCharacterLevel);
			this.SetAliveImg(pInfo.activeCharacterSkinType);
			FieldTypeData fieldTypeData = GameDB.fieldType.Find(pInfo.lastEncounteredFieldType);
			this.lbLastTime.text = fieldTypeData.Name;
			this.SetLabelKillNum(pInfo.characterKillCount);
			this.SetEquipInfo(pInfo.equipments);
			this.SetHealth(pInfo.health, pInfo.maxHealth);
			this.SetAliveList(pInfo.Dead);
			this.SetWeaponTypeFamiliarity((WeaponType)pInfo.weaponType, (int)pInfo.familiarity);
			if (pInfo.woundedTypes != null && pInfo.woundedTypes.Count > 0)
			{
				this.SetWounds(pInfo.woundedTypes);
			}
			this.SetBrokenMark((pInfo.equipments != null) ? pInfo.equipments.GetEquipItem(ItemType.WEAPON) : null);
			this.lbLastTime.transform.GetComponent<Lobby_SkinName_Anim>().Init_Observer();
		}

		/// <summary>
		/// Shows the mark only when a weapon is equipped and flagged almost broken; SetActive is
		/// skipped when the state already matches.
		/// </summary>
		private void SetBrokenMark(FieldItem weapon)
		{
			if (weapon == null)
			{
				this.brokenMark.SetActive(false);
				return;
			}
			if (this.brokenMark.activeSelf == weapon.weaponAlmostBroken)
			{
				return;
			}
			this.brokenMark.SetActive(weapon.weaponAlmostBroken);
		}

		private void SetWeaponTypeFamiliarity(WeaponType type, int count)
		{
			this.weaponType.text = type.GetName();
			this.weaponTypeCount.text = count.ToString();
		}

		/// <summary>
		/// Fills the wound slots in list order, one per entry. The row has three slots, and slots
		/// past the list's length keep the hidden state that initInfo set.
		/// </summary>
		private void SetWounds(List<WoundType> wounds)
		{
			for (int i = 0; i < wounds.Count; i++)
			{
				this.woundObjects[i].SetActive(true);
				this.woundType[i].text = wounds[i].GetName();
			}
		}

		/// <summary>
		/// Fill is the health fraction, and the bar turns red at 20% or below: 30 of 200 gives 0.15
		/// and a red bar, while 50 of 200 gives 0.25 and a white one.
		/// </summary>
		private void SetHealth(float health, float maxHealth)
		{
			this.hp.fillAmount = health / maxHealth;
			if (this.hp.fillAmount <= 0.2f)
			{
				this.hp.color = Color.red;
			}
			else
			{
				this.hp.color = Color.white;
			}
		}

		public string GetNickName()
		{
			return this.UserName.text;
		}

		/// <summary>
		/// Drops the icon textures and zeroes ItemCode, so the next ChangeItemTexture with a real
		/// code loads the icon again.
		/// </summary>
		public void UnloadAllAssets()
		{
			for (int i = 0; i < 6; i++)
			{
				if (this.ItemList[i] != null)
				{
					this.ItemList[i].mainTexture = null;
				}
				this.ItemCode[i] = 0;
			}
		}

		/// <summary>
		/// A dead row is greyed and loses its health bar, item slots, wounds and last-field text,
		/// and its icons are unloaded. An alive row gets back its colours, health bar and six
		/// slots. Wound objects are not re-shown here; SetWounds does that.
		/// </summary>
		public void SetAliveList(bool _Dead)
		{
			if (_Dead)
			{
				this.UnloadAllAssets();
				this.hp.gameObject.SetActive(false);
				this.DeadImg.gameObject.SetActive(true);
				this.UserName.color = GlobalConfig.color32_AliveList_1;
				this.UserLevel.color = GlobalConfig.color32_AliveList_1;
				this.KillCount.color = GlobalConfig.color32_AliveList_1;
				this.lbLastTime.color = GlobalConfig.color32_AliveList_1;
				this.Img.color = GlobalConfig.color32_AliveList_2;
				for (int i = 0; i < 6; i++)
				{
					this.ObjItem[i].SetActive(false);
				}
				this.lbLastTime.text = string.Empty;
				for (int j = 0; j < this.woundObjects.Length; j++)
				{
					this.woundObjects[j].SetActive(false);
				}
			}
			else
			{
				this.hp.gameObject.SetActive(true);
				this.DeadImg.gameObject.SetActive(false);
				this.UserName.color = GlobalConfig.color32_AliveList_Init;
				this.UserLevel.color = GlobalConfig.color32_AliveList_Init;
				this.KillCount.color = GlobalConfig.color32_AliveList_Init;
				this.lbLastTime.color = GlobalConfig.color32_AliveList_Init;
				this.Img.color = GlobalConfig.color32_AliveList_Init;
				for (int k = 0; k < 6; k++)
				{
					this.ObjItem[k].SetActive(true);
				}
			}
		}

		/// <summary>
		/// Slot order is weapon, head, chest, arm, leg, trinket, matching Item_01 to Item_06. With
		/// no equipment every icon is cleared and the broken mark hidden, while the grade effects
		/// are left as they were.
		/// </summary>
		public void SetEquipInfo(Equipments _Info)
		{
			if (_Info == null)
			{
				for (int i = 0; i < 6; i++)
				{
					this.ItemList[i].mainTexture = null;
					this.ItemCode[i] = 0;
				}
				this.brokenMark.SetActive(false);
				return;
			}
			this.SetEquipSlot(_Info.GetEquipItem(ItemType.WEAPON), 0);
			this.SetEquipSlot(_Info.GetEquipItem(ItemType.HEAD_PROTECTOR), 1);
			this.SetEquipSlot(_Info.GetEquipItem(ItemType.CHEST_PROTECTOR), 2);
			this.SetEquipSlot(_Info.GetEquipItem(ItemType.ARM_PROTECTOR), 3);
			this.SetEquipSlot(_Info.GetEquipItem(ItemType.LEG_PROTECTOR), 4);
			this.SetEquipSlot(_Info.GetEquipItem(ItemType.TRINKET), 5);
		}

		/// <summary>
		/// When the item code differs from TempItem, the grade effect's sprite prefix is replaced,
		/// and the effect is shown only for epic, rare or legend grades. An emptied slot gets the
		/// empty prefix and is hidden. The icon is handled by ChangeItemTexture, which does its own
		/// change check.
		/// </summary>
		private void SetEquipSlot(FieldItem item, int num)
		{
			if (item != null)
			{
				if (this.TempItem[num] != item.item)
				{
					this.itemEffects[num].GetComponent<UISpriteAnimation>().namePrefix = this.GetItemEffectName(item);
					if (this.GetItemEffectName(item).Equals(string.Empty))
					{
						this.itemEffects[num].SetActive(false);
					}
					else
					{
						this.itemEffects[num].SetActive(true);
					}
				}
				this.TempItem[num] = item.item;
				this.ChangeItemTexture(num, item.item);
			}
			else
			{
				if (this.TempItem[num] != 0)
				{
					this.itemEffects[num].GetComponent<UISpriteAnimation>().namePrefix = this.GetItemEffectName(item);
					if (this.GetItemEffectName(item).Equals(string.Empty))
					{
						this.itemEffects[num].SetActive(false);
					}
					else
					{
						this.itemEffects[num].SetActive(true);
					}
					this.TempItem[num] = 0;
				}
				this.ChangeItemTexture(num, 0);
			}
		}

		/// <summary>
		/// Maps an item's grade to an effect sprite prefix; null items and other grades yield an
		/// empty string, which callers treat as no effect.
		/// </summary>
		private string GetItemEffectName(FieldItem item)
		{
			if (item == null)
			{
				return string.Empty;
			}
			switch (item.ItemData.itemGrade)
			{
			case ItemGrade.EPIC:
				return "Fx_Create_Epic_";
			case ItemGrade.RARE:
				return "Fx_Create_Rare_";
			case ItemGrade.LEGEND:
				return "Fx_Create_Legend_";
			default:
				return string.Empty;
			}
		}

		private void ChangeItemTexture(int _Select, int _Item)
		{
			if (this.ItemCode[_Select] != _Item)
			{
				this.ItemCode[_Select] = _Item;
				if (this.ItemCode[_Select] != 0)
				{
					this.ItemList[_Select].mainTexture = GameDB.item.GetIconTexture(this.ItemCode[_Select]);
				}
				else
				{
					this.ItemList[_Select].mainTexture = null;
				}
			}
		}

		public int GetItemCode(int _Select)
		{
			return this.ItemCode[_Select];
		}

		public void SetName(string _NickName)
		{
			this.UserName.text = _NickName;
		}

		public void SetLevel(string level)
		{
			this.UserLevel.text = string.Format("Lv.{0}", level);
		}

		/// <summary>
		/// Levels below 1 show as Lv.?; level 7 shows as Lv.7.
		/// </summary>
		public void SetLevel(int level)
		{
			if (level < 1)
			{
				this.SetLevel("?");
				return;
			}
			this.SetLevel(level.ToString());
		}

		/// <summary>
		/// Null or empty text shows 0.
		/// </summary>
		public void SetLabelKillNum(string pLabel)
		{
			if (string.IsNullOrEmpty(pLabel))
			{
				this.KillCount.text = "0";
			}
			else
			{
				this.KillCount.text = string.Format("{0}", pLabel);
			}
		}

		public void SetLabelKillNum(int pLabel)
		{
			this.SetLabelKillNum(pLabel.ToString());
		}

		/// <summary>
		/// Type 0 uses a fixed default profile sprite; any other value is looked up in the
		/// character table.
		/// </summary>
		public void SetAliveImg(int _Type)
		{
			if (_Type == 0)
			{
				this.Img.spriteName = "CharProfile_00000";
			}
			else
			{
				this.Img.spriteName = GameDB.character.GetProfileSprite(_Type);
			}
		}
	}

	/// <summary>
	/// Builds all ten rows from Grid/UserListInfo_01 to _10 and caches the tooltip widgets, which
	/// sit under the same Grid.
	/// </summary>
	protected override void _Awake()
	{
		this.SetOption(Ingame_Panel<Observer_UserList>.Options.Closable);
		this.UserListInfo = new Observer_UserList.AliveListItem[10];
		for (int i = 0; i < 10; i++)
		{
			this.UserListInfo[i] = new Observer_UserList.AliveListItem(base.transform.FindChild(string.Format("Grid/UserListInfo_{0:00}", i + 1)));
		}
		this.objToolTip_EquipedItem_Info = base.transform.FindChild("Grid/Obj_ToolTip_EquipedItem_Info").gameObject;
		this.lbToolTip_EquipedItem_Info_Name = base.transform.FindChild("Grid/Obj_ToolTip_EquipedItem_Info/Label_ToolTip_EquipedItem_Info_Name").GetComponent<UILabel>();
		this.lbToolTip_EquipedItem_Info_Desc = base.transform.FindChild("Grid/Obj_ToolTip_EquipedItem_Info/Label_ToolTip_EquipedItem_Info_Desc").GetComponent<UILabel>();
	}

	protected override void OnInit()
	{
		// Every enemy update refreshes the list through UpdateList; OnOpen also refreshes it
		// directly.
		Ingame.inst.eventManager.OnEnemyUpdated += new IngameEventManager.EnemyUpdatedHandler(this.UpdateList);
	}

	protected override void OnOpen()
	{
		base.SetOption(Ingame_Panel<Observer_UserList>.Options.Static);
		// Moves the panel 600 units left of where it sits, then tweens x back to 0 over 0.3
		// seconds, so it slides in from the left.
		base.transform.localPosition += new Vector3(-600f, 0f, 0f);
		this.UpdateList();
		base.transform.DOLocalMoveX(0f, 0.3f, false);
	}

	private void UpdateList()
	{
		if (Ingame.inst.game.allEnemyInfomation == null)
		{
			return;
		}
		// Started by method name, so each update starts another run of the coroutine.
		base.StartCoroutine("UserList");
	}

	private IEnumerator UserList()
	{
		// Rows are written only after a quarter-second wait.
		yield return new WaitForSeconds(0.25f);
		int idx = 0;
		// The second orderby becomes the primary key, and because LINQ's OrderBy is stable the
		// nickname order survives within each group. Alive players (Dead false) come first, and
		// each group is alphabetical by nickname.
		IOrderedEnumerable<KeyValuePair<string, EnemyInfomation>> userDict = from key in Ingame.inst.game.allEnemyInfomation.enemyInfos
		orderby key.Value.userNickname
		orderby key.Value.Dead
		select key;
		foreach (KeyValuePair<string, EnemyInfomation> item in userDict)
		{
			// The entry keyed by the local player's nickname is skipped, so it takes no row. At
			// most ten other players are shown, and the rest are dropped.
			if (!(item.Key == Ingame.inst.player.GetMyNickname()))
			{
				this.UserListInfo[idx].GetParent().SetActive(true);
				this.UserListInfo[idx].SetInfo(item.Value);
				idx++;
				if (idx >= 10)
				{
					break;
				}
			}
		}
		yield break;
	}

	private void SetSelectedEquipedItemTransform(Transform _selectedItemTransForm)
	{
		this.selectedItemTransForm = _selectedItemTransForm;
	}

	private void SetToolTipEquipedItem_Name(ItemData itemData)
	{
		// Puts GetGradeColor's result in brackets ahead of the item name.
		this.SetToolTipEquipedItem_Name(string.Format("[{1}]{0}", itemData.GetItemName(), itemData.GetGradeColor(false)));
	}

	private void SetToolTipEquipedItem_Name(string _selectedItem_Name)
	{
		this.lbToolTip_EquipedItem_Info_Name.text = _selectedItem_Name;
	}

	/// <summary>
	/// Weapons show their base offence truncated to an integer; armour, trinket and both ammo types
	/// show defence; any other type shows ???.
	/// </summary>
	private void SetToolTipEquipedItem_Desc(ItemData itemData)
	{
		string selectedItem_Desc = string.Empty;
		switch (itemData.itemType)
		{
		case ItemType.WEAPON:
			selectedItem_Desc = string.Format("공격력 +{0}", (int)itemData.baseOffence);
			break;
		case ItemType.HEAD_PROTECTOR:
		case ItemType.CHEST_PROTECTOR:
		case ItemType.ARM_PROTECTOR:
		case ItemType.LEG_PROTECTOR:
		case ItemType.TRINKET:
		case ItemType.AMMO_BULLET:
		case ItemType.AMMO_ARROW:
			selectedItem_Desc = string.Format("방어력 +{0}", itemData.defence);
			break;
		default:
			selectedItem_Desc = string.Format("???", new object[0]);
			break;
		}
		this.lbToolTip_EquipedItem_Info_Desc.text = selectedItem_Desc;
	}

	/// <summary>
	/// Row and slot numbers come from the strings GetLastIndexString takes from the parent row name
	/// and the clicked slot name (UserListInfo_NN, Item_NN). Both are 1-based, hence the -1. An
	/// empty slot (code 0) does nothing.
	/// </summary>
	public void OnClickEquipItem(GameObject _gameObject)
	{
		int item = Convert.ToInt32(_gameObject.transform.parent.name.GetLastIndexString());
		int equipSlot = Convert.ToInt32(_gameObject.name.GetLastIndexString());
		int itemCode = this.UserListInfo[item - 1].GetItemCode(equipSlot - 1);
		if (itemCode == 0)
		{
			return;
		}
		this.objToolTip_EquipedItem_Info.GetComponent<UIWidget>().alpha = 1f;
		// Replays the fade-in from full alpha on every accepted click.
		this.objToolTip_EquipedItem_Info.GetComponent<TweenAlpha>().ResetToBeginning();
		this.objToolTip_EquipedItem_Info.GetComponent<TweenAlpha>().PlayForward();
		ItemData itemData;
		// Places the tooltip in the row's space, 70 units from the icon: above it when the
		// combined y is below -300, otherwise below. For example, a row at -280 with an icon at
		// -40 sums to -320, so the tooltip goes to -250.
		if (_gameObject.transform.parent.transform.localPosition.y + _gameObject.transform.localPosition.y < -300f)
		{
			this.objToolTip_EquipedItem_Info.transform.localPosition = _gameObject.transform.parent.transform.localPosition + _gameObject.transform.localPosition + new Vector3(0f, 70f, 0f);
		}
		else
		{
			this.objToolTip_EquipedItem_Info.transform.localPosition = _gameObject.transform.parent.transform.localPosition + _gameObject.transform.localPosition + new Vector3(0f, -70f, 0f);
		}
		// An unknown item code hides the tooltip and stops there.
		itemData = GameDB.item.Find(itemCode);
		if (itemData != null)
		{
			this.SetToolTipEquipedItem_Name(itemData);
			this.SetToolTipEquipedItem_Desc(itemData);
		}
		else
		{
			if (this.objToolTip_EquipedItem_Info.activeSelf)
			{
				this.objToolTip_EquipedItem_Info.SetActive(false);
			}
			return;
		}
		// A second click on the same icon while the tooltip is shown closes it; any other click
		// records the icon and shows the tooltip.
		if (this.selectedItemTransForm == _gameObject.transform && this.objToolTip_EquipedItem_Info.activeSelf)
		{
			this.objToolTip_EquipedItem_Info.SetActive(false);
		}
		else
		{
			this.SetSelectedEquipedItemTransform(_gameObject.transform);
			this.objToolTip_EquipedItem_Info.SetActive(true);
		}
	}

	public void TooltipInvisible()
	{
		this.objToolTip_EquipedItem_Info.SetActive(false);
	}
}
