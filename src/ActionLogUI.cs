/*
 * Queues log entries and, on a 0.05 s polling tick, shows the next one only after the previous
 * slide has finished. Each entry takes a row from the fixed log array, starts at readyPosY and
 * fades in. Then every visible row slides up by the new row's height, so older rows rise. Rows are
 * handed out in order until all are used, after which the oldest row is reused.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;

public struct AllLogInfo
  {
	  public AllLogType Type;
	  public string Text;
	  public string emoji;
	  
	   public AllLogInfo(AllLogType _Type, string _Text, string emoji = "")
	  {
		  Type = _Type;
		  Text = _Text;
		  this.emoji = emoji;
   }
}

public class ActionLogUI : MonoBehaviour
{
	const int widthSize = 440;
	public GameObject[] log;
	int totalLogCount = 0;
	Queue<int> queOrder;
	Queue<AllLogInfo> queLog;
	float initPosY = -374f;
	float gapPosY = 60f;
	float readyPosY;
	bool moveEnd = true;
	int curOrder;
	  
	Dictionary<int, float> posYList;
	  
	void Awake()
	{
	  totalLogCount = 0;
	  queLog = new Queue<AllLogInfo>();
	  queOrder = new Queue<int>();
	  posYList = new Dictionary<int, float>();
	  readyPosY = initPosY;
			  
	  init();
	  
	}
	  
	void init()
	{
		for (int i = 0; i < log.Length; i++)
		{
			log[i].GetComponent<ActionLogObject>().Init();
		    if (log[i].activeSelf)
		      log[i].SetActive(false);
		}
	}
	
	void OnEnable() {
		if (!IsInvoking("updateLog"))
			InvokeRepeating("updateLog", 0.0f, 0.05f);
	}
	
	public void Stop()
	{
		if(IsInvoking("updateLog"))
			CancelInvoke("updateLog");
	}
	
	/// <summary>
	/// moveEnd stays false until a slide tween completes; the new row is already active, so at
	/// least one tween runs and clears it.
	/// </summary>
	void updateLog() {
	  if (moveEnd) {
	    if (queLog.Count> 0) {
	      moveEnd = false;
	      setLog(queLog.Dequeue(), getOrder());
	      moveUpAllLog();
		    if (!IsFullLog())
		      curOrder++;
	    }
	  }
	}
	  
	public void showLog(AllLogType logType,string content, string emoji)
	{
    addLog(new AllLogInfo(logType, content, emoji));
	}
	
	void addLog(AllLogInfo newLog)
	{
		queLog.Enqueue(newLog);
	}
	
	void setLog(AllLogInfo newLog, int _index)
	{
	  if (newLog.Type == AllLogType.EMOJI) {
	    log[_index].GetComponent<ActionLogObject>().SetEmojiLog(newLog.Text, newLog.emoji);
	    // Emoji rows advance the feed by the sprite height; text rows advance it by the label
	    // height plus 20 spacing.
	    gapPosY = log[_index].transform.FindChild("Macro/Sprite").GetComponent<UISprite>().height;
	  } else {
	  	  log[_index].GetComponent<ActionLogObject>().SetLog(newLog.Text);
	      gapPosY = log[_index].GetComponent<UILabel>().height + 20; 
	  }
	  	
	  totalLogCount++;
	  log[_index].SetActive(true);
	  setPosY(_index, readyPosY);
	  
	  log[_index].GetComponent<TweenAlpha>().value = 1;
	  // Rewinding the reused row's alpha tween and re-enabling it makes every reuse fade in again.
	  log[_index].GetComponent<TweenAlpha>().ResetToBeginning();
	  log[_index].GetComponent<TweenAlpha>().enabled = true;
	  InsertPosYList(_index, gapPosY);
	  
	  // Puts child 0 half the label's height down, e.g. a 40-high label gives y = -20.
	  log[_index].transform.GetChild(0).localPosition = new Vector2(log[_index].transform.GetChild(0).localPosition.x, -(log[_index].GetComponent<UILabel>().height * 0.5f)); 
	  }
	  
	  void InsertPosYList(int index, float pos)
	  {
	    if (posYList.ContainsKey(index))
	      posYList[index] = pos;
	    else
	      posYList.Add(index, pos);
	  }
	  
	  void setPosY(int _index, float posY)
	  {
	  	log[_index].transform.localPosition = new Vector2(log[_index].transform.localPosition.x, posY);
	  }
	  
	  void moveUpAllLog()
	  {
		  for (int i = 0; i < log.Length; i++)
		  {
			if (log[i].activeSelf)
			{
		      moveUp(i);
			}
		  }
	  }
	  
	void moveUp(int _index)
	{
		// Snapping is on, so rows land on whole units, and the first tween to complete reopens
		// updateLog.
		log[_index].transform.DOLocalMoveY(log[_index].transform.localPosition.y + gapPosY, 0.05f, true).OnComplete(setMoveEnd);
	}
	
	void setMoveEnd()
	{
	  moveEnd = true;
	}
	
	/// <summary>
	/// With 3 rows, calls return 0, 1 and 2 as curOrder advances; the fourth finds the queue full,
	/// rotates it and returns 0, the oldest row, then 1, and so on.
	/// </summary>
	int getOrder() {
	  if (IsFullLog()) {
	    int result = queOrder.Dequeue();
	    queOrder.Enqueue(result);
	    return result;

	  } else {
	    queOrder.Enqueue(curOrder);
	    return curOrder;
	  }
	}
	
	bool IsFullLog() {
	 if (queOrder.Count >= log.Length)
	    return true;
	 else
	   return false;
	}
	  
	public void deActiveAllLog()
	{
	  init();
	}

}
