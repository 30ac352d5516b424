/*
 * Coordinates the lobby tutorials. Init builds the four tutorial objects and asks the server which
 * steps are already done. Each reply flag marks the tutorial with the matching clear number as
 * cleared. The uncleared tutorials are then sorted by sorting order, and the first one whose
 * IsTrigger is true is started. If none triggers, the stored finished callback runs. While a
 * tutorial is running, OnClickNext moves it forward on taps. Tutorials call RequestProgress
 * themselves when they end, so this selection repeats until nothing triggers.
 */
using System;
using System.Collections.Generic;
using Valvador.Http;

public class Lobby_Tutorial_Manager : MonoBehaviourInstance<Lobby_Tutorial_Manager>
{

    private List<Lobby_Tutorial> lobbyTutorials;
    private Lobby_Tutorial currentTutorial;

    public AlphaMask alphaMask;
    public Lobby_Arrow arrow;
    public Lobby_Tutorial_Nadja nadja;
    public Lobby_Tutorial_Collider touchCollider;

    /// <summary>
    /// Kept across RequestProgress calls and run each time a progress check finds no tutorial to
    /// start.
    /// </summary>
    private Action onfinished;

    protected override void _Awake()
    {
    }

    /// <summary>
    /// Returns true when no tutorial is running; otherwise the running tutorial decides.
    /// </summary>
    public bool IsDone()
    {
        if (currentTutorial == null)
        {
            return true;
        }
        return currentTutorial.IsDone();
    }

    public void Init(Action action)
    {
        // A null argument keeps any callback stored earlier instead of erasing it.
        if(action != null)
        {
            onfinished = action;
        }

        lobbyTutorials = new List<Lobby_Tutorial>();
        lobbyTutorials.Add(new Lobby_Tutorial_Record(this));
        lobbyTutorials.Add(new Lobby_Tutorial_Revival(this));
        lobbyTutorials.Add(new Lobby_Tutorial_Mail(this));
        lobbyTutorials.Add(new Lobby_Tutorial_Upgrade(this));

        RequestProgress();
    }

    public void RequestProgress()
    {
        // The loading indicator is turned off first thing in the reply handler, on both the error
        // path and the success path.
        MonoBehaviourInstance<Lobby_Request_Manager>.inst.LoadingOn();

        HttpRequest request = LobbyApi.lobbyTutorialProgress(LobbyResult.user.userNum);
        RequestDelegate.request<LobbyApi.LobbyTutorialProgress>(request, delegate (RequestDelegateError err, LobbyApi.LobbyTutorialProgress res)
        {
            MonoBehaviourInstance<Lobby_Request_Manager>.inst.LoadingOff();

            // On error the method only logs. currentTutorial is left unchanged and onfinished is
            // not called.
            if (err != null)
            {
                ArchLogger.Error(err.message);
                return;
            }
          
            // Turns the four server flags into step numbers 1 to 4. For example, if only step one
            // and step two are true, the list is {1, 2}, so Mail (clear number 2) is marked
            // cleared and Revival (3) and Record (4) stay open.
            List<int> finishedStepList = new List<int>();
            if (res.lobbyTutorialProgress.lobbyTutorialStepOne)
            {
                finishedStepList.Add(1);
            }
            if (res.lobbyTutorialProgress.lobbyTutorialStepTwo)
            {
                finishedStepList.Add(2);
            }
            if (res.lobbyTutorialProgress.lobbyTutorialStepThree)
            {
                finishedStepList.Add(3);
            }
            if (res.lobbyTutorialProgress.lobbyTutorialStepFour)
            {
                finishedStepList.Add(4);          
            }

            foreach (Lobby_Tutorial tutorial in lobbyTutorials)
            {                
                if (finishedStepList.Contains(tutorial.GetClearNumber()))
                {
                    tutorial.SetClear();
                }                                      
            }

            // This list holds only the tutorials that are still uncleared after this reply has
            // been applied.
            List<Lobby_Tutorial> enableTutorials = lobbyTutorials.FindAll(x =>  x.IsCleared() == false);

            CheckEnableTutorial(enableTutorials);

        });
    }

    private void CheckEnableTutorial(List<Lobby_Tutorial> enableTutorials)
    {
        if (enableTutorials == null)
        {
            ArchLogger.Warning("[tuto manager] CheckEnableTutorial :  enableTutorials is null");
            return;
        }

        // Sorts in ascending order. List.Sort is not stable, so tutorials with equal sorting
        // orders have no guaranteed order between them.
        enableTutorials.Sort((x, y) => x.GetSortingOrder().CompareTo(y.GetSortingOrder()));
        foreach (Lobby_Tutorial tutorial in enableTutorials)
        {
            ArchLogger.DebugHighlight("[tuto manager] CheckEnableTutorial / atfter sorting :  sorting Num = {0} / isCleared = {1}",tutorial.GetSortingOrder(), tutorial.IsCleared());
           
        }

        bool hasTrigger = false;
        // At most one tutorial starts: the first one in sorted order whose IsTrigger returns true.
        // The loop breaks right after starting it.
        foreach (Lobby_Tutorial_Interface tutorial in enableTutorials)
        {
            if (tutorial.IsTrigger())
            {
                hasTrigger = true;
                ArchLogger.DebugHighlight("[tuto manager] CheckEnableTutorial /  trigger target Name ={0} ", tutorial.ToString());
                StartTutorial((Lobby_Tutorial)tutorial);
                break;
            }           
        }

        // When nothing triggers, currentTutorial is set to null, so IsDone returns true and
        // OnClickNext ignores taps.
        if (hasTrigger == false)
        {
            currentTutorial = null;
            if(onfinished != null)
            {
                onfinished();
            }            
        }

    }

    private void StartTutorial(Lobby_Tutorial tutorial)
    {
        if (tutorial == null)
        {
            ArchLogger.Error("[tuto manager] StartTutorial :  tutorial is null");
            return;
        }

        // Resets the mask and collider and closes every panel before the tutorial registers its
        // entries. SetEntry is called and then NextEntry, so the first entry runs immediately.
        alphaMask.Init();
        touchCollider.Init();
        MonoBehaviourInstance<LayerControl>.instance.CloseAllPanel();
        currentTutorial = tutorial;
        Lobby_Tutorial_Interface tutorialInterface = (Lobby_Tutorial_Interface)currentTutorial;

        ArchLogger.Debug("[tuto manager] StartTutorial : StartTutorial _ {0}", tutorialInterface.ToString());

        tutorialInterface.SetEntry();
        tutorialInterface.NextEntry();
       
    }

    public void OnClickNext(UnityEngine.GameObject go)
    {
       
        ArchLogger.DebugHighlight("[tuto manager] OnClickNext ");

        if(currentTutorial == null)
        {
            ArchLogger.Debug("[tuto manager] OnClickNext: currentTutorial is null");
            return;
        }

       // A tapped object without a Lobby_Tutorial_Event component is ignored.
       if (!go.GetComponent<Lobby_Tutorial_Event>())
        {
            ArchLogger.Debug("[tuto manager] no attached component : Lobby_Tutorial_Event");
            return;
        }

        Lobby_Tutorial_Event tutorialEvent = go.GetComponent<Lobby_Tutorial_Event>();

        // The tutorial moves on if the tapped point is one the current tutorial accepts, or if it
        // is LobbyTouchPoint.Basic.
        if (currentTutorial.IsTouchArea(tutorialEvent.touchPoint) || tutorialEvent.touchPoint == LobbyTouchPoint.Basic)
        {
            Lobby_Tutorial_Interface tutorial = (Lobby_Tutorial_Interface)currentTutorial;

            // The collider, arrow and mask are cleared before the next entry runs, so each entry
            // has to set up again anything it needs.
            touchCollider.Init();
            arrow.Close();
            alphaMask.Close();                   
            tutorial.NextEntry();          
        }
    }

    /// <summary>
    /// Hides the overlay pieces and slides Nadja out. This does not clear currentTutorial.
    /// </summary>
    public void Close()
    {
        arrow.Close();
        alphaMask.Close();
        touchCollider.Close();
        nadja.OnDisappear();
    }
}
