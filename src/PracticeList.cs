/*
 * Wraps the UI of one practice slot. The constructor renames the slot transform to
 * Content_Tutorial_{index} and binds its image, labels, completion mark and lock. The callers here
 * then set the task, its cleared state and its playable state in that order, so the lock call's
 * progress text replaces the one from the clear call. List clicks read the stored playable flag
 * and task summary to decide whether to open the detail panel.
 */
using UnityEngine;
using BlackSurvival.Model;

//튜토리얼 칸에 들어갈 기능을 담고 있는 class
public class PracticeList{
	
	//핸들링 할 오브젝트, UI
	private UILabel lbTutorialAct;
	private UILabel lbTutorialActProgress;
	
	private UISprite sprTutorialActImg;
	
	private GameObject objTutorialActComplate;
	private GameObject objTutorialActLock;
	
	//접속한 유저가 해당 튜토리얼을 클리어 했는 지 여부
	private TaskSummary actSummary;
	private bool isTutorialActComplate;
	private bool isPlayable;
	
	private const string TUTORIAL_NAME = "Content_Tutorial_{0}";

	public PracticeList(Transform _transParent, int _index){
		// Renaming the parent lets click handlers map a button back to its slot index by name.
		_transParent.name = string.Format(TUTORIAL_NAME, _index);
		sprTutorialActImg = _transParent.transform.FindChild ("Bg_Click_Practice").GetComponent<UISprite> ();
		lbTutorialAct = _transParent.transform.FindChild ("Label_Practice_Stage").GetComponent<UILabel> ();
		lbTutorialActProgress = _transParent.transform.FindChild ("Label_Practice_Progress").GetComponent<UILabel> ();
		objTutorialActComplate = _transParent.transform.FindChild ("Spr_Pracitce_Complate").gameObject;
		objTutorialActLock = _transParent.transform.FindChild ("Obj_Pracitce_Lock").gameObject;
		isTutorialActComplate = false;
		isPlayable = false;
		actSummary = null;
		
		Init ();
	}
	
	public void Init(){
		
	}
	public bool IsTutorialActComplite(){
		return isTutorialActComplate;
	}
	
	public bool IsPlayable(){
		return isPlayable;
	}

	public TaskSummary GetActSummary()
	{
		return actSummary;
	}
	
	//연습을 눌렀을 때 왼쪽에 등장 할 UI
	public void SetTutorialAct(TaskSummary task)
	{
		ArchLogger.Debug("[SetTutorialAct] = " + task.actNum);
		// Stored so GetActSummary can return it; GetActSummary returns null until this runs.
		actSummary = task;
		lbTutorialAct.text = task.GetActType().GetSubTitle(task.GetActNum().ToString());
		SetTutoImg(task.actNum);
	}

	public void SetTutorialTitle(string title) {
		lbTutorialAct.text = title;
	}
	
	//완료, 진행 여부
	public void SetTutorialProgressAndCommplateIcon(bool isCleard)
	{
		// Completion only switches between the progress label and the completed mark; the progress
		// text is cleared either way.
		if(!isCleard)
		{
			isTutorialActComplate = false;
			lbTutorialActProgress.text = string.Empty;
			lbTutorialActProgress.gameObject.SetActive(true);
			objTutorialActComplate.SetActive(false);
		}
		else
		{
			lbTutorialActProgress.text = string.Empty;
			isTutorialActComplate = true;
			lbTutorialActProgress.gameObject.SetActive(false);
			objTutorialActComplate.SetActive(true);
		}
	}
	
	//잠금상태가 아닌, 진행 중이거나 또는 이미 진행한 튜토리얼은 Playable = true
	public void SetTutorialLockStatus(bool isPlayable)
	{
		// A locked slot shows ??? as progress and shows the lock object; because this runs after
		// the completion call, its text is the one that stays.
		if(isPlayable)
		{
			this.isPlayable = true;
			lbTutorialActProgress.text = string.Empty;
			objTutorialActLock.SetActive(false);
		}
		else
		{		
			this.isPlayable = false;
			lbTutorialActProgress.text = string.Format("???");
			objTutorialActLock.SetActive(true);
		}
	}
	
	public void SetTutoImg(int actNum) {
		ArchLogger.Debug ("[SetTutoImg] = " + actNum);

		// Integer division picks the background by act group and pads it to two digits: actNum
		// 10101 gives 1 and the sprite Lobby_Tuto_BG_01, while 20001 gives Lobby_Tuto_BG_02.
		sprTutorialActImg.spriteName = "Lobby_Tuto_BG_" + string.Format("{0:00}", (actNum/10000));
	}

	public void SetGrayScale(bool isGray) {
		sprTutorialActImg.GrayScale (isGray);
	}
}
