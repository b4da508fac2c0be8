// Stands in for the Unity engine: UnityEngine.Resources and UnityEngine.TextAsset.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Loads by path: a prefab the host registered under it, a text asset from the Resources folder
    /// (EngineHost.ResourcesPath, any extension), or for art and sound a blank asset named after the path.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        public static Object Load(string path, Type systemTypeInstance)
        {
            GameObject prefab = EngineHost.GetPrefab(path);
            if (prefab != null)
            {
                if (systemTypeInstance.IsAssignableFrom(typeof(GameObject)))
                {
                    return prefab;
                }
                Component component = prefab.GetComponent(systemTypeInstance);
                if (component != null)
                {
                    return component;
                }
            }
            string key = systemTypeInstance.FullName + ":" + path;
            Object loaded;
            if (s_Loaded.TryGetValue(key, out loaded))
            {
                return loaded;
            }
            loaded = LoadNew(path, systemTypeInstance);
            if (loaded != null)
            {
                loaded.name = Path.GetFileName(path);
                s_Loaded[key] = loaded;
            }
            return loaded;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        private static Object LoadNew(string path, Type type)
        {
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                string file = FindFile(path);
                if (file != null)
                {
                    return new TextAsset(File.ReadAllBytes(file));
                }
            }
            // Any path asked for as a Sprite, Texture2D, Texture or AudioClip gives a blank asset
            // in this stub, even when no file exists; Unity returns null when nothing is found at
            // the path.
            if (type == typeof(Sprite))
            {
                return new Sprite();
            }
            if (type == typeof(Texture2D) || type == typeof(Texture))
            {
                return new Texture2D(1, 1);
            }
            if (type == typeof(AudioClip))
            {
                return AudioClip.Create(Path.GetFileName(path), 44100, 1, 44100, false);
            }
            return null;
        }

        private static string FindFile(string path)
        {
            string folder = EngineHost.ResourcesPath;
            if (string.IsNullOrEmpty(folder))
            {
                return null;
            }
            string dir = Path.GetDirectoryName(Path.Combine(folder, path));
            if (!Directory.Exists(dir))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(path) && !file.EndsWith(".meta"))
                {
                    return file;
                }
            }
            return null;
        }

        internal static void Reset()
        {
            s_Loaded.Clear();
        }
    }

    /// <summary>A text file from Resources.</summary>
    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        public string text
        {
            get
            {
                string s = System.Text.Encoding.UTF8.GetString(m_Bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public override string ToString()
        {
            return text;
        }
    }
}
