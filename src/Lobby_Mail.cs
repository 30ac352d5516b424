/*
 * Shows the lobby mailbox panel as a recycled scroll list of mail items backed by the shared
 * LobbyResult.mailList. InitConnectObject must run first, because it looks up the scroll view and
 * its wrap container, which RefeshTotalUIDataInThisPanel uses without null checks. A refresh sorts
 * the shared list, hides pooled rows that have no mail, sets the wrap index range and item
 * callback, and then resets the scroll. Each visible row gets its mail through
 * Lobby_Mail_Item.Init. Closing the panel asks the request manager to check for new post before
 * the panel is closed.
 */
using System;
using System.Collections.Generic;
using BlackSurvival.Model;
using Valvador.Http;
using UnityEngine;

public class Lobby_Mail : Lobby_Panel_Parent
{
    private const int MAIL_LIST_COUNT = 5;

    private const int MAIL_CONTENTS_GAP_SIZE = 115;

    /// <summary>
    /// Backing field for the static Instance property; nothing shown here assigns it.
    /// </summary>
    private static Lobby_Mail instance;

    private UIWrapContent wrapContents;

    private UIScrollView scrollView;

    /// <summary>
    /// Pooled row objects. InitMailItem hides the entries whose index has no mail.
    /// </summary>
    public List<GameObject> mailList = new List<GameObject>();

    public static Lobby_Mail Instance
    {
        get
        {
            return Lobby_Mail.instance;
        }
        set
        {
            Lobby_Mail.instance = value;
        }
    }

    private void Awake()
    {
    }

    public void InitConnectObject()
    {
        this.scrollView = base.transform.FindChild("Scroll_Mail").GetComponent<UIScrollView>();
        // The wrap container must be the scroll view's first child.
        this.wrapContents = this.scrollView.transform.GetChild(0).GetComponent<UIWrapContent>();
    }

    /// <summary>
    /// The order matters: the list is sorted before any row is bound, and the wrap content is
    /// re-sorted only after SetList has installed the index range and callback.
    /// </summary>
    public void RefeshTotalUIDataInThisPanel()
    {
        LobbyResult.SortMailList();
        this.InitMailItem();
        this.SetList();
        this.wrapContents.SortBasedOnScrollMovement();
        this.scrollView.ResetPosition();
    }

    /// <summary>
    /// Appends a PATCH_NOTICE mail with no reward, dated 50 seconds ahead, to the shared list and
    /// logs the new count; it does not refresh the panel.
    /// </summary>
    public void TestMail()
    {
        Mail mail = new Mail();
        mail.type = MailType.PATCH_NOTICE;
        mail.title = "하이";
        mail.attachment = new MailAttachment();
        mail.attachment.goodsType = GoodsType.NONE;
        mail.attachment.amount = 0;
        mail.content = "오키";
        mail.createDtm = DateTime.Now + TimeSpan.FromSeconds(50.0);
        mail.status = MailStatus.UNREAD;
        mail.publishId = "0";
        LobbyResult.mailList.Add(mail);
        ArchLogger.DebugHighlight(LobbyResult.mailList.Count.ToString());
    }

    private void InitMailItem()
    {
        this.wrapContents.gameObject.SetActive(true);
        // With five or more mails, every pooled row stays active and the wrap callback decides
        // what each row shows.
        if (LobbyResult.mailList.Count >= 5)
        {
            return;
        }
        if (LobbyResult.mailList == null || LobbyResult.mailList.Count == 0)
        {
            this.wrapContents.gameObject.SetActive(false);
        }
        // Example: 3 mails and 5 pooled rows hide rows 3 and 4. With 0 mails the whole container
        // is already hidden.
        for (int i = LobbyResult.mailList.Count; i < this.mailList.Count; i++)
        {
            this.mailList[i].SetActive(false);
        }
    }

    private void SetList()
    {
        if (LobbyResult.mailList.Count <= 0)
        {
            return;
        }
        this.wrapContents.itemSize = 115;
        // Real indices run from 0 down to -(count-1), so negating one gives the list position.
        // With 8 mails, minIndex is -7 and realIndex -3 shows mailList[3].
        this.wrapContents.minIndex = -(LobbyResult.mailList.Count - 1);
        this.wrapContents.maxIndex = 0;
        this.wrapContents.onInitializeItem = delegate (GameObject go, int wrapIndex, int realIndex)
        {
            if (-realIndex >= LobbyResult.mailList.Count)
            {
                return;
            }
            // The row is deactivated here and then reactivated by Init.
            go.SetActive(false);
            go.GetComponent<Lobby_Mail_Item>().Init(LobbyResult.mailList[-realIndex]);
        };
        // Five or fewer mails fit without wrapping, so the alphabetical re-sort and scroll reset
        // are skipped.
        if (LobbyResult.mailList.Count <= 5)
        {
            return;
        }
        this.wrapContents.SortAlphabetically();
        this.scrollView.ResetPosition();
    }

    private void OnClickClose()
    {
        SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
        Lobby_Request_Manager instance = MonoBehaviourInstance<Lobby_Request_Manager>.Instance;
        instance.GetNewPostArrived();
        MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel();
    }
}
