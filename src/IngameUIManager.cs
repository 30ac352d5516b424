/*
 * Shows and hides the in-game overlays: the reconnect countdown, a Wi-Fi quality indicator, skill
 * casting and hacking progress panels, tooltips, the loading panel and the character info popup.
 * Most methods forward straight to a panel held in an inspector field or reached through a static
 * instance. The reconnect and Wi-Fi methods log an error and return when their field is
 * unassigned. Hacking instead reads the play mode, night state and player field type from the
 * global game instance to pick its timing and message.
 */
using UnityEngine;

public class IngameUIManager : MonoBehaviourInstance<IngameUIManager>
{
    public IngameReconnectUIControl ingameReconnectUIControl;
    public GameObject               ingameWifiQualityCheck;

    public PanelSkillCasting        panelSkillCasting;
    public PanelHacking             panelHacking;
    public PanelTooltip             panelTooltip;

    protected override void _Awake()
    {
        if(GlobalData.IsLoadedScene(SceneName.Observer))
        {
            return;
        }
        
    }

    /// <summary>
    /// The start time is set before activation so the first Update after activation already counts
    /// down from startTime rather than from a leftover value.
    /// </summary>
    public void ShowReconnectUI(int startTime)
    {
        if(null == ingameReconnectUIControl)
        {
            Debug.LogError("[IngameUIManager] Failed to get ingameReconnectUIControl");
            return;
        }

        this.ingameReconnectUIControl.setStartTime(startTime);
        this.ingameReconnectUIControl.gameObject.SetActive(true);
    }


    public void HideReconnectUI()
    {
        if(null == ingameReconnectUIControl)
        {
            Debug.LogError("[IngameUIManager] Failed to get ingameReconnectUIControl");
            return;
        }

        ingameReconnectUIControl.gameObject.SetActive(false);
    }


    /// <summary>
    /// ingameWifiQualityCheck is already a GameObject, so .gameObject here refers to the same
    /// object.
    /// </summary>
    public void ShowWifiQualityUI()
    {
        if (null == ingameWifiQualityCheck)
        {
            Debug.LogError("[IngameUIManager] Failed to get ingameWifiQualityCheck");
            return;
        }

        ingameWifiQualityCheck.gameObject.SetActive(true);
    }


    public void HideWifiQualityUI()
    {
        if (null == ingameWifiQualityCheck)
        {
            Debug.LogError("[IngameUIManager] Failed to get ingameWifiQualityCheck");
            return;
        }

        ingameWifiQualityCheck.gameObject.SetActive(false);
    }

    /// <summary>
    /// All arguments, including the callback and the force-cancel flag, go straight to the casting
    /// panel, which decides when the callback runs.
    /// </summary>
    public void ShowCastingUI(float castingTime, string icon, string text, System.Action callback, bool enableForceCancel = false)
    {
        panelSkillCasting.StartProgress(castingTime, icon, text, callback, enableForceCancel);
    }

    /// <summary>
    /// Calls ForceCancel on the casting panel, whereas HideCastingUI calls Hide.
    /// </summary>
    public void ForceHideCastingUI()
    {
        panelSkillCasting.ForceCancel();
    }

    public void HideCastingUI()
    {
        panelSkillCasting.Hide();
    }

    //Hacking

    public void ShowHackingUI(System.Action callback)
    {
        bool isNight = Ingame.inst.game.IsNight;
        int fieldType = Ingame.inst.player.currentFieldType;

        // The warning message key and warning time depend on both play mode and night state, while
        // the casting time depends on play mode alone.
        string messageKey = PlayModeExtension.GetHackingWarningMessage(Ingame.inst.game.PlayMode, isNight);
        
        panelHacking.StartProgress(PlayModeExtension.GetHackingCastingTime(Ingame.inst.game.PlayMode), PlayModeExtension.GetHackingWarningTime(Ingame.inst.game.PlayMode, isNight), Ingame.inst.game.IsNight, messageKey, fieldType, callback);
    }

    public void HideHackingUI(bool isShowActionLog)
    {
        panelHacking.CancelHacking(isShowActionLog);
    }

    /// <summary>
    /// The panel takes the position first and the description second, the reverse of this method's
    /// parameter order.
    /// </summary>
    public void ShowTooltip(string desc, Vector2 position, float duration, PanelTooltip.ArrowDirection arrowDirection)
    {
        panelTooltip.ShowTooltip(position, desc, duration, arrowDirection);
    }

    public void HideTooltip()
    {
        panelTooltip.Hide();
    }

    public void OpenLoading()
    {
        Ingame_Panel<IngameLoading>.inst.open();
    }

    public void CloseLoading()
    {
        Ingame_Panel<IngameLoading>.inst.close();
    }

    #region 캐릭터창 (인게임 UI 머지)
    /// <summary>
    /// Does nothing when no character info panel instance exists.
    /// </summary>
    public void OpenCharInfo()
    {
        if(null != Ingame_Panel<Ingame_CharInfo>.inst)
            Ingame_Panel<Ingame_CharInfo>.inst.openPopup();
    }

    public void CloseCharInfo()
    {
        if(null != Ingame_Panel<Ingame_CharInfo>.inst)
            Ingame_Panel<Ingame_CharInfo>.inst.close();
    }
    #endregion

    #region 인게임
    /// <summary>
    /// When the main close collider is active, closing goes through its click handler instead of
    /// the given panel; otherwise a warning is logged and the panel is closed directly.
    /// </summary>
    public void CloseIngamePanel(Ingame_Panel_Interface panel)
    {
        if (MonoBehaviourInstance<Ingame_MainCollider>.inst.isActiveAndEnabled)
        {
            MonoBehaviourInstance<Ingame_MainCollider>.inst.OnClickCloseCollider();
        }
        else
        {
            ArchLogger.Warning("[IngameUIManager.CloseIngamePanel] ingame_MainColiider is deactive");
            panel.close();
        }
    }
    #endregion
}
