/*
 * Shared helpers: typed component lookup under a transform, opening external web pages, and
 * quitting the app.
 */
using UnityEngine;

/// <summary>
/// 공통 유틸
/// </summary>
public static class GameUtil
{
    /// <summary>
    /// Looks up a descendant by a slash-separated path such as "Panel/Label" and returns its
    /// component of type T. It logs an error and returns null when either the child or the
    /// component is missing.
    /// </summary>
    public static T Bind<T>(this Transform parent, string path) where T : Component
    {
        Transform child = parent.FindChild(path);
        if (child == null)
        {
            ArchLogger.Error("Failed to find child from " + path);
            return null;
        }

        T component = child.GetComponent<T>();
        if (component == null)
        {
            ArchLogger.Error("Failed to retrieve component from " + child.gameObject.name);
            return null;
        }

        return component;
    }

    /// <summary>
    /// Opens the page in the system browser through Application.OpenURL.
    /// </summary>
    public static void GoToCafe()
    {
        Application.OpenURL("http://cafe.example/game");
    }

    public static void GoToWebHelpShift()
    {
        Application.OpenURL("https://support.helpshift.example");
    }

    public static void OpenStore()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
    }

    public static void QuitApplication()
    {
        ArchLogger.Log("[GameUtil] QuitApplication");
        Application.Quit();
    }
}
