/*
 * Startup step that checks for a known cheat process; on a match it reports the process name to
 * the server and the event log, and completes only when the error popup is dismissed.
 */
using BlackSurvival.Model;
using Valvador.Http;
using UnityEngine;

public class GameInitializeEntry_HackingDetection : GameInitializeEntryBase
{
	public override void Start ()
	{
		string detectedProcessName = string.Empty;

		if (ArchHackProcessDetector.check (out detectedProcessName)) {
			RequestDelegate.request<UserApi.usehackResult> (UserApi.usehack (LobbyResult.user.userNum, detectedProcessName), null);

			Singleton<EventLogger>.inst.LogAbuse (detectedProcessName, "title");

			PopUpControl.inst.Error (LocalizationDB.Dynamic ("알림"), ArchHackProcessDetector.popupMessage, new EventDelegate.Callback (Done));
		} else {
			// This is not a hack
			Done ();
		}
	}
}
