/*
 * Builds the lobby's character selection list. The character list is split into three NGUI grids
 * (owned or free, trial, and neither), and each grid is filled with pooled entry objects wrapped
 * in SelectCharacter structs. Each rebuild despawns the previous entries and spawns and fills new
 * ones. It then stacks the grids vertically, so each section starts below the rows of the one
 * before and empty sections hide their titles. A mastery filter narrows curCharacterList before a
 * rebuild, and RefeshUIDataInThisPanelPerSecond lets an outside caller tick the recovery timers on
 * the entries.
 */
using System;
using System.Collections.Generic;
using BlackSurvival.Model;
using PathologicalGames;
using UnityEngine;

public class Lobby_Select_Character : Lobby_Panel_Parent
{
	private static Lobby_Select_Character instance;
	#region OBJECT_MEMBER_DATA
	// Only in Char List
	const float ADD_VERTICAL_GAGE_BY_HAVE_CHAR_COUNT = -200;
	/// <summary>
	/// Extra gap subtracted below each section when it is placed; the section title is then put 20
	/// units above its grid.
	/// </summary>
	const float Grid_Gap_Y = 52f;
	private Transform transTitle_Select_Char_Have_None;
	private Transform transTitle_Select_Char_Have_Trial;
	private Transform transTitle_Select_Char_Have;
	private UIScrollView scrollViewSelectCharList;
	private UIGrid gridSelectCharGroup_Have;
	/// <summary>
	/// Each list holds the structs of the entries spawned for one section, so the next rebuild can
	/// despawn exactly those transforms.
	/// </summary>
	private List<SelectCharacter> selectCharList_Have;
	private SelectCharacter tempSelectCharStruct_Have;
	private UIGrid gridSelectCharGroup_Have_Trial;
	private List<SelectCharacter> selectCharList_Have_Trial;
	private SelectCharacter tempSelectCharStruct_Have_Trial;
	private UIGrid gridSelectCharGroup_Have_None;
	private List<SelectCharacter> selectCharList_Have_None;
	private SelectCharacter tempSelectCharStruct_Have_None;
	private SpawnPool poolSelectChar;
	#endregion

	#region DATA_MEMBER_DATA
	/// <summary>
	/// Mastery filter parsed from the clicked toggle's name; ALL_MASTERY (0) is written back when
	/// the filter resolves to WeaponType.NONE.
	/// </summary>
	int selectMasteryNum = 0;
	const int ALL_MASTERY = 0;
	#endregion

	
	#region UI_MEMBER_DATA
	private UILabel lbPanelMainTitle;
	#endregion

	/// <summary>
	/// Characters the list is built from; when empty, RefeshTotalUIDataInThisPanel falls back to
	/// the full LobbyResult.charList.
	/// </summary>
	private List<Character> curCharacterList;
	
	private GameObject tempSpawnedObj;

	public static Lobby_Select_Character Instance { get => instance; set => instance = value; }

	/// <summary>
	/// OnEnable's rebuild uses the pool, grids, titles and lists found here, so this must have run
	/// before the panel is first enabled.
	/// </summary>
	public void InitConnectObject()
	{
		scrollViewSelectCharList = this.transform.FindChild("UIPart_Select_Character_List/Scroll_Select_Character").GetComponent<UIScrollView>();
		selectCharList_Have = new List<SelectCharacter>();
		selectCharList_Have_None = new List<SelectCharacter>();
		selectCharList_Have_Trial = new List<SelectCharacter>();
		poolSelectChar = PoolManager.Pools["Select_Character"];

		gridSelectCharGroup_Have = this.transform.FindChild("UIPart_Select_Character_List/Scroll_Select_Character/Grid_Select_Character_Have").GetComponent<UIGrid>();
		gridSelectCharGroup_Have_Trial = this.transform.FindChild("UIPart_Select_Character_List/Scroll_Select_Character/Grid_Select_Character_Have_Trial").GetComponent<UIGrid>();
		gridSelectCharGroup_Have_None = this.transform.FindChild("UIPart_Select_Character_List/Scroll_Select_Character/Grid_Select_Character_Have_None").GetComponent<UIGrid>();

		transTitle_Select_Char_Have = this.transform.FindChild("UIPart_Select_Character_List/Scroll_Select_Character/Obj_Select_Character_Have_Title");
		transTitle_Select_Char_Have_Trial = this.transform.FindChild("UIPart_Select_Character_List/Scroll_Select_Character/Obj_Select_Character_Have_Trial_Title");
		transTitle_Select_Char_Have_None = this.transform.FindChild("UIPart_Select_Character_List/Scroll_Select_Character/Obj_Select_Character_Have_None_Title");
		curCharacterList = new List<Character>();
	}

	private void OnEnable()
	{
		RefeshTotalUIDataInThisPanel();
	}

	//선택 캐릭터 리스트,그리드 재구성
	void MakeSelectCharList()
	{
		// Entries from the previous build go back to the pool first, so repeated rebuilds don't
		// stack objects in the grids.
		ClearBeforeSelectCharList(selectCharList_Have);
		ClearBeforeSelectCharList(selectCharList_Have_Trial);
		ClearBeforeSelectCharList(selectCharList_Have_None);

		for (var i = 0; i < curCharacterList.Count; i++)
		{
			// Owned or free characters go to the Have grid. Otherwise unplayable or trial
			// characters go to the None grid, so a trial character that is not owned appears here
			// and again in the Trial grid built by the next loop. Characters matching none of
			// these checks get no entry.
			if (Lobby_Data_Checker.Instance.IsPurchasedORFreeChar(curCharacterList[i]))
			{
				tempSelectCharStruct_Have = GetSpawnedStructSelectChar(gridSelectCharGroup_Have.transform, CharacterPurchaseType.PURCHASED, curCharacterList[i]);
				// SelectCharacter is a struct, so SetSelectCharInfo returns its filled copy and
				// the result has to be reassigned before it is stored.
				tempSelectCharStruct_Have = SetSelectCharInfo(tempSelectCharStruct_Have, curCharacterList[i], CharacterPurchaseType.PURCHASED);
				selectCharList_Have.Add(tempSelectCharStruct_Have);
			}
			else if (Lobby_Data_Checker.Instance.IsNotAbleToPlayChar(curCharacterList[i]) || Lobby_Data_Checker.Instance.IsTrialChar(curCharacterList[i]))
			{
				tempSelectCharStruct_Have_None = GetSpawnedStructSelectChar(gridSelectCharGroup_Have_None.transform, CharacterPurchaseType.NONE, curCharacterList[i]);
				tempSelectCharStruct_Have_None = SetSelectCharInfo(tempSelectCharStruct_Have_None, curCharacterList[i], CharacterPurchaseType.NONE);
				selectCharList_Have_None.Add(tempSelectCharStruct_Have_None);
			}
		}

		for (var i = 0; i < curCharacterList.Count; i++)
		{
			if (Lobby_Data_Checker.Instance.IsTrialChar(curCharacterList[i]))
			{
				tempSelectCharStruct_Have_Trial = GetSpawnedStructSelectChar(gridSelectCharGroup_Have_Trial.transform, CharacterPurchaseType.TRIAL, curCharacterList[i]);
				tempSelectCharStruct_Have_Trial = SetSelectCharInfo(tempSelectCharStruct_Have_Trial, curCharacterList[i], CharacterPurchaseType.TRIAL);
				selectCharList_Have_Trial.Add(tempSelectCharStruct_Have_Trial);
			}
		}

		float preGridPositionY = 0;
		int preGridCount = 0;
		// Sections are placed top-down. The Have grid is placed from Y 0 with no rows above it,
		// and each later call gets the Y and row count of the section before.
		gridSelectCharGroup_Have.Reposition();

		//Have 그리드 갯수에 따른 Y포지션 당기기
		preGridPositionY = MoveNoneHaveCharGridPosition(preGridCount, selectCharList_Have.Count, preGridPositionY, transTitle_Select_Char_Have, gridSelectCharGroup_Have);

		//Have_Trial 그리드 갯수에 따른 Y포지션 당기기
		if (selectCharList_Have.Count > 0)
		{
			// The row count only advances past a non-empty section, and an empty section hands
			// back the incoming Y, so the next visible section sits directly under the last
			// visible one.
			preGridCount = selectCharList_Have.Count;
		}

		preGridPositionY = MoveNoneHaveCharGridPosition(preGridCount, selectCharList_Have_Trial.Count, preGridPositionY, transTitle_Select_Char_Have_Trial, gridSelectCharGroup_Have_Trial);

		//Have_None 그리드 갯수에 따른 Y포지션 당기기
		if (selectCharList_Have_Trial.Count != 0)
		{
			// If the Trial section is empty, the None section is spaced by the Have rows and
			// placed under the Have grid.
			preGridCount = selectCharList_Have_Trial.Count;
		}
		gridSelectCharGroup_Have_Trial.Reposition();
		MoveNoneHaveCharGridPosition(preGridCount, selectCharList_Have_None.Count, preGridPositionY, transTitle_Select_Char_Have_None, gridSelectCharGroup_Have_None);
	}

	//이전 리스트 클리어
	void ClearBeforeSelectCharList(List<SelectCharacter> _selectCharList_Have)
	{
		if (_selectCharList_Have.Count > 0)
		{
			for (var i = 0; i < _selectCharList_Have.Count; i++)
			{
				poolSelectChar.Despawn(_selectCharList_Have[i].Select_Char_Trans);
			}

			_selectCharList_Have.Clear();
		}
	}

	//보유한 선택 캐릭 갯수에 따른 보유하지 않은 캐릭터 그리드 포지션 Y값 지정
	float MoveNoneHaveCharGridPosition(int preGridCount, int targetGridCount, float preGridPositionY, Transform title, UIGrid grid)
	{
		// Rows of the section above, rounded up at four entries per row: 5 entries give 5 / 4 = 1,
		// plus 1 for the remainder, so 2 rows.
		int gridRange = preGridCount / 4;

		if ((preGridCount % 4) > 0)
		{
			gridRange += 1;
		}

		// An empty section hides its title and returns the incoming Y unchanged, so the next
		// section takes its place.
		if (targetGridCount == 0)
		{
			title.gameObject.SetActive(false);
			return preGridPositionY;
		}

		// Example: the first section gets 0 rows and Y 0, so -200 * 0 + 0 - 52 = -52. A following
		// section after 5 entries gets -200 * 2 - 52 - 52 = -504, and its title goes 20 units
		// above, at -484.
		float gridPositionY = ADD_VERTICAL_GAGE_BY_HAVE_CHAR_COUNT * gridRange + preGridPositionY - Grid_Gap_Y;
		grid.transform.localPosition = new Vector3(-57, gridPositionY, 0);
		title.gameObject.SetActive(true);
		title.localPosition = new Vector3(0, gridPositionY + 20, 0);
		grid.Reposition();
		return gridPositionY;
	}

	/// <summary>
	/// Takes an entry from the pool, parents it under the grid and resets its scale and rotation.
	/// It points the entry's UIButtonMessage at this panel so its clicks reach this component's
	/// handlers. The struct's constructor renames the object with the character class.
	/// </summary>
	SelectCharacter GetSpawnedStructSelectChar(Transform _transUIGrid, CharacterPurchaseType puerchaseType, Character character)
	{
		tempSpawnedObj = poolSelectChar.Spawn("Pool_Select_Character").gameObject;
		tempSpawnedObj.transform.parent = _transUIGrid;
		tempSpawnedObj.transform.localScale = new Vector3(1, 1, 1);
		tempSpawnedObj.transform.localRotation = Quaternion.Euler(0, 0, 0);
		tempSpawnedObj.GetComponent<UIButtonMessage>().target = this.gameObject;
		return new SelectCharacter(tempSpawnedObj.transform, puerchaseType, character.characterClass);
	}

	SelectCharacter SetSelectCharInfo(SelectCharacter _selectCharStruct, Character selectChar, CharacterPurchaseType purchaseType)
	{
		// The selected-character marker is only set for entries in the Have or Trial sections;
		// None entries keep it off.
		if (Lobby_Data_Checker.Instance.IsEnterChar(selectChar))
		{
			if (purchaseType != CharacterPurchaseType.NONE)
			{
				_selectCharStruct.Is_Enter_Char = true;
			}
		}

		_selectCharStruct.Select_Char_Name = selectChar.CharData.Name;
		_selectCharStruct.SetImage_SelectChar(GameDB.character.GetProfileSprite(selectChar.activeCharacterSkinType));
		_selectCharStruct.Select_Char_Status = selectChar.characterStatus;
		_selectCharStruct.Select_Char_Purchase_Type = purchaseType;
		// Order matters: the grade setter reads the purchase type to hide the grade for trial
		// entries, so Select_Char_Grade must follow Select_Char_Purchase_Type.
		_selectCharStruct.Select_Char_Grade = selectChar.characterGrade;
		// The status assigned above is recomputed here from the recovery time, along with the
		// grayscale and the dead-time label.
		_selectCharStruct.RefreshUIDataPerSecond();
		return _selectCharStruct;
	}

	//UI데이터 재구성
	public void RefeshTotalUIDataInThisPanel()
	{
		// An empty list falls back to the full character list, including when a mastery filter
		// matched no characters.
		if (curCharacterList.Count <= 0)
		{
			curCharacterList = LobbyResult.charList;
		}

		MakeSelectCharList();
		RefeshScrollView_Focus();
	}

	void RefeshScrollView_Focus()
	{
		// A SpringPanel is added on demand, then its target is set to a fixed position so the
		// scroll view springs back there after each rebuild.
		if (!scrollViewSelectCharList.GetComponent<SpringPanel>())
		{
			scrollViewSelectCharList.gameObject.AddComponent<SpringPanel>();
		}

		scrollViewSelectCharList.GetComponent<SpringPanel>().target = new Vector2(-186, 78);
	}
	public void RefeshUIDataInThisPanelPerSecond()
	{
		// Indexing the list copies each struct, so only the UI objects it references change; the
		// stored struct's status and seconds fields are not updated. The None section is not
		// ticked at all.
		for (var i = 0; i < selectCharList_Have.Count; i++)
		{
			SelectCharacter temp = selectCharList_Have[i];
			temp.RefreshUIDataPerSecond();
		}

		for (var i = 0; i < selectCharList_Have_Trial.Count; i++)
		{
			selectCharList_Have_Trial[i].RefreshUIDataPerSecond();
		}
	}

	void OnClickSelectCharForDetailInfo(GameObject _gameObj)
	{
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
		
		// The character class is parsed from the clicked entry's name with
		// StringUtil.GetLastIndexString, matching the class number the struct's constructor
		// appended; a non-numeric result makes Convert.ToInt32 throw.
		LobbyResult.SetSelctedCharByCharClass(Convert.ToInt32(StringUtil.GetLastIndexString(_gameObj.name)));
		SoundManager.Instance.PlaySoundVoice_Character(LobbyResult.selectedChar.characterClass, SoundTotalSituation.SELECT);
		Lobby_Request_Manager.Instance.GetSelectedCharProductPriceAndShowPanel();
		LayerControl.Instance.ShowPanel(Lobby_Tab_Character.Instance.gameObject);
		// If the tab already shows STATUS, the type is left as it is and the status view is
		// refreshed directly instead.
		if (Lobby_Tab_Character.Instance.Tab_Char_Panel_Type != Lobby_Tab_Character.PanelCharacterTabType.STATUS)
		{
			Lobby_Tab_Character.Instance.Tab_Char_Panel_Type = Lobby_Tab_Character.PanelCharacterTabType.STATUS;
		}
		else
		{
			Lobby_UIData_Refresher.Instance.RefreshUIDataInTabCharacterStatus();
		}
	}
	
	void OnClickSelectCharacter(GameObject _gameObj)
	{
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
		// Only a button whose name ends in Close does anything here.
		switch (StringUtil.GetLastIndexString(_gameObj.name))
		{
			case "Close":
				LayerControl.Instance.CloseLastPanel();
				break;
		}
	}

	/// <summary>
	/// Last applied mastery number. It starts equal to selectMasteryNum, so clicking the mastery
	/// named 0 before any other does nothing.
	/// </summary>
	int beforeNum = 0;
	public void OnClickMastery(GameObject select)
	{
		try
		{
			// A name that isn't an integer only logs a warning, and the previous selectMasteryNum
			// is kept.
			selectMasteryNum = int.Parse(select.name);
		}
		catch (Exception ex)
		{
			ArchLogger.Warning(ex.ToString());
		}

		if (beforeNum == selectMasteryNum)
		{
			return;
		}

		SetListByMastery(selectMasteryNum.GetSortingMastery());
	}

	public void SetListByMastery(WeaponType weaponType)
	{
		// A NONE filter resets toggle group 1 and records the all-mastery number, so the next
		// click compares against 0.
		if (weaponType == WeaponType.NONE)
		{
			UIToggle.Reset (1);
			selectMasteryNum = ALL_MASTERY;
		}

		beforeNum = selectMasteryNum;
		List<Character> temp = new List<Character>();
		for (int i = 0; i < LobbyResult.charList.Count; i++)
		{
			// A character is kept when the main familiarities at its current grade include the
			// requested weapon type as a key.
			Dictionary<WeaponType, float> list = LobbyResult.charList[i].CharData.GetSelectLevelAbilityData ((int)LobbyResult.charList[i].characterGrade).FindMainFamiliarities();
			if(list.ContainsKey(weaponType))
			{
				temp.Add(LobbyResult.charList[i]);
			}
		}
		curCharacterList = temp;
		RefeshTotalUIDataInThisPanel();
	}
}

/// <summary>
/// Wraps one pooled list entry: it holds the entry's child widgets and switches its status,
/// purchase and grade overlays through its setters. Because this is a struct, copies share the same
/// Unity objects but not the stored enum and seconds fields.
/// </summary>
public struct SelectCharacter
{
	/// <summary>
	/// {0} is filled with the character class, which the click handler reads back from the object
	/// name.
	/// </summary>
	const string CHAR_NAME_HAVE = "Content_SelectChar_Have_{0}";
	const string CHAR_NAME_HAVE_TRIAL = "Content_SelectChar_Have_FreeTrial_{0}";
	const string CHAR_NAME_HAVE_NONE = "Content_SelectChar_Have_None_{0}";
	
	private Transform transParent; //캐릭터 정보 상의 기본 부모 트랜스폼

	private Transform transSelectChar_Grade; //별,엘리트 오브젝트

	private UISprite sprSelectCharProfile;
	private UILabel lbSelectCharName;
	private UILabel lbSelectCharRecoveryTimeToNormalState;
	private UILabel lbSelectCharRecoveryTimeToRecoveringState;
	
	//하단 캐릭터 선택 버튼 오브젝트
	private GameObject objSelectChar_State_Select; //선택 중인 캐릭터일 경우
	private GameObject objSelectChar_State_Dead; //캐릭터 상태 사망 ::디폴트,전투중,파견
	private GameObject objSelectChar_State_Injury; //캐릭터 상태가, 부상
	private GameObject objSelectChar_State_Trial; //캐릭터 상태가, 체험판 일때

	private CharacterStatus eSelectCharStatus;
	private CharacterPurchaseType eSelectCharPurchaseType;
	private CharacterGrade eSelectCharGrade;

	public Transform Select_Char_Trans { get => transParent; }
	public string Select_Char_Name
	{
		get
		{
			return lbSelectCharName.text;
		}
		set
		{
			lbSelectCharName.text = value;
		}
	}
	/// <summary>
	/// Seconds until the character returns to normal; negative once that time has passed.
	/// </summary>
	long toSelectCharNormalRemainSeconds;
	//이것은 현재 유저가 선택한 캐릭인지 체크하기 위함임...
	bool isEnterChar;
	int selectCharIndex;
	int selectCharClass;
	public bool Is_Enter_Char
	{
		get
		{
			return isEnterChar;
		}
		set
		{
			isEnterChar = value;
			if (isEnterChar)
			{
				objSelectChar_State_Select.SetActive(true);
			}
			else
			{
				objSelectChar_State_Select.SetActive(false);
			}
		}
	}

	public CharacterStatus Select_Char_Status
	{
		get
		{
			return eSelectCharStatus;
		}
		set
		{
			eSelectCharStatus = value;
			// Values outside these cases leave both overlays as they were.
			switch (eSelectCharStatus)
			{
				case CharacterStatus.NONE:
				case CharacterStatus.NORMAL:
					objSelectChar_State_Dead.SetActive(false);
					objSelectChar_State_Injury.SetActive(false);
					break;
				case CharacterStatus.DEAD:
					objSelectChar_State_Dead.SetActive(true);
					objSelectChar_State_Injury.SetActive(false);
					break;
				case CharacterStatus.RECOVERING:
					objSelectChar_State_Dead.SetActive(false);
					objSelectChar_State_Injury.SetActive(true);
					break;
			}
		}
	}

	public CharacterPurchaseType Select_Char_Purchase_Type
	{
		get
		{
			return eSelectCharPurchaseType;
		}
		set
		{
			eSelectCharPurchaseType = value;
			switch (eSelectCharPurchaseType)
			{
				case CharacterPurchaseType.NONE:
					objSelectChar_State_Trial.SetActive(false);
					break;
				case CharacterPurchaseType.FREE:
					objSelectChar_State_Trial.SetActive(false);
					break;
				case CharacterPurchaseType.TRIAL:
					objSelectChar_State_Trial.SetActive(true);
					break;
				case CharacterPurchaseType.PURCHASED:
					objSelectChar_State_Trial.SetActive(false);
					break;
			}
		}
	}

	public CharacterGrade Select_Char_Grade
	{
		get
		{
			return eSelectCharGrade;
		}
		set
		{
			eSelectCharGrade = value;
			// Trial entries hide the whole grade object. Otherwise child i is shown when i is
			// below the grade's numeric value; for example, a value of 3 with five children shows
			// children 0 to 2.
			if (Select_Char_Purchase_Type != CharacterPurchaseType.TRIAL)
			{
				transSelectChar_Grade.gameObject.SetActive(true);
				for (byte i = 0; i < transSelectChar_Grade.transform.childCount; i++)
				{
					if (i < ((byte)eSelectCharGrade))
					{
						transSelectChar_Grade.GetChild(i).gameObject.SetActive(true);
					}
					else
					{
						transSelectChar_Grade.GetChild(i).gameObject.SetActive(false);
					}
				}
			}
			else
			{
				transSelectChar_Grade.gameObject.SetActive(false);
			}
		}
	}

	public SelectCharacter(Transform _Obj_Parent, CharacterPurchaseType purchasType, int characterClass)
	{
		// A struct constructor must assign every field before calling an instance method, so all
		// fields are set before SetObjectReNameByCharListIndex and Init run.
		transParent = _Obj_Parent;
		selectCharClass = characterClass;
		selectCharIndex = characterClass;
		sprSelectCharProfile = _Obj_Parent.FindChild("Spr_Select_Char").GetComponent<UISprite>();
		lbSelectCharName = _Obj_Parent.FindChild("Label_Char_Name").GetComponent<UILabel>();
		
		lbSelectCharRecoveryTimeToNormalState = _Obj_Parent.FindChild("Obj_YN_Select_Char_State_Injury/Label_Select_Char_State_Injury_Time_Recovery").GetComponent<UILabel>();
		lbSelectCharRecoveryTimeToRecoveringState = _Obj_Parent.FindChild("Obj_YN_Select_Char_State_Dead/Label_Select_Char_State_Dead_Time_Recovery").GetComponent<UILabel>();
		transSelectChar_Grade = _Obj_Parent.FindChild("Obj_Select_Char_Grade");

		objSelectChar_State_Select = _Obj_Parent.FindChild("Obj_YN_Select_Char_State_Select").gameObject;
		objSelectChar_State_Dead = _Obj_Parent.FindChild("Obj_YN_Select_Char_State_Dead").gameObject;
		objSelectChar_State_Injury = _Obj_Parent.FindChild("Obj_YN_Select_Char_State_Injury").gameObject;
		objSelectChar_State_Trial = _Obj_Parent.FindChild("Obj_YN_Select_Char_State_FreeTrial").gameObject;

		isEnterChar = false;
		eSelectCharStatus = CharacterStatus.NONE;
		eSelectCharPurchaseType = CharacterPurchaseType.NONE;
		eSelectCharGrade = CharacterGrade.NONE;
		toSelectCharNormalRemainSeconds = 0;
		SetObjectReNameByCharListIndex(purchasType, selectCharIndex);
		// Init runs the setters, so a reused pooled object starts with the select, dead, injury
		// and trial overlays off, whatever the previous entry left active.
		Init();
	}

	public void Init()
	{
		Is_Enter_Char = false;
		Select_Char_Status = CharacterStatus.NONE;
		Select_Char_Purchase_Type = CharacterPurchaseType.NONE;
		Select_Char_Grade = CharacterGrade.NONE;
	}

	public void SetImage_SelectChar(string _spriteName)
	{
		sprSelectCharProfile.spriteName = _spriteName;
		SetSelectCharImageColorPerSecond();
	}

	public void SetSelectCharRemianTime(long _toNormalTime)
	{
		// Only DEAD writes a label here; other statuses leave the texts unchanged.
		switch (eSelectCharStatus)
		{
			case CharacterStatus.DEAD:
				lbSelectCharRecoveryTimeToRecoveringState.text = LocalizationDB.StringFormat("출전금지", MonoBehaviourInstance<Lobby_Data_Checker>.Instance.GetCharInjuryStatusTimePerSecond(_toNormalTime));

				break;
		}
	}


	void SetObjectReNameByCharListIndex(CharacterPurchaseType purchaseType, int _charIndex)
	{
		// Other purchase types leave the object's current name in place.
		switch (purchaseType)
		{
			case CharacterPurchaseType.PURCHASED:
				transParent.name = string.Format(CHAR_NAME_HAVE, _charIndex);
				break;
			case CharacterPurchaseType.TRIAL:
				transParent.name = string.Format(CHAR_NAME_HAVE_TRIAL, _charIndex);
				break;
			case CharacterPurchaseType.NONE:
				transParent.name = string.Format(CHAR_NAME_HAVE_NONE, _charIndex);
				break;
		}
	}

	void CheckRecoverAtTheTimeAndReduceRemainSeconds()
	{
		// The cast truncates the remaining seconds toward zero: 90.7 seconds left gives 90.
		TimeSpan restTime = LobbyResult.GetToNormalAtTheTime(selectCharClass) - System.DateTime.Now;
		toSelectCharNormalRemainSeconds = (long)restTime.TotalSeconds;
	}

	public void RefreshUIDataPerSecond()
	{
		// Order matters: the status is derived from the fresh seconds, and the grayscale and the
		// dead-time label both read that status.
		CheckRecoverAtTheTimeAndReduceRemainSeconds();
		Select_Char_Status = MonoBehaviourInstance<Lobby_Data_Checker>.Instance.GetCharStatusPerSecond(toSelectCharNormalRemainSeconds);
		SetSelectCharImageColorPerSecond();
		SetSelectCharRemianTime(toSelectCharNormalRemainSeconds);
	}

	void SetSelectCharImageColorPerSecond()
	{
		switch (eSelectCharStatus)
		{
			case CharacterStatus.DEAD:
				// Grayscale is only toggled when it differs from the wanted state, so per-second
				// calls don't reapply it.
				if (!sprSelectCharProfile.IsGrayScale())
				{
					sprSelectCharProfile.GrayScale(true);
				}
				break;
			default:
				if (sprSelectCharProfile.IsGrayScale())
				{
					sprSelectCharProfile.GrayScale(false);
				}
				break;
		}
	}
}
