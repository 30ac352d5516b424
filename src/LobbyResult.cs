/*
 * Holds lobby state in static fields shared across scenes. Remaining-second counts from the server
 * are turned into local deadlines by adding them to DateTime.Now on receipt, so later checks
 * compare against the clock. SetUser must come before the booster and enter-character setters,
 * which read user. UpdateCharacterRecoveringTimes must run after charList is filled and before
 * SetEnterCharacterByNumber or SetSelctedCharacter(Character), because those read or write the
 * per-class recovery maps that it creates.
 */
using BlackSurvival.Model;
using Scenario;
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LobbyResult
{
    public static User user;
    public static UserApi.UserLoginInfo userLoginInfo;
    public static LobbyApi.LobbyInitResult initData;
    public static int shardNum;
    public static List<Character> charList;
    public static List<Character> charDiaryList;
    /// <summary>
    /// This map is keyed by characterClass. It holds the moment a recovering character's countdown
    /// was recorded, or DateTime.MinValue when that character is not recovering.
    /// </summary>
    private static Dictionary<int, DateTime> charToRecorveringAtTheTimeList;
    /// <summary>
    /// Keyed by characterClass, this map holds the local time when recovery ends, or
    /// DateTime.MinValue when there is none, and GetToNormalAtTheTime reads it.
    /// </summary>
    private static Dictionary<int, DateTime> charToNormalAtTheTimeList;
    public static List<CharacterSkin> skinList;
    public static List<Product> supplyBoxList;
    public static List<Product> inventoryExtenderList;
    public static List<Product> TempProductList;
    public static string newestAppVer = string.Empty;
    public static List<Ranking> leagueRankingList;
    public static List<Ranking> topRankingList;
    public static List<Honor> lastSeasonHonorList;
    public static List<Mail> mailList;
    public static List<BattleHistory> battleHistoryList;
    public static BattleRecord battleRecord;
    public static List<Character> battleRecordCharacters;
    public static List<Notice> promotionNoticeList;
    public static List<TaskSummary> taskSummaries;
    public static Task selectedTask;
    public static List<int> clearedTasksForCredit;
    public static Character enterChar;
    public static Character selectedChar;
    public static int selectedCharIndex;
    public static List<Product> responseProductList;
    public static Product selectedProductForBuy;
    public static List<CharacterSkin> selectedCharSkinList;
    public static List<string> selectedReadyProductItemList;
    public static CharacterRecord selectCharacterRecord;
    public static List<Product> potentialList;
    public static List<UserPotentialSkill> userPotentialList;

    /// <summary>
    /// This is the local time when the entering character recovers. SetEnterCharacterByNumber takes
    /// it from the per-class map rather than from the character itself.
    /// </summary>
    public static DateTime enterCharToNormalStatusTime;
    public static DateTime selectedCharToNormalStatusTime;

    // Recovery
    public static int recoverProductGoldPrice;
    public static int recoverProductGemPrice;

    // 에러메시지
    public static string serverErrorMsg = string.Empty;

    // result․
    public static int resultCode ;  

    // 로드
    public static string loadSceneName = string.Empty;

    // 스토리정보
    public static ScenarioLoader scenarioData { get { return ScenarioLoader.Instance;} }

    // 부스터아이템 
    public static DateTime goldBoosterExpirationTime;
    public static DateTime leagueRankBoosterExpirationTime;
    public static DateTime freeReviveExpirationTime;

    // 리그 배정 중
    public static bool isAssigningLeague;

    // 결과 보상
    public static int carnivorousTenPlay;
    public static int goldReward;
    public static int boxReward;

    // 헬프시프트 공지수
    public static int helpshiftNotiCount;

    /// <summary>
    /// Recomputes the booster deadlines as soon as the user is replaced, so those deadlines count
    /// from this call, not from when the server produced the remaining seconds.
    /// </summary>
    public static void SetUser(User _user)
    {
        user = _user;

        // 부스터아이템 서버시간 계산
        SetBoosterItemExpirationTime();
    }

    /// <summary>
    /// 인게임 입장 캐릭터 설정 by 서버 측에서 전달 받을때 사용
    /// </summary>
    /// <param name="_enterChar"></param>
    public static void SetEnterCharacterFromServer(Character _enterChar) 
    {
        // UserInfo에 설정
        user.activeCharacterNum = _enterChar.characterNum;
         
        // 인게임 입장 캐릭터 설정
        enterChar = _enterChar;

        // 입장 캐릭터 회복 시간 설정
        enterCharToNormalStatusTime = DateTime.Now + TimeSpan.FromSeconds(enterChar.toNormalRemainSeconds);        
    }

    /// <summary>
    /// The character with this number must be in charList, and UpdateCharacterRecoveringTimes must
    /// have run, because the deadline is read from the per-class map by the found character's
    /// class. user.activeCharacterNum is updated to the given number regardless of the lookup.
    /// </summary>
    public static void SetEnterCharacterByNumber(long _activeCharacterNum)
    {
        if ((charList == null) || (charList.Count <= 0))
        {
            ArchLogger.Error("[LobbyResult.SetEnterCharacterByNumber] index error");
            return;
        }

        try
        {
            // 인게임 입장 캐릭터 설정
            enterChar = charList.Find(_char => _char.characterNum == _activeCharacterNum);
        }
        catch (Exception e)
        {
            ArchLogger.Error("[LobbyResult.SetEnterCharacterByNumber] index error = {0}", e.Message);
        }

        // UserInfo에 설정
        user.activeCharacterNum = _activeCharacterNum;

        // 입장 캐릭터 회복 시간 설정
        enterCharToNormalStatusTime = GetToNormalAtTheTime(enterChar.characterClass);
    }

    /// <summary>
    /// 선택 캐릭 설정 by 서버 측에서 전달 받을때 사용
    /// </summary>
    /// <param name="_selectedIndex"></param>
    public static void SetSelctedCharacter(int _selectedIndex) 
    {
        // The index must be within 0 to charList.Count - 1, or the list indexer throws. A null or
        // empty list only logs and leaves the selection unchanged.
        if ((charList == null) || (charList.Count <= 0))
        {
            ArchLogger.Error( "[LobbyResult.SetSelctedCharAndIndex] index error" );
            return;
        }

        // 선택 캐릭 설정
        selectedCharIndex = _selectedIndex;
        selectedChar = charList[_selectedIndex];
    }

    /// <summary>
    /// 선택 캐릭 by class 
    /// </summary>
    /// <param name="characterClass"></param>
    public static void SetSelctedCharByCharClass(int characterClass)
    {
        if ((charList == null) || (charList.Count <= 0))
        {
            ArchLogger.Error("[LobbyResult.SetSelctedCharByCharClass] class error");
            return;
        }

        // 선택 캐릭 설정
        selectedChar = charList.Find(data => data.characterClass == characterClass);
        // Find and FindIndex both match the first character of this class. When none matches,
        // selectedChar is null and selectedCharIndex is -1.
        selectedCharIndex = charList.FindIndex(_char => _char.characterClass == characterClass);
    }

    /// <summary>
    /// 선택 캐릭 설정 by 서버 측에서 전달 받을때 사용
    /// </summary>
    /// <param name="_selectedchar"></param>
    public static void SetSelctedCharacter(Character _selectedchar) 
    {
        if (_selectedchar == null)
        {
            ArchLogger.Error("[LobbyResult.SetSelctedCharacter] _selectedchar is null");
            return;
        }

        if ((charList == null) || (charList.Count <= 0))
        {
            ArchLogger.Error( "[LobbyResult.SetSelctedCharacter] charList is null" );
            return;
        }

        // The server's copy replaces the list entry with the same characterClass, so later reads
        // of charList see the new data. That class must already be in the list, because an index
        // of -1 makes the assignment below throw.
        int index = charList.FindIndex(_char => _char.characterClass == _selectedchar.characterClass);

        // 선택 캐릭 설정
        selectedCharIndex = index;
        selectedChar = _selectedchar;
        charList[index] = _selectedchar;

        // Only a playable character with time left gets real times. For example, 90 remaining
        // seconds received at time T stores T as the recovery start and T plus 90 seconds as the
        // normal time, and everything else stores MinValue. The indexer adds or overwrites, but
        // the maps must already exist.
        if (MonoBehaviourInstance<Lobby_Data_Checker>.Instance.IsPlayableChar(_selectedchar))
        {
            if (_selectedchar.toNormalRemainSeconds > 0)
            {
                // 선택한 캐릭터의 회복시간 설정.
                charToRecorveringAtTheTimeList[_selectedchar.characterClass] = DateTime.Now;
                charToNormalAtTheTimeList[_selectedchar.characterClass] = DateTime.Now + TimeSpan.FromSeconds(_selectedchar.toNormalRemainSeconds);      
            }
            else
            {
                charToRecorveringAtTheTimeList[_selectedchar.characterClass] = DateTime.MinValue;
                charToNormalAtTheTimeList[_selectedchar.characterClass] = DateTime.MinValue;
            }
        }
        else
        {
            // 회복 중이 아닌 캐릭터.
            charToRecorveringAtTheTimeList[_selectedchar.characterClass] = DateTime.MinValue;
            charToNormalAtTheTimeList[_selectedchar.characterClass] = DateTime.MinValue;
        }
    }
    

    /// <summary>
    /// Each counter on user becomes a local expiry by adding it to the current clock, so a counter
    /// of 0 yields the current time. This requires user to be set.
    /// </summary>
    public static void SetBoosterItemExpirationTime()
    {
        goldBoosterExpirationTime = (DateTime.Now + TimeSpan.FromSeconds(user.goldBoostTimerRemainSeconds));
        leagueRankBoosterExpirationTime = (DateTime.Now + TimeSpan.FromSeconds(user.leagueRankBoostTimerRemainSeconds));
        freeReviveExpirationTime = (DateTime.Now + TimeSpan.FromSeconds(user.reviveTimerRemainSeconds));
    }

    /// <summary>
    /// Returns DateTime.MinValue, with an error logged, both when the map is missing or empty and
    /// when the class has no entry. Callers therefore get the same value as for a character that is
    /// simply not recovering.
    /// </summary>
    public static DateTime GetToNormalAtTheTime(int characterClass)
    {
        if ((charToNormalAtTheTimeList == null) || (charToNormalAtTheTimeList.Count <= 0))
        {
            ArchLogger.Error("[LobbyResult.GetToNormalAtTheTime] charToNormalAtTheTimeList is null");
            return DateTime.MinValue;
        }

        if (charToNormalAtTheTimeList.ContainsKey(characterClass))
        {
            return charToNormalAtTheTimeList[characterClass];
        }

        ArchLogger.Error("[LobbyResult.GetToNormalAtTheTime] There is no key {0}", characterClass);
        return DateTime.MinValue;
    }


    /// <summary>
    /// 캐릭터인포>LobbyResult.charList에서 얻어온 회복시간을 통해
    /// 캐릭터들이 회복해야하는 시간을 설정합니다.
    /// </summary>
    public static void UpdateCharacterRecoveringTimes()
    {
        // With a null or empty charList this logs and returns, leaving any earlier map entries in
        // place.
        if ((charList == null) || (charList.Count <= 0))
        {
            ArchLogger.Error("[LobbyResult.SetCharRecoverAtTheTimeList] charList is null");
            return;
        }

        if (charToRecorveringAtTheTimeList == null) charToRecorveringAtTheTimeList = new Dictionary<int, DateTime>();
        if (charToNormalAtTheTimeList == null) charToNormalAtTheTimeList = new Dictionary<int, DateTime>();
        // The maps are cleared before refilling because Add throws on a duplicate key. Two
        // characters sharing a characterClass in charList would still throw.
        charToRecorveringAtTheTimeList.Clear();
        charToNormalAtTheTimeList.Clear();
        for (int i = 0; i < charList.Count; i++)
        {
            Character _char = charList[i];
            if (MonoBehaviourInstance<Lobby_Data_Checker>.Instance.IsPlayableChar(charList[i]))
            {
                if (_char.toNormalRemainSeconds > 0)
                {
                    charToRecorveringAtTheTimeList.Add(_char.characterClass, DateTime.Now);
                    charToNormalAtTheTimeList.Add(_char.characterClass, DateTime.Now + TimeSpan.FromSeconds(_char.toNormalRemainSeconds));

                }
                else
                {
                    charToRecorveringAtTheTimeList.Add(_char.characterClass, DateTime.MinValue);
                    charToNormalAtTheTimeList.Add(_char.characterClass, DateTime.MinValue);
                }
            }
            else
            {
                // 회복 중이 아닌 캐릭터.
                charToRecorveringAtTheTimeList.Add(_char.characterClass, DateTime.MinValue);
                charToNormalAtTheTimeList.Add(_char.characterClass, DateTime.MinValue);
            }
        }
    }

    /// <summary>
    /// 서버로부터 불러온 메일리스트를 상태값이 다르면 그대로, 같으면 날짜순으로 정렬하여 재위치
    /// </summary>
    public static void SortMailList()
    {
        if ( (mailList == null) || (mailList.Count == 0) ) 
		{
			return;
		}

        // Sorts by status ascending first, and within one status puts the newest createDtm first.
        // For two mails of equal status created an hour apart, the newer one compares as -1 and
        // comes first. List.Sort is not stable, so mails with identical status and time may swap.
        mailList.Sort((x, y) =>
        {
            if (x.status == y.status)
            {
                // 상태 값이 동일할 시, 생성 시간의 역순으로 정렬한다.
                double valX = 0;
                double valY = 0;

                TimeSpan ts = x.createDtm - (new DateTime(1970, 1, 1));
                valX = ts.TotalSeconds;

                ts = y.createDtm - (new DateTime(1970, 1, 1));
                
                valY = ts.TotalSeconds;
                
                if (valX == valY) return 0;
                return valX > valY ? -1 : 1;
            }
            else
            {
                return x.status.CompareTo(y.status);
            }
        });
    }

    /// <summary>
    /// 캐릭터 기록 읽기 상태 표시
    /// </summary>
    /// <param name="charNum"></param>
    public static void SetCharacterRecordRead(int charNum)
    {
        if ((charList == null) || (charList.Count <= 0))
        {
            return;
        }

        // The number must match a character in charList, because Find returns null when nothing
        // matches.
        Character _char = charList.Find(data => data.characterNum == charNum);
        _char .readCheck = true;        
    }
}
