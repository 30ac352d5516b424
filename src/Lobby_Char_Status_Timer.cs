/*
 * Refreshes time-dependent character status UI once per second on whichever lobby screens are
 * currently active. StartCharStatusTimer schedules RefreshLobbyResultCharDataAndPanelUIData
 * through Unity's name-based InvokeRepeating, and CloseCharStatusTimer cancels it by the same
 * method name, so the strings must match the method name.
 */
using UnityEngine;

public class Lobby_Char_Status_Timer : MonoBehaviourInstance<Lobby_Char_Status_Timer>
{
    // 최소 단위 1초.
    private const long CHECK_TIME_UNIT = 1L;

    public void StartCharStatusTimer()
    {
        // First refresh runs after one second, then every second.
        InvokeRepeating("RefreshLobbyResultCharDataAndPanelUIData", 1f, 1f);
    }

    public void CloseCharStatusTimer()
    {
        CancelInvoke("RefreshLobbyResultCharDataAndPanelUIData");
    }
    
    /// <summary>
    /// 1초당 Character Status 정보 변경.
    /// </summary>
    void RefreshLobbyResultCharDataAndPanelUIData()
    {
        // Main picture frame refreshes only when LayerControl holds no open layers, so the main
        // screen is uncovered.
        if (Lobby_Main.Instance != null && Lobby_Main.Instance.gameObject.activeSelf && MonoBehaviourInstance<LayerControl>.Instance.layerList.Count == 0)
            MonoBehaviourInstance<Lobby_UIData_Refresher>.Instance.RefreshUIDataEnterCharPicFrameInMainPerSecond();
        if (Lobby_Select_Character.Instance != null && Lobby_Select_Character.Instance.gameObject.activeSelf)
            MonoBehaviourInstance<Lobby_UIData_Refresher>.Instance.RefreshUIDataSelectCharListInSelectCharPerSecond();
        // Each tab refresh also requires its own sub-view to be active.
        if (Lobby_Tab_Character.Instance != null && Lobby_Tab_Character.Instance.gameObject.activeSelf && Lobby_Tab_Character_PicFrame.Instance.gameObject.activeSelf)
            MonoBehaviourInstance<Lobby_UIData_Refresher>.Instance.RefreshUIDataSelectedCharPicFrameInCharacterStatusPerSecond();
        if (Lobby_Tab_Character.Instance != null && Lobby_Tab_Character.Instance.gameObject.activeSelf && Lobby_Tab_Character_Status.Instance.gameObject.activeSelf)
            MonoBehaviourInstance<Lobby_UIData_Refresher>.Instance.RefreshUIDataSelectedCharStatusInCharacterStatusPerSecond();
    }
}
