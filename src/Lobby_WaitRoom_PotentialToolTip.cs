/*
 * Fills the tooltip's name and description from the current user's potential each time the object
 * is enabled.
 */
using UnityEngine;

public class Lobby_WaitRoom_PotentialToolTip : MonoBehaviour
{
    #region Public Field
    public UILabel name;
    public UILabel desc;
    #endregion Public Field

    #region Private Method
    private void OnEnable()
    {
        name.text = LobbyResult.user.potential.GetName();
        desc.text = LobbyResult.user.potential.GetDesc();
    }
    #endregion Private Method

}
