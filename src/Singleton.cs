/*
 * Gives each T one shared instance, built by the static constructor on first use; Clear runs
 * OnClear, logs, then replaces inst with a fresh T.
 */
using UnityEngine;

/// <summary>
/// Useage
/// Enter Singleton<ClassName>.inst
/// </summary>
public class Singleton<T> where T : class, new()
{
    static Singleton()
    {
        if (null == inst)
        {
            inst = new T();
        }
    }

    protected virtual void OnClear() { /* default */ }
    public void Clear()
    {
        OnClear();
        ArchLogger.Debug("[Close]" + inst.ToString());
        inst = null;
        inst = new T();
    }

    public static T inst { get; private set; }
}
