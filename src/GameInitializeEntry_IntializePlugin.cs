/*
 * Startup step that sets up third-party services once per process: it finds or creates helper
 * objects by name, initializes several singleton services and ads, and completes when the Facebook
 * SDK is ready.
 */
using UnityEngine;
using Valvador.Http;
using BlackSurvival;
using FMOD.Studio;
using System;
using Facebook.Unity;
using Facebook;

public class GameInitializeEntry_IntializePlugin : GameInitializeEntryBase {
	public static bool IsInitialized;

	public GameInitializeEntry_IntializePlugin () {
		title = LocalizationDB.Dynamic("게임을 초기화하고 있습니다.");
	}

	/// <summary>
	/// Uses an existing scene object with that name, or else instantiates the prefab of the same
	/// name from Resources/PoolPrefab; the callback is told which of the two happened.
	/// </summary>
	void Bind(string objectName, Action<bool, GameObject> callback = null) {
		GameObject gameObject = GameObject.Find(objectName);
		bool found = true;

		if (gameObject == null) {
			gameObject = UnityEngine.Object.Instantiate(Resources.Load("PoolPrefab/" + objectName)) as GameObject;
			gameObject.name = objectName;
			found = false;
		}

		if (callback != null) {
			callback.Invoke(found, gameObject);
		}
	}

	public override void Start() {
		// The static flag makes every later run of this step finish at once.
		if (IsInitialized) {
			Done();
			return;
		}

		IsInitialized = true;

		string name = "SoundLoader";

		Bind(name, (found, gameObject) => {
			if (!found) {
				FMOD.Studio.UnityUtil.ForceLoadLowLevelBinary();
			}
		});

		Bind("BadWordController");
		Bind("IRV_Object");
		Bind("CrashlyticsInit");
		Bind("FabricInit");

		Singleton<ArchFabric>.inst.init();

		Singleton<HelpShiftObject>.inst.Init();

		if (AdManager.inst.Init())
		{
			AdManager.inst.Fetch();
		}

		// Done is called either here, when the SDK is already up, or from InitCallBack, and only
		// when FB.IsInitialized is true.
		if(!FB.IsInitialized)
		{
			// Initialize the Facebook SDK
			FB.Init(InitCallBack, OnHideUnity);
		}
		else
		{
			FB.ActivateApp();
			Done();
		}		
	}	

	private void OnHideUnity(bool isUnityShown)
	{
		// Stops game time while the SDK hides the game and restores it when the game is shown
		// again.
		Time.timeScale = isUnityShown ? 1 : 0;
	}

	private void InitCallBack()
	{
		if (FB.IsInitialized)
		{
			// Signal an app activation App Event
			FB.ActivateApp();
			Done();
		}
	}


}
