/*
 * Offers something to buy: its picture, two lines of text, and a buy button in the style of the
 * currency that shows the price with the currency's icon (plus cancel when the count is above ONE).
 */
using UnityEngine;
using BlackSurvival.Model;
using System.Collections.Generic;

public class PurchasePopup : ImagePopup
{
	private PurchaseMethod priceType;

	public PurchasePopup( ButtonCountType buttonCount, string title, string message1, string message2, string price, PurchaseMethod priceType, PopupImageFormat imageFormat, object spriteName, string confirm, string cancel, string customAtlas ) : base( buttonCount, title, confirm, cancel )
	{
		this.priceType = priceType;
		popup.SetButton( GetButtons( price, priceType.GetSpriteName() ) );
		popup.SetSubstance( GetSubstances( message1, message2, string.Empty ) );
		SetImage( imageFormat, spriteName, customAtlas );
	}

	public override List<PopupButtonInfo> GetButtons( string option_text, string option_icon )
	{
		List<PopupButtonInfo> tmp_buttons = new List<PopupButtonInfo>();

		tmp_buttons.Add( new PopupButtonInfo( priceType.GetPopupStyle(), confirm, option_text, option_icon ) );

		if( buttonCount > ButtonCountType.ONE )
		{
			tmp_buttons.Add( new PopupButtonInfo( PopupButtonStyle.NEGATIVE_SMALL, cancel, string.Empty, string.Empty ) );
		}

		return tmp_buttons;
	}
}
