/*
 * Maps a purchase method to the popup button style and the currency icon sprite shown when a
 * purchase is offered.
 */

namespace BlackSurvival.Model
{
	public static class PurcharseMethodExtension
	{
		public static PopupButtonStyle GetPopupStyle(this PurchaseMethod purchaseMethod)
		{
			
			switch (purchaseMethod)
			{
			case PurchaseMethod.NONE:
				return PopupButtonStyle.POSITIVE_SMALL;

			case PurchaseMethod.GOLD:
				return PopupButtonStyle.BUY_GOLD_BUTTON;

			case PurchaseMethod.IAP:
			// IAP and every value not listed above, such as GEM or BEARPOINT, get the gem button.
			default:
				return PopupButtonStyle.BUY_GEM_BUTTON;
			}
		}

		public static string GetSpriteName(this PurchaseMethod purchaseMethod)
		{
			switch (purchaseMethod)
			{
			case PurchaseMethod.GOLD:		return "Common_Icon_Gold";
			case PurchaseMethod.GEM: 		return "Common_Icon_Gem";
			case PurchaseMethod.BEARPOINT:  return "Common_Icon_BearPoint";
			// NONE, IAP and unlisted methods have no icon and yield an empty name.
			default:						return string.Empty;
			}
		}
	}
}
