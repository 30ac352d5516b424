/*
 * Lobby panel that reports a new record along with its gold and box rewards. InitConnectObject
 * caches the labels and sets the speech text, and it must run before ShowPanel. ShowPanel fills
 * the reward and discovery labels from LobbyResult and shows the panel through LayerControl if it
 * is inactive. The jump button closes the panel and calls Jump half a second later.
 */
using BlackSurvival.Model;
using UnityEngine;

public class Lobby_NewRecord : Lobby_Panel_Parent
{
    private static Lobby_NewRecord instance;

    private UILabel bubble;
    private UILabel discover;
    private UILabel reward1_count;
    private UILabel reward2_count;

    public static Lobby_NewRecord Instance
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
         GameObject noteBg = transform.FindChild("Note_Bg").gameObject;
         bubble = transform.FindChild("Common/Character/Bubble/Content").GetComponent<UILabel>();

         discover = noteBg.transform.FindChild("Label_Paper/Record_Label").GetComponent<UILabel>();
         reward1_count = noteBg.transform.FindChild("Rewards/Reward_1/Label").GetComponent<UILabel>();
         reward2_count = noteBg.transform.FindChild("Rewards/Reward_2/Label").GetComponent<UILabel>();

         bubble.text = LocalizationDB.NadjaSpeech("newrecord");
    }

    public void OnClickJumpRecord()
    {
        // Scheduled before the close, so the record jump runs 0.5 seconds after the panel is
        // dismissed.
        Invoke("Jump", 0.5f);

        OnClickClose();
    }

    public void Jump()
    {

        Lobby_Experiment_Scenario.Instance.OnJumpRecord();
    }

    public void OnClickClose()
    {
        MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel();
    }

    public void ShowPanel()
    {
        reward1_count.text = string.Format("{0}G", LobbyResult.goldReward);
        reward2_count.text = LocalizationDB.RewardBoxText(LobbyResult.boxReward);

        discover.text = LocalizationDB.DiscoverText(LobbyResult.enterChar.characterClass);

        if (!gameObject.activeSelf)
        {
            MonoBehaviourInstance<LayerControl>.Instance.ShowPanel(gameObject);
        }

        // Cleared after the labels are filled, whether the panel was just shown or was already
        // active.
        GlobalData.LobbyStartStatus = LobbyStatusAtStartScene.NONE;
    }
}
