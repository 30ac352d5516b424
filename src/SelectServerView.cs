/*
 * Builds a column-wise grid of server buttons at runtime under the main camera's Panel child and,
 * when one is clicked, points the API client at that server and reports back through a callback.
 * Init stores the callback and creates one button per ServerType. Each button gets a sprite, a
 * collider, a label and a UIButtonMessage that sends OnClickServer to this object, with its
 * ServerType kept in a ButtonProperty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SelectServerView : MonoBehaviour
{
    /// <summary>
    /// Running total of buttons made; Init does not reset it, so column wrapping continues from the
    /// count of earlier calls.
    /// </summary>
    private int count = 0;
    private Action callback;
    private List<ServerType> serverTypes;
    private List<GameObject> serverButtons;
    /// <summary>
    /// Moved right by one button width each time a column wraps, so it also changes from one build
    /// to the next.
    /// </summary>
    private Vector2 startPosition = new Vector2(-640, -360);
    private int buttonSizeX = 200;
    private int buttonSizeY = 100;
    private int fontSize = 33;
    private int maxRow = 8;

    public void Init(List<ServerType> types, Action callback)
    {
        if(this.callback != null)
        {
            this.callback = null;
        }
        this.callback = callback;
        serverTypes = types;
        serverButtons = new List<GameObject>();
        MakeServerList(serverButtons, serverTypes);
    }

    private void MakeServerList(List<GameObject> buttons, List<ServerType> types)
    {
        float yPos = startPosition.y;
        foreach (ServerType title in types)
        {
            count++;
            GameObject serverObject = NGUITools.AddChild(Camera.main.transform.FindChild("Panel").gameObject);
            serverObject.name = "ServerButton";
            buttons.Add(serverObject);
            // Trace from (-640, -360): buttons 1 to 7 sit at x -540 with y from -310 up to 290;
            // button 8 wraps to x -340, y -310. The first column therefore holds seven buttons and
            // later columns eight.
            if (count % maxRow == 0)
            {
                yPos = startPosition.y;
                startPosition = new Vector2(startPosition.x + buttonSizeX, yPos);
            }
            MakeButton(serverObject, title, new Vector3((buttonSizeX * 0.5f) + startPosition.x, (buttonSizeY * 0.5f) + yPos));
            yPos += buttonSizeY;
        }
    }

    private void MakeButton(GameObject go, ServerType title, Vector3 position)
    {
        go.transform.localScale = Vector3.one;
        SetSprite(go, position);
        SetBoxCollider(go);
        SetButton(go);
        SetProperty(go, title);
        SetLabel(go, title.GetServerText());
    }

    private void SetSprite(GameObject go, Vector3 position)
    {
        go.AddComponent<UISprite>().atlas = Resources.Load("Atlas/Title", typeof(UIAtlas)) as UIAtlas;
        go.GetComponent<UISprite>().spriteName = "Lobby_Shop_box_checkbox";
        go.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;
        go.GetComponent<UISprite>().type = UIBasicSprite.Type.Sliced;
        go.GetComponent<UISprite>().SetDimensions(buttonSizeX, buttonSizeY);
        go.GetComponent<UISprite>().depth = 101;
        go.transform.localPosition = position;
    }

    private void SetBoxCollider(GameObject go)
    {
        go.AddComponent<BoxCollider>();
        go.GetComponent<BoxCollider>().center = Vector3.zero;
        go.GetComponent<BoxCollider>().size = new Vector3(104, 53, 0);
    }

    private void SetButton(GameObject go)
    {
        go.AddComponent<UIButtonMessage>();
        // UIButtonMessage calls OnClickServer on this view's GameObject and passes the clicked
        // button as the argument.
        go.GetComponent<UIButtonMessage>().target = gameObject;
        go.GetComponent<UIButtonMessage>().functionName = "OnClickServer";
    }

    private void SetProperty(GameObject go, object property)
    {
        go.AddComponent<ButtonProperty>();
        // The ServerType is stored as object and cast back in OnClickServer.
        go.GetComponent<ButtonProperty>().property = property;
    }

    private void SetLabel(GameObject go, string text)
    {
        GameObject newGameObject = NGUITools.AddChild(go);
        newGameObject.name = "ServerLabel"; ;
        newGameObject.AddComponent<UILabel>();
        newGameObject.GetComponent<UILabel>().trueTypeFont = (Font)Resources.Load("NanumGothicBold");
        newGameObject.GetComponent<UILabel>().pivot = UIWidget.Pivot.Center;
        newGameObject.GetComponent<UILabel>().text = text;
        newGameObject.GetComponent<UILabel>().fontSize = fontSize;
        // Depth 110 draws the label above the button sprite at depth 101.
        newGameObject.GetComponent<UILabel>().depth = 110;
        newGameObject.transform.localPosition = Vector3.zero;
    }

    public void OnClickServer(GameObject go)
    {
        if (!go.GetComponent<ButtonProperty>())
        {
            ArchLogger.DebugHighlight("[SelectServerVeiw] OnClickServer : is not atteched ButtonProperty");
            return;
        }
        ArchLogger.Debug("server ======= " + go.GetComponent<ButtonProperty>().property);
        ServerType serverType = (ServerType)go.GetComponent<ButtonProperty>().property;
        ApiConstants.SetServerUrl(serverType.GetServerURL());
        // The clicked button stays active while every other button is deactivated; the callback
        // runs after the server URL is set.
        foreach (GameObject button in serverButtons)
        {
            if (go != button)
            {
                button.SetActive(false);
            }
        }

        if (callback != null)
        {
            callback();
        }
    }
}
