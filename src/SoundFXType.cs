/// <summary>
/// Sound effect codes; the first members count up from NONE at 0, and the rest carry explicit
/// numbers in bands with gaps between them.
/// </summary>
public enum SoundFXType
{
    NONE,
    UI_BTN,	//버튼		게임 버튼 누름.
    UI_POPUP_OPEN,	//팝업 띄워짐		게임 팝업뷰 열림.
    UI_SLIDE,	//저택 - 슬라이드 소리		로비 첫 화면에 진입할 때 볼 수 있는 슬라이딩 연출의 마지막에 재생됨.
    UI_POPUP_CLOSE,	//시계 태엽		닫기버튼 누름.
    UI_BTN_WEAK,	//컴퓨터 잠금해제(에러)		게임 버튼 누름(비활성화되어있음).
    UI_BTN_READY,	//레디버튼 누름 소리		게임 대기 상태 전환 버튼을 누름.
    UI_BTN_PURCHASE,	//시계 태엽		이모티콘(오성급) 구매버튼 누름.
    UI_CHAT,	//시계 태엽		채팅 메시지 보냄.
    UPGRADE_START,	//타자기 소리		캐릭터 훈련경과.
    UPGRADE_SUCCESS,	//트럼펫 + 종		캐릭터 훈련경과(성공)		
    UPGRADE_FAIL,	//트럼펫		캐릭터 훈련경과(실패)
    WAITROOM_READY,	//선공/전투 방식 선택	레디 버튼 누름. 버튼 누를 때마다 재생됨.
    WAITROOM_STAMP,	//스탬프	대기방 생성 모습.
    /// <summary>
    /// Each animal ready sound from DRAGON to MOUSE has its own code, 14 to 23.
    /// </summary>
    WAITROOM_READY_DRAGON,	//드래곤 포효		드래곤 레디/드롭 시 목소리(소리 겹침 방지)
    WAITROOM_READY_BEAR,	//곰 목소리 - low		곰 레디/드롭 시 목소리(소리 겹침 방지)
    WAITROOM_READY_LION,	//사자 포효		사자 레디/드롭 시 목소리(소리 겹침 방지)
    WAITROOM_READY_WOLF,	//늑대 울음		늑대 레디/드롭 시 목소리(소리 겹침 방지)
    WAITROOM_READY_FOX,	//여우 울음		여우 레디/드롭 시 목소리(소리 겹침 방지)
    WAITROOM_READY_ELEPHANT,	//코끼리 목소리		코끼리 레디/드롭 시 목소리(소리 겹침 방지)
    WAITROOM_READY_BUFFALO,	//소 울음		버팔로 레디/드롭 시 목소리(소리 겹침 방지)
    WAITROOM_READY_HORSE,	//말 울음		말 레디/드롭 시 목소리(소리 겹침 방지)
    WAITROOM_READY_RABBIT,	//토끼 목소리		토끼 레디/드롭 시 목소리(소리 겹침 방지)
    WAITROOM_READY_MOUSE,	//쥐 소리		쥐 레디/드롭 시 목소리(소리 겹침 방지)
    DEAD,	//사망한 모습(나 자신 PC 만 재생)
    WIN,	//박수 + 함성		게임에서 승리.
    WIN_SCENARIO,	//시나리오 승리 시 출력되는 결과창 모습.
    RESULT_LEAGUE_UP,	//리그 승급 시 결과 화면
    RESULT,	//결과가 변하는 소리
    RESULT_NUMBER,	//숫자 올라가는 소리	결과에서 숫자가 올라갈 때 재생
    SEARCH_MEET_RUNAWAY,	//탐색/조우 도주 처리 시

    /// <summary>
    /// HIT_MISS and HIT_CRITICAL continue the implicit run as 31 and 32, so a member inserted above
    /// them shifts both numbers.
    /// </summary>
    HIT_MISS,	//바람 소리		탐색/조우 공격 처리 시
    HIT_CRITICAL,

    /// <summary>
    /// Explicit numbering restarts at 40, so no member has 33 to 39.
    /// </summary>
    INTRO_TEXT = 40,	//글자 인식 소리	지문 텍스트 출력 소리.
    INTRO_START = 41,	//인트로 화면 시작.
    SEARCH = 42,	//책장 넘기기		탐색 때 재생.
    SEARCH_EXP = 43,	//행동 ‘탐색’에서 경험치 획득 때 재생.
    USE_TRAP = 44,	//부비트랩 사용 시(올바른 사용)
    SEARCH_TRAP = 45,	//안전핀 뽑는 소리		부비트랩 발동 시(잘못 사용)
    SEARCH_BODY = 46,	//사체 탐색 시.
    SEARCH_ITEM_LOW = 47,	//낮은 레어리티 아이템
    SEARCH_ITEM_HIGH = 48,	//높은 레어리티 아이템
    SEARCH_EXHAUSTED = 49,	//탐색 정지 상태 일 때.
    ITEM_GET = 50,	//아이템 획득 시.
    ITEM_FULL = 51,	//인벤토리 가득 참
    USE_EAT = 52,	//건강식품 사용.
    USE_DRINK = 53,	//스태미나 식품 사용
    USE_ARROW = 54,	//궁 - 화살 장전
    USE_BULLET = 55,	//총 - 총알 장전
    /// <summary>
    /// 56 and 57 are unassigned; USE_LAPTOP is 58, after USE_BULLET at 55.
    /// </summary>
    USE_LAPTOP = 58,	//노트북 사용
    USE_LAPTOP_OK = 59,	//노트북 - 해킹
    USE_LAPTOP_FAIL = 60,	//노트북 - 해킹 실패 시
    USE_PASSWORD = 61,	//암호문서 사용 시
    USE_SILENCER = 62,	//소음기
    USE_WHETSTONE = 63,	//숫돌
    USE_NAIL = 64,	//못
    USE_BLACKIRON = 65,	//쇠못
    USE_BLACKIRON_FAIL = 66,	//쇠못 - 강화상태 중 또 사용했을 때
    USE_QUEENOFHEART = 67,	//퀸의 심장
    /// <summary>
    /// 68 is unassigned between USE_QUEENOFHEART at 67 and USE_DIMMAK at 69.
    /// </summary>
    USE_DIMMAK = 69,
    USE_ZEPHYROS = 70,
    USE_STIMULANT = 71,
    USE_RADAR = 72,

    USE_HEARTBEAT = 73,
    USE_OPG = 74,

    ITEM_TAKEOFF = 75,

    ITEM_EQUIP = 76,	//장비
    ITEM_DUMP = 77,

    /// <summary>
    /// 78 and 79 are unassigned; command and rest sounds start at 80.
    /// </summary>
    COMMAND_MOVE = 80,	//이동		
    COMMAND_STANCE = 81,	//자세변경 시.
    REST_SLEEP = 82,	//수면
    REST_CURE = 83,	//상처치료(체력회복)
    REST_FIRSTAID = 84,	//응급처치
    EFFECT_LEVELUP = 85,	//레벨업
    EFFECT_HP = 86,	//체력 상승 시
    EFFECT_STAMINA = 87,	//스태미나 상승 시
    EFFECT_HEARTBEAT = 88,
    EFFECT_BROKEN = 89,

    EFFECT_BLUNT = 90,

    EFFECT_RELOAD = 91,

    EFFECT_MET = 92,

    EFFECT_WOUNDED = 93,

    EFFECT_DEAD = 94,

    EFFECT_LOUD = 95,

    EFFECT_GUN = 96,

    EFFECT_SIREN = 97,
    /// <summary>
    /// Roulette sounds take 98 to 102, then EFFECT_HALFBROKEN takes 103, apart from the EFFECT_ run
    /// that ends at 97.
    /// </summary>
    ROULETTE_TRIGER_BACK = 98,
    ROULETTE_ITEM_INPUT = 99,
    ROULETTE_SPIN = 100,
    ROULETTE_GUN_SHOT = 101,
    ROULETTE_REWARD_OPEN = 102,
    EFFECT_HALFBROKEN = 103,
    /// <summary>
    /// Footsteps stand alone at 200.
    /// </summary>
    SEARCH_WALK = 200,	//구간 기본 발소리
    /// <summary>
    /// Weapon sounds use 301 to 307; INTRO_BGM and the BGM_PART_ entries continue the same run from
    /// 308 to 314, so they are effect codes and not SoundBGMType values.
    /// </summary>
    WEAPON_GUN = 301,
    WEAPON_BOW = 302,
    WEAPON_THROW = 303,
    WEAPON_BLADE = 304,
    WEAPON_PIERCE = 305,
    WEAPON_PUNCH = 306,
    WEAPON_BLUNT = 307,
    INTRO_BGM = 308,
    BGM_PART_CITY_FENCE = 309,
    BGM_PART_FACTORY_CHAIN_1 = 310,
    BGM_PART_FACTORY_CHAIN_2 = 311,
    BGM_PART_FACTORY_LATCH = 312,
    BGM_PART_FACTORY_METAL_GATE = 313,
    BGM_PART_FACTORY_METAL_SQUEAK_2 = 314,
}
