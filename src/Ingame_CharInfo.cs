/*
 * Drives an in-game character status panel that shows the player's attack, defence, level, stance,
 * per-weapon familiarity, two specialty skills and six equipment slots, plus a popup for the
 * equipped item a user taps. _Awake binds every widget by its child path once. OnOpen fills the
 * widgets from Ingame.inst.player and subscribes to equipment, level and offence/defence events,
 * and OnClose removes those handlers again. Each slot is a CharDetailItemInfo struct stored in a
 * dictionary keyed by ItemType, so an update copies the slot out, changes it and stores it back.
 * Popup buttons share a PushedButton flag that blocks further clicks until the close tween
 * finishes, and unequip requests go to the socket when one exists or else to the local scenario
 * player.
 */
using UnityEngine;

using BlackSurvival;
using BlackSurvival.Model;

using DG.Tweening;

using System;
using System.Collections.Generic;

public class Ingame_CharInfo : Ingame_Panel<Ingame_CharInfo>
{
	private UITexture FullCharacter;	// 캐릭터 얼굴 사진
	private UILabel NickName;			// 닉네임 텍스트
	private UILabel Level; 				// 레벨 텍스트
	private UILabel AttackValue;		// 공격력
	private UILabel DefenseValue;		// 방어력
	private UILabel Stance;				// 태세 텍스트
	private UISprite StanceIcon; 		// 태세 아이콘 
	private UILabel[] arrLabel_FamiliarityType;	// 특기 이름 ( *무기 종류에 따른 특기 )
	private UILabel[] arrLabel_FamiliarityValue;	// 특기 등급 ( *무기 종류에 따른 특기 )
	
	/// <summary>
	/// Set once the first skill is placed, so setSkill sends the first entry to the first slot and
	/// every later entry to the second. Nothing in this class clears it, so together with
	/// SetupSkill the skills are filled only once per panel instance.
	/// </summary>
	private bool flagFirstSkillInserted; 
	private UILabel FirstSkillName; 	// 첫 번째 스킬 이름
	private UILabel FirstSkillDesc;		// 첫 번째 스킬 설명
	private UISprite FirstSkillIcon; 	// 첫 번째 스킬 아이콘
	private UILabel SecondSkillName;	// 두 번째 스킬 이름
	private UILabel SecondSkillDesc; 	// 두 번째 스킬 설명
	private UISprite SecondSkillIcon; 	// 두 번째 스킬 아이콘
	
	// 장착 중인 아이템 UI
	private struct CharDetailItemInfo
	{
		/// <summary>
		/// Holds one equipment slot's widgets and the FieldItem shown in it. Because this is a
		/// struct, a copy taken from the dictionary must be written back after SetItemInfo. The
		/// widget references are shared between copies, but EquipedItem is not, so without the
		/// write-back the stored entry keeps the old item while the display has already changed.
		/// </summary>
		private FieldItem EquipedItem;

		private UILabel Name;
		private UILabel Point;
		private ItemData itemData;

		private UITexture Icon;
		private GameObject spr_broken;
		private GameObject UnEquipBtn;
		private GameObject IconStat;

		private GameObject EmptyIcon;
		private GameObject EmptyLabel;
		
		/// <summary>
		/// Looks up the slot's child widgets by fixed names, so the slot object must contain all
		/// eight children named here. If one is missing, FindChild returns null and the member
		/// access that follows throws.
		/// </summary>
		public CharDetailItemInfo( GameObject _Target)
		{
			ArchLogger.LogTrace("CharDetailItemInfo", "new", ""); 
			EquipedItem = null;
			Icon = _Target.transform.FindChild("Tx_Icon").GetComponent<UITexture>();
			spr_broken = _Target.transform.FindChild("Spr_Broken").gameObject;
			UnEquipBtn = _Target.transform.FindChild("Spr_Button").gameObject;
			IconStat = _Target.transform.FindChild("Spr_IconStat").gameObject;
			Name = _Target.transform.FindChild("Label_Name").GetComponent<UILabel>();
			Point = _Target.transform.FindChild("Label_Script").GetComponent<UILabel>();
			EmptyIcon = _Target.transform.FindChild("Spr_IconEmpty").gameObject;
			EmptyLabel = _Target.transform.FindChild("Label_NameEmpty").gameObject;
			
			EquipedItem = null;
			itemData = null;
			
			IconStat.SetActive(false);
			UnEquipBtn.SetActive(false);
			Icon.mainTexture = null;
			Name.text = string.Empty;
			Point.text = string.Empty;
		}

		/// <summary>
		/// Does the same lookups from a Transform, and this is the overload _Awake uses. It starts
		/// the slot with the stat icon and unequip button hidden and the texts blank, but leaves
		/// the empty placeholders as they are in the scene.
		/// </summary>
		public CharDetailItemInfo( Transform _Target)
		{
			EquipedItem = null;
			itemData = null;
			Icon = _Target.FindChild("Tx_Icon").GetComponent<UITexture>();
			spr_broken = _Target.transform.FindChild("Spr_Broken").gameObject;
			UnEquipBtn = _Target.FindChild("Spr_Button").gameObject;
			IconStat = _Target.FindChild("Spr_IconStat").gameObject;
			Name = _Target.FindChild("Label_Name").GetComponent<UILabel>();
			Point = _Target.FindChild("Label_Script").GetComponent<UILabel>();
			EmptyIcon = _Target.transform.FindChild("Spr_IconEmpty").gameObject;
			EmptyLabel = _Target.transform.FindChild("Label_NameEmpty").gameObject;
			
			EquipedItem = null;
			IconStat.SetActive(false);
			// default의 경우 비활성화 해둔다.
			UnEquipBtn.SetActive(false);
			Icon.mainTexture = null;
			Name.text = string.Empty;
			Point.text = string.Empty;
		}

		/// <summary>
		/// An item code of 0 marks an empty slot: the stored item is dropped and the empty icon and
		/// label are shown. Otherwise the item is stored, but the widgets are refreshed only when
		/// _UpdateUI is true, so a false call changes what GetEquipedItem returns without touching
		/// the display.
		/// </summary>
		public void SetItemInfo( FieldItem _ItemInfo ,bool _UpdateUI = true )
		{
			if( _ItemInfo.item == 0 )
			{
				EquipedItem = null;
				IconStat.SetActive(false);
				UnEquipBtn.SetActive(false);
				Icon.mainTexture = null;
				Name.text = string.Empty;
				Point.text = string.Empty;
				EmptyIcon.SetActive(true);
				EmptyLabel.SetActive(true);
			}
			else
			{
				EquipedItem = _ItemInfo;
				if( _UpdateUI )
				{	
					EmptyIcon.SetActive(false);
					EmptyLabel.SetActive(false);
					itemData = EquipedItem.ItemData;
					IconStat.SetActive(true);
					UnEquipBtn.SetActive(true);
					SetItemIcon(itemData);
					Name.text = EquipedItem.GetFieldCompleteName(); ;
					Point.text =  EquipedItem.GetFieldCompletePoint(); ;
				}
			}
			// Hides the broken mark on every call. SetItemEquip turns it back on for the weapon
			// slot afterwards, so that call has to come after this one.
			spr_broken.SetActive(false);
		}
		/// <summary>
		/// Drops only the icon texture reference. OnClosed calls it for every slot.
		/// </summary>
		public void UnloadAllAssets()
		{
			if(Icon != null)
			{
				Icon.mainTexture = null;
			}
		}
		private void SetPosIconStat( Vector2 _pos )
		{
			IconStat.transform.localPosition = _pos;
		}

		private void SetItemIcon( ItemData itemData )
		{
			if(itemData != null)
			{
				Icon.mainTexture = itemData.GetIconTexture();
			}
			else
			{
				Icon.mainTexture = null;
			}
		}

		/// <summary>
		/// Returns null both for a slot never filled and for one holding item code 0, so callers
		/// such as IsEquipRadar and SetupPopup only ever see a real item.
		/// </summary>
		public FieldItem GetEquipedItem()
		{
			if( EquipedItem == null )
			{
				return null;
			}
			else 
			{
				if( EquipedItem.item == 0 )
					return null;
				return EquipedItem;		
			}
		}
		
		/// <summary>
		/// Returns null when no item is stored. SetItemInfo clears the stored item for code 0, so
		/// an empty slot also yields null here, which the unequip handlers test with IsNullOrEmpty.
		/// </summary>
		public string GetEquipedItemCode()
		{
			if( EquipedItem == null )
			{
				return null;
			}
			else 
			{
				return EquipedItem.fieldItemCode;			
			}
		}
		
		/// <summary>
		/// True only when a stored item has a non-zero code. ClearEquipments uses this to skip
		/// slots that are already empty.
		/// </summary>
		public bool IsEquip()
		{
			if( EquipedItem != null && EquipedItem.item != 0 )
			{
				return true;
			}
			else 
			{
				return false;			
			}
		}
		
		public void SetWeaponAlmostBroken( bool isBroken ) {
			spr_broken.SetActive(isBroken);
		}
	}
	private CharDetailItemInfo Weapon;
	private CharDetailItemInfo Head;
	private CharDetailItemInfo Arm;
	private CharDetailItemInfo Leg;
	private CharDetailItemInfo Chest;
	private CharDetailItemInfo Trinket;
	/// <summary>
	/// Maps each equipable ItemType to its slot. The six keys are added in _Awake from the Equip_N
	/// children, and the N suffix is what the click handlers parse back into a type.
	/// </summary>
	private Dictionary<ItemType, CharDetailItemInfo> Equipitems;
	
	/// <summary>
	/// Runs once to bind every widget by its child path, and later methods assume all these
	/// references are set. Any renamed child in the panel hierarchy makes the matching lookup here
	/// throw.
	/// </summary>
	protected override void _Awake()
	{
		SetOption(Options.Closable);
		
		labelTitle = base.transform.Bind<UILabel>("Label_Title");

		FullCharacter = base.gameObject.transform.FindChild("Tx_Character").GetComponent<UITexture>();
		NickName = base.gameObject.transform.FindChild("Spr_NameBox/Label_UserName").GetComponent<UILabel>();
		Level = base.gameObject.transform.FindChild("Spr_NameBox/Label_UserLevel").GetComponent<UILabel>();
		
		AttackValue = base.gameObject.transform.FindChild("StatusInfo/Label_ValueAtk").GetComponent<UILabel>();
		DefenseValue = base.gameObject.transform.FindChild("StatusInfo/Label_ValueDfn").GetComponent<UILabel>();
		Stance = base.gameObject.transform.FindChild("StatusInfo/Label_ValueStance").GetComponent<UILabel>();
		StanceIcon = base.gameObject.transform.FindChild("StatusInfo/Spr_IconStance").GetComponent<UISprite>();

		tooltipStatus = transform.FindChild("StatusInfo/Tooltip_Status_Detail").gameObject;

		mastery = transform.FindChild("SkillInfo/Mastery").gameObject;

		veteran = transform.FindChild("SkillInfo/Label_Veteran").GetComponent<UILabel>();
		tooltipVeteran = transform.FindChild("SkillInfo/Tooltip_Veteran").gameObject;
		// Creates five description labels, but only index 0 receives text, in
		// SetVeteranTooltipDesc.
		tooltipVeteranDesc = new UILabel[5];
		tooltipVeteranDesc[0] = tooltipVeteran.transform.FindChild("Label_Desc").GetComponent<UILabel>();
		tooltipVeteranDesc[1] = tooltipVeteran.transform.FindChild("Label_Desc_Apprentice").GetComponent<UILabel>();
		tooltipVeteranDesc[2] = tooltipVeteran.transform.FindChild("Label_Desc_Veteran").GetComponent<UILabel>();
		tooltipVeteranDesc[3] = tooltipVeteran.transform.FindChild("Label_Desc_Champion").GetComponent<UILabel>();
		tooltipVeteranDesc[4] = tooltipVeteran.transform.FindChild("Label_Desc_Master").GetComponent<UILabel>();

		// Seven labels whose positions follow the weapon order SetCharInfo writes: PUNCH, THROW,
		// BLUNT, BOW, BLADE, GUN, STAB. SetColorEquipedFamiliarityText colours the value and type
		// arrays at the same index, so both arrays must keep this order.
		arrLabel_FamiliarityValue = new UILabel[7];
		arrLabel_FamiliarityValue[0] = mastery.transform.FindChild("Label_TypeStat_01").GetComponent<UILabel>();
		arrLabel_FamiliarityValue[1] = mastery.transform.FindChild("Label_TypeStat_02").GetComponent<UILabel>();
		arrLabel_FamiliarityValue[2] = mastery.transform.FindChild("Label_TypeStat_03").GetComponent<UILabel>();
		arrLabel_FamiliarityValue[3] = mastery.transform.FindChild("Label_TypeStat_04").GetComponent<UILabel>();
		arrLabel_FamiliarityValue[4] = mastery.transform.FindChild("Label_TypeStat_05").GetComponent<UILabel>();
		arrLabel_FamiliarityValue[5] = mastery.transform.FindChild("Label_TypeStat_06").GetComponent<UILabel>();
		arrLabel_FamiliarityValue[6] = mastery.transform.FindChild("Label_TypeStat_07").GetComponent<UILabel>();
		
		arrLabel_FamiliarityType = new UILabel[7];
		arrLabel_FamiliarityType[0] = mastery.transform.FindChild("Label_Type_01").GetComponent<UILabel>();
		arrLabel_FamiliarityType[1] = mastery.transform.FindChild("Label_Type_02").GetComponent<UILabel>();
		arrLabel_FamiliarityType[2] = mastery.transform.FindChild("Label_Type_03").GetComponent<UILabel>();
		arrLabel_FamiliarityType[3] = mastery.transform.FindChild("Label_Type_04").GetComponent<UILabel>();
		arrLabel_FamiliarityType[4] = mastery.transform.FindChild("Label_Type_05").GetComponent<UILabel>();
		arrLabel_FamiliarityType[5] = mastery.transform.FindChild("Label_Type_06").GetComponent<UILabel>();
		arrLabel_FamiliarityType[6] = mastery.transform.FindChild("Label_Type_07").GetComponent<UILabel>();

		
		FirstSkillName = base.gameObject.transform.FindChild("AbilityInfo/Label_AbilityName_01").GetComponent<UILabel>();
		FirstSkillDesc = base.gameObject.transform.FindChild("AbilityInfo/Label_AbilityDetail_01").GetComponent<UILabel>();
		FirstSkillIcon = base.gameObject.transform.FindChild("AbilityInfo/Spr_AbilityIcon_01").GetComponent<UISprite>();
		
		SecondSkillName = base.gameObject.transform.FindChild("AbilityInfo/Label_AbilityName_02").GetComponent<UILabel>();
		SecondSkillDesc = base.gameObject.transform.FindChild("AbilityInfo/Label_AbilityDetail_02").GetComponent<UILabel>();
		SecondSkillIcon = base.gameObject.transform.FindChild("AbilityInfo/Spr_AbilityIcon_02").GetComponent<UISprite>();
		
		Equipitems = new Dictionary<ItemType, CharDetailItemInfo>();

		// The click handlers repeat this numbering in their switches, so a change to the Equip_N
		// mapping here must be matched there.
		Equipitems.Add( ItemType.WEAPON, new CharDetailItemInfo( base.gameObject.transform.FindChild("Equip/Equip_1") ));	//1 : 무기
		Equipitems.Add( ItemType.ARM_PROTECTOR, new CharDetailItemInfo( base.gameObject.transform.FindChild("Equip/Equip_2") ));	//2 : 레이더
		Equipitems.Add( ItemType.TRINKET, new CharDetailItemInfo( base.gameObject.transform.FindChild("Equip/Equip_3") ));	//3 : 장신구
		Equipitems.Add( ItemType.HEAD_PROTECTOR, new CharDetailItemInfo( base.gameObject.transform.FindChild("Equip/Equip_4") ));	//4 : 머리
		Equipitems.Add( ItemType.CHEST_PROTECTOR, new CharDetailItemInfo( base.gameObject.transform.FindChild("Equip/Equip_5") ));	//5 : 상체
		Equipitems.Add( ItemType.LEG_PROTECTOR, new CharDetailItemInfo( base.gameObject.transform.FindChild("Equip/Equip_6") ));	//6 : 하체


		// The popup is a TweenAlpha: PlayForward shows it and PlayReverse hides it. OnClickBackKey
		// reads its value to tell whether it is still visible.
		PopupPanel = base.gameObject.transform.FindChild("ItemPopup").GetComponent<TweenAlpha>();

		ItemIcon = base.gameObject.transform.FindChild("ItemPopup/Tx_ItemIcon").GetComponent<UITexture>();
		lbItemName = base.gameObject.transform.FindChild("ItemPopup/Label_Name").GetComponent<UILabel>();
		lbItemDesc = base.gameObject.transform.FindChild("ItemPopup/Label_Desc").GetComponent<UILabel>();
		lbItemType = base.gameObject.transform.FindChild("ItemPopup/Label_Type").GetComponent<UILabel>();
		lbItemPoint = base.gameObject.transform.FindChild("ItemPopup/Label_Point").GetComponent<UILabel>();
		broken_Mark = base.transform.FindChild("ItemPopup/Broken_Mark").gameObject;
		
		//현재는 버리기를 선택할 수 없는 기능이라 GrayScale 적용
		base.gameObject.transform.FindChild("ItemPopup/Btn_03").GetComponent<UISprite>().GrayScale(true);
		
		// Button captions are localized once here rather than on every open.
		base.gameObject.transform.FindChild("ItemPopup/Btn_01/Label_Btn_01").GetComponent<UILabel>().text = LocalizationDB.Dynamic("해제");
		base.gameObject.transform.FindChild("ItemPopup/Btn_02/Label_Btn_02").GetComponent<UILabel>().text = LocalizationDB.Dynamic("제작");
		base.gameObject.transform.FindChild("ItemPopup/Btn_03/Label_Btn_03").GetComponent<UILabel>().text = LocalizationDB.Dynamic("버리기");

		SetVeteranTooltipDesc();
	}

	/// <summary>
	/// Fills the panel from the current player state before subscribing, so it shows correct values
	/// even if no event fires while it is open. Both tooltips are hidden on each open so they do
	/// not stay up from the previous session.
	/// </summary>
	protected override void OnOpen()
	{
		SetCharInfo( Ingame.inst.player.fieldCharacter );
		EquipItemUpdate( Ingame.inst.player.equipments, true);
		// Each += adds another handler, so these must stay paired with the -= in OnClose. Opening
		// twice without closing would deliver each event twice.
		Ingame.inst.eventManager.OnEquipmentsUpdated += OnEquipmentsUpdated;
		Ingame.inst.eventManager.OnUpdateCharacterLevel += OnUpdateCharacterLevel;
		Ingame.inst.eventManager.OnUpdateCharacterOffenceAndDeffence += OnUpdateCharacterOffenceAndDeffence;

		labelTitle.text = LocalizationDB.Dynamic("내 상태를 살펴볼까");

		SetVeteran();

		if (tooltipVeteran.activeSelf )
		{
			tooltipVeteran.SetActive(false);
		}
		
		if (tooltipStatus.activeSelf) {
			tooltipStatus.SetActive(false);
		}

		SetTooltipStatus();
	}
	
	/// <summary>
	/// Unsubscribes only while Ingame.inst is non-null. The popup is faded out so it starts hidden
	/// on the next open.
	/// </summary>
	protected override void OnClose()
	{
		if( Ingame.inst != null )
		{
			Ingame.inst.eventManager.OnEquipmentsUpdated -= OnEquipmentsUpdated;
			Ingame.inst.eventManager.OnUpdateCharacterLevel -= OnUpdateCharacterLevel;
			Ingame.inst.eventManager.OnUpdateCharacterOffenceAndDeffence -= OnUpdateCharacterOffenceAndDeffence;
		}
		PopupPanel.PlayReverse();
	}

	/// <summary>
	/// Releases texture references after the panel has closed. Clearing FullCharacter also lets
	/// SetupFullCharacterTexture load the skin again on the next open, because it only loads into
	/// an empty texture.
	/// </summary>
	protected override void OnClosed()
	{
		if(FullCharacter != null)
		{
			FullCharacter.mainTexture = null;
		}
		if(ItemIcon != null)
		{
			ItemIcon.mainTexture = null;
		}
		
		// Each a is a copy of a struct, but UnloadAllAssets only touches the shared Icon widget,
		// so no write-back is needed.
		foreach(var a in Equipitems.Values)
		{
			a.UnloadAllAssets();
		}
	}

	//============================================================================================
	//  이벤트 처리
	//============================================================================================

	public void OnEquipmentsUpdated(Equipments equipments)
	{
		ArchLogger.LogTrace("Ingame_CharInfo", "OnEquipmentsUpdated", string.Empty);

		// A null Equipments empties every slot. Otherwise the slots, the orange familiarity
		// highlight and the veteran label are all refreshed, because the equipped weapon decides
		// the last two.
		if( equipments == null )
		{
			ClearEquipments();
		}
		else
		{
			EquipItemUpdate(equipments, true);
			SetColorEquipedFamiliarityText();
			SetVeteran();
		}
	}

	/// <summary>
	/// Values arrive as floats and are shown truncated by SetAtkValue and SetDfnValue.
	/// </summary>
	public void OnUpdateCharacterOffenceAndDeffence(float offence, float deffence)
	{
		SetAtkValue(offence);
		SetDfnValue(deffence);
	}

	public void OnUpdateCharacterLevel(int level)
	{
		SetCharacterLevel(level);
	}

	//============================================================================================
	// 상태 표시   
	//============================================================================================
	private GameObject mastery;
	private UILabel veteran;
	private GameObject tooltipVeteran;
	private UILabel[] tooltipVeteranDesc;	// 이후 필요할 수도 있으니 배열로 작성

	private GameObject tooltipStatus;
	public UILabel[] tooltipStatusLabel = new UILabel[10];
	//-- 제목
	private UILabel labelTitle;

	/// <summary>
	/// Writes desc in red using NGUI colour markup and shakes the panel for 0.5 seconds with
	/// strength 5 and 10 vibrations; nothing happens while the panel is inactive. The title stays
	/// red until OnOpen sets it again.
	/// </summary>
	public void Vibration(string desc)
	{
		if( gameObject.activeSelf == true )
		{
			labelTitle.text = "[FF0000]"+desc+"[-]";
			transform.DOShakePosition(0.5f, 5, 10, 90, false);
		}
	}
	
	// 캐릭터 정보 설정
	public void SetCharInfo(FieldCharacter _Character)
	{
		// A null character leaves every widget unchanged.
		if (_Character == null)
			return;
			
		SetAtkValue(_Character.characterAbility.offence);
		SetDfnValue(_Character.characterAbility.defence);
		SetCharacterLevel(_Character.characterAbility.level);

		NickName.text = _Character.userNickname;
		
		SetStance(_Character.characterStance);
		
		// Each label receives the character's familiarity text for one weapon type, at the index
		// matching its type name label.
		arrLabel_FamiliarityValue[0].text = _Character.GetAlignedFamiliarity(WeaponType.PUNCH);
		arrLabel_FamiliarityValue[1].text = _Character.GetAlignedFamiliarity(WeaponType.THROW);
		arrLabel_FamiliarityValue[2].text = _Character.GetAlignedFamiliarity(WeaponType.BLUNT);
		arrLabel_FamiliarityValue[3].text = _Character.GetAlignedFamiliarity(WeaponType.BOW);
		arrLabel_FamiliarityValue[4].text = _Character.GetAlignedFamiliarity(WeaponType.BLADE);
		arrLabel_FamiliarityValue[5].text = _Character.GetAlignedFamiliarity(WeaponType.GUN);
		arrLabel_FamiliarityValue[6].text = _Character.GetAlignedFamiliarity(WeaponType.STAB);
		
		// Class and grade are kept in public fields, and SetAbilitySkill reads nCharClass to look
		// up the specialties.
		nCharClass = _Character.characterClass;
		nCharGrade = (int)_Character.characterGrade;
		
		// Takes effect only on the first call per panel instance, because SetupSkill blocks later
		// calls.
		SetAbilitySkill();
		
		SetupFullCharacterTexture(_Character.activeCharacterSkinType);
		
		SetColorEquipedFamiliarityText();
	}
	
	public void SetCharacterLevel(int level)
	{
		// Level 7, for example, is shown as "Lv.7".
		Level.text = string.Format("Lv.{0}", level );
	}

	// 전신 텍스처 로드
	public void SetupFullCharacterTexture(int _Skin)
	{	
		// Loads only into an empty texture, so repeated opens reuse the texture until OnClosed
		// clears it; a different _Skin passed while a texture is present is ignored.
		if( FullCharacter != null && FullCharacter.mainTexture == null )
		{
			ArchLogger.Debug("SET_CHAR_INFO_IMG = " + _Skin);
			FullCharacter.mainTexture = GameDB.character.GetSkinTexture(_Skin);

		}
	}

	/// <summary>
	/// Fills only the general description label at index 0, and is called once from _Awake.
	/// </summary>
	public void SetVeteranTooltipDesc () {
		tooltipVeteranDesc[0].text = LocalizationControl.GetTextData(eTextPath_01.Game_RUI, eTextPath_02.Veteran, "Desc");
	}

	/// <summary>
	/// Shows the veteran grade for whichever weapon type the player has equipped at the moment of
	/// the call, read fresh from the player each time.
	/// </summary>
	public void SetVeteran () {
		WeaponType weaponType = Ingame.inst.player.GetEquipFamiliarity();
		VeteranGrade grade = Ingame.inst.player.fieldCharacter.GetVeteranGradeByWeaponType(weaponType);

		ArchLogger.Debug("[SetVeteran] Type  = " + weaponType + " / Grade = " +  grade.GetName());
		veteran.text = string.Format("{0} : {1}", weaponType.GetName(), grade.GetName());
	}

	/// <summary>
	/// Labels 0 to 4 show offenceStatus[0..4] and labels 5 to 9 show defenceStatus[0..4]; for
	/// example, i = 7 reads defenceStatus[2]. The array is public and _Awake does not fill it, so
	/// all ten entries must be assigned before OnOpen runs.
	/// </summary>
	private void SetTooltipStatus () {
		for (int i = 0; i < tooltipStatusLabel.Length; i++) {
			if (i < 5) {
				tooltipStatusLabel [i].text = string.Format ("{0}", Ingame.inst.player.offenceStatus [i]);
			} else {
				tooltipStatusLabel [i].text = string.Format ("{0}", Ingame.inst.player.defenceStatus [i - 5]);
			}
		}
	}

	//장비중인 무기수치 텍스트 색상 변경
	private void SetColorEquipedFamiliarityText()
	{
		// Converts the equipped weapon type by name into a WeaponType_GameObject_Index value and
		// uses that as a position in both label arrays. If the value is 7 or more, no label
		// matches, so every pair gets the grey colour.
		WeaponType weaponType =  Ingame.inst.player.GetEquipFamiliarity() ;
		int nEquipedFamilarityType =  (int)ModelEncoder.ConvertToModel<WeaponType_GameObject_Index>( (weaponType).ToString() );
		//전부 초기화
		for( byte i = 0; i < arrLabel_FamiliarityValue.Length; i++)
		{
			if( nEquipedFamilarityType == i )
			{
				arrLabel_FamiliarityValue[i].color = GlobalConfig.color32_Orange;  //filter
				arrLabel_FamiliarityType[i].color = GlobalConfig.color32_Orange;  //filter
			}
			else
			{
				arrLabel_FamiliarityValue[i].color = new Color( 0.71f, 0.68f, 0.63f );  //filter
				arrLabel_FamiliarityType[i].color = new Color( 0.71f, 0.68f, 0.63f );  //filter
			}
		}
	}
	
	/// <summary>
	/// The int cast truncates toward zero, so 12.9 shows "12" and -0.5 shows "0".
	/// </summary>
	private void SetAtkValue( float _fAtk )
	{
		AttackValue.text = ((int)_fAtk).ToString();
	}

	private void SetDfnValue( float _fDfn )
	{
		DefenseValue.text = ((int)_fDfn).ToString();
	}
	
	/// <summary>
	/// A stance outside the four cases leaves the text empty and keeps the previous icon.
	/// </summary>
	private void SetStance(CharacterStance _Stance)
	{
		string Temp = string.Empty;
		switch( _Stance )
		{
			case CharacterStance.NORMAL:
				Temp = LocalizationDB.Dynamic("보통태세");
				StanceIcon.spriteName = "Ingame_Main_Icon_Stance_Normal";
				break;
			case CharacterStance.ATTACK:
				Temp = LocalizationDB.Dynamic("공격중시");
				StanceIcon.spriteName = "Ingame_Main_Icon_Stance_Attack";
				break;
			case CharacterStance.SEARCH:
				Temp = LocalizationDB.Dynamic("탐색중시");
				StanceIcon.spriteName = "Ingame_Main_Icon_Stance_Discover";
				break;
			case CharacterStance.HIDE:
				Temp = LocalizationDB.Dynamic("은밀행동");
				StanceIcon.spriteName = "Ingame_Main_Icon_Stance_Hide";
				break;
		}
		Stance.text = Temp;
	}

	//============================================================================================
	//  스킬 표시   
	//============================================================================================
	public void setSkill(CharacterSpecialtyData data)
	{
		// The first call fills the first skill slot and every later call the second, so with three
		// specialties the third overwrites the second.
		if( flagFirstSkillInserted == false )
		{
			SetFirstSkill( data );
			flagFirstSkillInserted = true;
		}
		else
		{
			SetSecondSkill( data );
		}
	}
	
	/// <summary>
	/// Makes SetAbilitySkill build the skill slots only once, even though SetCharInfo calls it on
	/// every open.
	/// </summary>
	private bool SetupSkill = false;
	private FieldItem TempFieldItem;
	private WeaponType TempEquipedType;
	public int nCharClass;
	public int nCharGrade;
	private int LoadedCount;
	private FieldCharacter SavedCharacterInfo;
	private Equipments SavedEquipInfo;

	/// <summary>
	/// Clears both slots first, so a class with fewer than two specialties shows blank slots. It
	/// then feeds the class's specialties to setSkill in list order.
	/// </summary>
	private void SetAbilitySkill()
	{
		if (SetupSkill)
			return;
		
		SetupSkill = true;
		SetFirstSkill(null);
		SetSecondSkill(null);
		
		List<CharacterSpecialtyData> skillData = GameDB.character.FindCharacterSpecialties( (int)nCharClass );
		foreach (var it in skillData)
		{
			setSkill(it);
		}
	}

	/// <summary>
	/// Null hides the icon and blanks the texts, and SetAbilitySkill relies on this to reset the
	/// slot.
	/// </summary>
	private void SetFirstSkill( CharacterSpecialtyData data )
	{
		if (data == null)
		{
			FirstSkillIcon.gameObject.SetActive(false);
			FirstSkillName.text = string.Empty;
			FirstSkillDesc.text = string.Empty;
		}
		else
		{
			FirstSkillIcon.gameObject.SetActive(true);
			FirstSkillIcon.spriteName = data.GetIconSprite();
			FirstSkillName.text = data.GetName();
			FirstSkillDesc.text = data.GetDesc(); 
		}
	}
	
	private void SetSecondSkill( CharacterSpecialtyData data )
	{
		if (data == null)
		{
			SecondSkillIcon.gameObject.SetActive(false);
			SecondSkillName.text = string.Empty;
			SecondSkillDesc.text = string.Empty;
		}
		else
		{
			SecondSkillIcon.gameObject.SetActive(true);
			SecondSkillIcon.spriteName = data.GetIconSprite();
			SecondSkillName.text = data.GetName();
			SecondSkillDesc.text = data.GetDesc();
		}
	}
	
	//============================================================================================
	//  EquipItem   
	//============================================================================================

	// 장착 아이템 변경상황 체크
	public void EquipItemUpdate( Equipments equipments, bool update = false)
	{
		// A null Equipments leaves the slots untouched; OnEquipmentsUpdated calls ClearEquipments
		// for that case instead.
		if (equipments==null)
		{
			return;
		}
		
		// Each EquipableItemType value is used as an ItemType key, so every value must be one of
		// the six keys added in _Awake, or the dictionary indexer throws.
		foreach (ItemType type in Enum.GetValues(typeof(EquipableItemType)))
		{
			var value = equipments.GetEquipItem(type);

			// Replaces a missing entry with a new FieldItem so SetItemInfo is never passed null.
			if (value == null)
				value = new FieldItem();
				
			SetItemEquip(value, type, update);
		}
	}
	
	// 아이템 장착 정보 변경
	public void SetItemEquip(FieldItem _Item , ItemType _Type ,bool _UpdateUI = false)
	{
		// Copies the struct out, changes it and stores it back; without the store, the dictionary
		// would keep the previous EquipedItem.
		CharDetailItemInfo equipItem = Equipitems[_Type];
		equipItem.SetItemInfo( _Item,_UpdateUI );
		Equipitems[_Type] = equipItem;
		// The broken mark is set after SetItemInfo because that call always hides it.
		if (_Type == ItemType.WEAPON)
		{
			// 장비 무기 장착 시 파괴되기 직전 Mark UI를 갱신한다.
			Equipitems[_Type].SetWeaponAlmostBroken( _Item.weaponAlmostBroken );
		}
	}
	
	// 장착 아이템 초기화 ( 게임 오버 / 리스타트 ) 
	public void ClearEquipments()
	{
		// Only slots that still hold an item are touched. Each is given a new FieldItem with a UI
		// refresh and written back, because the entries are structs.
		if( Equipitems == null )
		{
			return;
		}
		
		foreach (ItemType type in Enum.GetValues(typeof(EquipableItemType)))
		{
			FieldItem value;
			
			CharDetailItemInfo equipItem = Equipitems[type];
			if( equipItem.IsEquip() == true )
			{
				value = new FieldItem();
			
				equipItem.SetItemInfo(value ,true );
				Equipitems[type] = equipItem;
			}
		}
	}
	
	/// <summary>
	/// True only when the arm protector slot holds an item whose ItemData has a non-zero
	/// radarGrade.
	/// </summary>
	public bool IsEquipRadar()
	{
		CharDetailItemInfo equipItem = Equipitems[ItemType.ARM_PROTECTOR];
		
		if( equipItem.IsEquip() == true )
		{
			FieldItem RadarInfo = Equipitems[ItemType.ARM_PROTECTOR].GetEquipedItem();
			if( RadarInfo != null && RadarInfo.ItemData.radarGrade != 0 )
				return true;
		}

		return false;
	}

	//============================================================================================
	//  PopupPanel
	//============================================================================================

	public void OnClickEquipedItem(GameObject _Target)
	{
		// Splits the clicked slot's name on '_', so "Equip_3" yields 3 and selects the TRINKET
		// slot. TryParse leaves 0 on failure, which matches no case.
		string [] splitName = _Target.name.Split('_');
		int TempInt = 0;
		int.TryParse(splitName[1], out TempInt);

		// An empty slot returns null from GetEquipedItem, and SetupPopup then returns without
		// opening the popup.
		FieldItem Temp = new FieldItem();
		switch( TempInt )
		{
		case 1:
			SelectedItemType = ItemType.WEAPON;
			CharDetailItemInfo equipItem = Equipitems[ItemType.WEAPON];
			Temp = equipItem.GetEquipedItem();
			break;
		case 2:
			SelectedItemType = ItemType.ARM_PROTECTOR;
			CharDetailItemInfo equipItem2 = Equipitems[ItemType.ARM_PROTECTOR];
			Temp = equipItem2.GetEquipedItem();
			break;
		case 3:
			SelectedItemType = ItemType.TRINKET;
			CharDetailItemInfo equipItem3 = Equipitems[ItemType.TRINKET];
			Temp = equipItem3.GetEquipedItem();
			break;
		case 4:
			SelectedItemType = ItemType.HEAD_PROTECTOR;
			CharDetailItemInfo equipItem4 = Equipitems[ItemType.HEAD_PROTECTOR];
			Temp = equipItem4.GetEquipedItem();
			break;
		case 5:
			SelectedItemType = ItemType.CHEST_PROTECTOR;
			CharDetailItemInfo equipItem5 = Equipitems[ItemType.CHEST_PROTECTOR];
			Temp = equipItem5.GetEquipedItem();
			break;
		case 6:
			SelectedItemType = ItemType.LEG_PROTECTOR;
			Temp = Equipitems[ItemType.LEG_PROTECTOR].GetEquipedItem();
			break;
		}
		
		SetupPopup(Temp);
	}
	
	/// <summary>
	/// Triggered by the unequip button inside a slot, so the number comes from the parent's name;
	/// for example, "Equip_2" selects ARM_PROTECTOR.
	/// </summary>
	public void OnClickReleaseItem(GameObject _Target)
	{
		string [] splitName = _Target.transform.parent.name.Split('_');

		int TempInt = int.Parse(splitName[1]);
		
		string TempFieldItemCode = string.Empty;
		
		ArchLogger.Debug("[OnClickReleaseItem] :: " + TempInt);
		switch( TempInt )
		{
		case 1:
			SelectedItemType = ItemType.WEAPON;
			CharDetailItemInfo equipItem = Equipitems[ItemType.WEAPON];;
			TempFieldItemCode = equipItem.GetEquipedItemCode();
			break;
		case 2:
			SelectedItemType = ItemType.ARM_PROTECTOR;
			CharDetailItemInfo equipItem2 = Equipitems[ItemType.ARM_PROTECTOR];;
			TempFieldItemCode = equipItem2.GetEquipedItemCode();
			break;
		case 3:
			SelectedItemType = ItemType.TRINKET;
			CharDetailItemInfo equipItem3 = Equipitems[ItemType.TRINKET];;
			TempFieldItemCode = equipItem3.GetEquipedItemCode();
			break;
		case 4:
			SelectedItemType = ItemType.HEAD_PROTECTOR;
			CharDetailItemInfo equipItem4 = Equipitems[ItemType.HEAD_PROTECTOR];;
			TempFieldItemCode = equipItem4.GetEquipedItemCode();
			break;
		case 5:
			SelectedItemType = ItemType.CHEST_PROTECTOR;
			CharDetailItemInfo equipItem5 = Equipitems[ItemType.CHEST_PROTECTOR];;
			TempFieldItemCode = equipItem5.GetEquipedItemCode();
			break;
		case 6:
			SelectedItemType = ItemType.LEG_PROTECTOR;
			TempFieldItemCode = Equipitems[ItemType.LEG_PROTECTOR].GetEquipedItemCode();
			break;
		}
		
		
		// With a live socket and a non-empty item code, the request goes to the server. Otherwise
		// the player is cast to ScenarioPlayerContext, and the item is taken from
		// equipments.equips at the byte value of SelectedItemType.
		if( Ingame_Socket.Instance != null  && !string.IsNullOrEmpty(TempFieldItemCode)  )
		{
			Ingame_Socket.Instance.UnEquipMyItem(TempFieldItemCode);
		}
		else 
		{
			(Ingame.inst.player as ScenarioPlayerContext).UnEquipItem(Ingame.inst.player.equipments.equips[(byte)SelectedItemType]);
		}
	}

	/// <summary>
	/// Forwards to the basic panel's give-up popup.
	/// </summary>
	public void OnClickGiveUp()
	{
		Ingame_Panel<Ingame_Basic>.inst.OnPopupGiveup();
	}
	
	//============================================================================================
	//
	//============================================================================================
	private TweenAlpha PopupPanel;
	private UITexture ItemIcon;
	private UILabel lbItemName;
	private UILabel lbItemDesc;
	private UILabel lbItemType;
	private UILabel lbItemPoint;
	private GameObject broken_Mark;
	
	// 함수 호출중지 관련
	private bool PushedButton = false;

	/// <summary>
	/// Item code last shown in the popup; 0 means nothing was shown, and OnClickMakeItem then does
	/// nothing.
	/// </summary>
	private int SelectedItem = 0;
	/// <summary>
	/// ItemData of that item, which is handed to the make panel.
	/// </summary>
	private ItemData itemData = null;

	/// <summary>
	/// Slot chosen by the last click on a slot or its unequip button; OnClickUnEquipItem acts on
	/// it.
	/// </summary>
	private ItemType SelectedItemType;

	/// <summary>
	/// PushedButton blocks popup button handlers while a close tween runs. It is set before
	/// PlayReverse and cleared by EndPopup when the tween finishes, or by CheckClosePanel once the
	/// alpha reaches 0.
	/// </summary>
	public void SetPushButton( bool _Pushed )
	{
		PushedButton = _Pushed;
	}

	private bool CheckPushedButton()
	{
		return PushedButton;
	}

	public void CheckClosePanel()
	{
		if( getAlpha() == 0 )
		{
			SetPushButton( false );
		}
	}

	public void EndPopup()
	{
		SetPushButton( false );
	}
	
	
	/// <summary>
	/// A null item, as from an empty slot, leaves the popup closed. Otherwise the item code and its
	/// ItemData from GameDB are stored for the make button before the widgets are filled and the
	/// fade-in starts.
	/// </summary>
	private void SetupPopup( FieldItem item )
	{
		if( item == null )
			return;
			
		SelectedItem = item.item;
		itemData = GameDB.item.Find(item.item);

		lbItemName.text = item.GetFieldCompleteName();
		lbItemDesc.text = itemData.GetItemDesc();
		lbItemType.text = itemData.GetItemTypeName();
		lbItemPoint.text = item.GetFieldActivePoint();
		broken_Mark.SetActive( item.weaponAlmostBroken );
		SetItemIcon(itemData);
		
		PopupPanel.PlayForward();
	}

	/// <summary>
	/// Popup counterpart of the slot's icon setter; null data clears the texture.
	/// </summary>
	private void SetItemIcon( ItemData itemData )
	{
		if(itemData == null)
		{
			ItemIcon.mainTexture = null;
			return;
		}
		else
		{
			ItemIcon.mainTexture = itemData.GetIconTexture();
		}
	}


	/// <summary>
	/// Ignored while another popup action is in progress. The flag is cleared by EndPopup when the
	/// fade-out ends.
	/// </summary>
	public void OnClickClosePopup()
	{
		if( CheckPushedButton() )
			return;
		
		SetPushButton(true);

		PopupPanel.SetOnFinished(EndPopup);
		PopupPanel.PlayReverse();
	}

	/// <summary>
	/// Acts on SelectedItemType from the last slot click and routes the request like
	/// OnClickReleaseItem, except that the scenario path passes the slot's stored item. It then
	/// fades the popup out under the same click guard.
	/// </summary>
	private void OnClickUnEquipItem()
	{
		if( CheckPushedButton() )
			return;
		
		SetPushButton(true);

		string TempFieldItemCode;
		CharDetailItemInfo equipItem = Equipitems[SelectedItemType];;
		TempFieldItemCode = equipItem.GetEquipedItemCode();
		
		if( Ingame_Socket.Instance != null  && !string.IsNullOrEmpty(TempFieldItemCode)  )
		{
			Ingame_Socket.Instance.UnEquipMyItem(TempFieldItemCode);
		}
		else 
		{
			(Ingame.inst.player as ScenarioPlayerContext).UnEquipItem(Equipitems[SelectedItemType].GetEquipedItem());
		}
		PopupPanel.SetOnFinished(EndPopup);
		PopupPanel.PlayReverse();
	}

	/// <summary>
	/// Needs an item shown in the popup. It fades the popup out and closes this panel, then fills
	/// the make panel with the selected ItemData, calls SetActiveMakeOrSearch(false) on it and
	/// opens it.
	/// </summary>
	private void OnClickMakeItem()
	{
		if( SelectedItem == 0 )
			return;

		if( CheckPushedButton() )
			return;
		
		SetPushButton(true);

		// 팝업창 종료
		PopupPanel.SetOnFinished(EndPopup);
		PopupPanel.PlayReverse();
		
		// 현재창 close
		close ();

		Ingame_Panel<Ingame_MakeItem>.inst.SetupAllMakeInfo( itemData );//Make 창 갱신
		Ingame_Panel<Ingame_MakeItem>.inst.SetActiveMakeOrSearch( false );
		Ingame_Panel<Ingame_MakeItem>.inst.openPopup();
	}

//============================================================================================
	private void OnClickVeteranTooltip () {
		// Toggles the veteran tooltip; OnOpen hides it again on every open.
		ArchLogger.Debug("[OnClicked] vetenran tooltip");
		if (tooltipVeteran.activeSelf ) {
			tooltipVeteran.SetActive(false);
		} else {
			tooltipVeteran.SetActive(true);
		}
	}

	/// <summary>
	/// The back key closes the innermost visible layer first: the veteran tooltip, then the popup
	/// while its tween value is non-zero, and only after that the panel itself.
	/// </summary>
	public void OnClickBackKey()
	{
		if( tooltipVeteran.activeSelf)
		{
			tooltipVeteran.SetActive(false);
			return;
		}

		if(PopupPanel.value != 0)
		{
			OnClickClosePopup();
			return;
		}
		
		// 현재창 close
		close ();
	}

	/// <summary>
	/// Toggles the status detail tooltip, whose numbers OnOpen refreshes and which OnOpen hides on
	/// each open.
	/// </summary>
	public void OnClickStatusTooltip () {
		if (tooltipStatus.activeSelf ) {
			tooltipStatus.SetActive(false);
		} else {
			tooltipStatus.SetActive(true);
		}
	}

	/// <summary>
	/// Runs only in debug builds. It releases any running scenario manager, then ends the game with
	/// a GiveUp reason: through the socket when one exists, or otherwise locally by hiding the
	/// search view, exiting the game state and setting the mode to PLAYEND. Both paths finish by
	/// loading the title scene.
	/// </summary>
	public void OnDebugGiveUp()
	{
		if (UnityEngine.Debug.isDebugBuild == false)
			return;
		
		if (MonoBehaviourInstance<Scenario.ScenarioManager>.Instance != null) 
		{
			MonoBehaviourInstance<Scenario.ScenarioManager>.Instance.Release ();
		}
		
		ArchLogger.Debug("[OnDebugGiveUp]");
		
		if (Ingame_Socket.Instance != null) 
		{
			Ingame_Socket.Instance.ExitGame(new DeadReasonResult(BlackSurvival.Model.DeadReasonResult.Type.GiveUp));
		} 
		else 
		{
			if (Ingame_Panel<Ingame_Basic>.inst != null) 
			{
				Ingame_Panel<Ingame_Basic>.inst.SetActiveSearch(false, "");
			}
			
			DeadReasonResult DeadReason = new DeadReasonResult(BlackSurvival.Model.DeadReasonResult.Type.GiveUp);
			Ingame.inst.state.Exit(DeadReason);

			GlobalData.ModeStatus = GameMode.PLAYEND;
		}
		
		GlobalData.LoadScene(SceneName.Title);
	}
}
