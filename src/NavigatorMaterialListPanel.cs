/*
 * Opens and closes the material list popup around a FadeControl on listObject. The status field
 * tracks Closed, Closing and Opened. Open refuses while a fade runs or the panel is not Closed,
 * while OpenForced always proceeds. Both start WaitingFade, which waits out any close in progress
 * before marking the panel Opened. Close runs WaitClose, which fades out and marks the panel
 * Closed only in the fade-out callback.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class NavigatorMaterialListPanel : MonoBehaviour {
    enum Status {
        None,
        Closed,
        Closing,
        Opened,
    }

    public NavigatorMaterialList materialList;
    Status status = Status.Closed;
    public GameObject listObject;

    void Awake() {

    }

    public void UpdateMaterials(NavigatorRecipe recipe) {
        materialList.UpdateMaterials(recipe);

    }

    public void UpdateCurrentMap() {
        materialList.UpdateCurrentMap();
    }

    public void Open() {
        if(!IsOpenable()) {
            return;
        }
        materialList.gameObject.SetActive(true);
        StartCoroutine(WaitingFade(status));
    }

    bool IsFading() {
        if(listObject.GetComponent<FadeControl>() && listObject.GetComponent<FadeControl>().IsFading) {
            return true;
        }
        return false;
    }

    public bool IsOpened() {
        if(status == Status.Opened) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Unlike Open, this ignores the current status and fade, so it reopens an already open or
    /// closing panel.
    /// </summary>
    public void OpenForced() {
        materialList.gameObject.SetActive(true);
        StartCoroutine(WaitingFade(status));
    }

    IEnumerator WaitingFade(Status status) {
        // Waiting while Closing lets a pending WaitClose finish its fade-out before the panel is
        // marked Opened again.
        while(this.status == Status.Closing) {
            yield return null;
        }
        // Status becomes Opened before any running fade ends; listObject is re-activated only if a
        // fade was in progress.
        this.status = Status.Opened;
        if(listObject.GetComponent<FadeControl>().IsFading) {
            while(listObject.GetComponent<FadeControl>().IsFading) {
                yield return null;
            }
            listObject.SetActive(true);
        }
    }

    public void Close() {
        // Close is skipped only when already Closed, so a second Close while Closing starts
        // another WaitClose.
        if(status != Status.Closed) {
            StartCoroutine(WaitClose());
        }
    }

    IEnumerator WaitClose() {
        // Marking Closing first holds any WaitingFade until this close completes.
        status = Status.Closing;
        while(listObject.GetComponent<FadeControl>().IsFading) {
            yield return null;
        }
        listObject.GetComponent<FadeControl>().FadeOut(() => {
            listObject.GetComponent<FadeControl>().DeActivePopUp();
            // Closed is set only once the fade-out has finished and the popup is deactivated.
            status = Status.Closed;
        });
    }

    bool IsOpenable() {
        if(listObject.GetComponent<FadeControl>().isFading) {
            return false;
        }
        if(status != Status.Closed) {
            return false;
        }
        return true;
    }
}
