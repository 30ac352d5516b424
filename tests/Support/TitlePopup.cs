// The popup that the Title scene wires up in SceneTitle's Awake (PopUpControl.inst on its
// Panel_PopUp, closed until something shows it), and how a test reads and taps it.
using System.Linq;
using UnityEngine;

public static class TitlePopup
{
    public static PopUpControl Create()
    {
        var popup = new GameObject("Panel_PopUp").AddComponent<PopUpControl>();
        PopUpControl.inst = popup;
        popup.InitConnectObject();
        popup.gameObject.SetActive(false);
        return popup;
    }

    public static bool IsOpen { get { return PopUpControl.inst.IsOpen(); } }

    public static string Title { get { return PopUpControl.inst.transform.Find("Default/Label_Title").GetComponent<UILabel>().text; } }

    /// <summary>The texts of the message labels, joined by newlines.</summary>
    public static string Message
    {
        get { return string.Join("\n", PopUpControl.inst.transform.Find("ContentPivot").GetComponentsInChildren<UILabel>().Select(x => x.text)); }
    }

    /// <summary>A tap on button n (1 = confirm) of the popup showing now.</summary>
    public static void Tap(int n)
    {
        EngineHost.Step(); // the buttons of an earlier popup go at the end of a frame
        PopUpControl.inst.transform.Find("ButtonPivot/Btn_" + n).gameObject.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
    }
}
