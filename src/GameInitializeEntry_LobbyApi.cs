/*
 * Loads lobby data after login. If the user has not agreed to the terms, it shows the terms panel
 * and waits until both toggles are on, then sends the agreement. Promotion notices and the task
 * list are fetched in sequence before Done is called. Each request retries after one second on
 * error, showing a subtitle that asks the user to check the network. Results go into the static
 * LobbyResult.
 */
using System.Collections.Generic;
using BlackSurvival.Model;
using Valvador.Http;
using UnityEngine;

public class GameInitializeEntry_LobbyApi : GameInitializeEntryBase
{
	GameObject accessTermsPanel;
	UIToggle toggleAccessTerm;
	UIToggle togglePrivacyPolicy;

	UILabel accessTermsDesc;
	UILabel accessTermsPrivacyPolicyDesc;

	public GameInitializeEntry_LobbyApi ()
	{
		title = LocalizationDB.Dynamic ("게임 정보를 불러오고 있습니다.");
	}

	public override void Start ()
	{
        // The panel and its children are looked up by path under the title scene's UI on every
        // Start. The toggle handlers are added before the terms check, so both branches have them.
        accessTermsPanel = MonoBehaviourInstance<SceneTitle>.Instance.UIPanel.FindChild("Panel_AccessTerms").gameObject;
		toggleAccessTerm = accessTermsPanel.transform.FindChild ("Toggle_AccessTerms").GetComponent<UIToggle> ();
		togglePrivacyPolicy = accessTermsPanel.transform.FindChild ("Toggle_AccessTerms_PrivacyPolicy").GetComponent<UIToggle> ();

		accessTermsDesc = accessTermsPanel.transform.FindChild ("Scroll_AccessTerms_Desc/Table_AccessTerms_Desc/Label_AccessTerms_Desc").GetComponent<UILabel> ();
		accessTermsPrivacyPolicyDesc = accessTermsPanel.transform.FindChild ("Scroll_AccessTerms_PrivacyPolicy_Desc/Table_AccessTerms_PrivacyPolicy_Desc/Label_AccessTerms_PrivacyPolicy_Desc").GetComponent<UILabel> ();

		EventDelegate.Add (toggleAccessTerm.onChange, OnToggle);
		EventDelegate.Add (togglePrivacyPolicy.onChange, OnToggle);

		if (LobbyResult.user.termsAgree) {
			LoadPromotionInfo ();
		} else {
			GameObject bgMain = accessTermsPanel.transform.FindChild ("Bg_AccessTerms_Main").gameObject;

			bgMain.GetComponent<UITexture> ().mainTexture = SingletonMonoBehaviour<AssetBundleManager>.Instance
			.LoadFrom<Texture2D> ("BigSizeUi", "Lobby_BigPop");

			accessTermsDesc.text = LocalizationControl.GetTextData (eTextPath_01.Lobby_LUI, eTextPath_02.Setting_Info, "Terms_Desc");
			accessTermsPrivacyPolicyDesc.text = LocalizationControl.GetTextData (eTextPath_01.Lobby_LUI, eTextPath_02.Setting_Info, "Personal_Desc");

			accessTermsPanel.SetActive (true);
		}
	}

	public void OnToggle()
	{
		// Runs on every change to either toggle; only when both are on does it fade the panel and
		// send the request.
		if (toggleAccessTerm.value == true && togglePrivacyPolicy.value == true) {
			accessTermsPanel.GetComponent<FadeControl>().FadeOut();
			ModifyAccessTerms();
		}
	}

	private void ModifyAccessTerms()
	{
		// Sends the current user fields back with true as the fourth argument; the returned user
		// then replaces the one in LobbyResult.
		HttpRequest request = UserApi.modify(LobbyResult.user.userNum, LobbyResult.user.activeCharacterNum
			, LobbyResult.user.receivePushMsg, true, LobbyResult.user.bgm, LobbyResult.user.soundEffect,
			LobbyResult.user.lastword, LobbyResult.user.watchword, LobbyResult.user.appLanguageCode,
			LobbyResult.user.tutorialProgress);

		RequestDelegate.request(request, (RequestDelegateError err, UserApi.ModifyResult res) => {
			if(err != null) {
				progress.SetSubTitle(LocalizationDB.Dynamic("재시도중, 네트워크 연결을 확인해주세요."));
				DelayCall(this.ModifyAccessTerms);
				return;
			}
			
			LobbyResult.SetUser(res.user);
			LoadPromotionInfo();
		});	
	}

	private void LoadPromotionInfo() {
		RequestDelegate.request(NoticeApi.notice(NoticeType.PROMOTION, LocalizationDB.language), (RequestDelegateError err, NoticeApi.NoticeResult res) => {
			if(err != null) {
				progress.SetSubTitle(LocalizationDB.Dynamic("재시도중, 네트워크 연결을 확인해주세요."));
				DelayCall(this.LoadPromotionInfo);
				return;
			}
			
			// Rebuilt from scratch: a fixed local notice first, then the server's notices, so ids
			// follow list order; with 3 server notices the ids run from 0 (the local one) to 3.
			LobbyResult.promotionNoticeList = new List<Notice>();
			
			LobbyResult.promotionNoticeList.Add(new Notice {
				type = NoticeType.NORMAL,
				smallSizeImage = "Lobby_Promotion_Notice_Small.png"
			});

			LobbyResult.promotionNoticeList.AddRange(res.notices);

			int incr = 0;
			foreach (Notice n in LobbyResult.promotionNoticeList) {
				n.id = incr++;
			}

			LoadTaskList();
		});
	}

	private void LoadTaskList() {
		RequestDelegate.request(ScenarioApi.GetTaskList(), (RequestDelegateError err, ScenarioApi.TaskResult res) => {
			if(err != null) {
				progress.SetSubTitle(LocalizationDB.Dynamic("재시도중, 네트워크 연결을 확인해주세요."));
				DelayCall(this.LoadTaskList);
				return;
			}

			// Last request of this step; Done is called only after the task summaries are stored.
			LobbyResult.taskSummaries = res.tasks;

			Done();
		});	
	}
}
