/*
 * Keeps a registry of in-game panels and applies open, close and query operations across it.
 * Panels add themselves when their Awake runs and remove themselves when destroyed, so the list
 * holds the live panels. The manager only walks the list and forwards to each panel's own open,
 * close or fade-finished method, and those methods' guards decide whether anything changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IngamePanelManager : Singleton<IngamePanelManager>
{
    public List<Ingame_Panel_Interface> panelList;
    
    public IngamePanelManager()
    {
        // Created in the constructor so addPanel works as soon as the singleton exists.
        panelList = new List<Ingame_Panel_Interface>();
    }
    
    public void addPanel( Ingame_Panel_Interface ingamePanel )
    {
        panelList.Add( ingamePanel );
    }
    
    public void removePanel( Ingame_Panel_Interface ingamePanel )
    {
        panelList.Remove( ingamePanel );
    }
    
    /// <summary>
    /// Returns the live list itself, so a caller that adds or removes through it changes the
    /// registry.
    /// </summary>
    public List<Ingame_Panel_Interface> getPanels()
    {
        return panelList;
    }
    
    public void findPanel( Predicate<Ingame_Panel_Interface> predicate, Action<Ingame_Panel_Interface> callback )
    {
        // List.Find returns the first match or null; the callback runs only when there is both a
        // match and a callback.
        Ingame_Panel_Interface foundItem = panelList.Find( predicate );
        if ( foundItem != null && callback != null )callback( foundItem );
    }
    
    public void openPopupPanel( Ingame_Panel_Interface targetPanel )
    {
        // Matches by reference and goes through openPopup, which also checks availability and
        // raises the main collider for closable panels.
        findPanel( delegate(Ingame_Panel_Interface panel) {
            return panel == targetPanel;
        }, delegate(Ingame_Panel_Interface target) {
            target.openPopup();
        });
    }
    
    public void openPanel( Ingame_Panel_Interface targetPanel )
    {
        // Every entry equal to targetPanel is opened; a duplicate entry is harmless because open
        // returns early once the panel is marked opened.
        foreach (Ingame_Panel_Interface panel in panelList)
        {
            if ( panel == targetPanel )
            {
                panel.open();
            }
        }
    }
    
    public void openAllStaticPanel()
    {
        foreach (Ingame_Panel_Interface panel in panelList)
        {
            if ( panel.IsStaticPanel() )
            {
                panel.open();
            }
        }
    }
    
    public bool IsExistBlockPanel()
    {
        // Returns true at the first panel that is closable, currently opened and flagged to block
        // the back event; an empty list gives false.
        foreach (Ingame_Panel_Interface panel in panelList)
        {
            if ( panel.IsClosable() && panel.IsOpened() && panel.IsBlockBackEvent() )
            {
                return true;
            }
        }
        return false;
    }
    
    public void closeOpenedPanel()
    {
        foreach (Ingame_Panel_Interface panel in panelList)
        {
            if ( panel.IsClosable() && panel.IsOpened() )
            {
                panel.close();
            }
        }
    }
    
    public void closePanel( Ingame_Panel_Interface targetPanel )
    {
        foreach (Ingame_Panel_Interface panel in panelList)
        {
            if ( panel == targetPanel )
            {
                panel.close();
            }
        }
    }
    
    public void closeAll()
    {
        // Tests alpha instead of IsOpened, so any visible panel gets close, closable or not; close
        // still does nothing for a panel not marked opened.
        foreach (Ingame_Panel_Interface panel in panelList)
        {
            if ( panel.getAlpha() > 0f )panel.close();
        }
    }
    
    public void closeAllPopupPanel()
    {
        foreach (Ingame_Panel_Interface panel in panelList)
        {
            if ( panel.IsClosable() && panel.getAlpha() > 0.0f )panel.close();
        }
    }
    
    public void deactiveAllPopupPanel()
    {
        // Calls the fade-out finish handler directly and skips close with its OnClose and tween:
        // each closable panel is marked closed, set to alpha 0 and deactivated at once, even if it
        // was not open.
        foreach (Ingame_Panel_Interface panel in panelList)
        {
            if ( panel.IsClosable() )panel.onfinishedFadeOut();
        }
    }
}
