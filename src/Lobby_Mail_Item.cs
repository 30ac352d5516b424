/*
 * Binds one Mail to a reusable list row and handles the popups and server actions started from it.
 * Init rebuilds the whole row from the mail each time a row object is reused. It sets the new-mail
 * icon, the type icon and label, the relative creation and expiry texts, and the title, then
 * attaches one click handler chosen by mail type. Notice mails open a notice popup and can be
 * marked read or removed. Other mails open a reward popup. For attachments with a product id, the
 * product, and for skins the skin, is fetched from the server before the popup is shown. Every
 * button action goes through the Lobby_Request_Manager singleton, after the clicked mail has been
 * passed to its SetMail.
 */
using System;
using System.Collections;
using BlackSurvival.Model;
using Valvador.Http;
using UnityEngine;

public class Lobby_Mail_Item : MonoBehaviour
{
    private const string LETTER_IDENTIFIER = "BP001";

    public GameObject newIcon;

    public GameObject button;

    public UILabel button_label;

    public UILabel mailType_label;

    public UISprite mailType_sprite;

    public UILabel createTimeType_label;

    public UILabel mailTitle_label;

    public UILabel expiredTime_label;

    /// <summary>
    /// The mail currently bound to this row. It is replaced on every Init.
    /// </summary>
    private Mail mail;

    /// <summary>
    /// Filled by SetContents and later passed to the popups, so letter mails show localized text
    /// instead of the raw fields.
    /// </summary>
    private string mailTitle = string.Empty;

    private string mailContent = string.Empty;

    public void Init(Mail mail)
    {
        base.gameObject.SetActive(true);
        // SetButton adds its handler with Delegate.Combine. Clearing first keeps a reused row from
        // firing the handlers of earlier mails.
        UIEventListener.Get(this.button).onClick = null;
        this.mail = mail;
        this.SetStatus();
        this.SetType();
        this.SetCreateTimeText();
        this.SetExpiredTimeText();
        this.SetContents();
        this.SetButton();
    }

    public long GetItemNum()
    {
        return this.mail.mailNum;
    }

    /// <summary>
    /// Any status other than READ shows the new-mail icon.
    /// </summary>
    private void SetStatus()
    {
        if (this.mail.status == MailStatus.READ)
        {
            this.newIcon.SetActive(false);
        }
        else
        {
            this.newIcon.SetActive(true);
        }
    }

    private void SetType()
    {
        // For NONE the label and sprite keep whatever the previous mail on this reused row set.
        if (this.mail.type == MailType.NONE)
        {
            ArchLogger.Log("[Lobby_Mail_Item] type is none");
            return;
        }
        this.mail.SetMailNoticeType();
        this.mailType_label.text = this.mail.type.GetMailTypeLabel();
        if (this.mail.attachment == null)
        {
            ArchLogger.Log("[Lobby_Mail_Item] attachment is null");
            this.mailType_sprite.atlas = (Resources.Load("Atlas/LobbyUI_2nd", typeof(UIAtlas)) as UIAtlas);
            this.mailType_sprite.spriteName = "Common_Mail_Icon_01";
            return;
        }
        // GEM and BEARPOINT use the Common atlas and GOLD uses LobbyUI_2nd. Every other goods type
        // also falls back to Common.
        if (this.mail.attachment.goodsType == GoodsType.GEM || this.mail.attachment.goodsType == GoodsType.BEARPOINT)
        {
            this.mailType_sprite.atlas = (Resources.Load("Atlas/Common", typeof(UIAtlas)) as UIAtlas);
        }
        else if (this.mail.attachment.goodsType == GoodsType.GOLD)
        {
            this.mailType_sprite.atlas = (Resources.Load("Atlas/LobbyUI_2nd", typeof(UIAtlas)) as UIAtlas);
        }
        else
        {
            this.mailType_sprite.atlas = (Resources.Load("Atlas/Common", typeof(UIAtlas)) as UIAtlas);
        }
        this.mailType_sprite.spriteName = this.mail.attachment.goodsType.GetMailSpriteName();
        // Non-reward mails always show the generic mail icon, but they keep the atlas chosen above
        // by goods type.
        if (this.mail.type != MailType.REWARD)
        {
            this.mailType_sprite.spriteName = "Common_Mail_Icon_01";
        }
    }

    private void SetCreateTimeText()
    {
        DateTime createDtm = this.mail.createDtm;
        // Elapsed time since creation. A creation time in the future gives a negative span and
        // falls through to the "Soon" text.
        TimeSpan timeSpan = DateTime.Now - createDtm;
        string text = string.Empty;
        if (this.mail.attachment != null)
        {
            text = this.mail.attachment.goodsType.GetMailTypeDesc(null);
        }
        else
        {
            text = GoodsType.NONE.GetMailTypeDesc(null);
        }
        // The largest unit whose threshold is exceeded is used, shown as that TimeSpan component.
        // For example, 26 hours gives Days = 1, 90 minutes gives Hours = 1, and 45 seconds gives
        // the "Soon" form. The [RRGGBB]…[-] parts are colour tags in the label text.
        if (timeSpan > TimeSpan.FromDays(1.0))
        {
            this.createTimeType_label.text = string.Format("[565C65]{0}{1}|[-] [415627]{2}[-]", timeSpan.Days, LocalizationDB.MailCreateTime("Day"), text);
        }
        else if (timeSpan > TimeSpan.FromHours(1.0))
        {
            this.createTimeType_label.text = string.Format("[565C65]{0}{1}|[-] [415627]{2}[-]", timeSpan.Hours, LocalizationDB.MailCreateTime("Hour"), text);
        }
        else if (timeSpan > TimeSpan.FromMinutes(1.0))
        {
            this.createTimeType_label.text = string.Format("[565C65]{0}{1}|[-] [415627]{2}[-]", timeSpan.Minutes, LocalizationDB.MailCreateTime("Min"), text);
        }
        else
        {
            this.createTimeType_label.text = string.Format("[565C65]{0}|[-] [415627]{1}[-]", LocalizationDB.MailCreateTime("Soon"), text);
        }
    }

    private void SetExpiredTimeText()
    {
        DateTime expireDtm = this.mail.expireDtm;
        // Remaining time until expiry, using the same thresholds as the creation text. A mail that
        // has already expired gets the "Soon" text. The localized day, hour and minute strings are
        // used as format strings with the number as {0}.
        TimeSpan timeSpan = expireDtm - DateTime.Now;
        if (timeSpan > TimeSpan.FromDays(1.0))
        {
            this.expiredTime_label.text = string.Format(LocalizationDB.MailExpireTime("Day"), timeSpan.Days);
        }
        else if (timeSpan > TimeSpan.FromHours(1.0))
        {
            this.expiredTime_label.text = string.Format(LocalizationDB.MailExpireTime("Hour"), timeSpan.Hours);
        }
        else if (timeSpan > TimeSpan.FromMinutes(1.0))
        {
            this.expiredTime_label.text = string.Format(LocalizationDB.MailExpireTime("Min"), timeSpan.Minutes);
        }
        else
        {
            this.expiredTime_label.text = string.Format("{0}", LocalizationDB.MailExpireTime("Soon"));
        }
    }

    private void SetContents()
    {
        // Mails whose title equals "BP001" carry a number in their content after the first four
        // characters. For example, content ending in "7" after those characters becomes key "007".
        // A non-numeric tail makes Convert.ToInt32 throw.
        if (this.mail.title.Equals("BP001"))
        {
            int num = Convert.ToInt32(this.mail.content.Substring(4, this.mail.content.Length - 4));
            // The sender-letter entry is split on '_'. Part 0 is the key for the localized title
            // and part 1 is the body text.
            string text = LocalizationControl.GetTextData(eTextPath_01.Mail, eTextPath_02.Mail_Sender_Letter, num.ToString("D3")).Split(new char[]
            {
                '_'
            })[0];
            this.mailTitle = LocalizationControl.GetTextData(eTextPath_01.Mail, eTextPath_02.Mail_Title, text);
            this.mailContent = LocalizationControl.GetTextData(eTextPath_01.Mail, eTextPath_02.Mail_Sender_Letter, num.ToString("D3")).Split(new char[]
            {
                '_'
            })[1];
        }
        else
        {
            this.mailTitle = this.mail.title;
            this.mailContent = this.mail.content;
        }
        // Only the title is shown on the row; the content is kept for the popups.
        this.mailTitle_label.text = this.mailTitle;
    }

    private void SetButton()
    {
        // For NONE, no handler is attached, and since Init cleared onClick the button does
        // nothing.
        if (this.mail.type == MailType.NONE)
        {
            return;
        }
        if (this.mail.type == MailType.PATCH_NOTICE || this.mail.type == MailType.ETC_NOTICE)
        {
            UIEventListener uieventListener = UIEventListener.Get(this.button);
            uieventListener.onClick = (UIEventListener.VoidDelegate)Delegate.Combine(uieventListener.onClick, new UIEventListener.VoidDelegate(this.OnNoticeMailClick));
        }
        else
        {
            UIEventListener uieventListener2 = UIEventListener.Get(this.button);
            uieventListener2.onClick = (UIEventListener.VoidDelegate)Delegate.Combine(uieventListener2.onClick, new UIEventListener.VoidDelegate(this.OnClickMailReward));
        }
    }

    private void OnNoticeMailClick(GameObject go)
    {
        // The mail is given to both the request manager and the data checker. OnclickHelpshift
        // later reads it back from the data checker.
        MonoBehaviourInstance<Lobby_Request_Manager>.Instance.SetMail(this.mail);
        MonoBehaviourInstance<Lobby_Data_Checker>.Instance.SetSelectMail(this.mail);
        // An unread notice is marked read as soon as it is opened, before the popup appears.
        if (this.mail.status == MailStatus.UNREAD)
        {
            this.OnClickReadNotice();
        }
        if (this.mail.type == MailType.PATCH_NOTICE)
        {
            // Patch notices get two buttons, one opening the FAQ entry and one removing the
            // notice. Other notices get one button, and both callbacks delete the mail.
            PopUpControl.inst.NoticeMailPopup(ButtonCountType.TWO, this.mailTitle, this.mailContent, this.mail.subTitle, "Common_Icon_Document", PopupImageFormat.SPRITE, "Common_Nadja_Pic", new EventDelegate.Callback(this.OnclickHelpshift), new EventDelegate.Callback(this.OnClickRemoveNotice));
        }
        else
        {
            PopUpControl.inst.MailPopup(ButtonCountType.ONE, this.mailTitle, this.mailContent, this.mail.subTitle, "Common_Icon_Document", PopupImageFormat.SPRITE, "Common_Nadja_Pic", new EventDelegate.Callback(this.OnClickRemoveMail), new EventDelegate.Callback(this.OnClickRemoveMail));
        }
    }

    private void OnClickMailReward(GameObject go)
    {
        MonoBehaviourInstance<Lobby_Request_Manager>.Instance.SetMail(this.mail);
        // Reward mails without an attachment show a plain popup whose callbacks only delete the
        // mail.
        if (this.mail.attachment == null)
        {
            PopUpControl.inst.MailPopup(ButtonCountType.ONE, this.mailTitle, this.mailContent, this.mail.subTitle, string.Empty, PopupImageFormat.MAIL, "Common_Nadja_Pic", new EventDelegate.Callback(this.OnClickRemoveMail), new EventDelegate.Callback(this.OnClickRemoveMail));
        }
        else
        {
            string text = string.Empty;
            // BEARPOINT amounts use the point phrasing and every other goods type uses the count
            // phrasing.
            if (this.mail.attachment.goodsType == GoodsType.BEARPOINT)
            {
                text = Korean.ReplaceJosa(LocalizationDB.StringFormat("{0}점_을 얻었습니다.", new object[]
                {
                    this.mail.attachment.amount
                }));
            }
            else
            {
                text = Korean.ReplaceJosa(LocalizationDB.StringFormat("{0}개_를 얻었습니다.", new object[]
                {
                    this.mail.attachment.amount
                }));
            }
            // The letter check comes first, so a "BP001" mail never reaches the product lookup
            // even if it has a product id.
            if (this.mail.title.Equals("BP001"))
            {
                PopUpControl.inst.MailPopup(ButtonCountType.ONE, this.mailTitle, this.mailContent, text, this.mail.attachment.goodsType.GetSpriteName(), PopupImageFormat.MAIL, "Common_Mail_Icon_Letter", new EventDelegate.Callback(this.OnClickGetRewardAndRemoveMail), new EventDelegate.Callback(this.OnClickGetRewardAndRemoveMail));
            }
            else if (this.mail.attachment.productId == null)
            {
                PopUpControl.inst.MailPopup(ButtonCountType.ONE, this.mailTitle, this.mailContent, text, this.mail.attachment.goodsType.GetSpriteName(), PopupImageFormat.MONSTER, MonsterClass.MAGE, new EventDelegate.Callback(this.OnClickGetRewardAndRemoveMail), new EventDelegate.Callback(this.OnClickGetRewardAndRemoveMail));
            }
            else
            {
                // Mails with a product id need server data, so the popup is shown later from a
                // coroutine.
                base.StartCoroutine(this.ProductMailPopup(this.mail));
            }
        }
    }

    /// <summary>
    /// Fetches the attached product and picks a popup by product type. A null result from
    /// ApiRequestHandler.Process, or an unhandled product type, shows a failure alert instead. The
    /// callbacks still act through this row's mail field, not the mail parameter.
    /// </summary>
    private IEnumerator ProductMailPopup(Mail mail)
    {
        using (HttpRequest req = ProductApi.product(mail.attachment.productId))
        {
            yield return base.StartCoroutine(req);
            ProductApi.ProductResult copyProduct = ApiRequestHandler.Process<ProductApi.ProductResult>(req);
            if (copyProduct != null && copyProduct.product != null)
            {
                switch (copyProduct.product.productType)
                {
                    case ProductType.CHARACTER:
                        // Characters are shown with the character's name and its default skin.
                        PopUpControl.inst.MailPopup(ButtonCountType.ONE, this.mailTitle, this.mailContent, Korean.ReplaceJosa(LocalizationDB.StringFormat("{0}_(을)를 받았습니다.", new object[1] { GameDB.character.GetCharacterName(copyProduct.product.characterClass) })), mail.attachment.goodsType.GetSpriteName(), PopupImageFormat.SKIN, GameDB.character.GetDefaultSkinType(copyProduct.product.characterClass), new EventDelegate.Callback(this.OnClickGetRewardAndRemoveMail), new EventDelegate.Callback(this.OnClickGetRewardAndRemoveMail));
                        break;
                    case ProductType.CHARACTER_SKIN:
                        {
                            // Skins need a second request by the same product id to learn the skin
                            // type. The break inside the using leaves the switch, and reqSkin is
                            // disposed on the way out.
                            using (HttpRequest reqSkin = CharacterApi.skinProduct(mail.attachment.productId))
                            {
                                yield return base.StartCoroutine(reqSkin);
                                CharacterApi.SkinResult skinRes = ApiRequestHandler.Process<CharacterApi.SkinResult>(reqSkin);
                                if (skinRes != null)
                                {
                                    CharacterSkin skin = skinRes.skin;
                                    PopUpControl.inst.MailPopup(ButtonCountType.ONE, this.mailTitle, this.mailContent, Korean.ReplaceJosa(LocalizationDB.StringFormat("{0}_(을)를 받았습니다.", new object[1] { GameDB.character.GetSkinName(skin.characterSkinType) })), mail.attachment.goodsType.GetSpriteName(), PopupImageFormat.SKIN, skin.characterSkinType, new EventDelegate.Callback(this.OnClickGetRewardAndRemoveMail), new EventDelegate.Callback(this.OnClickGetRewardAndRemoveMail));
                                    break;
                                }
                                else
                                {
                                    PopUpControl.inst.AlertNoCallback(LocalizationDB.Dynamic("접근 실패"));
                                }
                            }
                            break;
                        }
                    case ProductType.POTENTIAL_SKILL:
                        {
                            // The product's potentialSkillId is cast to Specialty to find its
                            // data, whose name and icon fill the popup with a sprite from the
                            // "Common" atlas.
                            SpecialtyData data = GameDB.specialty.Find((Specialty)copyProduct.product.potentialSkillId);
                            PopUpControl.inst.MailCustomSpritePopup(ButtonCountType.ONE, this.mailTitle, this.mailContent, Korean.ReplaceJosa(LocalizationDB.StringFormat("{0}_(을)를 받았습니다.", new object[1] { data.name })), mail.attachment.goodsType.GetSpriteName(), PopupImageFormat.SPRITE, data.GetIconSprite(), "Common", new EventDelegate.Callback(this.OnClickGetRewardAndRemoveMail), new EventDelegate.Callback(this.OnClickGetRewardAndRemoveMail));
                            break;
                        }
                    default:
                        PopUpControl.inst.AlertNoCallback(LocalizationDB.Dynamic("접근 실패"));
                        break;
                }
            }
            else
            {
                PopUpControl.inst.AlertNoCallback(LocalizationDB.Dynamic("접근 실패"));
            }
        }
    }

    private void OnClickReadNotice()
    {
        // Called only after the click handlers have passed this mail to SetMail.
        Lobby_Request_Manager instance = MonoBehaviourInstance<Lobby_Request_Manager>.Instance;
        instance.ReadSelectedMail();
    }

    private void OnClickRemoveNotice()
    {
        Lobby_Request_Manager instance = MonoBehaviourInstance<Lobby_Request_Manager>.Instance;
        instance.ReceivedNoticeMail();
    }

    private void OnclickHelpshift()
    {
        // The read request is sent before the checks below, so it still goes out when the platform
        // or mail check then shows an alert.
        this.OnClickReadNotice();
        // Set by OnNoticeMailClick through Lobby_Data_Checker.SetSelectMail.
        Mail selectMail = MonoBehaviourInstance<Lobby_Data_Checker>.Instance.GetSelectMail();
        if (!Application.isMobilePlatform)
        {
            PopUpControl.inst.AlertNoCallback(LocalizationDB.Dynamic("모바일 기기에서만 클릭하세요."));
            return;
        }
        if (selectMail == null)
        {
            PopUpControl.inst.AlertNoCallback(LocalizationDB.Dynamic("해당 공지가 없습니다."));
            return;
        }
        // The notice's publishId is used as the FAQ identifier.
        Singleton<HelpShiftObject>.inst.OnShowSingleFAQ(selectMail.publishId);
    }

    private void OnClickRemoveMail()
    {
        Lobby_Request_Manager instance = MonoBehaviourInstance<Lobby_Request_Manager>.Instance;
        instance.DeleteSelectedMail();
    }

    /// <summary>
    /// The flag passed on is true exactly when the mail is still UNREAD, so the request manager is
    /// told whether a read step is still pending.
    /// </summary>
    public void OnClickGetRewardAndRemoveMail()
    {
        if (this.mail.status == MailStatus.UNREAD)
        {
            Lobby_Request_Manager instance = MonoBehaviourInstance<Lobby_Request_Manager>.Instance;
            instance.ReadSelctedMailAndGetRewardAndDelete(true);
        }
        else
        {
            Lobby_Request_Manager instance2 = MonoBehaviourInstance<Lobby_Request_Manager>.Instance;
            instance2.ReadSelctedMailAndGetRewardAndDelete(false);
        }
    }
}
