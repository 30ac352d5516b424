// Stand-in for NGUI's EventDelegate (a callback, or a target MonoBehaviour and the name of its
// method, with the parameters a scene gives it: each an object or a member of one) and BetterList
// (only its size is read).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    MonoBehaviour mTarget;
    string mMethodName;
    Callback mCallback;

    // Removed from its list once it has run.
    public bool oneShot;

    public EventDelegate() { }
    public EventDelegate(Callback call) { mCallback = call; }

    // A method's argument as a scene holds it: obj itself, or its field or property named field.
    public class Parameter
    {
        public UnityEngine.Object obj;
        public string field;

        public Parameter(UnityEngine.Object obj, string field) { this.obj = obj; this.field = field; }

        public object value
        {
            get
            {
                if (string.IsNullOrEmpty(field) || (object)obj == null) return obj;
                const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                FieldInfo f = obj.GetType().GetField(field, any);
                return f != null ? f.GetValue(obj) : obj.GetType().GetProperty(field, any).GetValue(obj);
            }
        }
    }

    Parameter[] mParameters = new Parameter[0];
    public Parameter[] parameters { get { return mParameters; } set { mParameters = value ?? new Parameter[0]; } }

    public void Set(MonoBehaviour target, string methodName) { Clear(); mTarget = target; mMethodName = methodName; }
    public void Clear() { mTarget = null; mMethodName = null; mCallback = null; }

    public bool Execute()
    {
        if (mCallback != null) { mCallback(); return true; }
        if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
        for (Type t = mTarget.GetType(); t != null; t = t.BaseType)
        {
            MethodInfo m = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                x => x.Name == mMethodName && x.GetParameters().Length == mParameters.Length);
            if (m == null) continue;
            try { m.Invoke(mTarget, Array.ConvertAll(mParameters, p => p.value)); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            return true;
        }
        Debug.LogWarning("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName + " of " + mParameters.Length + " parameters");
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
                if (del.oneShot) { list.RemoveAt(i); continue; }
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
