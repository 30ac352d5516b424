/*
 * Keeps the lobby chat log: incoming lines go into a queue of at most 100, are mirrored to
 * Lobby_WaitRoom, and are shown through an NGUI UIWrapContent that recycles a small pool of label
 * rows. InitConnectObject must run first, since it creates the queue and looks up the scroll view,
 * wrap content and input that the other methods use. CreateChat adds a line and, when the panel is
 * active, starts ShowChat, which rebinds the rows to a snapshot of the queue with the newest line
 * at index 0. OnOpen does the same for lines that arrived while the panel was closed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 채팅
/// </summary>
public class Lobby_Chatting : MonoBehaviour {
  const int PARAGRAPH_CAPACITY = 100;
  const int DISABLED_SCROLL_LOG_SIZE = 15;

  static Lobby_Chatting instance;
  public static Lobby_Chatting Instance
  { get { return instance; } 
    set { instance = value; }
  }

  UIInput input;
  UILabel inputLabel;
  GameObject chatPrefab;
  UIScrollView scrollView;
  UIWrapContent wrapContent;

  Queue<string> chatQueue;
  int logCount = 0;
  bool isChatRestricted = false;

	public void InitConnectObject()
	{
    chatQueue = new Queue<string>(PARAGRAPH_CAPACITY);
    chatPrefab = Resources.Load<GameObject>("PoolPrefab/WaitRoom_ChatLog");
    scrollView = transform.FindChild("Panel_Chat").GetComponent<UIScrollView>();
    wrapContent = transform.FindChild("Panel_Chat").FindChild("WrapContent").GetComponent<UIWrapContent>();
    input = transform.FindChild("Spr_InputBox/Label_Input").GetComponent<UIInput>();
    inputLabel = input.transform.GetComponent<UILabel>();
	}
	public void Clear()
	{
    logCount = 0;
    if (chatQueue.Count > 0) {
      chatQueue.Clear();
    }

    if(wrapContent.transform.childCount>0)
		{
      // Destroy is deferred to the end of the frame, so childCount stays fixed during this loop
      // and every row is removed.
      for(int i=0;i< wrapContent.transform.childCount; i++)
      {
        Destroy(wrapContent.transform.GetChild(i).gameObject);
      }
		}
	}
	public void OnOpen()
	{
		if (gameObject.GetComponent<FadeControl>() == null)
		{
			gameObject.AddComponent<FadeControl>();
		}
		gameObject.GetComponent<FadeControl>().FadeIn();

		if (chatQueue.Count > 0) {
      StartCoroutine("ShowChat");
    }
  }

  #region OnCick
  public void OnClickClose()
  {
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);

		GlobalData.BackKeyStatusInScence = BackKeyStatus.CLOSE;
		if (gameObject.GetComponent<FadeControl>() == null)
		{
			gameObject.AddComponent<FadeControl>();
		}
		gameObject.GetComponent<FadeControl>().FadeOut();
  }
  #endregion

  #region Method
  public void SetChatRestricted(bool isChatRestricted) {
    this.isChatRestricted = isChatRestricted;
  }

  public void SendChatMessage(string message) {
    input.value = string.Empty;
    inputLabel.text = string.Empty;

    // A restricted user only gets a local notice in the log, and nothing is sent to the server.
    if (isChatRestricted) {
      CreateChat(LocalizationDB.Dynamic("밝고 아름다운 채팅창을 만들어 보아요."));
      return;
    }

    if (Ingame_Socket.Instance!=null) {
      Ingame_Socket.Instance.SendChatMessage(message, BlackSurvival.Model.ChatType.NONE, 0);
    }
  }

  public void UpdateChat(string nick, string message) {
    string chatLogText =
      string.Format("{0} : {1}"
      , nick // nick
      , message // message
    );
    CreateChat(chatLogText);
  }

  /// <summary> 채팅을 생성하여 채팅 컨테이너에 추가한다 </summary>
  public void CreateChat(string chatLogText) {
    // At 100 lines the oldest is dropped before the new one is added, so the count stays at 100.
    if (chatQueue.Count>=PARAGRAPH_CAPACITY) {
      chatQueue.Dequeue(); // 넘는 아이템은 원형큐를 적용
    }
    chatQueue.Enqueue(chatLogText);

    Lobby_WaitRoom.Instance.SetChatMessage(chatLogText);

    // 초기 생성몇개까지는 wrapContent방식을 당분간은 비활성화하여 구동안하는 현상을 방지(출력은 지워지지 않는다)
    if(logCount<=DISABLED_SCROLL_LOG_SIZE) {
      GameObject go = NGUITools.AddChild(wrapContent.gameObject, chatPrefab);
      go.name = (DISABLED_SCROLL_LOG_SIZE - logCount).ToString();
      scrollView.enabled = false;
      ++logCount;
    }

    if (gameObject.activeSelf) {
      StartCoroutine("ShowChat");
    }
  }

  IEnumerator ShowChat() {
    yield return new WaitForSeconds(0.1f);
    wrapContent.minIndex = 0;
    wrapContent.maxIndex = chatQueue.Count - 1; // 언제나 서버에서 온 개수만 wrapContent 개수로 지정한다.
    string[] chatArray = chatQueue.ToArray();
    if (chatArray != null && chatArray.Length > 0) {
      wrapContent.onInitializeItem =
        (GameObject go, int wrapIndex, int realIndex)=>{
          // Rows map to the queue newest-first: with 5 lines, realIndex 0 shows chatArray[4], and
          // realIndex -2 (abs 2) shows chatArray[2].
          int modIndex = Mathf.Abs(realIndex);
          if(go.activeSelf && modIndex <= wrapContent.maxIndex) {
            int modChatIndex = (chatArray.Length-1) - modIndex;
            UILabel l = go.GetComponent<UILabel>();
            l.text = chatArray[modChatIndex];
          }
        };
    }
    wrapContent.SortAlphabeticallyReverse();

    // wrapContent는 최소스크롤 개수가 고정이기 때문에 해제 해준다.
    if(chatQueue.Count>=DISABLED_SCROLL_LOG_SIZE) {
      scrollView.enabled = true;
      // The position is reset only when the user is not dragging, so a manual scroll is not jumped
      // back.
      if (!scrollView.isDragging) {
        scrollView.ResetPosition();
      }
    }
  }
  #endregion
}
