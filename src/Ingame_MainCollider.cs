/*
 * Shows or hides this collider object and keeps the global back-key status in step: CLOSE while
 * shown, NONE while hidden. Clicking it closes the opened panel through IngamePanelManager, unless
 * a blocking panel exists.
 */
using UnityEngine;


public class Ingame_MainCollider : MonoBehaviourInstance<Ingame_MainCollider>
{

	/// <summary>
	/// Starts hidden, so the back-key status begins as NONE.
	/// </summary>
	protected override void _Awake() {
		SetActiveMainCollider(false);
	}

	public void SetActiveMainCollider(bool _Active)
	{
		this.gameObject.SetActive (_Active);

		if (_Active) {
			GlobalData.BackKeyStatusInScence = BackKeyStatus.CLOSE;
		} else {
			GlobalData.BackKeyStatusInScence = BackKeyStatus.NONE;
		}
	}

    public void Close()
    {
        OnClickCloseCollider();
    }

	public void OnClickAutoCloseCollider () {
		OnClickCloseCollider ();
	}

	public void OnClickCloseCollider()
	{
		// When hidden, no panel was opened over it, so nothing is closed.
		if (false == this.gameObject.activeSelf)
			return;

        // Only logs the popup's fading state; it doesn't stop the close.
        if ((null != Ingame_Panel<Ingame_ItemPopup>.inst) && Ingame_Panel<Ingame_ItemPopup>.inst.IsFading()) {
            ArchLogger.Debug("[CLOSE : mainCol] IsFading = " + Ingame_Panel<Ingame_ItemPopup>.inst.IsFading());
        }
		
		// A blocking panel keeps both the panels and the collider open.
		if (Singleton<IngamePanelManager>.inst.IsExistBlockPanel())
		{
			ArchLogger.Debug("[Ingame_MainCollider] IsExistBlockPanel =  true");
			return;
		}

		Singleton<IngamePanelManager>.inst.closeOpenedPanel();

		SetActiveMainCollider(false);
	}

	public void CloseAllPopupPanel()
	{
		Singleton<IngamePanelManager>.inst.closeAllPopupPanel();
		
		if (this.gameObject.activeSelf)
			SetActiveMainCollider(false);
	}

	public void CloseAllPanel()
	{
		Singleton<IngamePanelManager>.inst.closeAll();
		
		if (this.gameObject.activeSelf)
			SetActiveMainCollider(false);
	}
	
}
