/*
 * Drives the lobby's server traffic. Each public entry point turns on the loading overlay and
 * starts a coroutine. The coroutine sends one or more HTTP requests, waits for them and unwraps
 * each response with ApiRequestHandler.Process. On a non-null result it writes the data into the
 * shared static LobbyResult store, then refreshes panels, plays sounds or shows alerts. State is
 * shared through LobbyResult and three fields: the mail chosen with SetMail, the setting kind
 * recorded before a user-info change, and the in-game socket object. Purchases run in stages: a
 * product list is loaded into LobbyResult.responseProductList, one product goes into
 * selectedProductForBuy, and BuyProductAfterSetProductID checks local currency before posting the
 * purchase.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Valvador.Http;
using BlackSurvival.Model;
using UnityEngine;

public partial class Lobby_Request_Manager : MonoBehaviourInstance<Lobby_Request_Manager>
{

    #region Members
    /// <summary>
    /// Setting kind written by the public user-info setters just before their request starts. The
    /// success handler's switch reads this field, so it must still hold that kind when the response
    /// arrives.
    /// </summary>
    SettingType userType;
    /// <summary>
    /// Mail targeted by the read, delete, reward and notice actions. It is set only through
    /// SetMail. The coroutines read its mailNum again after the response arrives, so a SetMail call
    /// in between changes which local entry gets updated.
    /// </summary>
    Mail mail;
    /// <summary>
    /// Recover products filtered out of responseProductList by
    /// SetCharBuyProductPriceByResponseProductList. It is rebuilt on every call for a character
    /// whose status is not NORMAL.
    /// </summary>
    List<Product> recorverProducList;
    /// <summary>
    /// Socket instance created by JoinRoom or JoinScenarioRoom and destroyed by DestroySocket. Only
    /// the most recently created instance is referenced.
    /// </summary>
    GameObject pSocketObject;
    #endregion

    #region EnterChar
    /// <summary>
    /// Shows the overlay, then hands the callback to the RequestEnterChar coroutine.
    /// </summary>
    public void GetEnterChar( Action action )
    {
        LoadingOn();
        StartCoroutine(RequestEnterChar(action));
    }

    #endregion

    #region ChangeGrade
    /// <summary>
    /// Sends the grade edit for the given number. On success the character list is reloaded through
    /// GetSelectCharUpdate.
    /// </summary>
    public void ChangeCharacterGrade( int num)
    {
        LoadingOn();
        StartCoroutine(RequestChangeCharacterGrade(num));
    }

    IEnumerator RequestChangeCharacterGrade( int num )
    {
        using (HttpRequest req = CharacterApi.CharacterEdit(num))
        {
            // Yielding on StartCoroutine of the request waits until the HTTP exchange has
            // finished, so Process below reads a complete response.
            yield return StartCoroutine(req);

            CharacterApi.CharacterEditResult result = ApiRequestHandler.Process<CharacterApi.CharacterEditResult>(req);
            if (result != null)
            {
                // GetSelectCharUpdate turns the overlay on again and reloads all characters, so
                // the new grade reaches the enter and selected characters and their panels.
                GetSelectCharUpdate();
            }
        }

        LoadingOff();
    }
    #endregion

    #region MCP Function
    /// <summary>
    /// Admin command: marks the character with the given number dead on the server, then reloads
    /// the character list.
    /// </summary>
    public void AdminKillCharacter( long num )
    {
        LoadingOn();
        StartCoroutine(RequestDeadCharacter(num));
    }

    IEnumerator RequestDeadCharacter(long num)
    {
        // The kill response itself is not examined; the list request that follows runs whatever
        // the first request returned.
        using (HttpRequest req = CharacterApi.deadCharacter(num))
        {
            yield return StartCoroutine(req);

            using (HttpRequest req2 = CharacterApi.characters())
            {
                yield return StartCoroutine(req2);

                // Getting Character List Related Code

                CharacterApi.CharactersResult result = ApiRequestHandler.Process<CharacterApi.CharactersResult>(req2);
                if (result != null)
                {
                    // The existing list object is emptied or created and then replaced outright by
                    // the server's list, so any other holder of the old list sees it emptied.
                    if (LobbyResult.charList != null)
                    {
                        LobbyResult.charList.Clear();
                    }
                    else
                    {
                        LobbyResult.charList = new List<BlackSurvival.Model.Character>();
                    }
                    LobbyResult.charList = result.characters;
                    LobbyResult.UpdateCharacterRecoveringTimes();

                    // The enter character is looked up by characterNum in the fresh list, so
                    // LobbyResult points at the new server object rather than the old one.
                    int enterCharIndex = LobbyResult.charList.FindIndex(charlist => charlist.characterNum == LobbyResult.enterChar.characterNum);
                    LobbyResult.SetEnterCharacterFromServer(LobbyResult.charList[enterCharIndex]);

                    // The selected character becomes the one whose class equals the enter
                    // character's class.
                    LobbyResult.SetSelctedCharacter(result.characters.Find(x => x.characterClass == LobbyResult.enterChar.characterClass));
                }
                // LoadingOff has no counter, so calling it here and again after the outer block
                // simply leaves the overlay hidden.
                LoadingOff();
            }
        }
        LoadingOff();
    }
    #endregion

    #region PostArriveCheck
    /// <summary>
    /// Asks whether new mail has arrived for the current user. It also refreshes the mail badge,
    /// the currency display and the league display.
    /// </summary>
    public void GetNewPostArrived()
    {
        LoadingOn();
        StartCoroutine(RequestNewPostArrived());
    }

    IEnumerator RequestNewPostArrived()
    {
        using (HttpRequest req = UserApi.newPostArrived(LobbyResult.user.userNum))
        {
            yield return StartCoroutine(req);

            UserApi.newPostResult result = ApiRequestHandler.Process<UserApi.newPostResult>(req);
            if (result != null)
            {
                // The returned user replaces the cached one first, so the refreshers that follow
                // read the new mail flag and balances.
                LobbyResult.SetUser(result.user);
                Lobby_UIData_Refresher.Instance.RefreshUIDataInMainMailNew();
                Lobby_UIData_Refresher.Instance.RefreshUIDataInMainCurrency();
                Lobby_Main.Instance.SetUserLeague();
            }
        }
        LoadingOff();
    }
    #endregion

    #region MAIL
    /// <summary>
    /// Only stores the target mail for the next read, delete, reward or notice call; nothing is
    /// sent.
    /// </summary>
    public void SetMail( Mail mail)
    {
        this.mail = mail;
    }

    /// <summary>
    /// The read is sent only when no match is being waited for and the stored mail is still in
    /// mailList.
    /// </summary>
    public void ReadSelectedMail()
    {
        if( IsRequestable() == false)
        {
            return;
        }


        LoadingOn();
        if ( LobbyResult.mailList.Contains( this.mail))
        {
            StartCoroutine(RequestReadSelectedMail());
        }
    }

    IEnumerator RequestReadSelectedMail()
    {
        using (HttpRequest req = MailApi.read(mail.mailNum))
        {
            yield return StartCoroutine(req);
            MailApi.MailsResult result = ApiRequestHandler.Process<MailApi.MailsResult>(req);
            if (result != null)
            {
                // The local entry is found by mailNum and marked READ in place, instead of
                // refetching the whole list, before the panel is redrawn.
                int seletedMailIndex = LobbyResult.mailList.FindIndex(mailData => mailData.mailNum == this.mail.mailNum);
                LobbyResult.mailList[seletedMailIndex].status = MailStatus.READ;
                Lobby_Mail.Instance.RefeshTotalUIDataInThisPanel();
            }
            LoadingOff();
        }
    }

    /// <summary>
    /// Deletes the stored mail on the server while it is still in mailList. On success the matching
    /// local entry is removed and the panel redrawn.
    /// </summary>
    public void DeleteSelectedMail()
    {
        LoadingOn();
        if (LobbyResult.mailList.Contains(this.mail))
        {
            StartCoroutine(RequestDeleteSelectedMail());
        }
    }

    IEnumerator RequestDeleteSelectedMail()
    {
        // Disables the back key, as LoadingOn also does, while the delete is in flight.
        GlobalData.BackKeyStatusInScence = BackKeyStatus.NONE;

        using (HttpRequest req = MailApi.delete(mail.mailNum))
        {
            yield return StartCoroutine(req);
            MailApi.MailsResult result = ApiRequestHandler.Process<MailApi.MailsResult>(req);
            if (result != null)
            {
                int seletedMailIndex = LobbyResult.mailList.FindIndex(mailData => mailData.mailNum == this.mail.mailNum);
                LobbyResult.mailList.RemoveAt(seletedMailIndex);
                Lobby_Mail.Instance.RefeshTotalUIDataInThisPanel();
            }
            LoadingOff();
        }
    }

    /// <summary>
    /// Claims the stored mail's attachment. On success the mail panel and currency display are
    /// refreshed, but the mail stays in mailList.
    /// </summary>
    public void GetSelectedMailReward()
    {
        LoadingOn();
        if (LobbyResult.mailList.Contains(this.mail))
        {
            StartCoroutine(RequestGetSelectedMailReward());
        }
    }

    IEnumerator RequestGetSelectedMailReward()
    {
        using (HttpRequest req = MailApi.recvAttachment(mail.mailNum))
        {
            yield return StartCoroutine(req);
            MailApi.RecvAttachmentResult result = ApiRequestHandler.Process<MailApi.RecvAttachmentResult>(req);
            if (result != null)
            {
                Lobby_Mail.Instance.RefeshTotalUIDataInThisPanel();
                Lobby_UIData_Refresher.Instance.RefreshUIDataInMainCurrency();
            }
            LoadingOff();
        }
    }

    /// <summary>
    /// Combined action: optionally marks the mail read, claims its attachment and drops the mail
    /// from the local list. Passing IsUnRead as false skips the read request for a mail that is
    /// already read.
    /// </summary>
    public void ReadSelctedMailAndGetRewardAndDelete( bool IsUnRead = true )
    {
        LoadingOn();
        if ( LobbyResult.mailList.Contains(this.mail))
        {
            StartCoroutine( RequestReadMailAndGetRewardAndDelete(IsUnRead));
        }
    }

    IEnumerator RequestReadMailAndGetRewardAndDelete(bool IsUnRead = true)
    {
        // If the read request fails, the sequence ends here, so no attachment claim is sent for a
        // mail the server did not mark read.
        if( IsUnRead)
        {
            using (HttpRequest req = MailApi.read(mail.mailNum))
            {
                yield return StartCoroutine(req);
                MailApi.MailsResult result = ApiRequestHandler.Process<MailApi.MailsResult>(req);
                if (result != null)
                {
                    int seletedMailIndex = LobbyResult.mailList.FindIndex(mailData => mailData.mailNum == this.mail.mailNum);
                    LobbyResult.mailList[seletedMailIndex].status = MailStatus.READ;
                }
                else
                {
                    LoadingOff();
                    yield break;
                }
            }
        }

        using (HttpRequest req = MailApi.recvAttachment(mail.mailNum))
        {
            yield return StartCoroutine(req);

            MailApi.RecvAttachmentResult result = ApiRequestHandler.Process<MailApi.RecvAttachmentResult>(req);
            // The same response is parsed a second time into the result container to reach its
            // code, which Process does not hand back. The ?. operator covers a body that does not
            // parse.
            ApiResultContainer<MailApi.RecvAttachmentResult> resultContainer = req.ResponseJson<ApiResultContainer<MailApi.RecvAttachmentResult>>();
            // Besides success, server codes 9053 and 9054 also count as handled, so the mail is
            // removed locally even without reward data. Any other failure leaves the mail in the
            // list.
            if (result != null || resultContainer?.code == 9053 || resultContainer?.code == 9054)
            {
                int seletedMailIndex = LobbyResult.mailList.FindIndex(mailData => mailData.mailNum == this.mail.mailNum);
                LobbyResult.mailList.RemoveAt(seletedMailIndex);

                Lobby_Mail.Instance.RefeshTotalUIDataInThisPanel();
                Lobby_UIData_Refresher.Instance.RefreshUIDataInMainCurrency();
            }
        }

        LoadingOff();
    }

    /// <summary>
    /// Claims a notice mail's attachment and, unlike GetSelectedMailReward, removes the mail from
    /// the local list on success.
    /// </summary>
    public void ReceivedNoticeMail()
    {
        LoadingOn();
        if ( LobbyResult.mailList.Contains(this.mail))
        {
            StartCoroutine(RequestReceivedNoticeMail());
        }
    }

    IEnumerator RequestReceivedNoticeMail()
    {
        using (HttpRequest req = MailApi.recvAttachment(mail.mailNum))
        {
            yield return StartCoroutine(req);
            MailApi.RecvAttachmentResult result = ApiRequestHandler.Process<MailApi.RecvAttachmentResult>(req);
            if (result != null)
            {
                int seletedMailIndex = LobbyResult.mailList.FindIndex(mailData => mailData.mailNum == this.mail.mailNum);
                LobbyResult.mailList.RemoveAt(seletedMailIndex);

                Lobby_Mail.Instance.RefeshTotalUIDataInThisPanel();
                Lobby_UIData_Refresher.Instance.RefreshUIDataInMainCurrency();
            }
            LoadingOff();
        }
    }

    #endregion

    #region UserInfo
    /// <summary>
    /// Each setter in this region sends the whole user record with one field replaced; every other
    /// value comes from the cached LobbyResult.user, so the cache must be current. Here the new
    /// enter character number fills the activeCharacterNum slot.
    /// </summary>
    public void ChangeEnterChar(long _enterCharNum)
    {
        LoadingOn();
        // userType is set before the coroutine starts, so the success handler knows which refresh
        // and alert to run.
        userType = SettingType.SET_ENTER_CHAR;
        StartCoroutine(RequestChangeUserInfo(LobbyResult.user.userNum
                                            , _enterCharNum
                                            , LobbyResult.user.receivePushMsg
                                            , LobbyResult.user.termsAgree
                                            , LobbyResult.user.bgm
                                            , LobbyResult.user.soundEffect
                                            , LobbyResult.user.lastword
                                            , LobbyResult.user.watchword
                                            , LobbyResult.user.appLanguageCode
                                            , LobbyResult.user.tutorialProgress
                                            ));
    }

    /// <summary>
    /// The flag fills the soundEffect slot; the success handler shows an alert and refreshes the FX
    /// setting UI.
    /// </summary>
    public void SetFX( bool _isFxOn)
    {
        LoadingOn();
        userType = SettingType.FX;
        StartCoroutine(RequestChangeUserInfo(LobbyResult.user.userNum
                                            , LobbyResult.user.activeCharacterNum
                                            , LobbyResult.user.receivePushMsg
                                            , LobbyResult.user.termsAgree
                                            , LobbyResult.user.bgm
                                            , _isFxOn
                                            , LobbyResult.user.lastword
                                            , LobbyResult.user.watchword
                                            , LobbyResult.user.appLanguageCode
                                            , LobbyResult.user.tutorialProgress
                                            ));
    }

    /// <summary>
    /// The flag fills the bgm slot; the success handler also starts or stops the lobby music to
    /// match.
    /// </summary>
    public void SetBGM(bool _isBgmOn)
    {
        LoadingOn();
        userType = SettingType.BGM;
        StartCoroutine(RequestChangeUserInfo(LobbyResult.user.userNum
                                            , LobbyResult.user.activeCharacterNum
                                            , LobbyResult.user.receivePushMsg
                                            , LobbyResult.user.termsAgree
                                            , _isBgmOn
                                            , LobbyResult.user.soundEffect
                                            , LobbyResult.user.lastword
                                            , LobbyResult.user.watchword
                                            , LobbyResult.user.appLanguageCode
                                            , LobbyResult.user.tutorialProgress
                                            ));
    }

    /// <summary>
    /// The text fills the lastword slot of the user record.
    /// </summary>
    public void SetSpeechWill(string _speechWill)
    {
        LoadingOn();
        userType = SettingType.SPEECH_WILL;
        StartCoroutine(RequestChangeUserInfo(LobbyResult.user.userNum
                                            , LobbyResult.user.activeCharacterNum
                                            , LobbyResult.user.receivePushMsg
                                            , LobbyResult.user.termsAgree
                                            , LobbyResult.user.bgm
                                            , LobbyResult.user.soundEffect
                                            , _speechWill
                                            , LobbyResult.user.watchword
                                            , LobbyResult.user.appLanguageCode
                                            , LobbyResult.user.tutorialProgress
                                            ));
    }

    /// <summary>
    /// The text fills the watchword slot of the user record.
    /// </summary>
    public void SetSpeechBattle(string _speechBattle)
    {
        LoadingOn();
        userType = SettingType.SPEECH_BATTLE;
        StartCoroutine(RequestChangeUserInfo(LobbyResult.user.userNum
                                            , LobbyResult.user.activeCharacterNum
                                            , LobbyResult.user.receivePushMsg
                                            , LobbyResult.user.termsAgree
                                            , LobbyResult.user.bgm
                                            , LobbyResult.user.soundEffect
                                            , LobbyResult.user.lastword
                                            , _speechBattle
                                            , LobbyResult.user.appLanguageCode
                                            , LobbyResult.user.tutorialProgress
                                            ));
    }

    /// <summary>
    /// The code fills the appLanguageCode slot. The LANGUAGE branch of the success handler only
    /// hides the overlay.
    /// </summary>
    public void SetLanguae(string _language)
    {
        LoadingOn();
        userType = SettingType.LANGUAGE;
        StartCoroutine(RequestChangeUserInfo(LobbyResult.user.userNum
                                             , LobbyResult.user.activeCharacterNum
                                             , LobbyResult.user.receivePushMsg
                                             , LobbyResult.user.termsAgree
                                             , LobbyResult.user.bgm
                                             , LobbyResult.user.soundEffect
                                             , LobbyResult.user.lastword
                                             , LobbyResult.user.watchword
                                             , _language
                                             , LobbyResult.user.tutorialProgress
                                            ));
    }

    /// <summary>
    /// Uses the account leave request instead of a modify. On success the INIT_USER_DATA branch
    /// clears the saved user number and loads the Title scene.
    /// </summary>
    public void SetUserInit()
    {
        LoadingOn();
        userType = SettingType.INIT_USER_DATA;
        StartCoroutine(RequestChangeUserInfo(userType));
    }

    IEnumerator RequestChangeUserInfo( SettingType SettingType )
    {
        // Sends UserApi.leave for the current user. The user in the result is not copied into the
        // cache.
        using (HttpRequest req = UserApi.leave(LobbyResult.user.userNum))
        {
            yield return StartCoroutine(req);


            UserApi.ModifyResult result = ApiRequestHandler.Process<UserApi.ModifyResult>(req);
            if (result != null)
            {
                // The overlay is hidden before the handler runs; the handler hides it again when
                // it ends.
                LoadingOff();

                NotificationAndRefreshResultDataAferSuccessUserInfoChange(userType);
            }
            else
            {
                LoadingOff();
            }
        }
    }


    IEnumerator RequestChangeUserInfo(
                                        long userNum
                                       , long activeCharacterNum
                                       , bool receivePushMsg
                                       , bool termsAgree
                                       , bool bgm
                                       , bool soundEffect
                                       , string lastWord
                                       , string watchWord
                                       , string appLanguage
                                       , int tutorialProgress
     )
    {
        // The match-waiting check is done inside the coroutine. The LoadingOn after it does
        // nothing if the setter already activated the overlay.
        if (IsRequestable() == false)
        {
            yield break;
        }
        LoadingOn();
        // Yields one frame before the request is built.
        yield return null;

        using (HttpRequest req = UserApi.modify(
                                        userNum
                                       , activeCharacterNum
                                       , receivePushMsg
                                       , termsAgree
                                       , bgm
                                       , soundEffect
                                       , lastWord
                                       , watchWord
                                       , appLanguage
                                       , tutorialProgress
                                       ))
        {
            yield return StartCoroutine(req);

            UserApi.ModifyResult result = ApiRequestHandler.Process<UserApi.ModifyResult>(req);
            if (result != null)
            {
                // The server's user replaces the cache before the handler runs, so branches such
                // as SET_ENTER_CHAR and BGM read the confirmed values.
                LobbyResult.SetUser(result.user);
                LoadingOff();

                NotificationAndRefreshResultDataAferSuccessUserInfoChange(userType);
            }
            else
            {
                LoadingOff();
            }
        }
    }

    /// <summary>
    /// Follow-up after a successful user-info change. Depending on the recorded kind it plays a
    /// sound, refreshes the matching UI, shows a localized alert, or for INIT_USER_DATA leaves the
    /// lobby. Every path ends by hiding the overlay.
    /// </summary>
    void NotificationAndRefreshResultDataAferSuccessUserInfoChange(SettingType _userType)
    {
        // The switch reads the userType field; both call sites pass that same field as the
        // argument.
        switch (userType)
        {
            case SettingType.NONE:
                break;
            case SettingType.SET_ENTER_CHAR:
                SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN_READY);
                // The enter character is resolved from the activeCharacterNum the server returned,
                // not from the number that was requested.
                LobbyResult.SetEnterCharacterByNumber(LobbyResult.user.activeCharacterNum);
                Lobby_UIData_Refresher.Instance.RefreshUIDataInTabCharacterStatus();
                Lobby_UIData_Refresher.Instance.RefreshUIDataInMainEnterPicFrame();
                PopUpControl.inst.Alert(LocalizationDB.Dynamic("알림"), LocalizationDB.Dynamic("캐릭터가 변경되었습니다."));
                break;
            case SettingType.BGM:
                PopUpControl.inst.Alert(LocalizationDB.Dynamic("알림"), LocalizationDB.Dynamic("음악 설정이 변경되었습니다."));
                Lobby_UIData_Refresher.Instance.RefreshUIDataInSettingManBGM();
                // With BGM on, the lobby track starts only if nothing is playing, so a track
                // already running is not restarted.
                if (LobbyResult.user.bgm == true)
                {
                    if (SoundManager.Instance.IsPlaying_BGM() == false)
                    {
                        SoundManager.Instance.PlaySoundBGM(SoundBGMType.Lobby);
                    }
                }
                else
                {
                    //SoundManager Null Check
                    if (SoundManager.Instance != null)
                    {
                        SoundManager.Instance.StopSoundBGM();
                    }
                }
                break;
            case SettingType.FX:
                PopUpControl.inst.Alert(LocalizationDB.Dynamic("알림"), LocalizationDB.Dynamic("효과음 설정이 변경되었습니다."));
                Lobby_UIData_Refresher.Instance.RefreshUIDataInSettingManFX();
                break;
            case SettingType.SPEECH_WILL:
                Lobby_UIData_Refresher.Instance.RefreshUIDataInSpeech();
                PopUpControl.inst.Alert(LocalizationDB.Dynamic("알림"), LocalizationDB.Dynamic("유언이 변경되었습니다."));
                break;
            case SettingType.SPEECH_BATTLE:
                Lobby_UIData_Refresher.Instance.RefreshUIDataInSpeech();
                PopUpControl.inst.Alert(LocalizationDB.Dynamic("알림"), LocalizationDB.Dynamic("전투대사가 변경 되었습니다."));
                break;
            case SettingType.LANGUAGE:
                break;

            // Stops music, saves an empty encrypted user number so no user number stays stored,
            // then loads the Title scene.
            case SettingType.INIT_USER_DATA:
                // :: Stop SoundManager BGM 
                if (SoundManager.Instance != null)
                {
                    SoundManager.Instance.StopSoundBGM();
                }
                // :: Save Empty UserNum
                GlobalData.SaveEncryptedUserNum(string.Empty);
                // :: LoadScene Title
                GlobalData.LoadScene(SceneName.Title);
                break;
            default:
                break;
        }

        LoadingOff();
    }

    #endregion

    #region ShopProduct
    /// <summary>
    /// Buy flow for the selected character. It reloads the product list for that character class,
    /// picks the product matching type and purchase method, then dispatches the purchase.
    /// IsRequestable is checked here and again inside BuyProductAfterSetProductID.
    /// </summary>
    public void ReqeustSelectedCharProductListAndShowPanelAfterBuy( ProductType _productType , PurchaseMethod _purchaseMethod )
    {
        if (IsRequestable() == false)
        {
            return;
        }
        LoadingOn();
        StartCoroutine(RequestSelectedCharProductListAndBuy(_productType, _purchaseMethod));
    }
    IEnumerator RequestSelectedCharProductListAndBuy(ProductType _productType, PurchaseMethod _purchaseMethod)
    {
        using (HttpRequest req = CharacterApi.products(LobbyResult.selectedChar.characterClass))
        {
            yield return StartCoroutine(req);

            CharacterApi.ProductsResult result = ApiRequestHandler.Process<CharacterApi.ProductsResult>(req);
            if (result != null)
            {
                // Clearing before reassigning empties the old list object as well as replacing the
                // reference.
                if (LobbyResult.responseProductList != null)
                {
                    LobbyResult.responseProductList.Clear();
                }
                LobbyResult.responseProductList = result.products;

                SetSelectedProductByTypeAndPurchaseMethod(_productType, _purchaseMethod);

                BuyProductAfterSetProductID();
            }
            else
            {
                // Only the failure path hides the overlay in this coroutine.
                LoadingOff();
            }
        }
    }
    /// <summary>
    /// Positional overload: keeps only products of the given type and takes the one at
    /// _productIndex. For example, products [CHARACTER, SKIN x, SKIN y] with type CHARACTER_SKIN
    /// and index 1 pick SKIN y.
    /// </summary>
    public void ReqeustSelectedCharProductListAndShowPanelAfterBuy(ProductType _productType, int _productIndex)
    {
        if (IsRequestable() == false)
        {
            return;
        }
        LoadingOn();
        StartCoroutine(RequestSelectedCharProductListAndBuy(_productType, _productIndex));
    }
    IEnumerator RequestSelectedCharProductListAndBuy(ProductType _productType, int _productIndex)
    {
        using (HttpRequest req = CharacterApi.products(LobbyResult.selectedChar.characterClass))
        {
            yield return StartCoroutine(req);
            CharacterApi.ProductsResult result = ApiRequestHandler.Process<CharacterApi.ProductsResult>(req);
            if (result != null)
            {
                if (LobbyResult.responseProductList != null)
                {
                    LobbyResult.responseProductList.Clear();
                }
                // responseProductList now holds only the filtered products, so later lookups over
                // it, such as price queries, see just that type.
                LobbyResult.responseProductList = result.products.FindAll(_products=>_products.productType == _productType);

                SetSelectedCharProduct(LobbyResult.responseProductList[_productIndex]);

                BuyProductAfterSetProductID();
            }
            else
            {
                LoadingOff();
            }
        }
    }

    /// <summary>
    /// Positional pick over the ProductApi list requested for one product type. The server's list
    /// is indexed directly, without further filtering.
    /// </summary>
    public void ReqeustProductListAndShowPanelAfterBuy(ProductType _productType, int _productIndex)
    {
        if (IsRequestable() == false)
        {
            return;
        }
        LoadingOn();
        StartCoroutine(RequestSelectedProductListAndBuy(_productType, _productIndex));
    }
    IEnumerator RequestSelectedProductListAndBuy(ProductType _productType, int _productIndex)
    {
        using (HttpRequest req = ProductApi.products(_productType))
        {
            yield return StartCoroutine(req);
            ProductApi.ProductsResult result = ApiRequestHandler.Process<ProductApi.ProductsResult>(req);
            if (result != null)
            {
                if (LobbyResult.responseProductList != null)
                {
                    LobbyResult.responseProductList.Clear();
                }
                LobbyResult.responseProductList = result.products;

                SetSelectedCharProduct(LobbyResult.responseProductList[_productIndex]);

                BuyProductAfterSetProductID();
            }
            else
            {
                LoadingOff();
            }
        }
    }

    /// <summary>
    /// Picks by config: the chosen product is the one whose productId equals the enum name. For
    /// example, ProductConfig.GBGM001 matches productId "GBGM001".
    /// </summary>
    public void ReqeustProductListAndShowPanelAfterBuy(ProductType _productType, ProductConfig _productConfig)
    {
        if (IsRequestable() == false)
        {
            return;
        }
        LoadingOn();
        StartCoroutine(RequestSelectedProductListAndBuy(_productType, _productConfig));
    }
    IEnumerator RequestSelectedProductListAndBuy(ProductType _productType, ProductConfig _productConfig)
    {
        using (HttpRequest req = ProductApi.products(_productType))
        {
            yield return StartCoroutine(req);
            ProductApi.ProductsResult result = ApiRequestHandler.Process<ProductApi.ProductsResult>(req);
            if (result != null)
            {
                if (LobbyResult.responseProductList != null)
                {
                    LobbyResult.responseProductList.Clear();
                }
                LobbyResult.responseProductList = result.products;

                SetSelectedProductByProductConfig(_productConfig);

                BuyProductAfterSetProductID();
            }
            else
            {
                LoadingOff();
            }
        }
    }

    /// <summary>
    /// The first product matching both type and purchase method becomes the purchase target. If
    /// none matches, selectedProductForBuy keeps its previous value.
    /// </summary>
    public void SetSelectedProductByTypeAndPurchaseMethod( ProductType _productType, PurchaseMethod _purchaseMethod)
    {
        Product _selectProductInfo = LobbyResult.responseProductList.Find(_products => _products.productType == _productType && _products.purchaseMethod == _purchaseMethod);
        if(_selectProductInfo != null)
        {
            SetSelectedCharProduct(_selectProductInfo);
        }
    }

    public void SetSelectedProductByProductConfig( ProductConfig _productConfig )
    {
        // string.Equals here is an ordinal, case-sensitive comparison against the enum name.
        Product _selectProductInfo = LobbyResult.responseProductList.Find(_products => _products.productId.Equals(_productConfig.ToString()));
        if (_selectProductInfo != null)
        {
            SetSelectedCharProduct(_selectProductInfo);
        }
    }

    /// <summary>
    /// Only assigns the target; BuyProductAfterSetProductID starts the purchase.
    /// </summary>
    public void SetSelectedCharProduct(Product _product)
    {
        LobbyResult.selectedProductForBuy = _product;
    }

    /// <summary>
    /// Routes selectedProductForBuy, which must already be set, to its purchase path by
    /// productType. GEM and REVIVE go through the platform in-app purchase. The other listed types
    /// are checked against local currency before the server purchase. Unlisted types do nothing.
    /// </summary>
    public void BuyProductAfterSetProductID()
    {
        if (IsRequestable() == false)
        {
            return;
        }

        switch (LobbyResult.selectedProductForBuy.productType)
        {
            case ProductType.CHARACTER:
                BuyCharacterAndCheckEnoughCurrency();
                break;
            case ProductType.CHARACTER_ENHANCE:
                BuyCharPromotionAndCheckEnoughCurrency();
                break;
            case ProductType.CHARACTER_SKIN:
                BuyCharSkinAndCheckEnoughCurrency();
                break;
            case ProductType.ROULETTE:
                BuyRouletteAndAndCheckEnoughCurrency();
                break;
            case ProductType.CHARACTER_RECOVER:
                BuyRecoverAndCheckEnoughCurrency();
                break;
            case ProductType.NICKNAME:
                BuyNickNameAndCheckEnoughCurrency();
                break;
            case ProductType.SUPPLY_BOX:
            case ProductType.INVENTORY_EXTENDER:
                BuyShopItemAndCheckEnoughCurrency();
                break;
            case ProductType.GOLD_BOOSTER:
            case ProductType.LEAGUE_RANK_BOOSTER:
                BuyShopBoosterAndCheckEnoughCurrency();
                break;
            case ProductType.GOLD:
                BuyPurchaseGoldAndCheckEnoughCurrency();
                break;
            case ProductType.GEM:
            case ProductType.REVIVE:
                Lobby_InAppPurchase.Instance.PurchaseItem(LobbyResult.selectedProductForBuy);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Currency gate used in the same shape by the helpers below. GEM products are compared with
    /// the gem balance and any other method with gold, using the product's price. The purchase
    /// starts only when the balance is enough.
    /// </summary>
    void BuyCharacterAndCheckEnoughCurrency()
    {
        if ( LobbyResult.selectedProductForBuy.purchaseMethod == PurchaseMethod.GEM)
        {
            if (Lobby_Data_Checker.Instance.IsHaveEnoughGem(LobbyResult.selectedProductForBuy.price))
            {
                BuyCharacter(LobbyResult.selectedProductForBuy.productId);
            }
        }
        else
        {
            if (Lobby_Data_Checker.Instance.IsHaveEnoughGold(LobbyResult.selectedProductForBuy.price))
            {
                BuyCharacter(LobbyResult.selectedProductForBuy.productId);
            }
        }
    }

    void BuyCharPromotionAndCheckEnoughCurrency()
    {
        if (LobbyResult.selectedProductForBuy.purchaseMethod == PurchaseMethod.GEM)
        {
            if (Lobby_Data_Checker.Instance.IsHaveEnoughGem(LobbyResult.selectedProductForBuy.price))
            {
                BuyCharacterPromotion(LobbyResult.selectedProductForBuy.productId);
            }
        }
        else
        {
            if (Lobby_Data_Checker.Instance.IsHaveEnoughGold(LobbyResult.selectedProductForBuy.price))
            {
                BuyCharacterPromotion(LobbyResult.selectedProductForBuy.productId);
            }
        }
    }

    void BuyCharSkinAndCheckEnoughCurrency()
    {
        if (LobbyResult.selectedProductForBuy.purchaseMethod == PurchaseMethod.GEM)
        {
            if (Lobby_Data_Checker.Instance.IsHaveEnoughGem(LobbyResult.selectedProductForBuy.price))
            {
                BuyCharacterSkin(LobbyResult.selectedProductForBuy.productId);
            }
        }
        else
        {
            if (Lobby_Data_Checker.Instance.IsHaveEnoughGold(LobbyResult.selectedProductForBuy.price))
            {
                BuyCharacterSkin(LobbyResult.selectedProductForBuy.productId);
            }
        }
    }

    /// <summary>
    /// Roulette uses bear points, and the price is cast to int for the check, so a price of 150.7
    /// is checked as 150.
    /// </summary>
    void BuyRouletteAndAndCheckEnoughCurrency()
    {
        if ( Lobby_Data_Checker.Instance.IsHaveEnoughBearPoint((int)LobbyResult.selectedProductForBuy.price))
        {
            BuyRoulette(LobbyResult.selectedProductForBuy.productId);
        }
    }

    /// <summary>
    /// Recovery is checked against LobbyResult's recover gem and gold prices, not the product
    /// price. The gold path needs no balance check while IsCarnivorousLeague is false or the free
    /// revive expiry is still in the future; otherwise enough gold is required.
    /// </summary>
    void BuyRecoverAndCheckEnoughCurrency()
    {
        if (LobbyResult.selectedProductForBuy.purchaseMethod == PurchaseMethod.GEM)
        {
            if (Lobby_Data_Checker.Instance.IsHaveEnoughGem(LobbyResult.recoverProductGemPrice))
            {
                BuyCharacterRecovery(LobbyResult.selectedProductForBuy.productId);
            }
        }
        else
        {
            if (!LobbyResult.user.IsCarnivorousLeague() || LobbyResult.freeReviveExpirationTime > DateTime.Now)
            {
                BuyCharacterRecovery(LobbyResult.selectedProductForBuy.productId);
            }
            else if(Lobby_Data_Checker.Instance.IsHaveEnoughGold(LobbyResult.recoverProductGoldPrice))
            {
                BuyCharacterRecovery(LobbyResult.selectedProductForBuy.productId);
            }
        }
    }

    void BuyShopItemAndCheckEnoughCurrency()
    {
        if (LobbyResult.selectedProductForBuy.purchaseMethod == PurchaseMethod.GEM)
        {
            if (Lobby_Data_Checker.Instance.IsHaveEnoughGem(LobbyResult.selectedProductForBuy.price))
            {
                BuyShopItem(LobbyResult.selectedProductForBuy.productId);
            }
        }
        else
        {
            if (Lobby_Data_Checker.Instance.IsHaveEnoughGold(LobbyResult.selectedProductForBuy.price))
            {
                BuyShopItem(LobbyResult.selectedProductForBuy.productId);
            }
        }
    }

    void BuyShopBoosterAndCheckEnoughCurrency()
    {
        if (LobbyResult.selectedProductForBuy.purchaseMethod == PurchaseMethod.GEM)
        {
            if (Lobby_Data_Checker.Instance.IsHaveEnoughGem(LobbyResult.selectedProductForBuy.price))
            {
                BuyShopBooster(LobbyResult.selectedProductForBuy.productId);
            }
        }
        else
        {
            if (Lobby_Data_Checker.Instance.IsHaveEnoughGold(LobbyResult.selectedProductForBuy.price))
            {
                BuyShopBooster(LobbyResult.selectedProductForBuy.productId);
            }
        }
    }

    void BuyPurchaseGoldAndCheckEnoughCurrency()
    {
        if (LobbyResult.selectedProductForBuy.purchaseMethod == PurchaseMethod.GEM)
        {
            if (Lobby_Data_Checker.Instance.IsHaveEnoughGem(LobbyResult.selectedProductForBuy.price))
            {
                BuyPurchaseGold(LobbyResult.selectedProductForBuy.productId);
            }
        }
        else
        {
            if (Lobby_Data_Checker.Instance.IsHaveEnoughGold(LobbyResult.selectedProductForBuy.price))
            {
                BuyPurchaseGold(LobbyResult.selectedProductForBuy.productId);
            }
        }
    }

    /// <summary>
    /// After the currency check, the typed name goes to the server for an existence check before
    /// any purchase is made.
    /// </summary>
    void BuyNickNameAndCheckEnoughCurrency()
    {
        if (LobbyResult.selectedProductForBuy.purchaseMethod == PurchaseMethod.GEM)
        {
            if (Lobby_Data_Checker.Instance.IsHaveEnoughGem(LobbyResult.selectedProductForBuy.price))
            {
                LoadingOn();
                StartCoroutine(CheckExistNickName());
            }
        }
        else
        {
            if (Lobby_Data_Checker.Instance.IsHaveEnoughGold(LobbyResult.selectedProductForBuy.price))
            {
                LoadingOn();
                StartCoroutine(CheckExistNickName());
            }
        }
    }

    /// <summary>
    /// Yields a frame, then checks the popup's current input. Any null result, including a failed
    /// request, is reported as the name being taken, and that alert's button reopens the nickname
    /// popup.
    /// </summary>
    IEnumerator CheckExistNickName()
    {
        yield return null;
        using (HttpRequest req = UserApi.checkExistNickName(PopUpControl.inst.GetInputValue()))
        {
            yield return StartCoroutine(req);
            UserApi.ExistNickNameResult result = ApiRequestHandler.Process<UserApi.ExistNickNameResult>(req);
            if( result == null)
            {
                PopUpControl.inst.Alert(LocalizationDB.Dynamic("존재하는 닉네임") , LocalizationDB.Dynamic("사용하고 있는 닉네임입니다."),
                                        delegate ()
                                        {
                                            Lobby_Tab_Shop_Item.Instance.OnClickShowNickNamePopUp();
                                        }
                );

                LoadingOff();
                yield break;
            }

            // Only pressing confirm calls StartBuyNickName, which reads the popup input again at
            // that moment, so the input must still hold the checked name.
            PopUpControl.inst.TwoButtonAlert(LocalizationDB.Dynamic("닉네임 변경 확인") , Korean.ReplaceJosa(LocalizationDB.StringFormat("{0}(은)는 사용 가능한 닉네임입니다. 변경할까요?", PopUpControl.inst.GetInputValue() )),()=>
            {
                StartBuyNickName();
            });
            LoadingOff();
        }
    }

    public void StartBuyNickName()
    {
        BuyNickName(LobbyResult.selectedProductForBuy.productId);
    }


    /// <summary>
    /// Buying a character makes it the active, selected and enter character locally, refreshes the
    /// status, portrait and currency displays, and then reloads prices for the now-owned character.
    /// </summary>
    public void BuyCharacter(string _productId)
    {
        LoadingOn();
        StartCoroutine(RequestBuyChar(_productId));
    }

    IEnumerator RequestBuyChar(string _productId)
    {
        using (HttpRequest req = ProductApi.purchase( _productId))
        {
            yield return StartCoroutine(req);
            ProductApi.PurchaseResult result = ApiRequestHandler.Process<ProductApi.PurchaseResult>(req);
            if (result != null)
            {
                // activeCharacterNum is set locally from the purchased character, with no user
                // refetch.
                LobbyResult.user.activeCharacterNum = result.purchaseResult.character.characterNum;

                LobbyResult.SetSelctedCharacter(result.purchaseResult.character);
                LobbyResult.SetEnterCharacterFromServer(result.purchaseResult.character);                    

                Lobby_UIData_Refresher.Instance.RefreshUIDataInTabCharacterStatus();
                Lobby_UIData_Refresher.Instance.RefreshUIDataInMainEnterPicFrame();
                Lobby_UIData_Refresher.Instance.RefreshUIDataInMainCurrency();

                SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN_PURCHASE);
                SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN_READY);
                PopUpControl.inst.Alert(LocalizationDB.Dynamic("알림"), LocalizationDB.Dynamic("캐릭터를 구매했습니다."));
                GetSelectedCharProductPrice();
            }
        }

        LoadingOff();
    }

    public void BuyCharacterPromotion(string _productId)
    {
        LoadingOn();
        StartCoroutine(RequestBuyCharPromotion(_productId));
    }


    /// <summary>
    /// Enhancement purchase. If the enhanced flag is true, the success animation runs through
    /// RefreshEnhancedCharacter. Otherwise the promotion panel is prepared with a failed outcome
    /// plus the resulting grade and experience.
    /// </summary>
    IEnumerator RequestBuyCharPromotion(string _productId)
    {
        using (HttpRequest req = ProductApi.purchase(_productId))
        {
            yield return StartCoroutine(req);
            ProductApi.PurchaseResult result = ApiRequestHandler.Process<ProductApi.PurchaseResult>(req);
            if (result != null)
            {
                if (result.purchaseResult.enhanced)
                {
                    RefreshEnhancedCharacter(result.purchaseResult.character, null);
                }
                else
                {
                    Lobby_Ani_Promotion.Instance.IsPromotion_Success = false;
                    // The current grade is read from selectedChar before SetSelctedCharacter
                    // replaces it, so the animation gets the old and new grades. Swapping these
                    // steps would show the same grade twice.
                    Lobby_Ani_Promotion.Instance.Char_Cur_Grade = LobbyResult.selectedChar.characterGrade;
                    Lobby_Ani_Promotion.Instance.Char_Next_Grade = result.purchaseResult.character.characterGrade;
                    Lobby_Ani_Promotion.Instance.Char_Enhance_EXP = result.purchaseResult.character.enhanceExp;

                    LobbyResult.SetSelctedCharacter(result.purchaseResult.character);
                    Lobby_Ani_Promotion.Instance.InitObjBeforStartPromoAni();
                    LayerControl.inst.ShowPanel(Lobby_Ani_Promotion.Instance.gameObject);

                    // The promotion panel's data is refreshed half a second after the panel is
                    // shown.
                    yield return new WaitForSeconds(0.5f);

                    Lobby_UIData_Refresher.Instance.RefreshUIDataInAniPromotion();
                }
                Lobby_UIData_Refresher.Instance.RefreshUIDataInMainCurrency();
            }
        }

        LoadingOff();
    }

    /// <summary>
    /// Starts the success-promotion coroutine without touching the overlay; the optional action
    /// runs once the panel is shown.
    /// </summary>
    public void RefreshEnhancedCharacter(Character enhancedCharacter, Action action)
    {
        StartCoroutine(UpdateEnhancedCharacter(enhancedCharacter, action));
    }

    /// <summary>
    /// Keeps the same order: the old grade is captured before the selection is replaced. The enter
    /// character is updated only when the enhanced character is the entered one. The action runs
    /// after the panel opens and before the half-second wait; prices are reloaded at the end.
    /// </summary>
    public IEnumerator UpdateEnhancedCharacter(Character enhancedCharacter, Action action)
    {
        Lobby_Ani_Promotion.Instance.IsPromotion_Success = true;
        Lobby_Ani_Promotion.Instance.Char_Cur_Grade = LobbyResult.selectedChar.characterGrade;
        Lobby_Ani_Promotion.Instance.Char_Next_Grade = enhancedCharacter.characterGrade;
        Lobby_Ani_Promotion.Instance.Char_Enhance_EXP = enhancedCharacter.enhanceExp;

        if (Lobby_Data_Checker.Instance.IsEnterChar(enhancedCharacter.characterNum))
        {
            LobbyResult.SetEnterCharacterFromServer(enhancedCharacter);
        }

        LobbyResult.SetSelctedCharacter(enhancedCharacter);

        Lobby_Ani_Promotion.Instance.InitObjBeforStartPromoAni();
        LayerControl.inst.ShowPanel(Lobby_Ani_Promotion.Instance.gameObject);

        if (action != null)
        {
            action.Invoke();
        }

        yield return new WaitForSeconds(0.5f);

        Lobby_UIData_Refresher.Instance.RefreshUIDataInAniPromotion();
        GetSelectedCharProductPrice();
    }

    public void BuyCharacterSkin(string _productId)
    {
        LoadingOn();
        StartCoroutine(RequestBuyCharSkin(_productId));
    }

    IEnumerator RequestBuyCharSkin(string _productId)
    {
        using (HttpRequest req = ProductApi.purchase( _productId))
        {
            yield return StartCoroutine(req);
            ProductApi.PurchaseResult result = ApiRequestHandler.Process<ProductApi.PurchaseResult>(req);
            if (result != null)
            {
                // The server's skin list replaces the cached one, and the skin highlighted in the
                // skin tab becomes the character's active skin locally.
                LobbyResult.selectedCharSkinList = result.purchaseResult.characterSkins;
                LobbyResult.selectedChar.activeCharacterSkinType = Lobby_Tab_Character_Skin.Instance.Selected_Char_Skin.characterSkinType;

                // The enter character is re-resolved by the selected character's number, so the
                // portrait frame shows the new skin.
                LobbyResult.SetEnterCharacterByNumber(LobbyResult.selectedChar.characterNum);

                Lobby_UIData_Refresher.Instance.RefreshUIDataInMainEnterPicFrame();
                Lobby_UIData_Refresher.Instance.RefreshUIDataInTabCharacterSkin();
                Lobby_UIData_Refresher.Instance.RefreshUIDataInMainCurrency();

                SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN_PURCHASE);
                SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN_READY);
                PopUpControl.inst.Alert(LocalizationDB.Dynamic("알림"), LocalizationDB.Dynamic("스킨을 구매하였습니다."));
            }
        }

        LoadingOff();
    }

    public void BuyCharacterRecovery(string _productId)
    {
        LoadingOn();
        StartCoroutine(RequestBuyCharRecovery(_productId));
    }


    IEnumerator RequestBuyCharRecovery(string _productId)
    {
        using (HttpRequest req = ProductApi.purchase( _productId))
        {
            yield return StartCoroutine(req);
            ProductApi.PurchaseResult result = ApiRequestHandler.Process<ProductApi.PurchaseResult>(req);
            if (result != null)
            {
                // The recovered character goes through the shared refresh in
                // UpdateCharacterStatus.
                UpdateCharacterStatus(result.purchaseResult.character);
            }
        }

        LoadingOff();
    }

    /// <summary>
    /// Ad-based recovery for the selected character's class. The response carries both the user and
    /// the character.
    /// </summary>
    public void AdViewRecovery()
    {
        LoadingOn();
        StartCoroutine(RequestAdViewRecovery());
    }

    IEnumerator RequestAdViewRecovery()
    {
        using (HttpRequest req = UserApi.AdView(LobbyResult.selectedChar.characterClass))
        {
            yield return StartCoroutine(req);
            UserApi.AdResult result = ApiRequestHandler.Process<UserApi.AdResult>(req);
            // The raw response text is logged whether or not the request succeeded.
            ArchLogger.Log(req.ResponseText);
            if (result != null)
            {
                // The user is replaced before the character refresh, so the currency display reads
                // the new values.
                LobbyResult.SetUser(result.user);
                UpdateCharacterStatus(result.character);
            }
        }

        LoadingOff();
    }

    /// <summary>
    /// Shared refresh after a recovery. It updates the enter character when the numbers match,
    /// makes the character selected, refreshes status and currency, shows the recovery animation
    /// panel, and reloads prices for the character's new status.
    /// </summary>
    private void UpdateCharacterStatus(Character character)
    {
        var enterChar = Lobby_Data_Checker.Instance.IsEnterChar(character.characterNum);
        if (enterChar)
        {
            LobbyResult.SetEnterCharacterFromServer(character);
            Lobby_UIData_Refresher.Instance.RefreshUIDataInMainEnterPicFrame();
        }

        LobbyResult.SetSelctedCharacter(character);

        Lobby_UIData_Refresher.Instance.RefreshUIDataInTabCharacterStatus();
        Lobby_UIData_Refresher.Instance.RefreshUIDataInMainCurrency();

        LayerControl.inst.ShowPanel(Lobby_Ani_Recover.Instance.gameObject);
        Lobby_Tab_Character_Status.Instance.ShowRecoverAni();
        GetSelectedCharProductPrice();
    }

    public void BuyShopItem(string _productId)
    {
        LoadingOn();
        StartCoroutine(RequestBuyShopItem(_productId));
    }

    IEnumerator RequestBuyShopItem(string _productId)
    {
        using (HttpRequest req = ProductApi.purchase( _productId))
        {
            // The purchase sound plays as soon as the request is sent, before the outcome is
            // known.
            SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN_PURCHASE);
            yield return StartCoroutine(req);
            ProductApi.PurchaseResult result = ApiRequestHandler.Process<ProductApi.PurchaseResult>(req);
            if (result != null)
            {
                ProductConfig ToConvertProductType = ProductConfig.NONE;
                // The productId is converted to ProductConfig starting from NONE. An ID that maps
                // to none of the listed cases changes no counter.
                var ConvertProductType = ModelEncoder.ConvertToModel<ProductConfig>(ToConvertProductType, LobbyResult.selectedProductForBuy.productId);

                // Local counters mirror the purchase without refetching the user: each case adds
                // one to the owned count and one to the running total.
                switch (ConvertProductType)
                {
                    case ProductConfig.SBGD001: //Lightning
                        LobbyResult.user.lightSupplyBox++;
                        LobbyResult.user.totalLightSupplyBox += 1;
                        break;
                    case ProductConfig.SBGM001: //Offensive
                        LobbyResult.user.offensiveSupplyBox++;
                        LobbyResult.user.totalOffensiveSupplyBox += 1;
                        break;
                    case ProductConfig.SBGM002: //deffensive
                        LobbyResult.user.deffensiveSupplyBox++;
                        LobbyResult.user.totalDeffensiveSupplyBox += 1;
                        break;
                    case ProductConfig.SBGM003: //Ice
                        LobbyResult.user.iceBox++;
                        LobbyResult.user.totalIceBox += 1;
                        break;
                    case ProductConfig.IEGD001: //Inventory Extender
                        LobbyResult.user.inventoryExtender++;
                        LobbyResult.user.totalInventoryExtender++;
                        break;
                    default:

                        break;
                }

                Lobby_UIData_Refresher.Instance.RefreshUIDataInMainCurrency();
                PopUpControl.inst.Alert(LocalizationDB.Dynamic("알림"), LocalizationDB.Dynamic("아이템 구매 성공"));
            }
        }

        LoadingOff();
    }

    public void BuyShopBooster(string _productId)
    {
        LoadingOn();
        StartCoroutine(RequestBuyShopBooster(_productId));
    }

    IEnumerator RequestBuyShopBooster(string _productId)
    {
        using (HttpRequest req = ProductApi.purchase( _productId))
        {
            yield return StartCoroutine(req);
            ProductApi.PurchaseResult result = ApiRequestHandler.Process<ProductApi.PurchaseResult>(req);
            if (result != null)
            {
                // Count boosters add uses; timed boosters add seconds and then recompute the
                // expiry time.
                SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN_PURCHASE);

                ProductConfig ToConvertProductType = ProductConfig.NONE;
                var ConvertProductType = ModelEncoder.ConvertToModel<ProductConfig>(ToConvertProductType, LobbyResult.selectedProductForBuy.productId);

                switch (ConvertProductType)
                {
                    //Gold
                    case ProductConfig.GBGM001:
                        LobbyResult.user.goldBoosterRemainCount += 10;
                        break;
                    case ProductConfig.GBGM002:
                        LobbyResult.user.goldBoosterRemainCount += 100;
                        break;
                    case ProductConfig.GBGM003:
                        // 1 * 60 * 60 * 24 is 86,400 seconds, one day. The * 10 variants add
                        // 864,000 seconds, ten days. SetBoosterItemExpirationTime is called after
                        // each timer change.
                        LobbyResult.user.goldBoostTimerRemainSeconds += 1 * 60 * 60 * 24;
                        LobbyResult.SetBoosterItemExpirationTime();
                        break;
                    case ProductConfig.GBGM004:
                        LobbyResult.user.goldBoostTimerRemainSeconds += 1 * 60 * 60 * 24 * 10;
                        LobbyResult.SetBoosterItemExpirationTime();
                        break;

                    //League
                    case ProductConfig.EBGM001:
                        LobbyResult.user.leagueRankBoosterRemainCount += 10;
                        break;
                    case ProductConfig.EBGM002:
                        LobbyResult.user.leagueRankBoosterRemainCount += 100;
                        break;
                    case ProductConfig.EBGM003:
                        LobbyResult.user.leagueRankBoostTimerRemainSeconds += 1 * 60 * 60 * 24;
                        LobbyResult.SetBoosterItemExpirationTime();
                        break;
                    case ProductConfig.EBGM004:
                        LobbyResult.user.leagueRankBoostTimerRemainSeconds += 1 * 60 * 60 * 24 * 10;
                        LobbyResult.SetBoosterItemExpirationTime();
                        break;
                    default:
                        break;
                }

                Lobby_UIData_Refresher.Instance.RefreshUIDataInMainCurrency();
                PopUpControl.inst.Alert(LocalizationDB.Dynamic("알림"), LocalizationDB.Dynamic("아이템 구매 성공"));
            }
        }
        LoadingOff();
    }

    public void BuyPurchaseGold(string _productId)
    {
        LoadingOn();
        StartCoroutine(RequestBuyPurchaseGold(_productId));
    }

    /// <summary>
    /// Gold purchase: no local counter changes before the currency display is refreshed.
    /// </summary>
    IEnumerator RequestBuyPurchaseGold(string _productId)
    {
        using (HttpRequest req = ProductApi.purchase(_productId))
        {
            yield return StartCoroutine(req);
            ProductApi.PurchaseResult result = ApiRequestHandler.Process<ProductApi.PurchaseResult>(req);
            if (result != null)
            {
                SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN_PURCHASE);
                Lobby_UIData_Refresher.Instance.RefreshUIDataInMainCurrency();
                PopUpControl.inst.Alert(LocalizationDB.Dynamic("알림"), LocalizationDB.Dynamic("금화 구매 성공"));
            }
        }
        LoadingOff();
    }

    public void BuyNickName(string _productId)
    {
        LoadingOn();
        StartCoroutine(RequestBuyNickName(_productId));
    }

    IEnumerator RequestBuyNickName(string _productId)
    {
        // The nickname is read from the popup input when the request starts and written to the
        // cached user on success.
        string nickName = PopUpControl.inst.GetInputValue();
        using (HttpRequest req = UserApi.modifyShopNickName(nickName))
        {
            yield return StartCoroutine(req);
            UserApi.ModifyResult result = ApiRequestHandler.Process<UserApi.ModifyResult>(req);
            if (result != null)
            {
                LobbyResult.user.nickname = nickName;
                Lobby_UIData_Refresher.Instance.RefreshUIDataInMainCurrency();
                Lobby_UIData_Refresher.Instance.RefreshUIDataInMainUser();

                SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN_PURCHASE);
                PopUpControl.inst.Alert(LocalizationDB.Dynamic("알림"), LocalizationDB.Dynamic("닉네임 변경 성공"));
            }
            else
            {
                var errorResult = string.Empty;
                // Of the failures, only result code 9068 gets an alert here, and its button
                // reopens the nickname popup; any other failure shows nothing from this method.
                if( LobbyResult.resultCode == 9068 )
                {
                    errorResult = LocalizationDB.Dynamic("닉네임이 이미 존재합니다.");
                    PopUpControl.inst.Alert(LocalizationDB.Dynamic("알림") , errorResult , Lobby_Tab_Shop_Item.Instance.OnClickShowNickNamePopUp);
                }
            }

            LoadingOff();
        }
    }

    public void BuyRoulette(string _productId)
    {
        LoadingOn();
        StartCoroutine(RequestBuyRoulette(_productId));
    }

    IEnumerator RequestBuyRoulette(string _productId)
    {
        using (HttpRequest req = ProductApi.purchase( _productId))
        {
            yield return StartCoroutine(req);
            ProductApi.PurchaseResult result = ApiRequestHandler.Process<ProductApi.PurchaseResult>(req);
            if (result != null)
            {
                // IsGunType_Old is true when the bought product is the first entry of
                // responseProductList, and false otherwise.
                if (LobbyResult.responseProductList[0].productId.Equals(LobbyResult.selectedProductForBuy.productId))
                {
                    Lobby_Ani_Roulette.Instance.IsGunType_Old = true;
                }
                else
                {
                    Lobby_Ani_Roulette.Instance.IsGunType_Old = false;
                }


                // Each reward amount is added to both the owned count and the total for its box
                // kind. Other reward types change no counter but are still passed on to the
                // animation below.
                for (byte bCnt = 0; bCnt < result.purchaseResult.rouletteRewards.Count; bCnt++)
                {
                    switch (result.purchaseResult.rouletteRewards[bCnt].rouletteRewardType)
                    {
                        case RouletteRewardType.OFFENSIVE_SUPPLY_BOX:
                            LobbyResult.user.offensiveSupplyBox += result.purchaseResult.rouletteRewards[bCnt].amount;
                            LobbyResult.user.totalOffensiveSupplyBox += result.purchaseResult.rouletteRewards[bCnt].amount;
                            break;
                        case RouletteRewardType.DEFFENSIVE_SUPPLY_BOX:
                            LobbyResult.user.deffensiveSupplyBox += result.purchaseResult.rouletteRewards[bCnt].amount;
                            LobbyResult.user.totalDeffensiveSupplyBox += result.purchaseResult.rouletteRewards[bCnt].amount;
                            break;
                        case RouletteRewardType.LIGHT_LUNCH_BOX:
                            LobbyResult.user.lightSupplyBox += result.purchaseResult.rouletteRewards[bCnt].amount;
                            LobbyResult.user.totalLightSupplyBox += result.purchaseResult.rouletteRewards[bCnt].amount;
                            break;
                        case RouletteRewardType.ICE_BOX:
                            LobbyResult.user.iceBox += result.purchaseResult.rouletteRewards[bCnt].amount;
                            LobbyResult.user.totalIceBox += result.purchaseResult.rouletteRewards[bCnt].amount;
                            break;
                        default:
                            break;
                    }
                }

                Lobby_Ani_Roulette.Instance.SetBearPointRewardData(result.purchaseResult.rouletteRewards);

                LayerControl.inst.ShowPanel(Lobby_Ani_Roulette.Instance.gameObject);
                Lobby_Ani_Roulette.Instance.StartAniRoulette();
            }
        }

        LoadingOff();
    }

    /// <summary>
    /// Sets the active character and its skin in one request. On success that character becomes the
    /// enter character and the portrait and skin panels refresh.
    /// </summary>
    public void ChagneSkinType(long _characterNum, int _characterSkinType)
    {
        if( IsRequestable() == false)
        {
            return;
        }

        LoadingOn();
        StartCoroutine(RequestChangeSKinType(_characterNum, _characterSkinType));
    }

    IEnumerator RequestChangeSKinType(long _characterNum, int _characterSkinType)
    {
        using (HttpRequest req = CharacterApi.activate( _characterNum, _characterSkinType))
        {
            yield return StartCoroutine(req);
            CharacterApi.ActivateResult result = ApiRequestHandler.Process<CharacterApi.ActivateResult>(req);
            if (result != null)
            {
                LobbyResult.user.activeCharacterNum = _characterNum;
                // The skin type is written to selectedChar, and the enter character is resolved
                // from selectedChar's number, not from _characterNum.
                LobbyResult.selectedChar.activeCharacterSkinType = _characterSkinType;

                LobbyResult.SetEnterCharacterByNumber( LobbyResult.selectedChar.characterNum);

                Lobby_UIData_Refresher.Instance.RefreshUIDataInMainEnterPicFrame();
                Lobby_UIData_Refresher.Instance.RefreshUIDataInTabCharacterSkin();

                PopUpControl.inst.Alert(LocalizationDB.Dynamic("알림"), LocalizationDB.Dynamic("스킨 변경 및 출전 캐릭 변경 성공"));
            }
        }

        LoadingOff();
    }


    /// <summary>
    /// Reloads the selected character's products, sets the status tab's current grade, then fills
    /// in the prices.
    /// </summary>
    public void GetSelectedCharProductPriceAndShowPanel()
    {
        LoadingOn();
        StartCoroutine(RequestSelectedCharProductPriceAndShowPanel());
    }

    IEnumerator RequestSelectedCharProductPriceAndShowPanel()
    {
        using (HttpRequest req = CharacterApi.products(LobbyResult.selectedChar.characterClass))
        {
            yield return StartCoroutine(req);
            CharacterApi.ProductsResult result = ApiRequestHandler.Process<CharacterApi.ProductsResult>(req);
            if (result != null)
            {
                if (LobbyResult.responseProductList != null)
                {
                    LobbyResult.responseProductList.Clear();
                }
                LobbyResult.responseProductList = result.products;
                Lobby_Tab_Character_Status.Instance.SetCurrentGrade((int)LobbyResult.selectedChar.characterGrade);
                SetCharBuyProductPriceByResponseProductList();
            }

            LoadingOff();
        }
    }

    /// <summary>
    /// Fills the status tab's price fields from responseProductList. For a DEAD or RECOVERING
    /// character it first shows the recover promotion prices when present; an early return on a
    /// missing list skips everything after it. Then owned characters get enhancement prices, trial
    /// characters get purchase prices through the trial setter, and all others get purchase prices.
    /// </summary>
    public void SetCharBuyProductPriceByResponseProductList()
    {
        if (LobbyResult.selectedChar.characterStatus != CharacterStatus.NORMAL)
        {
            string recoverProductGoldPrice = string.Empty;
            string recoverProductGemPrice = string.Empty;

            recorverProducList = new List<Product>();

            switch (LobbyResult.selectedChar.characterStatus)
            {
                case CharacterStatus.DEAD:
                    if(LobbyResult.responseProductList == null)
                    {
                        ArchLogger.Error("[Lobby_Request_Manager.SetCharBuyProductPriceByResponseProductList] CharacterStatus.DEAD : recoverProductList is null");
                        return;
                    }
                    recorverProducList = LobbyResult.responseProductList.FindAll(list => list.productType == ProductType.CHARACTER_RECOVER);
                    if( recorverProducList == null || recorverProducList.Count <= 0)
                    {
                        ArchLogger.Error("[Lobby_Request_Manager.SetCharBuyProductPriceByResponseProductList] CharacterStatus.DEAD : find recoverProductList is null");
                        return;
                    }

                    // DEAD uses the first recover product's promotion sale price as the gold price
                    // and "0" as the gem price. With no promotion, only IsPromotionRecoverPrice is
                    // cleared.
                    if( recorverProducList[0].promotion != null  )
                    {
                        recoverProductGoldPrice = recorverProducList[0].promotion.salePrice.ToString();
                        Lobby_Tab_Character_Status.Instance.SetCharBuyProductPrice(recoverProductGoldPrice ,"0");
                    }
                    else
                    {
                        Lobby_Tab_Character_Status.Instance.IsPromotionRecoverPrice = false;
                    }
                    break;
                case CharacterStatus.RECOVERING:
                    if (LobbyResult.responseProductList == null)
                    {
                        ArchLogger.Error("[Lobby_Request_Manager.SetCharBuyProductPriceByResponseProductList] CharacterStatus.RECOVERING: recoverProductList is null");
                        return;
                    }
                    recorverProducList = LobbyResult.responseProductList.FindAll(list => list.productType == ProductType.CHARACTER_RECOVER);
                    if (recorverProducList == null || recorverProducList.Count <= 0)
                    {
                        ArchLogger.Error("[Lobby_Request_Manager.SetCharBuyProductPriceByResponseProductList] CharacterStatus.RECOVERING: find recoverProductList is null");
                        return;
                    }

                    // RECOVERING needs promotions on both the first and third recover products:
                    // the first gives the gold price, the third the gem price. For recover
                    // products [A, B, C], the prices shown are A's and C's sale prices.
                    if ( recorverProducList[0].promotion != null && recorverProducList[2].promotion != null )
                    {
                        recoverProductGoldPrice = recorverProducList[0].promotion.salePrice.ToString();
                        recoverProductGemPrice = recorverProducList[2].promotion.salePrice.ToString();

                        Lobby_Tab_Character_Status.Instance.SetCharBuyProductPrice(recoverProductGoldPrice, recoverProductGemPrice);
                    }
                    else
                    {
                        Lobby_Tab_Character_Status.Instance.IsPromotionRecoverPrice = false;
                    }
                    break;
            }
        }

        // This step runs for every status. Enhancement prices are set only for a NORMAL character
        // below FIVE_STAR, so for other owned characters the recover prices above stay.
        if (Lobby_Data_Checker.Instance.IsPurchasedCharacter(LobbyResult.selectedChar))
        {
            if (LobbyResult.selectedChar.characterStatus == CharacterStatus.NORMAL && LobbyResult.selectedChar.characterGrade != CharacterGrade.FIVE_STAR)
            {
                Lobby_Tab_Character_Status.Instance.SetCharBuyProductPrice
                (
                    GetSelectedCharProductPriceByTypeAndPurchaseMethod(ProductType.CHARACTER_ENHANCE, PurchaseMethod.GOLD).ToString(),
                    GetSelectedCharProductPriceByTypeAndPurchaseMethod(ProductType.CHARACTER_ENHANCE, PurchaseMethod.GEM).ToString()
                );
            }
        }
        else if(Lobby_Data_Checker.Instance.IsTrialChar(LobbyResult.selectedChar))
        {
            Lobby_Tab_Character_Status.Instance.SetPriceFreeTrialForBuy
            (
                GetSelectedCharProductPriceByTypeAndPurchaseMethod(ProductType.CHARACTER, PurchaseMethod.GOLD).ToString(),
                GetSelectedCharProductPriceByTypeAndPurchaseMethod(ProductType.CHARACTER , PurchaseMethod.GEM).ToString()
            );
        }
        else
        {
                Lobby_Tab_Character_Status.Instance.SetCharBuyProductPrice
                (
                    GetSelectedCharProductPriceByTypeAndPurchaseMethod(ProductType.CHARACTER, PurchaseMethod.GOLD).ToString(),
                    GetSelectedCharProductPriceByTypeAndPurchaseMethod(ProductType.CHARACTER, PurchaseMethod.GEM).ToString()
                );
        }
    }

    /// <summary>
    /// Price lookup. Owned characters below FIVE_STAR use the index from
    /// GetSelectedCharResponseProductIndexByCurGrade for the purchase method, and _productType is
    /// not consulted. Other characters take the first product matching both type and method. Any
    /// miss returns 0.
    /// </summary>
    public
    float GetSelectedCharProductPriceByTypeAndPurchaseMethod(ProductType _productType, PurchaseMethod _purchaseMethod)
    {
        if (Lobby_Data_Checker.Instance == null)
        {
            UnityEngine.Debug.LogError("Lobby_Request_Manager.GetSelectedCharProductPriceByTypeAndPurchaseMethod -> Lobby_Data_Checker.Instance is Null");
            return 0;
        }
        if (Lobby_Data_Checker.Instance.IsPurchasedCharacter(LobbyResult.selectedChar) == true)
        {   // :: 구매 캐릭터
            if (LobbyResult.selectedChar.characterGrade != CharacterGrade.FIVE_STAR && LobbyResult.responseProductList != null)
            {
                // :: Find Selected Character's Product
                int selectedCharProductIndex = Lobby_Data_Checker.Instance.GetSelectedCharResponseProductIndexByCurGrade(_purchaseMethod);
                // The range check turns an index of -1, or one past the end, into a 0 price. With
                // three products, index 3 returns 0.
                if (selectedCharProductIndex >= 0 && selectedCharProductIndex < LobbyResult.responseProductList.Count)
                {
                    Product selectedProduct = LobbyResult.responseProductList[selectedCharProductIndex];
                    if (selectedProduct != null)
                    {
                        return selectedProduct.price;
                    }
                }
            }
        }
        else
        {   // :: 미구매 캐릭터
            if (LobbyResult.responseProductList != null)
            {
                for (int charPriceCnt = 0; charPriceCnt < LobbyResult.responseProductList.Count; charPriceCnt++)
                {
                    Product temp = LobbyResult.responseProductList[charPriceCnt];
                    if (temp == null)
                    {
                        continue;
                    }

                    if (_productType == temp.productType && _purchaseMethod == temp.purchaseMethod)
                    {
                        return temp.price;
                    }
                }
            }
        }

        return 0f;
    }
    #endregion

    #region Character
    public void GetEnterCharAndShowPanel()
    {
        LoadingOn();
        StartCoroutine(RequestCharListAndShowPanel());
    }

    /// <summary>
    /// Opens the character tab. It refreshes the ad-view counters, reloads characters, selects the
    /// one matching the enter character's class, shows the panel, plays that character's select
    /// voice and loads its prices.
    /// </summary>
    IEnumerator RequestCharListAndShowPanel()
    {
        ///Update LastEastReviveData
        using (HttpRequest req = UserApi.UpdateAdCount())
        {
            // Failure of the ad counter update does not stop the character list request that
            // follows.
            yield return StartCoroutine(req);
            UserApi.ModifyResult result = ApiRequestHandler.Process<UserApi.ModifyResult>(req);
            if (result != null)
            {
                LobbyResult.user.adViewCount = result.user.adViewCount;
                LobbyResult.user.maxAdViewCount = result.user.maxAdViewCount;
                LobbyResult.user.LasteastReviveDate = result.user.LasteastReviveDate;
            }

        }
     

        using (HttpRequest req2 = CharacterApi.characters())
        {
            yield return StartCoroutine(req2);

            CharacterApi.CharactersResult result2 = ApiRequestHandler.Process<CharacterApi.CharactersResult>(req2);
            if (result2 != null)
            {
                LobbyResult.charList = result2.characters;
                LobbyResult.UpdateCharacterRecoveringTimes();
                LobbyResult.SetSelctedCharacter(result2.characters.Find(x => x.characterClass == LobbyResult.enterChar.characterClass));
                LayerControl.inst.ShowPanel(Lobby_Tab_Character.Instance.gameObject);

                if (SoundManager.Instance != null)
                {
                    SoundManager.Instance.PlaySoundVoice_Character(LobbyResult.selectedChar.characterClass, SoundTotalSituation.SELECT);
                }

                // This starts its own overlay and product request for the newly selected
                // character.
                GetSelectedCharProductPriceAndShowPanel();

                // When another tab is shown, only the tab type is switched to STATUS; when STATUS
                // is already shown, its data is refreshed directly.
                if (Lobby_Tab_Character.Instance.Tab_Char_Panel_Type != Lobby_Tab_Character.PanelCharacterTabType.STATUS)
                {
                    Lobby_Tab_Character.Instance.Tab_Char_Panel_Type = Lobby_Tab_Character.PanelCharacterTabType.STATUS;
                }
                else
                {
                    Lobby_UIData_Refresher.Instance.RefreshUIDataInTabCharacterStatus();
                }

            }
        }

        LoadingOff();
    }

    public void GetSelectCharUpdate()
    {
        LoadingOn();
        StartCoroutine(RequestGetSelectCharUpdate());
    }

    /// <summary>
    /// Reloads the list and re-points the enter and selected characters to the new entries by
    /// characterNum, then redraws the status, portrait and selection panels.
    /// </summary>
    IEnumerator RequestGetSelectCharUpdate()
    {
        using (HttpRequest req = CharacterApi.characters())
        {
            yield return StartCoroutine(req);

            CharacterApi.CharactersResult result = ApiRequestHandler.Process<CharacterApi.CharactersResult>(req);
            if (result != null)
            {
                LobbyResult.charList = result.characters;
                LobbyResult.UpdateCharacterRecoveringTimes();


                int enterCharIndex = LobbyResult.charList.FindIndex(charlist => charlist.characterNum == LobbyResult.enterChar.characterNum);

                LobbyResult.SetEnterCharacterFromServer(LobbyResult.charList[enterCharIndex]);

                int CharIndex = LobbyResult.charList.FindIndex(charlist => charlist.characterNum == LobbyResult.selectedChar.characterNum);

                LobbyResult.SetSelctedCharacter(LobbyResult.charList[CharIndex]);
                Lobby_Tab_Character_Status.Instance.SetCurrentGrade((int)LobbyResult.charList[CharIndex].characterGrade);


                // When the selected character has the enter character's class, the enter character
                // is set from the selected entry and the main panel is redrawn.
                if (LobbyResult.charList[CharIndex].characterClass == LobbyResult.enterChar.characterClass)
                {
                    LobbyResult.SetEnterCharacterFromServer(LobbyResult.charList[CharIndex]);
                    Lobby_Main.Instance.RefeshTotalUIDataInThisPanel();
                }
                Lobby_Tab_Character_Status.Instance.RefeshTotalUIDataInThisPanel();
                Lobby_Tab_Character_PicFrame.Instance.RefeshTotalUIDataInThisPanel();
                Lobby_Select_Character.Instance.RefeshTotalUIDataInThisPanel();
            }

            LoadingOff();
        }
    }

    public void GetSelectCharListAndShowPanel( int sortingCharacterClass)
    {
        LoadingOn();
        StartCoroutine(RequestSelectCharListAndShowPanel(sortingCharacterClass));
    }

    /// <summary>
    /// Reloads characters for the selection panel. A nonzero sortingCharacterClass moves that
    /// class's character to the front and keeps the rest in server order: classes [3, 7, 5] with 7
    /// become [7, 3, 5]. Zero keeps the received order.
    /// </summary>
    IEnumerator RequestSelectCharListAndShowPanel(int sortingCharacterClass)
    {
        using (HttpRequest req = CharacterApi.characters())
        {
            yield return StartCoroutine(req);

            CharacterApi.CharactersResult result = ApiRequestHandler.Process<CharacterApi.CharactersResult>(req);
            if (result != null)
            {
                if (LobbyResult.charList != null)
                {
                    LobbyResult.charList.Clear();
                }
                else
                {
                    LobbyResult.charList = new List<BlackSurvival.Model.Character>();
                }


                if ( sortingCharacterClass != 0)
                {
                    List<BlackSurvival.Model.Character> characters = new List<BlackSurvival.Model.Character>();

                    BlackSurvival.Model.Character sortingCharacter = result.characters.Find(x => x.characterClass == sortingCharacterClass);
                    characters.Add(sortingCharacter);

                    characters.AddRange(result.characters.FindAll(x => !(x.characterClass == sortingCharacterClass)));


                    result.characters = characters;
                }

                LobbyResult.charList = result.characters;

                LobbyResult.UpdateCharacterRecoveringTimes();

                int enterCharIndex = LobbyResult.charList.FindIndex(charlist => charlist.characterNum == LobbyResult.enterChar.characterNum);

                LobbyResult.SetEnterCharacterFromServer(LobbyResult.charList[enterCharIndex]);

                // The selected character is the one with the enter character's class, found in the
                // list after reordering.
                LobbyResult.SetSelctedCharacter(result.characters.Find(x => x.characterClass == LobbyResult.enterChar.characterClass));

                LayerControl.inst.ShowPanel(Lobby_Select_Character.Instance.gameObject);
            }

            LoadingOff();
        }
    }

    public void GetCharacterRecordList( Action callback )
    {
        LoadingOn();
        StartCoroutine(RequestGetCharacterRecordList( callback ));
    }

    /// <summary>
    /// Diary records are sorted ascending by characterClass. The callback is optional and runs only
    /// on success.
    /// </summary>
    IEnumerator RequestGetCharacterRecordList( Action callback )
    {
        using (HttpRequest req = CharacterApi.CharacterRecords())
        {
            yield return StartCoroutine(req);

            CharacterApi.CharactersResult result = ApiRequestHandler.Process<CharacterApi.CharactersResult>(req);
            if (result != null)
            {
                LobbyResult.charDiaryList = result.characters;
                LobbyResult.charDiaryList.Sort((x, y) => { return x.characterClass.CompareTo(y.characterClass); });

                if(callback != null) callback();
            }

            LoadingOff();
        }
    }

    public void GetSelectCharacterRecord( int charNum, Action<CharacterClassData> callbak )
    {
        LoadingOn();
        StartCoroutine(RequestGetSelectCharacterRecord(charNum, callbak));
    }

    /// <summary>
    /// Stores the record and the scenario character ID, then passes GameDB's data for charNum to
    /// callback. The callback is invoked without a null check, so callers must supply one.
    /// </summary>
    IEnumerator RequestGetSelectCharacterRecord( int charNum, Action<CharacterClassData> callback )
    {
        using (HttpRequest req = CharacterApi.SelectCharacterRecord(charNum))
        {
            yield return StartCoroutine(req);

            CharacterRecord result = ApiRequestHandler.Process<CharacterRecord>(req);
            if (result != null)
            {
                Lobby_Experiment_Scenario.Instance.SetCharacterID(charNum);
                LobbyResult.selectCharacterRecord = result;

                callback( GameDB.character.Find( charNum) );
            }

            LoadingOff();
        }
    }

    #endregion
    public void GetShopCharListAndShowPanel()
    {
        LoadingOn();
        StartCoroutine(RequestShopCharListAndShowPanel());
    }

    /// <summary>
    /// Shop character tab: refreshes characters as the select flow does, then shows the shop and
    /// switches it to the CHARACTER tab.
    /// </summary>
    IEnumerator RequestShopCharListAndShowPanel()
    {
        using (HttpRequest req = CharacterApi.characters())
        {
            yield return StartCoroutine(req);

            CharacterApi.CharactersResult result = ApiRequestHandler.Process<CharacterApi.CharactersResult>(req);
            if (result != null)
            {
                LobbyResult.charList = result.characters;
                LobbyResult.UpdateCharacterRecoveringTimes();

                int enterCharIndex = LobbyResult.charList.FindIndex(charlist => charlist.characterNum == LobbyResult.enterChar.characterNum);

                LobbyResult.SetEnterCharacterFromServer(LobbyResult.charList[enterCharIndex]);

                LobbyResult.SetSelctedCharacter(result.characters.Find(x => x.characterClass == LobbyResult.enterChar.characterClass));
                LayerControl.inst.ShowPanel(Lobby_Tab_Shop.Instance.gameObject);
                Lobby_Tab_Shop.Instance.Tab_Shop_Panel_Type = Lobby_Tab_Shop.PanelShopTabType.CHARACTER;
            }

            LoadingOff();
        }
    }

    public void GetPotentialList()
    {
        LoadingOn();
        StartCoroutine(RequestPotentialList());
    }

    /// <summary>
    /// The potential tab needs both the user's potential skill list and the POTENTIAL_SKILL
    /// products. A failure of the first stops before the product request, and the tab switches only
    /// when both succeed.
    /// </summary>
    IEnumerator RequestPotentialList()
    {
        using (HttpRequest req = UserApi.potentialSkillList( LobbyResult.user.userNum))
        {
            yield return StartCoroutine(req);

            UserApi.PotentialSkillListResult result = ApiRequestHandler.Process<UserApi.PotentialSkillListResult>(req);
            if (result != null)
            {
                LobbyResult.userPotentialList = result.list;
            }
            else
            {
                LoadingOff();
                yield break;
            }
        }

        using (HttpRequest req2 = ProductApi.products(ProductType.POTENTIAL_SKILL))
        {
            yield return StartCoroutine(req2);

            ProductApi.ProductsResult result2 = ApiRequestHandler.Process<ProductApi.ProductsResult>(req2);
            if (result2 != null)
            {
                LobbyResult.potentialList = result2.products;

                Lobby_Tab_Shop.Instance.Tab_Shop_Panel_Type = Lobby_Tab_Shop.PanelShopTabType.POTENTIAL;
            }

            LoadingOff();
        }
    }

    public void GetShopSkinListAndShowPanel()
    {
        LoadingOn();
        StartCoroutine(RequestShopSkinListAndShowPanel());
    }

    IEnumerator RequestShopSkinListAndShowPanel()
    {
        using (HttpRequest req = CharacterApi.skins())
        {
            yield return StartCoroutine(req);

            CharacterApi.SkinsResult result = ApiRequestHandler.Process<CharacterApi.SkinsResult>(req);
            if (result != null)
            {
                LobbyResult.skinList = result.skins;
                Lobby_Tab_Shop.Instance.Tab_Shop_Panel_Type = Lobby_Tab_Shop.PanelShopTabType.SKIN;
            }

            LoadingOff();
        }
    }

    public void GetShopItemListAndShowPanel()
    {
        LoadingOn();
        StartCoroutine(RequestShopItemListAndShowPanel());
    }

    /// <summary>
    /// Builds TempProductList from three requests in order: every SUPPLY_BOX product, every
    /// INVENTORY_EXTENDER product, then only the first NICKNAME product. A failure in either of the
    /// first two stops the flow; the ITEM tab is selected only when the third succeeds.
    /// </summary>
    IEnumerator RequestShopItemListAndShowPanel()
    {
        using (HttpRequest req = ProductApi.products(ProductType.SUPPLY_BOX))
        {
            yield return StartCoroutine(req);

            ProductApi.ProductsResult result = ApiRequestHandler.Process<ProductApi.ProductsResult>(req);
            if (result != null)
            {
                // A list with entries is cleared, and a null or empty one is replaced by a new
                // list, so the list always starts empty.
                if (LobbyResult.TempProductList != null &&  LobbyResult.TempProductList.Count > 0)
                {
                    LobbyResult.TempProductList.Clear();
                }
                else
                {
                    LobbyResult.TempProductList = new List<Product>();
                }

                for (byte bCnt = 0; bCnt < result.products.Count; bCnt++)
                {
                    LobbyResult.TempProductList.Add(result.products[bCnt]);
                }
            } else {
                LoadingOff();
                yield break;
            }
        }

        using (HttpRequest req2 = ProductApi.products(ProductType.INVENTORY_EXTENDER))
        {
            yield return StartCoroutine(req2);

            ProductApi.ProductsResult result2 = ApiRequestHandler.Process<ProductApi.ProductsResult>(req2);
            if (result2 != null)
            {
                for (byte bCnt = 0; bCnt < result2.products.Count; bCnt++)
                {
                    LobbyResult.TempProductList.Add(result2.products[bCnt]);
                }

            } else {
                LoadingOff();
                yield break;
            }
        }


        using (HttpRequest req3 = ProductApi.products(ProductType.NICKNAME))
        {
            yield return StartCoroutine(req3);

            ProductApi.ProductsResult result3 = ApiRequestHandler.Process<ProductApi.ProductsResult>(req3);
            if (result3 != null)
            {
                // Only index 0 of the nickname products is added.
                LobbyResult.TempProductList.Add(result3.products[0]);
                Lobby_Tab_Shop.Instance.Tab_Shop_Panel_Type = Lobby_Tab_Shop.PanelShopTabType.ITEM;
            }
        }
        LoadingOff();
    }

    public void GetShopBoosterListAndShowPanel()
    {
        LoadingOn();
        StartCoroutine(RequestShopBoosterListAndShowPanel());
    }
    /// <summary>
    /// Collects GOLD_BOOSTER, LEAGUE_RANK_BOOSTER and REVIVE products into TempProductList in that
    /// order. The BOOSTER tab is set after the second request and again after the third, and any
    /// failure stops the chain.
    /// </summary>
    IEnumerator RequestShopBoosterListAndShowPanel()
    {
        using (HttpRequest req = ProductApi.products(ProductType.GOLD_BOOSTER))
        {
            yield return StartCoroutine(req);

            ProductApi.ProductsResult result = ApiRequestHandler.Process<ProductApi.ProductsResult>(req);
            if (result != null)
            {
                if (LobbyResult.TempProductList != null && LobbyResult.TempProductList.Count > 0)
                {
                    LobbyResult.TempProductList.Clear();
                }
                else
                {
                    LobbyResult.TempProductList = new List<Product>();
                }

                for (byte bCnt = 0; bCnt < result.products.Count; bCnt++)
                {
                    LobbyResult.TempProductList.Add(result.products[bCnt]);
                }
            }
            else
            {
                LoadingOff();
                yield break;
            }
        }

        using (HttpRequest req2 = ProductApi.products(ProductType.LEAGUE_RANK_BOOSTER))
        {
            yield return StartCoroutine(req2);

            ProductApi.ProductsResult result2 = ApiRequestHandler.Process<ProductApi.ProductsResult>(req2);
            if (result2 != null)
            {
                for (byte bCnt = 0; bCnt < result2.products.Count; bCnt++)
                {
                    LobbyResult.TempProductList.Add(result2.products[bCnt]);
                }

                Lobby_Tab_Shop.Instance.Tab_Shop_Panel_Type = Lobby_Tab_Shop.PanelShopTabType.BOOSTER;
            }
            else
            {
                LoadingOff();
                yield break;
            }
        }

        using (HttpRequest req3 = ProductApi.products(ProductType.REVIVE))
        {
            yield return StartCoroutine(req3);

            ProductApi.ProductsResult result3 = ApiRequestHandler.Process<ProductApi.ProductsResult>(req3);
            if (result3 != null)
            {
                for (byte bCnt = 0; bCnt < result3.products.Count; bCnt++)
                {
                    LobbyResult.TempProductList.Add(result3.products[bCnt]);
                }
                Lobby_Tab_Shop.Instance.Tab_Shop_Panel_Type = Lobby_Tab_Shop.PanelShopTabType.BOOSTER;
            }
            else
            {
                LoadingOff();
                yield break;
            }
        }

        LoadingOff();
    }

    public void GetPurchaseCurrencyListAndShowPanel()
    {
        LoadingOn();
        StartCoroutine(RequestPurchaseCurrencyListAndShowPanel());
    }

    /// <summary>
    /// The currency tab collects GOLD and then GEM products. The purchase panel is shown only when
    /// it is inactive, and the tab type is set in either case.
    /// </summary>
    IEnumerator RequestPurchaseCurrencyListAndShowPanel()
    {
        using (HttpRequest req = ProductApi.products(ProductType.GOLD))
        {
            yield return StartCoroutine(req);

            ProductApi.ProductsResult result = ApiRequestHandler.Process<ProductApi.ProductsResult>(req);
            if (result != null)
            {
                if (LobbyResult.TempProductList != null && LobbyResult.TempProductList.Count > 0)
                {
                    LobbyResult.TempProductList.Clear();
                }
                else
                {
                    LobbyResult.TempProductList = new List<Product>();
                }

                for (byte bCnt = 0; bCnt < result.products.Count; bCnt++)
                {
                    LobbyResult.TempProductList.Add(result.products[bCnt]);
                }
            }
            else
            {
                LoadingOff();
                yield break;
            }
        }

        using (HttpRequest req2 = ProductApi.products(ProductType.GEM))
        {
            yield return StartCoroutine(req2);

            ProductApi.ProductsResult result2 = ApiRequestHandler.Process<ProductApi.ProductsResult>(req2);
            if (result2 != null)
            {
                for (byte bCnt = 0; bCnt < result2.products.Count; bCnt++)
                {
                    LobbyResult.TempProductList.Add(result2.products[bCnt]);
                }


                if (Lobby_Tab_Purchase.Instance.gameObject.activeSelf == false)
                {
                    LayerControl.inst.ShowPanel(Lobby_Tab_Purchase.Instance.gameObject);
                }

                Lobby_Tab_Purchase.Instance.Tab_Purchase_Type = Lobby_Tab_Purchase.PanelPurchaseTabType.CURRENCY;

            }
            else
            {
                LoadingOff();
                yield break;
            }
        }

        LoadingOff();
    }
    #region Character
    public void GetSelectedCharSkinListAndShowPanel( int _selectedCharClass, int _selectedCharSkinType = 0)
    {
        LoadingOn();
        StartCoroutine(RequestSelectedCharSkinListAndShowPanel(_selectedCharClass, _selectedCharSkinType));
    }

    /// <summary>
    /// The skin list is sorted ascending by characterSkinType. After the character tab switches to
    /// SKIN, a nonzero _selectedCharSkinType previews that skin by its index in the sorted list.
    /// </summary>
    IEnumerator RequestSelectedCharSkinListAndShowPanel(int _selectedCharClass, int _selectedCharSkinType = 0)
    {
        using (HttpRequest req = CharacterApi.skins(_selectedCharClass))
        {
            yield return StartCoroutine(req);

            CharacterApi.SkinsResult result = ApiRequestHandler.Process<CharacterApi.SkinsResult>(req);
            if (result != null)
            {
                LobbyResult.selectedCharSkinList = result.skins;

                LobbyResult.selectedCharSkinList.Sort((x, y) => { return x.characterSkinType.CompareTo(y.characterSkinType); });

                LayerControl.inst.ShowPanel( Lobby_Tab_Character.Instance.gameObject);
                Lobby_Tab_Character.Instance.Tab_Char_Panel_Type = Lobby_Tab_Character.PanelCharacterTabType.SKIN;

                if (_selectedCharSkinType != 0)
                {
                    int selectedSkinIndex = LobbyResult.selectedCharSkinList.FindIndex(_skins => _skins.characterSkinType == _selectedCharSkinType);
                    Lobby_Tab_Character_Skin.Instance.ChangeSelcetedPrivewSkin(selectedSkinIndex);
                }
                
            }

            LoadingOff();
        }
    }

    /// <summary>
    /// A dead enter character is refused with an alert and no request is sent. Otherwise the wait
    /// room status is reset before the item lists load.
    /// </summary>
    public void GetReadyItemListAndShowPanel()
    {
        if (LobbyResult.enterChar.characterStatus == CharacterStatus.DEAD)
        {
            PopUpControl.inst.Alert(LocalizationDB.Dynamic("알림"), LocalizationDB.Dynamic("사망 상태인 캐릭터는\\n출전할 수 없습니다."));
            return;
        }

        Lobby_WaitRoom.Instance.Wait_Room_Status = WaitRoomStatus.NONE;

        LoadingOn();
        StartCoroutine(RequestReadyItemListAndShowPanel());
    }

    /// <summary>
    /// The ready screen needs non-empty SUPPLY_BOX and INVENTORY_EXTENDER lists. An empty or failed
    /// first list stops the flow, and the panel opens only when the second list also has items.
    /// </summary>
    IEnumerator RequestReadyItemListAndShowPanel()
    {
        using (HttpRequest req = ProductApi.products(ProductType.SUPPLY_BOX))
        {
            yield return StartCoroutine(req);
            
            ProductApi.ProductsResult result = ApiRequestHandler.Process<ProductApi.ProductsResult>(req);
            if (result != null && result.products.Count > 0)
            {
                LobbyResult.supplyBoxList = result.products;
            } else {
                LoadingOff();
                yield break;
            }
        }

        
        using (HttpRequest req2 = ProductApi.products(ProductType.INVENTORY_EXTENDER))
        {
            yield return StartCoroutine(req2);

            ProductApi.ProductsResult result2 = ApiRequestHandler.Process<ProductApi.ProductsResult>(req2);
            if (result2 != null && result2.products.Count > 0)
            {
                LobbyResult.inventoryExtenderList = result2.products;


                Lobby_UIData_Refresher.Instance.RefreshUIDataInReadyDuel();

                // The summary is hidden now and shown again by a callback that LayerControl runs
                // when the panel's show animation finishes. It receives the play mode, the league
                // and whether the enter character is a TRIAL purchase.
                Lobby_Ready_Duel.Instance.DeActiveSummary();
                LayerControl.inst.callbackOnfinished_Ani_Show = ()=> {
                                Lobby_Ready_Duel.Instance.SetActiveSummary(GlobalData.playMode, LobbyResult.user.league, LobbyResult.enterChar.characterPurchaseType == CharacterPurchaseType.TRIAL);
                            };
                LayerControl.inst.ShowPanel(Lobby_Ready_Duel.Instance.gameObject);
            }
        }

        LoadingOff();
    }
    #endregion


    #region Rank
   public void GetLeagueRankingListAndShowPanel()
    {
        LoadingOn();
        StartCoroutine(RequestLeagueRankingListAndShowPanel());
    }
    /// <summary>
    /// The league ranking is sorted ascending by rank before the league tab opens on MYINFO.
    /// </summary>
    IEnumerator RequestLeagueRankingListAndShowPanel()
    {
        using (HttpRequest req = RankingApi.leagueRankings())
        {
            yield return StartCoroutine(req);

            RankingApi.RankingResult result = ApiRequestHandler.Process<RankingApi.RankingResult>(req);
            if (result != null)
            {
                LobbyResult.leagueRankingList = result.rankings;
                LobbyResult.leagueRankingList.Sort((x, y) => { return x.rank.CompareTo(y.rank); });

                LayerControl.inst.ShowPanel(Lobby_Tab_League.Instance.gameObject);
                Lobby_Tab_League.Instance.Tab_League_Type = Lobby_Tab_League.PanelLeagueTabType.MYINFO;
            }

            LoadingOff();
        }
    }

    public void GetLeagueTop100ListAndShowPanel()
    {
        LoadingOn();
        StartCoroutine(RequestLeagueTop100ListAndShowPanel());
    }

    /// <summary>
    /// The top ranking keeps server order. Only the tab type is switched to TOP100; ShowPanel is
    /// not called here.
    /// </summary>
    IEnumerator RequestLeagueTop100ListAndShowPanel()
    {
        using (HttpRequest req = RankingApi.topRankings())
        {
            yield return StartCoroutine(req);

            RankingApi.RankingResult result = ApiRequestHandler.Process<RankingApi.RankingResult>(req);
            if (result != null)
            {
                LobbyResult.topRankingList = result.rankings;
                Lobby_Tab_League.Instance.Tab_League_Type = Lobby_Tab_League.PanelLeagueTabType.TOP100;
            }

            LoadingOff();
        }
    }


    public void GetLastSeasonHonorListAndShowPanel(int season, Action callback)
    {
        LoadingOn();
        StartCoroutine(RequestLastSeasonListAndShowPanel(season, callback));
    }
    /// <summary>
    /// Loads the honor list for the given season. The callback is optional and runs only on
    /// success.
    /// </summary>
    IEnumerator RequestLastSeasonListAndShowPanel(int season, Action callback)
    {
        using (HttpRequest req = UserApi.honorInLastSeason(season))
        {
            yield return StartCoroutine(req);

            UserApi.HonorResult result = ApiRequestHandler.Process<UserApi.HonorResult>(req);
            if (result != null)
            {
                LobbyResult.lastSeasonHonorList = result.honor;

                if (callback != null)
                {
                    callback();
                }
            }

            LoadingOff();
        }
    }

    
    #endregion

    #region Mail
    public void GetMailListAndShowPanel()
    {
        LoadingOn();
        StartCoroutine(RequestMailListAndShowPanel());
    }

    /// <summary>
    /// Replaces mailList with the server's list, then opens and redraws the mail panel. The mail
    /// actions above check Contains against this list.
    /// </summary>
    IEnumerator RequestMailListAndShowPanel()
    {
        using (HttpRequest req = MailApi.mails())
        {
            yield return StartCoroutine(req);

            MailApi.MailsResult result = ApiRequestHandler.Process<MailApi.MailsResult>(req);
            if (result != null)
            {
                LobbyResult.mailList = result.mails;
                LayerControl.inst.ShowPanel(Lobby_Mail.Instance.gameObject);
                Lobby_Mail.Instance.RefeshTotalUIDataInThisPanel();
            }

            LoadingOff();
        }
    }
    #endregion

    #region Record
    public void GetCharListAndGetRecentRecordAndShowPanel()
    {
        LoadingOn();
        StartCoroutine(RequestCharListAndRecentRecordAndShowPanel());
    }

    /// <summary>
    /// Record panel: reloads characters, then battle histories. A failure of the first request
    /// stops the flow; the panel opens on the RECENT tab.
    /// </summary>
    IEnumerator RequestCharListAndRecentRecordAndShowPanel()
    {
        using (HttpRequest req = CharacterApi.characters())
        {
            yield return StartCoroutine(req);

            CharacterApi.CharactersResult result = ApiRequestHandler.Process<CharacterApi.CharactersResult>(req);
            if (result != null)
            {
                LobbyResult.charList = result.characters;
            }
            else
            {
                LoadingOff();
                yield break;
            }
        }

        using (HttpRequest req2 = UserApi.histories( (int)LobbyResult.user.userNum ))
        {
            yield return StartCoroutine(req2);

            UserApi.HistoriesResult result2 = ApiRequestHandler.Process<UserApi.HistoriesResult>(req2);
            if (result2 != null)
            {
                LobbyResult.battleHistoryList = result2.battleHistories;

                LayerControl.inst.ShowPanel(Lobby_Tab_Record.Instance.gameObject);
                Lobby_Tab_Record.Instance.Tab_Record_Type = Lobby_Tab_Record.PanelRecordTabType.RECENT;
            }

            LoadingOff();
        }
    }

    public void GetRecentRecordAndShowPanel()
    {
        LoadingOn();
        StartCoroutine(RequestRecentRecordAndShowPanel());
    }

    /// <summary>
    /// Loads battle histories only, without reloading characters, and opens the RECENT tab.
    /// </summary>
    IEnumerator RequestRecentRecordAndShowPanel()
    {
        using (HttpRequest req = UserApi.histories( (int)LobbyResult.user.userNum ))
        {
            yield return StartCoroutine(req);

            UserApi.HistoriesResult result = ApiRequestHandler.Process<UserApi.HistoriesResult>(req);
            if (result != null)
            {
                LobbyResult.battleHistoryList = result.battleHistories;

                LayerControl.inst.ShowPanel(Lobby_Tab_Record.Instance.gameObject);
                Lobby_Tab_Record.Instance.Tab_Record_Type = Lobby_Tab_Record.PanelRecordTabType.RECENT;
            }

            LoadingOff();
        }
    }

    public void GetScoreRecordAndShowPanel()
    {
        LoadingOn();
        StartCoroutine(RequestScoreRecordAndShowPanel());
    }

    /// <summary>
    /// Score tab. battleRecordCharacters gets an empty default Character at index 0 ahead of the
    /// server's characters, so server entries start at index 1.
    /// </summary>
    IEnumerator RequestScoreRecordAndShowPanel()
    {
        using (HttpRequest req = UserApi.record( (int)LobbyResult.user.userNum ))
        {
            yield return StartCoroutine(req);

            UserApi.RecordResult result = ApiRequestHandler.Process<UserApi.RecordResult>(req);
            if (result != null)
            {
                LobbyResult.battleRecord = result.battleRecord;

                if( LobbyResult.battleRecordCharacters == null )
                {
                    LobbyResult.battleRecordCharacters = new List<BlackSurvival.Model.Character>();
                }
                else
                {
                    LobbyResult.battleRecordCharacters.Clear();
                }

                LobbyResult.battleRecordCharacters.Add(new BlackSurvival.Model.Character());
                LobbyResult.battleRecordCharacters.AddRange( result.characters );

                Lobby_Tab_Record.Instance.Tab_Record_Type = Lobby_Tab_Record.PanelRecordTabType.SCORE;
            }

            LoadingOff();
        }
    }

    #endregion

    #region Matchmake - 1. 시나리오

    public void GetSceanrioTutorialActAndShowPanel(ActType type)
    {
        LoadingOn();
        StartCoroutine(RequestSceanrioTutorialActAndShowPanel(type));
    }

    /// <summary>
    /// Replaces the task summaries. ActType.NONE means the act comes from LobbyResult.selectedTask,
    /// which must already be set. After a practice-mode return, the game mode layer is added on its
    /// TUTORIAL tab before the practice list opens with a forced back shade, and the status is
    /// reset so this happens once.
    /// </summary>
    IEnumerator RequestSceanrioTutorialActAndShowPanel( ActType actType )
    {
        using (HttpRequest req = ScenarioApi.GetTaskList())
        {
            yield return StartCoroutine(req);
            ScenarioApi.TaskResult result = ApiRequestHandler.Process<ScenarioApi.TaskResult>(req);

            if (result != null)
            {
                if (LobbyResult.taskSummaries != null)
                {
                    LobbyResult.taskSummaries.Clear();
                }
                else
                {
                    LobbyResult.taskSummaries = new List<TaskSummary>();
                }
                LobbyResult.taskSummaries = result.tasks;

                ActType selectedType = ActType.NONE;
                if (actType == ActType.NONE)
                {
                    selectedType = LobbyResult.selectedTask.summary.GetActType();
                }
                else
                {
                    selectedType = actType;
                }

                // :: 싱글 플레이 버튼 클릭 후, 노멀 튜토리얼 진행 하지 않았을 경우
                if (GlobalData.LobbyStartStatus == LobbyStatusAtStartScene.AFTER_PRACTICE_MODE)
                {
                    GlobalData.LobbyStartStatus = LobbyStatusAtStartScene.NONE;
                    LayerControl.inst.AddLayer(Lobby_Tab_GameMode.Instance.gameObject);
                    Lobby_Tab_GameMode.Instance.Tab_GameMode_Type = Lobby_Tab_GameMode.PanelGameModeTabType.TUTORIAL;

                    Lobby_Practice_List.Instance.SetPractieType(selectedType);
                    LayerControl.inst.ShowPanelAndForceBackShade(Lobby_Practice_List.Instance.gameObject);
                }
                else
                {
                    Lobby_Practice_List.Instance.SetPractieType(selectedType);
                    LayerControl.inst.ShowPanel(Lobby_Practice_List.Instance.gameObject);
                }
            }

            LoadingOff();
        }
    }

    public void GetSceanrioDetailStageAndShowPanel(PracticeList selectedAct)
    {
        LoadingOn();
        StartCoroutine(RequestSceanrioDetailStageAndShowPanel(selectedAct));
    }

    /// <summary>
    /// Fetches the status of the chosen act's task and builds a new selectedTask from the act's
    /// summary plus the server's cleared-task info. The NONE path of the tutorial request reads
    /// this object.
    /// </summary>
    IEnumerator RequestSceanrioDetailStageAndShowPanel( PracticeList selectedAct )
    {
        using (HttpRequest req = ScenarioApi.GetTaskStatus(selectedAct.GetActSummary().taskNum))
        {
            yield return StartCoroutine(req);

            ScenarioApi.TaskInfoResult result = ApiRequestHandler.Process<ScenarioApi.TaskInfoResult>(req);
            if (result != null)
            {
                LobbyResult.selectedTask = new Task();
                LobbyResult.selectedTask.summary = selectedAct.GetActSummary();
                LobbyResult.selectedTask.info = result.clearedTask;

                ArchLogger.Debug("[result.taskInfo] result.taskInfo = num" + result.clearedTask.taskNum);

                LayerControl.inst.ShowPanel(Lobby_Practice_Detail.Instance.gameObject);
            }

            LoadingOff();
        }
    }

    public void GetScenarioClearedTaskActAndShowPanel()
    {
        LoadingOn();

        StartCoroutine(RequestScenarioClearedTaskActAndShowPanel());
    }

    /// <summary>
    /// Loads the cleared tasks for the credits panel and opens it on success.
    /// </summary>
    IEnumerator RequestScenarioClearedTaskActAndShowPanel()
    {
        using (HttpRequest req = ScenarioApi.ScenarioClearedTask())
        {
            yield return StartCoroutine(req);

            ScenarioApi.ScenarioClearedTaskResult result = ApiRequestHandler.Process<ScenarioApi.ScenarioClearedTaskResult>(req);
            if (result != null)
            {
                LobbyResult.clearedTasksForCredit = result.clearedTask;
                LayerControl.inst.ShowPanel(Lobby_Setting_Info_Credits.Instance.gameObject);
            }

            LoadingOff();
        }
    }

    #endregion

    #region Matchmake - 2. Multi
    /// <summary>
    /// Loads the socket prefab from Resources, instantiates it and starts the quest for taskNum.
    /// Each call creates a new object and overwrites pSocketObject.
    /// </summary>
    public void JoinScenarioRoom( int taskNum )
    {
        GameObject newSocketObj = Resources.Load("PoolPrefab/Ingame_Socket") as GameObject;
        pSocketObject = Instantiate(newSocketObj);
        pSocketObject.name = "Ingame_Socket";
        pSocketObject.GetComponent<Ingame_Socket>().StartQuest(taskNum);
    }

    /// <summary>
    /// Same socket setup as the scenario join, starting matchmaking with the mode, difficulty and
    /// observer flag.
    /// </summary>
    public void JoinRoom( int mode, int difficulty, bool isObserver )
    {
        GameObject newSocketObj = Resources.Load("PoolPrefab/Ingame_Socket") as GameObject;
        pSocketObject = Instantiate(newSocketObj);
        pSocketObject.name = "Ingame_Socket";
        pSocketObject.GetComponent<Ingame_Socket>().StartMatchMake(mode, difficulty, isObserver);
    }

    /// <summary>
    /// Destroys the socket one second later. Unity's overloaded equality makes a destroyed object
    /// compare equal to null, so a repeat call after that does nothing.
    /// </summary>
    public void DestroySocket()
    {
        if (pSocketObject != null)
        {
            StartCoroutine(DestroyImmediateSocket());
        }
    }

    IEnumerator DestroyImmediateSocket()
    {
        yield return new WaitForSeconds(1f);
        DestroyImmediate(pSocketObject);
    }
    #endregion 

    #region Loading
    /// <summary>
    /// Disables the back key on every call. Activation and the 0.5-second delayed image are skipped
    /// when the overlay is already active, so nested calls do not restart the delay.
    /// </summary>
    public void LoadingOn()
    {
        GlobalData.BackKeyStatusInScence = BackKeyStatus.NONE;
        if( Lobby_Loading.Instance.gameObject.activeSelf == false)
        {
            Lobby_Loading.Instance.gameObject.SetActive(true);
            Lobby_Loading.Instance.ShowDelayLoadingImg(0.5f);
        }
    }

    /// <summary>
    /// There is no count of pending requests: one call hides the overlay and sets the back key to
    /// CLOSE, even if other requests called LoadingOn. The delayed image is cancelled before the
    /// overlay is deactivated.
    /// </summary>
    public void LoadingOff()
    {
        GlobalData.BackKeyStatusInScence = BackKeyStatus.CLOSE;
        Lobby_Loading.Instance.CancelShowLoadingImg();
        if (Lobby_Loading.Instance.gameObject.activeSelf)
        {
            Lobby_Loading.Instance.gameObject.SetActive(false);
        }
    }
    #endregion

    #region Common Function
    /// <summary>
    /// Reloads the selected character's product list and recomputes the status tab prices. It is
    /// called after purchases, enhancements and recoveries.
    /// </summary>
    public void GetSelectedCharProductPrice()
    {
        LoadingOn();
        StartCoroutine(RequestSelectedCharProductPrice());
    }

    IEnumerator RequestSelectedCharProductPrice()
    {
        using (HttpRequest req = CharacterApi.products(LobbyResult.selectedChar.characterClass))
        {
            yield return StartCoroutine(req);
            CharacterApi.ProductsResult result = ApiRequestHandler.Process<CharacterApi.ProductsResult>(req);
            if (result != null)
            {
                if (LobbyResult.responseProductList != null)
                {
                    LobbyResult.responseProductList.Clear();
                }
                LobbyResult.responseProductList = result.products;
                SetCharBuyProductPriceByResponseProductList();
            }

            LoadingOff();
        }
    }
    #endregion

    #region RequestIAP
    /// <summary>
    /// Android receipt: the request is built from the receipt, and the purchase event is logged as
    /// soon as the coroutine starts, before the server answers.
    /// </summary>
    public void RequestIAPReward_Android(InAppReceipt _Receipt)
    {
        HttpRequest req = ProductApi.InAppPurchase(_Receipt, _Receipt.productId);
        StartCoroutine(RequestBuyGem(req, _Receipt.productId, _Receipt.orderId));
        Singleton<EventLogger>.inst.LogPurchaseOnPurchased(_Receipt);
    }

    /// <summary>
    /// iOS receipt: transactionId serves as the order ID shown on failure. No purchase event is
    /// logged here.
    /// </summary>
    public void RequestIAPReward_Ios(InAppReceiptIos receipt)
    {
        HttpRequest req = ProductApi.InAppReceiptIos(receipt, receipt.productId);
        StartCoroutine(RequestBuyGem(req, receipt.productId, receipt.transactionId));
    }

    /// <summary>
    /// The request is built by the caller and not wrapped in using, so it is disposed explicitly at
    /// the end on both outcomes. Each UI singleton is null-checked before use.
    /// </summary>
    IEnumerator RequestBuyGem(HttpRequest req, string productId, string orderId)
    {
        yield return StartCoroutine(req);
        ProductApi.PurchaseResult result = ApiRequestHandler.Process<ProductApi.PurchaseResult>(req);

        if (result != null)
        {
            // Only a positive revive timer in the result updates the cached timer and recomputes
            // the expiry time.
            if (result.user != null && result.user.reviveTimerRemainSeconds > 0)
            {
                Debug.Log("SUCCESS : Purchased Free Revive Item / remainSeconds= " + result.user.reviveTimerRemainSeconds);
                LobbyResult.user.reviveTimerRemainSeconds = result.user.reviveTimerRemainSeconds;

                LobbyResult.SetBoosterItemExpirationTime();
            }


            if (SoundManager.Instance != null)
            {
                SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN_PURCHASE);
            }
            if (PopUpControl.inst != null)
            {
                PopUpControl.inst.Alert(LocalizationDB.Dynamic("상품 구매 성공"), LocalizationDB.Dynamic("확인 버튼을 눌러주세요"));
            }
            if (Lobby_UIData_Refresher.Instance != null)
            {
                Lobby_UIData_Refresher.Instance.RefreshUIDataInMainCurrency();
            }
        }
        else
        {
            // On failure the alert includes the order ID.
            ArchLogger.Log("[구매시도] 실패~!");
            if (PopUpControl.inst != null)
            {
                PopUpControl.inst.Alert(
                        LocalizationDB.Dynamic("상품 구매 오류 발생")
                        , LocalizationDB.StringFormat("스크린샷을 찍어 문의제보 부탁드립니다\\n주문번호 :: {0}", orderId));
            }
        }

        req.Dispose();
    }
    #endregion

    /// <summary>
    /// Gate used by request entry points: returns false while a match is being waited for and shows
    /// the blocking popup; callers then return without sending.
    /// </summary>
    public bool IsRequestable()
    {
        if(Lobby_WaitingMatch.Instance.IsWaiting())
        {
            Lobby_WaitingMatch.Instance.ShowBlockingPopUp();
            return false;
        }

        return true;
    }

    /// <summary>
    /// Sends the lobby init request through RequestDelegate instead of a coroutine. The callback
    /// hides the overlay, logs any error and does not store the result.
    /// </summary>
    public void CheckExistDB()
    {
        LoadingOn();

        HttpRequest req = LobbyApi.lobby();
        RequestDelegate.request<LobbyApi.LobbyInitResult>(req, (err, res) =>
        {
            LoadingOff();
            if (err != null)
            {
                ArchLogger.Error(err.message);
            }
        });
    }
}
