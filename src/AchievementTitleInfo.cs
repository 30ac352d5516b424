/*
 * Builds one title's data from an achievement reported through Unity's social platform interface.
 * The identifier and completion flag come from the IAchievement. Name, description, total steps
 * and the incremental flag come from Google Play Games on handheld devices, or from fixed
 * placeholder values elsewhere. Type, grade and level are looked up in a hard-coded table keyed by
 * the identifier. Every field is public and mutable, so callers can also fill an instance by hand
 * through the default constructor. AchievementTitle.DataSetup reads grade, level, type and name
 * from it to set its sprites and label.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

/*==============================================
 * Name         : AchievementTitleInfo
 * Summary      : Title Content Data Structure
==============================================*/
public struct AchievementTitleInfo
{
    #region Variables
    //고유 식별자
    public string       tIdentifier;

    //Title 정보
    public TitleType    tType;

    //등급 정보
    public TitleGrade   tGrade;

    //등급 세부 정보
    public TitleLevel   tLevel;

    //소유 유무
    public bool         IsHave;

    //목표치
    public int          tTotalStep;

    //이름, 설명
    public string       tName;

    public string       tDesc;

    //성장형 여부
    public bool         IsIncremental;

    #endregion

    #region Constructor
    /// <summary>
    /// Title Information
    /// </summary>
    /// <param name="_Data"></param>
    public AchievementTitleInfo(IAchievement _Data)
    {

        // A struct constructor has to assign every field, and both branches below together with
        // these lines cover all nine. NONE is the value that remains for type, grade and level
        // when the identifier matches no case in the switch below. AchievementTitle then maps NONE
        // to its sprite names.
        this.tType = TitleType.NONE;
        this.tGrade = TitleGrade.NONE;
        this.tLevel = TitleLevel.NONE;

        // _Data is dereferenced directly, so it must not be null. The same id is stored here, used
        // as the Play Games lookup key and used as the switch key, so all three always agree.
        this.tIdentifier = _Data.id;

        // IsHave copies the achievement's completed flag as it was when the IAchievement was
        // loaded; later progress is not reflected until a new instance is built.
        this.IsHave = _Data.completed;

        // DeviceType.Handheld covers every handheld device, not only Android. Any other device
        // type, such as the editor or a desktop build, takes the placeholder branch and never
        // touches the Play Games platform.
        if ( SystemInfo.deviceType == DeviceType.Handheld )
        {
            // Each of these four lines repeats the lookup by the same id and reads one property,
            // so the text shown comes from the service's own achievement record and not from
            // localization. Changing the source of one field means checking the other three stay
            // consistent.
            this.IsIncremental = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement( _Data.id ).IsIncremental;
            this.tName = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement( _Data.id ).Name;
            this.tDesc = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement( _Data.id ).Description;
            this.tTotalStep = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement( _Data.id ).TotalSteps;
        }
        else
        {
            // Placeholder values: an incremental achievement with a target of 1 step. Name and
            // description come from fixed localization keys, so every non-handheld entry built
            // this way shares the same text.
            this.IsIncremental = true;
            this.tTotalStep = 1;
            this.tName = LocalizationDB.Dynamic("칭호 이름");
            this.tDesc = LocalizationDB.Dynamic("칭호 설명");
        }
        
        //Property 각 값 세팅
        switch (_Data.id)
        {
            #region Grade2
            //GRADE 2 : 기사

            case "CgkIgdiVwYUbEAIQAQ":
                // Each case matches one exact identifier (ordinal, case-sensitive) and sets level,
                // type and grade. The identifiers come in runs of three per type, mapped in order
                // to BRONZE, SILVER and GOLD. A new title needs its own case, otherwise it keeps
                // NONE.
                this.tLevel = TitleLevel.BRONZE;
                this.tType = TitleType.KNIGHT;
                this.tGrade = TitleGrade.TWO;
                break;

            case "CgkIgdiVwYUbEAIQAg":
                this.tLevel = TitleLevel.SILVER;
                this.tType = TitleType.KNIGHT;
                this.tGrade = TitleGrade.TWO;
                break;

            case "CgkIgdiVwYUbEAIQAw":
                this.tLevel = TitleLevel.GOLD;
                this.tType = TitleType.KNIGHT;
                this.tGrade = TitleGrade.TWO;
                break;

            //GRADE 2 : 랜서

            case "CgkIgdiVwYUbEAIQBQ":
                // The grade TWO block holds seven types (KNIGHT, LANCER, BOXER, PALADIN, COWBOY,
                // BOWMAN, LOBBER), so 21 identifiers in total.
                this.tLevel = TitleLevel.BRONZE;
                this.tType = TitleType.LANCER;
                this.tGrade = TitleGrade.TWO;
                break;

            case "CgkIgdiVwYUbEAIQBg":
                this.tLevel = TitleLevel.SILVER;
                this.tType = TitleType.LANCER;
                this.tGrade = TitleGrade.TWO;
                break;

            case "CgkIgdiVwYUbEAIQBw":
                this.tLevel = TitleLevel.GOLD;
                this.tType = TitleType.LANCER;
                this.tGrade = TitleGrade.TWO;
                break;

            //GRADE 2 : 복서

            case "CgkIgdiVwYUbEAIQCA":
                this.tLevel = TitleLevel.BRONZE;
                this.tType = TitleType.BOXER;
                this.tGrade = TitleGrade.TWO;
                break;

            case "CgkIgdiVwYUbEAIQCQ":
                this.tLevel = TitleLevel.SILVER;
                this.tType = TitleType.BOXER;
                this.tGrade = TitleGrade.TWO;
                break;

            case "CgkIgdiVwYUbEAIQCg":
                this.tLevel = TitleLevel.GOLD;
                this.tType = TitleType.BOXER;
                this.tGrade = TitleGrade.TWO;
                break;

            //GRADE 2 : 팔라딘

            case "CgkIgdiVwYUbEAIQCw":
                this.tLevel = TitleLevel.BRONZE;
                this.tType = TitleType.PALADIN;
                this.tGrade = TitleGrade.TWO;
                break;

            case "CgkIgdiVwYUbEAIQDA":
                this.tLevel = TitleLevel.SILVER;
                this.tType = TitleType.PALADIN;
                this.tGrade = TitleGrade.TWO;
                break;

            case "CgkIgdiVwYUbEAIQDQ":
                this.tLevel = TitleLevel.GOLD;
                this.tType = TitleType.PALADIN;
                this.tGrade = TitleGrade.TWO;
                break;

            //GRADE 2 : 카우보이

            case "CgkIgdiVwYUbEAIQDg":
                this.tLevel = TitleLevel.BRONZE;
                this.tType = TitleType.COWBOY;
                this.tGrade = TitleGrade.TWO;
                break;

            case "CgkIgdiVwYUbEAIQDw":
                this.tLevel = TitleLevel.SILVER;
                this.tType = TitleType.COWBOY;
                this.tGrade = TitleGrade.TWO;
                break;

            case "CgkIgdiVwYUbEAIQEA":
                this.tLevel = TitleLevel.GOLD;
                this.tType = TitleType.COWBOY;
                this.tGrade = TitleGrade.TWO;
                break;

            //GRADE 2 : 보우맨

            case "CgkIgdiVwYUbEAIQEQ":
                this.tLevel = TitleLevel.BRONZE;
                this.tType = TitleType.BOWMAN;
                this.tGrade = TitleGrade.TWO;
                break;

            case "CgkIgdiVwYUbEAIQEg":
                this.tLevel = TitleLevel.SILVER;
                this.tType = TitleType.BOWMAN;
                this.tGrade = TitleGrade.TWO;
                break;

            case "CgkIgdiVwYUbEAIQEw":
                this.tLevel = TitleLevel.GOLD;
                this.tType = TitleType.BOWMAN;
                this.tGrade = TitleGrade.TWO;
                break;

            //GRADE 2 : 라바

            case "CgkIgdiVwYUbEAIQFA":
                // LOBBER is the last grade TWO type; its GOLD identifier closes the run of 21
                // grade TWO cases.
                this.tLevel = TitleLevel.BRONZE;
                this.tType = TitleType.LOBBER;
                this.tGrade = TitleGrade.TWO;
                break;

            case "CgkIgdiVwYUbEAIQFQ":
                this.tLevel = TitleLevel.SILVER;
                this.tType = TitleType.LOBBER;
                this.tGrade = TitleGrade.TWO;
                break;

            case "CgkIgdiVwYUbEAIQFg":
                this.tLevel = TitleLevel.GOLD;
                this.tType = TitleType.LOBBER;
                this.tGrade = TitleGrade.TWO;
                break;

            #endregion

            #region Grade3
            //GRADE 3 : 해킹 마스터

            case "CgkIgdiVwYUbEAIQFw":
                // HACKING_MASTER is the only type set to grade THREE, so this grade has just three
                // identifiers.
                this.tLevel = TitleLevel.BRONZE;
                this.tType = TitleType.HACKING_MASTER;
                this.tGrade = TitleGrade.THREE;
                break;

            case "CgkIgdiVwYUbEAIQGA":
                this.tLevel = TitleLevel.SILVER;
                this.tType = TitleType.HACKING_MASTER;
                this.tGrade = TitleGrade.THREE;
                break;

            case "CgkIgdiVwYUbEAIQGQ":
                this.tLevel = TitleLevel.GOLD;
                this.tType = TitleType.HACKING_MASTER;
                this.tGrade = TitleGrade.THREE;
                break;

            #endregion

            #region Grade4
            //GRADE 4 : 검술의명인

            case "CgkIgdiVwYUbEAIQGg":
                // Grade FOUR holds seven types (SWORD_MASTER through SHURIKEN_OF_HANZO), again 3
                // levels each for 21 identifiers, the same count as grade TWO.
                this.tLevel = TitleLevel.BRONZE;
                this.tType = TitleType.SWORD_MASTER;
                this.tGrade = TitleGrade.FOUR;
                break;

            case "CgkIgdiVwYUbEAIQGw":
                this.tLevel = TitleLevel.SILVER;
                this.tType = TitleType.SWORD_MASTER;
                this.tGrade = TitleGrade.FOUR;
                break;

            case "CgkIgdiVwYUbEAIQHA":
                this.tLevel = TitleLevel.GOLD;
                this.tType = TitleType.SWORD_MASTER;
                this.tGrade = TitleGrade.FOUR;
                break;

            //GRADE 4 : 나타의창

            case "CgkIgdiVwYUbEAIQHQ":
                this.tLevel = TitleLevel.BRONZE;
                this.tType = TitleType.SPEAR_OF_NEZHA;
                this.tGrade = TitleGrade.FOUR;
                break;

            case "CgkIgdiVwYUbEAIQHg":
                this.tLevel = TitleLevel.SILVER;
                this.tType = TitleType.SPEAR_OF_NEZHA;
                this.tGrade = TitleGrade.FOUR;
                break;

            case "CgkIgdiVwYUbEAIQHw":
                this.tLevel = TitleLevel.GOLD;
                this.tType = TitleType.SPEAR_OF_NEZHA;
                this.tGrade = TitleGrade.FOUR;
                break;

            //GRADE 4 : 헤라클레스의팔

            case "CgkIgdiVwYUbEAIQIA":
                this.tLevel = TitleLevel.BRONZE;
                this.tType = TitleType.FIST_OF_HERCULES;
                this.tGrade = TitleGrade.FOUR;
                break;

            case "CgkIgdiVwYUbEAIQIQ":
                this.tLevel = TitleLevel.SILVER;
                this.tType = TitleType.FIST_OF_HERCULES;
                this.tGrade = TitleGrade.FOUR;
                break;

            case "CgkIgdiVwYUbEAIQIg":
                this.tLevel = TitleLevel.GOLD;
                this.tType = TitleType.FIST_OF_HERCULES;
                this.tGrade = TitleGrade.FOUR;
                break;

            //GRADE 4 : 다그다의곤봉

            case "CgkIgdiVwYUbEAIQIw":
                this.tLevel = TitleLevel.BRONZE;
                this.tType = TitleType.CLUB_OF_DAGDA;
                this.tGrade = TitleGrade.FOUR;
                break;

            case "CgkIgdiVwYUbEAIQJA":
                this.tLevel = TitleLevel.SILVER;
                this.tType = TitleType.CLUB_OF_DAGDA;
                this.tGrade = TitleGrade.FOUR;
                break;

            case "CgkIgdiVwYUbEAIQJQ":
                this.tLevel = TitleLevel.GOLD;
                this.tType = TitleType.CLUB_OF_DAGDA;
                this.tGrade = TitleGrade.FOUR;
                break;

            //GRADE 4 : 숲지기의총알

            case "CgkIgdiVwYUbEAIQJg":
                // This type keeps the same three-level pattern; only tType differs from the
                // neighbouring blocks.
                this.tLevel = TitleLevel.BRONZE;
                this.tType = TitleType.FREE_BULLET_OF_FOREST_KEEPER;
                this.tGrade = TitleGrade.FOUR;
                break;

            case "CgkIgdiVwYUbEAIQJw":
                this.tLevel = TitleLevel.SILVER;
                this.tType = TitleType.FREE_BULLET_OF_FOREST_KEEPER;
                this.tGrade = TitleGrade.FOUR;
                break;

            case "CgkIgdiVwYUbEAIQKA":
                this.tLevel = TitleLevel.GOLD;
                this.tType = TitleType.FREE_BULLET_OF_FOREST_KEEPER;
                this.tGrade = TitleGrade.FOUR;
                break;

            //GRADE 4 : 라마의활

            case "CgkIgdiVwYUbEAIQKQ":
                this.tLevel = TitleLevel.BRONZE;
                this.tType = TitleType.BOW_OF_RAMA;
                this.tGrade = TitleGrade.FOUR;
                break;

            case "CgkIgdiVwYUbEAIQKg":
                this.tLevel = TitleLevel.SILVER;
                this.tType = TitleType.BOW_OF_RAMA;
                this.tGrade = TitleGrade.FOUR;
                break;

            case "CgkIgdiVwYUbEAIQKw":
                this.tLevel = TitleLevel.GOLD;
                this.tType = TitleType.BOW_OF_RAMA;
                this.tGrade = TitleGrade.FOUR;
                break;

            //GRADE 4 : 한조의표창

            case "CgkIgdiVwYUbEAIQLA":
                this.tLevel = TitleLevel.BRONZE;
                this.tType = TitleType.SHURIKEN_OF_HANZO;
                this.tGrade = TitleGrade.FOUR;
                break;

            case "CgkIgdiVwYUbEAIQLQ":
                this.tLevel = TitleLevel.SILVER;
                this.tType = TitleType.SHURIKEN_OF_HANZO;
                this.tGrade = TitleGrade.FOUR;
                break;

            case "CgkIgdiVwYUbEAIQLg":
                this.tLevel = TitleLevel.GOLD;
                this.tType = TitleType.SHURIKEN_OF_HANZO;
                this.tGrade = TitleGrade.FOUR;
                break;

            #endregion
            #region Grade5

            //WINNER

            case "CgkIgdiVwYUbEAIQLw":
                // Despite the surrounding region label, these three WINNER identifiers set
                // TitleGrade.ONE. That is the value AchievementTitle.Title_Grade passes to
                // GetTitleGradeBgSpriteName.
                this.tLevel = TitleLevel.BRONZE;
                this.tType = TitleType.WINNER;
                this.tGrade = TitleGrade.ONE;
                break;

            case "CgkIgdiVwYUbEAIQMA":
                this.tLevel = TitleLevel.SILVER;
                this.tType = TitleType.WINNER;
                this.tGrade = TitleGrade.ONE;
                break;

            case "CgkIgdiVwYUbEAIQMQ":
                this.tLevel = TitleLevel.GOLD;
                this.tType = TitleType.WINNER;
                this.tGrade = TitleGrade.ONE;
                break;

                #endregion
        }
    }

    #endregion
}
