/*
 * Opens and closes the crafting-recipe list and forwards recipe and current-map updates to the
 * material list. It tracks Closed, Closing and Opened states around the FadeControl on listObject.
 * Open proceeds only when no fade is running and the state is Closed, while OpenForced skips those
 * checks. Close marks Closing, waits for any fade to end, then fades out and sets Closed in the
 * fade's callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 제작 조합을 보여주는 패널.
/// </summary>
public class NavigatorTreeListPanel : MonoBehaviour
{
#region Public

    public NavigatorTreeEntries materialList;
    public GameObject listObject;
    #endregion
    
    private enum Status
    {
        None = 0,
        Closed,
        Closing,
        Opened
    }

    #region Variables
    private Status status = Status.Closed;
	#endregion
	
    #region Implementation
    void Awake()
    {
    }
    #endregion

    #region Public methods
    public void UpdateMaterials(NavigatorTreeRecipe recipe)
    {
        materialList.UpdateMaterials(recipe);
    }

	public void UpdateCurrentMap()
	{
		materialList.UpdateCurrentMap();
	}
	
    public void Open()
    {
        if (IsOpenable() == false)
        {
            return;
        }
		materialList.gameObject.SetActive(true);
        StartCoroutine(WaitingFade(status));
    }

    private bool IsFading()
    {
        if (listObject.GetComponent<FadeControl>() && listObject.GetComponent<FadeControl>().IsFading)
            return true;
        return false;
    }

	public bool IsOpened()
	{
		if (status == Status.Opened)
		{
			return true;
		}
		return false;
	}

	public void OpenForced()
	{
		materialList.gameObject.SetActive(true);
        StartCoroutine(WaitingFade(status));
	}

    /// <summary>
    /// Waits until a running close has set Closed, then marks Opened. If a fade is still running,
    /// it also waits for that fade and reactivates listObject afterwards.
    /// </summary>
    IEnumerator WaitingFade(Status status)
    {
        //fade되는중이면.
        while (this.status == Status.Closing)
        {
            yield return null;
        }
        this.status = Status.Opened;
        
        if (listObject.GetComponent<FadeControl>().IsFading)
        {
            while (listObject.GetComponent<FadeControl>().IsFading)
            {
                yield return null;
            }
            listObject.SetActive(true);
        }
    }
    public void Close()
	{
		// Closing a panel that is already Closed does nothing.
		if (status == Status.Closed)
			return;

		StartCoroutine(WaitClose());
    }
    IEnumerator WaitClose()
    {
        status = Status.Closing;

        while (listObject.GetComponent<FadeControl>().IsFading)
        {
            yield return null;
        }

        // The state becomes Closed only inside the fade-out callback, so Open keeps refusing until
        // the fade has finished.
        listObject.GetComponent<FadeControl>().FadeOut(
        () =>
        {
            listObject.GetComponent<FadeControl>().DeActivePopUp();
            status = Status.Closed;
        });
    }
    #endregion

    #region Private methods
    bool IsOpenable()
    {
        //status가 fading이면 return
        if (listObject.GetComponent<FadeControl>().isFading == true)
        {
            return false;
        }

        if (status != Status.Closed)
        {
            return false;
        }
        return true;
    }
    #endregion
}
