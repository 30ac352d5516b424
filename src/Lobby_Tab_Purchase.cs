/*
 * Drives the purchase panel's two tabs, currency and VIP, by showing one child panel and hiding
 * the other through their static Instance properties. Setting Tab_Purchase_Type performs the
 * switch. OnClickPurchase routes button clicks: it closes the panel, switches to VIP directly, or
 * hands the currency case to the request manager. Selected_Currency_Type is shared state that the
 * currency panel reads when it positions its scroll view.
 */
using UnityEngine;
using BlackSurvival.Model;

public class Lobby_Tab_Purchase : Lobby_Panel_Parent
{
    public enum PanelPurchaseTabType { NONE, CURRENCY, VIP }

    private static Lobby_Tab_Purchase instance;

    private Lobby_Tab_Purchase.PanelPurchaseTabType eTabPurchaseType;
    /// <summary>
    /// Read by Lobby_Tab_Purchase_Currency to pick its scroll position: GEM aims at one fixed
    /// offset, and any other value aims at the origin.
    /// </summary>
    private PurchaseMethod selectedCurrencyType;

    public Lobby_Tab_Purchase()
    {
    }
    public static Lobby_Tab_Purchase Instance
    {
        get
        {
            return instance;
        }
        set { instance = value; }
    }
    public void InitConnectObject()
    {
    }
    public PurchaseMethod Selected_Currency_Type
    {
        get { return selectedCurrencyType; }
        set { selectedCurrencyType = value; }
    }
    public Lobby_Tab_Purchase.PanelPurchaseTabType Tab_Purchase_Type
    {
        get
        {
            return eTabPurchaseType;
        }
        set
        {
            // Stored before the switch, so NONE is kept but neither child panel is toggled.
            eTabPurchaseType = value;
            switch (eTabPurchaseType)
            {
                case Lobby_Tab_Purchase.PanelPurchaseTabType.CURRENCY:
                    Lobby_Tab_Purchase_Currency.Instance.gameObject.SetActive(true);
                    Lobby_Tab_Purchase_VIP.Instance.gameObject.SetActive(false);
                    // The enum's name is passed as the tab key. Only the currency branch also
                    // refreshes panel data through Lobby_UIData_Refresher.
                    gameObject.GetComponent<Lobby_Tab_Control>().SelectTab(Lobby_Tab_Purchase.PanelPurchaseTabType.CURRENCY.ToString());
                    MonoBehaviourInstance<Lobby_UIData_Refresher>.Instance.RefreshUIDataInTabPurchaseCurrency();
                    break;

                case Lobby_Tab_Purchase.PanelPurchaseTabType.VIP:
                    Lobby_Tab_Purchase_Currency.Instance.gameObject.SetActive(false);
                    Lobby_Tab_Purchase_VIP.Instance.gameObject.SetActive(true);
                    gameObject.GetComponent<Lobby_Tab_Control>().SelectTab(Lobby_Tab_Purchase.PanelPurchaseTabType.VIP.ToString());
                    break;
            }
        }
    }

	private void OnClickPurchase(GameObject _gameObj)
	{
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_SLIDE);
		
		switch (StringUtil.GetLastIndexString(_gameObj.name))
		{
			case "Close":

				MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel();
				break;

			case "CURRENCY":
			
				// Unlike VIP, this case never sets the tab itself and leaves it to the request
				// manager call. Clicking the tab that is already shown does nothing.
				if (Tab_Purchase_Type != Lobby_Tab_Purchase.PanelPurchaseTabType.CURRENCY)
				{
					MonoBehaviourInstance<Lobby_Request_Manager>.Instance.GetPurchaseCurrencyListAndShowPanel();
				}
				break;

			
			case "VIP":
			
				if (Tab_Purchase_Type != Lobby_Tab_Purchase.PanelPurchaseTabType.VIP)
				{
					Tab_Purchase_Type = Lobby_Tab_Purchase.PanelPurchaseTabType.VIP;
				}
				break;

		}
	}
}
