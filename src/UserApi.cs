/*
 * Builds the requests about the player's account: sign-in (by the saved encrypted user number, by
 * an auth token, or a check of an old guest number), account settings, leaving, nickname checks
 * and changes, ad rewards, potential skills, records and the waiting-room bonus. Bodies are JSON
 * objects built from KeyValueList, the way the nickname step posts /users/{userNum}. The nested
 * classes give the reply shapes.
 */
using System;
using System.Collections.Generic;
using BlackSurvival.Model;
using Valvador.Http;

public static class UserApi
{
    /// <summary>
    /// 저장된 암호화 유저번호로 로그인
    /// JSON : LoginResult
    /// </summary>
    public static HttpRequest login(string encryptedUserNum)
    {
        var url = ApiConstants.Url("/users/login");
        return HttpRequestFactory.Post(url, new KeyValueList("encryptedUserNum", encryptedUserNum).ToHashtable());
    }

    /// <summary>
    /// 예전 게스트 유저번호 확인
    /// JSON : LoginResult
    /// </summary>
    public static HttpRequest checkUserNum(long userNum)
    {
        var url = ApiConstants.Url("/users/{0}/check", userNum);
        return HttpRequestFactory.Get(url);
    }

    /// <summary>
    /// 인증 토큰으로 로그인. userNum 0 은 토큰의 계정으로, 그 외는 그 유저에 계정 연결.
    /// JSON : LoginResult
    /// </summary>
    public static HttpRequest authenticate(AuthProvider authProvider, AuthToken token, long userNum)
    {
        var url = ApiConstants.Url("/users/authenticate");
        return HttpRequestFactory.Post(url, new KeyValueList(
            "authProvider", authProvider,
            "playerId", token.GetPlayerId(),
            "attributes", token.GetAttributesMap(),
            "userNum", userNum).ToHashtable());
    }

    /// <summary>
    /// 토큰의 계정에 연결된 유저 확인
    /// JSON : UserLoginInfo
    /// </summary>
    public static HttpRequest checkServerEmail(AuthProvider authProvider, AuthToken token, long userNum, int shardNum)
    {
        var url = ApiConstants.Url("/users/{0}/checkEmail", userNum);
        return HttpRequestFactory.Post(url, new KeyValueList(
            "authProvider", authProvider,
            "playerId", token.GetPlayerId(),
            "attributes", token.GetAttributesMap(),
            "shardNum", shardNum).ToHashtable());
    }

    /// <summary>
    /// 유저 설정 변경
    /// JSON : ModifyResult
    /// </summary>
    public static HttpRequest modify(long userNum, long activeCharacterNum, bool receivePushMsg, bool termsAgree, bool bgm, bool soundEffect,
        string lastword, string watchword, string appLanguageCode, int tutorialProgress)
    {
        var url = ApiConstants.Url("/users/{0}", userNum);
        return HttpRequestFactory.Post(url, new KeyValueList(
            "activeCharacterNum", activeCharacterNum,
            "receivePushMsg", receivePushMsg,
            "termsAgree", termsAgree,
            "bgm", bgm,
            "soundEffect", soundEffect,
            "lastword", lastword,
            "watchword", watchword,
            "appLanguageCode", appLanguageCode,
            "tutorialProgress", tutorialProgress).ToHashtable());
    }

    /// <summary>
    /// 유저 데이터 초기화
    /// JSON : ModifyResult
    /// </summary>
    public static HttpRequest leave(long userNum)
    {
        var url = ApiConstants.Url("/users/{0}", userNum);
        return HttpRequestFactory.Delete(url);
    }

    /// <summary>
    /// 해킹 프로세스 발견 보고
    /// JSON : usehackResult
    /// </summary>
    public static HttpRequest usehack(long userNum, string processName)
    {
        var url = ApiConstants.Url("/users/{0}/usehack", userNum);
        return HttpRequestFactory.Post(url, new KeyValueList("processName", processName).ToHashtable());
    }

    /// <summary>
    /// 새 우편 확인
    /// JSON : newPostResult
    /// </summary>
    public static HttpRequest newPostArrived(long userNum)
    {
        var url = ApiConstants.Url("/users/{0}/newPostArrived", userNum);
        return HttpRequestFactory.Get(url);
    }

    /// <summary>
    /// 닉네임 중복 확인; 사용 중이면 UNAVAILABLE_NICKNAME
    /// JSON : ExistNickNameResult
    /// </summary>
    public static HttpRequest checkExistNickName(string nickname)
    {
        var url = ApiConstants.Url("/users/nickname/{0}", Uri.EscapeDataString(nickname));
        return HttpRequestFactory.Get(url);
    }

    /// <summary>
    /// 상점 닉네임 변경권으로 닉네임 변경
    /// JSON : ModifyResult
    /// </summary>
    public static HttpRequest modifyShopNickName(string nickname)
    {
        var url = ApiConstants.Url("/users/{0}/nickname", LobbyResult.user.userNum);
        return HttpRequestFactory.Put(url, new KeyValueList("nickname", nickname).ToHashtable());
    }

    /// <summary>
    /// 광고 시청 보상으로 캐릭터 회복
    /// JSON : AdResult
    /// </summary>
    public static HttpRequest AdView(int characterClass)
    {
        var url = ApiConstants.Url("/users/{0}/adView/{1}", LobbyResult.user.userNum, characterClass);
        return HttpRequestFactory.Put(url);
    }

    /// <summary>
    /// 광고 시청 횟수 갱신
    /// JSON : ModifyResult
    /// </summary>
    public static HttpRequest UpdateAdCount()
    {
        var url = ApiConstants.Url("/users/{0}/adCount", LobbyResult.user.userNum);
        return HttpRequestFactory.Get(url);
    }

    /// <summary>
    /// 보유 잠재력 목록
    /// JSON : PotentialSkillListResult
    /// </summary>
    public static HttpRequest potentialSkillList(long userNum)
    {
        var url = ApiConstants.Url("/users/{0}/potentialSkillList", userNum);
        return HttpRequestFactory.Get(url);
    }

    /// <summary>
    /// 지난 시즌 명예의 전당
    /// JSON : HonorResult
    /// </summary>
    public static HttpRequest honorInLastSeason(int season)
    {
        var url = ApiConstants.Url("/users/honor/{0}", season);
        return HttpRequestFactory.Get(url);
    }

    /// <summary>
    /// 최근 전적
    /// JSON : HistoriesResult
    /// </summary>
    public static HttpRequest histories(long userNum)
    {
        var url = ApiConstants.Url("/users/{0}/histories", userNum);
        return HttpRequestFactory.Get(url);
    }

    /// <summary>
    /// 통산 기록
    /// JSON : RecordResult
    /// </summary>
    public static HttpRequest record(long userNum)
    {
        var url = ApiConstants.Url("/users/{0}/record", userNum);
        return HttpRequestFactory.Get(url);
    }

    /// <summary>
    /// 랭크 대기실 보너스 수령; bonusCount 는 이번에 받는 보너스의 순번
    /// JSON : RankBonusResult
    /// </summary>
    public static HttpRequest rankWaitingRoom(long userNum, int bonusCount)
    {
        var url = ApiConstants.Url("/users/{0}/rankWaitingRoom/{1}", userNum, bonusCount);
        return HttpRequestFactory.Put(url);
    }

    /// <summary>
    /// serverCheck and GetTimeMsg come from the server check reply: a login during maintenance
    /// answers with the maintenance window.
    /// </summary>
    public class LoginResult : InitApi.ServerCheckTimeResult
    {
        public Session session;
        public AuthMapping userIdentity;
        /// <summary>
        /// "BLOCK" for a suspended account.
        /// </summary>
        public string userStatus;
        public User user;
        public string encryptedUserNum;
    }

    public class UserLoginInfo
    {
        public AuthMapping userIdentity;
    }

    public class ModifyResult
    {
        public User user;
    }

    public class ExistNickNameResult
    {
    }

    public class AdResult
    {
        public User user;
        public Character character;
    }

    public class PotentialSkillListResult
    {
        public List<UserPotentialSkill> list;
    }

    public class PotentialChangeResult
    {
        public User user;
    }

    public class HonorResult
    {
        public List<Honor> honor;
    }

    public class HistoriesResult
    {
        public List<BattleHistory> battleHistories;
    }

    public class RecordResult
    {
        public BattleRecord battleRecord;
        public List<Character> characters;
    }

    public class RankBonusResult
    {
        public GoodsType goodsType;
        public int mount;
        public User user;
    }

    public class newPostResult
    {
        public User user;
    }

    public class usehackResult
    {
    }
}
