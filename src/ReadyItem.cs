/*
 * Wraps the labels and toggle of one ready-item box, found by child name under a parent transform,
 * together with that item's product data. Most setters write straight through to the labels.
 * Ready_Item_Product derives the product config and the shown price, preferring a promotion's sale
 * price. SetUseItemCountBySelect previews the count left after use when selected, changing only
 * label text, and restores it from the stored counts otherwise. Being a struct, a copy holds its
 * own field values but shares the same label objects, so a setter on a copy changes the UI but not
 * the original's fields.
 */
using UnityEngine;
using BlackSurvival.Model;

public struct ReadyItem{
	
	BlackSurvival.Model.Product readyItemProduct;		//현재 아이템의 Product
	BlackSurvival.Model.ProductConfig productConfig;	//현재 아이템의 productConfig
	
	UILabel lbReadyItemName ;
	UILabel lbReadyItemPrice ;
	UILabel lbReadyItemHaveCount ;
	UILabel lbReadyItemBonusCount ;
	UIToggle toggleReadyItem;
	BlackSurvival.Model.PurchaseMethod readyItemBuyType;
	BlackSurvival.Model.ReadyItemType readyItemType;
	BlackSurvival.Model.Promotion readyItemPromotion;
	
	string readyItemDesc ;
	float readyItemPrice ;
	int readyItemhaveCount ;
	int readyItemBonusCount ;
	bool isSelected ;
	
	/// <summary>
	/// Y of the owned-count label when a bonus count is shown above it.
	/// </summary>
	const int LABEL_COUNT_UP_POSITION_Y = 35;
	/// <summary>
	/// Y of the owned-count label when no bonus count is shown.
	/// </summary>
	const int LABEL_COUNT_DOWN_POSITION_Y = 5;
	
	/// <summary>
	/// Each named child must exist; otherwise FindChild returns null and GetComponent throws
	/// NullReferenceException.
	/// </summary>
	public ReadyItem(Transform _transParent)
	{
		lbReadyItemName = _transParent.FindChild("Label_Ready_Duel_ItemBox_Name").GetComponent<UILabel>();
		lbReadyItemPrice = _transParent.FindChild("Label_Ready_Duel_ItemBox_Price").GetComponent<UILabel>();
		lbReadyItemHaveCount = _transParent.FindChild("Label_Ready_Duel_ItemBox_HaveCount").GetComponent<UILabel>();
		lbReadyItemBonusCount = _transParent.FindChild("Label_Ready_Duel_ItemBox_HaveCount_Bonus").GetComponent<UILabel>();
		toggleReadyItem = _transParent.FindChild("Toggle_Ready_Duel_ItemBox").GetComponent<UIToggle>();
		
		readyItemDesc =  string.Empty;
		readyItemBuyType = PurchaseMethod.GOLD;
		readyItemProduct = new Product();
		productConfig = ProductConfig.NONE;
		readyItemType = ReadyItemType.NONE;
		
		readyItemPrice = 0;
		readyItemhaveCount = 0;
		readyItemBonusCount = 0;
		
		isSelected = false;
		readyItemPromotion = null;
		
		// Called last, since a struct constructor may not use instance members before every field
		// is assigned; it unchecks the toggle and writes the price label.
		Init();
	}
	
	public void Init()
	{
		IsSelectedReadyItem = false;
		Readey_Item_Price = readyItemPrice;
	}
	
	public BlackSurvival.Model.ProductConfig Ready_Item_Product_Config
	{
		get
		{ return productConfig; }
		set
		{ productConfig = value; }
	}
	
	public BlackSurvival.Model.Product Ready_Item_Product
	{
		get{return readyItemProduct;}
		set
		{	
			readyItemProduct = value;
			ProductConfig ItemProductConfig = ProductConfig.NONE;
			// The config comes from the product id through ModelEncoder; the local NONE value is
			// passed in as the starting value.
			Ready_Item_Product_Config = ModelEncoder.ConvertToModel<BlackSurvival.Model.ProductConfig>(ItemProductConfig,value.productId);
			
			// A promotion is only ever set here, so a product without one leaves the previous
			// Ready_Item_Promotion as it was.
			if(value.promotion != null)
			{
				Ready_Item_Promotion = value.promotion;
				Readey_Item_Price = value.promotion.salePrice;
			}
			else 
			{
				Readey_Item_Price = value.price;
			}
			
		}
	}
	
	public BlackSurvival.Model.ReadyItemType Ready_Item_Type
	{
		get
		{ return readyItemType; }
		set
		{ readyItemType = value; }
	}
	
	public BlackSurvival.Model.Promotion Ready_Item_Promotion
	{
		get
		{ return readyItemPromotion; }
		set
		{ readyItemPromotion = value;}
	}
	
	public string Readey_Item_Name
	{
		set
		{lbReadyItemName.text = value; }
	}
	
	public UILabel Readey_Item_Name_UILabel
	{
		get
		{return lbReadyItemName;}
	}
	
	public float Readey_Item_Price
	{
		get{return readyItemPrice;}
		set
		{	
			readyItemPrice = value;
			// A price of 0 shows the localized free text; otherwise it is truncated to an int, so
			// 99.9 shows "99".
			if(readyItemPrice  == 0)
				lbReadyItemPrice.text = LocalizationDB.Dynamic("무료");
			else
				lbReadyItemPrice.text = ((int)readyItemPrice).ToString();
		}
	}
	
	public BlackSurvival.Model.PurchaseMethod Ready_Item_Buy_Type
	{
		get
		{return readyItemBuyType; }
		set
		{readyItemBuyType = value; }
	}
	
	public int Ready_Item_Have_Count
	{
		get
		{return readyItemhaveCount; }
		set
		{
			readyItemhaveCount = value;
			if(readyItemhaveCount == 0)
			{
				lbReadyItemHaveCount.text = string.Empty;
			}
			else
			{
				lbReadyItemHaveCount.text = LocalizationDB.StringFormat("보유 {0}", readyItemhaveCount);
			}
			
			// Placement reads the bonus count, so Ready_Item_Bonus_Count must be set before this
			// setter for the label to land in the right place.
			if(Ready_Item_Bonus_Count == 0)
			{
				lbReadyItemHaveCount.transform.localPosition = new Vector2(lbReadyItemHaveCount.transform.localPosition.x, LABEL_COUNT_DOWN_POSITION_Y);
			}
			else
			{
				lbReadyItemHaveCount.transform.localPosition = new Vector2(lbReadyItemHaveCount.transform.localPosition.x, LABEL_COUNT_UP_POSITION_Y);
			}
		}
	}
	
	public int Ready_Item_Bonus_Count
	{
		get
		{return readyItemBonusCount;}
		set
		{
			readyItemBonusCount = value;
			if(readyItemBonusCount == 0)
			{
				lbReadyItemBonusCount.text = string.Empty;
			}
			else
			{
				lbReadyItemBonusCount.text = LocalizationDB.StringFormat("보너스 {0}", readyItemBonusCount);
			}
		}
	}
	
	public bool IsSelectedReadyItem
	{
		get{return isSelected;}
		set
		{
			isSelected = value;
			toggleReadyItem.value = value;
		}
	}
	
	public string Ready_Item_Desc
	{
		get
		{ return readyItemDesc; }
		set
		{ readyItemDesc = value; }
	}
	
	/// <summary>
	/// True if any bonus or owned copy is left.
	/// </summary>
	public bool IsRemainItemCount()
	{
		if(Ready_Item_Bonus_Count >  0 || Ready_Item_Have_Count > 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Selected and paid, without a BONUS promotion: bonus 2 shows "bonus 1"; bonus 0 with 3 owned
	/// shows "owned 2", and 1 owned shows nothing. Free items and BONUS promotions just re-apply
	/// the stored counts. The stored counts never change here, so deselecting restores the labels.
	/// </summary>
	public void SetUseItemCountBySelect()
	{
		if(IsSelectedReadyItem)
		{
			if(Readey_Item_Price == 0)
			{
				Debug.Log("[Ready Duel]선택 아이템은 무료 = " + readyItemProduct.productId);
				Ready_Item_Have_Count = readyItemhaveCount;
				Ready_Item_Bonus_Count = readyItemBonusCount;
			}
			else if(Ready_Item_Promotion != null && Ready_Item_Promotion.promotionType == PromotionType.BONUS)
			{
				Debug.Log("[Ready Duel]선택 아이템은 보너스 아이템 = " + readyItemProduct.productId);
				Ready_Item_Have_Count = readyItemhaveCount;
				Ready_Item_Bonus_Count = readyItemBonusCount;
			}
			else
			{
				if(Ready_Item_Bonus_Count > 0)
				{
					int decreaseBonusCount = Ready_Item_Bonus_Count - 1;
					if(decreaseBonusCount == 0)
					{
						lbReadyItemBonusCount.text = string.Empty;
						// With the last bonus used up, the owned-count label drops to the lower
						// position.
						lbReadyItemHaveCount.transform.localPosition = new Vector2(lbReadyItemHaveCount.transform.localPosition.x, LABEL_COUNT_DOWN_POSITION_Y);
					}
					else
					{
						lbReadyItemBonusCount.text = LocalizationDB.StringFormat("보너스 {0}", decreaseBonusCount);
						lbReadyItemHaveCount.transform.localPosition = new Vector2(lbReadyItemHaveCount.transform.localPosition.x, LABEL_COUNT_UP_POSITION_Y);
					}
				}
				else
				{
					int decreaseHaveCount = Ready_Item_Have_Count - 1;
					// Anything at or below 0 is shown as empty rather than as a count.
					if(decreaseHaveCount <= 0)
					{
						lbReadyItemHaveCount.text = string.Empty;
					}
					else
					{
						lbReadyItemHaveCount.text = LocalizationDB.StringFormat("보유 {0}", decreaseHaveCount);
					}
				}
			}
		}
		else
		{
			Ready_Item_Have_Count = readyItemhaveCount;
			Ready_Item_Bonus_Count = readyItemBonusCount;
		}
	}
}
