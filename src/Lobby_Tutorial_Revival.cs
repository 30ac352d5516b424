/*
 * Runs the lobby tutorial that walks the player through a free revival of the character they
 * entered with. It uses three entries and triggers when that character is DEAD or RECOVERING.
 * Unlike Mail and Record, the ending does not come from a tap. It comes from the recovery
 * animation's finished callback, which closes the overlay and clears the tutorial.
 */
using BlackSurvival.Model;
using UnityEngine;

public class Lobby_Tutorial_Revival : Lobby_Tutorial, Lobby_Tutorial_Interface
{
    private Lobby_Tutorial_Manager manager;

    public Lobby_Tutorial_Revival(Lobby_Tutorial_Manager manager)
    {
        sortingNumber = 3;
        clearNumber = 3;
        this.manager = manager;
    }

    public void SetEntry()
    {
        tutorialEntries.AddEntry(1, () =>
        {
            MonoBehaviourInstance<BackKeyControl>.inst.ignoreBackKey = true;
            manager.alphaMask.SetMask(MaskScale.Frame, MaskPosition.Frame, true);
            manager.touchCollider.SetTouchCollider(ColliderScale.Frame, new UnityEngine.Vector2(0f, 0f));
            manager.arrow.SetArrow(new UnityEngine.Vector2(0f, 0f), Lobby_Arrow.Direction.Down);
        }, LobbyTouchPoint.Basic);

        tutorialEntries.AddEntry(2, () =>
        {
            // The entered character's class is selected before the panel request, so the callback
            // below can play that character's select voice.
            LobbyResult.SetSelctedCharByCharClass(LobbyResult.enterChar.characterClass);
            MonoBehaviourInstance<LayerControl>.inst.SetCallbackOnfinished_Ani_Show(() =>
            {
                SoundManager.Instance.PlaySoundVoice_Character(LobbyResult.selectedChar.characterClass, SoundTotalSituation.SELECT);
                manager.alphaMask.SetMask(MaskScale.SmallButton, MaskPosition.Revival, true);
                manager.touchCollider.SetTouchCollider(ColliderScale.SmallButon, new UnityEngine.Vector2(201f, -180f));
                manager.arrow.SetArrow(new UnityEngine.Vector2(201f, -180f), Lobby_Arrow.Direction.Down);
            });
            // After the panel has appeared, the callback points the mask, collider and arrow at
            // the revival button at (201, -180).
            MonoBehaviourInstance<Lobby_Request_Manager>.Instance.GetEnterCharAndShowPanel();
       
        }, LobbyTouchPoint.Basic);

        tutorialEntries.AddEntry(3, () =>
        {
            MonoBehaviourInstance<BackKeyControl>.inst.ignoreBackKey = false;
            // Clear_3 is registered before the recovery starts, so the tutorial ends when the
            // animation finishes. Closing the collider means no tap can advance the tutorial while
            // it plays.
            Lobby_Ani_Recover.Instance.SetFisnishedCallback(Clear_3);
            manager.touchCollider.Close();
            Lobby_Tab_Character_Status.Instance.Selected_Recovery_Prdouct_Status = Lobby_Tab_Character_Status.RecoverProductStatus.Revival_Free;
            Lobby_Tab_Character_Status.Instance.OnClickRecoveryPopUpYes();
           
        }, LobbyTouchPoint.Basic);

    }

    private void Clear_3()
    {
        manager.Close();
        this.Clear();
    }

    public void NextEntry()
    {
        tutorialEntries.ExecuteEntry();
    }

    public void Clear()
    {

        // Passes RequestProgress to ClearTutorial as its callback. Mail and Record instead call
        // RequestProgress from their final entry.
        ClearTutorial(manager.RequestProgress);
    }

    public bool IsTrigger()
    {

        if (!this.isCleared)
        {
            if (LobbyResult.enterChar == null)
            {
                ArchLogger.Error("[Lobby_Tuto_Revival] Trigger : enterChar is null");
                return false;
            }

            // A null enterChar logs an error and returns false. Any status other than DEAD or
            // RECOVERING does not trigger.
            if (LobbyResult.enterChar.characterStatus == CharacterStatus.DEAD || LobbyResult.enterChar.characterStatus == CharacterStatus.RECOVERING)
            {
                return true;
            }
        }
        return false;

    }
}
