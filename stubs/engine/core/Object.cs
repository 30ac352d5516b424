// Stand-in for UnityEngine's Object: a named engine object that compares equal to null once destroyed;
// Instantiate copies a hierarchy (serialized fields copied, references inside it pointed at the copies).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objName = "";
        internal bool destroyed;

        public string name
        {
            get { Component c = this as Component; return (object)c != null ? c.gameObject.name : objName; }
            set { Component c = this as Component; if ((object)c != null) c.gameObject.name = value; else objName = value; }
        }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && (object)a == (object)b; }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) EngineHost.doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
        public static void DestroyImmediate(Object obj) { EngineHost.DestroyNow(obj); }

        // Only a root object (or a component on one) survives scene loads, as in Unity.
        public static void DontDestroyOnLoad(Object target)
        {
            Component c = target as Component;
            GameObject go = (object)c != null ? c.gameObject : target as GameObject;
            if ((object)go != null) go.keep = true;
        }

        // Live components of the type on active scene objects, in creation order.
        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in EngineHost.objects)
            {
                int before = found.Count;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
                if (found.Count > before && !go.Live) found.RemoveRange(before, found.Count - before);
            }
            return found.ToArray();
        }

        static Object Clone(Object original)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            Component comp = original as Component;
            GameObject src = (object)comp != null ? comp.gameObject : original as GameObject;
            if ((object)src == null)
            {
                // A plain asset is copied shallowly: every field, serialized or not, is carried
                // over, and arrays, lists and nested class instances stay shared with the
                // original. Unity builds the copy from serialized data alone, so it gets fresh
                // lists and default non-serialized fields.
                Object copy = (Object)original.MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component[]> pairs = new List<Component[]>();
            EngineHost.suspend++;
            GameObject root;
            try
            {
                root = CopyTree(src, null, map, pairs);
                root.name = src.name + "(Clone)";
                foreach (Component[] p in pairs) CopyFields(p[0], p[1], map);
                foreach (Component[] p in pairs) GameObject.Wire(p[1]);
            }
            finally { EngineHost.suspend--; }
            EngineHost.Refresh(root);
            return (object)comp != null ? (Object)map[comp] : root;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component[]> pairs)
        {
            GameObject go = new GameObject(src.name);
            go.self = src.self;
            go.layer = src.layer;
            go.tag = src.tag;
            Transform t = go.transform, st = src.transform;
            if ((object)parent != null) t.Attach(parent);
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            map[src] = go;
            map[st] = t;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component copy = go.Add(c.GetType(), false);
                if (c is Behaviour) ((Behaviour)copy).on = ((Behaviour)c).on;
                map[c] = copy;
                pairs.Add(new Component[] { c, copy });
            }
            foreach (Transform child in st.children.ToArray()) CopyTree(child.gameObject, t, map, pairs);
            return go;
        }

        // What Unity would serialize: public or [SerializeField] fields, not [NonSerialized], not delegates.
        internal static bool Serialized(FieldInfo f)
        {
            return (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && !f.IsLiteral
                && !f.IsDefined(typeof(NonSerializedAttribute), true) && !typeof(Delegate).IsAssignableFrom(f.FieldType);
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // A struct is returned whole, so a [Serializable] struct's references into the copied
            // hierarchy still point at the originals and its lists stay shared. Unity copies such
            // structs field by field and redirects those references to the copies.
            if (v == null || v is string || v.GetType().IsValueType) return v;
            Object o = v as Object;
            if ((object)o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            if (depth > 8) return v;
            Array a = v as Array;
            if (a != null)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            Type type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object e in (IList)v) list.Add(CopyValue(e, map, depth + 1));
                return list;
            }
            // A value of a class without [Serializable] stays the same instance in source and
            // copy. Unity does not serialize such a field, so its clone keeps whatever the new
            // component's own initializer gave it.
            if (!type.IsDefined(typeof(SerializableAttribute), false)) return v;
            object obj = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            for (Type t = type; t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(obj, Serialized(f) ? CopyValue(f.GetValue(v), map, depth + 1) : f.GetValue(v));
            return obj;
        }
    }
}
