/*
 * Drives the in-game chat panel. ChatTextAdd formats incoming messages by type and hands them to
 * the game state's action log. MakeChatLog stores entries in a bounded queue, adds row objects up
 * to a fixed count and starts the UpdateChat coroutine. That coroutine, after a tenth of a second,
 * rebinds the NGUI wrap rows to the entries newest first and fades in the newest row. Outgoing
 * text and emoji go through Ingame_Socket, and debug builds with a socket also parse admin
 * commands.
 */
using BlackSurvival.Model;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChattingManager : Ingame_Panel<ChattingManager> {

    /// <summary>
    /// Maximum number of entries kept; the oldest entry is dropped first when it is reached.
    /// </summary>
    const int PARAGRAPH_CAPACITY = 100;
    /// <summary>
    /// At most this many row objects are created. Past this many entries, scrolling is enabled and
    /// the wrap content shows the rest through the same rows.
    /// </summary>
    const int DISABLED_SCROLL_LOG_SIZE = 9;

	private UIInput input;
	private UILabel inputLabel;
	private GameObject chatPrefab;
	private TweenAlpha tween;
	private UIScrollView scrollView;
	private UIWrapContent wrapContent;
	private UIWidget dummy;

	/// <summary>
	/// Queued entry. type holds the AllLogType as an int, and emoji stays empty for text entries.
	/// </summary>
	private class ChatParagraph {
		public int type;
		public string chatLog;
		public string emoji;

		public ChatParagraph(AllLogType type, string chatLog, string emoji= "") {
			this.type = (int)type;
			this.chatLog = chatLog;
			this.emoji = emoji;
		}
	}
	private Queue<ChatParagraph> listParagraph;
	private UISprite[] allchatAlpha;
	private ChatType MyChatType = ChatType.NONE;
	/// <summary>
	/// isUpdated marks a new entry since the last redraw so the newest row is highlighted. opened
	/// allows the slide-in at the end of a redraw.
	/// </summary>
	private bool isUpdated = false;
	private bool opened = false;
	private int logCount = 0;

	protected override void _Awake() {
		SetOption(Options.OPEN_DELAY | Options.CLOSE_QUICK);
		listParagraph = new Queue<ChatParagraph>(PARAGRAPH_CAPACITY);

		chatPrefab = Resources.Load<GameObject>("PoolPrefab/ChatLog");
		scrollView = transform.FindChild("Panel_Chat").GetComponent<UIScrollView>();
		wrapContent = transform.FindChild("Panel_Chat").FindChild("WrapContent").GetComponent<UIWrapContent>();
		input = transform.FindChild("Label_Input").GetComponent<UIInput>();
		inputLabel = input.transform.GetComponent<UILabel>();
		dummy = scrollView.transform.FindChild("Dummy").GetComponent<UIWidget>();
	}

	/// <summary>
	/// The input is enabled by default. In a debug build with a live socket it stays enabled in
	/// every mode; otherwise scenario, rank and AI modes disable it and show a red notice.
	/// </summary>
	protected override void OnInit() {
		input.enabled = true;
		input.GetComponent<BoxCollider2D>().enabled = true;
		inputLabel.text = LocalizationDB.Dynamic("하고 싶은 말을 입력해주세요");

		if(Debug.isDebugBuild && Ingame_Socket.Instance != null) {
			return;
		}

		switch (Ingame.inst.game.PlayMode) {
			case PlayMode.SCENARIO:
			case PlayMode.RANK:
			case PlayMode.AI:
				input.GetComponent<BoxCollider2D>().enabled = false;
				input.enabled = false;
				inputLabel.text = string.Format("[FF4500]{0}[-]",Korean.ReplaceJosa(string.Format(LocalizationDB.Dynamic("{0}(은)는 채팅이 불가능합니다"), Ingame.inst.game.PlayMode.GetName())));
				break;
		}
	}

	/// <summary>
	/// Clearing opened means a redraw caused only by opening does not play the slide-in. Sending or
	/// logging a message sets it again.
	/// </summary>
	protected override void OnOpen() {
		if(scrollView.enabled == false) {
			scrollView.enabled = true;
		}
		opened = false;
		StartCoroutine("UpdateChat");
	}

    private void Test() {
        Invoke("StartTest", 2);
    }

    private void StartTest() {
        for(int i = 0; i < 20; i++) {
            SendChatMessage("TEST");
        }
    }

	/// <summary>
	/// Closing while a highlight is pending stops the fade and leaves that row at half alpha like
	/// the others.
	/// </summary>
	protected override void OnClose() {
		if(isUpdated) {
			OnKillLogAlpha();
		}
	}

	private void OnKillLogAlpha() {
		isUpdated = false;

		if (tween != null) {
			tween.enabled = false;
			tween.GetComponent<UISprite>().alpha = 0.5f;
		}
	}

	/// <summary>
	/// Hacking and Public messages are turned into localized notices and logged at once. Emoji
	/// messages are logged with the emoji passed as a separate field. Observer, DEADWORD, NOTICE
	/// and all other types end as a plain LOG entry.
	/// </summary>
	public void ChatTextAdd(string _NickName, string _Chat, ChatType _Type, int _SubType = 0) {

		string logText = string.Format("{0} : {1}", _NickName, _Chat);

		if (_Type == ChatType.DEADWORD || _Type == ChatType.NOTICE) {
			logText = string.Format("[ff0000]{0}[-]", logText);
		}

		// 해킹 감지 메세지
		if (_Type == ChatType.Hacking) {
			// Any hacking text other than the two known keys is shown as it arrived.
			if (_Chat.Equals("HackMsg1")) {
				_Chat = LocalizationDB.Dynamic("누군가가 해킹을 시도하고있습니다.");
			} else if (_Chat.Equals("HackMsg2")) {
				_Chat = LocalizationDB.StringFormat("비정상적인접근행위가감지", LocalizationDB.FieldName(_SubType));
			}

			logText = string.Format("[ff0000]{0}[-]", _Chat);
            Ingame.inst.state.MakeActionLog(AllLogType.LOG, logText);
            return;
		}

		if (_Type == ChatType.Public) {
			string fieldSkill = string.Empty;
			// The chat text carries a specialty name. Anything other than PEACEMAKER selects the
			// other field-skill label.
			if (_Chat == Specialty.PEACEMAKER.ToString()) {
				fieldSkill = LocalizationDB.Dynamic("피스존");
			} else {
				fieldSkill = LocalizationDB.Dynamic("발굴금지구역");
			}

			logText = string.Format(LocalizationDB.Dynamic("일정시간동안공통필드스킬입니다"), LocalizationDB.FieldName(_SubType), fieldSkill);
			logText = string.Format("[FFFFFF]{0}[-]", logText);
            Ingame.inst.state.MakeActionLog(AllLogType.LOG, logText);
            return;
		}

		if (_Type == ChatType.Observer) {
			// The observer greeting arrives as a localization key and is translated; other
			// observer text is shown verbatim.
			if (_Chat == "관전자인사말") {
				logText = string.Format("[FEE3AC][Observer][-] {0} : {1}", _NickName, LocalizationDB.Dynamic(_Chat));
			} else {
				logText = string.Format("[FEE3AC][Observer][-] {0} : {1}", _NickName, _Chat);
			}
		}

		if (_Type == ChatType.Emoji) {

			// A non-zero SubType is a field type id whose name follows the nickname; 0 means the
			// entry has no field.
			if (_SubType != 0) {
				logText = string.Format("{0} : {1} ", _NickName, GameDB.fieldType.Find(_SubType).Name);
			} else {
				logText = string.Format("{0} : ", _NickName);
			}

			Ingame.inst.state.MakeActionLog(AllLogType.EMOJI, logText, _Chat);
            return;
		}

        Ingame.inst.state.MakeActionLog(AllLogType.LOG, logText);
	}

	/// <summary>
	/// Runs only in a debug build with a live socket. val comes from StringUtil.ExtractNumb and
	/// stays 0 when that returns null or empty. A conversion failure logs an error and stops the
	/// command.
	/// </summary>
	public void OnAdminChat(string msg) {
		if(Debug.isDebugBuild == false || Ingame_Socket.Instance == null) {
			return;
		}

		int val = 0;
		try {
			string result = StringUtil.ExtractNumb(msg);
			if (string.IsNullOrEmpty(result) == false) {
				val = Convert.ToInt32(result);
			} 
		} catch (Exception e) {
			ArchLogger.Error("[Admin] error = {0}", e.Message);
			Ingame.inst.state.MakeActionLog(AllLogType.LOG, "[Admin] 정보입력을 똑바로하세요!");
			return;
		}

		// The words help and revive are matched whole, before the single-letter dispatch below.
		if (msg.Equals("help")) {
			if (Ingame_Panel<ChattingManager>.inst != null) {
                Ingame_Panel<ChattingManager>.inst.ChatTextAdd(Ingame.inst.player.GetMyNickname(), "L - level, P - hp, E - exp, S - stamina, R - search speed, K - attack speed", BlackSurvival.Model.ChatType.NONE);
				Ingame_Panel<ChattingManager>.inst.ChatTextAdd(Ingame.inst.player.GetMyNickname(), "T - blunt, G - gun, C - Stab, F - punch, H - throw", BlackSurvival.Model.ChatType.NONE);
				Ingame_Panel<ChattingManager>.inst.ChatTextAdd(Ingame.inst.player.GetMyNickname(), "B - blade, O - bow, WB - broken weapon, WW - weaken weapon", BlackSurvival.Model.ChatType.NONE);
                Ingame_Panel<ChattingManager>.inst.ChatTextAdd(Ingame.inst.player.GetMyNickname(), "WE - enchant weapon, WHB - half broken weapon, WRHB - cancel half broken weapon", BlackSurvival.Model.ChatType.NONE);
			}
			return;
		} else if (msg.Equals("revive")) {
			Ingame_Socket.Instance.ReviveForPractice();
			return;
		}

		// Dispatch uses only the first character, and characters not listed here do nothing.
		switch (msg[0]) {
			case 'B': // 도검
				Ingame_Socket.Instance.SendAdminFamiliarty(WeaponType.BLADE, val);
				break;
			case 'O': // 활
				Ingame_Socket.Instance.SendAdminFamiliarty(WeaponType.BOW, val);
				break;
			case 'T': // 둔기
				Ingame_Socket.Instance.SendAdminFamiliarty(WeaponType.BLUNT, val);
				break;
			case 'G': // 총기
				Ingame_Socket.Instance.SendAdminFamiliarty(WeaponType.GUN, val);
				break;
			case 'C': // 사냥
				Ingame_Socket.Instance.SendAdminFamiliarty(WeaponType.STAB, val);
				break;
			case 'F': // 격투
				Ingame_Socket.Instance.SendAdminFamiliarty(WeaponType.PUNCH, val);
				break;
			case 'H': // 투척
				Ingame_Socket.Instance.SendAdminFamiliarty(WeaponType.THROW, val);
				break;
			case 'L': // 레벨
				Ingame_Socket.Instance.SendAdminLevel(val);
				break;
			case 'E': // 경험치
				Ingame_Socket.Instance.SendAdminExp(val);
				break;
			case 'P': // 체력
				Ingame_Socket.Instance.SendAdminHp(val);
				break;
			case 'S': // 스태미나
				Ingame_Socket.Instance.SendAdminStamina(val);
				break;
			case 'W':
				// Matching uses Contains, so extra characters around a code are ignored, and the
				// first code that matches in this order wins.
				if (msg.Contains("WRHB")) {
					Ingame_Socket.Instance.SendAdminRemoveHalfBrokenWeapon();
				} else if (msg.Contains("WHB")) {
					Ingame_Socket.Instance.SendAdminHalfBrokenWeapon();
				} else if (msg.Contains("WB")) {
					Ingame_Socket.Instance.SendAdminBrokenWeapon();
				} else if (msg.Contains("WW")) {
					Ingame_Socket.Instance.SendAdminWeakenWeapon();
				} else if (msg.Contains("WE")) {
					Ingame_Socket.Instance.SendAdminEnchantWeapon();
				}
				break;
			// R and K both set the same search time scale from a percentage, so a value of 50
			// gives 0.5.
			case 'R': // 탐색속도
				SearchManager.inst.SetTimeScale(val * 0.01f);
				Ingame_Panel<ChattingManager>.inst.MakeChatLog(AllLogType.LOG, "[탐색속도] timeScale = " + (val * 0.01f));
				break;
			case 'K': // 공격속도
				SearchManager.inst.SetTimeScale(val * 0.01f);
				Ingame_Panel<ChattingManager>.inst.MakeChatLog(AllLogType.LOG, "[공격속도] timeScale = " + (val * 0.01f));
				break;
		}

	}

	/// <summary>
	/// Clears the input and sets opened so the next redraw plays the slide-in. Without a socket the
	/// text is discarded.
	/// </summary>
	public void SendChatMessage(string _Text) {
		opened = true;
		input.value = string.Empty;
		inputLabel.text = string.Empty;

		if (Ingame_Socket.Instance != null) {
			Ingame_Socket.Instance.SendChatMessage(_Text, MyChatType);
		}
	}

	public void SendEmojiMessage(string emoji, int fieldType = 0) {
		if(Ingame_Socket.Instance == null) {
			return;
		}

		// fieldType이 존재할경우는 게임이나 스킬의 이유로 자동으로 emoji채팅이 발생되어 지는 것. 아무런 정보 데이타가 없을시 기본값인 0으로 설정한다.
		Ingame_Socket.Instance.SendChatMessage(emoji, ChatType.Emoji, fieldType);
	}

	/// <summary>
	/// Stores the entry and, until DISABLED_SCROLL_LOG_SIZE rows exist, creates one more row. A
	/// redraw is scheduled only while the panel is open; otherwise the flags wait for the next
	/// OnOpen.
	/// </summary>
	public void MakeChatLog(AllLogType type, string content, string emoji = "") {
		addLog(type, content, emoji);

		if (logCount < DISABLED_SCROLL_LOG_SIZE) {
			GameObject go = NGUITools.AddChild(wrapContent.gameObject, chatPrefab);
			// Rows are named 9 down to 1 in creation order, and the reverse alphabetical sort in
			// OnUpdateChat puts them back in that order.
			go.name = (DISABLED_SCROLL_LOG_SIZE - logCount).ToString();
			// Scrolling stays off while rows are still being added. OnUpdateChat turns it on once
			// there are more entries than rows.
			scrollView.enabled = false;

			logCount++;
		}

		isUpdated = true;
		opened = true;
		if(IsOpened()) {
			StartCoroutine("UpdateChat");
		}
	}

	/// <summary>
	/// Each call starts its own coroutine, so several logs within 0.1 s each trigger a redraw.
	/// </summary>
	IEnumerator UpdateChat() {
		yield return new WaitForSeconds(0.1f);
		OnUpdateChat();
	}

	public void SetupChatType(ChatType _ChatType = ChatType.NONE) {
		MyChatType = _ChatType;
	}

	/// <summary>
	/// Drops the oldest entry when the queue is full, then enqueues. The dummy widget is shown from
	/// the second entry on. Its height is 50 per entry, so 4 entries give 200, and it stops at 99 ×
	/// 50 = 4950 once the queue is full.
	/// </summary>
	private void addLog(AllLogType type, string content, string emoji = "") {

		if (listParagraph.Count >= PARAGRAPH_CAPACITY) {
			listParagraph.Dequeue();
		}

		listParagraph.Enqueue(new ChatParagraph(type, content, emoji));

		if (listParagraph.Count > 1) { // 시작이후 하나의 채팅이 추가 될 떄마다 활성화
			if (!dummy.gameObject.activeSelf) {
				dummy.gameObject.SetActive(true);
			}
		}

		if(listParagraph.Count < PARAGRAPH_CAPACITY) {
			dummy.SetDimensions((int)2, listParagraph.Count * 50);
		}
	}

	/// <summary>
	/// maxIndex is count - 1. For two or more entries the wrap content is switched off and on; for
	/// an empty queue maxIndex is held at 0.
	/// </summary>
	private void OnUpdateChat() {
		wrapContent.minIndex = 0;
        wrapContent.maxIndex = listParagraph.Count - 1;

		if(2 <= listParagraph.Count) {
		    wrapContent.enabled = false;
		    wrapContent.enabled = true;
        }
        else if(listParagraph.Count == 0) {
            wrapContent.maxIndex = 0;
        }

		// The snapshot runs oldest first, so realIndex 0 maps to the newest entry; with 5 entries
		// it reads para[4]. Abs folds negative real indices onto the same range.
		var para = listParagraph.ToArray();
		if (listParagraph != null && listParagraph.Count > 0) { 
            wrapContent.onInitializeItem = delegate (GameObject go, int wrapIndex, int realIndex) {
                var chatIndex = Mathf.Abs(realIndex);
                // Inactive rows and indices past the last entry keep their current content.
                if(go.activeSelf == false || chatIndex > wrapContent.maxIndex) {
                    return;
                }

                var pIndex = para.Length - 1 - chatIndex;
			    ChatLog log = go.GetComponent<ChatLog>();
			    if (para[pIndex].type == ((int)AllLogType.EMOJI)) {
				    log.SetEmojiLog(para[pIndex].chatLog, para[pIndex].emoji);
			    } else {
				    log.SetLog(para[pIndex].chatLog);
			    }
			    // Every bound row gets its tween stopped and half alpha. Only the row at wrapIndex
			    // 0 right after a new entry gets full alpha and becomes the tween that fades in.
			    go.GetComponent<TweenAlpha>().enabled = false;
			    log.SetIconAlpha(0.5f);

			    if (wrapIndex == 0 && isUpdated) { // 업데이트 직후 첫 로그애만 알파 효과
				    log.SetIconAlpha(1f);
				    tween = go.GetComponent<TweenAlpha>();
				    tween.ResetToBeginning();
			    }
            };
		}

		wrapContent.SortAlphabeticallyReverse();

		// With more entries than rows, scrolling is enabled, and the view snaps back to the start
		// unless the user is dragging.
		if (listParagraph.Count > DISABLED_SCROLL_LOG_SIZE) {
			scrollView.enabled = true;
		}

		if (listParagraph.Count > DISABLED_SCROLL_LOG_SIZE && !scrollView.isDragging) {
			scrollView.ResetPosition();
		}

		// Cleared after sorting, so rows bound later while scrolling are not highlighted again.
		isUpdated = false;
		if(tween != null) {
			tween.PlayForward();
		}

		// Only when the panel is open and a message was sent or logged since opening does the
		// newest row slide up 44 units over 0.05 s.
		if (IsOpened() && opened && tween != null) {
            tween.transform.localPosition = new Vector3(0f, -44f, 0f);
			tween.transform.DOLocalMoveY(0f, 0.05f);
		}

        // Wheel speed grows with the entry count, so 20 entries give 5.
        scrollView.scrollWheelFactor = 0.25f * listParagraph.Count;
    }
}
