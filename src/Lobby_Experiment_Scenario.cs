/*
 * Drives a lobby book panel that browses scenario text by menu (beginner, background, record,
 * FAQ), then by topic, then by two-page spreads, with a character index in front of the record
 * menu. Each opened layer (the panel itself, the character index, the topic list and the pages) is
 * pushed onto layerStack, and Close pops one at a time, so back navigation and the back-key state
 * follow that stack. Long lists are split into numbered dictionary pages, and the prev/next
 * arrows, swipes and the "n / m" label all page through whichever layer is visible. A second stack
 * holds the guide character's speech lines, and Close restores the previous line. Page images come
 * from the CDN through a coroutine, with a loading overlay and swipe input held off while each
 * download runs.
 */
#region

using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

#endregion

public class Lobby_Experiment_Scenario : Lobby_Panel_Parent
{
    #region Field

    /// <summary>
    /// Number of topic buttons shown per page of the topic list. DivideSelect splits titles into
    /// pages of this size.
    /// </summary>
    private const int MAX_SELECT_COUNT = 6;
    /// <summary>
    /// Contents per spread. Index 0 goes on the left page and index 1 on the right.
    /// </summary>
    private const int MAX_PAGE_COUNT = 2;
    /// <summary>
    /// Character entries per page of the character index.
    /// </summary>
    private const int MAX_CHAR_LIST_COUNT = 8;
    /// <summary>
    /// Static handle set through the Instance property. Callbacks such as OnJumpRecord reach the
    /// panel through it.
    /// </summary>
    private static Lobby_Experiment_Scenario instance;
    private GameObject menu;

    private UILabel menu_beginnerLb;
    private UILabel menu_backgroundLb;
    private UILabel menu_redordLb;
    private UILabel menu_faqLb;


    private GameObject book_common;
    private GameObject prev_button;
    private GameObject next_button;

    private UILabel book_number;
    private GameObject select;
    private UIGrid selects_grid;
    private int select_button_count;

    private List<GameObject> select_button;

    // 버튼별로 문자열 담을 Labels
    private List<UILabel> select_button_label;


    private GameObject character_index;
    private List<Lobby_Experiment_CharacterItem> character_items;

    private GameObject page;
    private Page page_L;
    private Page page_R;

    /// <summary>
    /// Opened layers, newest on top. OnOpen pushes the panel's own gameObject first, so it sits at
    /// the bottom, and Close uses it as the marker for the end of the stack.
    /// </summary>
    private Stack<GameObject> layerStack;
    /// <summary>
    /// Guide lines pushed by SetNadjaSpeech. Close pops one per layer but always keeps the last
    /// entry, so the main menu line survives.
    /// </summary>
    private Stack<string> speechStack;
    private UILabel nadjaSpeech;

    /// <summary>
    /// Topic titles keyed by page number (0-based), filled by DivideSelect.
    /// </summary>
    private Dictionary<int, List<string>> page_selectTitles;
    /// <summary>
    /// Content keys keyed by spread number, filled by DividePage.
    /// </summary>
    private Dictionary<int, List<string>> page_contents;
    /// <summary>
    /// Titles keyed by flat content index, so spread n uses entries 2n and 2n+1.
    /// </summary>
    private Dictionary<int, string> page_titles;
    /// <summary>
    /// Character data keyed by index page, filled by DivideCharList from LobbyResult.charDiaryList.
    /// </summary>
    private Dictionary<int, List<CharacterClassData>> character_List;

    /// <summary>
    /// Current and last page of the topic list, both 0-based. SetBookNumber adds 1 to each for
    /// display.
    /// </summary>
    private int current_book_number;
    private int max_book_number;

    private int current_char_number;
    private int max_char_number;

    private int current_page_number;
    private int max_page_number;

    private string select_menu;
    private string select_title;

    /// <summary>
    /// Filled by InitSelect and read by DivideSelect.
    /// </summary>
    private List<string> selectTitles; // result by Locale
    private List<string> selectContents; // result by Locale
    private int character_id;

    private GameObject currentLayer;
    public TouchGesture.GestureSettings gestureSetting;
    private TouchGesture touchGesture;
    /// <summary>
    /// Count of CDN image downloads still running. Each one has a LoadingOn that has not yet been
    /// matched by a LoadingOff.
    /// </summary>
    private int imageLoadingCount;

    #endregion

    #region Property

    public static Lobby_Experiment_Scenario Instance
    {
        get { return instance; }
        set { instance = value; }
    }

    #endregion

    /// <summary>
    /// One-time setup that must run before any other method here. It creates the stacks and
    /// dictionaries, finds the child layers by name and wires each topic button to OnSelectClick.
    /// It also subscribes DisableExperiment to the waiting-match button event and sets the
    /// localized menu labels and the first guide line.
    /// </summary>
    public void InitConnectObject()
    {
        Lobby_WaitingMatch.Instance.OnButtonDisable += DisableExperiment;

        layerStack = new Stack<GameObject>();
        speechStack = new Stack<string>();

        select_button = new List<GameObject>();
        select_button_label = new List<UILabel>();

        page_selectTitles = new Dictionary<int, List<string>>();
        page_contents = new Dictionary<int, List<string>>();
        character_List = new Dictionary<int, List<CharacterClassData>>();

        character_id = 0;

        menu = transform.FindChild("Main_Menu").gameObject;

        menu_beginnerLb = menu.transform.FindChild("Beginner").GetChild(0).GetComponent<UILabel>();
        menu_backgroundLb = menu.transform.FindChild("Background").GetChild(0).GetComponent<UILabel>();
        menu_redordLb = menu.transform.FindChild("Record").GetChild(0).GetComponent<UILabel>();
        menu_faqLb = menu.transform.FindChild("FAQ").GetChild(0).GetComponent<UILabel>();

        book_common = transform.FindChild("Common").gameObject;
        prev_button = book_common.transform.FindChild("Buttons").FindChild("Button_Prev").gameObject;
        next_button = book_common.transform.FindChild("Buttons").FindChild("Button_Next").gameObject;
        book_number = book_common.transform.FindChild("Number").GetComponent<UILabel>();

        select = transform.FindChild("Select").gameObject;

        selects_grid = select.transform.FindChild("Buttons_Grid").GetComponent<UIGrid>();
        // The number of topic buttons comes from the grid's children, not from MAX_SELECT_COUNT.
        // SetGrid uses this count as its page stride.
        select_button_count = selects_grid.transform.childCount;

        for (int i = 0; i < select_button_count; i++)
        {
            select_button.Add(selects_grid.transform.GetChild(i).gameObject);
        }

        // label refer
        for (int i = 0; i < select_button_count; i++)
        {
            select_button_label.Add(select_button[i].transform.GetChild(0).GetComponent<UILabel>());
        }

        // addMethod
        for (int i = 0; i < select_button_count; i++)
        {
            UIEventListener.Get(select_button[i]).onClick += OnSelectClick;
        }

        page = transform.FindChild("Pages").gameObject;


        character_index = transform.FindChild("Character_Index").gameObject;
        // The true argument also collects inactive items, so hidden slots are still part of the
        // list that SetList fills.
        character_items =
            character_index.transform.FindChild("Character_Grid").GetComponentsInChildren<Lobby_Experiment_CharacterItem
                >
                (true).ToList();

        nadjaSpeech = menu.transform.FindChild("Common/Character/Bubble/Content").GetComponent<UILabel>();

        // Pushes the bottom entry of speechStack. Close never pops below one entry, so this line
        // is restored when all layers are closed.
        SetNadjaSpeech("main_menu");

        page_L = null;
        page_R = null;

        menu_beginnerLb.text = LocalizationDB.ScenarioTitle(MenuType.BEGINNER.GetKey());
        menu_backgroundLb.text = LocalizationDB.ScenarioTitle(MenuType.BACKGROUND.GetKey());
        menu_redordLb.text = LocalizationDB.ScenarioTitle(MenuType.RECORD.GetKey());
        menu_faqLb.text = LocalizationDB.ScenarioTitle(MenuType.FAQ.GetKey());
    }

    /// <summary>
    /// Each enable starts a horizontal swipe watcher on a TouchGesture component, reusing an
    /// existing one or adding it once. A right swipe calls OnClickNext and a left swipe calls
    /// OnClickPrev, and both do nothing while the matching arrow is hidden.
    /// </summary>
    private void OnEnable()
    {
        gestureSetting.maxSwipeTime = 3.0f; //세밀하게 제스처를 확인 할때

        if (touchGesture == null)
        {
            if (gameObject.GetComponent<TouchGesture>() != null)
            {
                touchGesture = gameObject.GetComponent<TouchGesture>();
            }
            else
            {
                touchGesture = gameObject.AddComponent<TouchGesture>();
            }
        }

        StartCoroutine(touchGesture.CheckHorizontalSwipes(() =>
        {
            // Right
            OnClickNext();
        }, () =>
        {
            // Left
            OnClickPrev();
        }));
    }

    /// <summary>
    /// Unity stops this object's coroutines when it is deactivated, so pending image loads never
    /// reach their callback. This loop issues one LoadingOff for each load still counted and turns
    /// swipes back on, keeping the overlay balanced.
    /// </summary>
    private void OnDisable()
    {
        if (imageLoadingCount <= 0)
            return;

        for (; imageLoadingCount > 0; imageLoadingCount--)
        {
            Lobby_Request_Manager.Instance.LoadingOff();
        }
        touchGesture.SetEnabled(true);
    }

    #region Interface

    /// <summary>
    /// Pops every layer through OnClickClose, then clears the stack and the registered back-key
    /// method.
    /// </summary>
    public void ClosePanel()
    {
        OnClickClose();
        layerStack.Clear();
        LayerControl.Instance.ChangeCallMethod(string.Empty);
    }

    /// <summary>
    /// Rebuilds the character index pages from the latest diary list. Unlike InitList, it keeps
    /// current_char_number, so the user stays on the same index page.
    /// </summary>
    public void RefreshCharacterSelect()
    {
        InitViewArrow(LobbyResult.charDiaryList.Count, MAX_CHAR_LIST_COUNT);

        DivideCharList();

        if (character_List.Count == 0)
        {
            return;
        }

        SetList(character_List[current_char_number]);
        SetBookNumber(current_char_number, max_char_number);
    }

    /// <summary>
    /// Handler for the waiting-match event. It always shows or hides the help bubble. On cancel it
    /// also hides every sub-layer and empties the layer stack without popping the layers one by
    /// one.
    /// </summary>
    public void DisableExperiment(bool isButtonDisable, bool isCancel)
    {
        DisableHelpButton(isButtonDisable);

        if (isCancel)
        {
            AllLayerClose();
            layerStack.Clear();
            LayerControl.Instance.ChangeCallMethod(string.Empty);
        }
    }

    public void DisableHelpButton(bool isButtonDisable)
    {
        // The speech label's parent is the bubble, so the whole bubble is toggled.
        nadjaSpeech.transform.parent.gameObject.SetActive(!isButtonDisable);
    }

    private void AllLayerClose()
    {
        if (page.activeSelf)
            page.SetActive(false);
        if (character_index.activeSelf)
            character_index.SetActive(false);
        if (select.activeSelf)
            select.SetActive(false);
        if (book_common.activeSelf)
            book_common.SetActive(false);
    }

    /// <summary>
    /// Hides every sub-layer, then registers the panel with LayerControl and pushes the panel
    /// itself as the bottom of layerStack.
    /// </summary>
    public void OnOpen()
    {
        AllLayerClose();
        currentLayer = null;
        LayerControl.Instance.ShowPanel(gameObject);
        Open(gameObject);

        GlobalData.BackKeyStatusInScence = BackKeyStatus.CLOSE;
    }

    /// <summary>
    /// Fetches the record list first, and only then opens the panel straight onto the Record menu.
    /// </summary>
    public void OnJumpRecord()
    {
        Lobby_Request_Manager.Instance.GetCharacterRecordList(() =>
        {
            OnOpen();
            OnMenuClick(menu.transform.FindChild("Record").gameObject);
        });
    }

    /// <summary>
    /// Same as the overload above, then also opens one character's topic list on top. The panel
    /// depth is raised to 1200 before opening. The lookup uses characterNum - 1 as the index into
    /// charDiaryList, so that list must be ordered by character number starting at 1.
    /// </summary>
    public void OnJumpRecord(BlackSurvival.Model.Character selectChar)
    {
        Lobby_Request_Manager.Instance.GetCharacterRecordList(() =>
        {
            GetComponent<UIPanel>().depth = 1200;
            OnOpen();
            OnMenuClick(menu.transform.FindChild("Record").gameObject);

            Lobby_Request_Manager.Instance.GetSelectCharacterRecord(selectChar.CharData.characterNum, resultData =>
            {
                Instance.OnCharacterClick(selectChar.CharData,
                    LobbyResult.charDiaryList[selectChar.CharData.characterNum - 1].GetPercent());
            });
        });

        // This is set as soon as the request starts, without waiting for its callback.
        Lobby_Tab_Character.Instance.Tab_Char_Panel_Type = Lobby_Tab_Character.PanelCharacterTabType.STORY;
    }

    #endregion

    #region ButtonEvent

    /// <summary>
    /// The count is read once before the loop because each Close pops the stack. For example, with
    /// three layers, Close runs three times.
    /// </summary>
    public void OnClickClose()
    {
        for (int i = layerStack.Count, j = 0; j < i; j++)
        {
            Close(true);
        }
    }

    /// <summary>
    /// Only clears the back-key method and plays the close sound. No layer is popped here.
    /// </summary>
    public void GoCharacterTab()
    {
        LayerControl.Instance.ChangeCallMethod(string.Empty);
        SoundManager.Instance.PlaySoundFX(SoundFXType.UI_POPUP_CLOSE);
    }

    /// <summary>
    /// Releases the textures of both spread pages and clears them. It runs before each page turn
    /// and on back navigation.
    /// </summary>
    private void DeposeTex()
    {
        if (page_L != null)
        {
            if (page_L.texture != null)
            {
                page_L.DiposeTex();
            }
            page_L.Clear();
        }

        if (page_R != null)
        {
            if (page_R.texture != null)
            {
                page_R.DiposeTex();
            }
            page_R.Clear();
        }
    }

    /// <summary>
    /// Pops one layer, then drops the spread textures. The close sound plays only if layers remain
    /// below.
    /// </summary>
    public void OnClickBack()
    {
        Close();
        DeposeTex();
        if (layerStack.Count > 0)
        {
            SoundManager.Instance.PlaySoundFX(SoundFXType.UI_POPUP_CLOSE);
        }
    }

    /// <summary>
    /// Entry point for the four main menu buttons, matched by button name. Record goes to the
    /// character index, after the record list loads and the character list is requested if it is
    /// not cached. Any other menu opens its topic list straight away. In both cases the book frame
    /// is shown, a guide line keyed by the lower-cased button name is pushed, and the back key is
    /// routed to OnClickBack.
    /// </summary>
    public void OnMenuClick(GameObject go)
    {
        book_common.SetActive(true);

        // Resets the topic paging before the new list is built.
        current_book_number = 0;
        max_book_number = 0;

        if (go.name.Equals(MenuType.RECORD.GetString()))
        {
            Lobby_Request_Manager.Instance.GetCharacterRecordList(() =>
            {
                if (LobbyResult.charList == null)
                {
                    Lobby_Request_Manager.inst.LoadingOn();
                    Valvador.Http.HttpRequest req = Valvador.Http.HttpRequestFactory.Get(
                        ApiConstants.Url("/characters"), null);
                    RequestDelegate.request<CharacterApi.CharactersResult>(
                        req,
                        (err, res) =>
                        {
                            Lobby_Request_Manager.inst.LoadingOff();
                            if (err != null)
                            {
                                ArchLogger.Error(err.message);
                                return;
                            }
                            LobbyResult.charList = res.characters;
                            LobbyResult.UpdateCharacterRecoveringTimes();
                        }
                    );
                }
                ListOpen();
            });
        }
        else
        {
            GoSelect(go.name.ToLower(), null);
        }

        SetNadjaSpeech(go.name.ToLower());
        SoundManager.Instance.PlaySoundFX(SoundFXType.UI_POPUP_OPEN);
        LayerControl.Instance.ChangeCallMethod("OnClickBack");
    }

    /// <summary>
    /// The menu key is stored before InitSelect, because SetGrid reads it there to decide whether
    /// read-state greying applies.
    /// </summary>
    private void GoSelect(string name, CharacterClassData char_data)
    {
        SetSelectMenu(name);
        InitSelect(name, char_data);
        Open(select);
    }

    /// <summary>
    /// Opens the spread view for the clicked topic. The button's name holds its flat topic index
    /// (set in SetGrid), and InitPage converts it with Convert.ToInt32.
    /// </summary>
    private void OnSelectClick(GameObject go)
    {
        current_page_number = 0;
        max_page_number = 0;

        Open(page);

        UILabel title = go.transform.GetChild(0).GetComponent<UILabel>();

        // Stored before InitPage, whose record branch copies this title into page_titles.
        SetSelectTitle(title.text);

        InitPage(go.name);

        SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);

        if (GetSelectmenu().Equals(MenuType.BEGINNER.GetKey()))
        {
            SetNadjaSpeech("beginner_page");
        }
        else if (GetSelectmenu().Equals(MenuType.FAQ.GetKey()))
        {
            SetNadjaSpeech("faq_page");
        }
        else
        {
            SetNadjaSpeech("page");
        }
    }

    /// <summary>
    /// Opens a character's record topics. The guide line gets the character code and completion
    /// percent as format arguments.
    /// </summary>
    public void OnCharacterClick(CharacterClassData data, float percent)
    {
        GoSelect(MenuType.RECORD.GetKey(), data);
        SetNadjaSpeech("record_select", data.Code, percent);
        SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Every call pushes onto speechStack, so each opened layer should push exactly one line to
    /// keep Close's pops in step.
    /// </summary>
    private void SetNadjaSpeech(string key, params object[] param)
    {
        string dialog = LocalizationDB.NadjaSpeech(key, param);
        speechStack.Push(dialog);
        nadjaSpeech.text = dialog;
    }

    /// <summary>
    /// The layer is pushed even if it was already active, so opening it twice means it needs two
    /// Close calls.
    /// </summary>
    private void Open(GameObject layer)
    {
        if (!layer.activeSelf)
            layer.SetActive(true);
        layerStack.Push(layer);
    }

    private void ListOpen()
    {
        Open(character_index);
        InitList();
    }

    /// <summary>
    /// Pops the top layer and restores the state of the layer now showing. When a page view or
    /// character topic list is popped, the arrows and page label go back to the paging of the layer
    /// below. Popping the panel itself hands closing to LayerControl, and any other layer is simply
    /// hidden.
    /// </summary>
    private void Close(bool allClose = false)
    {
        if (layerStack.Count <= 0)
        {
            return;
        }

        currentLayer = layerStack.Pop();

        // Stack<T> enumerates from the top, so First() here is the layer just below the popped
        // one, the same element as Peek().
        if (currentLayer.Equals(page) && layerStack.First().gameObject.Equals(select))
        {
            SetArrowButton(current_book_number, max_book_number);
            SetBookNumber(current_book_number, max_book_number);
        }
        else if (currentLayer.Equals(select) && layerStack.First().gameObject.Equals(character_index))
        {
            SetArrowButton(current_char_number, max_char_number);
            SetBookNumber(current_char_number, max_char_number);
        }

        if (currentLayer.Equals(gameObject))
        {
            LayerControl.Instance.CloseLastPanel();
            LayerControl.Instance.ChangeCallMethod(string.Empty);
        }
        else
            currentLayer.SetActive(false);

        // Back at the panel layer, so no paged layer remains and the book frame with arrows and
        // number is hidden.
        if (layerStack.Count > 0 && layerStack.Peek().Equals(gameObject))
        {
            book_common.SetActive(false);
        }

        // With nothing left here, the back key closes the next LayerControl panel if any exist, or
        // quits otherwise.
        if (layerStack.Count <= 0)
        {
            if (LayerControl.inst.layerList.Count > 0)
                GlobalData.BackKeyStatusInScence = BackKeyStatus.CLOSE;
            else
                GlobalData.BackKeyStatusInScence = BackKeyStatus.QUIT;
        }

        string origin = string.Empty;

        // Keeps at least one line. For example, with three lines stacked, one pop shows the second
        // line.
        if (speechStack.Count > 1)
        {
            speechStack.Pop();
            origin = speechStack.Peek();
            nadjaSpeech.text = origin;
        }
    }


    /// <summary>
    /// Builds the character index from page 0. For example, 19 diary entries give three pages (8,
    /// 8, 3), max_char_number is 2, and the label shows "1 / 3".
    /// </summary>
    private void InitList()
    {
        current_char_number = 0;
        max_char_number = 0;

        InitViewArrow(LobbyResult.charDiaryList.Count, MAX_CHAR_LIST_COUNT);

        DivideCharList();

        if (character_List.Count == 0)
        {
            return;
        }

        SetList(character_List[0]);
        SetBookNumber(0, max_char_number);
    }

    /// <summary>
    /// Loads topic titles for a menu and shows the first page. Without character data, every
    /// localized title is used and the selected record is cleared. With character data, the titles
    /// come from the character's diary, and selectTitleCount limits how many are paged.
    /// </summary>
    private void InitSelect(string menu_name, CharacterClassData characterData)
    {
        int selectTitleCount = 0;

        selectTitles = new List<string>();

        selectTitles = LocalizationDB.GetScenerioSelect(menu_name);

        if (characterData == null)
        {
            SetCharacterID(0);
            LobbyResult.selectCharacterRecord = null;
        }
        else
        {
            object charName = characterData.Code;

            if (LobbyResult.selectCharacterRecord.characterDairy == null)
            {
                selectTitles = LocalizationDB.GetSelectCharacter(GetCharacterID(), 0, charName);
            }
            else
            {
                selectTitles = LocalizationDB.GetSelectCharacter(GetCharacterID(),
                    LobbyResult.selectCharacterRecord.characterDairy.Count,
                    charName);
                // Shows one entry per diary record plus one. For example, a diary of 3 gives 4
                // topics. If the diary is null, the count stays 0 and DivideSelect falls back to
                // the full title list.
                if (LobbyResult.selectCharacterRecord.characterDairy.Count > 0)
                    selectTitleCount += LobbyResult.selectCharacterRecord.characterDairy.Count;
                selectTitleCount++;
            }
        }

        InitViewArrow(selectTitleCount, MAX_SELECT_COUNT);

        DivideSelect(selectTitles, selectTitleCount);

        // With no titles, the grid keeps its old buttons and the page label is not updated.
        if (selectTitles.Count == 0)
        {
            return;
        }
        
        SetGrid(page_selectTitles[0]);
        SetBookNumber(0, max_book_number);
    }

    /// <summary>
    /// Loads the content keys for the chosen topic and shows the first spread. The record branch
    /// builds one empty title per content entry, then fills a single slot. Topic 0 gets the
    /// character's full name at index 1, topic 4 gets the selected title at index 1, and any other
    /// topic gets it at index 0.
    /// </summary>
    private void InitPage(object select_name)
    {
        selectContents = new List<string>();
        page_titles = new Dictionary<int, string>();

        int select = System.Convert.ToInt32(select_name);

        if (GetSelectmenu().Equals(MenuType.RECORD.GetKey()))
        {
            selectContents = LocalizationDB.SelectCharacterContents(GetCharacterID(), (RecordType) select);

            for (int i = 0; i < selectContents.Count; i++)
            {
                page_titles.Add(i, string.Empty);
            }

            if (select == 0)
            {
                CharacterClassData charData = GameDB.character.Find(GetCharacterID());
                page_titles[1] = charData.FullName;
            }
            else if (select == 4)
            {
                page_titles[1] = GetSlectTitle();
            }
            else
            {
                page_titles[0] = GetSlectTitle();
            }


            // Requests the character's record again with an empty callback. Nothing here waits on
            // the result.
            Lobby_Request_Manager.Instance.GetSelectCharacterRecord(GetCharacterID(), result => { });
        }
        else
        {
            selectContents = LocalizationDB.SelectScenarioContent(GetSelectmenu(), select_name);
            page_titles = LocalizationDB.PageTitles(GetSelectmenu(), select_name);
        }

        // 아무것도 없을 때....
        InitViewArrow(selectContents.Count, MAX_PAGE_COUNT);

        DividePage(selectContents);

        // An empty topic still resets both pages to cleared, content-only layouts through
        // SetPage(null).
        if (selectContents.Count == 0)
        {
            SetPage(null);
            return;
        }
        
        SetPage(page_contents[0]);
        SetBookNumber(0, max_page_number);
    }

    /// <summary>
    /// Shows only the next arrow when the list needs more than one page, and hides both arrows
    /// otherwise. For example, 14 items with a page size of 6 show next and hide prev. The
    /// rounded-up page count computed here does not affect the result. SetArrowButton later sets
    /// the arrows from the real page numbers.
    /// </summary>
    private void InitViewArrow(int List_count, int count)
    {
        if (List_count > count)
        {
            int value = List_count / count;

            if (List_count % count != 0)
            {
                value++;
            }

            prev_button.SetActive(false);
            next_button.SetActive(true);
        }
        else
        {
            prev_button.SetActive(false);
            next_button.SetActive(false);
        }
    }

    /// <summary>
    /// Both arguments are 0-based. For example, (1, 2) displays "2 / 3".
    /// </summary>
    private void SetBookNumber(int current_number, int max_number)
    {
        book_number.text = string.Format("{0} / {1}", current_number + 1, max_number + 1);
    }

    /// <summary>
    /// Splits titles into pages of MAX_SELECT_COUNT using i / 6. For example, 14 titles give pages
    /// 0 (0–5), 1 (6–11) and 2 (12–13), and max_book_number is 2. A positive limit pages only that
    /// many leading titles, and the last computed index becomes the last page, so an empty list
    /// leaves max_book_number at 0.
    /// </summary>
    private void DivideSelect(List<string> selects, int limit = 0)
    {
        int index = 0;

        int lim = 0;

        if (page_selectTitles.Count > 0)
        {
            page_selectTitles.Clear();
        }

        if (limit > 0)
        {
            lim = limit;
        }
        else
        {
            lim = selects.Count;
        }

        for (int i = 0; i < lim; i++)
        {
            index = i / MAX_SELECT_COUNT;

            if (!page_selectTitles.ContainsKey(index))
            {
                page_selectTitles[index] = new List<string>();
            }

            page_selectTitles[index].Add(selects[i]);
        }

        max_book_number = index;
    }

    /// <summary>
    /// Same paging with two entries per spread. For example, 5 contents give spreads {0,1}, {2,3}
    /// and {4}, and max_page_number is 2.
    /// </summary>
    private void DividePage(List<string> pages)
    {
        int index = 0;

        if (page_contents.Count > 0)
        {
            page_contents.Clear();
        }

        for (int i = 0; i < pages.Count; i++)
        {
            index = i / MAX_PAGE_COUNT;

            if (!page_contents.ContainsKey(index))
            {
                page_contents[index] = new List<string>();
            }

            page_contents[index].Add(pages[i]);
        }

        max_page_number = index;
    }

    /// <summary>
    /// Pages the character diary list 8 at a time, copying each entry's CharData.
    /// </summary>
    private void DivideCharList()
    {
        int index = 0;

        if (character_List.Count > 0)
        {
            character_List.Clear();
        }

        for (int i = 0; i < LobbyResult.charDiaryList.Count; i++)
        {
            index = i / MAX_CHAR_LIST_COUNT;

            if (!character_List.ContainsKey(index))
            {
                character_List[index] = new List<CharacterClassData>();
            }

            character_List[index].Add(LobbyResult.charDiaryList[i].CharData);
        }

        max_char_number = index;
    }

    /// <summary>
    /// Fills the topic buttons from one page of titles. Extra buttons are hidden. Each shown button
    /// is renamed to its flat index, i + page × button count. For example, with 6 buttons, slot 2
    /// on page 1 becomes "8", which OnSelectClick later parses. That name matches DivideSelect's
    /// paging only when the button count equals MAX_SELECT_COUNT.
    /// </summary>
    private void SetGrid(List<string> result)
    {
        if (result == null || result.Count == 0)
        {
            ArchLogger.Error("Titles is Null");
            return;
        }

        if (result.Count > MAX_SELECT_COUNT)
        {
            ArchLogger.Error("페이지를 잘못 나눴습니다.");
        }

        int i;
        for (i = 0; i < select_button_label.Count; i++)
        {
            if (i >= result.Count)
            {
                select_button[i].SetActive(false);
            }
            else
            {
                select_button[i].SetActive(true);
                select_button[i].name = string.Format("{0}", i + current_book_number * select_button_label.Count);
                select_button_label[i].text = result[i];
                // The grey state is reset on every refill, because buttons are reused across pages
                // and menus.
                SelectButtonGrayScale(select_button[i], false);
            }
        }

        SetArrowButton(current_book_number, max_book_number);

        // Pages with fewer than two titles skip the read-state pass, and so does any menu other
        // than Record.
        if (result.Count < 2)
        {
            return;
        }

        if (!GetSelectmenu().Equals(MenuType.RECORD.GetKey()))
        {
            return;
        }
        else
        {
            if (LobbyResult.selectCharacterRecord.GetSelectList() == null)
            {
                return;
            }
            var readList = LobbyResult.selectCharacterRecord.GetSelectList();

            // Same flat-index offset as the button names, so readList[i + offset] belongs to the
            // title in slot i.
            int offset = current_book_number * select_button_label.Count;
            for (i = 0; i < select_button_label.Count && i + offset < readList.Count; i++)
            {
                // An unread entry is greyed and its collider disabled. If the record has an
                // alternate string for it, that string replaces the label text.
                SelectButtonGrayScale(select_button[i], !readList[i + offset]);

                if (!readList[i + offset])
                {
                    string text = LobbyResult.selectCharacterRecord.GetString(i + offset);

                    if (string.IsNullOrEmpty(text))
                        continue;

                    select_button_label[i].text = text;
                }
            }

        }
    }

    /// <summary>
    /// Builds a rectangle at a grid cell of the given width and height. For example, (1, 2, 200,
    /// 100) gives x 200 and y 200.
    /// </summary>
    public Rect GetRectPos(int raw, int column, float _width = 0, float _height = 0)
    {
        return new Rect(_width * raw, _height * column, _width, _height);
    }

    /// <summary>
    /// In debug builds, while the topic list is visible, this draws a button that removes the grey
    /// from every topic button.
    /// </summary>
    private void OnGUI()
    {
        if (Debug.isDebugBuild)
        {
            if (select.activeSelf)
            {
                if (GUI.Button(GetRectPos(0, 0, 200, 100), "Buttons_ON"))
                {
                    for (int i = 0; i < select_button.Count; i++)
                    {
                        SelectButtonGrayScale(select_button[i], false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Greying also disables the BoxCollider, so a greyed topic cannot be clicked. Un-greying turns
    /// it back on.
    /// </summary>
    private void SelectButtonGrayScale(GameObject button, bool isTrue)
    {
        BoxCollider collider = button.GetComponent<BoxCollider>();
        collider.enabled = !isTrue;

        UISprite[] sprites = button.GetComponentsInChildren<UISprite>();

        foreach (UISprite sprite in sprites)
        {
            sprite.GrayScale(isTrue);
        }
    }

    /// <summary>
    /// Shows one spread. The left page gets content 0 and the right page content 1, each first set
    /// up as an image layout. The final layout and text are applied only in the LoadImage callback,
    /// once the texture (or null) is available. A spread with a single entry clears the right page
    /// instead.
    /// </summary>
    private void SetPage(List<string> result)
    {
        if (page_L == null)
        {
            page_L = new Page();
        }
        if (page_R == null)
        {
            page_R = new Page();
        }

        if (result == null || result.Count <= 0)
        {
            ArchLogger.Error("Page Content is Null");
            page_L.Init(page, PageType.LEFT, PageStyleType.OnlyContent);
            page_L.Clear();
            page_R.Init(page, PageType.RIGHT, PageStyleType.OnlyContent);
            page_R.Clear();
            return;
        }

        if (result.Count > MAX_PAGE_COUNT)
        {
            ArchLogger.Error("페이지를 잘못 나눴습니다.");
        }

        SetArrowButton(current_page_number, max_page_number);


        page_L.Init(page, PageType.LEFT, PageStyleType.Image);

        LoadImage(result[0], page_L, tex =>
        {
            PageStyleType getType;
            if (page_titles.Count > 0)
            {
                // page_titles is indexed by flat content index. For example, spread 1 reads titles
                // 2 (left) and 3 (right). The title is stored, so Update receives it through
                // GetSlectTitle.
                getType = GetStyleType(result[0], page_titles[2*current_page_number]);
                SetSelectTitle(page_titles[2*current_page_number]);
            }
            else
            {
                getType = GetStyleType(result[0], string.Empty);
            }

            page_L.Init(page, PageType.LEFT, getType);
            page_L.Update(GetSlectTitle(), result[0], GetCharacterID());
            page_L.ChangePic(result[0], tex);
        });

        if (result.Count <= 1)
        {
            page_R.Init(page, PageType.RIGHT, PageStyleType.OnlyContent);
            page_R.Clear();
            return;
        }

        page_R.Init(page, PageType.RIGHT, PageStyleType.Image);

        LoadImage(result[1], page_R, tex =>
        {
            PageStyleType getType;
            if (page_titles.Count > 0)
            {
                getType = GetStyleType(result[1], page_titles[2*current_page_number + 1]);
                SetSelectTitle(page_titles[2*current_page_number + 1]);
            }
            else
            {
                getType = GetStyleType(result[1], string.Empty);
            }
            page_R.Init(page, PageType.RIGHT, getType);
            page_R.Update(GetSlectTitle(), result[1], GetCharacterID());
            page_R.ChangePic(result[1], tex);
        });
    }

    /// <summary>
    /// Picks a layout from the content key. Keys for CDN images and "profile_0" use the image
    /// layout. Keys with a non-empty title or an underscore use the full layout. Anything else is
    /// content-only, which is the result for every menu, Record included.
    /// </summary>
    private PageStyleType GetStyleType(string result, string title)
    {
        string[] split = result.Split('_');

        if (result.Contains("exp_background") || result.Contains("Lobby_Scenario_Nadja_Rulebook_Pic")
            || result.Contains("Interview_"))
        {
            return PageStyleType.Image;
        }
        else if (result.Equals("profile_0"))
        {
            return PageStyleType.Image;
        }
        else if (title != string.Empty)
        {
            return PageStyleType.Full;
        }
        else if (split.Length > 1)
        {
            return PageStyleType.Full;
        }
        else
        {
            switch (GetSelectmenu())
            {
                case "Record":
                    return PageStyleType.OnlyContent;

                default:
                    return PageStyleType.OnlyContent;
            }
        }
    }


    /// <summary>
    /// Fills the eight index slots. Slots beyond the page's count are marked empty, and each filled
    /// slot reads charDiaryList at i + 8 × page, so slot 3 on page 1 shows entry 11. The items are
    /// given diary entries, not the CharacterClassData list passed in, which is used only for its
    /// count.
    /// </summary>
    private void SetList(List<CharacterClassData> result)
    {
        if (result == null || result.Count == 0)
        {
            ArchLogger.Error("CharacterList is Null");
            return;
        }

        if (result.Count > MAX_CHAR_LIST_COUNT)
        {
            ArchLogger.Error("페이지를 잘못 나눴습니다.");
        }

        for (int i = 0; i < character_items.Count; i++)
        {
            if (i >= result.Count)
            {
                character_items[i].IsEmptyItem(true);
            }
            else
            {
                if (!character_items[i].gameObject.activeSelf)
                {
                    character_items[i].IsEmptyItem(false);
                }

                character_items[i].Init(LobbyResult.charDiaryList[i + character_items.Count*current_char_number]);
            }
        }

        SetArrowButton(current_char_number, max_char_number);
    }

    /// <summary>
    /// Arrow visibility from 0-based page numbers. A single page hides both arrows, the first page
    /// shows only next, the last page shows only prev, and any page in between shows both.
    /// </summary>
    private void SetArrowButton(int current, int max)
    {
        if (max == 0)
        {
            next_button.SetActive(false);
            prev_button.SetActive(false);
        }
        else if (current == 0)
        {
            next_button.SetActive(true);
            prev_button.SetActive(false);
        }
        else if (current == max)
        {
            next_button.SetActive(false);
            prev_button.SetActive(true);
        }
        else
        {
            next_button.SetActive(true);
            prev_button.SetActive(true);
        }
    }

    /// <summary>
    /// Moves back one page on the visible paged layer. Pages are checked first, then the character
    /// index, then the topic list, because these layers stack in that order and the upper one is
    /// the one showing. The hidden-arrow guard keeps the page number from going below 0, including
    /// for swipes.
    /// </summary>
    public void OnClickPrev()
    {
        if (!prev_button.activeSelf)
            return;

        if (page.activeSelf)
        {
            // Textures from the current spread are released before the next one loads.
            DeposeTex();

            current_page_number--;
            SetPage(page_contents[current_page_number]);
            SetBookNumber(current_page_number, max_page_number);
        }
        else if (character_index.activeSelf)
        {
            current_char_number--;
            SetList(character_List[current_char_number]);
            SetBookNumber(current_char_number, max_char_number);
        }
        else if (select.activeSelf)
        {
            current_book_number--;
            SetGrid(page_selectTitles[current_book_number]);
            SetBookNumber(current_book_number, max_book_number);
        }
        else
        {
            return;
        }

        SoundManager.Instance.PlaySoundFX(SoundFXType.UI_POPUP_OPEN);
    }

    /// <summary>
    /// Mirror of OnClickPrev. The hidden next arrow stops the page number from passing the last
    /// page.
    /// </summary>
    public void OnClickNext()
    {
        if (!next_button.activeSelf)
            return;

        if (page.activeSelf)
        {
            DeposeTex();
            current_page_number++;
            SetPage(page_contents[current_page_number]);
            SetBookNumber(current_page_number, max_page_number);
        }
        else if (character_index.activeSelf)
        {
            current_char_number++;
            SetList(character_List[current_char_number]);
            SetBookNumber(current_char_number, max_char_number);
        }
        else if (select.activeSelf)
        {
            current_book_number++;
            SetGrid(page_selectTitles[current_book_number]);
            SetBookNumber(current_book_number, max_book_number);
        }
        else
        {
            return;
        }

        SoundManager.Instance.PlaySoundFX(SoundFXType.UI_POPUP_OPEN);
    }

    #region ImageSet

    public void SetSelectMenu(string menu)
    {
        select_menu = menu;
    }

    public string GetSelectmenu()
    {
        return select_menu;
    }

    public void SetSelectTitle(string title)
    {
        select_title = title;
    }

    public string GetSlectTitle()
    {
        return select_title;
    }

    public void SetCharacterID(int character_id = 0)
    {
        this.character_id = character_id;
    }

    public int GetCharacterID()
    {
        return character_id;
    }

    /// <summary>
    /// Fetches a page image only for the three known key kinds, each with its own CDN folder.
    /// Rulebook pictures also use a language sub-folder. An empty key or any other key calls back
    /// with null at once, before returning. A fetch shows the loading overlay, disables swipes and
    /// counts the load, and the completion callback reverses all three, so a page cannot be turned
    /// mid-download.
    /// </summary>
    public void LoadImage(string path, Page page, System.Action<Texture2D> callback)
    {
        if (path == string.Empty)
        {
            callback(null);
            return;
        }

        if (!path.Contains("exp_background") && !path.Contains("Lobby_Scenario_Nadja_Rulebook_Pic")
            && !path.Contains("Interview_"))
        {
            callback(null);
            return;
        }

        string url = string.Empty;

        if (path.Contains("Lobby_Scenario_Nadja_Rulebook_Pic"))
        {
            url = string.Format("{0}/ExperimentRecord/RuleBook/{1}/{2}.png", ApiConstants.url_CDN,
                LocalizationDB.language, path);
        }
        else if (path.Contains("Interview_"))
        {
            url = string.Format("{0}/ExperimentRecord/ArtWork/{1}.png", ApiConstants.url_CDN,
                path);
        }
        else
        {
            url = string.Format("{0}/ExperimentRecord/{1}.png", ApiConstants.url_CDN, path);
        }

        Lobby_Request_Manager.Instance.LoadingOn();
        touchGesture.SetEnabled(false);
        imageLoadingCount++;

        StartCoroutine(LoadTexutureImage(url, page, tex =>
        {
            imageLoadingCount--;
            callback(tex);
            Lobby_Request_Manager.Instance.LoadingOff();
            touchGesture.SetEnabled(true);
        }));
    }

    #endregion

    /// <summary>
    /// Downloads with WWW and hands back the texture, or null on any error. The using block
    /// disposes the request after the callback returns.
    /// </summary>
    private IEnumerator LoadTexutureImage(string path, Page page, System.Action<Texture2D> callback)
    {
        using (WWW wwwTex = new WWW(path))
        {
            yield return wwwTex;

            if (wwwTex.error != null)
            {
                callback(null);
            }
            else
            {
                callback(wwwTex.texture);
            }
        }
    }
}
#endregion
