/*
 * Builds the in-game list of other players from Ingame.inst.game.allEnemyInfomation. The panel
 * owns nine pre-placed rows, each wrapped in an AliveListItem that binds its NGUI sprites and
 * labels once and then shows one enemy's name, level, portrait, last meeting, watchword or last
 * words, kill count, six equipment slots and mute state. AutoUpdateUI runs on init, on open and on
 * every OnEnemyUpdated event while the panel is active, sorting enemies and filling rows in that
 * order. Clicking an equipment slot opens a placed tooltip that closes after three seconds, on a
 * second click of the same slot, or when the panel closes. The mute button sends a toggle request
 * through Ingame_Socket.
 */
using UnityEngine;
using BlackSurvival;
using BlackSurvival.Model;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Collections;
using System.Text;

public class Ingame_AliveList : Ingame_Panel<Ingame_AliveList>
{
       /// <summary>
       /// One row of the list. Because this is a struct, the panel calls its methods directly on
       /// UserListInfo[i], so writes to ItemCode, MeetTime and ShowMap stay in the array element; a
       /// copy held in a local variable would update only that copy.
       /// </summary>
       public struct AliveListItem
       {
              private GameObject Parent;

             private UISprite BackGround_Line_01;
             private UISprite BackGround_Line_02;
             private UISprite BackGround_Line_03;

              private UISprite Img;
              private UISprite Img_BG;
              private UISprite DeadImg;

              private UILabel KillCount;
              private UILabel UserComment;
              private UILabel UserLevel;
              private UILabel UserName;
              private UILabel lbLastTime;


              private GameObject NotYet;

              /// <summary>
              /// Item code shown in each of the six slots, indexed weapon, head, chest, arm, leg,
              /// trinket as SetEquipInfo fills them; 0 means empty. ChangeItemTexture compares
              /// against it to skip reloading an unchanged icon.
              /// </summary>
              private int[] ItemCode;
              /// <summary>
              /// Scratch value for the item code being placed; it holds no state between calls.
              /// </summary>
              private int TempItem;
              private UITexture[] ItemList;

              private GameObject[] ObjItem;
              string ShowMap;
              /// <summary>
              /// Time of the last SetInfo call, or null before any; UpdateTime measures elapsed
              /// time from this, not from the enemy's own encounter time.
              /// </summary>
              System.DateTime? MeetTime;

              private string szComment;
              private string szDeadWord;
              /// <summary>
              /// Reused by SetLabelComment so each refresh clears and refills one buffer.
              /// </summary>
              private StringBuilder szStringBuilder;

              private UISprite muteButton;
              private UISprite muteIcon;
              private UISprite potentialIcon;

              /// <summary>
              /// Binds every widget by a fixed child name. Transform.FindChild returns null for a
              /// missing child, so a renamed child makes the GetComponent call on that line throw
              /// NullReferenceException.
              /// </summary>
              public AliveListItem(Transform pParent)
              {
                     Parent = pParent.gameObject;
                     
                     BackGround_Line_01 = pParent.FindChild("Spr_TopBG_01").GetComponent<UISprite>();
                     BackGround_Line_02 = pParent.FindChild("Spr_TopBG_02").GetComponent<UISprite>();
                     BackGround_Line_03 = pParent.FindChild("Spr_TopBG_03").GetComponent<UISprite>();
                     
                     Img = pParent.FindChild("Spr_CharProfile").GetComponent<UISprite>();
                     Img_BG = pParent.transform.FindChild("Spr_CharProfileBG").GetComponent<UISprite>();
                     DeadImg = pParent.FindChild("Spr_DeadMark").GetComponent<UISprite>();
                     
                     KillCount = pParent.FindChild("Label_KillCount").GetComponent<UILabel>();
                     UserComment = pParent.FindChild("Label_Comment").GetComponent<UILabel>();
                     UserLevel = pParent.FindChild("Label_Level").GetComponent<UILabel>();
                     UserName = pParent.FindChild("Label_Name").GetComponent<UILabel>();
                     lbLastTime = pParent.FindChild("Label_Time").GetComponent<UILabel>();

                     muteIcon = pParent.transform.FindChild("Mute_Icon").GetComponent<UISprite>();
                     // The mute button is found under the mute icon, not under the row root.
                     muteButton = muteIcon.transform.FindChild("Mute_Button").GetComponent<UISprite>();

                     potentialIcon = GameUtil.Bind<UISprite>(pParent, "PotentialIcon");
                     
                     NotYet = pParent.FindChild("NotYet").gameObject;
                     
                     szComment = string.Empty;
                     szDeadWord = string.Empty;
                     ShowMap = string.Empty;
                     MeetTime = null;
                     
                    ItemCode = new int[6];
                         ObjItem = new GameObject[6];
                    ItemList = new UITexture[6];
                    // Slot objects are named Item_01 to Item_06; OnClickEquipItem later turns that
                    // suffix back into a zero-based slot index.
                    for (int i = 0; i < 6; ++i)
                    {
                        string pLine = string.Format("Item_{0:00}", i + 1);
                             ObjItem[i] = pParent.FindChild(pLine).gameObject;
                             // Sends each slot button's UIButtonMessage to the panel's GameObject,
                             // so all rows share one click handler.
                             ObjItem[i].GetComponent<UIButtonMessage>().target = Ingame_AliveList.inst.gameObject;
                             ItemList[i] = pParent.FindChild(pLine).FindChild("Tx_Icon").GetComponent<UITexture>();
                             ItemList[i].mainTexture = null;
                             ItemCode[i] = 0;
                    }
                    TempItem = 0;
                    szStringBuilder = new StringBuilder();
              }

              public GameObject GetParent()
              {
                  return Parent;
              }

              /// <summary>
              /// Resets the dead mark, portrait and text colors to their default look before a row
              /// is refilled.
              /// </summary>
              public void initInfo()
              {
                  DeadImg.gameObject.SetActive(false);
                  Img.spriteName = "Pic001";
                  Img.color = GlobalConfig.color32_AliveList_Init;

                  UserName.color = GlobalConfig.color32_AliveList_Init;
                  UserLevel.color = GlobalConfig.color32_AliveList_Init;
                  UserComment.color = GlobalConfig.color32_AliveList_Init;
                  KillCount.color = GlobalConfig.color32_AliveList_Init;
                  lbLastTime.color = GlobalConfig.color32_AliveList_Init;
              }

              /// <summary>
              /// Fills the row from one enemy record; a null record leaves the row as it was. The
              /// order matters: SetAliveList runs after the meet label is set so a dead row can
              /// blank it, and SetEquipInfo runs last so its NotYet state wins over SetAliveList's.
              /// </summary>
              public void SetInfo(EnemyInfomation pInfo)
              {
                  if (pInfo == null)
                    return;
                  
                  initInfo();

                  SetName(pInfo.userNickname);
                  SetLevel(pInfo.FieldCharacterLevel);
                  SetAliveImg(pInfo.activeCharacterSkinType);
                  FieldTypeData field = GameDB.fieldType.Find(pInfo.lastEncounteredFieldType);
                  // ShowMap keeps the area name so UpdateTime can rebuild the label without the
                  // enemy record.
                  ShowMap = field.Name;
                  SetLabelMeetInfo(pInfo.GetLastTime(), ShowMap);
                  // Both texts are only stored here; SetAliveList, via SetLabelComment, picks one
                  // to display.
                  szComment = pInfo.userWatchword;
                  szDeadWord = pInfo.userLastword;
                  SetAliveList(pInfo.Dead);
                  SetLabelKillNum(pInfo.characterKillCount);
                  SetEquipInfo(pInfo.equipments);

                       // Stamped after the label is drawn from GetLastTime, so later UpdateTime
                       // calls count from this refresh.
                       MeetTime = DateTime.Now;
                       SetMuteButton(pInfo.mute);

                       potentialIcon.spriteName = pInfo.GetPotentialSprite();
                       // An empty sprite name from GetPotentialSprite falls back to a fixed
                       // default icon so the slot is never blank.
                       if (potentialIcon.spriteName == string.Empty)
                       {
                              potentialIcon.spriteName = "Ingame_Abil_Icon_Char_6001";
                       }
              }

              /// <summary>
              /// true means chat from this player is muted: the button turns gray, rotates 180
              /// degrees and the icon switches to its Off sprite; false restores identity rotation
              /// and the On sprite.
              /// </summary>
              public void SetMuteButton(bool isEnabled)
              {
                  muteButton.GrayScale(isEnabled);
                  if (isEnabled)
                  {
                         muteButton.transform.rotation = Quaternion.Euler(0, 0, 180);
                         muteIcon.spriteName = "Ingame_Chat_Icon_Off";
                  }
                  else
                  {
                      muteButton.transform.rotation = Quaternion.identity;
                      muteIcon.spriteName = "Ingame_Chat_Icon_On";
                  }
              }

              /// <summary>
              /// Returns the label text, which SetName set from userNickname; OnclickMute uses it
              /// to look the enemy up again.
              /// </summary>
              public string GetNickName()
              {
                  return UserName.text;
              }

              /// <summary>
              /// Clears only the textures; ItemCode keeps its values.
              /// </summary>
              public void UnloadAllAssets()
              {
                  for (int i = 0; i < 6; ++i)
                        {
                            if (ItemList[i] != null)
                                ItemList[i].mainTexture = null;
                        }
              }

              /// <summary>
              /// With no MeetTime, an empty area name makes SetLabelMeetInfo show the never-met
              /// text. Otherwise elapsed whole seconds are passed, e.g. 150 s since SetInfo gives
              /// the "2 minutes ago" form.
              /// </summary>
              public void UpdateTime()
              {
                     if (MeetTime == null)
                     {
                            SetLabelMeetInfo(0, string.Empty);
                     }
                     else
                     {
                            var span = DateTime.Now - MeetTime;
                            ArchLogger.Debug("Span :: " + span.Value.Seconds);
                            SetLabelMeetInfo((int)span.Value.TotalSeconds, ShowMap);
                     }
              }
               
              /// <summary>
              /// Switches the row between alive and dead looks. Dead rows gray out text, portrait
              /// and background lines, hide all six slots and the mute icon, clear the time label
              /// and show the last words. Alive rows restore the default colors and show slots,
              /// mute icon and watchword.
              /// </summary>
              public void SetAliveList(bool _Dead)
              {
                     if (_Dead)
                     {
                            NotYet.SetActive(false);
                        DeadImg.gameObject.SetActive(true);
                        UserName.color = GlobalConfig.color32_AliveList_1;
                        UserLevel.color = GlobalConfig.color32_AliveList_1;
                        UserComment.color = GlobalConfig.color32_AliveList_1;
                        KillCount.color = GlobalConfig.color32_AliveList_1;
                        lbLastTime.color = GlobalConfig.color32_AliveList_1;
                        Img.color = GlobalConfig.color32_AliveList_2;
                        Img_BG.color = GlobalConfig.color32_AliveList_2;
                        BackGround_Line_01.color = Color.gray;
                        BackGround_Line_02.color = Color.gray;
                        BackGround_Line_03.color = Color.gray;

                        for (int i = 0; i < 6; ++i)
                              {
                                   ObjItem[i].SetActive(false);
                              }

                              lbLastTime.text = string.Empty;
                              SetLabelComment(true);

                              muteIcon.gameObject.SetActive(false);

                              potentialIcon.color = Color.gray;
                              // The potential icon's first child is tinted along with it, so the
                              // prefab must keep a UISprite as child 0.
                              potentialIcon.transform.GetChild(0).GetComponent<UISprite>().color = Color.gray;
                     }
                     else
                     {
                        DeadImg.gameObject.SetActive(false);
                        UserName.color = GlobalConfig.color32_AliveList_Init;
                        UserLevel.color = GlobalConfig.color32_AliveList_Init;
                        UserComment.color = GlobalConfig.color32_AliveList_Init;
                        KillCount.color = GlobalConfig.color32_AliveList_Init;
                        lbLastTime.color = GlobalConfig.color32_AliveList_Init;
                        Img.color = GlobalConfig.color32_AliveList_Init;
                        Img_BG.color = GlobalConfig.color32_AliveList_Init;
                        BackGround_Line_01.color = Color.white;
                        BackGround_Line_02.color = Color.white;
                        BackGround_Line_03.color = Color.white;

                        for (int i = 0; i < 6; ++i)
                        {
                            ObjItem[i].SetActive(true);
                        }

                        SetLabelComment(false);

                        muteIcon.gameObject.SetActive(true);

                        potentialIcon.color = Color.white;
                           potentialIcon.transform.GetChild(0).GetComponent<UISprite>().color = Color.white;
                     }
              }

               /// <summary>
               /// A null equipment set shows NotYet and empties all six slots and codes. Otherwise
               /// each slot is set from GetEquipItem for its type, and a missing item passes 0 to
               /// clear that slot.
               /// </summary>
               public void SetEquipInfo(Equipments _Info)
               {
                    if (_Info == null)
                    {
                        NotYet.SetActive(true);
                        for (int i = 0; i < 6; ++i)
                        {
                            ItemList[i].mainTexture = null;
                            ItemCode[i] = 0;
                        }

                        return;
                    }

                    NotYet.SetActive(false);
                     if (_Info.GetEquipItem(ItemType.WEAPON) != null)
                     {
                            TempItem = _Info.GetEquipItem(ItemType.WEAPON).item;
                            ChangeItemTexture(0, TempItem);
                     }
                     else
                     {
                            ChangeItemTexture(0, 0);
                     }

                     if (_Info.GetEquipItem(ItemType.HEAD_PROTECTOR) != null)
                     {
                            TempItem = _Info.GetEquipItem(ItemType.HEAD_PROTECTOR).item;
                            ChangeItemTexture(1, TempItem);
                     }
                     else
                     {
                            ChangeItemTexture(1, 0);
                     }

                     if (_Info.GetEquipItem(ItemType.CHEST_PROTECTOR) != null)
                     {
                            TempItem = _Info.GetEquipItem(ItemType.CHEST_PROTECTOR).item;
                            ChangeItemTexture(2, TempItem);
                     }
                     else
                     {
                            ChangeItemTexture(2, 0);
                     }

                     if (_Info.GetEquipItem(ItemType.ARM_PROTECTOR) != null)
                     {
                            TempItem = _Info.GetEquipItem(ItemType.ARM_PROTECTOR).item;
                            ChangeItemTexture(3, TempItem);
                     }
                     else
                     {
                            ChangeItemTexture(3, 0);
                     }

                     if (_Info.GetEquipItem(ItemType.LEG_PROTECTOR) != null)
                     {
                            TempItem = _Info.GetEquipItem(ItemType.LEG_PROTECTOR).item;
                            ChangeItemTexture(4, TempItem);
                     }
                     else
                     {
                            ChangeItemTexture(4, 0);
                     }

                     if (_Info.GetEquipItem(ItemType.TRINKET) != null)
                     {
                            TempItem = _Info.GetEquipItem(ItemType.TRINKET).item;
                            ChangeItemTexture(5, TempItem);
                     }
                     else
                     {
                            ChangeItemTexture(5, 0);
                     }
              }

              /// <summary>
              /// Loads an icon only when the code for the slot changes: e.g. calling with slot 0
              /// and item 1234 twice loads once; a change to 0 sets the texture to null.
              /// </summary>
              private void ChangeItemTexture(int _Select, int _Item)
              {
                     if (ItemCode[_Select] != _Item)
                     {
                            ItemCode[_Select] = _Item;
                            if (ItemCode[_Select] != 0)
                            {
                                   ItemList[_Select].mainTexture = GameDB.item.GetIconTexture(ItemCode[_Select]);
                            }
                            else
                            {
                                   ItemList[_Select].mainTexture = null;
                            }
                     }
              }

              /// <summary>
              /// Read by OnClickEquipItem to find which item a clicked slot holds; _Select must be
              /// 0 to 5.
              /// </summary>
              public int GetItemCode(int _Select)
              {
                     return ItemCode[_Select];
              }

              public void SetName(string _NickName)
              {
                     UserName.text = _NickName;
              }

              public void SetLevel(string level)
              {
                     UserLevel.text = string.Format("Lv. {0}", level);
              }

              /// <summary>
              /// Levels below 1 show as "Lv. ?"; e.g. 0 gives "Lv. ?", 7 gives "Lv. 7".
              /// </summary>
              public void SetLevel(int level)
              {
                     if (level < 1)
                     {
                            SetLevel("?");
                            return;
                     }

                     SetLevel(level.ToString());
              }

              /// <summary>
              /// Empties the shared builder, then wraps the last words (dead) or the watchword
              /// (alive) in double quotes, e.g. a watchword of hi shows as "hi" with the quotes.
              /// </summary>
              public void SetLabelComment(bool flagDead = false)
              {
                     if (szStringBuilder.Length > 0)
                     {
                            szStringBuilder.Remove(0, szStringBuilder.Length);
                     }

                     if (flagDead)
                     {
                            szStringBuilder.Append('"');
                            szStringBuilder.Append(szDeadWord);
                            szStringBuilder.Append('"');
                            UserComment.text = szStringBuilder.ToString();
                     }
                     else
                     {
                            szStringBuilder.Append('"');
                            szStringBuilder.Append(szComment);
                            szStringBuilder.Append('"');
                            UserComment.text = szStringBuilder.ToString();
                     }
              }

              /// <summary>
              /// Null or empty text shows "Kill: 0" rather than an empty count.
              /// </summary>
              public void SetLabelKillNum(string pLabel)
              {
                  if (string.IsNullOrEmpty(pLabel))
                    {
                        KillCount.text = "Kill: 0";
                    }
                    else
                    {
                        KillCount.text = string.Format("Kill: {0}", pLabel);
                    }
              }

              public void SetLabelKillNum(int pLabel)
              {
                     SetLabelKillNum(pLabel.ToString());
              }

              /// <summary>
              /// The area name decides the form: null, the literal text "null" or empty shows the
              /// never-met entry. Under 60 seconds uses the "a moment ago" form, and otherwise
              /// whole minutes are shown.
              /// </summary>
              public void SetLabelMeetInfo(int _Time, string pLabel)
              {
                     if (pLabel == null || pLabel == "null" || pLabel == string.Empty)
                     {
                            lbLastTime.text = LocalizationDB.Dynamic("만난적없음");
                     }
                     else if (_Time < 60)
                     {
                            // The format uses only {1}, so the seconds value is passed but not
                            // shown.
                            lbLastTime.text = LocalizationDB.StringFormat("조금전 [{1}]", _Time, pLabel);
                     }
                     else
                     {
                            // Integer division drops partial minutes: 59 s takes the branch above,
                            // 119 s shows 1, 120 s shows 2.
                            lbLastTime.text = LocalizationDB.StringFormat("{0}분전 [{1}]", _Time / 60, pLabel);
                     }
              }

              /// <summary>
              /// Type 0 uses a fixed default profile sprite; any other value is resolved through
              /// GameDB.character.
              /// </summary>
              public void SetAliveImg(int _Type)
              {
                     if (_Type == 0)
                     {
                            Img.spriteName = "CharProfile_00000";
                     }
                     else
                     {
                            Img.spriteName = GameDB.character.GetProfileSprite(_Type);
                     }
              }
       }
       
       /// <summary>
       /// Number of rows built in _Awake (UserListInfo_01 to UserListInfo_09) and the cap on
       /// enemies shown.
       /// </summary>
       private const int MAX_USER_LIST = 9;
       private Transform ThisTransform;
       private UIScrollView ScrollPanel;
       private AliveListItem[] UserListInfo;

       private GameObject Panel;
       private UILabel lbTitle;

       private GameObject objToolTip_EquipedItem_Info;
       private UILabel lbToolTip_EquipedItem_Info_Name;
       private UILabel lbToolTip_EquipedItem_Info_Desc;

       /// <summary>
       /// Slot whose tooltip is open, or null. A second click on the same slot closes the tooltip.
       /// </summary>
       private Transform selectedItemTransForm;
       /// <summary>
       /// Builds the nine rows and finds the tooltip, which sits inside the scroll grid, by path;
       /// every path must exist in the prefab.
       /// </summary>
       protected override void _Awake()
       {
              SetOption(Options.Closable);

              ThisTransform = transform;
              ScrollPanel = ThisTransform.FindChild("ListScroll").GetComponent<UIScrollView>();

              UserListInfo = new AliveListItem[MAX_USER_LIST];
              for (int i = 0; i < MAX_USER_LIST; ++i)
              {
                  UserListInfo[i] = new AliveListItem(ThisTransform.FindChild(string.Format("ListScroll/Grid/UserListInfo_{0:00}", i + 1)));
              }

              objToolTip_EquipedItem_Info = ThisTransform.FindChild("ListScroll/Grid/Obj_ToolTip_EquipedItem_Info").gameObject;
              lbToolTip_EquipedItem_Info_Name = ThisTransform.FindChild("ListScroll/Grid/Obj_ToolTip_EquipedItem_Info/Label_ToolTip_EquipedItem_Info_Name").GetComponent<UILabel>();
              lbToolTip_EquipedItem_Info_Desc = ThisTransform.FindChild("ListScroll/Grid/Obj_ToolTip_EquipedItem_Info/Label_ToolTip_EquipedItem_Info_Desc").GetComponent<UILabel>();
       }

       /// <summary>
       /// Subscribes to enemy updates so the list refreshes by itself; _OnDestroy removes this
       /// handler.
       /// </summary>
       protected override void OnInit()
       {
              AutoUpdateUI();
              Ingame.inst.eventManager.OnEnemyUpdated += this.AutoUpdateInOpen;
              
       }

       protected override void OnOpen()
       {
              AutoUpdateUI();
       }

       /// <summary>
       /// Closing the panel also hides the tooltip and stops its timer.
       /// </summary>
       protected override void OnClosed()
       {
           SetActiveObj_TolTip_EquipedItem(false);
       }

       /// <summary>
       /// Ingame.inst may already be gone when the panel is destroyed, hence the check before
       /// unsubscribing.
       /// </summary>
       protected override void _OnDestroy()
       {
              if (Ingame.inst != null)
                     Ingame.inst.eventManager.OnEnemyUpdated -= this.AutoUpdateInOpen;
       }

       /// <summary>
       /// Event handler: skips the refresh while the panel object is inactive, and OnOpen refreshes
       /// on the next open.
       /// </summary>
       public void AutoUpdateInOpen()
       {
              if (!gameObject.activeSelf)
                     return;
             

              AutoUpdateUI();
       }

       /// <summary>
       /// Refills rows from the shared enemy table; without that table it does nothing. Rows are
       /// written from index 0 up, one per listed enemy, skipping the local player and stopping at
       /// nine.
       /// </summary>
       public void AutoUpdateUI()
       {
            if (Ingame.inst.game.allEnemyInfomation == null)
            {
                return;
            }

               var count = Ingame.inst.game.allEnemyInfomation.enemyInfos.Count;
               // Scrolling is turned on only with more than four entries; the count includes every
               // table entry, the local player too if present.
               if (count > 4) ScrollPanel.enabled = true;
               else ScrollPanel.enabled = false; 

               int defaultCount = 0;


               // Query syntax with two orderby clauses becomes OrderBy then OrderBy. The second
               // sort is stable, so the result is ordered by Dead (alive first, since false sorts
               // before true), and within each group by EncounterElapsedSec ascending.
               var enyList = from key in Ingame.inst.game.allEnemyInfomation.enemyInfos
                             orderby key.Value.EncounterElapsedSec
                             orderby key.Value.Dead
                             select key;

               foreach (var k in enyList)
               {
                      // The player's own entry is skipped, so it takes no row and does not count
                      // toward the cap.
                      if (k.Key == Ingame.inst.player.GetMyNickname())
                      {
                             // if skip, the count doesn't increase
                             continue;
                      }

                    UserListInfo[defaultCount].GetParent().SetActive(true);
                    UserListInfo[defaultCount].SetInfo(k.Value);
                    defaultCount++;

                    if (defaultCount >= MAX_USER_LIST)
                           break;
               }
       }

       private void SetSelectedEquipedItemTransform(Transform _selectedItemTransForm)
       {
           selectedItemTransForm = _selectedItemTransForm;
       }

       /// <summary>
       /// Opening restarts the three-second auto-close timer, so repeated clicks extend it. Closing
       /// stops the timer and clears the selected slot. The name strings must match the coroutine
       /// method for StopCoroutine to find it.
       /// </summary>
       public void SetActiveObj_TolTip_EquipedItem(bool isActiveOn)
       {
           if (isActiveOn)
           {
               StopCoroutine("AutoCloseToolTipEquipedItemInfo");
               StartCoroutine("AutoCloseToolTipEquipedItemInfo");

               if (!objToolTip_EquipedItem_Info.activeSelf)
               {
                   objToolTip_EquipedItem_Info.SetActive(true);
               }
           }
           else
           {
               StopCoroutine("AutoCloseToolTipEquipedItemInfo");
               SetSelectedEquipedItemTransform(null); // set selectedItemTransForm null;

               if (objToolTip_EquipedItem_Info.activeSelf)
               {
                   objToolTip_EquipedItem_Info.SetActive(false);
               }
           }

       }

       /// <summary>
       /// Item code 0 (empty slot) closes the tooltip instead of showing it. If GameDB.item has no
       /// entry, the tooltip opens with its previous text.
       /// </summary>
       private void ShowToolTipEquipedItemInfo(int _selectedItem)
       {
           if (_selectedItem == 0)
           {
               SetActiveObj_TolTip_EquipedItem(false);
               return;
           }

           SetActiveObj_TolTip_EquipedItem(true);

           ItemData itemData = GameDB.item.Find(_selectedItem);

           if (itemData != null)
           {
               SetToolTipEquipedItem_Name(itemData);
               SetToolTipEquipedItem_Desc(itemData);
           }
       }

       // * 상자 이름 표시
       private void SetToolTipEquipedItem_Name(ItemData itemData)
       {
           // Puts the bracketed value of GetGradeColor(false) in front of the item name.
           SetToolTipEquipedItem_Name(string.Format("[{1}]{0}", itemData.GetItemName(), itemData.GetGradeColor(false)));
       }

       private void SetToolTipEquipedItem_Name(string _selectedItem_Name)
       {
           lbToolTip_EquipedItem_Info_Name.text = _selectedItem_Name;
       }

       // * 상자 내용 표시
       private void SetToolTipEquipedItem_Desc(ItemData itemData)
       {
           string desc = string.Empty;

           // Weapons show baseOffence cut to an int; armour, trinkets and both ammo types show
           // defence. Any other type shows "???".
           switch (itemData.itemType)
           {
               case ItemType.WEAPON:
                    desc = LocalizationDB.StringFormat("공격력 +{0}", (int)itemData.baseOffence);
                   break;

               case ItemType.HEAD_PROTECTOR:
               case ItemType.CHEST_PROTECTOR:
               case ItemType.ARM_PROTECTOR:
               case ItemType.LEG_PROTECTOR:
               case ItemType.TRINKET:
               case ItemType.AMMO_BULLET:
               case ItemType.AMMO_ARROW:
                    desc = LocalizationDB.StringFormat("방어력 +{0}", itemData.defence);
                   break;

               default:
                   desc = "???";
                   break;
           }

           lbToolTip_EquipedItem_Info_Desc.text = desc;
       }

       /// <summary>
       /// Started by name from SetActiveObj_TolTip_EquipedItem. After three seconds it closes the
       /// tooltip if the panel is still active.
       /// </summary>
       IEnumerator AutoCloseToolTipEquipedItemInfo()
       {
           yield return new WaitForSeconds(3f);

           if (gameObject.activeSelf)
           {
               SetActiveObj_TolTip_EquipedItem(false);
           }
       }

       /// <summary>
       /// x comes from the slot's local x and y from its row's local y plus 100, then a
       /// GlobalConfig offset for the up or down placement is added. The result is set as the
       /// tooltip's local position inside the grid.
       /// </summary>
       private void SetPosToolTipEquipedItemInfo(Transform _transSelectedItem, bool isUpPos)
       {
           //position 계산. 
           Vector2 position1 = Vector2.zero;
           Vector3 pos = _transSelectedItem.localPosition;
           position1 = new Vector2(pos.x, _transSelectedItem.parent.localPosition.y + 100);

           if (isUpPos)
           {
               position1 += GlobalConfig.posV2_AliveList_Tooltip_Add_Up;
           }
           else
           {
               position1 += GlobalConfig.posV2_AliveList_Tooltip_Add_Down;
           }

           objToolTip_EquipedItem_Info.transform.localPosition = position1;
       }

       /// <summary>
       /// Called through the UIButtonMessage targets set in the row constructor. A click on the
       /// open slot closes the tooltip; any other slot becomes selected and its tooltip is filled
       /// and placed.
       /// </summary>
       public void OnClickEquipItem(GameObject _gameObject)
       {
            if (selectedItemTransForm == _gameObject.transform)
            {
                SetActiveObj_TolTip_EquipedItem(false);
            }
            else
            {
                SetSelectedEquipedItemTransform(_gameObject.transform);

                // Row and slot indexes are the trailing numbers of the row's and the button's
                // names minus one, matching the 1-based suffixes given in _Awake and the row
                // constructor.
                int _idx = Convert.ToInt32(StringUtil.GetLastIndexString(_gameObject.transform.parent.name))-1 ;
                int _itemidx = Convert.ToInt32(StringUtil.GetLastIndexString(_gameObject.name))-1;
                var item = UserListInfo[_idx].GetItemCode(_itemidx);
                
                ShowToolTipEquipedItemInfo(item);

                // Slots whose world y is below -245 get the Up offset, all others the Down offset.
                if (_gameObject.transform.transform.position.y < -245f)
                {
                    SetPosToolTipEquipedItemInfo(_gameObject.transform, true);
                }
                else
                {
                    SetPosToolTipEquipedItemInfo(_gameObject.transform, false);
                }
            }
       }
       /// <summary>
       /// Finds the row's enemy by the nickname on its label and asks the server to flip its mute.
       /// The row's icon changes only when a later enemy update refreshes the list. The row index
       /// comes from the trailing number in the clicked object's name.
       /// </summary>
       public void OnclickMute(GameObject obj)
       {
              int idx = Convert.ToInt32(StringUtil.GetLastIndexString(obj.name)) - 1;
              string name = UserListInfo[idx].GetNickName();
              EnemyInfomation EI = Ingame.inst.game.allEnemyInfomation.GetEnemyInfomation(name);

              int stateVal = 0;
              // The request is the opposite of the current mute flag: a muted player gets
              // BLOCK_OFF and an unmuted one BLOCK_ON.
              if (EI.mute) // toggle
              {
                     stateVal = (int)PushUtil.MuteValue.BLOCK_OFF;
              }
              else
              {
                     stateVal = (int)PushUtil.MuteValue.BLOCK_ON;
              }

              if (stateVal == 0)
                     return;

              // Sends the nickname from the enemy record, not the label text, along with the
              // chosen mute value.
              Ingame_Socket.Instance.MuteChat(EI.userNickname, stateVal);
       }
}
