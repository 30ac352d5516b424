// Stand-in for UnityEngine's Resources, TextAsset and the inspector attributes: a load returns the file
// under the content folder's Resources where one exists (as text), else the prefab the host registered
// for the path, else a blank placeholder, made once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset(string text) { content = text; }
        public string text { get { return content; } }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            string file = FindFile(path);
            if (type == typeof(Object)) type = file != null ? typeof(TextAsset) : Guess(path);
            bool part = typeof(Component).IsAssignableFrom(type);
            string key = (part || type == typeof(GameObject) ? "GameObject" : type.FullName) + ":" + path;
            Object asset;
            if (!cache.TryGetValue(key, out asset) || !asset)
            {
                string name = Path.GetFileName(path);
                if (type == typeof(TextAsset)) asset = new TextAsset(file != null ? File.ReadAllText(file) : "");
                else if (part || type == typeof(GameObject))
                {
                    Action<GameObject> build;
                    asset = GameObject.CreatePrefab(name);
                    if (EngineHost.prefabs.TryGetValue(path, out build)) build((GameObject)asset);
                }
                else asset = Blank(type);
                asset.name = name;
                cache[key] = asset;
            }
            return part ? ((GameObject)asset).GetComponent(type) : asset;
        }

        // Unity finds "a/b" as any file a/b.* (the extension is not part of the name).
        static string FindFile(string path)
        {
            string full = Path.Combine(EngineHost.ContentFolder, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (string f in Directory.GetFiles(dir, Path.GetFileName(full) + ".*")) return f;
            return File.Exists(full) ? full : null;
        }

        // An untyped load's kind, by the folders the game keeps each kind in.
        static Type Guess(string path)
        {
            if (path.StartsWith("Shader/")) return typeof(Shader);
            if (path.EndsWith("_Material")) return typeof(Material);
            if (path.StartsWith("Character/") || path.StartsWith("Icon/")) return typeof(Texture2D);
            if (path.IndexOf('/') < 0) return path.IndexOf('.') < 0 ? typeof(Font) : typeof(TextAsset);
            return typeof(GameObject);
        }

        // A parameterless constructor if there is one, else the shortest with default arguments.
        static Object Blank(Type type)
        {
            ConstructorInfo best = null;
            foreach (ConstructorInfo c in type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (best == null || c.GetParameters().Length < best.GetParameters().Length) best = c;
            ParameterInfo[] ps = best.GetParameters();
            object[] args = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++) args[i] = ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null;
            return (Object)best.Invoke(args);
        }

        public static void UnloadAsset(Object assetToUnload) { }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }
}
