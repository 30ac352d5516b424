// Stand-in for NGUI's UIGrid, UIWrapContent, UIScrollView, SpringPanel and this game's UICenterOnClick.
// Nobody drags here, so scroll views only move when the code moves them.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

    public Sorting sorting = Sorting.None;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public Comparison<Transform> onCustomSort;

    // Start, not Awake: a subclass in the game has its own Awake.
    void Start() { Reposition(); }

    // The children, in the grid's sort order.
    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; ++i) list.Add(transform.GetChild(i));
        if (sorting == Sorting.Alphabetic) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        else if (sorting == Sorting.Horizontal) list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
        else if (sorting == Sorting.Vertical) list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
        else if (onCustomSort != null) list.Sort(onCustomSort);
        return list;
    }

    // Lays the children out in one row, cellWidth apart.
    public void Reposition()
    {
        List<Transform> list = GetChildList();
        for (int i = 0; i < list.Count; ++i)
        {
            Vector3 p = list[i].localPosition;
            list[i].localPosition = new Vector3(i * cellWidth, 0f, p.z);
        }
    }
}

public class UIWrapContent : MonoBehaviour
{
    public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

    public int itemSize = 100;
    public bool cullContent = true;
    public int minIndex;
    public int maxIndex;
    public OnInitializeItem onInitializeItem;

    void Start() { SortBasedOnScrollMovement(); }

    // The scroll direction lives in prefab data this stand-in lacks; the index range stands in for it:
    // a range below zero is a column going down (as NGUI numbers it), else a row going right.
    bool horizontal { get { return minIndex >= 0 && maxIndex > minIndex; } }

    List<Transform> Children()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; ++i) list.Add(transform.GetChild(i));
        return list;
    }

    public void SortBasedOnScrollMovement()
    {
        List<Transform> list = Children();
        if (horizontal) list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
        else list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
        Layout(list);
    }

    public void SortAlphabetically()
    {
        List<Transform> list = Children();
        list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        Layout(list);
    }

    // This game's addition: the children in reverse name order.
    public void SortAlphabeticallyReverse()
    {
        List<Transform> list = Children();
        list.Sort((a, b) => string.CompareOrdinal(b.name, a.name));
        Layout(list);
    }

    // Puts child i at item i and tells onInitializeItem which item it shows.
    void Layout(List<Transform> list)
    {
        bool h = horizontal;
        for (int i = 0; i < list.Count; ++i)
        {
            Transform t = list[i];
            int realIndex = h ? i : -i;
            t.localPosition = h ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
            if (onInitializeItem != null) onInitializeItem(t.gameObject, i, realIndex);
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    public float scrollWheelFactor = 0.25f;
    public UIProgressBar verticalScrollBar;

    public bool isDragging { get { return false; } }

    // Back to the start: the panel's scrolled distance (its clip offset) is undone.
    public void ResetPosition()
    {
        UIPanel panel = NGUITools.Existing<UIPanel>(gameObject);
        if (panel == null) return;
        transform.localPosition += (Vector3)panel.clipOffset;
        panel.clipOffset = Vector2.zero;
    }
}

// Springs a panel's position to target (its clip offset follows), then turns itself off.
public class SpringPanel : MonoBehaviour
{
    public Vector3 target;
    const float strength = 10f;

    void Update()
    {
        Vector3 before = transform.localPosition;
        Vector3 after = Vector3.Lerp(before, target, 1f - (float)Math.Exp(-strength * Time.deltaTime));
        if ((after - target).magnitude < 0.1f) { after = target; enabled = false; }
        transform.localPosition = after;
        UIPanel panel = NGUITools.Existing<UIPanel>(gameObject);
        if (panel != null) panel.clipOffset -= (Vector2)(after - before);
    }
}

// This game's version: a click springs the scroll view above so the item sits at its centre, moved
// sideways by addPositionX, when IsCenterable.
public class UICenterOnClick : MonoBehaviour
{
    public bool IsCenterable;
    public float addPositionX;

    void OnClick()
    {
        if (!IsCenterable) return;
        UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (sv == null) return;
        float x = 0f;
        for (Transform t = transform; t != null && t != sv.transform; t = t.parent) x += t.localPosition.x;
        UIPanel panel = NGUITools.Existing<UIPanel>(sv.gameObject);
        if (panel != null) x -= panel.clipOffset.x;
        SpringPanel sp = NGUITools.Existing<SpringPanel>(sv.gameObject) ?? sv.gameObject.AddComponent<SpringPanel>();
        Vector3 p = sv.transform.localPosition;
        sp.target = new Vector3(p.x - x + addPositionX, p.y, p.z);
        sp.enabled = true;
    }
}
