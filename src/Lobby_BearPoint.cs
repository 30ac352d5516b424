/*
 * Bear-point lobby panel: InitConnectObject finds six how-to-get icons and their labels by path,
 * fills each label from localization and hides icons whose text is too short. OnClickBearPoint
 * handles button clicks by comparing the string StringUtil.GetLastIndexString returns for the
 * clicked object's name: Close closes the top panel, and OldGun or NewGun requests the roulette
 * product list with index 0 or 1.
 */
using UnityEngine;

public class Lobby_BearPoint : Lobby_Panel_Parent
{
	/// <summary>
	/// Product indices of the two guns; OnClickBearPoint passes the same values as literals.
	/// </summary>
	private const int RESPONSE_ROULETTE_OLD_GUN_PRODUCT_INDEX = 0;

	private const int RESPONSE_ROULETTE_NEW_GUN_PRODUCT_INDEX = 1;

	private static Lobby_BearPoint instance;

	private UILabel lbHowToGetBearPoint_1;

	private UILabel lbHowToGetBearPoint_2;

	private UILabel lbHowToGetBearPoint_3;

	private UILabel lbHowToGetBearPoint_4;

	private UILabel lbHowToGetBearPoint_5;

	private UILabel lbHowToGetBearPoint_6;

	private GameObject objHowToGetBearPoint_Icon_1;

	private GameObject objHowToGetBearPoint_Icon_2;

	private GameObject objHowToGetBearPoint_Icon_3;

	private GameObject objHowToGetBearPoint_Icon_4;

	private GameObject objHowToGetBearPoint_Icon_5;

	private GameObject objHowToGetBearPoint_Icon_6;

	public static Lobby_BearPoint Instance
	{
		get
		{
			return instance;
		}
		set
		{
			instance = value;
		}
	}

	public void InitConnectObject()
	{
		// Each path must exist under this transform; a missing child makes FindChild return null
		// and the access throws.
		objHowToGetBearPoint_Icon_1 = base.transform.FindChild("Obj_BearPoint_HowToGet/Icon_BearPoint_HowToGet_1").gameObject;
		objHowToGetBearPoint_Icon_2 = base.transform.FindChild("Obj_BearPoint_HowToGet/Icon_BearPoint_HowToGet_2").gameObject;
		objHowToGetBearPoint_Icon_3 = base.transform.FindChild("Obj_BearPoint_HowToGet/Icon_BearPoint_HowToGet_3").gameObject;
		objHowToGetBearPoint_Icon_4 = base.transform.FindChild("Obj_BearPoint_HowToGet/Icon_BearPoint_HowToGet_4").gameObject;
		objHowToGetBearPoint_Icon_5 = base.transform.FindChild("Obj_BearPoint_HowToGet/Icon_BearPoint_HowToGet_5").gameObject;
		objHowToGetBearPoint_Icon_6 = base.transform.FindChild("Obj_BearPoint_HowToGet/Icon_BearPoint_HowToGet_6").gameObject;
		lbHowToGetBearPoint_1 = base.transform.FindChild("Obj_BearPoint_HowToGet/Icon_BearPoint_HowToGet_1/Label_BearPoint_HowToGet").GetComponent<UILabel>();
		lbHowToGetBearPoint_2 = base.transform.FindChild("Obj_BearPoint_HowToGet/Icon_BearPoint_HowToGet_2/Label_BearPoint_HowToGet").GetComponent<UILabel>();
		lbHowToGetBearPoint_3 = base.transform.FindChild("Obj_BearPoint_HowToGet/Icon_BearPoint_HowToGet_3/Label_BearPoint_HowToGet").GetComponent<UILabel>();
		lbHowToGetBearPoint_4 = base.transform.FindChild("Obj_BearPoint_HowToGet/Icon_BearPoint_HowToGet_4/Label_BearPoint_HowToGet").GetComponent<UILabel>();
		lbHowToGetBearPoint_5 = base.transform.FindChild("Obj_BearPoint_HowToGet/Icon_BearPoint_HowToGet_5/Label_BearPoint_HowToGet").GetComponent<UILabel>();
		lbHowToGetBearPoint_6 = base.transform.FindChild("Obj_BearPoint_HowToGet/Icon_BearPoint_HowToGet_6/Label_BearPoint_HowToGet").GetComponent<UILabel>();
		lbHowToGetBearPoint_1.text = LocalizationControl.GetTextData(eTextPath_01.Lobby_RUI, eTextPath_02.Bearpoint, "Bearpoint_Get_Desc_1");
		lbHowToGetBearPoint_2.text = LocalizationControl.GetTextData(eTextPath_01.Lobby_RUI, eTextPath_02.Bearpoint, "Bearpoint_Get_Desc_2");
		lbHowToGetBearPoint_3.text = LocalizationControl.GetTextData(eTextPath_01.Lobby_RUI, eTextPath_02.Bearpoint, "Bearpoint_Get_Desc_3");
		lbHowToGetBearPoint_4.text = LocalizationControl.GetTextData(eTextPath_01.Lobby_RUI, eTextPath_02.Bearpoint, "Bearpoint_Get_Desc_4");
		lbHowToGetBearPoint_5.text = LocalizationControl.GetTextData(eTextPath_01.Lobby_RUI, eTextPath_02.Bearpoint, "Bearpoint_Get_Desc_5");
		lbHowToGetBearPoint_6.text = LocalizationControl.GetTextData(eTextPath_01.Lobby_RUI, eTextPath_02.Bearpoint, "Bearpoint_Get_Desc_6");
		// The text length is the signal: empty or near-empty localized text hides the whole icon,
		// so a row can be turned off by blanking its text.
		SetActiveIconObj(objHowToGetBearPoint_Icon_1, lbHowToGetBearPoint_1.text.Length);
		SetActiveIconObj(objHowToGetBearPoint_Icon_2, lbHowToGetBearPoint_2.text.Length);
		SetActiveIconObj(objHowToGetBearPoint_Icon_3, lbHowToGetBearPoint_3.text.Length);
		SetActiveIconObj(objHowToGetBearPoint_Icon_4, lbHowToGetBearPoint_4.text.Length);
		SetActiveIconObj(objHowToGetBearPoint_Icon_5, lbHowToGetBearPoint_5.text.Length);
		SetActiveIconObj(objHowToGetBearPoint_Icon_6, lbHowToGetBearPoint_6.text.Length);
	}

	/// <summary>
	/// Shows the icon only when the length is above 2, so "ab" hides it and "abc" shows it.
	/// </summary>
	private void SetActiveIconObj(GameObject _go, int _length)
	{
		if (_length > 2)
		{
			_go.SetActive(true);
		}
		else
		{
			_go.SetActive(false);
		}
	}

	private void OnClickBearPoint(GameObject _gameObj)
	{
		// The switch has no default, so names that are not listed do nothing.
		switch (StringUtil.GetLastIndexString(_gameObj.name))
		{
		case "Close":
			MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel();
			break;
		case "OldGun":
			// Index 0 is the old gun, matching RESPONSE_ROULETTE_OLD_GUN_PRODUCT_INDEX; NewGun
			// below passes 1, matching RESPONSE_ROULETTE_NEW_GUN_PRODUCT_INDEX.
			MonoBehaviourInstance<Lobby_Request_Manager>.Instance.ReqeustProductListAndShowPanelAfterBuy(BlackSurvival.Model.ProductType.ROULETTE, 0);
			break;
		case "NewGun":
			MonoBehaviourInstance<Lobby_Request_Manager>.Instance.ReqeustProductListAndShowPanelAfterBuy(BlackSurvival.Model.ProductType.ROULETTE, 1);
			break;
		}
	}
}
