/*
 * Builds the potential tab of the lobby shop from the lobby result lists. One prefab item per
 * available potential is created in the locked grid, owned ones are moved to the unlocked grid,
 * and the user's active potential is either selected or reported as expired. The dictionary maps
 * each potential skill ID to its item so that the later steps can find it. Items are rebuilt on
 * every refresh and destroyed when the tab is disabled.
 */
using BlackSurvival;
using BlackSurvival.Model;
using Valvador.Http;
using Valvador.Http.Extension;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Lobby_Tab_Shop_Potential : MonoBehaviour
{
    static Lobby_Tab_Shop_Potential instance;

    public GameObject prefab;
    public UISprite ruler;
    UIGrid lockedGrid;
    UIGrid unlockedGrid;
    UIScrollView scrollView;
    Dictionary<int, Lobby_Potential_Item> list;

    public static Lobby_Tab_Shop_Potential Instance
    {
        get { return instance; }
        set { instance = value; }
    }

    public void InitConnectObject()
    {
        scrollView = GameUtil.Bind<UIScrollView>(transform, "Scroll_Shop_Potential");
        unlockedGrid = GameUtil.Bind<UIGrid>(scrollView.gameObject.transform, "Unlock/Grid");
        lockedGrid = GameUtil.Bind<UIGrid>(scrollView.gameObject.transform, "Lock/Grid");
        list = new Dictionary<int, Lobby_Potential_Item>();
    }

    public void OnDisable()
    {
        Clear();
    }

    public void RefeshTotalUIDataInThisPanel()
    {
        MakeList();
    }

    private void MakeList()
    {
        Clear();
        ArchLogger.DebugHighlight("MakeList");

        StartCoroutine(this.Refresh());        
    }
    /// <summary>
    /// Coroutine started by MakeList right after Clear. Unity carries out Destroy at the end of a
    /// frame, so the 0.1 second wait comes after the children destroyed by Clear have gone and
    /// before new items are added.
    /// </summary>
    IEnumerator Refresh()
    {
        yield return new WaitForSeconds(0.1f);
        for (int i = 0; i < LobbyResult.potentialList.Count; i++)
        {
            Lobby_Potential_Item item = CreateItem(LobbyResult.potentialList[i].potentialSkillId);
            item.Init(LobbyResult.potentialList[i]);
        }
        // Every owned skillId must have been created in the loop above, or the dictionary indexer
        // throws KeyNotFoundException.
        for (int i = 0; i < LobbyResult.userPotentialList.Count; i++)
        {
            list[LobbyResult.userPotentialList[i].skillId].Set(LobbyResult.userPotentialList[i]);
            list[LobbyResult.userPotentialList[i].skillId].gameObject.transform.SetParent(unlockedGrid.transform);
        }

        // A value of 0 means no potential is active. If the active one is no longer in the user's
        // list, an expiry error is shown, and closing it calls RequestChance on the item keyed
        // 6001.
        if (LobbyResult.user.activatedPotentialSkillId != 0)
        {
            if (!LobbyResult.userPotentialList.Exists(data => data.skillId == LobbyResult.user.activatedPotentialSkillId))
            {
                var potential = GameDB.specialty.Find((Specialty)LobbyResult.user.activatedPotentialSkillId);
                PopUpControl.inst.Error(LocalizationDB.Dynamic("알림"), LocalizationDB.StringFormat("잠재력 {0}의 사용기간이 만료되었습니다", potential.GetName()), () =>
                {
                    list[6001].RequestChance(6001);
                });
            }
            else
            {
                list[LobbyResult.user.activatedPotentialSkillId].Select();
            }
        }

        // Sizes the ruler to one row per six unlocked items plus one, using integer division: 5
        // items give 1 row, while 6 or 7 items give 2 rows.
        ruler.SetDimensions(ruler.width, (unlockedGrid.GetChildList().Count / 6 + 1) * (int)unlockedGrid.cellHeight);
        lockedGrid.Reposition();
        unlockedGrid.Reposition();
        scrollView.ResetPosition();

    }

    private void Clear()
    {
        if (unlockedGrid.GetChildList().Count > 0)
        {
            foreach (Transform child in unlockedGrid.GetChildList())
            {
                Destroy(child.gameObject);
            }
        }
        if(lockedGrid.GetChildList().Count > 0)
        {
            foreach (Transform child in lockedGrid.GetChildList())
            {
                Destroy(child.gameObject);
            }
        }
        
    }

    /// <summary>
    /// Assigning by code overwrites any earlier entry for the same code, so the dictionary keeps
    /// the newest instance.
    /// </summary>
    private Lobby_Potential_Item CreateItem(int code)
    {
        GameObject go = GameObject.Instantiate(prefab);
        go.transform.SetParent(lockedGrid.transform);
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Quaternion.identity;
        list[code] = go.GetComponent<Lobby_Potential_Item>();
        return list[code];
    }
}
