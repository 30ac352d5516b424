/*
 * Wraps one skin slot in a popup UI. It looks up fixed child objects under a parent Transform
 * once, then uses two enum states to decide which of them are visible. Setting
 * Selected_Char_Skin_Status activates exactly one of the five status objects and may repoint the
 * price label. Setting Selected_Char_Skin_Preview_Status shows or hides the preview object. The
 * constructor renames the parent and ends with Init, so a new slot starts in NONE with the
 * default-skin buy object shown and the preview hidden. Because it is a struct, each copy keeps
 * its own status fields and price-label reference while sharing the same GameObjects.
 */
using UnityEngine;



/// <summary>
/// YN new 게임 시작/게임 종료 팝업에서 사용되는 현재 설정된 캐릭터 스킨 상태 클래스
/// 선택 캐릭터 스킨 생성 INDEX에 따라 자동으로 GameObject 형태가 변경된다.
/// </summary>
public struct SelectedCharSkin
{

	/// <summary>
	/// Format pattern for the parent's name: the slot index replaces {0}, so index 3 gives
	/// "Content_Selected_Char_Skin_3".
	/// </summary>
	private const string SELECTED_CHAR_SKIN_NAME = "Content_Selected_Char_Skin_{0}";
	
	/// <summary>
	/// Root for every child lookup in the constructor, and the object that gets renamed.
	/// </summary>
	private Transform transParent;
	
	/// <summary>
	/// Backing fields for the two status properties. Only the constructor writes them directly;
	/// afterwards the property setters keep them in step with object visibility.
	/// </summary>
	private SelectedCharSkinStatus eSelectedCharSkinStatus;
	private SelectedCharSkinPreviewStatus eSelectedCharSkinPreviewStatus;
	
	//선택 캐릭터 스킨 상태 정보객체들
	private GameObject objSelectedCharSkin_Status_Buy_Default_Skin;
	private GameObject objSelectedCharSkin_Status_Buy_Skin;
	private GameObject objSelectedCharSkin_Status_Selected;
	private GameObject objSelectedCharSkin_Status_Enter;
	private GameObject objSelectedCharSkin_Status_Have;

	/// <summary>
	/// Active only while the preview status is SELECTED.
	/// </summary>
	private GameObject objSelectedCharSkin_Preview;
	
	//선택 캐릭터 스킨 정보 객체들
	private UITexture texSelectedCharSkinImg;
	private UILabel lbSelectedCharSkinName;
	/// <summary>
	/// SetSelectedCharSkinPrice writes to this label. The status setter repoints it between the
	/// buy-skin and default-skin objects, so which label a price lands on depends on the last
	/// status set.
	/// </summary>
	private UILabel lbSelectedCharSkinPrice;
	
	
	/// <summary>
	/// Each value except NONE maps to one status object; NONE is shown the same way as
	/// BUY_DEFAULT_SKIN.
	/// </summary>
	public enum SelectedCharSkinStatus
	{
		NONE = 0,		//기본상태
		ENTER,		
		SELECTED,
		HAVE,
		BUY_SKIN,			//스킨 구매가능
		BUY_DEFAULT_SKIN,	//기본 캐릭터 구매가능
	}
	
	public enum SelectedCharSkinPreviewStatus
	{
		NONE = 0,		//기본상태
		SELECTED,
	}

	
	/// <summary>
	/// All lookups use fixed child paths, so the parent must already contain this hierarchy. If a
	/// child is missing, FindChild returns null and the following .gameObject or GetComponent
	/// throws. The price label starts as the one under the buy-skin object, but Init replaces it
	/// immediately.
	/// </summary>
	public SelectedCharSkin(Transform _transParent, int _selectedCharSkinIndex)
	{
		transParent = _transParent;
			
		//선택 캐릭터 정보 상태 TRANSFORM
		objSelectedCharSkin_Status_Buy_Default_Skin = _transParent.FindChild("Obj_YN_Character_Skin_State_Buy_Defaut_Skin").gameObject;
		objSelectedCharSkin_Status_Buy_Skin = _transParent.FindChild("Obj_YN_Character_Skin_State_Buy_Skin").gameObject;
		objSelectedCharSkin_Status_Selected = _transParent.FindChild("Obj_YN_Character_Skin_State_Selected").gameObject;
		objSelectedCharSkin_Status_Have = _transParent.FindChild("Obj_YN_Character_Skin_State_Have").gameObject;
		objSelectedCharSkin_Status_Enter = _transParent.FindChild("Obj_YN_Character_Skin_State_Enter").gameObject;

		//선택 캐릭터 PREVIEW 정보 상태 TRANSFORM
		objSelectedCharSkin_Preview = _transParent.FindChild("Obj_YN_Character_Skin_PreView").gameObject;

		//선택 캐릭터 스킨 TRANSFORM
		texSelectedCharSkinImg = _transParent.FindChild("Texture_Character_Skin").GetComponent<UITexture>();

		lbSelectedCharSkinName = _transParent.FindChild("NamePanel/Label_Character_Skin_Name").GetComponent<UILabel>();
		lbSelectedCharSkinPrice = _transParent.FindChild("Obj_YN_Character_Skin_State_Buy_Skin/Label_Character_Skin_Buy_Price").GetComponent<UILabel>();		
		

		// These plain field writes do not touch visibility; visibility changes only when Init goes
		// through the property setters.
		eSelectedCharSkinPreviewStatus = SelectedCharSkinPreviewStatus.NONE;
		eSelectedCharSkinStatus = SelectedCharSkinStatus.NONE;
		
		SetObjectReNameBySkinListIndex(_selectedCharSkinIndex);
		
		Init();
	}
	
	/// <summary>
	/// Resets both states through their setters, so the status objects switch to the NONE layout
	/// and the preview hides. Calling it again returns a reused slot to its starting look.
	/// </summary>
	public void Init()
	{
		Selected_Char_Skin_Status = SelectedCharSkinStatus.NONE;
		Selected_Char_Skin_Preview_Status = SelectedCharSkinPreviewStatus.NONE;
	}
	
	/// <summary>
	/// 캐릭터 스킨명을 가져오거나, 설정합니다.
	/// </summary>
	public string Selected_Char_Skin_Name
	{
		get
		{
			return lbSelectedCharSkinName.text;
		}
		
		set
		{
			lbSelectedCharSkinName.text = value;
		}
	}
	
	public SelectedCharSkinPreviewStatus Selected_Char_Skin_Preview_Status
	{
		get
		{
			return eSelectedCharSkinPreviewStatus;
		}
		
		set
		{
			eSelectedCharSkinPreviewStatus = value;
			
			// A value outside the two cases stores the value but leaves the preview object as it
			// was.
			switch(eSelectedCharSkinPreviewStatus)
			{
				case SelectedCharSkinPreviewStatus.NONE:
					objSelectedCharSkin_Preview.SetActive(false);
					break;
				
				case SelectedCharSkinPreviewStatus.SELECTED:
				{
					objSelectedCharSkin_Preview.SetActive(true);
				}
				break;
			}
		}
	}
		
	/// <summary>
	/// 현재 캐릭터 스킨 상태인지, OR 선택 상태인지를 가져오거나, 설정합니다
	/// </summary>
	/// <value>The selected char status.</value>
	public SelectedCharSkinStatus Selected_Char_Skin_Status
	{
		get
		{
			return eSelectedCharSkinStatus;
		}
		
		set
		{
			eSelectedCharSkinStatus = value;
						

			// Each case sets all five status objects, so exactly one stays active whatever the
			// previous state was. An undefined enum value matches no case: the value is stored,
			// but the objects stay as they were.
			switch(eSelectedCharSkinStatus)
			{
				// NONE and BUY_DEFAULT_SKIN run the same steps, pointing the price label at the
				// default-skin object's own price child.
				case SelectedCharSkinStatus.NONE:

					objSelectedCharSkin_Status_Buy_Default_Skin.SetActive(true);
					lbSelectedCharSkinPrice = objSelectedCharSkin_Status_Buy_Default_Skin.transform.FindChild("Label_Character_Skin_Buy_Price").GetComponent<UILabel>();
					objSelectedCharSkin_Status_Buy_Skin.SetActive(false);
					objSelectedCharSkin_Status_Selected.SetActive(false);
					objSelectedCharSkin_Status_Have.SetActive(false);
					objSelectedCharSkin_Status_Enter.SetActive(false);					
				
					break;

				case SelectedCharSkinStatus.BUY_DEFAULT_SKIN:
					
					objSelectedCharSkin_Status_Buy_Default_Skin.SetActive(true);
					lbSelectedCharSkinPrice = objSelectedCharSkin_Status_Buy_Default_Skin.transform.FindChild("Label_Character_Skin_Buy_Price").GetComponent<UILabel>();
					objSelectedCharSkin_Status_Buy_Skin.SetActive(false);
					objSelectedCharSkin_Status_Selected.SetActive(false);
					objSelectedCharSkin_Status_Have.SetActive(false);
					objSelectedCharSkin_Status_Enter.SetActive(false);
				
					break;

				case SelectedCharSkinStatus.BUY_SKIN:
					
				objSelectedCharSkin_Status_Buy_Default_Skin.SetActive(false);
				objSelectedCharSkin_Status_Buy_Skin.SetActive(true);
				objSelectedCharSkin_Status_Selected.SetActive(false);
				objSelectedCharSkin_Status_Have.SetActive(false);
				objSelectedCharSkin_Status_Enter.SetActive(false);
				// Points the price label back at the buy-skin object's child. HAVE, SELECTED and
				// ENTER leave the label wherever the last buy state put it.
				lbSelectedCharSkinPrice = objSelectedCharSkin_Status_Buy_Skin.transform.FindChild("Label_Character_Skin_Buy_Price").GetComponent<UILabel>();
				
				break;

				case SelectedCharSkinStatus.HAVE:
				
					objSelectedCharSkin_Status_Buy_Default_Skin.SetActive(false);
					objSelectedCharSkin_Status_Buy_Skin.SetActive(false);
					objSelectedCharSkin_Status_Selected.SetActive(false);
					objSelectedCharSkin_Status_Have.SetActive(true);
					objSelectedCharSkin_Status_Enter.SetActive(false);
					
				break;

				case SelectedCharSkinStatus.SELECTED:
				
					objSelectedCharSkin_Status_Buy_Default_Skin.SetActive(false);
					objSelectedCharSkin_Status_Buy_Skin.SetActive(false);
					objSelectedCharSkin_Status_Selected.SetActive(true);
					objSelectedCharSkin_Status_Have.SetActive(false);
					objSelectedCharSkin_Status_Enter.SetActive(false);
				
				break;
				
				case SelectedCharSkinStatus.ENTER:

					objSelectedCharSkin_Status_Buy_Default_Skin.SetActive(false);
					objSelectedCharSkin_Status_Buy_Skin.SetActive(false);
					objSelectedCharSkin_Status_Selected.SetActive(false);
					objSelectedCharSkin_Status_Have.SetActive(false);
					objSelectedCharSkin_Status_Enter.SetActive(true);
				
				break;
				
					
			}
		}
	}
	
	/// <summary>
	/// Derives preview visibility from a skin status without changing Selected_Char_Skin_Status.
	/// ENTER and SELECTED show the preview; every other value, NONE included, hides it.
	/// </summary>
	public void SetSelectedCharSKinPreviewStatus(SelectedCharSkinStatus _selected_Char_Status)
	{
		switch (_selected_Char_Status)
		{
		   case SelectedCharSkinStatus.ENTER:
		   {
			   Selected_Char_Skin_Preview_Status = SelectedCharSkinPreviewStatus.SELECTED;
		   }
		   break;
		   
		   case SelectedCharSkinStatus.SELECTED:
		   {
			   Selected_Char_Skin_Preview_Status = SelectedCharSkinPreviewStatus.SELECTED;
		   }
		   break;
		   
		   default:
		   {
			   Selected_Char_Skin_Preview_Status = SelectedCharSkinPreviewStatus.NONE;
		   }
		   break;
			
		}
	}
	/// <summary>
	/// Clears the texture from the widget's material and from the widget itself, each only when one
	/// is set, so the slot stops referencing the previous skin image.
	/// </summary>
	public void disposeRf()
	{
		if( texSelectedCharSkinImg.material != null && texSelectedCharSkinImg.material.mainTexture != null)
		{
			texSelectedCharSkinImg.material.mainTexture = null;
		}

		if( texSelectedCharSkinImg.mainTexture != null)
		{
			texSelectedCharSkinImg.mainTexture = null;
		}
	}
	
	/// <summary>
	/// 캐릭터 스킨의 ICON(이미지)을 설정합니다.
	/// </summary>
	/// <param name="_charSkinType">Char skin type.</param>
	public void SetSelectedCharSkinImg(int _charSkinType)
	{
		disposeRf();
		// The old texture is cleared first, then the one returned by GameDB.character for this
		// skin type is assigned.
		texSelectedCharSkinImg.mainTexture = GameDB.character.GetSkinTexture(_charSkinType);
		
	}
	
	/// <summary>
	/// Renames the parent object by the selected char skin list index.
	/// </summary>
	/// <param name="_selectedCharSkinIndex">Selected char skin list index.</param>
	private void SetObjectReNameBySkinListIndex(int _selectedCharSkinIndex)
	{
		transParent.name = string.Format(SELECTED_CHAR_SKIN_NAME, _selectedCharSkinIndex);		
	}
	
	/// <summary>
	/// 캐릭터 스킨의 가격정보를 설정합니다.
	/// </summary>
	/// <param name="_selectedCharSkinPrice">Selected char skin price.</param>
	public void SetSelectedCharSkinPrice(float _selectedCharSkinPrice)
	{
		// Uses the float's default ToString, so 1500f becomes "1500" and 2.5f becomes "2.5", with
		// the current culture's decimal separator.
		lbSelectedCharSkinPrice.text = _selectedCharSkinPrice.ToString();
	}

	/// <summary>
	/// Lets a caller put any text, not just a number, into the same label the float overload writes
	/// to.
	/// </summary>
	public void SetSelectedCharSkinPrice(string msg)
	{
		lbSelectedCharSkinPrice.text = msg;
	}
}
