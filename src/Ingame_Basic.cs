/*
 * Drives the main in-game HUD panel: it binds NGUI widgets by hierarchy path in _Awake, subscribes
 * to the game's event manager in OnInit, and turns those events into updates of the inventory
 * strip, the health, stamina and experience bars, the skill buttons and the combat commands.
 * Health and stamina each use two stacked progress bars, a front bar and a result bar, moved by
 * self-restarting coroutines so a loss or gain shows as a trailing tinted segment. Field and
 * combat command groups slide in and out with DOTween moves and alpha tweens, while flagBattle and
 * ActiveAction decide which group is live and block repeated combat clicks. Button handlers route
 * actions to the socket, the battle manager or popups, and in scenario mode the first attack plays
 * a locally queued result. OnInit relies on the widgets bound in _Awake, and initInventoryItems
 * must size InventoryItems before SetItem, AddFieldItem or the click handlers read it.
 */
using BlackSurvival.Model;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ingame_Basic : Ingame_Panel<Ingame_Basic>
{
	/// <summary>
	/// Debuff kinds that have an on-screen message; None hides the message.
	/// </summary>
	public enum DebuffType
	{
		None,
		Slow,
		Bleeding
	}

	/// <summary>
	/// View of one inventory cell. Because it is a struct held in an array, its methods must be
	/// called on the array element (InventoryInfo[i].Method()); calling them on a copy still
	/// changes the widgets but loses the CurrentItem update.
	/// </summary>
	private struct BasicInventoryInfo
	{
		private UITexture Icon;

		private UILabel Name;

		private UILabel Point;

		private GameObject Lock;

		private GameObject broken_mark;

		/// <summary>
		/// Item code shown in this cell, 0 for empty. ChangeItemIcon compares against it to skip
		/// reloading the icon when the same code is set again, and IsHaveItem reads it.
		/// </summary>
		private int CurrentItem;

		/// <summary>
		/// Finds child widgets by fixed names. Tx_Icon, Label_Name, Label_Point and BrokenMark must
		/// exist, since a missing child gives a null Transform and the following member access
		/// throws; only Spr_Lock is optional. The cell starts blank with both marks hidden.
		/// </summary>
		public BasicInventoryInfo(GameObject _Target)
		{
			this.Icon = _Target.transform.FindChild("Tx_Icon").GetComponent<UITexture>();
			this.Name = _Target.transform.FindChild("Label_Name").GetComponent<UILabel>();
			this.Point = _Target.transform.FindChild("Label_Point").GetComponent<UILabel>();
			this.broken_mark = _Target.transform.FindChild("BrokenMark").gameObject;
			// When the cell has no Spr_Lock child, Lock stays null and SetLockMark and
			// SetEmptyInven skip it.
			if ((bool)_Target.transform.FindChild("Spr_Lock"))
			{
				this.Lock = _Target.transform.FindChild("Spr_Lock").gameObject;
			}
			else
			{
				this.Lock = null;
			}
			this.CurrentItem = 0;
			this.Name.text = string.Empty;
			this.Point.text = string.Empty;
			this.Icon.mainTexture = null;
			this.SetLockMark(false);
			this.SetBrokenMark(false);
		}

		public void SetLockMark(bool flag)
		{
			if (this.Lock != null)
			{
				this.Lock.SetActive(flag);
			}
		}

		/// <summary>
		/// Clears text and texture and hides the lock, but leaves CurrentItem and Icon.enabled as
		/// they were, so IsHaveItem keeps reporting the previous item until SetItemInfo runs.
		/// </summary>
		public void SetEmptyInven()
		{
			if (this.Lock != null)
			{
				this.Lock.SetActive(false);
			}
			this.Icon.mainTexture = null;
			this.Name.text = string.Empty;
			this.Point.text = string.Empty;
		}

		/// <summary>
		/// A null FieldItem and one whose item code is 0 both clear the cell. The icon update runs
		/// first because the branch below reads the CurrentItem it sets; a nonzero CurrentItem
		/// implies _ItemInfo is not null. Example: item code 0 gives CurrentItem 0, so labels are
		/// emptied and the broken mark hidden.
		/// </summary>
		public void SetItemInfo(FieldItem _ItemInfo)
		{
			int code = (_ItemInfo != null) ? _ItemInfo.item : 0;
			this.ChangeItemIcon(code);
			if (this.CurrentItem == 0)
			{
				this.Name.text = string.Empty;
				this.Point.text = string.Empty;
				this.SetBrokenMark(false);
			}
			else
			{
				// Name, point text and the almost-broken flag come from the FieldItem itself, so
				// they refresh on every call even when the icon is left untouched.
				this.Name.text = _ItemInfo.GetFieldCompleteName();
				this.Point.text = _ItemInfo.GetFieldCompletePoint();
				this.SetBrokenMark(_ItemInfo.weaponAlmostBroken);
			}
		}

		public void SetBrokenMark(bool isEnabled)
		{
			this.broken_mark.SetActive(isEnabled);
		}

		/// <summary>
		/// Code 0 clears and disables the icon. A different nonzero code loads its texture from
		/// GameDB and enables the icon. The same code as before changes nothing, so repeated
		/// refreshes do not reload the texture.
		/// </summary>
		private void ChangeItemIcon(int _Item)
		{
			if (_Item == 0)
			{
				this.CurrentItem = 0;
				this.Icon.mainTexture = null;
				this.Icon.enabled = false;
			}
			else if (this.CurrentItem != _Item)
			{
				this.CurrentItem = _Item;
				this.Icon.mainTexture = GameDB.item.GetIconTexture(this.CurrentItem);
				this.Icon.enabled = true;
			}
		}

		public bool IsHaveItem()
		{
			return this.CurrentItem != 0;
		}
	}

	public const int MAX_INDICATABLE_WOUND_COUNT = 3;

	private UIWidget debuffMsg;

	private UILabel debuffMsgLabel;

	/// <summary>
	/// Type of the status effect most recently activated. RemoveDebufMsg hides the message only
	/// when the ending effect equals this, so an older effect expiring does not hide a newer
	/// message.
	/// </summary>
	private StatusEffectType lastEffect;

	private UIWidget InfoInventory;

	private TweenAlpha InfoInventoryTween;

	private GameObject InvenBoxLock;

	/// <summary>
	/// Six cell views built in InitInventory, indexed 0 to 5 for Inven_01 to Inven_06.
	/// </summary>
	private Ingame_Basic.BasicInventoryInfo[] InventoryInfo;

	/// <summary>
	/// The Spr_InvenFull markers of the six slots; a marker is active while its cell holds an item.
	/// </summary>
	private GameObject[] inven_slot;

	/// <summary>
	/// Items behind the cells, created by initInventoryItems and null before it. Empty slots hold a
	/// placeholder FieldItem with item 0 rather than null after initInventoryItems, RemoveItem and
	/// RemoveInvenItemAll.
	/// </summary>
	private FieldItem[] InventoryItems;

	/// <summary>
	/// Number of usable slots, replaced by the inventory capacity in initInventoryItems. Loops over
	/// InventoryItems, InventoryInfo and inven_slot use it as their bound, so it must not exceed
	/// InventoryItems.Length or six.
	/// </summary>
	private int MaxInvenCount = 5;

	private float fTempExpBar;

	/// <summary>
	/// Gate shared by IeMoveExpBar runs; a newer run clears it to stop an older loop, see that
	/// coroutine.
	/// </summary>
	private bool ChangeExpBar = true;

	/// <summary>
	/// Target health ratio (current / max) read by the health coroutines each step.
	/// </summary>
	private float fHpPercent;

	/// <summary>
	/// Health from the previous SetHealth call, used to decide whether the change is big enough to
	/// show the effect sprite.
	/// </summary>
	private float beforeHealthPoint;

	private bool isChangeHp;

	/// <summary>
	/// Set by MoveHealthBar when a new change arrives; while true, running step coroutines exit,
	/// and the delay coroutines clear it a frame later before starting a fresh step toward the new
	/// target.
	/// </summary>
	private bool HpBarMovingNow;

	private float HpBarCurrent;

	private float StBarCurrent;

	private float TempHpCurrent;

	private float TempStCurrent;

	private float fStaminaPercent;

	private float beforeStaminaPoint;

	private bool isChangeST;

	private bool StBarMovingNow;

	private UILabel TimeLeft;

	/// <summary>
	/// Seconds left for the local countdown run by StartFakeTimer.
	/// </summary>
	private int fakeLeftTime;

	/// <summary>
	/// Last positive time passed to ShowTime, or 0; returned by GetTimer.
	/// </summary>
	private int realLeftTime;

	private UIPanel BasicPanel;

	private Transform trBasicPanel;

	private UIWidget InfoCommand;

	public GameObject objChat;

	public GameObject objAlive;

	public GameObject objLeftTime;

	public ButtonCoolDownControl moveButtonCoolDown;

	private GameObject BtnChat;

	private GameObject BtnAliveList;

	private GameObject SearchObj;

	private UISprite remember_box;

	private UILabel remember_count_label;

	private UISprite remember_box_2;

	private UILabel remember_count_label_2;

	private UIWidget InfoStatus;

	private TweenAlpha InfoStatusTween;

	private UITexture myCharacter;

	private UIProgressBar ExpProgress;

	private UILabel lbAttackValue;

	private UILabel lbDefenseValue;

	private UILabel lbFamiliarityType;

	private UILabel lbFamiliarityValue;

	private UISprite sprMasteryMark;

	private UILabel lbLevel;

	private UILabel lbHealthValue;

	private UILabel lbStaminaValue;

	private UISprite sprHealthBar;

	private UISprite sprStaminaBar;

	/// <summary>
	/// Front health bar; on a loss it eases down behind the result bar, on a gain it jumps to the
	/// target at once.
	/// </summary>
	private UIProgressBar HealthProgress;

	private UIProgressBar StaminaProgress;

	/// <summary>
	/// Result health bar; on a loss it jumps to the target, on a gain it eases up behind the front
	/// bar.
	/// </summary>
	private UIProgressBar HealthResultProgress;

	private UIProgressBar StaminaResultProgress;

	private float CurrentHealthPoint;

	private float CurrentStaminaPoint;

	/// <summary>
	/// The _Max of the last SetHealth call, used as the divisor for the bar ratio and shown in the
	/// label.
	/// </summary>
	private float totalMaxHealthPoint;

	/// <summary>
	/// Inherent maximum health stored at the end of each SetHealth; the next call compares it to
	/// the current inherent maximum to detect a drop.
	/// </summary>
	private float MaxHealthPoint;

	private float MaxStaminaPoint;

	/// <summary>
	/// Highest level seen. SetLevel only raises it, and the label shows it when IeMoveExpBar wraps
	/// or in the cases SetLevel handles directly.
	/// </summary>
	private int CharacterLevel;

	/// <summary>
	/// Truncated attack and defense totals, kept so RemoveStimulant can subtract from them.
	/// </summary>
	private int CharTotalAttack;

	private int CharTotalDefense;

	/// <summary>
	/// Specialty data per activation type, filled by InitCharacterSpecialty and replaced by
	/// OnChangeSkillButton; null means the character has no skill of that type.
	/// </summary>
	private CharacterSpecialtyData PassiveSpecialty;

	private CharacterSpecialtyData FieldSpecialty;

	private string PassiveSkillName = string.Empty;

	private string FieldSkillName = string.Empty;

	private string CombatSkillName = string.Empty;

	private CharacterSpecialtyData CombatSpecialty;

	private CharacterSpecialtyData potential;

	private FPSDisplay fpsChecker;

	private UISprite sirenIcon;

	private SkillEffectManager skillEffectManager;

	private Transform FieldCommand;

	private TweenAlpha FieldCommandTween;

	private UIButton FieldSkillBtn;

	private BoxCollider2D fieldSkillCollider;

	private UILabel lbFieldSkillBtn;

	private UISprite FieldSkillIcon;

	private UIButton potentialSkillBtn;

	private UILabel lbPotentialSkillBtn;

	private BoxCollider2D potentialSkillCollider;

	private UISprite potentialSkillIcon;

	private UILabel lbCurrentPlace;

	private UISprite sprStanceIcon;

	private GameObject FieldBtn1;

	private GameObject FieldBtn2;

	private GameObject FieldBtn3;

	/// <summary>
	/// True while the field group is reduced to the move button, set by SetActiveFieldBtn.
	/// </summary>
	public bool isInBattle;

	private Transform CombatCommand;

	private TweenAlpha CombatCommandTween;

	private UIButton CombatSkillBtn;

	private BoxCollider2D combatSkillCollider;

	private UILabel lbCombatSkillBtn;

	private UISprite CombatSkillIcon;

	private UIWidget CombatSkillAlpha;

	private GameObject FirstAttackBtn;

	private UILabel lbFirstAttackBtn;

	private UISprite FirstAttackBtnIcon;

	private GameObject SecondAttackBtn;

	private UILabel lbSecondAttackBtn;

	private UISprite SecondAttackBtnIcon;

	private GameObject RunAwayBtn;

	private UILabel lbRunAwayBtn;

	private UISprite sprRunAwayIcon;

	/// <summary>
	/// Weapon types sent by the two attack buttons; ReplaceAttackButtons sets the first to the
	/// equipped familiarity type and the second to NONE.
	/// </summary>
	private BlackSurvival.Model.WeaponType firstWeaponType;

	private BlackSurvival.Model.WeaponType secondWeaponType;

	/// <summary>
	/// Blocks repeated combat input: set true by the attack, run-away and combat skill handlers,
	/// cleared when CombatBtnActive(false) finishes sliding the combat group out.
	/// </summary>
	private bool ActiveAction;

	public ActionLogUI actionLogUI;

	/// <summary>
	/// Opponent of the current battle, set in OnStartBattle and cleared in OnEndBattle; the attack
	/// handlers return early while it is null.
	/// </summary>
	private BattleUserInfo attackTargetInfo;

	/// <summary>
	/// Makes StartGame take effect once per panel instance.
	/// </summary>
	private bool wasStartGame;

	/// <summary>
	/// True while combat commands are shown. GetActiveSearch returns false then, which blocks the
	/// chat, alive list, remember, item and info handlers.
	/// </summary>
	private bool flagBattle;

	private FieldItem SelectedHaveItem;

	/// <summary>
	/// Binds the debuff message widgets and subscribes to the status effect events; _OnDestroy
	/// removes the same two handlers.
	/// </summary>
	private void InitDebuffEffect()
	{
		this.debuffMsg = GameUtil.Bind<UIWidget>(base.transform, "DebuffMsg");
		this.debuffMsgLabel = GameUtil.Bind<UILabel>(this.debuffMsg.transform, "Label");
		Ingame.inst.eventManager.OnStatusEffectActivated += new IngameEventManager.StatusEffectHandler(this.CheckDebugEffect);
		Ingame.inst.eventManager.OnStatusEffectDeactivated += new IngameEventManager.StatusEffectTypeHandler(this.RemoveDebufMsg);
	}

	/// <summary>
	/// Each activated effect replaces lastEffect. LegShot shows the Slow message and Arteriotomy
	/// the Bleeding message; any other effect hides whatever message was shown.
	/// </summary>
	public void CheckDebugEffect(StatusEffect statusEffectStatus)
	{
		this.lastEffect = statusEffectStatus.statusEffectType;
		switch (statusEffectStatus.statusEffectType)
		{
		case StatusEffectType.LegShot:
			this.SetDebuffMsg(Ingame_Basic.DebuffType.Slow);
			break;
		case StatusEffectType.Arteriotomy:
			this.SetDebuffMsg(Ingame_Basic.DebuffType.Bleeding);
			break;
		default:
			this.SetDebuffMsg(Ingame_Basic.DebuffType.None);
			break;
		}
	}

	/// <summary>
	/// Hides the message and resets lastEffect only when the deactivated type matches the last
	/// activated one.
	/// </summary>
	private void RemoveDebufMsg(StatusEffectType statusEffectStatus)
	{
		if (this.lastEffect == statusEffectStatus)
		{
			this.SetDebuffLabel(null);
			this.lastEffect = StatusEffectType.None;
		}
	}

	/// <summary>
	/// Slow and Bleeding each show one fixed sentence; None, or any other value, hides the message.
	/// </summary>
	public void SetDebuffMsg(Ingame_Basic.DebuffType debuff)
	{
		Ingame_Basic.DebuffType debuffType = debuff;
		if (debuffType != Ingame_Basic.DebuffType.Slow)
		{
			if (debuffType != Ingame_Basic.DebuffType.Bleeding)
			{
				this.SetDebuffLabel(null);
			}
			else
			{
				this.SetDebuffLabel("출혈에 걸려 행동 당 피해를 입습니다.");
			}
		}
		else
		{
			this.SetDebuffLabel("둔화에 걸려 탐색 속도가 느려졌습니다.");
		}
	}

	/// <summary>
	/// Null fades the message out and keeps the old text; other text is passed through
	/// LocalizationDB.Dynamic, written to the label and faded in.
	/// </summary>
	private void SetDebuffLabel(string text)
	{
		if (text != null)
		{
			this.debuffMsgLabel.text = LocalizationDB.Dynamic(text);
			this.SetDebufMsgAlpha(1f);
		}
		else
		{
			this.SetDebufMsgAlpha(0f);
		}
	}

	public void SetDebufMsgAlpha(float alpha)
	{
		// Fades the message object to the given alpha over 0.5 seconds, playing once.
		EffectControl.Play_Alpha(this.debuffMsg.gameObject, 0.5f, alpha, UITweener.Style.Once, null, null);
	}

	/// <summary>
	/// Builds the six cells from two parallel branches of the panel: InvenScroll holds the cell
	/// widgets, InvenSlots holds the full markers and the sixth slot's box lock. The count is fixed
	/// at six whatever the capacity.
	/// </summary>
	private void InitInventory()
	{
		this.InfoInventory = this.trBasicPanel.FindChild("Inventory").GetComponent<UIWidget>();
		this.InfoInventoryTween = this.trBasicPanel.FindChild("Inventory").GetComponent<TweenAlpha>();
		this.InvenBoxLock = this.trBasicPanel.FindChild("Inventory/InvenSlots/Inven_06/Spr_BoxLock").gameObject;
		this.InventoryInfo = new Ingame_Basic.BasicInventoryInfo[6];
		this.InventoryInfo[0] = new Ingame_Basic.BasicInventoryInfo(this.trBasicPanel.FindChild("Inventory/InvenScroll/Inven_01").gameObject);
		this.InventoryInfo[1] = new Ingame_Basic.BasicInventoryInfo(this.trBasicPanel.FindChild("Inventory/InvenScroll/Inven_02").gameObject);
		this.InventoryInfo[2] = new Ingame_Basic.BasicInventoryInfo(this.trBasicPanel.FindChild("Inventory/InvenScroll/Inven_03").gameObject);
		this.InventoryInfo[3] = new Ingame_Basic.BasicInventoryInfo(this.trBasicPanel.FindChild("Inventory/InvenScroll/Inven_04").gameObject);
		this.InventoryInfo[4] = new Ingame_Basic.BasicInventoryInfo(this.trBasicPanel.FindChild("Inventory/InvenScroll/Inven_05").gameObject);
		this.InventoryInfo[5] = new Ingame_Basic.BasicInventoryInfo(this.trBasicPanel.FindChild("Inventory/InvenScroll/Inven_06").gameObject);
		this.inven_slot = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			// Names are formed as Inven_01 to Inven_06; the single leading zero in the format
			// suits the one-digit indices this loop produces.
			this.inven_slot[i] = this.trBasicPanel.FindChild(string.Format("Inventory/InvenSlots/Inven_0{0}/Spr_InvenFull", i + 1)).gameObject;
		}
		this.ClearInvenSlot();
	}

	/// <summary>
	/// Returns the first entry whose item code matches, or null when none does. Null entries are
	/// logged and skipped. Needs InventoryItems to have been created.
	/// </summary>
	public FieldItem GetSelectItem(int _Item)
	{
		for (int i = 0; i < this.InventoryItems.Length; i++)
		{
			if (this.InventoryItems[i] == null)
			{
				ArchLogger.Error("[Ingame_Basic.GetSelectItem] Item is null");
			}
			else if (this.InventoryItems[i].item == _Item)
			{
				return this.InventoryItems[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the index of the last matching entry, since the loop does not stop at a match, or
	/// -1. Example: codes [5, 7, 5] and 5 give 2.
	/// </summary>
	public int GetSelectItemNumber(int _Item)
	{
		int result = -1;
		for (int i = 0; i < this.InventoryItems.Length; i++)
		{
			if (this.InventoryItems[i] != null)
			{
				if (this.InventoryItems[i].item == _Item)
				{
					result = i;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Clears both the item array and the markers, copies _Items into the first slots in order,
	/// then redraws. _Items.Count must not exceed InventoryItems.Length or the six markers. The
	/// redraw recomputes markers from item codes, so a copied item with code 0 ends with its marker
	/// hidden.
	/// </summary>
	public void SetItem(List<FieldItem> _Items)
	{
		this.ClearInvenList();
		this.ClearInvenSlot();
		if (_Items != null && _Items.Count > 0)
		{
			for (int i = 0; i < _Items.Count; i++)
			{
				this.InventoryItems[i] = _Items[i];
				this.inven_slot[i].SetActive(true);
			}
		}
		this.SetItemsByInventoryItems();
	}

	/// <summary>
	/// Nulls the first MaxInvenCount entries; does nothing while InventoryItems is still null.
	/// </summary>
	public void ClearInvenList()
	{
		for (int i = 0; i < this.MaxInvenCount; i++)
		{
			if (this.InventoryItems != null)
			{
				this.InventoryItems[i] = null;
			}
		}
	}

	private void ClearInvenSlot()
	{
		for (int i = 0; i < this.inven_slot.Length; i++)
		{
			this.inven_slot[i].SetActive(false);
		}
	}

	/// <summary>
	/// Index of the last entry within MaxInvenCount whose fieldItemCode equals _Code, or -1. Every
	/// entry in that range must be non-null.
	/// </summary>
	private int IsSameCode(string _Code)
	{
		int result = -1;
		for (int i = 0; i < this.MaxInvenCount; i++)
		{
			if (this.InventoryItems[i].fieldItemCode == _Code)
			{
				result = i;
			}
		}
		return result;
	}

	/// <summary>
	/// Only high-rank items have materials, so anything else returns false. Both materials must be
	/// present; with _All the equipped items also count (HaveItemAll), without it only the
	/// inventory does.
	/// </summary>
	public bool HaveItemMaterialInInventory(ItemData itemData, bool _All = true)
	{
		if (!itemData.IsHighRankItem())
		{
			return false;
		}
		if (_All)
		{
			if (this.HaveItemAll(itemData.GetMaterial1()) && this.HaveItemAll(itemData.GetMaterial2()))
			{
				return true;
			}
		}
		else if (this.HaveItem(itemData.GetMaterial1()) && this.HaveItem(itemData.GetMaterial2()))
		{
			return true;
		}
		return false;
	}

	public bool HaveItem(ItemData itemData1, ItemData itemData2)
	{
		return this.HaveItem(itemData1.code) && this.HaveItem(itemData2.code);
	}

	/// <summary>
	/// Returns true for an empty array. After the first missing item the remaining checks are
	/// skipped and the result stays false.
	/// </summary>
	public bool HaveItems(ItemData[] itemDatas)
	{
		bool flag = true;
		for (int i = 0; i < itemDatas.Length; i++)
		{
			if (flag)
			{
				flag = this.HaveItem(itemDatas[i].code);
			}
		}
		return flag;
	}

	public bool HaveItem(int itemCode)
	{
		return Ingame.inst.player.inventory.HaveItem(itemCode);
	}

	/// <summary>
	/// Counts an item as owned when it is either in the inventory or equipped.
	/// </summary>
	public bool HaveItemAll(int itemCode)
	{
		return Ingame.inst.player.inventory.HaveItem(itemCode) || Ingame.inst.player.equipments.HaveItem(itemCode);
	}

	/// <summary>
	/// Redraws the first MaxInvenCount cells from InventoryItems and shows each full marker exactly
	/// when its cell ended up holding an item. Cells past MaxInvenCount, such as the sixth when
	/// capacity is 5, are left as they are.
	/// </summary>
	public void SetItemsByInventoryItems()
	{
		int num = 0;
		for (int i = 0; i < this.MaxInvenCount; i++)
		{
			this.InventoryInfo[i].SetItemInfo(this.InventoryItems[i]);
			if (this.InventoryInfo[i].IsHaveItem())
			{
				num++;
				this.inven_slot[i].SetActive(true);
			}
			else
			{
				this.inven_slot[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// The tween runs forward to hide and in reverse to show; the rotation status follows the same
	/// flag.
	/// </summary>
	public void SetActiveInventory(bool flagOn)
	{
		if (flagOn)
		{
			this.InfoInventoryTween.PlayReverse();
		}
		else
		{
			this.InfoInventoryTween.PlayForward();
		}
		MonoBehaviourInstance<InventoryRotate>.Instance.SetRotateStatus(flagOn);
	}

	/// <summary>
	/// Fills every slot with a placeholder FieldItem (item 0, empty code) so later loops can read
	/// .item without null checks. A capacity of 6 unlocks the sixth slot; any other capacity shows
	/// the lock on cell index 5 and the box lock. Must run after InitInventory, and capacities
	/// above six would index past the six cells.
	/// </summary>
	public void initInventoryItems(int maxInventoryCount)
	{
		this.InventoryItems = new FieldItem[maxInventoryCount];
		for (int i = 0; i < maxInventoryCount; i++)
		{
			this.InventoryItems[i] = new FieldItem();
			this.InventoryItems[i].item = 0;
			this.InventoryItems[i].fieldItemCode = string.Empty;
		}
		this.MaxInvenCount = maxInventoryCount;
		if (this.MaxInvenCount == 6)
		{
			this.InvenBoxLock.SetActive(false);
		}
		else
		{
			this.InventoryInfo[5].SetLockMark(true);
			this.InvenBoxLock.SetActive(true);
		}
	}

	public void SetInvnentroyRotate(bool rotateOn = true)
	{
		MonoBehaviourInstance<InventoryRotate>.Instance.SetRotateStatus(rotateOn);
	}

	/// <summary>
	/// Animates the experience bar to _BarResult, a 0..1 fraction. A run that finds the gate closed
	/// (another run in its 0.05 s wait) does nothing. A run that starts while another is looping
	/// closes the gate, which ends the older loop, then reopens it after its wait and animates to
	/// its own target, so the newest call wins.
	/// </summary>
	private IEnumerator IeMoveExpBar(float _BarResult)
	{
		yield return null;
		this.ExpProgress.ForceUpdate();
		if (this.ChangeExpBar)
		{
			this.ChangeExpBar = false;
			yield return new WaitForSeconds(0.05f);
			this.ChangeExpBar = true;
			while (this.ChangeExpBar && this.ExpProgress.value != _BarResult)
			{
				// Target at or above the bar: climb 0.025 per frame, with an exact last step.
				// Example 0.30 to 0.36: 0.325, 0.35, then +0.01.
				if (_BarResult >= this.ExpProgress.value)
				{
					this.fTempExpBar = _BarResult - this.ExpProgress.value;
					if (this.fTempExpBar >= 0.025f)
					{
						this.ExpProgress.value += 0.025f;
					}
					else
					{
						this.ExpProgress.value += this.fTempExpBar;
					}
				}
				else
				{
					// Target below the bar is read as a level-up wrap: fill toward 1 at 0.05 per
					// frame, snapping to 1 when less than 0.05 is left.
					this.fTempExpBar = 1f - this.ExpProgress.value;
					if (this.fTempExpBar >= 0.05f)
					{
						this.ExpProgress.value += 0.05f;
					}
					else
					{
						this.ExpProgress.value = 1f;
					}
					// Below level 18 a full bar resets to 0, plays the level-up effect and shows
					// the stored level, then the loop climbs to the target. Example level 5, bar
					// 0.9, target 0.2: 0.95, 1.0, reset to 0, then 0.025 per frame up to 0.2.
					if (this.CharacterLevel < 18)
					{
						if (_BarResult >= 1f)
						{
							_BarResult = 0f;
						}
						if (this.ExpProgress.value >= 1f)
						{
							this.ExpProgress.value = 0f;
							Ingame_Panel<EffectManager>.inst.OnStartLevelUp();
							this.ShowCurrentLevel();
						}
					}
					else
					{
						// At level 18 or higher no reset happens; the bar is held at 1 and the
						// level label refreshed.
						this.ShowCurrentLevel();
					}
				}
				yield return null;
			}
		}
		yield break;
	}

	private void SetHealthBar(float _Percent)
	{
		this.HealthProgress.value = _Percent;
	}

	private void SetResultHealthBar(float _Percent)
	{
		this.HealthResultProgress.value = _Percent;
	}

	/// <summary>
	/// Runs on every health event. The first call, or any call after health reached 0, seeds the
	/// previous value from the player's ability unless the game has ended. A change smaller than
	/// 0.1 either way hides the effect sprite and suppresses the rest effect.
	/// </summary>
	public void SetHealth(float _Current, float _Max)
	{
		Debug.Log("[SetHealth]");
		if (this.beforeHealthPoint <= 0f && GlobalData.ModeStatus != GameMode.PLAYEND)
		{
			this.beforeHealthPoint = Ingame.inst.player.ability.health;
		}
		this.isChangeHp = this.CheckEffect(this.beforeHealthPoint - _Current);
		this.sprHealthBar.gameObject.SetActive(this.CheckEffect(this.beforeHealthPoint - _Current));
		this.beforeHealthPoint = _Current;
		// Compares the inherent maximum stored by the previous call with the current one, so the
		// exhaust effect plays when the inherent maximum has dropped since the last update.
		if (this.MaxHealthPoint > Ingame.inst.player.GeInherentMaxHealth())
		{
			ArchLogger.Debug("[EXHAUST]");
			Ingame_Panel<EffectManager>.inst.OnStartExhaust();
		}
		this.CurrentHealthPoint = _Current;
		// Current is capped at _Max; a negative _Max additionally forces current 0 and max 1 so
		// the ratio below is 0.
		if (this.CurrentHealthPoint > _Max)
		{
			this.CurrentHealthPoint = _Max;
			if (_Max < 0f)
			{
				this.CurrentHealthPoint = 0f;
				_Max = 1f;
			}
		}
		this.MaxHealthPoint = Ingame.inst.player.GeInherentMaxHealth();
		this.totalMaxHealthPoint = _Max;
		this.lbHealthValue.text = string.Format("{0} / {1}", (int)this.CurrentHealthPoint, (int)this.totalMaxHealthPoint);
		// Example: current 45 and max 90 give the label "45 / 90" and ratio 0.5, which
		// MoveHealthBar maps to SLIGHT.
		this.fHpPercent = (float)((float)this.CurrentHealthPoint / (float)this.totalMaxHealthPoint);
		this.MoveHealthBar(this.fHpPercent);
	}

	/// <summary>
	/// Fill amount of the health effect sprite, the tinted segment shown while the bars move apart.
	/// </summary>
	public float GetHealthEffectProgress()
	{
		return this.sprHealthBar.fillAmount;
	}

	/// <summary>
	/// True when the change is at least 0.1 in either direction; smaller differences count as no
	/// change.
	/// </summary>
	private bool CheckEffect(float amount)
	{
		if (amount < 0.1f && amount > -0.1f)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Once started, reschedules itself every frame. The front bar rises 0.01 per frame toward the
	/// target and snaps down to it; the result bar falls 0.01 per frame and snaps up.
	/// </summary>
	private IEnumerator RepeatHpMoveBar()
	{
		if (this.fHpPercent > this.HealthProgress.value)
		{
			this.HealthProgress.value += 0.01f;
		}
		else if (this.fHpPercent < this.HealthProgress.value)
		{
			this.HealthProgress.value = this.fHpPercent;
		}
		if (this.fHpPercent < this.HealthResultProgress.value)
		{
			this.HealthResultProgress.value -= 0.01f;
		}
		else if (this.fHpPercent > this.HealthResultProgress.value)
		{
			this.HealthResultProgress.value = this.fHpPercent;
		}
		yield return null;
		base.StartCoroutine(this.RepeatHpMoveBar());
		yield break;
	}

	/// <summary>
	/// Compares the new ratio with the result bar. On a loss the effect sprite turns red, the
	/// result bar jumps and the front bar eases down; on a gain it turns yellow, the front bar
	/// jumps and the result bar eases up, with the rest effect only when the change passed
	/// CheckEffect. An equal ratio starts no animation but still refreshes the blink and the blood
	/// overlay.
	/// </summary>
	public void MoveHealthBar(float _Percent)
	{
		if (_Percent < this.HealthResultProgress.value)
		{
			this.sprHealthBar.color = new Color32(165, 46, 42, byte.MaxValue);
			// Setting this first makes any step coroutine left from an earlier change exit on its
			// next frame.
			this.HpBarMovingNow = true;
			base.StartCoroutine(this.IeMoveHPBarDownDelay());
		}
		else if (_Percent > this.HealthResultProgress.value)
		{
			this.sprHealthBar.color = new Color32(243, 249, 154, byte.MaxValue);
			this.HpBarMovingNow = true;
			if (this.isChangeHp)
			{
				Ingame_Panel<EffectManager>.inst.OnStartSetRestHp();
			}
			base.StartCoroutine(this.IeMoveHPBarUpDelay());
		}
		this.UpdateHealthBarTwinkle();
		// Overlay thresholds on the ratio: below 0.2 CRITICAL, below 0.4 SERIOUS, below 0.6
		// SLIGHT, below 0.8 SCRATCHED, otherwise NORMAL. Example 0.35 gives SERIOUS.
		if (_Percent < 0.2f)
		{
			Ingame_Panel<BloodEffect>.inst.SetStatus(HealthStatus.CRITICAL);
		}
		else if (_Percent < 0.4f)
		{
			Ingame_Panel<BloodEffect>.inst.SetStatus(HealthStatus.SERIOUS);
		}
		else if (_Percent < 0.6f)
		{
			Ingame_Panel<BloodEffect>.inst.SetStatus(HealthStatus.SLIGHT);
		}
		else if (_Percent < 0.8f)
		{
			Ingame_Panel<BloodEffect>.inst.SetStatus(HealthStatus.SCRATCHED);
		}
		else
		{
			Ingame_Panel<BloodEffect>.inst.SetStatus(HealthStatus.NORMAL);
		}
	}

	/// <summary>
	/// Reads health from the player rather than the values passed to SetHealth, and returns when
	/// maximum health is 0 or less so the ratio is never divided by zero. Above 20% the colour
	/// tween is stopped on a fixed colour; at or below it restarts from the beginning.
	/// </summary>
	private void UpdateHealthBarTwinkle()
	{
		float maxHealth = Ingame.inst.player.GetMaxHealth();
		float health = Ingame.inst.player.GetHealth();
		if (Ingame.inst.player.GetMaxHealth() <= 0f)
		{
			return;
		}
		TweenColor component = this.HealthResultProgress.GetComponent<TweenColor>();
		if (health / maxHealth > 0.2f)
		{
			component.value = new Color32(156, 239, 136, byte.MaxValue);
			component.enabled = false;
		}
		else
		{
			component.enabled = true;
			component.ResetToBeginning();
			component.PlayForward();
		}
	}

	/// <summary>
	/// Uses an absolute 20-point threshold instead of a ratio, and a maximum below 40 never blinks.
	/// Example: max 100 and stamina 15 blink; max 30 and stamina 15 stay steady.
	/// </summary>
	private void UpdateStaminaBarTwinkel()
	{
		float maxStamina = Ingame.inst.player.GetMaxStamina();
		float stamina = Ingame.inst.player.GetStamina();
		TweenColor component = this.StaminaResultProgress.GetComponent<TweenColor>();
		if (stamina > 20f || maxStamina < 40f)
		{
			component.value = new Color32(181, 218, 238, byte.MaxValue);
			component.enabled = false;
		}
		else if (stamina <= 20f)
		{
			component.enabled = true;
			component.ResetToBeginning();
			component.PlayForward();
		}
	}

	/// <summary>
	/// Jumps the front bar to the target, waits one frame so this change's MovingNow flag has
	/// stopped older steps, then clears the flag and starts easing the result bar.
	/// </summary>
	private IEnumerator IeMoveHPBarUpDelay()
	{
		this.SetHealthBar(this.fHpPercent);
		yield return null;
		this.HpBarMovingNow = false;
		base.StartCoroutine(this.IeMoveHPBarUp(this.fHpPercent));
		yield break;
	}

	/// <summary>
	/// Each step moves the result bar by 4 × remaining gap × deltaTime and restarts itself as a new
	/// coroutine after one frame, giving an easing that slows near the target. When the gap is
	/// 0.011 or less the bar snaps to the target and the chain ends. Example: gap 0.5 at 60 fps
	/// moves about 0.033 on the first step.
	/// </summary>
	private IEnumerator IeMoveHPBarUp(float _BarResult)
	{
		if (!this.HpBarMovingNow)
		{
			this.HpBarCurrent = this.HealthResultProgress.value;
			if (_BarResult >= this.HpBarCurrent)
			{
				this.TempHpCurrent = _BarResult - this.HpBarCurrent;
			}
			else
			{
				this.TempHpCurrent = this.HpBarCurrent - _BarResult;
			}
			if (this.TempHpCurrent > 0.011f)
			{
				if (_BarResult > this.HpBarCurrent)
				{
					this.HpBarCurrent += this.TempHpCurrent * 4f * Time.deltaTime;
				}
				this.SetResultHealthBar(this.HpBarCurrent);
				yield return null;
				base.StartCoroutine(this.IeMoveHPBarUp(_BarResult));
			}
			else
			{
				this.SetResultHealthBar(_BarResult);
			}
		}
		yield break;
	}

	/// <summary>
	/// Mirror of the up delay: the result bar jumps to the target, then the front bar eases down.
	/// </summary>
	private IEnumerator IeMoveHPBarDownDelay()
	{
		this.SetResultHealthBar(this.fHpPercent);
		yield return null;
		this.HpBarMovingNow = false;
		base.StartCoroutine(this.IeMoveHPBarDown(this.fHpPercent));
		yield break;
	}

	/// <summary>
	/// Same easing as IeMoveHPBarUp but applied to the front bar and only in the downward
	/// direction.
	/// </summary>
	private IEnumerator IeMoveHPBarDown(float _BarResult)
	{
		if (!this.HpBarMovingNow)
		{
			this.HpBarCurrent = this.HealthProgress.value;
			if (_BarResult >= this.HpBarCurrent)
			{
				this.TempHpCurrent = _BarResult - this.HpBarCurrent;
			}
			else
			{
				this.TempHpCurrent = this.HpBarCurrent - _BarResult;
			}
			if (this.TempHpCurrent > 0.011f)
			{
				if (this.HpBarCurrent > _BarResult)
				{
					this.HpBarCurrent -= this.TempHpCurrent * 4f * Time.deltaTime;
				}
				this.SetHealthBar(this.HpBarCurrent);
				yield return null;
				base.StartCoroutine(this.IeMoveHPBarDown(_BarResult));
			}
			else
			{
				this.SetHealthBar(_BarResult);
			}
		}
		yield break;
	}

	private void SetStaminaBar(float _Percent)
	{
		this.StaminaProgress.value = _Percent;
	}

	private void SetResultStaminaBar(float _Percent)
	{
		this.StaminaResultProgress.value = _Percent;
	}

	/// <summary>
	/// The stored current keeps the raw value, while the label and the ratio use the value capped
	/// at _Max. Example: current 120 and max 100 give "100 / 100" and ratio 1.
	/// </summary>
	public void SetStamina(float _Current, float _Max)
	{
		this.CurrentStaminaPoint = _Current;
		this.MaxStaminaPoint = _Max;
		if (_Current > _Max)
		{
			_Current = _Max;
		}
		if (this.beforeStaminaPoint <= 0f && GlobalData.ModeStatus != GameMode.PLAYEND)
		{
			this.beforeStaminaPoint = Ingame.inst.player.ability.stamina;
		}
		// isChangeST uses the general 0.1 threshold and gates the rest effect, while the effect
		// sprite uses the stricter CheckStaminaEffect.
		this.isChangeST = this.CheckEffect(this.beforeStaminaPoint - _Current);
		this.sprStaminaBar.gameObject.SetActive(this.CheckStaminaEffect(this.beforeStaminaPoint - _Current));
		this.beforeStaminaPoint = _Current;
		this.lbStaminaValue.text = string.Format("{0} / {1}", (int)_Current, (int)_Max);
		this.fStaminaPercent = (float)((float)_Current / (float)this.MaxStaminaPoint);
		this.MoveStaminaBar(this.fStaminaPercent);
	}

	/// <summary>
	/// Shows the effect sprite for any gain (negative difference) or a loss of 8 or more. Example:
	/// previous 50 and current 45 hide it, 40 or 55 show it.
	/// </summary>
	private bool CheckStaminaEffect(float damage)
	{
		return damage < 0f || damage >= 8f;
	}

	/// <summary>
	/// Self-rescheduling per-frame stamina updater. When the target is above it, the front bar is
	/// lowered by 0.01 per frame, and above the target it snaps down; the result bar falls 0.01 per
	/// frame and snaps up.
	/// </summary>
	private IEnumerator RepeatStaminaMoveBar()
	{
		if (this.fStaminaPercent > this.StaminaProgress.value)
		{
			this.StaminaProgress.value -= 0.01f;
		}
		else if (this.fStaminaPercent < this.StaminaProgress.value)
		{
			this.StaminaProgress.value = this.fStaminaPercent;
		}
		if (this.fStaminaPercent < this.StaminaResultProgress.value)
		{
			this.StaminaResultProgress.value -= 0.01f;
		}
		else if (this.fStaminaPercent > this.StaminaResultProgress.value)
		{
			this.StaminaResultProgress.value = this.fStaminaPercent;
		}
		yield return null;
		base.StartCoroutine(this.RepeatStaminaMoveBar());
		yield break;
	}

	/// <summary>
	/// Same scheme as MoveHealthBar with a blue gain tint; stamina has no overlay equivalent of the
	/// blood status.
	/// </summary>
	private void MoveStaminaBar(float _Percent)
	{
		if (_Percent < this.StaminaResultProgress.value)
		{
			this.sprStaminaBar.color = new Color32(165, 46, 42, byte.MaxValue);
			this.StBarMovingNow = true;
			base.StartCoroutine(this.IeMoveSTBarDownDelay());
		}
		else if (_Percent > this.StaminaResultProgress.value)
		{
			this.sprStaminaBar.color = new Color32(182, 234, byte.MaxValue, byte.MaxValue);
			this.StBarMovingNow = true;
			if (this.isChangeST)
			{
				Ingame_Panel<EffectManager>.inst.OnStartSetRestSt();
			}
			base.StartCoroutine(this.IeMoveSTBarUpDelay());
		}
		this.UpdateStaminaBarTwinkel();
	}

	/// <summary>
	/// Unlike the health version, waits 0.2 seconds before easing the result bar up, so the gain
	/// segment stays visible a little longer.
	/// </summary>
	private IEnumerator IeMoveSTBarUpDelay()
	{
		this.SetStaminaBar(this.fStaminaPercent);
		yield return new WaitForSeconds(0.2f);
		this.StBarMovingNow = false;
		base.StartCoroutine(this.IeMoveSTBarUp(this.fStaminaPercent));
		yield break;
	}

	/// <summary>
	/// Same per-frame easing and 0.011 snap threshold as the health bars, applied to the stamina
	/// result bar.
	/// </summary>
	private IEnumerator IeMoveSTBarUp(float _BarResult)
	{
		if (!this.StBarMovingNow)
		{
			this.StBarCurrent = this.StaminaResultProgress.value;
			if (_BarResult >= this.StBarCurrent)
			{
				this.TempStCurrent = _BarResult - this.StBarCurrent;
			}
			else
			{
				this.TempStCurrent = this.StBarCurrent - _BarResult;
			}
			if (this.TempStCurrent > 0.011f)
			{
				if (_BarResult > this.StBarCurrent)
				{
					this.StBarCurrent += this.TempStCurrent * 4f * Time.deltaTime;
				}
				this.SetResultStaminaBar(this.StBarCurrent);
				yield return null;
				base.StartCoroutine(this.IeMoveSTBarUp(_BarResult));
			}
			else
			{
				this.SetResultStaminaBar(_BarResult);
			}
		}
		yield break;
	}

	private IEnumerator IeMoveSTBarDownDelay()
	{
		this.SetResultStaminaBar(this.fStaminaPercent);
		yield return null;
		this.StBarMovingNow = false;
		base.StartCoroutine(this.IeMoveSTBarDown(this.fStaminaPercent));
		yield break;
	}

	/// <summary>
	/// Eases the front stamina bar down toward the target with the same step rule.
	/// </summary>
	private IEnumerator IeMoveSTBarDown(float _BarResult)
	{
		if (!this.StBarMovingNow)
		{
			this.StBarCurrent = this.StaminaProgress.value;
			if (_BarResult >= this.StBarCurrent)
			{
				this.TempStCurrent = _BarResult - this.StBarCurrent;
			}
			else
			{
				this.TempStCurrent = this.StBarCurrent - _BarResult;
			}
			if (this.TempStCurrent > 0.011f)
			{
				if (this.StBarCurrent > _BarResult)
				{
					this.StBarCurrent -= this.TempStCurrent * 4f * Time.deltaTime;
				}
				this.SetStaminaBar(this.StBarCurrent);
				yield return null;
				base.StartCoroutine(this.IeMoveSTBarDown(_BarResult));
			}
			else
			{
				this.SetStaminaBar(_BarResult);
			}
		}
		yield break;
	}

	public void SetAlphaBasicPanel(float _Alpha)
	{
		this.BasicPanel.alpha = _Alpha;
	}

	public void SetAlphaInfoCommandPanel(float _Aplha)
	{
		this.InfoCommand.alpha = _Aplha;
	}

	/// <summary>
	/// SearchCollider must carry a UIWidget for this to work.
	/// </summary>
	public void SetAlphaSearchCollider(float _Alpha)
	{
		this.SearchObj.GetComponent<UIWidget>().alpha = _Alpha;
	}

	public void SetAlphaInventory(float _Alpha)
	{
		this.InfoInventory.alpha = _Alpha;
	}

	public void SetAlphaCharacterStatus(float _Alpha)
	{
		this.InfoStatus.alpha = _Alpha;
	}

	public void SetAlphaNavigator(float _Alpha)
	{
	}

	public void SetAppearNavigator()
	{
	}

	public void SetDisappearNavigator()
	{
	}

	public void SetAlphaFieldCommand(float _Alpha)
	{
		this.FieldCommand.GetComponent<UIWidget>().alpha = _Alpha;
	}

	public void SetAlphaCombatCommand(float _Alpha)
	{
		this.CombatCommand.GetComponent<UIWidget>().alpha = _Alpha;
	}

	/// <summary>
	/// Started by method name so StopFakeTimer can stop it by the same name; each tick also
	/// restarts it by name.
	/// </summary>
	public void ShowFakeTime(int leftTime)
	{
		this.fakeLeftTime = leftTime;
		base.StartCoroutine("StartFakeTimer");
	}

	public void StopFakeTimer()
	{
		base.StopCoroutine("StartFakeTimer");
	}

	/// <summary>
	/// Shows the count, waits one second and decrements; at 0 the time display is hidden. Ticking
	/// continues only while the game has not ended and InfoCommand is fully opaque, otherwise the
	/// count stops where it is. Example start 3: shows 3, 2, 1, then hides. A negative start only
	/// makes the display visible.
	/// </summary>
	private IEnumerator StartFakeTimer()
	{
		if (!this.objLeftTime.activeSelf)
		{
			this.objLeftTime.SetActive(true);
		}
		if (this.fakeLeftTime > -1)
		{
			this.ShowTime(this.fakeLeftTime);
			yield return new WaitForSeconds(1f);
			this.fakeLeftTime--;
			if (this.fakeLeftTime <= 0)
			{
				this.objLeftTime.SetActive(false);
			}
			else if (GlobalData.ModeStatus != GameMode.PLAYEND)
			{
				if (this.InfoCommand.alpha == 1f)
				{
					base.StartCoroutine("StartFakeTimer");
				}
			}
		}
		yield break;
	}

	/// <summary>
	/// Formats minutes and zero-padded seconds, e.g. 125 gives "2:05". Passing exactly 10 adds the
	/// siren event effect, once per such call. Zero or negative shows "0:00" and stores 0.
	/// </summary>
	public void ShowTime(int _LeftTime)
	{
		if (_LeftTime > 0)
		{
			this.realLeftTime = _LeftTime;
			int minutes = _LeftTime / 60;
			int seconds = _LeftTime % 60;
			this.TimeLeft.text = string.Format("{0}:{1:00}", minutes, seconds);
			if (_LeftTime == 10)
			{
				Ingame_Panel<EventEffect>.inst.AddNewEventEffect(EventEffectType.BAN_MAP_SIREN);
			}
		}
		else
		{
			this.realLeftTime = 0;
			this.TimeLeft.text = "0:00";
		}
	}

	public int GetTimer()
	{
		return this.realLeftTime;
	}

	protected override void OnOpened()
	{
		// Status icons are repositioned only when that panel exists.
		if (MonoBehaviourInstance<PanelStatusIcon>.inst != null)
		{
			MonoBehaviourInstance<PanelStatusIcon>.inst.Reposition();
		}
	}

	/// <summary>
	/// Binding order matters: SetBtnStatusBattle needs the command groups and skill button bound by
	/// InitFieldCommand and InitCombatCommand. PopUpControl.inst is taken from a sibling PopUp
	/// object under this panel's parent.
	/// </summary>
	protected override void _Awake()
	{
		base.SetOption(Ingame_Panel<Ingame_Basic>.Options.Static);
		GlobalData.ModeStatus = GameMode.PLAYING;
		this.trBasicPanel = base.transform;
		this.BasicPanel = this.trBasicPanel.GetComponent<UIPanel>();
		this.InitCommand();
		this.InitInventory();
		this.InitActionLog();
		this.InitStatus();
		this.InitFieldCommand();
		this.InitCombatCommand();
		// Starts with field commands shown and combat commands hidden, which also sets flagBattle
		// false.
		this.SetBtnStatusBattle(false);
		this.InitDebuffEffect();
		PopUpControl.inst = base.transform.parent.FindChild("PopUp").GetComponent<PopUpControl>();
		PopUpControl.inst.InitConnectObject();
		this.skillEffectManager = GameUtil.Bind<SkillEffectManager>(base.transform, "SkillEffect");
		this.skillEffectManager.Init();
	}

	/// <summary>
	/// Two remember buttons are bound, one under FieldCommand and one under InfoCommand;
	/// SetRememberButton keeps them in step.
	/// </summary>
	private void InitCommand()
	{
		this.InfoCommand = this.trBasicPanel.FindChild("InfoCommand").GetComponent<UIWidget>();
		this.objChat = this.trBasicPanel.FindChild("InfoCommand/Chat").gameObject;
		this.objAlive = this.trBasicPanel.FindChild("InfoCommand/Alive").gameObject;
		this.objLeftTime = this.trBasicPanel.FindChild("InfoCommand/LeftTime").gameObject;
		this.TimeLeft = this.trBasicPanel.FindChild("InfoCommand/LeftTime/Label_Time").GetComponent<UILabel>();
		this.BtnChat = this.trBasicPanel.FindChild("InfoCommand/Chat/Btn_Chat").gameObject;
		this.BtnAliveList = this.trBasicPanel.FindChild("InfoCommand/Alive/Btn_Alive").gameObject;
		this.SearchObj = this.trBasicPanel.FindChild("SearchCollider").gameObject;
		this.sirenIcon = GameUtil.Bind<UISprite>(InfoCommand.transform, "LeftTime/SrirenIcon");
		this.remember_box = GameUtil.Bind<UISprite>(trBasicPanel, "FieldCommand/Remember/Btn_Rm");
		this.remember_count_label = GameUtil.Bind<UILabel>(this.remember_box.transform, "Remember_Count");
		this.remember_box_2 = GameUtil.Bind<UISprite>(InfoCommand.transform, "Remember (1)/Btn_Rm");
		this.remember_count_label_2 = GameUtil.Bind<UILabel>(InfoCommand.transform, "Remember (1)/Remember_Count");
	}

	private void InitActionLog()
	{
		this.actionLogUI = base.transform.FindChild("ActionLog").GetComponent<ActionLogUI>();
	}

	/// <summary>
	/// Each vital has a front progress bar on its object, a result bar child and a tinted effect
	/// sprite.
	/// </summary>
	private void InitStatus()
	{
		this.InfoStatus = this.trBasicPanel.FindChild("CharacterStatus").GetComponent<UIWidget>();
		this.InfoStatusTween = this.trBasicPanel.FindChild("CharacterStatus").GetComponent<TweenAlpha>();
		this.myCharacter = this.trBasicPanel.FindChild("CharacterStatus/ProfileObject/Spr_Profile").GetComponent<UITexture>();
		this.lbLevel = this.trBasicPanel.FindChild("CharacterStatus/LevelObject/Label_Level").GetComponent<UILabel>();
		this.ExpProgress = this.trBasicPanel.FindChild("CharacterStatus/ExpObject").GetComponent<UIProgressBar>();
		this.lbAttackValue = this.trBasicPanel.FindChild("CharacterStatus/Label_AtkPoint").GetComponent<UILabel>();
		this.lbDefenseValue = this.trBasicPanel.FindChild("CharacterStatus/Label_DfnPoint").GetComponent<UILabel>();
		this.lbFamiliarityType = this.trBasicPanel.FindChild("CharacterStatus/SkillBox/Label_Type").GetComponent<UILabel>();
		this.lbFamiliarityValue = this.trBasicPanel.FindChild("CharacterStatus/SkillBox/Label_Point").GetComponent<UILabel>();
		this.lbHealthValue = this.trBasicPanel.FindChild("CharacterStatus/HealthObject/Label_Point").GetComponent<UILabel>();
		this.lbStaminaValue = this.trBasicPanel.FindChild("CharacterStatus/StaminaObject/Label_Point").GetComponent<UILabel>();
		this.sprHealthBar = this.trBasicPanel.FindChild("CharacterStatus/HealthObject/Health").GetComponent<UISprite>();
		this.sprStaminaBar = this.trBasicPanel.FindChild("CharacterStatus/StaminaObject/Stamina").GetComponent<UISprite>();
		this.HealthProgress = this.trBasicPanel.FindChild("CharacterStatus/HealthObject").GetComponent<UIProgressBar>();
		this.StaminaProgress = this.trBasicPanel.FindChild("CharacterStatus/StaminaObject").GetComponent<UIProgressBar>();
		this.HealthResultProgress = this.trBasicPanel.FindChild("CharacterStatus/HealthObject/HealthResult").GetComponent<UIProgressBar>();
		this.StaminaResultProgress = this.trBasicPanel.FindChild("CharacterStatus/StaminaObject/StaminaResult").GetComponent<UIProgressBar>();
		this.sprMasteryMark = GameUtil.Bind<UISprite>(trBasicPanel, "CharacterStatus/SkillBox/Mastery_Mark");
	}

	public void SetActivePassivePanel(bool flagOn)
	{
	}

	/// <summary>
	/// Resets popup and back-key state and disables the remember buttons. Inventory, equipment and
	/// character display are filled only outside scenario mode and when a field character exists.
	/// Then 14 handlers are added with Delegate.Combine; _OnDestroy must remove each one, and
	/// UpdateBattleAbility is registered on two different events.
	/// </summary>
	protected override void OnInit()
	{
		Debug.LogWarning("Ingame_Basic.Start");
		Singleton<IngamePanelManager>.inst.deactiveAllPopupPanel();
		GlobalData.BackKeyStatusInScence = BackKeyStatus.NONE;
		MonoBehaviourInstance<InventoryRotate>.Instance.SetRotateStatus(true);
		this.sirenIcon.GrayScale(true);
		this.SetRememberButton(false, 0);
		if (Ingame.inst.player.fieldCharacter != null)
		{
			if (!GlobalData.IsScenarioMode)
			{
				// initInventoryItems must come before UpdateInventory because SetItem writes into
				// the array it creates.
				this.initInventoryItems(Ingame.inst.player.inventory.capacity);
				this.UpdateInventory(Ingame.inst.player.inventory);
				this.UpdateEquipments(Ingame.inst.player.equipments);
				this.InitFieldCharacter(Ingame.inst.player.fieldCharacter);
				this.skillEffectManager.SetCharacter(Ingame.inst.player.fieldCharacter.activeCharacterSkinType);
			}
		}
		IngameEventManager eventManager = Ingame.inst.eventManager;
		eventManager.OnEquipmentsUpdated = (IngameEventManager.EquipmentsUpdatedHandler)Delegate.Combine(eventManager.OnEquipmentsUpdated, new IngameEventManager.EquipmentsUpdatedHandler(this.UpdateEquipments));
		IngameEventManager eventManager2 = Ingame.inst.eventManager;
		eventManager2.OnUpdateInventory = (IngameEventManager.UpdateInventoryHandler)Delegate.Combine(eventManager2.OnUpdateInventory, new IngameEventManager.UpdateInventoryHandler(this.UpdateInventory));
		IngameEventManager eventManager3 = Ingame.inst.eventManager;
		eventManager3.OnUpdateCharacterHealth = (IngameEventManager.UpdateCharacterVitalHandler)Delegate.Combine(eventManager3.OnUpdateCharacterHealth, new IngameEventManager.UpdateCharacterVitalHandler(this.OnUpdateCharacterHealth));
		IngameEventManager eventManager4 = Ingame.inst.eventManager;
		eventManager4.OnUpdateCharacterStamina = (IngameEventManager.UpdateCharacterVitalHandler)Delegate.Combine(eventManager4.OnUpdateCharacterStamina, new IngameEventManager.UpdateCharacterVitalHandler(this.OnUpdateCharacterStamina));
		IngameEventManager eventManager5 = Ingame.inst.eventManager;
		eventManager5.OnUpdateCharacterLevel = (IngameEventManager.UpdateCharacterLevelHandler)Delegate.Combine(eventManager5.OnUpdateCharacterLevel, new IngameEventManager.UpdateCharacterLevelHandler(this.OnUpdateCharacterLevel));
		IngameEventManager eventManager6 = Ingame.inst.eventManager;
		eventManager6.OnUpdateCharacterExp = (IngameEventManager.UpdateCharacterExpHandler)Delegate.Combine(eventManager6.OnUpdateCharacterExp, new IngameEventManager.UpdateCharacterExpHandler(this.OnUpdateCharacterExp));
		IngameEventManager eventManager7 = Ingame.inst.eventManager;
		eventManager7.OnUpdateCharacterStance = (IngameEventManager.UpdateCharacterStanceHandler)Delegate.Combine(eventManager7.OnUpdateCharacterStance, new IngameEventManager.UpdateCharacterStanceHandler(this.UpdateCharacterStance));
		IngameEventManager eventManager8 = Ingame.inst.eventManager;
		eventManager8.OnUpdateBattleAbility = (IngameEventManager.UpdateBattleAbilityHandler)Delegate.Combine(eventManager8.OnUpdateBattleAbility, new IngameEventManager.UpdateBattleAbilityHandler(this.UpdateBattleAbility));
		IngameEventManager eventManager9 = Ingame.inst.eventManager;
		eventManager9.OnUpdateSkillStatus = (IngameEventManager.UpdateSkillStatusHandler)Delegate.Combine(eventManager9.OnUpdateSkillStatus, new IngameEventManager.UpdateSkillStatusHandler(this.OnUpdateSkillStatus));
		IngameEventManager eventManager10 = Ingame.inst.eventManager;
		eventManager10.OnChangeSkillButton = (IngameEventManager.ChangeSkillButtonHandler)Delegate.Combine(eventManager10.OnChangeSkillButton, new IngameEventManager.ChangeSkillButtonHandler(this.OnChangeSkillButton));
		IngameEventManager eventManager11 = Ingame.inst.eventManager;
		eventManager11.OnUseItem = (IngameEventManager.UseItemHandler)Delegate.Combine(eventManager11.OnUseItem, new IngameEventManager.UseItemHandler(this.ResultUseItem));
		IngameEventManager eventManager12 = Ingame.inst.eventManager;
		eventManager12.OnUpdateBattle = (IngameEventManager.BattleUpdateEventHandler)Delegate.Combine(eventManager12.OnUpdateBattle, new IngameEventManager.BattleUpdateEventHandler(this.ReplaceAttackButtons));
		IngameEventManager eventManager13 = Ingame.inst.eventManager;
		eventManager13.OnUpdateEquipFamiliarity = (IngameEventManager.FamiliarityEvent)Delegate.Combine(eventManager13.OnUpdateEquipFamiliarity, new IngameEventManager.FamiliarityEvent(this.SetFamiliarity));
		IngameEventManager eventManager14 = Ingame.inst.eventManager;
		eventManager14.OnUpdateCharacterOffenceAndDeffence = (IngameEventManager.UpdateCharacterOffenceAndDeffenceHandler)Delegate.Combine(eventManager14.OnUpdateCharacterOffenceAndDeffence, new IngameEventManager.UpdateCharacterOffenceAndDeffenceHandler(this.UpdateBattleAbility));
	}

	/// <summary>
	/// Skipped when Ingame.inst is gone. Removes the same 14 delegates plus the two status effect
	/// handlers; Delegate.Remove matches by target and method, so fresh delegate instances remove
	/// the ones added earlier.
	/// </summary>
	protected override void _OnDestroy()
	{
		if (Ingame.inst != null)
		{
			IngameEventManager eventManager = Ingame.inst.eventManager;
			eventManager.OnEquipmentsUpdated = (IngameEventManager.EquipmentsUpdatedHandler)Delegate.Remove(eventManager.OnEquipmentsUpdated, new IngameEventManager.EquipmentsUpdatedHandler(this.UpdateEquipments));
			IngameEventManager eventManager2 = Ingame.inst.eventManager;
			eventManager2.OnUpdateInventory = (IngameEventManager.UpdateInventoryHandler)Delegate.Remove(eventManager2.OnUpdateInventory, new IngameEventManager.UpdateInventoryHandler(this.UpdateInventory));
			IngameEventManager eventManager3 = Ingame.inst.eventManager;
			eventManager3.OnUpdateCharacterLevel = (IngameEventManager.UpdateCharacterLevelHandler)Delegate.Remove(eventManager3.OnUpdateCharacterLevel, new IngameEventManager.UpdateCharacterLevelHandler(this.OnUpdateCharacterLevel));
			IngameEventManager eventManager4 = Ingame.inst.eventManager;
			eventManager4.OnUpdateCharacterExp = (IngameEventManager.UpdateCharacterExpHandler)Delegate.Remove(eventManager4.OnUpdateCharacterExp, new IngameEventManager.UpdateCharacterExpHandler(this.OnUpdateCharacterExp));
			IngameEventManager eventManager5 = Ingame.inst.eventManager;
			eventManager5.OnUpdateCharacterHealth = (IngameEventManager.UpdateCharacterVitalHandler)Delegate.Remove(eventManager5.OnUpdateCharacterHealth, new IngameEventManager.UpdateCharacterVitalHandler(this.OnUpdateCharacterHealth));
			IngameEventManager eventManager6 = Ingame.inst.eventManager;
			eventManager6.OnUpdateCharacterStamina = (IngameEventManager.UpdateCharacterVitalHandler)Delegate.Remove(eventManager6.OnUpdateCharacterStamina, new IngameEventManager.UpdateCharacterVitalHandler(this.OnUpdateCharacterStamina));
			IngameEventManager eventManager7 = Ingame.inst.eventManager;
			eventManager7.OnUpdateCharacterStance = (IngameEventManager.UpdateCharacterStanceHandler)Delegate.Remove(eventManager7.OnUpdateCharacterStance, new IngameEventManager.UpdateCharacterStanceHandler(this.UpdateCharacterStance));
			IngameEventManager eventManager8 = Ingame.inst.eventManager;
			eventManager8.OnUpdateBattleAbility = (IngameEventManager.UpdateBattleAbilityHandler)Delegate.Remove(eventManager8.OnUpdateBattleAbility, new IngameEventManager.UpdateBattleAbilityHandler(this.UpdateBattleAbility));
			IngameEventManager eventManager9 = Ingame.inst.eventManager;
			eventManager9.OnUpdateSkillStatus = (IngameEventManager.UpdateSkillStatusHandler)Delegate.Remove(eventManager9.OnUpdateSkillStatus, new IngameEventManager.UpdateSkillStatusHandler(this.OnUpdateSkillStatus));
			IngameEventManager eventManager10 = Ingame.inst.eventManager;
			eventManager10.OnChangeSkillButton = (IngameEventManager.ChangeSkillButtonHandler)Delegate.Remove(eventManager10.OnChangeSkillButton, new IngameEventManager.ChangeSkillButtonHandler(this.OnChangeSkillButton));
			IngameEventManager eventManager11 = Ingame.inst.eventManager;
			eventManager11.OnUseItem = (IngameEventManager.UseItemHandler)Delegate.Remove(eventManager11.OnUseItem, new IngameEventManager.UseItemHandler(this.ResultUseItem));
			IngameEventManager eventManager12 = Ingame.inst.eventManager;
			eventManager12.OnUpdateBattle = (IngameEventManager.BattleUpdateEventHandler)Delegate.Remove(eventManager12.OnUpdateBattle, new IngameEventManager.BattleUpdateEventHandler(this.ReplaceAttackButtons));
			IngameEventManager eventManager13 = Ingame.inst.eventManager;
			eventManager13.OnUpdateEquipFamiliarity = (IngameEventManager.FamiliarityEvent)Delegate.Remove(eventManager13.OnUpdateEquipFamiliarity, new IngameEventManager.FamiliarityEvent(this.SetFamiliarity));
			IngameEventManager eventManager14 = Ingame.inst.eventManager;
			eventManager14.OnUpdateCharacterOffenceAndDeffence = (IngameEventManager.UpdateCharacterOffenceAndDeffenceHandler)Delegate.Remove(eventManager14.OnUpdateCharacterOffenceAndDeffence, new IngameEventManager.UpdateCharacterOffenceAndDeffenceHandler(this.UpdateBattleAbility));
			Ingame.inst.eventManager.OnStatusEffectActivated -= new IngameEventManager.StatusEffectHandler(this.CheckDebugEffect);
			Ingame.inst.eventManager.OnStatusEffectDeactivated -= new IngameEventManager.StatusEffectTypeHandler(this.RemoveDebufMsg);
		}
		this.myCharacter.mainTexture = null;
	}

	/// <summary>
	/// Seeds every status widget from the character snapshot, passing 0 as the delta for health and
	/// stamina.
	/// </summary>
	public void InitFieldCharacter(FieldCharacter fieldCharacter)
	{
		this.SetProfile(fieldCharacter.activeCharacterSkinType);
		this.SetExpPercent(fieldCharacter.characterAbility.exp, false);
		this.SetLevel(fieldCharacter.characterAbility.level);
		this.UpdateCharacterStance(fieldCharacter.characterStance);
		this.OnUpdateCharacterHealth(0f, fieldCharacter.characterAbility.health, fieldCharacter.characterAbility.maxHealth);
		this.OnUpdateCharacterStamina(0f, fieldCharacter.characterAbility.stamina, fieldCharacter.characterAbility.maxStamina);
		this.UpdateBattleAbility(fieldCharacter.CharacterOffence, fieldCharacter.CharacterDefence);
		this.InitCharacterSpecialty();
		BlackSurvival.Model.WeaponType equipFamiliarity = Ingame.inst.player.GetEquipFamiliarity();
		// Familiarity is truncated toward zero before display, e.g. 12.9 shows as 12.
		int familiarity = (int)Math.Truncate((double)Ingame.inst.player.fieldCharacter.GetFamiliarity(equipFamiliarity));
		this.SetFamiliarity(equipFamiliarity, familiarity);
	}

	/// <summary>
	/// Dispatches each skill by activation type, then applies its current status so the button
	/// matches whether it is usable; OnUpdateSkillStatus ignores passive skills.
	/// </summary>
	private void InitCharacterSpecialty()
	{
		foreach (CharacterSkillContext characterSkillContext in Ingame.inst.player.characterSkillContextList)
		{
			switch (characterSkillContext.GetActivateType())
			{
			case SkillActivateType.Passive:
				this.SetPassiveSkill(characterSkillContext);
				break;
			case SkillActivateType.Field:
				this.SetFieldSkillBtn(characterSkillContext);
				break;
			case SkillActivateType.Combat:
				this.SetCombatSkillBtn(characterSkillContext);
				break;
			case SkillActivateType.Potential:
				this.SetPotentialBtn(characterSkillContext);
				break;
			}
			this.OnUpdateSkillStatus(characterSkillContext.characterSpecialtyData, characterSkillContext.status);
		}
	}

	public void UpdateInventory(global::BlackSurvival.Model.Inventory inventory)
	{
		this.SetItem(inventory.FieldItems);
	}

	/// <summary>
	/// Only the familiarity display depends on equipment here; a null argument is logged and
	/// ignored.
	/// </summary>
	public void UpdateEquipments(Equipments equipments)
	{
		if (equipments == null)
		{
			ArchLogger.Warning("[Ingame.OnEquipmentsUpdated] equipments data null");
			return;
		}
		BlackSurvival.Model.WeaponType equipFamiliarity = Ingame.inst.player.GetEquipFamiliarity();
		int familiarity = (int)Math.Truncate((double)Ingame.inst.player.fieldCharacter.GetFamiliarity(equipFamiliarity));
		this.SetFamiliarity(equipFamiliarity, familiarity);
	}

	public void UpdateCharacterStance(CharacterStance stance)
	{
		this.SetStance(stance);
	}

	public void OnUpdateCharacterHealth(float delta, float current, float max)
	{
		this.SetHealth(current, max);
	}

	public void OnUpdateCharacterStamina(float delta, float current, float max)
	{
		this.SetStamina(current, max);
	}

	public void OnUpdateCharacterLevel(int level)
	{
		this.SetLevel(level);
	}

	public void OnUpdateCharacterExp(float exp)
	{
		this.SetExpPercent(exp, false);
	}

	public void UpdateBattleAbility(float offence, float defence)
	{
		this.SetTotalAtkValue(offence);
		this.SetTotalDfnValue(defence);
	}

	/// <summary>
	/// Replaces the stored data, name and icon for field and combat skills; for potential only the
	/// data and icon change and the label keeps its text. Passive skills are ignored.
	/// </summary>
	public void OnChangeSkillButton(CharacterSpecialtyData data, string name, string icon)
	{
		switch (data.specialtyData.activateType)
		{
		case SkillActivateType.Field:
			this.FieldSpecialty = data;
			this.FieldSkillName = name;
			this.lbFieldSkillBtn.text = this.FieldSkillName;
			this.FieldSkillIcon.spriteName = icon;
			break;
		case SkillActivateType.Combat:
			this.CombatSpecialty = data;
			this.CombatSkillName = name;
			this.lbCombatSkillBtn.text = this.CombatSkillName;
			this.CombatSkillIcon.spriteName = icon;
			break;
		case SkillActivateType.Potential:
			this.potential = data;
			this.potentialSkillIcon.spriteName = icon;
			break;
		}
	}

	/// <summary>
	/// Enable turns the collider on, sets the Normal state and removes grayscale; any other status
	/// disables and grays the button.
	/// </summary>
	public void OnUpdateSkillStatus(CharacterSpecialtyData data, CharacterSkillContext.Status status)
	{
		bool flag = status == CharacterSkillContext.Status.Enable;
		switch (data.specialtyData.activateType)
		{
		case SkillActivateType.Field:
			this.fieldSkillCollider.enabled = flag;
			this.FieldSkillBtn.state = ((!flag) ? UIButtonColor.State.Disabled : UIButtonColor.State.Normal);
			this.FieldSkillIcon.GrayScale(!flag);
			break;
		case SkillActivateType.Combat:
			this.combatSkillCollider.enabled = flag;
			this.CombatSkillBtn.state = ((!flag) ? UIButtonColor.State.Disabled : UIButtonColor.State.Normal);
			this.CombatSkillIcon.GrayScale(!flag);
			break;
		case SkillActivateType.Potential:
			this.potentialSkillCollider.enabled = flag;
			this.potentialSkillBtn.state = ((!flag) ? UIButtonColor.State.Disabled : UIButtonColor.State.Normal);
			this.potentialSkillIcon.GrayScale(!flag);
			break;
		}
	}

	/// <summary>
	/// Searches combat, then passive, then field data; potential data is not searched. Returns null
	/// with an error log when none matches.
	/// </summary>
	public CharacterSpecialtyData GetCurrentSpecialtyData(global::BlackSurvival.Model.Specialty specialty)
	{
		if (this.CombatSpecialty != null && this.CombatSpecialty.specialty == specialty)
		{
			return this.CombatSpecialty;
		}
		if (this.PassiveSpecialty != null && this.PassiveSpecialty.specialty == specialty)
		{
			return this.PassiveSpecialty;
		}
		if (this.FieldSpecialty != null && this.FieldSpecialty.specialty == specialty)
		{
			return this.FieldSpecialty;
		}
		Debug.LogError("[IngameBasic.getSpecialtyDataBySpecialty] failed to find specialty data by specialty " + specialty);
		return null;
	}

	public void SetActiveSearch(bool _flag, string _method = "")
	{
		this.SearchObj.SetActive(_flag);
	}

	/// <summary>
	/// False during battle even when the search object is active; several click handlers use this
	/// as their gate.
	/// </summary>
	public bool GetActiveSearch()
	{
		return !this.flagBattle && this.SearchObj.activeSelf;
	}

	public void SetGrayScaleChatBtn(bool _flagGray)
	{
		this.BtnChat.GetComponent<UISprite>().GrayScale(_flagGray);
	}

	/// <summary>
	/// The first button is disabled through UIButton state and the second through grayscale; both
	/// lose their collider and count label when disabled. Counts above 4 display as 4, e.g. 7 shows
	/// "4".
	/// </summary>
	public void SetRememberButton(bool isEnabled, int count)
	{
		this.remember_box.GetComponent<UIButton>().state = ((!isEnabled) ? UIButtonColor.State.Disabled : UIButtonColor.State.Normal);
		this.remember_box.GetComponent<BoxCollider2D>().enabled = isEnabled;
		this.remember_count_label.gameObject.SetActive(isEnabled);
		if (count > 4)
		{
			this.remember_count_label.text = "4";
		}
		else
		{
			this.remember_count_label.text = count.ToString();
		}
		this.remember_box_2.GrayScale(!isEnabled);
		this.remember_box_2.GetComponent<BoxCollider2D>().enabled = isEnabled;
		this.remember_count_label_2.gameObject.SetActive(isEnabled);
		if (count > 4)
		{
			this.remember_count_label_2.text = "4";
		}
		else
		{
			this.remember_count_label_2.text = count.ToString();
		}
	}

	public void SetGrayScaleAliveBtn(bool _flagGray)
	{
		this.BtnAliveList.GetComponent<UISprite>().GrayScale(_flagGray);
	}

	/// <summary>
	/// Assigns the skin texture to the material of the profile widget and places it by pivot data:
	/// x = 512 − ingamePivotX, y = ingamePivotY, horizontal scale = ingameScaleX. Example pivot x
	/// 100 gives x 412.
	/// </summary>
	public void SetProfile(int _SkinType)
	{
		if (this.myCharacter.material != null && this.myCharacter.material.mainTexture != null)
		{
			this.myCharacter.material.mainTexture = null;
		}
		this.myCharacter.material.mainTexture = GameDB.character.GetSkinTexture(_SkinType);
		CharacterPivotData characterPivotData = GameDB.character.FindPivotData(_SkinType);
		this.myCharacter.transform.localPosition = new Vector3(512f - characterPivotData.ingamePivotX, (float)characterPivotData.ingamePivotY);
		this.myCharacter.transform.localScale = new Vector3((float)characterPivotData.ingameScaleX, 1f);
	}

	/// <summary>
	/// The stored level only rises. The label is written directly when the level is 1 or still
	/// shows "?"; otherwise it changes when IeMoveExpBar reaches its level-up wrap, so a raised
	/// level appears with the bar animation.
	/// </summary>
	public void SetLevel(int _Level)
	{
		if (this.CharacterLevel < _Level)
		{
			this.CharacterLevel = _Level;
		}
		if (this.CharacterLevel == 1)
		{
			this.ShowCurrentLevel();
		}
		if (this.lbLevel.text == "?")
		{
			this.ShowCurrentLevel();
		}
	}

	private void ShowCurrentLevel()
	{
		this.lbLevel.text = this.CharacterLevel.ToString();
	}

	/// <summary>
	/// Subtracts 10 from both stored totals and redisplays them through the float overloads, which
	/// also store the new totals. Example 35/20 becomes 25/10.
	/// </summary>
	public void RemoveStimulant()
	{
		this.SetTotalAtkValue(this.CharTotalAttack - 10);
		this.SetTotalDfnValue(this.CharTotalDefense - 10);
	}

	/// <summary>
	/// Truncates and stores, then the int argument resolves to the private overload that only
	/// writes the label.
	/// </summary>
	public void SetTotalAtkValue(float _Value)
	{
		this.CharTotalAttack = (int)Math.Truncate((double)_Value);
		this.SetTotalAtkValue(this.CharTotalAttack);
	}

	private void SetTotalAtkValue(int _Value)
	{
		this.lbAttackValue.text = _Value.ToString();
	}

	/// <summary>
	/// Math.Truncate and the (int) cast both round toward zero, so the stored and shown values
	/// match.
	/// </summary>
	public void SetTotalDfnValue(float _Value)
	{
		this.CharTotalDefense = (int)Math.Truncate((double)_Value);
		this.SetTotalDfnValue((int)_Value);
	}

	private void SetTotalDfnValue(int _Value)
	{
		this.lbDefenseValue.text = _Value.ToString();
	}

	/// <summary>
	/// Shows the value, the weapon type's name and the mastery icon for the veteran grade of that
	/// weapon type.
	/// </summary>
	public void SetFamiliarity(BlackSurvival.Model.WeaponType weaponType, int familiarity)
	{
		this.lbFamiliarityValue.text = familiarity.ToString();
		VeteranGrade veteranGradeByWeaponType = (VeteranGrade)Ingame.inst.player.fieldCharacter.GetVeteranGradeByWeaponType(weaponType);
		this.lbFamiliarityType.text = string.Format("{0}", weaponType.GetName());
		this.sprMasteryMark.spriteName = veteranGradeByWeaponType.GetIcon();
	}

	/// <summary>
	/// Same convention as the inventory: reverse to show, forward to hide.
	/// </summary>
	public void SetActiveStatusPanel(bool flagOn)
	{
		if (flagOn)
		{
			this.InfoStatusTween.PlayReverse();
		}
		else
		{
			this.InfoStatusTween.PlayForward();
		}
	}

	/// <summary>
	/// Starts the animation only while the panel's GameObject is active, since a coroutine cannot
	/// start on an inactive object; updates arriving while inactive are dropped.
	/// </summary>
	public void SetExpPercent(float _Percent, bool _Active = false)
	{
		if (base.gameObject.activeSelf)
		{
			base.StartCoroutine(this.IeMoveExpBar(_Percent));
		}
	}

	/// <summary>
	/// Stores the passive data only; passive skills have no button.
	/// </summary>
	public void SetPassiveSkill(CharacterSkillContext ctx)
	{
		this.PassiveSpecialty = ctx.characterSpecialtyData;
		ArchLogger.LogTrace("Ingame_Basic", "SetPassiveSkill", this.PassiveSkillName);
	}

	/// <summary>
	/// Also binds the place label, which sits under InfoCommand rather than FieldCommand.
	/// </summary>
	private void InitFieldCommand()
	{
		this.FieldCommand = this.trBasicPanel.FindChild("FieldCommand");
		this.FieldCommandTween = this.trBasicPanel.FindChild("FieldCommand").GetComponent<TweenAlpha>();
		this.FieldSkillBtn = this.trBasicPanel.FindChild("FieldCommand/SkillBtn").GetComponent<UIButton>();
		this.potentialSkillBtn = this.trBasicPanel.FindChild("FieldCommand/PotentialBtn").GetComponent<UIButton>();
		this.fieldSkillCollider = this.FieldSkillBtn.GetComponent<BoxCollider2D>();
		this.potentialSkillCollider = this.potentialSkillBtn.GetComponent<BoxCollider2D>();
		this.lbFieldSkillBtn = this.trBasicPanel.FindChild("FieldCommand/SkillBtn/Label_Skill").GetComponent<UILabel>();
		this.FieldSkillIcon = this.trBasicPanel.FindChild("FieldCommand/SkillBtn/Spr_Icon").GetComponent<UISprite>();
		this.potentialSkillIcon = this.trBasicPanel.FindChild("FieldCommand/PotentialBtn/Spr_Icon").GetComponent<UISprite>();
		this.lbPotentialSkillBtn = this.trBasicPanel.FindChild("FieldCommand/PotentialBtn/Label_Skill").GetComponent<UILabel>();
		this.FieldBtn1 = this.trBasicPanel.FindChild("FieldCommand/Button_01").gameObject;
		this.FieldBtn2 = this.trBasicPanel.FindChild("FieldCommand/Button_02").gameObject;
		this.FieldBtn3 = this.trBasicPanel.FindChild("FieldCommand/Button_03").gameObject;
		this.sprStanceIcon = this.trBasicPanel.FindChild("FieldCommand/Button_03/Spr_Icon").GetComponent<UISprite>();
		this.lbCurrentPlace = this.trBasicPanel.FindChild("InfoCommand/LeftTime/Label_Place").GetComponent<UILabel>();
	}

	public void SetCurMapPlace(int _Map)
	{
		// The field type is looked up before the label check, so a missing label only skips the
		// write.
		FieldTypeData fieldTypeData = GameDB.fieldType.Find(_Map);
		if (this.lbCurrentPlace != null)
		{
			this.lbCurrentPlace.text = fieldTypeData.Name;
		}
	}

	/// <summary>
	/// Maps the four stances to their icons; any other value keeps the previous icon.
	/// </summary>
	public void SetStance(CharacterStance _stance)
	{
		ArchLogger.LogTrace("Ingame_Basic", "SetStance", _stance.ToString());
		CharacterStance characterStance = _stance;
		if (characterStance != CharacterStance.ATTACK)
		{
			if (characterStance != CharacterStance.HIDE)
			{
				if (characterStance != CharacterStance.NORMAL)
				{
					if (characterStance == CharacterStance.SEARCH)
					{
						this.sprStanceIcon.spriteName = "Ingame_Main_Icon_Stance_Discover";
					}
				}
				else
				{
					this.sprStanceIcon.spriteName = "Ingame_Main_Icon_Stance_Normal";
				}
			}
			else
			{
				this.sprStanceIcon.spriteName = "Ingame_Main_Icon_Stance_Hide";
			}
		}
		else
		{
			this.sprStanceIcon.spriteName = "Ingame_Main_Icon_Stance_Attack";
		}
	}

	public void StartMoveCoolDown(float cooltime)
	{
		this.moveButtonCoolDown.StartCoolDown(cooltime, null, null);
	}

	public bool IsRemianMoveCoolDown()
	{
		return this.moveButtonCoolDown.IsDuration();
	}

	/// <summary>
	/// Values 1 and 2 both leave only the first button (move), hide the remember and skill buttons
	/// and mark isInBattle; any other value shows everything and clears it. OnStartBattle passes 2
	/// and OnEndBattle 0.
	/// </summary>
	public void SetActiveFieldBtn(byte _activeBtnNum)
	{
		switch (_activeBtnNum)
		{
		case 1:
			this.FieldBtn1.SetActive(true);
			this.FieldBtn2.SetActive(false);
			this.FieldBtn3.SetActive(false);
			this.remember_box.gameObject.SetActive(false);
			this.SetActiveFieldSkillBtn(false);
			this.SetActivePotentialBtn(false);
			this.isInBattle = true;
			break;
		case 2:
			this.FieldBtn1.SetActive(true);
			this.FieldBtn2.SetActive(false);
			this.FieldBtn3.SetActive(false);
			this.remember_box.gameObject.SetActive(false);
			this.SetActiveFieldSkillBtn(false);
			this.SetActivePotentialBtn(false);
			this.isInBattle = true;
			break;
		default:
			this.FieldBtn1.SetActive(true);
			this.FieldBtn2.SetActive(true);
			this.FieldBtn3.SetActive(true);
			this.remember_box.gameObject.SetActive(true);
			this.SetActiveFieldSkillBtn(true);
			this.SetActivePotentialBtn(true);
			this.isInBattle = false;
			break;
		}
	}

	private void SetPosFieldBtn1(bool isUpPos)
	{
	}

	public void SetMoveBtnColliderEnabled(bool enabled)
	{
		this.FieldBtn1.GetComponent<BoxCollider2D>().enabled = enabled;
	}

	/// <summary>
	/// Does nothing until field specialty data exists, so a character without a field skill never
	/// shows that button.
	/// </summary>
	public void SetActiveFieldSkillBtn(bool _active)
	{
		if (this.FieldSpecialty == null)
		{
			return;
		}
		this.FieldSkillBtn.gameObject.SetActive(_active);
	}

	public void SetFieldSkillBtn(CharacterSkillContext ctx)
	{
		this.FieldSpecialty = ctx.characterSpecialtyData;
		this.lbFieldSkillBtn.text = ctx.GetSkillName();
		this.FieldSkillIcon.spriteName = ctx.GetSkillIcon();
		this.SetActiveFieldSkillBtn(true);
	}

	public void SetPotentialBtn(CharacterSkillContext ctx)
	{
		this.potential = ctx.characterSpecialtyData;
		this.lbPotentialSkillBtn.text = ctx.GetSkillName();
		this.potentialSkillIcon.spriteName = ctx.GetSkillIcon();
		this.SetActivePotentialBtn(true);
	}

	public void SetActivePotentialBtn(bool _active)
	{
		this.potentialSkillBtn.gameObject.SetActive(_active);
	}

	private void InitCombatCommand()
	{
		this.CombatCommand = this.trBasicPanel.FindChild("CombatCommand");
		this.CombatCommandTween = this.trBasicPanel.FindChild("CombatCommand").GetComponent<TweenAlpha>();
		this.CombatSkillBtn = this.trBasicPanel.FindChild("CombatCommand/SkillBtn").GetComponent<UIButton>();
		this.combatSkillCollider = this.CombatSkillBtn.GetComponent<BoxCollider2D>();
		this.CombatSkillAlpha = this.trBasicPanel.FindChild("CombatCommand/SkillBtn").GetComponent<UIWidget>();
		this.lbCombatSkillBtn = this.trBasicPanel.FindChild("CombatCommand/SkillBtn/Label_Skill").GetComponent<UILabel>();
		this.CombatSkillIcon = this.trBasicPanel.FindChild("CombatCommand/SkillBtn/Spr_Icon").GetComponent<UISprite>();
		this.FirstAttackBtn = this.trBasicPanel.FindChild("CombatCommand/Button_01").gameObject;
		this.lbFirstAttackBtn = this.trBasicPanel.FindChild("CombatCommand/Button_01/Label_Atk").GetComponent<UILabel>();
		this.FirstAttackBtnIcon = this.trBasicPanel.FindChild("CombatCommand/Button_01/Spr_Icon").GetComponent<UISprite>();
		this.SecondAttackBtn = this.trBasicPanel.FindChild("CombatCommand/Button_02").gameObject;
		this.lbSecondAttackBtn = this.trBasicPanel.FindChild("CombatCommand/Button_02/Label_Atk").GetComponent<UILabel>();
		this.SecondAttackBtnIcon = this.trBasicPanel.FindChild("CombatCommand/Button_02/Spr_Icon").GetComponent<UISprite>();
		this.RunAwayBtn = this.trBasicPanel.FindChild("CombatCommand/Button_03").gameObject;
		this.lbRunAwayBtn = this.trBasicPanel.FindChild("CombatCommand/Button_03/Label_RunAway").GetComponent<UILabel>();
		this.sprRunAwayIcon = this.trBasicPanel.FindChild("CombatCommand/Button_03/Spr_Icon").GetComponent<UISprite>();
	}

	public void SetActiveAction(bool _flag)
	{
		this.ActiveAction = _flag;
	}

	public bool GetActiveAction()
	{
		return this.ActiveAction;
	}

	/// <summary>
	/// 1, 2 and 3 each show a single button of the three; any other value shows all three.
	/// </summary>
	public void SetActiveCombatBtn(byte _activeBtnNum)
	{
		switch (_activeBtnNum)
		{
		case 1:
			this.FirstAttackBtn.SetActive(true);
			this.SecondAttackBtn.SetActive(false);
			this.RunAwayBtn.SetActive(false);
			break;
		case 2:
			this.FirstAttackBtn.SetActive(false);
			this.SecondAttackBtn.SetActive(true);
			this.RunAwayBtn.SetActive(false);
			break;
		case 3:
			this.FirstAttackBtn.SetActive(false);
			this.SecondAttackBtn.SetActive(false);
			this.RunAwayBtn.SetActive(true);
			break;
		default:
			this.FirstAttackBtn.SetActive(true);
			this.SecondAttackBtn.SetActive(true);
			this.RunAwayBtn.SetActive(true);
			break;
		}
	}

	/// <summary>
	/// True shows the run icon with a localized label; false blanks the icon and sets a fixed
	/// label.
	/// </summary>
	public void SetRunAwayBtn(bool flag)
	{
		if (flag)
		{
			this.sprRunAwayIcon.spriteName = "Ingame_Battle_Icon_Run";
			this.lbRunAwayBtn.text = LocalizationDB.Dynamic("도망가기");
		}
		else
		{
			this.sprRunAwayIcon.spriteName = string.Empty;
			this.lbRunAwayBtn.text = "확인";
		}
	}

	/// <summary>
	/// NONE hides the first attack button; otherwise it takes the weapon's name and icon and is
	/// shown.
	/// </summary>
	private void SetFirstAttackType(BlackSurvival.Model.WeaponType _type)
	{
		if (_type == BlackSurvival.Model.WeaponType.NONE)
		{
			this.FirstAttackBtn.SetActive(false);
		}
		else
		{
			this.lbFirstAttackBtn.text = _type.GetName();
			this.FirstAttackBtnIcon.spriteName = _type.GetIconName();
			this.FirstAttackBtn.SetActive(true);
		}
	}

	public void SetSecondAttackType(BlackSurvival.Model.WeaponType _type)
	{
		if (_type == BlackSurvival.Model.WeaponType.NONE)
		{
			this.SecondAttackBtn.SetActive(false);
		}
		else
		{
			this.lbSecondAttackBtn.text = _type.GetName();
			this.SecondAttackBtnIcon.spriteName = _type.GetIconName();
			this.SecondAttackBtn.SetActive(true);
		}
	}

	public void SetCombatSkillBtn(CharacterSkillContext ctx)
	{
		this.CombatSpecialty = ctx.characterSpecialtyData;
		this.lbCombatSkillBtn.text = ctx.GetSkillName();
		this.CombatSkillIcon.spriteName = ctx.GetSkillIcon();
		this.CombatSkillBtn.gameObject.SetActive(true);
	}

	private void SetCombatSkillBtnLb(string _text)
	{
		this.lbCombatSkillBtn.text = _text;
	}

	/// <summary>
	/// Rebuilds the attack buttons from the equipped familiarity: the first uses that weapon type
	/// and the second is hidden via NONE. SetCombatBtn(1) then shows the first attack and run-away
	/// buttons at full combat skill alpha. Runs on battle updates and at battle start.
	/// </summary>
	private void ReplaceAttackButtons()
	{
		BlackSurvival.Model.WeaponType equipFamiliarity = Ingame.inst.player.GetEquipFamiliarity();
		this.firstWeaponType = equipFamiliarity;
		this.secondWeaponType = BlackSurvival.Model.WeaponType.NONE;
		this.SetFirstAttackType(this.firstWeaponType);
		this.SetSecondAttackType(this.secondWeaponType);
		this.SetCombatBtn(1, false);
	}

	/// <summary>
	/// Stores the target, rebuilds the attack buttons, turns search off, hides the inventory and
	/// slides the field group out. Surprise and counter attacks then bring the field group back
	/// with only the move button and keep combat commands hidden; every other mode shows the combat
	/// commands.
	/// </summary>
	public void OnStartBattle(BattleMode battleMode, BattleUserInfo attackTargetInfo)
	{
		this.attackTargetInfo = attackTargetInfo;
		this.ReplaceAttackButtons();
		this.SetActiveSearch(false, string.Empty);
		this.SetActiveInventory(false);
		this.SetRunAwayBtn(true);
		this.FieldBtnActive(false);
		BattleMode battleMode2 = battleMode;
		if (battleMode2 != BattleMode.SurpriseAttack)
		{
			if (battleMode2 != BattleMode.CounterAttack)
			{
				this.SetBtnStatusBattle(true);
			}
			else
			{
				this.SetActiveFieldBtn(2);
				this.SetBtnStatusBattle(false);
			}
		}
		else
		{
			this.SetActiveFieldBtn(2);
			this.SetBtnStatusBattle(false);
		}
	}

	/// <summary>
	/// Restores search, inventory and all field buttons, hides combat commands and the casting UI,
	/// and clears the target so attack clicks are ignored afterwards.
	/// </summary>
	public void OnEndBattle()
	{
		ArchLogger.DebugHighlight("[Ingame_Basic] OnEndBattle");
		this.SetActiveSearch(true, string.Empty);
		this.SetActiveInventory(true);
		this.SetActiveFieldBtn(0);
		this.SetBtnStatusBattle(false);
		MonoBehaviourInstance<IngameUIManager>.inst.HideCastingUI();
		this.attackTargetInfo = null;
	}

	/// <summary>
	/// Empty text is skipped. If particle replacement throws, the exception is logged and the
	/// unmodified text is used. The log goes to the action log and, when the chat manager exists,
	/// to the chat log.
	/// </summary>
	public void MakeActionLog(AllLogType _Type, string _Text, string emoji = "")
	{
		if (string.IsNullOrEmpty(_Text))
		{
			return;
		}
		try
		{
			_Text = Korean.ReplaceJosa(_Text);
		}
		catch (Exception exception)
		{
			ArchLogger.Exception(exception);
		}
		this.actionLogUI.showLog(_Type, _Text, emoji);
		if (Ingame_Panel<ChattingManager>.inst != null)
		{
			Ingame_Panel<ChattingManager>.inst.MakeChatLog(_Type, _Text, emoji);
		}
	}

	/// <summary>
	/// Does nothing after the game has ended. In scenario mode the message depends on whether a
	/// fixed scenario id has been cleared; otherwise the title comes from the localization table.
	/// Confirming calls OnClickGiveUp.
	/// </summary>
	public void OnPopupGiveup()
	{
		if (GlobalData.ModeStatus != GameMode.PLAYEND)
		{
			string text = string.Empty;
			string title = LocalizationDB.Dynamic("알림");
			if (GlobalData.IsScenarioMode)
			{
				if (!GameDB.scenario.GetScenario(10101).IsClearedScenario())
				{
					text = LocalizationDB.Dynamic("튜토리얼을 포기하시겠습니까? \\n튜토리얼을 클리어하면 [00A0FF]50다이아[-]를 받을 수 있습니다.");
				}
				else
				{
					text = LocalizationDB.Dynamic("튜토리얼을 포기하시겠습니까?");
				}
			}
			else
			{
				title = LocalizationControl.GetTextData(eTextPath_01.Game_LUI, eTextPath_02.Interaction, "Exit_Head");
				text = LocalizationDB.Dynamic("게임을 종료하시겠습니까?");
			}
			PopUpControl.inst.CustomSimplePopup(ButtonCountType.TWO, title, text, "예", "아니오", delegate
			{
				this.OnClickGiveUp();
			}, null);
		}
	}

	public void ReadyGame()
	{
		// Starts the game only when the ready callback reports that it started.
		Ingame_Socket.Instance.Ready(delegate(bool wasStarted)
		{
			if (wasStarted)
			{
				this.StartGame(false);
			}
		});
	}

	public void StartGame(bool fromTitle)
	{
		if (this.wasStartGame)
		{
			ArchLogger.DebugHighlight("already was started game");
			return;
		}
		this.wasStartGame = true;
		ArchLogger.DebugHighlight("StartGame");
		base.StartCoroutine(this._StartGame(fromTitle));
	}

	/// <summary>
	/// Sets Idle, waits every frame until any intro effect finishes, then clears it. Unless the
	/// game has already ended, static panels open and search is readied outside scenario mode, and
	/// the opening log line is added only when not started from the title.
	/// </summary>
	private IEnumerator _StartGame(bool fromTitle)
	{
		Ingame.inst.game.gameStatus = GameContext.IngameStatus.Idle;
		while (MonoBehaviourInstance<IntroEffect>.inst != null && MonoBehaviourInstance<IntroEffect>.inst.isPlayingIntro)
		{
			yield return null;
		}
		if (MonoBehaviourInstance<IntroEffect>.Instance != null)
		{
			MonoBehaviourInstance<IntroEffect>.Instance.Clear(fromTitle);
		}
		if (GlobalData.ModeStatus != GameMode.PLAYEND)
		{
			if (!GlobalData.IsScenarioMode)
			{
				Singleton<IngamePanelManager>.inst.openAllStaticPanel();
				MonoBehaviourInstance<SearchManager>.inst.Ready();
			}
			if (!fromTitle)
			{
				this.MakeActionLog(AllLogType.LOG, LocalizationDB.Dynamic("통로가 개방되었습니다."), string.Empty);
			}
		}
		yield break;
	}

	public void AutoChange()
	{
		// Flips between field and combat commands.
		this.flagBattle = !this.flagBattle;
		this.SetBtnStatusBattle(this.flagBattle);
	}

	/// <summary>
	/// flagBattle is assigned first so GetActiveSearch reflects the new mode immediately.
	/// </summary>
	public void SetBtnStatusBattle(bool _Battle = false)
	{
		this.flagBattle = _Battle;
		this.FieldBtnActive(!_Battle);
		this.CombatBtnActive(_Battle);
	}

	public void SetFieldBtn(bool _SkillOn)
	{
		if (_SkillOn)
		{
			this.FieldSkillBtn.gameObject.SetActive(true);
		}
		else
		{
			this.FieldSkillBtn.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Showing slides the group to x 0 over 0.3 seconds and re-enables the skill button component
	/// when the slide completes; hiding disables that component at once and slides to x 400. This
	/// toggles the UIButton component, not the GameObject that SetActiveFieldSkillBtn toggles.
	/// </summary>
	public void FieldBtnActive(bool _Active)
	{
		if (_Active)
		{
			this.FieldCommand.DOLocalMoveX(0f, 0.3f, false).OnComplete(delegate
			{
				if (!this.FieldSkillBtn.enabled)
				{
					this.FieldSkillBtn.enabled = true;
				}
			});
			this.FieldCommandTween.PlayForward();
		}
		else
		{
			if (this.FieldSkillBtn.enabled)
			{
				this.FieldSkillBtn.enabled = false;
			}
			this.FieldCommand.DOLocalMoveX(400f, 0.3f, false);
			this.FieldCommandTween.PlayReverse();
		}
	}

	/// <summary>
	/// Only types 1 and 3 change anything: 1 shows the first attack and run-away buttons with the
	/// combat skill visible, 3 shows only run-away and fades the combat skill to 0.
	/// </summary>
	public void SetCombatBtn(byte _Type, bool _CombatOn = false)
	{
		switch (_Type)
		{
		case 1:
			this.CombatSkillAlpha.alpha = 1f;
			this.FirstAttackBtn.SetActive(true);
			this.SecondAttackBtn.SetActive(false);
			this.RunAwayBtn.SetActive(true);
			break;
		case 3:
			this.CombatSkillAlpha.alpha = 0f;
			this.FirstAttackBtn.SetActive(false);
			this.SecondAttackBtn.SetActive(false);
			this.RunAwayBtn.SetActive(true);
			break;
		}
	}

	/// <summary>
	/// Showing slides the group to y 0 and restores the UIButtonMessage targets that the click
	/// handlers clear. Hiding slides to y -200 and clears ActiveAction only when that slide
	/// completes.
	/// </summary>
	public void CombatBtnActive(bool _Active)
	{
		if (_Active)
		{
			this.CombatCommand.DOLocalMoveY(0f, 0.3f, false);
			this.CombatCommandTween.PlayForward();
			this.FirstAttackBtn.GetComponent<UIButtonMessage>().functionName = "OnClickAttack1";
			this.SecondAttackBtn.GetComponent<UIButtonMessage>().functionName = "OnClickAttack2";
			this.RunAwayBtn.GetComponent<UIButtonMessage>().functionName = "OnClickRunAway";
		}
		else
		{
			this.CombatCommand.DOLocalMoveY(-200f, 0.3f, false).OnComplete(delegate
			{
				this.SetActiveAction(false);
			});
			this.CombatCommandTween.PlayReverse();
		}
	}

	/// <summary>
	/// Places the item in the first empty slot (null or code 0), or for stackable items adds its
	/// quantity to the first same-code slot reached before any empty one. The loop stops at the
	/// first empty slot, so with slots [A, empty, B] a stackable B goes into the empty slot. When
	/// every slot is filled and nothing matches, no cell changes.
	/// </summary>
	public void AddFieldItem(FieldItem _NewItem)
	{
		if (_NewItem == null)
		{
			return;
		}
		ItemData itemData = _NewItem.ItemData;
		if (itemData == null)
		{
			return;
		}
		bool flag = itemData.IsStackableItem();
		bool merged = false;
		for (int i = 0; i < this.MaxInvenCount; i++)
		{
			if (this.InventoryItems[i] == null || this.InventoryItems[i].item == 0)
			{
				this.InventoryItems[i] = _NewItem;
				break;
			}
			if (flag)
			{
				if (this.InventoryItems[i].item == _NewItem.item)
				{
					this.InventoryItems[i].quantity += _NewItem.quantity;
					merged = true;
					break;
				}
			}
		}
		// Unless merged, the item is also appended to the player's inventory list if that exact
		// object is not already in it.
		if (Ingame.inst.player.inventory.FieldItems != null && !merged)
		{
			if (!Ingame.inst.player.inventory.FieldItems.Contains(_NewItem))
			{
				Ingame.inst.player.inventory.FieldItems.Add(_NewItem);
			}
		}
		this.SetItemsByInventoryItems();
	}

	/// <summary>
	/// Plays an equip sound for equipable items and a type sound for food, drink and traps, then an
	/// item-specific sound from the code converted to the item enum; a failed conversion is logged
	/// and the default value used.
	/// </summary>
	public void ResultUseItem(ItemData itemData)
	{
		if (itemData == null)
		{
			return;
		}
		if (itemData.IsEquipable())
		{
			SoundManager.Instance.PlaySoundFX(SoundFXType.ITEM_EQUIP);
		}
		switch (itemData.itemType)
		{
		case BlackSurvival.Model.ItemType.HEALTH_FOOD:
			SoundManager.Instance.PlaySoundFX(SoundFXType.USE_EAT);
			break;
		case BlackSurvival.Model.ItemType.STAMINA_FOOD:
			SoundManager.Instance.PlaySoundFX(SoundFXType.USE_DRINK);
			break;
		case BlackSurvival.Model.ItemType.TRAP:
			SoundManager.Instance.PlaySoundFX(SoundFXType.USE_TRAP);
			break;
		}
		BlackSurvival.Model.Item item = default(BlackSurvival.Model.Item);
		try
		{
			item = (global::BlackSurvival.Model.Item)itemData.code;
		}
		catch (Exception exception)
		{
			ArchLogger.Exception(exception);
		}
		SoundManager.Instance.PlayItemEquip(item);
	}

	/// <summary>
	/// Negative indices are ignored; others must be below InventoryItems.Length. The slot gets a
	/// code-0 placeholder instead of null so later loops can read .item.
	/// </summary>
	public void RemoveItem(int _InvenNum)
	{
		if (_InvenNum < 0)
		{
			return;
		}
		this.InventoryItems[_InvenNum] = null;
		this.InventoryItems[_InvenNum] = new FieldItem
		{
			item = 0,
			fieldItemCode = string.Empty
		};
		this.SetItemsByInventoryItems();
	}

	/// <summary>
	/// Resets every entry, including those past MaxInvenCount, to a code-0 placeholder and redraws.
	/// </summary>
	public void RemoveInvenItemAll()
	{
		ArchLogger.Debug("[RemoveInvenItemAll]");
		for (int i = 0; i < this.InventoryItems.Length; i++)
		{
			ArchLogger.Debug("[RemoveInvenItemAll] index = {0}", new object[]
			{
				i
			});
			this.InventoryItems[i] = null;
			this.InventoryItems[i] = new FieldItem
			{
				item = 0,
				fieldItemCode = string.Empty
			};
		}
		this.SetItemsByInventoryItems();
	}

	/// <summary>
	/// Blocked while search is inactive or in battle, and in scenario mode.
	/// </summary>
	public void OnClickChat()
	{
		if (!Ingame_Panel<Ingame_Basic>.inst.GetActiveSearch())
		{
			return;
		}
		if (GlobalData.IsScenarioMode)
		{
			return;
		}
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN_WEAK);
		Ingame_Panel<ChattingManager>.inst.openPopup();
	}

	/// <summary>
	/// Releases any scenario manager. With a socket the exit goes to the server; without one the
	/// game exits locally, search is turned off and the mode becomes PLAYEND.
	/// </summary>
	public void OnClickGiveUp()
	{
		if (MonoBehaviourInstance<Scenario.ScenarioManager>.Instance != null)
		{
			MonoBehaviourInstance<Scenario.ScenarioManager>.Instance.Release();
		}
		ArchLogger.Debug("[OnClickGiveUp]");
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN_WEAK);
		if (Ingame_Socket.Instance != null)
		{
			Ingame_Socket.Instance.ExitGame(new DeadReasonResult(DeadReasonResult.Type.GiveUp));
		}
		else
		{
			if (Ingame_Panel<Ingame_Basic>.inst != null)
			{
				Ingame_Panel<Ingame_Basic>.inst.SetActiveSearch(false, string.Empty);
			}
			DeadReasonResult deadReason = new DeadReasonResult(DeadReasonResult.Type.GiveUp);
			Ingame.inst.state.Exit(deadReason);
			GlobalData.ModeStatus = GameMode.PLAYEND;
		}
	}

	public void OnClickAliveList()
	{
		if (!Ingame_Panel<Ingame_Basic>.inst.GetActiveSearch())
		{
			return;
		}
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN_WEAK);
		Ingame_Panel<Ingame_AliveList>.inst.openPopup();
	}

	public void OnClickRememberButton()
	{
		if (!Ingame_Panel<Ingame_Basic>.inst.GetActiveSearch())
		{
			return;
		}
		Ingame_Panel<Ingame_RememberBox>.inst.openPopup();
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN_WEAK);
	}

	public void OnUseFieldSkill()
	{
		this.UseSkill(this.FieldSpecialty);
	}

	public void OnUsePotential()
	{
		this.UseSkill(this.potential);
	}

	/// <summary>
	/// Needs a socket and non-null data. An active rest is ended first. A skill with casting time
	/// runs through the casting UI and sends its request when the cast completes; otherwise the
	/// request is sent immediately.
	/// </summary>
	private void UseSkill(CharacterSpecialtyData data)
	{
		if (Ingame_Socket.Instance == null)
		{
			Debug.LogError("[Ingame_Basic.OnUseFieldSkill] Ingame_Socket null");
			return;
		}
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN_WEAK);
		if (data == null)
		{
			Debug.LogError("Skill data is null");
			return;
		}
		if (MonoBehaviourInstance<CastingUI>.inst.GetRestStatus())
		{
			ArchLogger.Debug("[Ingame_Basic.UseSkill] End rest");
			Ingame_Socket.Instance.EndRest();
		}
		if (data.castingTime > 0f)
		{
			this.StartCasting(data, delegate
			{
				this.RequestUseFieldSkill(data);
			}, data.isForceCancel);
		}
		else
		{
			this.RequestUseFieldSkill(data);
		}
	}

	/// <summary>
	/// Only field and potential skills proceed. The skill context is looked up by specialty and, in
	/// its callback, the effect is played by skill name and the use request is sent.
	/// </summary>
	private void RequestUseFieldSkill(CharacterSpecialtyData data)
	{
		if (data == null)
		{
			ArchLogger.Warning("[Ingame_Basic.RequestUseFieldSkill] Field skill data is null");
		}
		if (data.specialtyData.activateType != SkillActivateType.Field && data.specialtyData.activateType != SkillActivateType.Potential)
		{
			ArchLogger.Warning("[Ingame_Basic.RequestUseFieldSkill] not a");
			return;
		}
		Ingame.inst.player.FindSkillContext(data.specialty, delegate(CharacterSkillContext ctx)
		{
			this.SkillEffectPlay(ctx.GetSkillName());
			Ingame_Socket.Instance.UseFieldSkill(ctx);
		});
	}

	public void SkillEffectPlay(string skillName)
	{
		this.skillEffectManager.Play(skillName);
	}

	/// <summary>
	/// With no casting time the callback runs at once. Otherwise the status becomes FieldCasting
	/// unless a battle is on, the casting UI shows the time, icon and formatted name, and on
	/// completion the status returns to Idle only if it is still FieldCasting, so a battle status
	/// is left alone.
	/// </summary>
	public void StartCasting(CharacterSpecialtyData data, Action callback, bool isForceCancel = false)
	{
		if (data.castingTime <= 0f)
		{
			if (callback != null)
			{
				callback();
			}
		}
		else
		{
			if (Ingame.inst.game.gameStatus != GameContext.IngameStatus.Battle)
			{
				Ingame.inst.game.gameStatus = GameContext.IngameStatus.FieldCasting;
			}
			MonoBehaviourInstance<IngameUIManager>.inst.ShowCastingUI(data.castingTime, data.GetIconSprite(), string.Format(LocalizationDB.Dynamic("시전중"), data.GetName()), delegate
			{
				if (Ingame.inst.game.gameStatus == GameContext.IngameStatus.FieldCasting)
				{
					Ingame.inst.game.gameStatus = GameContext.IngameStatus.Idle;
				}
				callback();
			}, isForceCancel);
		}
	}

	/// <summary>
	/// Guarded by ActiveAction like the attack buttons. For a casting combat skill, a non-monster
	/// target is first sent as the targeted enemy.
	/// </summary>
	public void OnUseCombatSkill()
	{
		if (this.GetActiveAction())
		{
			return;
		}
		this.SetActiveAction(true);
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN_WEAK);
		if (this.CombatSpecialty.castingTime > 0f)
		{
			if (!this.attackTargetInfo.isMonster)
			{
				Ingame_Socket.Instance.TargetingEnemy(this.attackTargetInfo.BattleTargetName());
			}
			this.StartCasting(this.CombatSpecialty, delegate
			{
				this.RequestUseCombatSkill();
			}, false);
		}
		else
		{
			this.RequestUseCombatSkill();
		}
	}

	/// <summary>
	/// Two specialties have dedicated requests, THROW and RESILLIENT share the throw request, and
	/// every other specialty goes through the generic combat request with its specialty passed
	/// along.
	/// </summary>
	private void RequestUseCombatSkill()
	{
		BlackSurvival.Model.WeaponType equipFamiliarity = Ingame.inst.player.GetEquipFamiliarity();
		global::BlackSurvival.Model.Specialty specialty = this.CombatSpecialty.specialty;
		switch (specialty)
		{
		case global::BlackSurvival.Model.Specialty.BATTLE_17VS1:
			Ingame_Socket.Instance.UseAbilityMultiAttack(this.attackTargetInfo.monsterClass, this.attackTargetInfo.BattleTargetName(), equipFamiliarity);
			return;
		case global::BlackSurvival.Model.Specialty.HUMAN_TORPEDO:
			Ingame_Socket.Instance.UseAbilityTorpedo(this.attackTargetInfo.monsterClass, this.attackTargetInfo.BattleTargetName(), equipFamiliarity);
			return;
		default:
			switch (specialty)
			{
			case global::BlackSurvival.Model.Specialty.THROW:
			case global::BlackSurvival.Model.Specialty.RESILLIENT:
				Ingame_Socket.Instance.UseAbilityThrow(this.attackTargetInfo.monsterClass, this.attackTargetInfo.BattleTargetName(), equipFamiliarity);
				return;
			default:
				Ingame_Socket.Instance.UseCombatAbility(this.attackTargetInfo.monsterClass, this.attackTargetInfo.BattleTargetName(), equipFamiliarity, this.CombatSpecialty.specialty);
				return;
			}
		}
	}

	/// <summary>
	/// True when an arm protector is equipped and its radar grade is not NONE.
	/// </summary>
	public bool IsEquipRadar()
	{
		FieldItem equipedFieldItem = Ingame.inst.player.GetEquipedFieldItem(BlackSurvival.Model.ItemType.ARM_PROTECTOR);
		return equipedFieldItem != null && equipedFieldItem.ItemData.radarGrade != RadarGrade.NONE;
	}

	/// <summary>
	/// The click sound plays even when the cooldown then blocks opening the map.
	/// </summary>
	public void OnClickMoveBtn()
	{
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN_WEAK);
		if (this.IsRemianMoveCoolDown())
		{
			return;
		}
		this.ViewMap();
	}

	/// <summary>
	/// After the game has ended during a battle, this forces the battle to end instead of opening
	/// the map. Otherwise, when the minimap exists and a socket is present, it requests locations
	/// with argument 10 in scenario play mode and 4 otherwise and asks to view the field skill if
	/// there is one; the field is then updated and the minimap opened.
	/// </summary>
	public void ViewMap()
	{
		if (GlobalData.ModeStatus == GameMode.PLAYEND && Ingame.inst.game.gameStatus == GameContext.IngameStatus.Battle)
		{
			SingletonMonoBehaviour<BattleManager>.Instance.ForceEndBattle();
		}
		else if (Ingame_Panel<Ingame_MiniMap>.inst != null)
		{
			if (Ingame_Socket.Instance != null)
			{
				if (GlobalData.playMode == PlayMode.SCENARIO)
				{
					Ingame_Socket.Instance.FindEverythingLocation(10);
				}
				else
				{
					Ingame_Socket.Instance.FindEverythingLocation(4);
				}
				if (this.FieldSpecialty != null)
				{
					if (Ingame_Socket.Instance != null)
					{
						Ingame_Socket.Instance.ViewFieldSkill(this.FieldSpecialty.specialty);
					}
				}
			}
			Ingame.inst.game.eventManager.UpdateField();
			Ingame_Panel<Ingame_MiniMap>.inst.openPopup();
		}
	}

	/// <summary>
	/// Acts as a toggle: ends an active rest, otherwise opens the rest popup.
	/// </summary>
	public void OnClickRestBtn()
	{
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN_WEAK);
		if (MonoBehaviourInstance<CastingUI>.inst.GetRestStatus())
		{
			if (Ingame_Socket.Instance != null)
			{
				Ingame_Socket.Instance.EndRest();
			}
		}
		else
		{
			Ingame_Panel<Ingame_Rest>.inst.openPopup();
		}
	}

	public void OnClickChangeStanceBtn()
	{
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN_WEAK);
		Ingame_Panel<Ingame_Stance>.inst.openPopup();
	}

	/// <summary>
	/// Ignored without a target or while an action is pending. Clearing the button's message target
	/// stops further clicks from sending anything until CombatBtnActive(true) restores it. Online
	/// it sends the attack with the first weapon type; in a scenario context it pops the next
	/// prepared result, applies its health and starts the battle locally, force-ending the battle
	/// when the stack is empty.
	/// </summary>
	public void OnClickAttack1(GameObject _Target)
	{
		if (this.attackTargetInfo == null)
		{
			ArchLogger.Log("[Ingame_Basic.OnClickAttack1] attackTargetInfo is null");
			return;
		}
		ArchLogger.Debug("OnClickAttack1 :: GetActiveAction() = " + this.GetActiveAction());
		if (this.GetActiveAction())
		{
			return;
		}
		this.SetActiveAction(true);
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN_WEAK);
		_Target.GetComponent<UIButtonMessage>().functionName = string.Empty;
		if (Ingame_Socket.Instance != null)
		{
			Ingame_Socket.Instance.StartAttack(this.attackTargetInfo.monsterClass, this.attackTargetInfo.BattleTargetName(), this.firstWeaponType);
		}
		else if (Ingame.inst.game.GetType() == typeof(ScenarioGameContext))
		{
			ScenarioGameContext scenarioGameContext = (ScenarioGameContext)Ingame.inst.game;
			if (scenarioGameContext.actionResultStack.Count == 0)
			{
				ArchLogger.Error("[Ingame_Basic] 연출로 예약된 ActionResult가 존재하지 않습니다.");
				SingletonMonoBehaviour<BattleManager>.Instance.ForceEndBattle();
				return;
			}
			ActionResult actionResult = scenarioGameContext.actionResultStack.Pop();
			Ingame.inst.player.UpdateCharacterHealth(actionResult.me.characterAbility.health, actionResult.me.characterAbility.maxHealth);
			SingletonMonoBehaviour<BattleManager>.Instance.StartBattle(actionResult.myFightResult, actionResult.enemyFightResult, null, actionResult.items, this.firstWeaponType);
		}
		else
		{
			ArchLogger.Error("시나리오 모드가 아닌 로컬 전투는 구현되지 않았습니다.");
		}
	}

	/// <summary>
	/// Same guards as the first attack, using the second weapon type; there is no scenario path
	/// here, only an error log without a socket.
	/// </summary>
	public void OnClickAttack2(GameObject _Target)
	{
		if (this.attackTargetInfo == null)
		{
			ArchLogger.Log("[Ingame_Basic.OnClickAttack2] attackTargetInfo is null");
			return;
		}
		if (this.GetActiveAction())
		{
			return;
		}
		this.SetActiveAction(true);
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN_WEAK);
		_Target.GetComponent<UIButtonMessage>().functionName = string.Empty;
		if (Ingame_Socket.Instance != null)
		{
			Ingame_Socket.Instance.StartAttack(this.attackTargetInfo.monsterClass, this.attackTargetInfo.BattleTargetName(), this.secondWeaponType);
		}
		else
		{
			ArchLogger.Error("아직 추가타입 로컬 전투가 미구현입니다.");
		}
	}

	/// <summary>
	/// Needs no target; ends the battle through the battle manager after the run-away sound.
	/// </summary>
	public void OnClickRunAway(GameObject _Target)
	{
		if (this.GetActiveAction())
		{
			return;
		}
		this.SetActiveAction(true);
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN_WEAK);
		_Target.GetComponent<UIButtonMessage>().functionName = string.Empty;
		SoundManager.Instance.PlaySoundFX(SoundFXType.SEARCH_MEET_RUNAWAY);
		SingletonMonoBehaviour<BattleManager>.Instance.ForceEndBattle();
	}

	/// <summary>
	/// Refused while a casting is open unless it is an HP cure, stamina cure or bandage cast, and
	/// while search is inactive. The slot comes from the clicked object's name after the first '_':
	/// "Inven_03" gives 3, i.e. index 2. Names without '_' would throw on the split index.
	/// </summary>
	public void OnClickHaveItem(GameObject _Target)
	{
		ArchLogger.Debug("[OnClickHaveItem] = " + _Target.name);
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN_WEAK);
		if (MonoBehaviourInstance<CastingUI>.inst.IsOpened() && MonoBehaviourInstance<CastingUI>.inst.getCastingType() != CastingType.HP_CURE && MonoBehaviourInstance<CastingUI>.inst.getCastingType() != CastingType.ST_CURE && MonoBehaviourInstance<CastingUI>.inst.getCastingType() != CastingType.BANDAGE)
		{
			ArchLogger.Debug("[Ingame_Basic.OnClickHaveItem] when opened castingUI, can't open itemPopUp");
			return;
		}
		if (!Ingame_Panel<Ingame_Basic>.inst.GetActiveSearch())
		{
			ArchLogger.Debug("[Ingame_Basic.OnClickHaveItem] when search item, can't open itemPopUp");
			return;
		}
		int num = -1;
		// A failed parse leaves num 0, which the range check below rejects.
		int.TryParse(_Target.name.Split(new char[]
		{
			'_'
		})[1], out num);
		// Only 1 to MaxInvenCount is accepted; a slot holding the code-0 placeholder opens
		// nothing.
		if (num > 0 && num <= this.MaxInvenCount)
		{
			num--;
			this.SelectedHaveItem = this.InventoryItems[num];
			if (this.SelectedHaveItem != null)
			{
				if (this.SelectedHaveItem.item != 0)
				{
					Ingame_Panel<Ingame_ItemPopup>.inst.SetItemBasic(this.SelectedHaveItem, true);
					Ingame_Panel<Ingame_ItemPopup>.inst.SetItemBtnStatus(Ingame_ItemPopup.PopupType.Inventory, this.SelectedHaveItem);
					Ingame_Panel<Ingame_ItemPopup>.inst.openPopup();
				}
			}
		}
	}

	public void OnClickMyInfo()
	{
		if (!Ingame_Panel<Ingame_Basic>.inst.GetActiveSearch())
		{
			return;
		}
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN_WEAK);
		MonoBehaviourInstance<IngameUIManager>.inst.OpenCharInfo();
	}

	public void OnClickSearch()
	{
		MonoBehaviourInstance<SearchManager>.inst.Search();
	}

	/// <summary>
	/// Sends the exit directly, so it requires a socket instance.
	/// </summary>
	public void OnExitGame()
	{
		Ingame_Socket.Instance.ExitGame(new DeadReasonResult(DeadReasonResult.Type.GiveUp));
	}

	public void MakeWound()
	{
		// Does nothing outside debug builds.
		if (!Debug.isDebugBuild)
		{
			return;
		}
		if (Ingame_Socket.Instance != null)
		{
			Ingame_Socket.Instance.MakeWound();
		}
	}
}
