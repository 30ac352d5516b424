/*
 * Runs the lobby tutorial that points the player to their recent match record. It uses five
 * entries driven by the manager through NextEntry. It triggers once herivCount reaches 3. Entry 1
 * ignores the back key and entry 4 turns it back on. Entry 5 hides the overlay and asks the
 * manager to reload progress.
 */
using BlackSurvival.Model;
using System.Linq;

public class Lobby_Tutorial_Record : Lobby_Tutorial, Lobby_Tutorial_Interface
{
    private Lobby_Tutorial_Manager manager;

    public Lobby_Tutorial_Record(Lobby_Tutorial_Manager manager)
    {
        // Sorting number 4 makes this the last of the shown tutorials to be checked. Clear number
        // 4 matches the server's lobbyTutorialStepFour flag.
        sortingNumber = 4;
        clearNumber = 4;
        this.manager = manager;
    }

    public void SetEntry()
    {
        // Clear is called before any entry is registered.
        Clear();
        tutorialEntries.AddEntry(1, () =>
        {
            MonoBehaviourInstance<BackKeyControl>.inst.ignoreBackKey = true;
            manager.alphaMask.SetMask(MaskScale.None, MaskPosition.None, true);
            manager.touchCollider.SetTouchCollider(ColliderScale.All, new UnityEngine.Vector2(0f, 0f));
            manager.nadja.OnAppear(LocalizationDB.Dynamic("안녕, 신입. 직접 대전을 진행해 보니까 어때? 혼자 연습할 때랑은 차원이 다르지?"));
        }, LobbyTouchPoint.Basic);
      
        tutorialEntries.AddEntry(2, () =>
        {
            manager.alphaMask.SetMask(MaskScale.Record, MaskPosition.Record, true);
            // The collider is centered at (458, 308), while the left-pointing arrow sits at (383,
            // 315), just beside it.
            manager.touchCollider.SetTouchCollider(ColliderScale.Record, new UnityEngine.Vector2(458f, 308f));
            manager.arrow.SetArrow(new UnityEngine.Vector2(383f, 315f), Lobby_Arrow.Direction.Left);
            manager.nadja.OnAppear(LocalizationDB.Dynamic("응? 표정이 왜 그래? 네가 잘 하고있는 건지 모르겠다고? 걱정마~ 잘 하고 있다니까. 못 믿겠으면 네가 직접 확인해 봐."));


        }, LobbyTouchPoint.Basic);

        tutorialEntries.AddEntry(3, () =>
        {
            MonoBehaviourInstance<LayerControl>.inst.SetCallbackOnfinished_Ani_Show(() =>
            {
                manager.touchCollider.SetTouchCollider(ColliderScale.All, new UnityEngine.Vector2(0f, 0f));
                manager.nadja.OnAppear(LocalizationDB.Dynamic("자 봐봐. 네가 얼마나 열심히 했는지 보이 아닌가? …괜찮아~ 신입이 다 그런 거지 뭐~"));
            });      

            // If the character list is not loaded yet, the other request path fetches it before
            // fetching the recent record and showing the panel.
            if (LobbyResult.charList != null)
            {
                MonoBehaviourInstance<Lobby_Request_Manager>.Instance.GetRecentRecordAndShowPanel();
            }
            else //캐릭터 리스트가 없으면 가져옴
            {
                MonoBehaviourInstance<Lobby_Request_Manager>.Instance.GetCharListAndGetRecentRecordAndShowPanel();
            }

        },LobbyTouchPoint.Basic);

        tutorialEntries.AddEntry(4, () =>
        {
            // Turns the back key back on and closes the record panel that entry 3 opened.
            MonoBehaviourInstance<BackKeyControl>.inst.ignoreBackKey = false;
            MonoBehaviourInstance<LayerControl>.inst.CloseLastPanel();
            manager.alphaMask.SetMask(MaskScale.None, MaskPosition.None, true);
            manager.touchCollider.SetTouchCollider(ColliderScale.All, new UnityEngine.Vector2(0f, 0f));
            manager.nadja.SetConversation(LocalizationDB.Dynamic("어? 왜 더 우울해진 거야? 나 때문이야? 괜찮아! 이제 더 잘 하면 되지! 음…어찌됐든 힘내! 신입!"));


        }, LobbyTouchPoint.Basic);

        tutorialEntries.AddEntry(5, () =>
        {
            // Hides the overlay; RequestProgress then chooses the next tutorial or runs the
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
        if (!this.isCleared)
        {
            if (LobbyResult.initData == null)
            {
                ArchLogger.Error("[Lobby_Tuto_Record] Trigger : initData is null");
                return false;
            }

            // For example, herivCount 2 returns false and herivCount 3 returns true. A null
            // initData logs an error and returns false.
            if (LobbyResult.initData.herivCount >= 3)
            {
                return true;
            }
        }
        return false;
    }
}
