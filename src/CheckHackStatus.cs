/*
 * Drives the hacking screen's two Animators, on this object and on its Hacking child, from a Dead
 * flag set by SetDeadStatus. CheckDead pushes the flag to both, then either ends the game as a
 * loss or asks the socket to pass the code. PasscodeEnter restores play mode and closes the hack
 * scene.
 */
using UnityEngine;

public class CheckHackStatus : MonoBehaviour {

	Animator	HackCam;
	Animator	HackObj;
	Transform	ThisTransform;

	bool		DeadStatus;

	void Awake () {
		ThisTransform = transform;

		HackCam = ThisTransform.GetComponent<Animator>();
		HackObj = ThisTransform.FindChild("Hacking").GetComponent<Animator>();
	}

	void CheckDead () {
		HackCam.SetBool("Dead", DeadStatus);
		HackObj.SetBool("Dead", DeadStatus);

		if(DeadStatus){
			GlobalData.ModeStatus = GameMode.PLAYING;
            Ingame_Panel<GameOverEffect>.inst.GameLose();
		}
		else {
			if(Ingame_Socket.Instance!= null){
				Ingame_Socket.Instance.AllKillPassCode ();
			}
		}
	} 

	public void SetDeadStatus( bool flag ){
		DeadStatus = flag;
	}

	void PasscodeEnter () {
		GlobalData.ModeStatus = GameMode.PLAYING;

		if (Ingame_Socket.Instance != null) {
			Ingame_Socket.Instance.DestroyHackScene (true);
		}
	}

	public void HideHackingAnimation () {
		ArchLogger.Debug( "[OnClick] Cancel hackin animation" ); 

		HackCam.Stop();
		HackObj.Stop();

		gameObject.SetActive( false );
	}

}
