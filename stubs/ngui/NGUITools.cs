// Stand-in for NGUI's NGUITools and NGUIDebug helpers, UIRoot (its reference size) and UIDrawCall
// (nothing is drawn, so there are no draw calls).
using UnityEngine;

public static class NGUITools
{
    // Stand-in only: the component of type T that the object already has, never adding one (the
    // engine stand-in's GetComponent adds missing concrete components).
    internal static T Existing<T>(GameObject go) where T : class
    {
        if (go == null) return null;
        foreach (T c in go.GetComponentsInChildren<T>(true))
            if (((Component)(object)c).gameObject == go) return c;
        return null;
    }

    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject("GameObject");
        Attach(parent, go);
        return go;
    }

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        Attach(parent, go);
        return go;
    }

    static void Attach(GameObject parent, GameObject go)
    {
        if (parent == null) return;
        Transform t = go.transform;
        t.SetParent(parent.transform, false);
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    // The top object of the hierarchy that holds go.
    public static GameObject GetRoot(GameObject go)
    {
        if (go == null) return null;
        Transform t = go.transform;
        while (t.parent != null) t = t.parent;
        return t.gameObject;
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
        {
            T c = Existing<T>(t.gameObject);
            if (c != null) return c;
        }
        return null;
    }

    // The depth a click on go would be judged by: its own widget's, else the lowest of its children's.
    public static int CalculateRaycastDepth(GameObject go)
    {
        UIWidget w = Existing<UIWidget>(go);
        if (w != null) return w.depth;
        UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();
        if (widgets == null || widgets.Length == 0) return 0;
        int depth = int.MaxValue;
        foreach (UIWidget child in widgets) if (child.enabled) depth = Mathf.Min(depth, child.depth);
        return depth == int.MaxValue ? 0 : depth;
    }
}

public static class NGUIDebug
{
    public static void LogString(string text) { Debug.Log(text); }
}

public class UIRoot : MonoBehaviour
{
    public int manualWidth = 1280;
    public int manualHeight = 720;

    // The height the UI is laid out at: the reference height, or taller on a screen narrower than the
    // reference shape, so the reference width still fits.
    public int activeHeight
    {
        get
        {
            float aspect = Screen.height > 0 ? (float)Screen.width / Screen.height : 0f;
            if (aspect <= 0f || aspect >= (float)manualWidth / manualHeight) return manualHeight;
            return Mathf.RoundToInt(manualWidth / aspect);
        }
    }
}

public class UIDrawCall : MonoBehaviour
{
    public static BetterList<UIDrawCall> activeList = new BetterList<UIDrawCall>();
    public Material dynamicMaterial;
}
