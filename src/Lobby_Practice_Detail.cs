using UnityEngine;
using System.Collections.Generic;
using BlackSurvival.Model;
using System;

public class Lobby_Practice_Detail : Lobby_Panel_Parent{

	// Singleton
	private static Lobby_Practice_Detail instance;
	public static Lobby_Practice_Detail Instance {
		get  {
			return instance;
		}
		set  {
			instance = value;
		}
	}
	

	// 3-Node가 들어갈 상위 오브젝트입니다.
	private GameObject actSummaryUI;

	// 선택된 3-Node Class
	private PracticeList selectedActSummary;

	//선택된 training 타입트
	private ActType selectedActType;
	
	// 선택된 Task 정보
	private TaskInfo selectedTask;

	//상세 텍스트, 버튼 이미지를 받아올 상위건덕지
	private Transform uiPartDetail;

	//보상을 받아올 상위건덕지야
	private GameObject reward;

	//보상이 없을 때 불러올 파괴탄
	private UILabel noneReward;
	
	//상세 타이틀 제목
	private UILabel titleTask;
	
	//상세 설명을 불러올 라벨
	private UILabel descTask;
	
	//상세 목표를 불러올 라벨
	private UILabel descTaskGoal;
	
	//상세 보상 골드를 불러올 라벨
	private UILabel rewardTaskGold;
	
	//상세 보상 젬을 불러올 라벨
	private UILabel rewardTaskGem;
	
	//상세 보상 XP를 불러올 라벨
	private UILabel rewardTaskXP;
	
	//UI 이미지
	private UISprite scenarioImg;

	//접기/숨기기 버튼 SPR
	private UISprite sprComplate;

	//플레이 가능 여부 표시줄
	private UILabel playableTask;

	//네비게이션 타이틀 타이틀을 후손..
	private UILabel uiTitle;

	// 시나리오 칸에 들어갈 시나리오 정보를 담는 클래스
	private ScenarioInfo scenario;

	//일단은 고정값으로 줄께..
	public int taskNumForTest = 10101;
	
	public enum ScenarioMode{Tutorial,Practice}
	private ScenarioMode mode;

	private static Dictionary<string, int> switchStringInOnClickPracticeDetail;

	public void InitConnectObject() {
		actSummaryUI = transform.FindChild("UIPart_Pracitce_Summary").gameObject;
		uiPartDetail = transform.FindChild("UIPart_Practice_Detail");
		noneReward = uiPartDetail.FindChild("Label_None_Reward").GetComponent<UILabel>();
		titleTask = uiPartDetail.FindChild("Label_Title").GetComponent<UILabel>();
		descTask = uiPartDetail.FindChild("Label_Desc").GetComponent<UILabel>();
		descTaskGoal = uiPartDetail.FindChild("Label_Desc_Goal").GetComponent<UILabel>();
		reward = uiPartDetail.FindChild("Obj_Practice_Rward").gameObject;
		rewardTaskGold = reward.transform.FindChild("Label_Reward_Gold").GetComponent<UILabel>();
		rewardTaskGem = reward.transform.FindChild("Label_Reward_Gem").GetComponent<UILabel>();
		rewardTaskXP = reward.transform.FindChild("Label_Reward_XP").GetComponent<UILabel>();
		playableTask = uiPartDetail.FindChild("Label_Playable").GetComponent<UILabel>();
		
		selectedActSummary = new PracticeList(actSummaryUI.transform,0); 
		uiTitle = transform.FindChild("Label_Practice_Title").GetComponent<UILabel>();
		scenarioImg = GameUtil.Bind<UISprite>(transform, "Content_Tutorial_0/Bg_Click_Practice");
		sprComplate = GameUtil.Bind<UISprite>(transform, "Content_Tutorial_0/Spr_Pracitce_Complate");
	}

	public PracticeList Selected_ActSummary{
		get{return selectedActSummary;}
		set{selectedActSummary = value;}
	}

	public ActType Selected_Act_Type{
		get{return selectedActType;}
		set{selectedActType = value;}
	}

	public void SetStatus(ScenarioInfo scenario) {
		uiTitle.text = scenario.sceneName;
		uiTitle.text = uiTitle.text.Replace ('\n', ' ');
		GlobalData.LobbyStartStatus = LobbyStatusAtStartScene.DEFAULT;

		SetScenario (scenario);
	}

	public void SetPlayMode(ScenarioMode mode) {
		this.mode = mode;
	}
	
	private void SetActSummary(PracticeList actSummary) {
		selectedActSummary.SetTutorialAct(actSummary.GetActSummary());
		selectedActSummary.SetTutorialProgressAndCommplateIcon(actSummary.GetActSummary().cleared);
		selectedActSummary.SetTutorialLockStatus(actSummary.GetActSummary().playable);

		if (actSummary.GetActSummary().playable) {
			selectedActSummary.SetGrayScale(false);
		} else {
			selectedActSummary.SetGrayScale(true);
		}
	}
	
	//이 함수에서 아래의 UI를 변경함
	//1. Title
	//2. Desc
	//3. DescGoal
	//4. 보상이 없는 경우, 패스
	//5. 보상이 있는 경우, 보상 3가지
	//6. 도전 가능 여부
	//7. 캡쳐 이미지
	//8. 네비게이션에 뜨는 타이틀
	private void SetScenario(ScenarioInfo scenario) {
		titleTask.text = scenario.sceneName;
		descTask.text = scenario.desc;
		descTaskGoal.text = scenario.goal;
		this.scenario = scenario;


		switch (scenario.id) {
			case "10101": 
				scenarioImg.spriteName = "Lobby_Tuto_BG_03";
				break;
			default: 
				scenarioImg.spriteName = "Lobby_Tuto_BG_01";
				break;
		}
		
		selectedActSummary.SetTutorialTitle (scenario.sceneName);
		
		if (scenario.IsClearedScenario()) {
			//완료한 튜토리얼, 보상 X, Playable = 완료함. 갈색
			playableTask.text = LocalizationDB.Dynamic("완료함");
			reward.SetActive(false);
			noneReward.gameObject.SetActive(true);
			noneReward.text = LocalizationDB.Dynamic("없음");
			sprComplate.gameObject.SetActive(true);
			sprComplate.alpha = 1.0f;

		} else {
			//아직 안한 튜토리얼, 보상 O, Playable = 도전 가능. 갈색 
			reward.SetActive(true);
			playableTask.text = LocalizationDB.Dynamic("도전 가능");
			//처음에는 ? 로 묻다가
			rewardTaskGold.text = "?";
			rewardTaskGem.text = "?";
			rewardTaskXP.text = "?";
			noneReward.gameObject.SetActive(false);
			sprComplate.gameObject.SetActive(false);
			sprComplate.alpha = 0.0f;
		}
			
		//보상은 3 노드를 열 때, 사용성상 보상이 먼저 떠버려서 일단 리퀘스트로 분리시킴.
		MonoBehaviourInstance<Lobby_Request_Manager>.inst.LoadingOn();
		var request = ScenarioApi.GetTaskStatus(Convert.ToInt32(scenario.id));
		request.request<ScenarioApi.TaskInfoResult>((err, res) => {
			if (err != null) {
				MonoBehaviourInstance<Lobby_Request_Manager>.inst.LoadingOff();
				ArchLogger.Error(err.message);
				return;
			}
			
			//UI에서 보상을 나타내줌.
			rewardTaskGold.text = res.clearedTask.gold.ToString();
			rewardTaskGem.text = res.clearedTask.gem.ToString();
			rewardTaskXP.text = res.clearedTask.rankPoint.ToString();
			MonoBehaviourInstance<Lobby_Request_Manager>.inst.LoadingOff();
		});
	}
	
	//배틀 진행이 가능하게 끔 초기화 해주는 함수
	public void StartScenarioSceneFade() {
		GlobalData.IsScenarioMode = true;
		GlobalData.LobbyStartStatus = LobbyStatusAtStartScene.AFTER_PRACTICE_MODE;
		Lobby_Main_BG.Instance.ShowReady_VersusOrScenario(false);
	}
	
	public void OnClickPracticeDetail(GameObject _gameObj) {
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
		string objectName = StringUtil.GetLastIndexString(_gameObj.name);

		if (objectName != null && switchStringInOnClickPracticeDetail == null) {
			switchStringInOnClickPracticeDetail = new Dictionary<string, int>(2);
			switchStringInOnClickPracticeDetail.Add("Close", 0);
			switchStringInOnClickPracticeDetail.Add("Start", 1);
		}

		int int32index;

		if(objectName != null && switchStringInOnClickPracticeDetail.TryGetValue(objectName, out int32index))
		{
			switch(int32index)
			{
				case 0:
					MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel();		
					break;
				case 1:
					if (LobbyResult.enterChar.characterStatus == BlackSurvival.Model.CharacterStatus.DEAD) { 
						PopUpControl.inst.AlertNoCallback(LocalizationDB.Dynamic("사망 상태인 캐릭터는\\n출전할 수 없습니다."));
						return;
					}

					ArchLogger.Debug("OnClickPracticeDetail : start");
					GlobalData.playMode = PlayMode.SCENARIO;
					LobbyResult.scenarioData.AddScenario(scenario);
					switch (mode) {
						case ScenarioMode.Tutorial: 
							if (!Lobby_Loading.Instance.gameObject.activeSelf) {
								Lobby_Loading.Instance.gameObject.SetActive(true);
								Lobby_Loading.Instance.ShowLoadingPanel(false);
							}
							StartScenarioSceneFade();
							break;
						case ScenarioMode.Practice:
							Lobby_WaitRoom.Instance.Wait_Room_Status = WaitRoomStatus.NONE;
							MonoBehaviourInstance<Lobby_Request_Manager>.inst.LoadingOn();
							MonoBehaviourInstance<Lobby_Request_Manager>.inst.JoinScenarioRoom(20001);
							break;
					}
				break;
			}
		}
	}
}
