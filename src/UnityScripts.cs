using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

#region Enum
public enum GMFightType
{
    None = 0,
    Fight,
    Trap,
}

public enum CharacterDifficulty
{
    None = 0,
    Very_Weak,
    Weak,
    Normal,
    Strong,
    Very_Strong

}

public enum ButtonCountType
{
    NONE = 0,
    ONE,
    TWO,
}

public enum AttackResultType
{
    NONE = 0,
    ENEMY_DEAD,                         // 상대 사망
    ENEMY_DAMAGEGD_AND_PLAYER_DEAD,     // 상대 피격 and 상대 반격 성공
    ENEMY_DAMAGEGD_AND_PLAYER_DAMAGED,  // 상대 피격 and 상대 반격 실패
    ENEMY_DAMAGED_AND_PLYAER_AVOID,     // 상대 피격 and 상대 회피
    ENEMY_DAMAGED_AND_COUNTERATTACK_FAILED, // 상대 피격 후 카운터 실패 , 법기 실패
    ENEMY_AVOID_AND_PLAYER_DEAD,        // 상대 회피 and 상대 반격 성공
    ENEMY_AVOID_AND_PLAYER_DAMAGED,     // 상대 회피 and 상대 반격 실패
    ENEMY_AVOID_AND_PLAYER_AVOID,       // 상대 회피 and 상대 회피
    ENEMY_AVOID_AND_COUNTERATTACK_FAILED, // 상대 회피 후 카운터 실패,
}

public enum BattleMode
{
    NormalAttack = 0,
    SurpriseAttack,
    CounterAttack,
}

public enum ColliderScale
{
    None = 0,
    All,            //전체 화면
    Profile,        //캐릭터 Profile 
    MailBox,        //우편창
    SmallButon,     //작은 버튼
    MiddleButton,   //기본 크기
    LargeButton,    //긴버튼
    PopUp,          //팝업창
    Frame,          //가장자리에 붙어 있을때.
    Record,         //기록
}

public enum MaskScale
{
    None = 0,       //적용 안됨.
    Profile,        //캐릭터 Profile 
    MailBox,        //우편창.
    SmallButton,    //작은 버튼
    MiddleButton,    //일반 버튼
    LargeButton,    //긴 버튼
    PopUp,          //팝업창
    Frame,          //끝에 붙어 있는것
    Record,         //기록
}

public enum MaskPosition
{
    None = 0,       // 적용 안됨.
    PopUp,          // 팝업창.
    MainCharacter,  // 로비 메인 캐릭터
    SelectCharacter1, // 로비 캐릭터 선택.
    Upgrade,        // 강화창에서 나오는...
    MailBox,        // 우편함
    Dictionary,     // 도감
    Frame,          // 가장 자리
    Revival,        // 부활
    Record,         // 기록
}

public enum ItemPopupStatus
{
    NONE = 0,   // 없음.
    OPENED = 1, // 오픈 보여짐.
    CALL = 2,   // 종료 않받음.
    SUCCESS = 3,// 성공 - 팝업창.
    FAILED = 4, // 실패 사운드만.
}

public enum EffectType
{
    NONE =0 ,
    EXHAUST ,          // 지침
    LEVEL_UP ,         // 레벨 업            
    FIND_ITEM_RARE,        // 아이템 찾음 - 레어
    FIND_ITEM_EPIC,        // 아이템 찾음 - 에픽
    FIND_ITEM_LEGEND,      // 아이템 찾음 - 전설
    CHANGE_STANCE,     // 스탠스 변경.
    GET_EXP,           // 경혐치 획득.
    RECOVERY_HP,
    RECOVERY_ST,
    ATTACK_GUN,
    ATTACK_PUNCH,
    ATTACK_SLICE,
    ATTACK_THROW,   
}

public enum EventEffectType
{
    NONE = 0,
    ATTACKED,
    ATTACKED_CRITICAL,
    ATTACKED_SKILL,
    INJURY,
    BROKEN_WEAPON,
    ANYONE_DIE,
    NOISY,
    SCREAM,
    GUN_SHOT_SOUND,
    BAN_MAP_SIREN,
    HALF_BROKEN_WEAPON,
}

public enum ClueType
{
	NONE                 = 0,
	PASSCODE             = 1,
	FIND_ITEM_GUN        = 2,
	FIND_ITEM_BOW		 = 3,
	FIND_ITEM_THROW      = 4,
	FIND_ITEM_BLADE    	 = 5,
	FIND_ITEM_STAB       = 6,
	FIND_ITEM_BLUNT      = 7,
    FIND_ITEM_PUNCH      = 8,
	GET_EXP              = 9,
}

//적용 위치
public enum MenuType
{
    NONE = 0,       // 없음
    BEGINNER,       // 비기너 페스
    BACKGROUND,     // 배경 설정
    RECORD,         // 기록
    FAQ,            // 문의.
}

public enum LobbyTouchPoint
{
    None = 0 ,              // 전체 활성.
    Basic ,                 // 기본적으로 활성화 되는 부분.   
    Character,              // 캐릭장 화면 터치.
    Profile ,               // 프로필만.
    PopUp_Confirm,
}

public enum LobbyStatusAtStartScene
{
    NONE = 0,
    DEFAULT ,
    AFTER_PRACTICE_MODE = 2 ,
    DISCOVER_RECORD            
}

public enum LeagueFameType
{
	Season = 0,
	Beta,
}

public enum DeadToNomarlCharStatusStep
{
    NONE                            = 0,

    REGENERATING_CELL_CREATION      = 1,    // 재생세포 생성
    REGENERATING_CELL_RESTORATION   = 2,    // 재생세포 복원
    RECOVERING_BLOOD_VESSEL_CREATION= 3,    // 회복혈관 생성
    RECOVERING_NERVE_CONNECTION     = 4,    // 회복신경 연결
    RECOVERING_INFO_INJECTION       = 5,    // 회복정보 주입
    RECOVERING_BODY_ADJUST          = 6,
    NORMAL                          = 7,    // 정상화
}

//로비 게임 모드
public enum GameMode
{
	NONE = 0,
	LOGIN,
	LOBBY,
	PLAYING,
	PLAYEND,
	LOGOUT,
	PASSCODE,
    SCENARIO,       // 시나리오(막장 끝판)
}

public enum ErrorAction
{
    NONE = 0,
    LOGIN,
    FORCEUPDATE,
    BATTLE_RESUME,
    CHECK = 9998,
    UPDATE_REQUIRED = 9999

}

public enum IngameClientStates
{
    Unconnected = 0,
    Connecting,
    ConnectingIpv6,
    Connected,
    Closing,
    Closed,
}

public enum IngameRequestStates
{
    Unsent = 0,
    Sent,
    Done,
    Error,
    TimedOut,
}

[Flags]
public enum ManagerMask
{
    None = 0,
    All = 1,
    BadWord = 2,
    Domain = 4,
    Capitalization = 8,
    Punctuation = 16,
}

public enum MinimapSkillType
{
    None = 0,
    Azael,
    SuperEye,
    ManlessRobot,
    PeaceZone,
    NoItemSearchZone,
    HieAndSeek,
    RandomBox = 100,
}

public enum IconType
{
	LOG = 0,
	EMOJI,
}

public enum AllLogType  // 이모티콘 타입과 동일하게.
{
	LOG = 0,
	EMOJI,
}

public enum BackKeyStatus
{
    NONE = 0,
    CLOSE,          // 창 닫기
    CANCEL,         // 취소
    CONFIRM,        // 확인, 다시한번 진행.
    SUICIDE,       // 자살
    QUIT,           // 게임 종료.
} 

public enum MasteryType
{
    None = 0,
    Mastery_GUN,
    Mastery_BLADE,
    Mastery_THROW,
    Mastery_PUNCH,
    Mastery_BOW,
    Mastery_BLUNT,
    Mastery_STAB,
    Mastery_RANDOM,
    Mastery_ALL,
}

public enum BgBarColor
{
    NONE = 0,
    RED,
    BLUE,
    YELLOW,
}

#endregion


#region Interface
public interface GameInitializeHelper
{
    Coroutine _Coroutine(IEnumerator enumerator);
}

public interface Lobby_Tutorial_Interface
{
	void SetEntry();
	void NextEntry();
	void Clear();
	bool IsTrigger();
};
#endregion
