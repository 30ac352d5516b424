/*
 * Runs the update step of startup. It fetches the server's init data, checks that three localized
 * bundles are listed, and picks the faster of two asset hosts by timing a size request. It then
 * downloads any outdated asset bundles, merges localization text and loads the game database
 * before calling Done. Control passes through callbacks and helper coroutines in the order
 * InitApi, SelectFasterCDN, BeginDownload, Download, OnFinishDownload, MergeL10n, LoadGameDB.
 * Network failures retry after one second, while a missing bundle entry or a recommended update
 * ends in quitting the app.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BlackSurvival.Model;
using Valvador.Http;
using Valvador.Resource;
using UnityEngine;

public class GameInitializeEntry_InitApp : GameInitializeEntryBase
{
	/// <summary>
	/// Parsed init response; assetDownloadUrlBase and assetDownloadUrlAws are the two candidate
	/// hosts, and the private selected URL stays null until SelectFasterCDN calls SetFasterURL.
	/// </summary>
	class InitResult
	{
		string selectedAssetDownloadUrl;
		public string assetDownloadUrlBase;
		public string assetDownloadUrlAws;

		public List<BlackSurvival.Model.AssetBundle> latestAssetBundles;
		public bool updateRecommended;
		public bool serverCheck;
		public string serverCheckMessage;

		public string fallbackUri;

		public void SetFasterURL (string url)
		{
			selectedAssetDownloadUrl = url;
		}

		public string GetAssetDownloadUrlBase ()
		{
			return selectedAssetDownloadUrl;
		}
	}

	/// <summary>
	/// Set only after a response passes every check and cleared by _Reset; DownloadFailed uses it
	/// to choose between resuming at BeginDownload and starting over with InitApi.
	/// </summary>
	InitResult initResult;

	/// <summary>
	/// Static, so the switch to a fallbackUri happens only once per process, even across Reset;
	/// later responses that still carry one go through the normal checks.
	/// </summary>
	static bool isUnderFallback = false;
	/// <summary>
	/// Parallel download count: 1 on devices with fewer than two processors, otherwise 2; Download
	/// lowers it to 1 for the rest of the process after any failed attempt.
	/// </summary>
	static int concurrentDownload = SystemInfo.processorCount < 2 ? 1 : 2;

	public GameInitializeEntry_InitApp ()
	{
		title = LocalizationDB.Dynamic ("업데이트 정보를 확인 중입니다.");

		_Reset ();
	}

	public override void _Reset ()
	{
		initResult = null;
	}

	public override void Start ()
	{
		ArchLogger.Log ("[GameInitializeEntry_InitApp] Init");

		InitApi ();
	}

	private void logCallback (string condition, string stackTrace, LogType logType)
	{
		if (Debug.isDebugBuild == false) {
			return;
		}

		if (logType == LogType.Exception) {
			NGUIDebug.LogString (condition);
			NGUIDebug.LogString (stackTrace);
		} else {
			NGUIDebug.LogString (condition);
		}
	}

	public HttpRequest InitApiRequest ()
	{
		return HttpRequestFactory.Get (ApiConstants.Url ("/init"));
	}

	public void InitApi ()
	{
		// Runs before every attempt, including delayed retries and the rerun against a fallback
		// URL.
		SingletonMonoBehaviour<AssetBundleManager>.Instance.Clear ();

		RequestDelegate.request (this.InitApiRequest (), delegate(RequestDelegateError err, InitResult res) {
			// A response that names a fallbackUri repoints the API base URL and repeats the whole
			// request there; this is checked before the error branch.
			if (res != null && isUnderFallback == false && string.IsNullOrEmpty(res.fallbackUri) == false)
			{
				ApiConstants.SetServerUrl(res.fallbackUri);
				isUnderFallback = true;

				this.InitApi();
				return;
			}

			// On failure a retry subtitle is shown, the failure is logged, and InitApi runs again
			// after one second, with no limit on attempts.
			if (err != null) {
				progress.SetSubTitle(LocalizationDB.Dynamic("업데이트 정보 요청 실패, 재시도중"));
                Singleton<EventLogger>.inst.LogInit(false, err == null ? "AssetBundleInfo Invalid" : err.message);
				DelayCall (this.InitApi);
				return;
			}

            // SoundVoice, TextAtlas and ScenarioText must all be listed. Each is marked as a
            // localized resource in the current LocalizationDB.language. If any is missing, a
            // popup appears whose callback quits the app, and this step goes no further.
            BlackSurvival.Model.AssetBundle SoundVoiceAssetBundle = res.latestAssetBundles.Find(x => x.name.Equals("SoundVoice"));

            if(SoundVoiceAssetBundle == null)
            {
                PopUpControl.inst.Error
                (
                    LocalizationDB.Dynamic("알림"),
                    LocalizationDB.Dynamic("다운로드 가능한 음성팩 정보 요청 실패"),
                    () =>
                    {
                        GameUtil.QuitApplication();
                    }
                );
                return;
            }
            ArchLogger.DebugHighlight("[GameInitializeEntry_InitApp] LocalizationDB.language = " + LocalizationDB.language);
            SoundVoiceAssetBundle.isLocalizedResource = true;
            SoundVoiceAssetBundle.language = LocalizationDB.language.ToString();

            BlackSurvival.Model.AssetBundle textAtlasLocalizedAssetBundle = res.latestAssetBundles.Find (x => x.name.Equals ("TextAtlas"));

			if (textAtlasLocalizedAssetBundle == null)
			{
				PopUpControl.inst.Error
				(
			 		LocalizationDB.Dynamic("알림"),
					LocalizationDB.Dynamic("다운로드 가능한 텍스트이미지팩 정보 요청 실패"),
					() =>
					{
						GameUtil.QuitApplication();
					}
				);
				return;
			}

			textAtlasLocalizedAssetBundle.isLocalizedResource = true;
			textAtlasLocalizedAssetBundle.language = LocalizationDB.language.ToString();

			BlackSurvival.Model.AssetBundle scenarioTextAssetBundle = res.latestAssetBundles.Find(x => x.name.Equals("ScenarioText"));

            if (scenarioTextAssetBundle == null)
            {
                PopUpControl.inst.Alert
                (
                    LocalizationDB.Dynamic("알림"),
                    LocalizationDB.Dynamic("다운로드 가능한 시나리오팩 정보 요청 실패"),
                    () =>
                    {
                        GameUtil.QuitApplication();
                    }
                );
                return;
            }

            scenarioTextAssetBundle.isLocalizedResource = true;
            scenarioTextAssetBundle.language = LocalizationDB.language.ToString();


            progress.SetSubTitle (string.Empty);
			Singleton<EventLogger>.inst.LogInit(true, string.Empty);

            ArchLogger.Log ("[GameInitializeEntry_InitApp] InitApi: Success");

			// Stored only once all three bundle checks have passed.
			initResult = res;

			// When an update is recommended, both popup buttons quit the app, the first after
			// opening the store, so the download path is not reached.
			if (res.updateRecommended) {
				PopUpControl.inst.Open (new SimplePopup (ButtonCountType.TWO, LocalizationDB.Dynamic ("알림"), LocalizationDB.Dynamic ("새로운 버전이 있습니다.\\n업데이트 하시겠습니까?"), "확인", "취소"),
					delegate() {
						GameUtil.OpenStore ();
						GameUtil.QuitApplication (); 
					},
					() => {
						GameUtil.QuitApplication();
					});
			} else {
				helper._Coroutine (SelectFasterCDN(initResult, initResult.assetDownloadUrlBase, initResult.assetDownloadUrlAws));
			}
		});
	}

	IEnumerator SelectFasterCDN(InitResult initRes, string primaryURL, string secondaryURL)
	{
		// The primary host is the default, so any early exit below keeps it.
		initRes.SetFasterURL (primaryURL);

		float timeOut = 5f;

		TimeSpan primaryRTT = TimeSpan.Zero;
		TimeSpan secondaryRTT = TimeSpan.Zero;

		bool isDoneTimer1 = false;
		bool isDoneTimer2 = false;

		GetRountTripTime (initRes, primaryURL, (rtt) => {
			primaryRTT = rtt;
			isDoneTimer1 = true;
		});

		GetRountTripTime (initRes, secondaryURL, (rtt) => {
			secondaryRTT = rtt;
			isDoneTimer2 = true;
		});

		// timeOut is reduced by Time.deltaTime each frame, so it measures about 5 seconds of frame
		// time; on expiry the download starts with the primary host.
		while (isDoneTimer1 == false || isDoneTimer2 == false) {
			timeOut -= Time.deltaTime;

			if (timeOut < 0f) {
				ArchLogger.Error("[CDN - RTT] timeOut");
				BeginDownload (initRes);
				yield break;
			}

			yield return null;
		}

		// The secondary must beat 80% of the primary's time. A 200 ms primary gives a 160 ms bar,
		// so a 150 ms secondary is chosen and a 170 ms one is not. When both report zero, 0 is not
		// below 0 and the primary stays.
		double correctedTime = primaryRTT.TotalMilliseconds * 0.8f;

		ArchLogger.DebugHighlight (string.Format ("[CDN - RTT] VALVADOR : {0} ms / correctedTime : {1} ms", primaryRTT.TotalMilliseconds, correctedTime));
		ArchLogger.DebugHighlight (string.Format ("[CDN - RTT] AWS : {0} ms", secondaryRTT.TotalMilliseconds));

		if (secondaryRTT.TotalMilliseconds < correctedTime) {
			ArchLogger.DebugHighlight ("[CDN - RTT] select : AWS");
			initRes.SetFasterURL (secondaryURL);
			Singleton<EventLogger>.inst.LogSelectCDN ("AWS", Application.systemLanguage.ToString ());
		} else {
			ArchLogger.DebugHighlight ("[CDN - RTT] select : VALVADOR ");
			Singleton<EventLogger>.inst.LogSelectCDN ("VALVADOR", Application.systemLanguage.ToString ());
		}

		BeginDownload (initRes);
	}

	/// <summary>
	/// Times a size request for the first bundle in the list against url, from before the lookup
	/// until the size callback. If that entry cannot be read, it reports TimeSpan.Zero at once.
	/// </summary>
	void GetRountTripTime(InitResult initRes, string url, Action<TimeSpan> callback)
	{
		System.Diagnostics.Stopwatch timer = new System.Diagnostics.Stopwatch ();

		timer.Start ();

		BlackSurvival.Model.AssetBundle largestAB = null;

		try
		{
			largestAB = initRes.latestAssetBundles[0];

		} catch (Exception e) {
			ArchLogger.Error("[GameInitializeEntry_InitApp.GetRountTripTime] error = {0}", e.Message);

			callback(TimeSpan.Zero);
			return;
		}

		AssetBundleSizeChecker sizeChecker = new AssetBundleSizeChecker ();

		sizeChecker.RequestTotalSize (url, new List<BlackSurvival.Model.AssetBundle> () {largestAB}, delegate(long totalSize) {
			timer.Stop();

			callback(timer.Elapsed);
		});
	}

	/// <summary>
	/// A null result from IsUpdateRequired is treated as failure and restarts at InitApi. An empty
	/// list or a total size of zero skips to OnFinishDownload. Otherwise the Download coroutine
	/// starts only after the user confirms a popup, and its other callback quits.
	/// </summary>
	void BeginDownload (InitResult initRes)
	{
		List<BlackSurvival.Model.AssetBundle> downloadAssets = AssetBundles.Instance.IsUpdateRequired (initRes.latestAssetBundles);

		if (downloadAssets == null) {
			ArchLogger.Log ("[GameInitializeEntry_InitApp] Create Donwloader");

			progress.SetSubTitle (LocalizationDB.Dynamic ("업데이트 정보 요청 실패, 재시도중"));
			InitApi ();
			return;
		}

		ArchLogger.Log ("[GameInitializeEntry_InitApp] downloadAssetsCount: {0}", downloadAssets.Count);

		if (downloadAssets.Count == 0) {
			OnFinishDownload (initRes);
			return;
		} else {
			AssetBundleSizeChecker sizeChecker = new AssetBundleSizeChecker ();

			sizeChecker.RequestTotalSize (initRes.GetAssetDownloadUrlBase (), downloadAssets,
				delegate(long totalSize) {
					if (totalSize == 0) {
						OnFinishDownload (initRes);
						return;
					}

					string title = LocalizationDB.Dynamic ("추가 리소스 다운로드를 시작합니다.");

					// A negative size leaves out the size line; for example, 5,242,880 bytes
					// divided by 1024*1024 is shown as 5.00MB.
					if (totalSize > 0) {
						title += string.Format ("\\n\\n{1}: [E82C0C]{0:0.00}MB[-]", totalSize / (1024f * 1024f), LocalizationDB.Dynamic ("전체크기"));
					}

					PopUpControl.inst.CustomSimplePopup (ButtonCountType.ONE, LocalizationDB.Dynamic ("알림"), title, "확인", "취소",
						delegate {
							helper._Coroutine (Download (initRes, downloadAssets, totalSize));
						},
						delegate {
							GameUtil.QuitApplication ();
						});
			});
		}
	}

	/// <summary>
	/// Reuses an AssetBundleDownloader already in the scene, or else creates one on a new
	/// GameObject; DownloadFailed destroys that object, so the next attempt gets a new one.
	/// </summary>
	AssetBundleDownloader CreateDownloader()
	{
		UnityEngine.Object found = UnityEngine.Object.FindObjectOfType (typeof(AssetBundleDownloader));

		if (found != null)
		{
			return found as AssetBundleDownloader;
		}

		GameObject gameObject = new GameObject ("AssetBundleDownloader");
		gameObject.name = "AssetBundleDownloader";

		return gameObject.AddComponent<AssetBundleDownloader> ();
	}

	IEnumerator Download(InitResult result, List<BlackSurvival.Model.AssetBundle> downloadAssets, long totalSize)
	{
		AssetBundleDownloader downloader = CreateDownloader ();

		progress.SetProgressValue (0);

		downloader.Download (result.GetAssetDownloadUrlBase (), downloadAssets, totalSize, concurrentDownload);

		float beginTime = Time.time;

		// States up to Downloading count as still running; any later state ends the wait, and only
		// Complete counts as success.
		while (downloader.State <= AssetBundleDownloader.States.Downloading) {
			yield return null;
		}

		if (downloader.State != AssetBundleDownloader.States.Complete) {
			// Because the field is static, every later attempt in this process downloads one
			// bundle at a time.
			concurrentDownload = 1;

			DownloadFailed (downloader, downloadAssets.Count);
			yield break;
		}

		Singleton<EventLogger>.inst.LogAssetBundleDownload(true, downloadAssets.Count, string.Empty);

		ArchLogger.DebugHighlight ("Time: {0}", Time.time - beginTime);

		OnFinishDownload (result);
	}

	void OnFinishDownload(InitResult result)
	{
		// The bundle manager gets the new list before MergeL10n, which looks up the L10n bundle's
		// path through it.
		SingletonMonoBehaviour<AssetBundleManager>.Instance.InputLatestAssetBundles (result.latestAssetBundles);

        MonoBehaviourInstance<SoundLoader>.inst.LoadBanks();

		helper._Coroutine (MergeL10n (result));
	}

	IEnumerator MergeL10n(InitResult result)
	{
		string csvPath = SingletonMonoBehaviour<AssetBundleManager>.Instance.GetAssetFullPath ("L10n");
		string csvData = string.Empty;

		// A missing path, a read error (only logged) or empty content all skip the merge.
		if (csvPath.Length > 0) {
			try
			{
				csvData = ArchFileHandler.ReadFile (csvPath);
			}
			catch (Exception e) 
			{
				ArchLogger.Error (e.Message);
			}
		}

		if (csvData.Length > 0) {
			progress.SetSubTitle (LocalizationDB.Dynamic ("텍스트 정보를 업데이트하고 있습니다."));

			// Leaves the new subtitle on screen for 0.3 seconds before merging.
			yield return new WaitForSeconds (0.3f);

			LocalizationDB.Merge (csvData);
		}

		// Waits until isMerging clears, even when nothing was merged this time.
		while (LocalizationDB.isMerging) {
			yield return null;
		}

		helper._Coroutine (LoadGameDB());
	}

	IEnumerator LoadGameDB()
	{
		SingletonMonoBehaviour<GameDBLoader>.Instance.Load ();

		while (SingletonMonoBehaviour<GameDBLoader>.Instance.isInitialized == false) {
			yield return null;
		}

		// Done is called only after the database reports initialized and one more frame has ended.
		yield return new WaitForEndOfFrame ();

		Done ();
	}

	/// <summary>
	/// The popup callback destroys the downloader, sets progress to full and resumes from
	/// BeginDownload with the stored init data, or from InitApi if none is stored. Meanwhile the
	/// first recorded exception, or else the downloader state, is logged as the cause.
	/// </summary>
	void DownloadFailed(AssetBundleDownloader downloader, int assetCount)
	{
		ArchLogger.Log ("[GameInitializeEntry_InitApp] Fail: " + downloader.State.ToString());

		PopUpControl.inst.Error (LocalizationDB.Dynamic ("알림"), LocalizationDB.Dynamic ("리소스 다운로드에 실패했습니다.\\n네트워크 연결을 확인해주세요."),
			() => {
				UnityEngine.Object.Destroy (downloader.gameObject);
				progress.SetProgressValue (1);

				if (initResult != null) {
					BeginDownload (initResult);
				} else {
					InitApi ();
				}
		});

		string cause = downloader.State.ToString ();

		if (downloader.Exceptions != null && downloader.Exceptions.Count > 0) {
			cause = downloader.Exceptions [0].ToString ();

			ArchLogger.Log ("[init] failed to download assetBundle");
			foreach (var e in downloader.Exceptions) {
				if (e != null) {
					ArchLogger.Log ("Causes: " + e.ToString ());
				}
			}
		}

		Singleton<EventLogger>.inst.LogAssetBundleDownload(false, assetCount, cause);
	}
}
