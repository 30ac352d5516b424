using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

using BlackSurvival.Model;

/// <summary>
/// 접속 중 Layer 들을 관리하여 Panel Open / Close 시 Layer 관리 및 뒷배경 Effect 처리 
/// </summary>
/// 
public class LayerControl : MonoBehaviourInstance<LayerControl>
{
    #region Var

    // Ease.OutExpo 로 계산 시 Layer 가 위로 올라가면서 보이거나 없어지는 과도함 현상을 없애주기 위해 Depth 량 만큼 내림.
    private const int                       BACK_SHADE_BASE_DEPTH           = 3;
    private const string                    CLICK_METHOD_CALL_NAME          = "Shade";
    private const string                    SPRITE_BACK_SHADE_NAME          = "Bg_Back_Shade_CloseLastPanel";
    private const string                    DEACTIVE_SECOND_PANEL_METHOD    = "DeActiveSecondPanel";
    private const string                    RETURN_AFTER_FADE_IN_METHOD     = "ClearEventList";

    public Onfinished_Ani_Show              callbackOnfinished_Ani_Show;
    public Onfinished_Ani_Close             callbackOnfinished_Ani_Close;
    public delegate void                    Onfinished_Ani_Show();
    public delegate void                    Onfinished_Ani_Close();
    public OnBeforeEvent_Ani_Show           callbackBeforeEvent_Ani_Show;
    public OnBeforeEvent_Ani_Close          callbackBeforeEvent_Ani_Close;
    public delegate void                    OnBeforeEvent_Ani_Show();
    public delegate void                    OnBeforeEvent_Ani_Close();

    public bool                             onFadeEffect = true;

    public bool flagGUI;

    /// <summary>
    /// ReturnToLobby -> BackKeyController Scene 에 Layer 들을 List 로 전달 
    /// </summary>
    public List<GameObject>                 layerList;

    public GameObject                       panelBackShade;

    private Transform                       transBgBackShade;

    #endregion

    /// <summary>
    /// 로비 Layer 사용 방식 변경 ( LayerControl 내부에서 Layer 를 모아 배열로 준 다음 함수들로 처리 )
    /// Add 함수의 경우 ShowPanel 정의 후 함수 내부에 정의
    /// </summary>
    #region Layer List Add / Remove Function

    public void SetCallbackOnfinished_Ani_Show(Onfinished_Ani_Show _callbackMethod)
    {
        callbackOnfinished_Ani_Show = _callbackMethod;
    }

    public void SetCallbackOnfinished_Ani_Close(Onfinished_Ani_Close _callbackMethod)
    {
        callbackOnfinished_Ani_Close = _callbackMethod;
    }

    public void SetCallbackBeforeEvent_Ani_Show(OnBeforeEvent_Ani_Show _callbackMethod)
    {
        callbackBeforeEvent_Ani_Show = _callbackMethod;
    }

    public void SetCallbackBeforeEvent_Ani_Close(OnBeforeEvent_Ani_Close _callbackMethod)
    {
        callbackBeforeEvent_Ani_Close = _callbackMethod;
    }

    public GameObject GetLastPanel()
    {
        if (!IsLayerExist())
            return null;

        return layerList[GetLastLayerIndex()];
    }

    void Start()
    {
        layerList = new List<GameObject>();
    }

    public void AddLayer( GameObject   _gameObjAdd)
    {
        if(!layerList.Contains(_gameObjAdd))
        {
            layerList.Add(_gameObjAdd);
        }
        else
        {
            ArchLogger.Warning("[LayerControl] AddLayer : already contains {0} In layerlist", _gameObjAdd.name);
        }
    }

    void RemoveLayer( GameObject   _gameObjRemove)
    {
        if (!IsLayerExist())
            return;

        if(layerList.Contains(_gameObjRemove))
            layerList.Remove(_gameObjRemove);
    }

    void RemoveLayerByIndex( int _Index)
    {
        if (!IsLayerExist())
            return;

        layerList.RemoveAt(_Index);
    }

    void RemoveLayerLastIndex()
    {
        if (!IsLayerExist())
            return;

        layerList.RemoveAt(GetLastLayerIndex());
    }

    void RemoveLayersExceptSelectedPanel(GameObject selectedPanel)
    {
        if (!IsLayerExist())
            return;

        layerList.Clear();
        layerList.Add(selectedPanel);
    }
    #endregion

    #region Layer Status Check and Get Function

    public bool IsLayerExist()
    {
        if (layerList.Count > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool IsExistHighLayer(GameObject _gameObjAdd)
    {
        int _indexLayer = layerList.FindIndex(x => x.gameObject == _gameObjAdd);

        if (_indexLayer < 0)
        {
            ArchLogger.Debug("Layer가 존재하지 않음 : " + _gameObjAdd.name);
            return false;
        }
        else if (_indexLayer >= layerList.Count - 1)
        {
            ArchLogger.Debug("상위 레이어 존재X: " + _gameObjAdd.name);
            return false;
        }
        else
        {
            ArchLogger.Debug("상위 레이어 존재O: " + _gameObjAdd.name);
            return true;
        }
    }

    bool IsLayerExistByIndex( int _index)
    {
        if (_index >= 0 && layerList.Count > _index)
            return true;
        else
            return false;
    }

    bool IsLayerExistOverOne()
    {
        if (layerList.Count > 1)
            return true;
        else
            return false;
    }

    bool IsLayerFistCreate()
    {
        if (layerList.Count > 0 && layerList.Count < 2)
            return true;
        else
            return false;
    }

    public int GetLastLayerIndex()
    {
        if (IsLayerExist())
            return layerList.Count - 1;
        else
            return 0;
    }

    public int GetLastLayerOfSecondIndex()
    {
        if (IsLayerExist())
            return layerList.Count - 2;
        else
            return 0;
    }

    public bool IsSameLayerExist(GameObject _gameObjAdd)
    {
        if (layerList.Contains(_gameObjAdd))
        {
            Debug.Log("[LayerControl]같은 레이어 존재함 = " + _gameObjAdd.name);
            return true;
        }
        else
        {
            return false;
        }
    }
    #endregion

    #region Layer Fade 효과를 위한 필수 체크 Function

    // 대부분의 Panel 은 FadeEffect 에 필요한 Component 가 붙어있다.
    // 가끔 FadeEffect 가 없는 객체가 ShowPanel 로 넘어왔더라도 예외처리 하기 위해 존재.
    private void CheckHaveFadeControlComponent(GameObject _gameObj)
    {
        if (!_gameObj.GetComponent<FadeControl>())
            _gameObj.AddComponent<FadeControl>();
    }
    #endregion

    #region Panel Show / Close Function

    // 아래 Show 함수 들은 패널 Load 시 로비 Layer 처리를 해주는 Function
    // 해당 Layer 의 뷰와 관련된 Function 들은 Fade Function 참고
    /// <summary>
    /// GameObject 의 PanelShow
    /// 1. Layer List 에 추가해줌 ( DeActive 된 MainPanel 을 나중에 Active 시켜주기 위함 )
    /// </summary>
    /// <param name="_gameObjAdd"></param>

    public void ShowPanel(GameObject _gameObjAdd)
    {
        if (_gameObjAdd.activeSelf)
        {
            return;
        }

        if (IsLayerExist())
        {
            if (layerList[GetLastLayerIndex()].GetComponent<FadeControl>().IsFading)
            {
                return;
            }
        }

        if (IsSameLayerExist(_gameObjAdd))
        {
            RemoveLayer(_gameObjAdd);
        }

        AddLayer(_gameObjAdd);
        SetEventTargetForDeActiveSecondPanel();

        // Panel_Parent_Script 의 isBackShadeOn 여부에 따라 경우를 나눈다.
        Lobby_Panel_Parent panelParentScript = _gameObjAdd.GetComponent<Lobby_Panel_Parent>();

        if (panelParentScript != null)
        {
            if (panelParentScript.isBackShadeOn)
            {
                CheckBackShade(true);
            }
            else
            {
                panelBackShade.SetActive(false);
            }
        }
        else
        {
            CheckBackShade(true);
        }

        CheckLayerCountAndExecuteLobbyFucntionAtClosePanel();

        ExcuteBeforeEvent_Ani_Show();

        if (onFadeEffect)
        {
            FadeIn_LayerControl(layerList[GetLastLayerIndex()]);
        }
        else
        {
            layerList[GetLastLayerIndex()].GetComponent<FadeControl>().onFadeEffect = false;
            layerList[GetLastLayerIndex()].SetActive(true);
        }
    }

    /// <summary>
    /// GameObject 의 PanelShow With AfterFunc
    /// 
    ///  패널 열기 완료 후 실행할 함수를 가지는 콜백
    ///  fadingCheck없이 열고싶을 때 사용(서버통신 된 채로 분기로 들어오는 경우는 무조건 fading체크를 했어야함)
    /// </summary>
    /// <param name="_gameObjAdd"></param>
    public void ShowPanel(GameObject _gameObjAdd, System.Action onfinishAction)
    {
        if (_gameObjAdd.activeSelf)
        {
            return;
        }

        if (IsLayerExist())
        {
            if (layerList[GetLastLayerIndex()].GetComponent<FadeControl>().IsFading)
            {
                ArchLogger.Warning("[LayerControl] exsit fading layer = {0}", layerList[GetLastLayerIndex()].name);             

                StartCoroutine(WaitingShowPanel(layerList[GetLastLayerIndex()], _gameObjAdd, onfinishAction));
                return;
            }
        }

        ShowPanel(_gameObjAdd);
        onfinishAction?.Invoke();
    }

    private IEnumerator WaitingShowPanel(GameObject fadingPanel, GameObject openPanel, System.Action onFinishCallBack)
    {
        while (fadingPanel.GetComponent<FadeControl>().IsFading)
        {
            yield return new WaitForEndOfFrame();
        }

        ShowPanel(openPanel);
        onFinishCallBack?.Invoke();
    }

    /// <summary>
    /// GameObject 의 PanelShow 와 뒷그림자 관리
    /// 뒷 그림자 강제 생성해주는거 안넣어둬서 따로 만듦
    /// </summary>
    /// <param name="_gameObjAdd"></param>
    public void ShowPanelAndForceBackShade(GameObject _gameObjAdd)
    {
        if (_gameObjAdd.activeSelf)
            return;

        if (IsLayerExist())
        {
            if (layerList[GetLastLayerIndex()].GetComponent<FadeControl>().IsFading)
            {
                return;
            }
        }
        if (IsSameLayerExist(_gameObjAdd))
        {
            RemoveLayer(_gameObjAdd);
        }
        AddLayer(_gameObjAdd);
        SetEventTargetForDeActiveSecondPanel();

        ChangeDepthBackShadeByUIPanel(layerList[0].GetComponent<UIPanel>().depth);
        ShowBackShadeFade();

        CheckLayerCountAndExecuteLobbyFucntionAtClosePanel();

        ExcuteBeforeEvent_Ani_Show();

        if (onFadeEffect)
        {
            FadeIn_LayerControl(layerList[GetLastLayerIndex()]);
        }
        else
        {
            layerList[GetLastLayerIndex()].GetComponent<FadeControl>().onFadeEffect = false;
            layerList[GetLastLayerIndex()].SetActive(true);
        }
    }

    /// <summary>
    /// GameObject 의 Panel Close 및 Lay 정보 삭제
    /// 1. Panel 에서 MainPanel 의 DefaultSetting 이 화면에 나오는 경우
    /// 라면 Close 하지 않고 Return
    /// </summary>
    public void CloseLastPanel()
    {
        if (!IsLayerExist())
        {
            return;
        }

        if (layerList[GetLastLayerIndex()].GetComponent<FadeControl>().IsFading)
        {
            return;
        }

        if (onFadeEffect)
        {
            FadeOut_LayerControl(layerList[GetLastLayerIndex()]);
        }
        else
        {
            layerList[GetLastLayerIndex()].GetComponent<FadeControl>().onFadeEffect = false;
            layerList[GetLastLayerIndex()].SetActive(false);
        }

        ExcuteBeforeEvent_Ani_Close();
        CheckExceptionEventWhenCloseLastPanel(layerList[GetLastLayerIndex()]);

        RemoveLayerLastIndex();
        CheckLayerCountAndExecuteLobbyFucntionAtClosePanel();
        CheckBackShade(false);
        ShowLastLayerOfSecondPanel();
    }
    public void CloseLastPanelAndForceBackShade()
    {
        if (!IsLayerExist())
        {
            return;
        }
        if (layerList[GetLastLayerIndex()].GetComponent<FadeControl>().IsFading)
        {
            return;
        }

        if (onFadeEffect)
        {
            FadeOut_LayerControl(layerList[GetLastLayerIndex()]);
        }
        else
        {
            layerList[GetLastLayerIndex()].GetComponent<FadeControl>().onFadeEffect = false;
            layerList[GetLastLayerIndex()].SetActive(false);
        }

        ExcuteBeforeEvent_Ani_Close();
        CheckExceptionEventWhenCloseLastPanel(layerList[GetLastLayerIndex()]);

        RemoveLayerLastIndex();
        CheckLayerCountAndExecuteLobbyFucntionAtClosePanel();
        ShowLastLayerOfSecondPanel();
    }

    /// <summary>
    /// 마지막 레이어의 2번째 패널 Show
    /// </summary>
    private void ShowLastLayerOfSecondPanel()
    {
        if (IsLayerExist())
        {
            layerList[GetLastLayerIndex()].GetComponent<FadeControl>().onFadeEffect = false;
            layerList[GetLastLayerIndex()].SetActive(true);
        }
    }
    #endregion

    #region Last Two Panel Deactive Fade Function

    /// <summary>
    /// 가장 최신 Layer 의 2번째 Panel 정보 수정
    /// Panel_Select_Character 나 Lobby_Next_Help_Line 또는 Widget 를 붙이는 경우
    /// Widget 의 최상위 정보를 가지는 UIPanel 이 2번째 Panel 이기 때문에 중첩현상이 발생한다.
    /// 이를 막기 위한 Function 이다.
    /// </summary>
    private void  SetEventTargetForDeActiveSecondPanel()
    {        
        if (IsLayerExistOverOne())
        {
            if (onFadeEffect)
            {
                CheckHaveFadeControlComponent(layerList[GetLastLayerIndex()]);
                layerList[GetLastLayerIndex()].GetComponent<FadeControl>().Event_Target_Class_Fade_In = Instance;
                layerList[GetLastLayerIndex()].GetComponent<FadeControl>().Method_Onfinished_Fade_In = DEACTIVE_SECOND_PANEL_METHOD;
            }
            else
            {
                DeActiveSecondPanel();
            }
        }
    }

    /// <summary>
    /// 2번째 Panel 이 Deactive 되며 Fade 작업이 끝나는 경우 Callback 함수
    /// </summary>
    private void  DeActiveSecondPanel()
    {        
        if (onFadeEffect)
        {
            CheckHaveFadeControlComponent(layerList[GetLastLayerIndex()]);
            layerList[GetLastLayerIndex()].GetComponent<FadeControl>().ClearEventList();
            layerList[GetLastLayerIndex()].GetComponent<FadeControl>().Event_Target_Class_Fade_In = layerList[GetLastLayerIndex()].GetComponent<FadeControl>();
            layerList[GetLastLayerIndex()].GetComponent<FadeControl>().Method_Onfinished_Fade_In = RETURN_AFTER_FADE_IN_METHOD;
            if (IsLayerExistByIndex(GetLastLayerOfSecondIndex()))
            {
                layerList[GetLastLayerOfSecondIndex()].SetActive(false);
            }
        }
        else
        {
            if (IsLayerExistByIndex(GetLastLayerOfSecondIndex()))
            {
                layerList[GetLastLayerOfSecondIndex()].SetActive(false);
            }
        }
    }
    #endregion

    #region 계정 연동 패널 Show / Close 로직 처리 Function

    /// <summary>
    /// 모든 Panel Close
    /// 1.Highlayer -> lowlayer 로 삭제되기 때문에 Loop 돌려서 제일 높은 레이어 까지 삭제.
    /// fadeEffect 가 없는 케이스 때문에 무한루프 발생
    /// </summary>

    public void  CloseAllPanel()
    {
        if (!IsLayerExist())
            return;

        RemoveLayersExceptSelectedPanel(layerList[GetLastLayerIndex()]);
        StartCoroutine(WaitingPanelAppearAni(() => CloseLastPanel()));
    }

    /// <summary>
    /// Appearing Ani 가 끝난후 Lobby_BG 정보 수정을 위한 대기 Function
    /// </summary>
    /// <param name="onFinishCallBack"> Appearing Ani 가 끝난후 실행할 CallBack 함수 </param>
    /// <returns></returns>
    private IEnumerator WaitingPanelAppearAni(System.Action onFinishCallBack)
    {
        while (layerList[GetLastLayerIndex()].GetComponent<FadeControl>().IsFading)
        {
            yield return new WaitForEndOfFrame();
        }
        if (onFinishCallBack != null)
            onFinishCallBack();
    }
    #endregion

    #region Fade In & Out Effect Function

    /// <summary>
    /// 해당 게임 객체가 Fade Out 되면서 뒤로 Adata Ani 되는 효과
    /// </summary>
    /// <param name="_gameObj"></param>
    /// <param name="isNeedOpenAni"></param>
    private void  FadeOut_LayerControl(GameObject _gameObj, bool isNeedOpenAni = true)
    {
        CheckHaveFadeControlComponent(_gameObj);
        _gameObj.GetComponent<FadeControl>().onFadeEffect = true;
        _gameObj.GetComponent<FadeControl>().FadeOut();

        if (isNeedOpenAni)
        {
            if (_gameObj.GetComponent<Lobby_Panel_Parent>())
            {
                if (_gameObj.GetComponent<Lobby_Panel_Parent>().isNeedAppearAni)
                {
                    PlayAni_Layer_Out(_gameObj.transform);
                }
            }
            else
            {
                PlayAni_Layer_Out(_gameObj.transform);
            }
        }
    }

    /// <summary>
    /// 해당 게임 객체가 Fade In 되면서 앞으로 Appaer Ani 되는 효과
    /// </summary>
    /// <param name="_gameObj"></param>
    /// <param name="isNeedOpenAni"></param>
    public void  FadeIn_LayerControl(GameObject _gameObj,bool isNeedOpenAni = true)
    {
        CheckHaveFadeControlComponent(_gameObj);
        _gameObj.GetComponent<FadeControl>().onFadeEffect = true;
        if (isNeedOpenAni)
        {
            if (_gameObj.GetComponent<Lobby_Panel_Parent>())
            {
                if (_gameObj.GetComponent<Lobby_Panel_Parent>().isNeedAppearAni)
                {
                    PlayAni_Layer_In(_gameObj.transform);
                }
            }
            else
            {
                PlayAni_Layer_In(_gameObj.transform);
            }
        }
        _gameObj.SetActive(true);
    }
    #endregion

    #region Back Shdae Manage Function

    /// <summary>
    /// Layer 의 Depth 를 체크하여 배경 그림자 움직인다. -> Show Panel need
    /// </summary>
    /// <param name="IsShowPanel"></param>
    private void  CheckBackShade(bool IsShowPanel)
    {
        if (IsShowPanel)
        {
            ChangeDepthBackShadeByUIPanel(layerList[GetLastLayerIndex()].GetComponent<UIPanel>().depth);

            if (IsLayerFistCreate())
            {
                ShowBackShadeFade();
            }
        }
        else
        {
            if (!IsLayerExist())
            {
                CloseBackShadeFade();
            }
            else
            {
                ChangeDepthBackShadeByUIPanel(layerList[GetLastLayerIndex()].GetComponent<UIPanel>().depth);
            }

        }
    }

    /// <summary>
    /// 현재 층의 Depth 보다 BACK_SHADE_BASE_DEPTH 만큼 아래인
    /// 배경 그림자 Depth 조절
    /// </summary>
    /// <param name="_depth"></param>
    private void  ChangeDepthBackShadeByUIPanel(int _depth)
    {
        panelBackShade.GetComponent<UIPanel>().depth = _depth - BACK_SHADE_BASE_DEPTH;
    }

    /// <summary>
    /// 배경 그림자 Show. 층이 1개 생기면 동작. Or 그림자가 꺼시 있는 상태에서 Show 호출.
    /// 물리적으로 안 움직이고 Color Fade 를 통해 처리
    /// </summary>
    private void  ShowBackShadeFade()
    {
        if (panelBackShade.activeSelf)
            return;

        FadeIn_LayerControl(panelBackShade,false);
    }

    /// <summary>
    /// 배경 그림자 Close.층이 0개 되면 동작
    /// 물리적으로 안 움직이고 Color Fade 를 통해 처리
    /// </summary>
    private void  CloseBackShadeFade()
    {
        if (!panelBackShade.activeSelf)
            return;
        FadeOut_LayerControl(panelBackShade,false);
    }
    #endregion

    #region Animation Function

    /// <summary>
    /// Play 팝업 In Animation : 열기
    /// </summary>
    public void PlayAni_Layer_In(Transform _transLayer)
    {
        DG.Tweening.ShortcutExtensions.DOKill(_transLayer);// Kill 후 새로 생성

         _transLayer.localRotation = Quaternion.Euler(0, 0, -30);//DG 옵션 기본 x
         _transLayer.localPosition = new Vector2(310, -645);
  
        _transLayer.DOLocalRotate(new Vector3(0, 0, 0), 0.5f);
        _transLayer.DOLocalMove(Vector3.zero, 0.5f).OnComplete(() => ExcuteOnfinished_Ani_Show());

    }

    public void PlayAni_Layer_Out(Transform _transLayer)
    {
        DG.Tweening.ShortcutExtensions.DOKill(_transLayer);// Kill 후 새로 생성
      
        _transLayer.DOLocalRotate(new Vector3(0, 0, 20), 0.5f);
        _transLayer.DOLocalMove(new Vector3(1265, 722), 0.5f).OnComplete(() => ExcuteOnfinished_Ani_Close());
    }

    #endregion

    #region OnClickEvent Setting Function

    /// <summary>
    /// BackShade Effect 를 끄기위해 Click 처리를 해주들 함수
    /// GameObject OnClick 에 붙여서 사용. GameObject Name 이
    /// "뭐시기(숫자)" 형태를 가지면 "뭐시기"만 떼서 대조하여 함수를 실행 시킨다.
    /// 이는 추후 GameObject 명을 치파만 처럼 변경하고 뒤에 숫자를 붙여서 구분하려는 의도가 들어가 있다.
    /// </summary>
    /// <param name="_gameObj"></param>
    private static Dictionary<string, int> clickMethodTable;
    private void  OnClickPanelBackShade(GameObject _gameObj)
    {
        string lastIndexString = StringUtil.GetLastIndexString(_gameObj.name);

        if (lastIndexString != null)
        {
            clickMethodTable = clickMethodTable ?? new Dictionary<string, int>(1) {
                {CLICK_METHOD_CALL_NAME, 0}
            };

            int num;
            if (clickMethodTable.TryGetValue(lastIndexString, out num))
            {
                switch (num)
                {
                    case 0:
                        if (panelBackShade.GetComponent<FadeControl>())
                        {
                            if (panelBackShade.GetComponent<FadeControl>().isFading)
                            {
                                return;
                            }
                        }
                        if (layerList.Count < 1)
                        {
                            FadeOut_LayerControl(panelBackShade,false);
                            break;
                        }
                        CloseLastPanel();
                        break;
                }
            }
        }
    }


    /// <summary>
    /// ClosePanel 시 Layer 가 0 또는 1개인 (메인에 도달하여 종료 직전이나 이미 객체가 없는) 경우
    /// </summary>
    public void CheckLayerCountAndExecuteLobbyFucntionAtClosePanel()
    {
        switch (layerList.Count)
        {
            case 0:
                MonoBehaviourInstance<Lobby_UIData_Refresher>.Instance.RefreshUIDataInMainEnterPicFrame();
                Lobby_Main.Instance.SetSpeechAniStatus(true);
                GlobalData.BackKeyStatusInScence = BackKeyStatus.QUIT;
                break;
            case 1:
                Lobby_Main.Instance.SetSpeechAniStatus(false);
                GlobalData.BackKeyStatusInScence = BackKeyStatus.CLOSE;
                break;
        }
    }

    /// <summary>
    /// Panel Same Code
    /// </summary>
    private static Dictionary<string, int> closingPanelEventTable;
    public void CheckExceptionEventWhenCloseLastPanel(GameObject _closingLastPanel)
    {
        string name = _closingLastPanel.name;
        if (name != null)
        {
            closingPanelEventTable = closingPanelEventTable ?? new Dictionary<string, int>(5) {
                {"Panel_WaitRoom", 0},
                {"Panel_Mail", 1},
                {"Panel_Tab_Character", 2},
                {"Panel_Dictionary_Item_Detail", 3},
                {"Panel_Select_Character", 4}
            };

            int num;
            if (closingPanelEventTable.TryGetValue(name, out num))
            {
                switch (num)
                {
                    case 0:
                        if (PlayModeExtension.IsQueueMatch(GlobalData.playMode)) {
                            Lobby_Main_BG.Instance.EndTearPaper(true);
                        } else {
                            Lobby_Main_BG.Instance.Return_ShowReady();
                        }
                        
                        break;
                    case 1:
                        MonoBehaviourInstance<Lobby_Request_Manager>.Instance.GetNewPostArrived();
                        break;
                    case 2:
                        if (!layerList.Contains(Lobby_Experiment_Scenario.Instance.gameObject))
                            break;
                        else
                        {
                            MonoBehaviourInstance<Lobby_Request_Manager>.Instance.GetCharacterRecordList(() =>
                            {
                                Lobby_Experiment_Scenario.Instance.RefreshCharacterSelect();
                                Lobby_Experiment_Scenario.Instance.gameObject.GetComponent<UIPanel>().depth = 1200;
                                CheckBackShade(true);
                                ChangeCallMethod("OnClickBack");
                            });                        
                        }                        
                        break;
                    case 3:
                        Lobby_Dictionary_Item_Detail.Instance.OnDisableTex();
                        break;
                    case 4:
                        Lobby_Select_Character.Instance.SetListByMastery(WeaponType.NONE);
                        break;
                }
            }
        }
    }
    #endregion
    #region CallBack and Execute Method

    /// <summary>
    /// Single Thread 로 방식으로 ShowPanel 하기 위해 Open Ani 가 끝나는 경우를 체크하여
    /// 예약된 콜백을 들어준다.
    /// </summary>
    public void ExcuteOnfinished_Ani_Show()
    {
        if(callbackOnfinished_Ani_Show != null)
        {
            callbackOnfinished_Ani_Show();
            callbackOnfinished_Ani_Show = null;
        }
    }

    /// <summary>
    /// Single Thread 로 방식으로 ClosePanel 하기 위해 Close Ani 가 끝나는 경우를 체크하여
    /// 예약된 콜백을 들어준다.
    /// </summary>
    public void ExcuteOnfinished_Ani_Close()
    {
        if (callbackOnfinished_Ani_Close != null)
        {
            callbackOnfinished_Ani_Close();
            callbackOnfinished_Ani_Close = null;
        }
    }

    /// <summary>
    /// Popup.Show() 실행과 동시에 함수 실행하기 위해 작성.
    /// 문제 발생 시 DG 에 OnBegin 활용을 고려해 보아도 ㅇㅋ
    /// </summary>
    public void ExcuteBeforeEvent_Ani_Show()
    {
        if (callbackBeforeEvent_Ani_Show != null)
        {
            callbackBeforeEvent_Ani_Show();
            callbackBeforeEvent_Ani_Show = null;
        }
    }

    /// <summary>
    /// Popup.Close() 실행과 동시에 함수 실행
    /// </summary>
    public void ExcuteBeforeEvent_Ani_Close()
    {
        if (callbackBeforeEvent_Ani_Close != null)
        {
            callbackBeforeEvent_Ani_Close();
            callbackBeforeEvent_Ani_Close = null;
        }
    }
    #endregion

    public void ChangeCallMethod(string methodName = "")
    {
        UIButtonMessage buttonMessage = panelBackShade.transform.FindChild("Spr_Back_Shade").GetComponent<UIButtonMessage>();
        if (methodName != string.Empty)
        {
            buttonMessage.functionName = methodName;
        }
        else
        {
            buttonMessage.functionName = "OnClickPanelBackShade";
        }
    }

    public void OnClickBack()
    {   
        Lobby_Experiment_Scenario.Instance.OnClickBack();
    }
}
