/*
 * Shows the player's gold, gem and bear point balances from LobbyResult.user and routes taps on
 * them to the purchase or bear point panels. InitConnectObject finds the three labels and fills
 * them at once. RefreshUIDataBySelectedReadyItem overwrites gold and gem with a preview, which
 * RefreshTotalUIDataInThisPanel later replaces with the stored balances.
 */
using BlackSurvival.Model;
using Valvador.Http;
using System;
using UnityEngine;

public class Lobby_Main_Currency : MonoBehaviour
{
	[Serializable]
	public class OnClickAdminResult
	{
		public User user;
	}

	private static Lobby_Main_Currency instance;

	private UILabel lbGold;

	private UILabel lbGem;

	private UILabel lbBearPoint;

	public static Lobby_Main_Currency Instance
	{
		get
		{
			return Lobby_Main_Currency.instance;
		}
		set
		{
			Lobby_Main_Currency.instance = value;
		}
	}

	public void InitConnectObject()
	{
		this.lbGold = base.gameObject.transform.FindChild("Btn_Main_Currency_Gold/Label_Main_Currency_Gold").GetComponent<UILabel>();
		this.lbGem = base.gameObject.transform.FindChild("Btn_Main_Currency_Gem/Label_Main_Currency_Gem").GetComponent<UILabel>();
		this.lbBearPoint = base.gameObject.transform.FindChild("Btn_Main_Currency_BearPoint/Label_Main_Currency_BearPoint").GetComponent<UILabel>();
		this.RefreshTotalUIDataInThisPanel();
	}

	public void OnClickAdmin()
	{
		// Returns at once outside debug builds, so no request is sent.
		if (!Debug.isDebugBuild)
		{
			return;
		}
		string path = ApiConstants.Url(string.Format("/users/{0}/edit/0", LobbyResult.user.userNum), new object[0]);
		HttpRequest r = HttpRequestFactory.Get(path, null);
		RequestDelegate.request<Lobby_Main_Currency.OnClickAdminResult>(r, delegate(RequestDelegateError err, Lobby_Main_Currency.OnClickAdminResult res)
		{
			// On error this only logs, leaving LobbyResult.user and the labels unchanged. On
			// success the returned user replaces the stored one before the labels refresh.
			if (err != null)
			{
				ArchLogger.Error(err.message);
				return;
			}
			LobbyResult.user = res.user;
			this.RefreshTotalUIDataInThisPanel();
		});
	}

	private void SetCurrencyData()
	{
		this.lbGold.text = LobbyResult.user.gold.ToString();
		this.lbGem.text = LobbyResult.user.gem.ToString();
		this.lbBearPoint.text = LobbyResult.user.bearPoint.ToString();
	}

	private void SetCurrencyTempDataBySelectedReadyItem(float sumGold, float sumGem)
	{
		// Preview only, with the stored balances left untouched: gold 1000 with sumGold 250 shows
		// 750. Bear points are not previewed.
		this.lbGold.text = (LobbyResult.user.gold - sumGold).ToString();
		this.lbGem.text = (LobbyResult.user.gem - sumGem).ToString();
	}

	public void RefreshTotalUIDataInThisPanel()
	{
		// With no user yet, the labels keep their current text.
		if (LobbyResult.user == null)
		{
			return;
		}
		this.SetCurrencyData();
	}

	public void RefreshUIDataBySelectedReadyItem(float _sumGold, float _sumGem)
	{
		this.SetCurrencyTempDataBySelectedReadyItem(_sumGold, _sumGem);
	}

	private void OnClickMainCurrency(GameObject _gameObj)
	{
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
		string lastIndexString = StringUtil.GetLastIndexString(_gameObj.name);
		// The cases match the endings of the Btn_Main_Currency_* names; any other name only plays
		// the click sound.
		switch (lastIndexString)
		{
		case "Gem":
			// Gem and Gold log the same screen name and differ only in the selected currency. An
			// already open purchase tab is refreshed instead of being requested again.
			Singleton<EventLogger>.inst.LogScreen("LOBBY_SHOP_JEWEL");
			Lobby_Tab_Purchase.Instance.Selected_Currency_Type = PurchaseMethod.GEM;
			if (!Lobby_Tab_Purchase.Instance.gameObject.activeSelf)
			{
				MonoBehaviourInstance<Lobby_Request_Manager>.Instance.GetPurchaseCurrencyListAndShowPanel();
			}
			else
			{
				MonoBehaviourInstance<Lobby_UIData_Refresher>.Instance.RefreshUIDataInTabPurchaseCurrency();
			}
			break;
		case "Gold":
			Singleton<EventLogger>.inst.LogScreen("LOBBY_SHOP_JEWEL");
			Lobby_Tab_Purchase.Instance.Selected_Currency_Type = PurchaseMethod.GOLD;
			if (!Lobby_Tab_Purchase.Instance.gameObject.activeSelf)
			{
				MonoBehaviourInstance<Lobby_Request_Manager>.Instance.GetPurchaseCurrencyListAndShowPanel();
			}
			else
			{
				MonoBehaviourInstance<Lobby_UIData_Refresher>.Instance.RefreshUIDataInTabPurchaseCurrency();
			}
			break;
		case "BearPoint":
			// The bear point panel is shown only if it is not already active.
			if (!Lobby_BearPoint.Instance.gameObject.activeSelf)
			{
				MonoBehaviourInstance<LayerControl>.Instance.ShowPanel(Lobby_BearPoint.Instance.gameObject);
			}
			break;
		}
	}
}
