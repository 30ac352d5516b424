/*
 * A singleton that survives scene loads and forwards Unity's Update and LateUpdate to subscribed
 * handlers, passing Time.deltaTime as the tick. Subscribers use the two events, whose accessors
 * combine into private multicast delegates, so LateUpdate handlers run after all Update handlers
 * in the same frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using BlackSurvival.Model;

public class IngameProgress : SingletonMonoBehaviour<IngameProgress>
{
    public delegate void UpdateHandler(float tick);

    private UpdateHandler updateHandlers;

    public event UpdateHandler UpdateObservers
    {
        add { updateHandlers += value; }
        remove { updateHandlers -= value; }
    }

    private UpdateHandler lateUpdateHandlers;

    //Unity FrameRate Process Order
    //Update() ->c diorama etc ----> LateUpdate() ----> Renderer rendering
    public event UpdateHandler LateUpdateObservers
    {
        add { lateUpdateHandlers += value; }
        remove { lateUpdateHandlers -= value; }
    }

    protected override void OnAwakeSingleton()
    {
        DontDestroyOnLoad(this);
    }

    private void Update()
    {
        // The delegate is null while nothing is subscribed, so it is checked before it is invoked.
        if (updateHandlers != null)
        {
            updateHandlers(Time.deltaTime);
        }
    }

    private void LateUpdate()
    {
        if (lateUpdateHandlers != null)
        {
            lateUpdateHandlers(Time.deltaTime);
        }
    }

    public void Destroy()
    {
        // Removes this component only; the GameObject remains.
        Destroy(this);
    }
}
