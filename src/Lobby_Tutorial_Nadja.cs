/*
 * Shows the tutorial guide character: it slides her in or out along the x axis and puts dialogue
 * text in a speech bubble.
 */
using BlackSurvival.Model;
using DG.Tweening;
using UnityEngine;

public class Lobby_Tutorial_Nadja : MonoBehaviour
{
    public UITexture nadja;
    public GameObject speechbubble;
    public UILabel label;

    private Vector3 toPostion = new Vector3(453, -40.5f, 0f);
    private Vector3 fromPostion = new Vector3(821f, -40.5f, 0f);

    public void Init()
    {
        
        label.text = string.Empty;
    }

    public void OnAppear(string text)
    {
        nadja.gameObject.SetActive(true);
        // Stops any running tween first, so an appear that starts during a disappear, or the
        // reverse, does not conflict. Only the x values of the two position vectors are used. Text
        // that is null or empty leaves the bubble as it is.
        nadja.transform.DOKill();
        nadja.transform.DOLocalMoveX(toPostion.x, 0.5f, false).SetEase(Ease.OutBack).OnComplete(() =>
        {
            if (string.IsNullOrEmpty(text) == false)
            {
                SetConversation(text);
            }
        });
    }

    public void OnDisappear()
    {
        speechbubble.SetActive(false);
        nadja.transform.DOKill();
        nadja.transform.DOLocalMoveX(fromPostion.x, 0.5f, false).SetEase(Ease.InBack).OnComplete(() =>
        {
            nadja.gameObject.SetActive(false);
        });        
        
    }

    public void SetConversation(string text)
    {
        speechbubble.SetActive(true);
        label.text = text;
    }
}
