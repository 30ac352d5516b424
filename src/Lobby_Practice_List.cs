/*
 * Shows up to three practice task slots for one act type. SetPractieType filters the cached
 * LobbyResult.taskSummaries by type, sets the header texts and refreshes the slots. Slots beyond
 * the task count are hidden. Each visible slot gets a fresh PracticeList wrapper that fills its
 * labels, lock and gray state. A click on a slot button recovers the slot index from the parent
 * object's name and opens the detail panel only when that slot is playable. InitConnectObject must
 * run first, because it binds the grid, slot objects and labels.
 */
using UnityEngine;
using System.Collections.Generic;
using BlackSurvival.Model;
using System;

public class Lobby_Practice_List : Lobby_Panel_Parent {
	
    /// <summary>
    /// Fixed slot count; it must match the three Obj_Practice children bound in InitConnectObject.
    /// </summary>
    const byte practiceMaxCount = 3;
	
	// Singleton
	private static Lobby_Practice_List instance;
	public static Lobby_Practice_List Instance {
		get  {
			return instance;
		}
		set  {
			instance = value;
		}
	}
	
	// 시나리오(튜토리얼)칸이 들어가는 grid
	private UIGrid grid;
	
	// 시나리오(튜토리얼)칸이 들어가는 배열 입니다. (isTutorialComplete = 클리어 했는 지 확인)
	private PracticeList[] practiceList;
	
	// 시나리오 칸이 들어가는 오브젝트 입니다.
	private GameObject[] arrPracticeObj;
	
	// 연습(시나리오) 타이틀 텍스트 
	private UILabel title;

	// 연습(시나리오) 타이틀 서브텍스트 
	private UILabel subTitle;

	// 연습(시나리오) 설명 텍스트
	private UILabel desc;

	private List<TaskSummary> taskSummaries;

	public void InitConnectObject() {
		practiceList = new PracticeList[practiceMaxCount];
		grid = gameObject.transform.FindChild("UIPart_Scroll_Practice_List/Scroll_Practice_List/Grid_Practice_List").GetComponent<UIGrid>();

		arrPracticeObj = new GameObject[practiceMaxCount];
		arrPracticeObj[0] = grid.transform.FindChild("Obj_Practice_1").gameObject;
		arrPracticeObj[1] = grid.transform.FindChild("Obj_Practice_2").gameObject;
		arrPracticeObj[2] = grid.transform.FindChild("Obj_Practice_3").gameObject;
		
		title = transform.FindChild("Label_Practice_Title").GetComponent<UILabel>();
		subTitle = transform.FindChild("UIPart_Practice_Summary/Label_Practice_Summary_Title").GetComponent<UILabel>();
		desc = transform.FindChild("UIPart_Practice_Summary/Label_Practice_Summary_Desc").GetComponent<UILabel>();

		// Starts empty, so a refresh before SetPractieType shows no slots instead of failing on
		// null.
		taskSummaries = new List<TaskSummary>();
	}

	public void SetPractieType(ActType type) {
		taskSummaries = LobbyResult.taskSummaries.FindAll(
			x => x.GetActType() == type
		);
		SetText(type.GetTitle(), type.GetName(), type.GetDesc());
		RefeshTotalUIDataInThisPanel();
	}

	private void SetText(string title, string subTitle, string desc) {
		this.title.text = title;
		this.subTitle.text = subTitle;
		this.desc.text = desc;
	}
	
	public void RefeshTotalUIDataInThisPanel() {
		for (byte i = 0; i < practiceMaxCount; i++) {
			// With two tasks, slots 0 and 1 are shown and slot 2 is hidden; tasks past the third
			// are never displayed.
			if (i < taskSummaries.Count) {
				arrPracticeObj[i].SetActive (true);
			} else {
				arrPracticeObj[i].SetActive (false);
			}
		}

		RefreshTutorialList ();
	}
	
	private void RefreshTutorialList() {
		for (byte i = 0; i < taskSummaries.Count; i++) {
			if (i < practiceMaxCount) {
				practiceList [i] = null;
				// A new wrapper is built on every refresh; its constructor renames the slot object
				// to Content_Tutorial_{i}, which OnClickPractice relies on to recover the index.
				practiceList [i] = new PracticeList(arrPracticeObj [i].transform, i);			
				practiceList [i].SetTutorialAct (taskSummaries [i]);
				practiceList [i].SetTutorialProgressAndCommplateIcon (practiceList [i].GetActSummary().cleared);
				practiceList [i].SetTutorialLockStatus (taskSummaries [i].playable);

				//실행 불가능한 경우, 회색으로 만들어주어서 못 누르는 기분 들게 함.
				if (taskSummaries [i].playable) {
					practiceList [i].SetGrayScale (false);
				} else {
					practiceList [i].SetGrayScale (true);
				}
			}
		}
	}
	
	private static Dictionary<string, int> switchStringInOnClickPractice;
	private void OnClickPractice(GameObject _gameObj) {
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
		ArchLogger.Debug("[OnClickPractice]");
		int selectIndex;
		
		string objectName = StringUtil.GetLastIndexString(_gameObj.name);

		// The name-to-case table is built once on first use and is shared by all instances because
		// it is static.
		if (objectName != null && switchStringInOnClickPractice == null) {
			switchStringInOnClickPractice = new Dictionary<string, int>(2);
			switchStringInOnClickPractice.Add("Close", 0);
			switchStringInOnClickPractice.Add("Practice", 1);
		}

		int int32index;
		
		if(objectName != null && switchStringInOnClickPractice.TryGetValue(objectName, out int32index))
		{
			switch(int32index)
			{
			case 0:
				MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel();		
				break;
			case 1:
				// The clicked button's parent is the renamed slot, so the string
				// StringUtil.GetLastIndexString returns for its name is converted into the
				// practiceList index.
				selectIndex = Convert.ToInt32(StringUtil.GetLastIndexString(_gameObj.transform.parent.name));
				ArchLogger.Debug("[OnClickPractice] selectIndex = {0}", selectIndex);

				//실행 가능하면 튜토 진입.
				if (practiceList[selectIndex].IsPlayable()) {
					MonoBehaviourInstance<Lobby_Request_Manager>.Instance.GetSceanrioDetailStageAndShowPanel(practiceList[selectIndex]);
				} else {
					PopUpControl.inst.AlertNoCallback(LocalizationDB.StringFormat("{0}을 완료해야\\n진행 가능합니다.", practiceList[selectIndex].GetActSummary().GetTaskNameStartTerm()));
				}
				break;
			}
		}
	}
}
