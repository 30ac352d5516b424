/*
 * A placeholder VIP tab whose static Instance lets Lobby_Tab_Purchase show or hide it. Its click
 * handler only handles Close, which closes the top panel through LayerControl.
 */
using UnityEngine;

public class Lobby_Tab_Purchase_VIP : MonoBehaviour
{
    private static Lobby_Tab_Purchase_VIP instance;

    public Lobby_Tab_Purchase_VIP()
    {
    }
    public static Lobby_Tab_Purchase_VIP Instance
    {
        get { return instance; }
        set { instance = value; }
    }
    public void InitConnectObject()
    {
    }

    private void OnClickCharacterSKin(GameObject _gameObj)
    {
        switch (StringUtil.GetLastIndexString(_gameObj.name))
        {
			case "Close":
				MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel();
				break;
        }
    }
}
