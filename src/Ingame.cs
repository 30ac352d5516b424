/*
 * Holds the single active match in the static inst, bundling one event manager that the player
 * context, game context and scene state share. InitScenario builds the scenario variants with no
 * server data. Init(MyInfoData) builds the live ones, picking an observer scene state when asked,
 * and then runs player initialization. Destroy clears inst and tears down IngameProgress.
 */
using UnityEngine;
using BlackSurvival.Model;

public class Ingame
{
    public enum IngameStatus
    {
        None,
        Idle,
        Searching,
        Battle,
        FieldCasting
    }
    
    public static Ingame inst;

    public IngameStatus gameStatus;

    public readonly IngameEventManager eventManager;

    public readonly PlayerContext player;

    public readonly GameContext game;

    public readonly SceneState state;

    /// <summary>
    /// Scenario set: both contexts share one event manager and start from empty data.
    /// </summary>
    public Ingame()
    {
        this.eventManager = new IngameEventManager();
        this.player = new ScenarioPlayerContext(eventManager);
        this.game = new ScenarioGameContext(true, eventManager);
        this.game.gameStatus = GameContext.IngameStatus.None;
        this.state = new IngameSceneState();
    }

    public Ingame(MyInfoData myInfoData)
    {
        this.eventManager = new IngameEventManager();
        this.player = new PlayerContext(eventManager, myInfoData);
        this.game = new GameContext(eventManager, myInfoData);
        this.game.gameStatus = GameContext.IngameStatus.None;

        if (myInfoData.isObserverMode)
        {
            this.state = new ObserverSceneState();
        }
        else
        {
            this.state = new IngameSceneState();
        }
    }

    public void Init()
    {
        player.Init();
    }

    /// <summary>
    /// inst is assigned before player.Init runs, so code reached from it sees the new instance.
    /// </summary>
    public static void Init(MyInfoData myInfoData)
    {
        inst = new Ingame(myInfoData);
        inst.Init();
    }

    /// <summary>
    /// Player state is refreshed before game state.
    /// </summary>
    public void Update(MyInfoData myInfoData)
    {
        player.Update(myInfoData);
        game.Update(myInfoData);
    }

    public static void InitScenario()
    {
        inst = new Ingame();
    }

    public void Destroy()
    {
        inst = null;
        IngameProgress.Instance.Destroy();
    }
}
