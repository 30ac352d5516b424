/*
 * Drives the lobby panel where the player picks a game mode from either a PVP tab or a TUTORIAL
 * tab. InitConnectObject must run first: it binds the title label, scroll view and grid, attaches
 * a Lobby_Content_GameMode to each grid slot and builds the shared decorator chain. Setting
 * Tab_GameMode_Type highlights the tab, sets the title and calls SetGameMode, which fills the
 * slots and sizes scrolling to the content count. The TUTORIAL tab first fetches
 * LobbyResult.taskSummaries through the GetTaskList coroutine when it is not loaded, then
 * re-enters the setter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Lobby_Tab_GameMode : MonoBehaviour
{
	public enum PanelGameModeTabType
	{
		NONE,
		PVP,
		TUTORIAL
	}

	static Lobby_Tab_GameMode instance;
	public static Lobby_Tab_GameMode Instance
	{
		get { return instance; }
		set { instance = value; }
	}

	/// <summary>
	/// Current tab; starts as NONE, so the first click on either tab passes the guards in
	/// OnClickGameMode.
	/// </summary>
	PanelGameModeTabType eTabRecordType;

	UILabel lbPanelMainTitle;

	GameObject[] modeObj;

	UIScrollView scorollview;
	UIGrid grid;

	public void InitConnectObject()
	{
		lbPanelMainTitle			= transform.FindChild("Label_Select_GameMode_Title").GetComponent<UILabel>();

		scorollview					= transform.Bind<UIScrollView>("Scroll_Select_GameMode");
		grid						= transform.Bind<UIGrid>("Scroll_Select_GameMode/Grid_Select_GameMode");
		
		// One slot per grid child, looked up by index plus one, so the children must be named
		// Obj_Select_GameMode_1 up to the child count.
		modeObj = new GameObject[grid.transform.childCount];
		for (byte i = 0; i < modeObj.Length; i++)
		{
			modeObj[i] = transform.FindChild(string.Format("Scroll_Select_GameMode/Grid_Select_GameMode/Obj_Select_GameMode_{0}", i+1)).gameObject;
			var script = modeObj[i].AddComponent<Lobby_Content_GameMode>();
			script.init();
		}

		grid.sorting = UIGrid.Sorting.Custom;

		// One decorator chain, built in text, lock, color, sprite order, is shared by every
		// content Init in SetGameMode.
		_mutiDeco = new Decorator_GameMode.MultiDeco();
		_mutiDeco.AddDeco(new Decorator_GameMode.TextDeco());
		_mutiDeco.AddDeco(new Decorator_GameMode.LockDeco());
		_mutiDeco.AddDeco(new Decorator_GameMode.ColorDeco());
		_mutiDeco.AddDeco(new Decorator_GameMode.SpriteDeco());
	}
	
	public PanelGameModeTabType Tab_GameMode_Type
	{
		get
		{
			return eTabRecordType;
		}
		set
		{
			eTabRecordType = value;
			switch(eTabRecordType)
			{
				case PanelGameModeTabType.PVP:
					Singleton<EventLogger>.inst.LogScreen("LOBBY_VERSUS");
					gameObject.GetComponent<Lobby_Tab_Control>().SelectTab(PanelGameModeTabType.PVP.ToString());
					lbPanelMainTitle.text = LocalizationDB.Dynamic("어떤 방식이 좋을까?");
					SetGameMode(value);
					break;

				case PanelGameModeTabType.TUTORIAL:
					
					// taskSummaries 정보가 있는지 확인하고 로딩/요청한다.
					if (LobbyResult.taskSummaries == null)
					{
						// The type is already stored as TUTORIAL, so while the request is pending
						// OnClickGameMode ignores repeat TUTORIAL clicks; the success callback
						// sets the property again and this time takes the else branch.
						StartCoroutine(GetTaskList());
					}
					else
					{
						gameObject.GetComponent<Lobby_Tab_Control>().SelectTab(PanelGameModeTabType.TUTORIAL.ToString());
						lbPanelMainTitle.text = LocalizationDB.Dynamic("어떤 연습이 도움이 될까?");
						SetGameMode(value);
                    }
					break;
			}
		}
	}

	/// <summary>
	/// Shows the loading indicator and requests the task list; on success it stores the tasks,
	/// re-applies the TUTORIAL tab and hides the indicator, and on error it shows an alert.
	/// </summary>
	private IEnumerator GetTaskList()
	{
		MonoBehaviourInstance<Lobby_Request_Manager>.inst.LoadingOn();
		Valvador.Http.HttpRequest req = ScenarioApi.GetTaskList();
		yield return RequestDelegate.requestCoroutine<ScenarioApi.TaskResult>(req, (RequestDelegateError err, ScenarioApi.TaskResult res)=>
		{
			// 실패시 팝업
			if (err != null)
			{
				PopUpControl.inst.AlertNoCallback(LocalizationDB.Dynamic("시나리오 정보를 받아오는데 실패했습니다."));
				return;
			}
			// 성공시 LobbyResult.taskSummaries에 저장.
			else
			{
				LobbyResult.taskSummaries = res.tasks;
				Tab_GameMode_Type = PanelGameModeTabType.TUTORIAL;
				MonoBehaviourInstance<Lobby_Request_Manager>.inst.LoadingOff();
            }
		});
	}

	/// <summary>
	/// Shows the first listCount slots and hides the rest, and allows scrolling only above three
	/// items; with three contents every slot from index 3 on is hidden and scrolling is off.
	/// </summary>
	void CheckScrollEnable(int listCount)
	{
		for (byte i = 0; i < modeObj.Length; i++)
		{
			if (i >= listCount)
			{
				modeObj[i].SetActive(false);
			}
			else
			{
				if (modeObj[i].activeSelf == false)
					modeObj[i].SetActive(true);
			}
		}
		if (listCount > 3)
		{
			scorollview.enabled = true;
		}
		else
		{
			scorollview.enabled = false;
		}
	}
	
	/// <summary>
	/// Each tab supplies three contents, each initialised into the slot with the same index; Min
	/// skips contents without a slot, and a NONE type leaves the list empty so every slot is
	/// hidden.
	/// </summary>
	public void SetGameMode(PanelGameModeTabType TabType)
	{
		List<Content_GameMode> listContent = new List<Content_GameMode>();

		switch (TabType)
		{
		case PanelGameModeTabType.PVP:
			listContent.Add(new Lobby_Content_GameMode_Normal());
			listContent.Add(new Lobby_Content_GameMode_Rank());
			listContent.Add(new Lobby_Content_GameMode_Hidden());
			break;
		case PanelGameModeTabType.TUTORIAL:
			listContent.Add(new Lobby_Content_GameMode_Tutorial());
			listContent.Add(new Lobby_Content_GameMode_MakingPractice());
			listContent.Add(new Lobby_Content_GameMode_AI());
			break;
		}

		int loopCount = Mathf.Min(modeObj.Length, listContent.Count);
		for (int i = 0; i < loopCount; ++i)
		{
			listContent[i].Init(modeObj[i].GetComponent<Lobby_Content_GameMode>(), _mutiDeco);
        }
		CheckScrollEnable(listContent.Count);
    }
	
	Decorator_GameMode.MultiDeco _mutiDeco;

	#region Button Event

	public void OnClickGameMode(GameObject _gameObj)
	{
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_SLIDE);
		// Dispatches on StringUtil.GetLastIndexString of the button name; a tab already shown is
		// not re-applied, so logging and the task request do not repeat.
		switch (StringUtil.GetLastIndexString(_gameObj.name))
		{
			case "Close":
				MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel();
				break;
			case "PVP":
				if (Tab_GameMode_Type != PanelGameModeTabType.PVP)
				{
					Tab_GameMode_Type = PanelGameModeTabType.PVP;
				}
				break;
			case "TUTORIAL":
				if (Tab_GameMode_Type != PanelGameModeTabType.TUTORIAL)
				{
					Tab_GameMode_Type = PanelGameModeTabType.TUTORIAL;
				}
				break;
		}
	}

	#endregion
}
