// Stand-in for NGUI's EventDelegate (a callback, or a target MonoBehaviour and the name of its
// method, with the parameters the scene gives it) and BetterList (only its size is read).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    // A method's argument as the scene file sets it: the field or property of obj, read when it runs.
    public class Parameter
    {
        public UnityEngine.Object obj;
        public string field;

        public Parameter(UnityEngine.Object obj, string field) { this.obj = obj; this.field = field; }

        public object value
        {
            get
            {
                PropertyInfo p = obj.GetType().GetProperty(field);
                return p != null ? p.GetValue(obj) : obj.GetType().GetField(field).GetValue(obj);
            }
        }
    }

    public Parameter[] parameters;

    MonoBehaviour mTarget;
    string mMethodName;
    Callback mCallback;

    public EventDelegate() { }
    public EventDelegate(Callback call) { mCallback = call; }

    public void Set(MonoBehaviour target, string methodName) { Clear(); mTarget = target; mMethodName = methodName; }
    public void Clear() { mTarget = null; mMethodName = null; mCallback = null; }

    public bool Execute()
    {
        if (mCallback != null) { mCallback(); return true; }
        if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
        object[] args = parameters == null ? null : Array.ConvertAll(parameters, p => p.value);
        for (Type t = mTarget.GetType(); t != null; t = t.BaseType)
        {
            MethodInfo m = null;
            foreach (MethodInfo c in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (c.Name == mMethodName && c.GetParameters().Length == (args == null ? 0 : args.Length)) m = c;
            if (m == null) continue;
            try { m.Invoke(mTarget, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            return true;
        }
        Debug.LogWarning("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName);
        return false;
    }

    // Runs each delegate of the list in order; a delegate may change the list while it runs.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; )
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                del.Execute();
                if (i >= list.Count) break;
                if (list[i] != del) continue;
            }
            ++i;
        }
    }

    public static void Set(List<EventDelegate> list, Callback call)
    {
        if (list == null) return;
        list.Clear();
        if (call != null) list.Add(new EventDelegate(call));
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback call)
    {
        if (list == null || call == null) return null;
        EventDelegate del = new EventDelegate(call);
        list.Add(del);
        return del;
    }
}

public class BetterList<T>
{
    public int size;
}
