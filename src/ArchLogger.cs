/*
 * The game's log front. Every level writes one line through UnityEngine.Debug; a message given
 * with arguments is formatted as string.Format does.
 */
using UnityEngine;

public static class ArchLogger
{
    public static void Log(object message, params object[] args)
    {
        UnityEngine.Debug.Log(Format(message, args));
    }

    public static void Debug(object message, params object[] args)
    {
        UnityEngine.Debug.Log(Format(message, args));
    }

    public static void DebugHighlight(object message, params object[] args)
    {
        UnityEngine.Debug.Log("<color=#FFFF00>" + Format(message, args) + "</color>");
    }

    public static void Warning(object message, params object[] args)
    {
        UnityEngine.Debug.LogWarning(Format(message, args));
    }

    public static void Error(object message, params object[] args)
    {
        UnityEngine.Debug.LogError(Format(message, args));
    }

    public static void Exception(System.Exception exception)
    {
        UnityEngine.Debug.LogError(exception);
    }

    /// <summary>
    /// One line naming the class and method, then the formatted detail.
    /// </summary>
    public static void LogTrace(string className, string methodName, string format = "", params object[] args)
    {
        UnityEngine.Debug.Log(string.Format("[{0}.{1}] {2}", className, methodName, Format(format, args)));
    }

    // A message whose placeholders do not match its arguments is logged as written, followed by
    // the arguments, rather than throwing from a log call.
    static string Format(object message, object[] args)
    {
        string text = message == null ? "null" : message.ToString();
        if (args == null || args.Length == 0)
            return text;
        try
        {
            return string.Format(text, args);
        }
        catch (System.FormatException)
        {
            return text + " " + string.Join(", ", args);
        }
    }
}
