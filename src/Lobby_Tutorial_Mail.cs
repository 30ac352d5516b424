/*
 * Runs the lobby tutorial that takes the player from the mailbox to the item dictionary. SetEntry
 * registers six entry actions. The manager starts the tutorial by calling SetEntry and then
 * NextEntry, and calls NextEntry again for each tap it accepts. Each entry sets the manager's
 * shared alpha mask, touch collider, arrow and Nadja dialogue for that step. The back key is
 * ignored from entry 1 until entry 5. The last entry hides the overlay and asks the manager to
 * reload progress from the server, which chooses the next tutorial.
 */
using System.Linq;
using BlackSurvival.Model;

public class Lobby_Tutorial_Mail : Lobby_Tutorial, Lobby_Tutorial_Interface
{
    private Lobby_Tutorial_Manager manager;

    public Lobby_Tutorial_Mail(Lobby_Tutorial_Manager manager)
    {
        // The manager sorts in ascending order, so sorting number 2 puts this tutorial ahead of
        // Revival (3) and Record (4). Clear number 2 is the value the manager adds when the server
        // reports lobbyTutorialStepTwo.
        sortingNumber = 2;
        clearNumber = 2;
        this.manager = manager;
    }

    public void SetEntry()
    {
        tutorialEntries.AddEntry(1, () =>
        {
            MonoBehaviourInstance<BackKeyControl>.inst.ignoreBackKey = true;
            manager.alphaMask.SetMask(MaskScale.MailBox, MaskPosition.MailBox, true);
            // The collider and the arrow use the same mailbox position (-475, 211), so the spot
            // the arrow points at is the spot that takes the tap.
            manager.touchCollider.SetTouchCollider(ColliderScale.MailBox, new UnityEngine.Vector2(-475f, 211f));
            manager.arrow.SetArrow(new UnityEngine.Vector2(-475f, 211f), Lobby_Arrow.Direction.Down);
            manager.nadja.OnAppear(LocalizationDB.Dynamic("안녕, 신입. 일은 잘 돼 가? 네 앞으로 편지가 온 것 같은데, 봤어?"));
        }, LobbyTouchPoint.Basic);

        tutorialEntries.AddEntry(2, () =>
        {
            //Open MailBox  and Talk
            MonoBehaviourInstance<LayerControl>.inst.SetCallbackOnfinished_Ani_Show(()=>
            {
                // Opens a one-button mail popup with a title, a body, a reward line formatted with
                // the value 100, the bear point sprite and a letter icon.
                PopUpControl.inst.MailPopup(ButtonCountType.ONE,
                     LocalizationDB.Dynamic("연구소에서 온 편지"),
                                                  LocalizationDB.Dynamic("실험체들 간의 서바이벌은 잘 진행되고 있나? 잘 모르는 일이 있을 때면 언제든 관리자나 선임연구원에게 물어보도록 하게."),
                                                  Korean.ReplaceJosa(LocalizationDB.StringFormat("{0}점_을 얻었습니다.", 100)),
                                                  GoodsType.BEARPOINT.GetSpriteName(),
                                                  PopupImageFormat.MAIL,
                                                  "Common_Mail_Icon_Letter");
                manager.alphaMask.SetMask(MaskScale.PopUp, MaskPosition.PopUp, false);
                manager.touchCollider.SetTouchCollider(ColliderScale.PopUp, new UnityEngine.Vector2(0f, 0f));
                manager.nadja.SetConversation(LocalizationDB.Dynamic("연구소에서 보낸 편지네. 네가 일을 잘 하고 있는지 걱정 됐나 봐. 걱정 마. 내가 잘 하고 있다고 전해 줄게"));
                                        
            });
            // The show-animation callback is registered before this call opens the mail panel.
            // That way the popup, mask, collider and dialogue are set up over the panel after it
            // has appeared.
            MonoBehaviourInstance<Lobby_Request_Manager>.Instance.GetMailListAndShowPanel();
        }, LobbyTouchPoint.Basic);

        // Entry 3 calls Clear, closes the popup and every open panel, and then moves the mask,
        // collider and arrow to the next lobby button at (-341, 207).
        tutorialEntries.AddEntry(3, () =>
        {
            // Close MailBox
            Clear();
            PopUpControl.inst.ClosePopUp();
            MonoBehaviourInstance<LayerControl>.inst.CloseAllPanel();
            manager.alphaMask.SetMask(MaskScale.MailBox, MaskPosition.Dictionary, true);
            manager.touchCollider.SetTouchCollider(ColliderScale.MailBox, new UnityEngine.Vector2(-341f, 207f));
            manager.arrow.SetArrow(new UnityEngine.Vector2(-341f, 207f), Lobby_Arrow.Direction.Down);
            manager.nadja.SetConversation(LocalizationDB.Dynamic("응? 표정이 왜 그래? 네가 잘 못 하고 있는 것 같다고? 걱정 마. 열심히 공부하고 연구해서 실력을 쌓으면 되지!"));
            
        }, LobbyTouchPoint.Basic);

        tutorialEntries.AddEntry(4, () =>
        {
            //Open Dictionary
            Lobby_Main_Currency.Instance.RefreshTotalUIDataInThisPanel();

            SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
            MonoBehaviourInstance<LayerControl>.inst.SetCallbackOnfinished_Ani_Show(()=>    {

                manager.touchCollider.SetTouchCollider(ColliderScale.All, new UnityEngine.Vector2(0f, 0f));
                manager.nadja.SetConversation(LocalizationDB.Dynamic("여기서 각종 아이템과 지역 정보들을 보고, 어떻게 효율적으로 아이템을 만들 수 있을지 연구할 수 있어."));
            });
            // The callback is registered before ShowPanel. Once the dictionary has appeared, the
            // collider covers the whole screen, so any tap moves on. After ShowPanel, the
            // dictionary is forced to its ITEM tab and the item tab's EndInit is called.
            MonoBehaviourInstance<LayerControl>.Instance.ShowPanel(Lobby_Tab_Dictionary.Instance.gameObject);
            Lobby_Tab_Dictionary.Instance.Tab_Dic_Panel_Type = Lobby_Tab_Dictionary.PanelDictionaryTabType.ITEM;
            Lobby_Tab_Dictionary_Item.Instance.EndInit();

        }, LobbyTouchPoint.Basic);

        tutorialEntries.AddEntry(5, () =>
        {
            // Turns the back key back on; entries 1 through 4 run with it ignored.
            MonoBehaviourInstance<BackKeyControl>.inst.ignoreBackKey = false;

            //Blocking Touch and Talk
            MonoBehaviourInstance<LayerControl>.inst.CloseLastPanel();
            manager.alphaMask.SetMask(MaskScale.None, MaskPosition.None, true);
            manager.touchCollider.SetTouchCollider(ColliderScale.All, new UnityEngine.Vector2(0f, 0f));
            manager.nadja.SetConversation(LocalizationDB.Dynamic("공부하다가 또 궁금한 게 생기면 언제든 나한테 와! 난 항상 로비에 있을 테니까. 그럼…힘내! 신입!"));
        }, LobbyTouchPoint.Basic);

        tutorialEntries.AddEntry(6, () =>
        {
            // Close hides the overlay and Nadja. RequestProgress then reads the step flags from
            // the server again and starts the next uncleared tutorial that triggers, or runs the
            // manager's finished callback.
            manager.Close();
            manager.RequestProgress();                                    

        }, LobbyTouchPoint.Basic);
                    
    }

    public void NextEntry()
    {
        tutorialEntries.ExecuteEntry();
    }

    public void Clear()
    {
        ClearTutorial(null);
    }

    public bool IsTrigger()
    {

        // The trigger fires only while this tutorial is uncleared and the task summary with number
        // 20001 exists and is cleared. A null list or a missing summary logs a warning and returns
        // false.
        if (!this.isCleared)
        {
            if (LobbyResult.taskSummaries == null)
            {
                ArchLogger.Warning("[Lobby_Tuto_Mail] Trigger : taskSummaries is null");
                return false;
            }

            TaskSummary tutorialMissionStage = LobbyResult.taskSummaries.Find(x => x.taskNum == 20001);
            if (tutorialMissionStage == null)
            {
                ArchLogger.Warning("[Lobby_Tuto_Mail] Trigger : tutorial_3 is null");
                return false;
            }
                       
            if (tutorialMissionStage.cleared)
            {
                return true;
            }
        }
       
        return false;
    }
}
