// Stand-in for UnityEngine's AssetBundle. The stand-in's bundle file is a zip archive whose entries are
// the assets by name; the extension gives the type (text files are TextAssets, .png/.jpg Texture2Ds,
// .mat Materials, .prefab empty GameObjects, .shader Shaders, .ttf/.otf Fonts, anything else TextAsset).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        readonly Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        // Null when the file is missing or is not a bundle.
        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) return null;
            try
            {
                AssetBundle bundle = new AssetBundle();
                bundle.name = Path.GetFileNameWithoutExtension(path);
                using (ZipArchive zip = ZipFile.OpenRead(path))
                {
                    foreach (ZipArchiveEntry e in zip.Entries)
                    {
                        if (e.FullName.EndsWith("/")) continue;
                        using (Stream s = e.Open())
                        using (MemoryStream m = new MemoryStream())
                        {
                            s.CopyTo(m);
                            bundle.entries[e.FullName] = m.ToArray();
                        }
                    }
                }
                return bundle;
            }
            catch (InvalidDataException e)
            {
                Debug.LogError("[AssetBundle] not a bundle: " + path + " (" + e.Message + ")");
                return null;
            }
        }

        // By the entry's path or by its file name without extension, ignoring case; null if absent.
        // Each entry is made once.
        public Object LoadAsset(string name)
        {
            foreach (KeyValuePair<string, byte[]> e in entries)
            {
                if (string.Equals(e.Key, name, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(Path.GetFileNameWithoutExtension(e.Key), name, StringComparison.OrdinalIgnoreCase)) return Get(e);
            }
            return null;
        }

        Object Get(KeyValuePair<string, byte[]> entry)
        {
            Object asset;
            if (!loaded.TryGetValue(entry.Key, out asset)) loaded[entry.Key] = asset = Make(entry.Key, entry.Value);
            return asset;
        }

        public T[] LoadAllAssets<T>() where T : Object
        {
            List<T> all = new List<T>();
            foreach (KeyValuePair<string, byte[]> e in entries)
            {
                T asset = Get(e) as T;
                if (asset != null) all.Add(asset);
            }
            return all.ToArray();
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            entries.Clear();
            loaded.Clear();
        }

        static Object Make(string entry, byte[] data)
        {
            string name = Path.GetFileNameWithoutExtension(entry);
            Object asset;
            switch (Path.GetExtension(entry).ToLowerInvariant())
            {
                case ".png": case ".jpg": case ".jpeg": case ".tga": case ".psd":
                    Texture2D tex = new Texture2D(2, 2);
                    tex.LoadImage(data);
                    asset = tex;
                    break;
                case ".mat": asset = new Material(); break;
                case ".shader": asset = new Shader(); break;
                case ".ttf": case ".otf": asset = new Font(); break;
                case ".prefab": asset = GameObject.CreatePrefab(name); break;
                default: asset = new TextAsset(new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd()); break;
            }
            asset.name = name;
            return asset;
        }
    }
}
