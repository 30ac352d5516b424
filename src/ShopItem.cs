/*
 * Binds one shop product to a prefab row. The constructor renames the row after the product id,
 * caches its labels and sprites, and derives a ProductConfig from the product id. It then runs
 * Init, which fills name, description, price, image and purchase-method icon. Text lookups are
 * keyed by the ProductConfig name, so every product needs matching localization entries. As a
 * struct, copies share the same UI components but each copy holds its own pop-up text and image
 * name.
 */
using System;
using BlackSurvival.Model;
using UnityEngine;

public struct ShopItem
{
	private const string SHOP_ITEM_OBJ_NAME = "Content_Shop_Item_{0}";

	private BlackSurvival.Model.Product shopItemProduct;

	private BlackSurvival.Model.ProductConfig productConfig;

	private UILabel lbShopItemName;

	private UILabel lbShopItemDesc;

	private UILabel lbShopItemPrice;

	private UISprite sprShopItemImg;

	private UISprite sprShopItemPurchaseMethodIcon;

	private string shopItemImgName;

	private string shopItemPopUpDesc;

	public ShopItem(Transform _transParent, BlackSurvival.Model.Product _product)
	{
		_transParent.gameObject.name = string.Format("Content_Shop_Item_{0}", _product.productId);
		this.shopItemProduct = _product;
		this.lbShopItemName = _transParent.FindChild("Label_Shop_Item_Name").GetComponent<UILabel>();
		this.lbShopItemDesc = _transParent.FindChild("Label_Shop_Item_Desc").GetComponent<UILabel>();
		this.lbShopItemPrice = _transParent.FindChild("Label_Shop_Item_Price").GetComponent<UILabel>();
		this.sprShopItemImg = _transParent.FindChild("Spr_Shop_Item_Product").GetComponent<UISprite>();
		// The purchase-method icon is optional; when the child is absent the field stays null and
		// SetShopItemPurchaseMethodIcon does nothing.
		if (_transParent.FindChild("Icon_Shop_Item_Buy_Type") != null)
		{
			this.sprShopItemPurchaseMethodIcon = _transParent.FindChild("Icon_Shop_Item_Buy_Type").GetComponent<UISprite>();
		}
		else
		{
			this.sprShopItemPurchaseMethodIcon = null;
		}
		this.shopItemPopUpDesc = string.Empty;
		this.shopItemImgName = string.Empty;
		BlackSurvival.Model.ProductConfig none = BlackSurvival.Model.ProductConfig.NONE;
		// NONE is passed in as the starting value when converting productId into a ProductConfig;
		// every later text key and image name uses this result.
		this.productConfig = ModelEncoder.ConvertToModel<BlackSurvival.Model.ProductConfig>(none, _product.productId);
		this.Init();
	}

	private void Init()
	{
		this.Shop_Item_Name = LocalizationControl.GetTextData(eTextPath_01.Lobby_LUI, eTextPath_02.Shop_Item_Name, this.productConfig.ToString());
		// GOLD and GEM products show their originalAmount as the description instead of a
		// localized text.
		if (this.shopItemProduct.productType == BlackSurvival.Model.ProductType.GOLD || this.shopItemProduct.productType == BlackSurvival.Model.ProductType.GEM)
		{
			this.Shop_Item_Desc = this.shopItemProduct.originalAmount.ToString();
		}
		else
		{
			this.Shop_Item_Desc = LocalizationControl.GetTextData(eTextPath_01.Lobby_LUI, eTextPath_02.Shop_Item_Desc, this.productConfig.ToString());
		}
		// NCGM001 gets no pop-up text, so Shop_Item_PopUp_Desc stays empty for it.
		if (this.productConfig != BlackSurvival.Model.ProductConfig.NCGM001)
		{
			this.Shop_Item_PopUp_Desc = LocalizationControl.GetTextData(eTextPath_01.Lobby_LUI, eTextPath_02.Shop_Item_PopUp_Desc, this.productConfig.ToString());
		}
		// GEM and REVIVE prices use the store's localized price string when the store knows the id
		// and the language is not Korean. Otherwise the server price gets the suffix "원", so 1200
		// shows as "1200원". Other product types show the bare number.
		if (this.shopItemProduct.productType == BlackSurvival.Model.ProductType.GEM || this.shopItemProduct.productType == BlackSurvival.Model.ProductType.REVIVE)
		{
			PurchasableItem itemById = Lobby_InAppPurchase.Instance.GetItemById(this.shopItemProduct.productId);
			if (itemById != null && LocalizationDB.language != SupportLanguage.Korean)
			{
				this.Shop_Item_Price = itemById.localizedPriceString;
			}
			else
			{
				this.Shop_Item_Price = string.Format("{0}{1}", this.shopItemProduct.price.ToString(), "원");
			}
		}
		else
		{
			this.Shop_Item_Price = this.shopItemProduct.price.ToString();
		}
		this.SetShopItemImg();
		this.SetShopItemPurchaseMethodIcon();
	}

	public string Shop_Item_Name
	{
		get
		{
			return this.lbShopItemName.text;
		}
		set
		{
			this.lbShopItemName.text = value;
		}
	}

	public string Shop_Item_Desc
	{
		set
		{
			this.lbShopItemDesc.text = value;
		}
	}

	public string Shop_Item_PopUp_Desc
	{
		get
		{
			return this.shopItemPopUpDesc;
		}
		set
		{
			this.shopItemPopUpDesc = value;
		}
	}

	public string Shop_Item_Price
	{
		set
		{
			this.lbShopItemPrice.text = value;
		}
	}

	public BlackSurvival.Model.Product Shop_Item_Product
	{
		get
		{
			return this.shopItemProduct;
		}
	}

	public void SetShopItemImg()
	{
		string text = string.Empty;
		text = this.productConfig.ToString();
		// Sprites that start on the Common atlas are moved to LobbyUI_4th before the sprite name
		// is set.
		if (this.sprShopItemImg.atlas.name.Equals("Common"))
		{
			this.sprShopItemImg.atlas = Resources.Load("Atlas/LobbyUI_4th", typeof(UIAtlas)) as UIAtlas;
		}
		// RVIP001 uses a fixed sprite and skips the Lobby_Shop_Item_ naming below.
		if (this.productConfig == BlackSurvival.Model.ProductConfig.RVIP001)
		{
			this.sprShopItemImg.spriteName = "Common_Icon_ArsBe";
			this.shopItemImgName = this.sprShopItemImg.spriteName;
			return;
		}
		// Some configs reuse another config's image, so GBGM004 becomes Lobby_Shop_Item_GBGM002.
		// SBGM003 and IEGD001 keep their own name but are switched back to the Common atlas.
		switch (this.productConfig)
		{
		case BlackSurvival.Model.ProductConfig.GBGM003:
			text = BlackSurvival.Model.ProductConfig.GBGM001.ToString();
			break;
		case BlackSurvival.Model.ProductConfig.GBGM004:
			text = BlackSurvival.Model.ProductConfig.GBGM002.ToString();
			break;
		case BlackSurvival.Model.ProductConfig.EBGM003:
			text = BlackSurvival.Model.ProductConfig.EBGM001.ToString();
			break;
		case BlackSurvival.Model.ProductConfig.EBGM004:
			text = BlackSurvival.Model.ProductConfig.EBGM002.ToString();
			break;
		case BlackSurvival.Model.ProductConfig.NCGM001:
			text = BlackSurvival.Model.ProductConfig.NCGM001.ToString();
			break;
		case BlackSurvival.Model.ProductConfig.SBGM003:
		case BlackSurvival.Model.ProductConfig.IEGD001:
			this.sprShopItemImg.atlas = Resources.Load("Atlas/Common", typeof(UIAtlas)) as UIAtlas;
			break;
		}
		this.shopItemImgName = string.Format("Lobby_Shop_Item_{0}", text);
		this.sprShopItemImg.spriteName = this.shopItemImgName;
	}

	public void SetShopItemPurchaseMethodIcon()
	{
		if (this.sprShopItemPurchaseMethodIcon != null)
		{
			this.sprShopItemPurchaseMethodIcon.spriteName = this.shopItemProduct.purchaseMethod.GetSpriteName();
		}
	}

	public string GetShopItemImgName()
	{
		// Returns the name cached by SetShopItemImg, which the constructor already ran through
		// Init.
		if (this.shopItemImgName.Length < 0)
		{
			this.SetShopItemImg();
		}
		return this.shopItemImgName;
	}
}
