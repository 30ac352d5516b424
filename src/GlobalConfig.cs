using UnityEngine;
using BlackSurvival.Model;

public static class GlobalConfig {
    public const float scale_X_CharacterDefault = 1.41f;
    public const float scale_Y_CharacterDefault = 1.41f;

    public const float pos_X_Character_BeforeAppear = -1000f;
    public const float pos_X_Character_AfterAppear = 11f;
    public const float pos_X_Character_AfterExceptionAppear = -9f;

    public const float pos_Y_characterDefault = 0f;

    public const int TOTAL_FILED_TYPE_COUNT = 24;

    //글로벌 색
    public static readonly Color color_Full = new Color(255f/255f, 255f/255f, 255f/255f, 255f/255f);  //흰색          (100% 255,255,255)
    public static readonly Color color_Quater = new Color(0.75f, 0.75f, 0.75f);                       //회색          ( 75%)
    public static readonly Color color_Half = new Color(0.5f, 0.5f, 0.5f);                            //진회색        ( 50%)

    public static readonly Color32 color32_Pupple = new Color32(90,  42 , 144 , 255) ;                 //보라색 (RGBA)
    public static readonly Color32 color32_Blue = new Color32(60 ,110, 140, 255) ;                    //파란색 (RGBA)
    public static readonly Color32 color32_Orange = new Color32(221, 88,  23 , 255) ;                  //주황색 (RGBA)

    public static readonly Color color_PlayChar_1 = new Color(255f / 255f, 96f / 255f, 0f / 255f, 150f / 255f);  //마이캐릭터 표시 (100% 255, 96, 0 , 150)
    public static readonly Color color_PlayChar_2 = new Color(255f / 255f, 96f / 255f, 0f / 255f, 255f / 255f);  //마이캐릭터 표시 (100% 255, 96, 0 , 255)
    public static readonly Color color_FlickerEffect = new Color(100f/255f, 100f/255f, 100f/255f, 255f/255f);    //플리커 효과 (100,100,100,255)


    public static readonly Color32 color32_AliveList_1 = new Color32(103,103,95 ,255);               //캐릭터 생존인원 컬러 (1)
    public static readonly Color32 color32_AliveList_2 = new Color32( 64, 64, 64 ,255);               //캐릭터 생존인원 컬러 (2)
    public static readonly Color32 color32_AliveList_Init = new Color32(255,255,255,255);             //캐릭터 생존인원 컬러 (기본 원)

    public static readonly Color32 color32_MakeLineOff = new Color32(146, 146,  146, 255);           //MakeLine Off
    public static readonly Color32 color32_MakeLineOn = new Color32(255, 255, 255, 255);              //MakeLine On

    public static readonly Vector2 posV2_Init = new Vector2(0, 0);

    //좌표 값
    public static readonly Vector3 posV3_Init = new Vector3(0, 0, 0);
    public static readonly Vector3 posV3_Reverse_Z = new Vector3(0, 0, 180);
    public static readonly Vector3 posV3_Reverse_X = new Vector3(180, 0, 0);

    public static readonly Vector3 scale_Init = new Vector3(1, 1, 1);                                                //스케일 원본(1배)
    public static readonly Vector2 scale_Big_ItemIcon = (Vector2)new Vector3(1.2f, 1.2f, 0);                         //스케일 크기 (아이템 확대 배율 1.2배)

    public static readonly Vector2 posV2_Navi_Disappear = new Vector2(0f, 73f);                                     //내비게이션 숨기기 좌표 

    public static readonly Vector3 posV3_EnemyDefault = new Vector3(-1000, -3, 0);                                 //등장 좌표 (적 캐릭터)  -3
    public static readonly Vector3 posV3_EnemyException1 = new Vector3(-1000, -18, 0);                             //예외 등장 좌표1 (적 캐릭터) -18 
    public static readonly Vector3 posV3_EnemyException2 = new Vector3(-1000, -30, 0);                             //예외 등장 좌표2 (적 캐릭터) -30

    public static readonly Vector2 posV2_Character_AfterAppear = new Vector2(11, 0);                               //등장 이후 좌표 (캐릭터)
    public static readonly Vector2 posV2_Character_Down_AfterAppear = new Vector2(11, -30);                               //등장 이후 좌표 (캐릭터) 하향
    public static readonly Vector2 posV2_Character_AfterExceptionAppear = new Vector2(-9, 0);                      //예외 등장 이후 좌표 (예측 캐릭터)
    public static readonly Vector2 posV2_Character_Down_AfterExceptionAppear = new Vector2(-9, -30);               //예외 등장 이후 좌표 (예측 캐릭터)

    public static readonly Vector2 posV2_EnemyInfo_Label = (Vector2)new Vector3(600 , 0);                      //캐릭터 이름 및 위험도 라벨 좌표 
    public static readonly Vector2 posV2_EnemyInfo_BG = (Vector2)new Vector3(640 , 198);                      //캐릭터 이름 및 위험도 BG 좌표 

    //좌표값
    public static readonly Vector3 scale_CharacterDefault = (Vector2)new Vector3(scale_X_CharacterDefault, scale_Y_CharacterDefault); // (x,y 1.41)
    public static readonly Vector3 posV3_Punch = new Vector3(-80f, 0 ,0);                                      //펀치 


    public static readonly Vector3 posV3_Init_Inven = new Vector3(0, 0, 180);                                                  //기본 인벤토리 좌표

    public static readonly Vector3 posV3_Init_ActionLog = new Vector3(-224f, -385f, 0f);                                       //기본 아이템 액션로그 좌표
    public static readonly Vector3 posV3_Init_ActionLog_InChat = new Vector3(-239f, -630f, 0f);                                //기본 아이템 액션로그 좌표 (채팅창 오픈시)

    public static readonly Vector3 posV3_SearchItem_Parent = new Vector3(-(320f * 2f + 3f), 52f, 0f);                          //아이템 획득창 Parent Pos값
    public static readonly Vector2 offset_SearchItem_Parent = new Vector2(523f, -193f);                                        //아이템 획득창의 Offset 값 (두번째 아이템 이동 시 사용)
    
    public static readonly Vector3 posV3_HighRankItem = new Vector3(-170f, 216f, 0);                                           //큰 살상률 아이템 (캐릭터 화면 좌표)
    public static readonly Vector3 posV3_LobbyHighRankItem = new Vector3(-170f, 230f, 0);                                      //큰 살상률 아이템 (로비 화면 좌표)
    public static readonly Vector3 offset_LobbyHighRankItem = new Vector3(97f, -66f, 0);                                       //큰 살상률 아이템 offest
    
    public static readonly Vector3 posV3_LobbyCircleParent = new Vector3(521f, -362f, 0);                                      //살상률 파티클 Parent 포지션
    public static readonly Vector2 offset_HighRankItem = new Vector2(86f, -66f);                                               //살상률 offset 값 (다음아이템 이동시콜)

    public static readonly Vector3 posV3_DropDetail_Center = new Vector3(-152f, 0f, 0);                                        //아이템 상세정보창 유저가 소유하고있을 경우에 [상세정보] 위치
    public static readonly Vector3 posV3_DropDetail_Left = new Vector3(-152f, -88f, 0);                                        //아이템 상세정보창 유저가 소유하지 않았을 경우 [상세정보]위치

    public static readonly Vector2 posV2_AliveList_Tooltip_Add_Up = new Vector2(85f, 80f);                                     //살아있는 유저목록의 툴립 위치좌표 UP
    public static readonly Vector2 posV2_AliveList_Tooltip_Add_Down = new Vector2(85f, -4f);                                   //살아있는 유저목록의 툴텝 위치좌표 DOWN

    public static readonly Vector3 posV3_Result_Rank_Custom = new Vector3(-520f, 49f, 0);                                      //결과 창 순위 Custom 포지션
    public static readonly Vector3 posV3_Result_Rank_Default = new Vector3(-520f, 22f, 0);                                     //결과 창 순위 Default 포지션

    public static readonly Vector2 posV2_Result_EndBtn_Scenario = new Vector2(340f, -316f);                                    //결과창 이어하기 Button 포지션 (ScenarioMode or Continue)
    public static readonly Vector2 posV2_Result_EndBtn_Versus = new Vector2(454, -316f);                                       //결과창 닫기 Button 포지션 (MultiMode or Versus)

    //초기값
    public static readonly Vector3 InitPos = new Vector3(0f, 0f, 0f);
    public static readonly Vector3 InitBGPos = new Vector3(0f, 0f, 600f);

    public static readonly Vector3 InitInvenPos = new Vector3(0, 0, 180);

    public static readonly Vector3 InitScale = new Vector3(0.98f, 0.98f, 1f);
    public static readonly Vector3 InitFocusScale = new Vector3(1.1f, 1.1f, 1f);

    public static readonly Vector3 InitActionLogPos = new Vector3(-224f, -385f, 0f);
    public static readonly Vector3 InitActionLogInChatPos = new Vector3(-239f, -630f, 0f);

    public static readonly Vector3 ItemLocalPos = new Vector3(-103f, 66f, 0f);

    //프리 패스
    public static readonly Vector2 posV2_Result_Info_Sceanrio_Title_1 = new Vector2(127f, -6f);
    public static readonly Vector2 posV2_Result_Info_Sceanrio_Desc_1 = new Vector2(400f, -7.58f);

    public static readonly Vector2 posV2_Result_Info_Sceanrio_Reward_1 = new Vector2(193f, -118f);
    public static readonly Vector2 posV2_Result_Info_Sceanrio_Reward_2 = new Vector2(340f, -118f);
    public static readonly Vector2 posV2_Result_Info_Sceanrio_Reward_3 = new Vector2(486f, -118f);

    //프리 패스
    public static readonly Vector2 posV2_Result_Info_Versus_Title_1 = new Vector2(182f, 31f);
    public static readonly Vector2 posV2_Result_Info_Versus_Title_2 = new Vector2(182f, -13f);

    public static readonly Vector2 posV2_Result_Info_Versus_Desc_1 = new Vector2(442f, 31f);
    public static readonly Vector2 posV2_Result_Info_Versus_Desc_2 = new Vector2(442f, -13f);

    public static readonly Vector2 posV2_Result_Info_Versus_Reward_1 = new Vector2(249f, -118f);
    public static readonly Vector2 posV2_Result_Info_Versus_Reward_2 = new Vector2(431f, -118f);
    public static readonly Vector2 posV2_Result_Info_Versus_Reward_3 = new Vector2(800f, -118f);

    //배경
    public static readonly FieldType[] arrFieldType_BanMap_Tuto_2_3 = { FieldType.ARCHER_CENTER, FieldType.HOSPITAL,
                                                                        FieldType.FACTORY , FieldType.FIRE_STATION,
                                                                        FieldType.CLEAN_WELL , FieldType.CEMETARY };


    //인트로 - 컷신이 들어가는 작업 넘버
    public static readonly int[] arrTaskNumbIncludeCutScene = {  10101, 
                                                                 81801,
                                                                 90101,
                                                                 100101,
                                                                 110101,
                                                                 120101,
                                                                 130101,
                                                                 140101,
                                                                 150101,
                                                                 0,
                                                                 0 };

    //버서커 게이지 Max의 Fitness 값
    public static readonly float[] arrMaxFitness = { 100f, 140f, 200f, 300f };
}
