/*
 * Hosts the lobby shop and switches between five sub-panels: character, skin, item, booster and
 * potential. A tab click is mapped from the button name to a Lobby_Request_Manager request, sent
 * only when that tab is not already current. Setting Tab_Shop_Panel_Type shows that sub-panel
 * alone, sets the title, marks the tab button and refreshes its data. InitConnectObject must run
 * before that setter, since the setter writes to lbShopTitle.
 */
using UnityEngine;

public class Lobby_Tab_Shop : Lobby_Panel_Parent
{
	/// <summary>
	/// Not assigned in this class; other code sets it through Instance.
	/// </summary>
	private static Lobby_Tab_Shop instance;

	private Lobby_Tab_Shop.PanelShopTabType eTab_Shop_Type;

	/// <summary>
	/// Read only in OnEnable, to choose which list to reload when the panel becomes active again.
	/// </summary>
	private Lobby_Tab_Shop.PanelShopTabType eLast_Shop_Type;

	private UILabel lbShopTitle;

	/// <summary>
	/// Member names double as tab identifiers: the setter passes the value's name to SelectTab, and
	/// OnClickShop matches the same text at the end of button names.
	/// </summary>
	public enum PanelShopTabType
	{
		NONE,
		CHARACTER,
		SKIN,
		ITEM,
		BOOSTER,
		POTENTIAL
	}

	public static Lobby_Tab_Shop Instance
	{
		get
		{
			return Lobby_Tab_Shop.instance;
		}
		set
		{
			Lobby_Tab_Shop.instance = value;
		}
	}

	public void InitConnectObject()
	{
		// Starting at NONE lets the first click on any tab pass OnClickShop's not-current check.
		this.eTab_Shop_Type = Lobby_Tab_Shop.PanelShopTabType.NONE;
		this.lbShopTitle = base.transform.FindChild("Label_Shop_Title").GetComponent<UILabel>();
	}

	private void OnEnable()
	{
		// Only CHARACTER and SKIN lists are re-requested on enable; any other last type does
		// nothing.
		switch (this.Tab_Last_Shop_Type)
		{
		case Lobby_Tab_Shop.PanelShopTabType.CHARACTER:
			Lobby_Request_Manager.Instance.GetShopCharListAndShowPanel();
			break;
		case Lobby_Tab_Shop.PanelShopTabType.SKIN:
			Lobby_Request_Manager.Instance.GetShopSkinListAndShowPanel();
			break;
		default:
			return;
		}
	}

	public Lobby_Tab_Shop.PanelShopTabType Tab_Last_Shop_Type
	{
		get
		{
			return this.eLast_Shop_Type;
		}
		set
		{
			this.eLast_Shop_Type = value;
		}
	}

	public Lobby_Tab_Shop.PanelShopTabType Tab_Shop_Panel_Type
	{
		get
		{
			return this.eTab_Shop_Type;
		}
		set
		{
			// The value is stored before the switch, so NONE is kept without changing any
			// sub-panel, title or tab.
			this.eTab_Shop_Type = value;
			switch (this.eTab_Shop_Type)
			{
			case Lobby_Tab_Shop.PanelShopTabType.CHARACTER:
				Lobby_Tab_Shop_Character.Instance.gameObject.SetActive(true);
				Lobby_Tab_Shop_Skin.Instance.gameObject.SetActive(false);
				Lobby_Tab_Shop_Item.Instance.gameObject.SetActive(false);
				Lobby_Tab_Shop_Booster.Instance.gameObject.SetActive(false);
				Lobby_Tab_Shop_Potential.Instance.gameObject.SetActive(false);
				this.lbShopTitle.text = LocalizationDB.Dynamic("여러 사람이 있었군");
				base.gameObject.GetComponent<Lobby_Tab_Control>().SelectTab(Lobby_Tab_Shop.PanelShopTabType.CHARACTER.ToString());
				Lobby_UIData_Refresher.Instance.RefreshUIDataInTabShopCharacter();
				break;
			case Lobby_Tab_Shop.PanelShopTabType.SKIN:
				Lobby_Tab_Shop_Character.Instance.gameObject.SetActive(false);
				Lobby_Tab_Shop_Skin.Instance.gameObject.SetActive(true);
				Lobby_Tab_Shop_Item.Instance.gameObject.SetActive(false);
				Lobby_Tab_Shop_Booster.Instance.gameObject.SetActive(false);
				Lobby_Tab_Shop_Potential.Instance.gameObject.SetActive(false);
				// Unlike the other tabs, this title comes from LocalizationControl by text path
				// rather than from LocalizationDB.Dynamic.
				this.lbShopTitle.text = LocalizationControl.GetTextData(eTextPath_01.Lobby_LUI, eTextPath_02.Shop_Jewel, "Jewel_Head");
				base.gameObject.GetComponent<Lobby_Tab_Control>().SelectTab(Lobby_Tab_Shop.PanelShopTabType.SKIN.ToString());
				Lobby_UIData_Refresher.Instance.RefreshUIDataInTabShopSkin();
				break;
			case Lobby_Tab_Shop.PanelShopTabType.ITEM:
				Lobby_Tab_Shop_Character.Instance.gameObject.SetActive(false);
				Lobby_Tab_Shop_Skin.Instance.gameObject.SetActive(false);
				Lobby_Tab_Shop_Item.Instance.gameObject.SetActive(true);
				Lobby_Tab_Shop_Booster.Instance.gameObject.SetActive(false);
				Lobby_Tab_Shop_Potential.Instance.gameObject.SetActive(false);
				this.lbShopTitle.text = LocalizationDB.Dynamic("아이템 상점");
				base.gameObject.GetComponent<Lobby_Tab_Control>().SelectTab(Lobby_Tab_Shop.PanelShopTabType.ITEM.ToString());
				Lobby_UIData_Refresher.Instance.RefreshUIDataInTabShopItem();
				break;
			case Lobby_Tab_Shop.PanelShopTabType.BOOSTER:
				Lobby_Tab_Shop_Character.Instance.gameObject.SetActive(false);
				Lobby_Tab_Shop_Skin.Instance.gameObject.SetActive(false);
				Lobby_Tab_Shop_Item.Instance.gameObject.SetActive(false);
				Lobby_Tab_Shop_Booster.Instance.gameObject.SetActive(true);
				Lobby_Tab_Shop_Potential.Instance.gameObject.SetActive(false);
				this.lbShopTitle.text = LocalizationDB.Dynamic("부스터 아이템 상점");
				base.gameObject.GetComponent<Lobby_Tab_Control>().SelectTab(Lobby_Tab_Shop.PanelShopTabType.BOOSTER.ToString());
				Lobby_UIData_Refresher.Instance.RefreshUIDataInTabShopBooster();
				break;
			case Lobby_Tab_Shop.PanelShopTabType.POTENTIAL:
				Lobby_Tab_Shop_Character.Instance.gameObject.SetActive(false);
				Lobby_Tab_Shop_Skin.Instance.gameObject.SetActive(false);
				Lobby_Tab_Shop_Item.Instance.gameObject.SetActive(false);
				Lobby_Tab_Shop_Booster.Instance.gameObject.SetActive(false);
				Lobby_Tab_Shop_Potential.Instance.gameObject.SetActive(true);
				this.lbShopTitle.text = LocalizationDB.Dynamic("크큭... 내 오른팔에 흑염룡이...");
				base.gameObject.GetComponent<Lobby_Tab_Control>().SelectTab(Lobby_Tab_Shop.PanelShopTabType.POTENTIAL.ToString());
				Lobby_UIData_Refresher.Instance.RefreshUIDataInTabShopPotential();
				break;
			}
		}
	}

	public void OnClickShop(GameObject _gameObj)
	{
		// The sound plays on every click, including Close and names that match no case.
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_SLIDE);
		// The suffix returned for the button name picks the action: Close closes the top layer
		// panel, and each of the five tab names requests its list.
		string lastIndexString = StringUtil.GetLastIndexString(_gameObj.name);
		if (lastIndexString != null)
		{
			switch (lastIndexString)
			{
			case "Close":
				LayerControl.Instance.CloseLastPanel();
				break;
			case "CHARACTER":
				// Clicking the tab already shown sends no request.
				if (this.Tab_Shop_Panel_Type != Lobby_Tab_Shop.PanelShopTabType.CHARACTER)
				{
					Lobby_Request_Manager.Instance.GetShopCharListAndShowPanel();
				}
				break;
			case "SKIN":
				if (this.Tab_Shop_Panel_Type != Lobby_Tab_Shop.PanelShopTabType.SKIN)
				{
					Lobby_Request_Manager.Instance.GetShopSkinListAndShowPanel();
				}
				break;
			case "ITEM":
				if (this.Tab_Shop_Panel_Type != Lobby_Tab_Shop.PanelShopTabType.ITEM)
				{
					Lobby_Request_Manager.Instance.GetShopItemListAndShowPanel();
				}
				break;
			case "BOOSTER":
				if (this.Tab_Shop_Panel_Type != Lobby_Tab_Shop.PanelShopTabType.BOOSTER)
				{
					Lobby_Request_Manager.Instance.GetShopBoosterListAndShowPanel();
				}
				break;
			case "POTENTIAL":
				if (this.Tab_Shop_Panel_Type != Lobby_Tab_Shop.PanelShopTabType.POTENTIAL)
				{
					// POTENTIAL uses GetPotentialList rather than one of the ...AndShowPanel
					// requests.
					Lobby_Request_Manager.Instance.GetPotentialList();
				}
				break;
			}
		}
	}
}
