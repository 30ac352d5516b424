/*
 * Shows one button per combat stance with that stance's rates, and keeps exactly one button
 * highlighted to match the character's current stance. Button texts are filled once at wake, and
 * the highlight is set again on every open. A click sends a change request through the socket when
 * one exists and updates the highlight only after the callback reports success; with no socket,
 * the change is applied locally at once.
 */
using BlackSurvival.Model;
using System.Collections.Generic;
using UnityEngine;

public class Ingame_Stance : Ingame_Panel<Ingame_Stance>
{
    public List<CharacterStanceButton> stanceButtons;

    private BlackSurvival.Model.CharacterStance selectedStance;

    protected override void _Awake()
    {
        SetOption(Options.Closable);
        InitProperties();
    }

    protected override void OnOpen()
    {
        selectedStance = Ingame.inst.player.fieldCharacter.characterStance;
        SetStance(selectedStance);
    }

    private void InitProperties()
    {
        foreach (var button in stanceButtons)
        {
            // The button's stance enum is cast to int and used as the key for the stance data
            // lookup.
            var data = GameDB.battle.GetStanceData((int)button.stance);
            button.SetDesc(data.offenceRate, data.deffenceRate, data.findEnemyRate, data.befindEnemyRate, data.itemFindRate);
        }
    }

    public void OnClickChangeStance(BlackSurvival.Model.CharacterStance clickedStance)
    {
        // Clicks during a fade are dropped, so no change request or offence/defence snapshot is
        // made.
        if (isFading)
        {
            return;
        }
        // The offence and defence snapshot is taken before the request is sent, so it is recorded
        // even if the server later rejects the change.
        Ingame_Panel<EffectManager>.inst.SetPointBeforeChangeStance(Ingame.inst.player.fieldCharacter.CharacterOffence, Ingame.inst.player.fieldCharacter.CharacterDefence);
        if (Ingame_Socket.Instance != null)
        {
            Ingame_Socket.Instance.StartChangeStance(clickedStance, result =>
            {
                // On failure nothing changes: the old highlight stays and the collider stays open.
                if (result)
                {
                    SetStance(clickedStance);
                    MonoBehaviourInstance<Ingame_MainCollider>.Instance.Close();
                }
            });
        }
        else
        {
            SetStance(clickedStance);
            MonoBehaviourInstance<Ingame_MainCollider>.Instance.Close();
        }
    }

    private void SetStance(BlackSurvival.Model.CharacterStance selectedStance)
    {
        this.selectedStance = selectedStance;
        // Every button is visited, so any earlier highlight is cancelled and each button matching
        // the stance is selected.
        foreach(var stanceButton in stanceButtons)
        {
            if (stanceButton.stance == selectedStance)
            {
                stanceButton.Select();
            }
            else
            {
                stanceButton.Cancel();
            }
        }
    }
}
