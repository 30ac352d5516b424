/*
 * Answers lobby questions from the shared LobbyResult state: whether a character can be played,
 * bought or entered, whether the user has enough gem, gold or bear points, and which notice or
 * product index applies. It also turns remaining-second counts into localized recovery-step and
 * countdown text. Most methods only read LobbyResult. The state kept here is the recovery-duration
 * field reused between injury-text calls, the string builder created in _Awake, and a selected
 * Mail held between SetSelectMail and GetSelectMail. A failed currency check refreshes the
 * currency display through Lobby_UIData_Refresher and raises a PopUpControl alert, delayed by a
 * coroutine while a fade runs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using BlackSurvival.Model;

public class Lobby_Data_Checker : MonoBehaviourInstance<Lobby_Data_Checker>
{
    /// <summary>
    /// Full recovery durations per grade, read as minutes: GetCharInjuryStatusTextPerSecond and
    /// GetCharRecoveringTimeByGrade both pass them to TimeSpan.FromMinutes, so a five-star
    /// character needs 240 minutes and a one-star character 30.
    /// </summary>
    public const float TOTAL_RECOVERING_TIME_ONE_STAR = 30.0f;
    public const float TOTAL_RECOVERING_TIME_TWO_STAR = 30.0f;
    public const float TOTAL_RECOVERING_TIME_THREE_STAR = 60.0f;
    public const float TOTAL_RECOVERING_TIME_FOUR_STAR = 120.0f;
    public const float TOTAL_RECOVERING_TIME_FIVE_STAR = 240.0f;

    /// <summary>
    /// Fractions of the full recovery time at which each recovery step begins.
    /// GetCharInjuryStatusTextPerSecond checks them in this descending order against the remaining
    /// time, so the largest fraction that fits wins, and the final 0 catches any non-negative
    /// remainder.
    /// </summary>
    public const float RECOVERING_REGENERATING_CELL_CREATION = 0.85f;
    public const float RECOVERING_REGENERATING_CELL_RESTORATION = 0.7f;
    public const float RECOVERING_BLOOD_VESSEL_CREATION_TIME_PERCENT = 0.55f;
    public const float RECOVERING_NERVE_CONNECTION_TIME_PERCENT = 0.4f;
    public const float RECOVERING_INFO_INJECTION_TIME_PERCENT = 0.25f;
    public const float RECOVERING_BODY_ADJUST_TIME_PERCENT = 0f;
    private StringBuilder stringBuilder;

    /// <summary>
    /// Keeps the last matched grade's duration between calls. A grade matching no case in
    /// GetCharInjuryStatusTextPerSecond reuses the earlier value. Before any match it is 0, which
    /// puts every threshold at zero and sends any non-negative remainder to the first step.
    /// </summary>
    private float totalRecoveringTime = 0;
    /// <summary>
    /// Mail stored by SetSelectMail for later GetSelectMail calls; it is null until set.
    /// </summary>
    Mail mail;

    /// <summary>
    /// Creates the builder that InitStringBuilder clears, so InitStringBuilder must not run before
    /// this.
    /// </summary>
    protected override void _Awake()
    {
        stringBuilder = new StringBuilder();
    }

    /// <summary>
    /// True for every purchase type except NONE and TRIAL, so a trial character does not count as
    /// bought.
    /// </summary>
    public bool IsPurchasedCharacter(Character character)
    {
        if (character.characterPurchaseType != CharacterPurchaseType.NONE && character.characterPurchaseType != CharacterPurchaseType.TRIAL)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Exact inverse of IsPlayableChar: only NONE makes a character unplayable, and a TRIAL
    /// character still counts as playable.
    /// </summary>
    public bool IsNotAbleToPlayChar(Character _char)
    {
        if (_char.characterPurchaseType == CharacterPurchaseType.NONE)
        {
            return true;
        }
        return false;
    }

    public bool IsPlayableChar(Character _charChar)
    {
        if (_charChar.characterPurchaseType != CharacterPurchaseType.NONE)
        {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Narrower than IsPurchasedCharacter: only PURCHASED and FREE pass, and any other non-NONE,
    /// non-TRIAL type is rejected here.
    /// </summary>
    public bool IsPurchasedORFreeChar(Character _charChar)
    {
        if (_charChar.characterPurchaseType == CharacterPurchaseType.PURCHASED ||
            _charChar.characterPurchaseType == CharacterPurchaseType.FREE)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Walks LobbyResult.charList and stops at the first owned or free character whose class equals
    /// FindChar. An empty list gives false.
    /// </summary>
    public bool IsExistThisCharInPurchasedORFreeCharList(int FindChar)
    {
        for (int i = 0; i < LobbyResult.charList.Count; i++)
        {
            if (IsPurchasedORFreeChar(LobbyResult.charList[i]) && LobbyResult.charList[i].characterClass == FindChar)
            {
                return true;
            }
        }
        return false;
    }

    public bool IsTrialChar(Character character)
    {
        if (character.characterPurchaseType == CharacterPurchaseType.TRIAL)
        {
            return true;
        }
        return false;
    }

    public bool IsEnterChar(Character character)
    {
        // Matches on characterNum against the user's active character; the long overload below
        // does the same check for a bare number.
        if (LobbyResult.user.activeCharacterNum.Equals(character.characterNum))
        {
            return true;
        }
        return false;
    }

    public bool IsEnterChar(long _characterNum)
    {
        if (LobbyResult.user.activeCharacterNum.Equals(_characterNum))
        {
            return true;
        }
        return false;
    }


    public bool IsFiveGradeChar(Character character)
    {
        if (character.characterGrade == CharacterGrade.FIVE_STAR)
        {
            return true;
        }
        return false;
    }

    public bool IsEnterableStatus(Character _char)
    {
        // Only DEAD blocks entry; every other status, including NONE, counts as enterable.
        if (_char.characterStatus != CharacterStatus.DEAD)
        {
            return true;
        }
        return false;
    }

    

    /// <summary>
    /// 선택한 공지사항 프로모션 공지인지 조사.
    /// </summary>
    /// <returns><c>true</c>, if promotion notice was ised, <c>false</c> otherwise.</returns>
    /// <param name="selectedNotice">Selected notice.</param>
    public bool IsPromotionNotice(int selectedNotice)
    {
        // The existence check runs first, so the lookup below never indexes out of range or reads
        // a null entry.
        if (IsExistSelectedPromotionNotice(selectedNotice))
        {
            if (LobbyResult.promotionNoticeList[selectedNotice].type == NoticeType.PROMOTION)
                {
                return true;
            }
            else
                {
                return false;
            }
        }
        else
            {
                return false;
            }
    }

    /// <summary>
    /// 선택한 공지를 가지고 있는지 확인
    /// </summary>
    /// <returns><c>true</c>, if selected promotion notice was existed, <c>false</c> otherwise.</returns>
    /// <param name="selectedNotice">Selected notice.</param>
    public bool IsExistSelectedPromotionNotice(int selectedNotice)
    {
        // Rejects, in this order, a missing list, a negative index, an index past the end and a
        // null slot. Only a non-null entry inside the list returns true.
        if (LobbyResult.promotionNoticeList == null)
        {
            return false;
        }

        if (selectedNotice < 0)
        {
            return false;
        }

        if (LobbyResult.promotionNoticeList.Count > selectedNotice)
        {
            if (LobbyResult.promotionNoticeList[selectedNotice] != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 유저가 가지고 있는 보석량에 따라 구매조건 만족 시 Bool 리턴
    /// </summary>
    /// <returns><c>true</c>, if enough gem was havesed, <c>false</c> otherwise.</returns>
    /// <param name="_needGem">Need gem.</param>
    public bool IsHaveEnoughGem(float _needGem, bool IsAutoMoveShop = true)
    {
        // Success returns at once with no side effects. On a shortfall the currency display is
        // refreshed before the alert, so the popup and the shown amount agree.
        if (LobbyResult.user.gem >= _needGem)
        {
            return true;
        }
        else
        {
            Lobby_UIData_Refresher.Instance.RefreshUIDataInMainCurrency();
            // While a fade is running, the alert goes to ShowEnoughPopupAfterFadeEffect instead of
            // showing at once.
            if (PopUpControl.inst.GetComponent<FadeControl>().IsFading)
            {
                StartCoroutine(ShowEnoughPopupAfterFadeEffect(LocalizationDB.Dynamic("보석부족")));
            }
            else
            {
                PopUpControl.inst.AlertNoCallback(LocalizationDB.Dynamic("보석부족"));
            }

            return false;
        }
    }

    /// <summary>
    /// 유저가 가지고 있는 골드에 따라 구매조건 만족 시 Bool 리턴
    /// </summary>
    /// <returns><c>true</c>, if enough gold was havesed, <c>false</c> otherwise.</returns>
    /// <param name="_needGod">Need god.</param>
    public bool IsHaveEnoughGold(float _needGod, bool IsAutoMoveShop = true)
    {
        // Same flow as IsHaveEnoughGem, comparing gold and using its own localization key.
        if (LobbyResult.user.gold >= _needGod)
        {
            return true;
        }
        else
        {
            Lobby_UIData_Refresher.Instance.RefreshUIDataInMainCurrency();
            if (PopUpControl.inst.GetComponent<FadeControl>().IsFading)
            {
                StartCoroutine(ShowEnoughPopupAfterFadeEffect(LocalizationDB.Dynamic("금화부족")));
            }
            else
            {
                PopUpControl.inst.AlertNoCallback(LocalizationDB.Dynamic("금화부족"));
            }

            return false;
        }
    }

    /// <summary>
    /// 유저가 가지고 있는 포인트에 따라 구매조건 만족 시 Bool 리턴
    /// </summary>
    /// <returns><c>true</c>, if enough point was havesed, <c>false</c> otherwise.</returns>
    /// <param name="_bearPoint">Need point.</param>
    public bool IsHaveEnoughBearPoint(int _bearPoint, bool IsAutoPopUp = true)
    {
        if (LobbyResult.user.bearPoint >= _bearPoint)
        {
            return true;
        }
        else
        {
            // Unlike the gem and gold checks, passing false for IsAutoPopUp returns false without
            // refreshing the UI or showing any alert.
            if (!IsAutoPopUp)
            {
                return false;
            }
            Lobby_UIData_Refresher.Instance.RefreshUIDataInMainCurrency();
            if (PopUpControl.inst.GetComponent<FadeControl>().IsFading)
            {
                StartCoroutine(ShowEnoughPopupAfterFadeEffect(LocalizationDB.Dynamic("포인트부족")));
            }
            else
            {
                PopUpControl.inst.AlertNoCallback(LocalizationDB.Dynamic("포인트부족"));
            }

            return false;
        }
    }

    /// <summary>
    /// Waits half a second and alerts only if the fade has finished by then. If it is still fading,
    /// the message is dropped and not retried.
    /// </summary>
    IEnumerator ShowEnoughPopupAfterFadeEffect(string msg)
    {        
        yield return new WaitForSeconds(0.5f);
        if (!PopUpControl.inst.GetComponent<FadeControl>().IsFading)
        {
            PopUpControl.inst.AlertNoCallback(msg);    
        }
        
    }

    /// <summary>
    /// Converts the skin type to a character class and returns the index of the last matching
    /// character in charList, because later matches overwrite earlier ones. No match and an empty
    /// list both give 0, the same as a match at index 0.
    /// </summary>
    public int GetSelectedCharIndexBySkinType(int _charSkinType)
    {
        int _selectedCharIdx = 0;
        int _charClass = ModelEncoder.GetCharacterClassBySkinType(_charSkinType);
        if (LobbyResult.charList.Count < 1)
        {
            return 0;
        }
        else
        {
            for (int i = 0; i < LobbyResult.charList.Count; i++)
            {
                if (LobbyResult.charList[i].characterClass.Equals(_charClass))
                {
                    _selectedCharIdx = i;
                }
            }
            return _selectedCharIdx;
        }
    }

    /// <summary>
    /// 현재 캐릭터 등급에 따라 구매 노출하는 인덱스 Return
    /// </summary>
    /// <returns>The selected char index by current grade.</returns>
    public int GetSelectedCharResponseProductIndexByCurGrade(PurchaseMethod _purchaseMethod)
    {
        // Reads the grade of LobbyResult.selectedChar, not a parameter, and derives the product
        // index from the grade's enum value.
        int _selectedIndex = 0;

        if (_purchaseMethod == PurchaseMethod.GOLD)
        {
            // Gold products use the grade value minus 1, so a grade whose enum value is 1 maps to
            // 0 and value 5 maps to 4.
            _selectedIndex = ((int)LobbyResult.selectedChar.characterGrade) - 1;
            return _selectedIndex;
        }
        else
        {
            // Every non-gold method is offset by 3 instead, so the same grades map to 4 and 8.
            _selectedIndex = ((int)LobbyResult.selectedChar.characterGrade) + 3;
            return _selectedIndex;
        }

    }

    /// <summary>
    /// Inits the string builder.
    /// </summary>
    private void InitStringBuilder()
    {
        // Removes the whole current length, which empties the builder for reuse without allocating
        // a new one.
        if (stringBuilder.Length > 0)
        {
            stringBuilder.Remove(0, stringBuilder.Length);
        }
    }

    /// <summary>
    /// Maps remaining recovery seconds to the label of the current recovery step. NONE and NORMAL
    /// map straight to the NORMAL step, which GetCharInjuryStatusText turns into an empty string.
    /// DEAD picks the grade's duration and compares the remaining time against descending fractions
    /// of it.
    /// </summary>
    public string GetCharInjuryStatusTextPerSecond(CharacterStatus _charStatus, CharacterGrade _charGrade, long remainTime)
    {
        TimeSpan timeSpan = TimeSpan.FromSeconds(remainTime);
        DeadToNomarlCharStatusStep deadToNomarlCharStatusStep = DeadToNomarlCharStatusStep.NONE;
        switch (_charStatus)
        {
            case CharacterStatus.NONE:
                deadToNomarlCharStatusStep = DeadToNomarlCharStatusStep.NORMAL;
                break;
            case CharacterStatus.NORMAL:
                deadToNomarlCharStatusStep = DeadToNomarlCharStatusStep.NORMAL;
                break;
            case CharacterStatus.DEAD:
                switch (_charGrade)
                {
                    case CharacterGrade.ONE_STAR:
                        totalRecoveringTime = TOTAL_RECOVERING_TIME_ONE_STAR;
                        break;
                    case CharacterGrade.TWO_STAR:
                        totalRecoveringTime = TOTAL_RECOVERING_TIME_TWO_STAR;
                        break;
                    case CharacterGrade.THREE_STAR:
                        totalRecoveringTime = TOTAL_RECOVERING_TIME_THREE_STAR;
                        break;

                    case CharacterGrade.FOUR_STAR:
                        totalRecoveringTime = TOTAL_RECOVERING_TIME_FOUR_STAR;
                        break;

                    case CharacterGrade.FIVE_STAR:
                        totalRecoveringTime = TOTAL_RECOVERING_TIME_FIVE_STAR;
                        break;
                }

                // Example: a five-star character has 240 minutes, so the thresholds are 204, 168,
                // 132, 96, 60 and 0 minutes. 9000 remaining seconds is 150 minutes, which is below
                // 168 but at least 132, so the step is RECOVERING_BLOOD_VESSEL_CREATION. The more
                // time remains, the higher the threshold it passes.
                if (timeSpan >= TimeSpan.FromMinutes(totalRecoveringTime * RECOVERING_REGENERATING_CELL_CREATION))
                {
                    deadToNomarlCharStatusStep = DeadToNomarlCharStatusStep.REGENERATING_CELL_CREATION;
                }
                else if (timeSpan >= TimeSpan.FromMinutes(totalRecoveringTime * RECOVERING_REGENERATING_CELL_RESTORATION))
                {
                    deadToNomarlCharStatusStep = DeadToNomarlCharStatusStep.REGENERATING_CELL_RESTORATION;
                }
                else if (timeSpan >= TimeSpan.FromMinutes(totalRecoveringTime * RECOVERING_BLOOD_VESSEL_CREATION_TIME_PERCENT))
                {
                    deadToNomarlCharStatusStep = DeadToNomarlCharStatusStep.RECOVERING_BLOOD_VESSEL_CREATION;
                }
                else if (timeSpan >= TimeSpan.FromMinutes(totalRecoveringTime * RECOVERING_NERVE_CONNECTION_TIME_PERCENT))
                {
                    deadToNomarlCharStatusStep = DeadToNomarlCharStatusStep.RECOVERING_NERVE_CONNECTION;
                }
                else if (timeSpan >= TimeSpan.FromMinutes(totalRecoveringTime * RECOVERING_INFO_INJECTION_TIME_PERCENT))
                {
                    deadToNomarlCharStatusStep = DeadToNomarlCharStatusStep.RECOVERING_INFO_INJECTION;
                }
                else if (timeSpan >= TimeSpan.FromMinutes(totalRecoveringTime * RECOVERING_BODY_ADJUST_TIME_PERCENT))
                {
                    // A negative remainTime falls below even the zero threshold, so the step stays
                    // NONE and the text comes out empty.
                    deadToNomarlCharStatusStep = DeadToNomarlCharStatusStep.RECOVERING_BODY_ADJUST;
                }
                break;
            default:
                break;
        }


        // Statuses outside the switch leave the step at NONE, which also yields an empty string.
        return GetCharInjuryStatusText(deadToNomarlCharStatusStep);
    }

    public string GetCharInjuryStatusText(DeadToNomarlCharStatusStep deadToNomarlCharStatusStep)
    {
        // NONE, NORMAL and any other unlisted step give an empty string, so callers can show this
        // text unconditionally.
        switch (deadToNomarlCharStatusStep)
        {
            case DeadToNomarlCharStatusStep.REGENERATING_CELL_CREATION:
                return LocalizationDB.Dynamic("세포생성");

            case DeadToNomarlCharStatusStep.REGENERATING_CELL_RESTORATION:
                return LocalizationDB.Dynamic("세포복구");

            case DeadToNomarlCharStatusStep.RECOVERING_BLOOD_VESSEL_CREATION:
                return LocalizationDB.Dynamic("혈관생성");

            case DeadToNomarlCharStatusStep.RECOVERING_NERVE_CONNECTION:
                return LocalizationDB.Dynamic("신경연결");

            case DeadToNomarlCharStatusStep.RECOVERING_INFO_INJECTION:
                return LocalizationDB.Dynamic("정보주입");

            case DeadToNomarlCharStatusStep.RECOVERING_BODY_ADJUST:
                return LocalizationDB.Dynamic("신체적응");           
            default:
                return string.Empty;
        }
    }

    public string GetCharInjuryStatusTimeTextPerSecond(long remainTime)
    {
        // Hours and minutes round up by adding 1 to the truncated component, so 90 minutes shows 2
        // hours and 61 seconds shows 2 minutes. Under a minute, the exact seconds are shown.
        TimeSpan timeSpan = TimeSpan.FromSeconds(remainTime);
        string result = string.Empty;
        if (timeSpan >= TimeSpan.FromHours(1))
        {
            result = LocalizationDB.StringFormat("몇시간뒤", (timeSpan.Hours + 1));
        }
        else if (timeSpan >= TimeSpan.FromMinutes(1))
        {
            result = LocalizationDB.StringFormat("몇분뒤", (timeSpan.Minutes + 1));
        }
        else
        {
            result = LocalizationDB.StringFormat("몇초뒤", (timeSpan.Seconds));
        }

        return result;
    }

    public string GetCharRechargeAdTimeTextPerSecond(TimeSpan remainTime)
    {
        string result = string.Empty;
        // Unlike the injury texts, nothing rounds up. At an hour or more both the hour and minute
        // components are passed, so 1 h 30 min gives 1 and 30.
        if (remainTime >= TimeSpan.FromHours(1))
        {
            result = LocalizationDB.StringFormat("몇시간뒤충전", (remainTime.Hours), (remainTime.Minutes));
        }
        else if (remainTime >= TimeSpan.FromMinutes(1))
        {
            result = LocalizationDB.StringFormat("몇분뒤충전", (remainTime.Minutes));
        }
        else
        {
            result = LocalizationDB.StringFormat("몇초뒤충전", (remainTime.Seconds));
        }

        return result;
    }

    public string GetCharRechargeAdButtonText(TimeSpan remainTime)
    {
        string result = string.Empty;
        // Same thresholds and arguments as GetCharRechargeAdTimeTextPerSecond, but with the
        // button's localization keys.
        if (remainTime >= TimeSpan.FromHours(1))
        {
            result = LocalizationDB.StringFormat("몇시간남았다", remainTime.Hours, remainTime.Minutes);
        }
        else if (remainTime >= TimeSpan.FromMinutes(1))
        {
            result = LocalizationDB.StringFormat("몇분남았다", remainTime.Minutes);
        }
        else
        {
            result = LocalizationDB.StringFormat("몇초남았다", remainTime.Seconds);
        }

        return result;
    }

    public string GetCharInjuryStatusTimePerSecond(long remainTime)
    {
        // Same round-up rule as GetCharInjuryStatusTimeTextPerSecond with different keys: 3599
        // seconds has a minutes component of 59, so it shows 60.
        TimeSpan timeSpan = TimeSpan.FromSeconds(remainTime);
        string result = string.Empty;

        if (timeSpan >= TimeSpan.FromHours(1))
        {
            result = LocalizationDB.StringFormat("몇시간남음", (timeSpan.Hours + 1));
        }
        else if (timeSpan >= TimeSpan.FromMinutes(1))
        {
            result = LocalizationDB.StringFormat("몇분남음", (timeSpan.Minutes + 1));
        }
        else
        {
            result = LocalizationDB.StringFormat("몇초남음", (timeSpan.Seconds));
        }

        return result;
    }

    public TimeSpan GetCharRecoveringTimeByGrade()
    {
        // Reads the grade of LobbyResult.selectedChar. A grade outside the five cases returns the
        // zero TimeSpan created here.
        TimeSpan recoveringTime = new TimeSpan();
        switch (LobbyResult.selectedChar.characterGrade)
        {
            case CharacterGrade.ONE_STAR:
                recoveringTime = TimeSpan.FromMinutes(TOTAL_RECOVERING_TIME_ONE_STAR);
                break;
            case CharacterGrade.TWO_STAR:
                recoveringTime = TimeSpan.FromMinutes(TOTAL_RECOVERING_TIME_TWO_STAR);
                break;
            case CharacterGrade.THREE_STAR:
                recoveringTime = TimeSpan.FromMinutes(TOTAL_RECOVERING_TIME_THREE_STAR);
                break;
            case CharacterGrade.FOUR_STAR:
                recoveringTime = TimeSpan.FromMinutes(TOTAL_RECOVERING_TIME_FOUR_STAR);
                break;
            case CharacterGrade.FIVE_STAR:
                recoveringTime = TimeSpan.FromMinutes(TOTAL_RECOVERING_TIME_FIVE_STAR);
                break;
        }
        return recoveringTime;
    }

    public CharacterStatus GetCharStatusPerSecond(long toNormalRemainSeconds)
    {
        CharacterStatus characterStatus = CharacterStatus.NONE;

        //  서버에서는 60초 이상은 시간값으로 보내지 않으며, 59초 동안에는 계속 DEAD가 맞지만 00:00 이후 DEAD 상태 리턴을 막기 위해 NORMAL 상태를 리턴하도록 함.,
        if (toNormalRemainSeconds > 1)
        {
            characterStatus = CharacterStatus.DEAD;
            
        }
        else
        {
            characterStatus = CharacterStatus.NORMAL;
        }

        return characterStatus;
    }

    public string GetBoosterItemRemainTime(DateTime expirationTime)
    {
        // Measures against the local clock through DateTime.Now, so expirationTime must be in
        // local time for the difference to hold. Days, hours and minutes round up by one, as in
        // the other countdowns: 25 hours gives a days component of 1 and shows 2.
        TimeSpan timeSpan = expirationTime - DateTime.Now;
        string result = string.Empty;
        if (timeSpan >= TimeSpan.FromDays(1))
        {
            result = LocalizationDB.StringFormat("몇일뒤", (timeSpan.Days + 1));
        }
        else if (timeSpan >= TimeSpan.FromHours(1))
        {
            result = LocalizationDB.StringFormat("몇시간뒤", (timeSpan.Hours + 1));
        }
        else if (timeSpan >= TimeSpan.FromMinutes(1))
        {
            result = LocalizationDB.StringFormat("몇분뒤", (timeSpan.Minutes + 1));
        }
        else
        {
            int tmpSeconds = timeSpan.Seconds;
            // An expired item gives a negative span, which lands in this branch. Its seconds are
            // clamped to 0 so the text never shows a negative count.
            if(timeSpan.Seconds < 0)
            {
                tmpSeconds = 0;
            }
            result = LocalizationDB.StringFormat("몇초뒤", (tmpSeconds));

        }
        return result;
    }

    public int GetTotalBonusAddPercentGold()
    {
        int bonusAddPercentGold = 0;
        // A running time booster and remaining booster uses each set the bonus to 100, so having
        // both still gives 100, not 200. The league's gold percent is then added on top.
        if (IsRemainGoldBoosterTime())
        {
            bonusAddPercentGold = 100;
        }

        if (IsRemainGoldBoosterCount())
        {
            bonusAddPercentGold = 100;
        }

        return LeagueExtension.RewardGoldPercent(LobbyResult.user.league) + bonusAddPercentGold;
    }

    public int GetTotalBonusAddPercentExp()
    {
        // Same rule as the gold bonus but with the rank boosters and no league part, so the result
        // is always 0 or 100.
        int bonusAddPercentExp = 0;
        if (IsRemainRankBoosterTime())
        {
            bonusAddPercentExp = 100;
        }

        if (IsRemainRankBoosterCount())
        {
            bonusAddPercentExp = 100;
        }

        return bonusAddPercentExp;
    }

    public bool IsRemainGoldBoosterTime()
    {
        // Strict comparison: an expiration equal to the current instant already counts as over.
        if (LobbyResult.goldBoosterExpirationTime > DateTime.Now)
        {
             return true;
        }

        return false;
    }

    public bool IsRemainGoldBoosterCount()
    {
        if (LobbyResult.user.goldBoosterRemainCount > 0)
        {
             return true;
        }
        return false;
    }

    public bool IsRemainRankBoosterTime()
    {
        // Strict comparison with DateTime.Now, as in IsRemainGoldBoosterTime.
        if (LobbyResult.leagueRankBoosterExpirationTime > DateTime.Now)
        {
             return true;
        }

        return false;
    }

    public bool IsRemainRankBoosterCount()
    {
        if (LobbyResult.user.leagueRankBoosterRemainCount > 0)
        {
             return true;
        }

        return false;
    }

    /// <summary>
    /// 초 -> 분/초 남음 형태의 시간 String
    /// </summary>
    /// <returns>The text.</returns>
    /// <param name="_second">_second.</param>
    public string GetTimeText(long _second)
    {
        string result = string.Empty;
        // Builds the text with a fresh local StringBuilder rather than the shared field.
        TimeSpan _remainTimeSpan = TimeSpan.FromSeconds(_second);

        // At a minute or more both the minutes and seconds components are joined with a space, so
        // 125 seconds gives 2 and 5. Below that, only the seconds are shown.
        if (_remainTimeSpan >= TimeSpan.FromMinutes(1))
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(LocalizationDB.StringFormat("몇분남음", _remainTimeSpan.Minutes));
            sb.Append(" ");
            sb.Append(LocalizationDB.StringFormat("몇초남음", _remainTimeSpan.Seconds));
            result = sb.ToString();
        }

        else
        {
            result = LocalizationDB.StringFormat("몇초남음", _remainTimeSpan.Seconds);
        }

        return result;
    }

    public void CheckRemainRechargeAd()
    {
        // Does nothing once views have reached the cap, so the count never climbs past
        // maxAdViewCount through this method.
        if (LobbyResult.user.adViewCount >= LobbyResult.user.maxAdViewCount)
        {
            return;
        }

        LobbyResult.user.LasteastReviveDate.AddSeconds(1);

        // When AdRechargeTime reports zero or less, one view is restored and LasteastReviveDate
        // moves forward two hours.
        if (LobbyResult.user.AdRechargeTime() <= TimeSpan.FromSeconds(0))
        {
            LobbyResult.user.adViewCount++;
            LobbyResult.user.LasteastReviveDate = LobbyResult.user.LasteastReviveDate + TimeSpan.FromHours(2);
        }
    }

    public void SetSelectMail(Mail mail)
    {
        this.mail = mail;
    }

    public Mail GetSelectMail()
    {
        return mail;
    }
}
