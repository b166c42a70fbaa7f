// Stand-in for UnityEngine.Resources, TextAsset and ScriptableObject (Unity engine): assets the host registered, and text files under dataPath/Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Registered assets are searched first, in registration order, so the first entry with a
    /// matching path and type wins; text files read from disk stay in a cache that Reset empties.
    /// </summary>
    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            m_Bytes = Encoding.UTF8.GetBytes(text ?? "");
        }

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        public byte[] bytes
        {
            get { return m_Bytes; }
        }

        public string text
        {
            get
            {
                using (StreamReader reader = new StreamReader(new MemoryStream(m_Bytes), Encoding.UTF8, true))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        public override string ToString()
        {
            return text;
        }
    }

    public class ScriptableObject : Object
    {

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            foreach (string message in new string[] { "Awake", "OnEnable" })
            {
                System.Reflection.MethodInfo m = LifeCycle.FindMethod(type, message, 0);
                if (m != null)
                {
                    m.Invoke(so, null);
                }
            }
            return so;
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Only files with these extensions load as a TextAsset here, unlike Unity, which also
        /// imports .xml, .html, .htm, .yaml and .fnt files as text assets.
        /// </summary>
        private static readonly string[] s_TextExtensions = { ".bytes", ".txt", ".csv", ".json" };
        private static readonly List<KeyValuePair<string, Object>> s_Assets = new List<KeyValuePair<string, Object>>();
        private static readonly Dictionary<string, TextAsset> s_Texts = new Dictionary<string, TextAsset>(StringComparer.OrdinalIgnoreCase);

        internal static void Register(string path, Object asset)
        {
            s_Assets.Add(new KeyValuePair<string, Object>(Normalize(path), asset));
        }

        internal static void Reset()
        {
            s_Texts.Clear();
        }

        private static string Normalize(string path)
        {
            return (path ?? "").Replace('\\', '/').Trim('/');
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            path = Normalize(path);
            foreach (KeyValuePair<string, Object> entry in s_Assets)
            {
                if (string.Equals(entry.Key, path, StringComparison.OrdinalIgnoreCase) && systemTypeInstance.IsInstanceOfType(entry.Value))
                {
                    return entry.Value;
                }
            }
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                return LoadText(path);
            }
            return null;
        }

        public static Object[] LoadAll(string path)
        {
            return LoadAll(path, typeof(Object));
        }

        // Everything registered at the path or under it as a folder, then the text files of that folder.
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            path = Normalize(path);
            string prefix = path.Length == 0 ? "" : path + "/";
            List<Object> found = new List<Object>();
            foreach (KeyValuePair<string, Object> entry in s_Assets)
            {
                bool inPath = string.Equals(entry.Key, path, StringComparison.OrdinalIgnoreCase) || entry.Key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase);
                if (inPath && systemTypeInstance.IsInstanceOfType(entry.Value))
                {
                    found.Add(entry.Value);
                }
            }
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                string root = Path.Combine(Application.dataPath, "Resources");
                string dir = Path.Combine(root, path);
                if (Directory.Exists(dir))
                {
                    foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
                    {
                        if (Array.IndexOf(s_TextExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0)
                        {
                            string rel = Path.GetRelativePath(root, file).Replace('\\', '/');
                            found.Add(LoadText(rel.Substring(0, rel.Length - Path.GetExtension(rel).Length)));
                        }
                    }
                }
            }
            return found.ToArray();
        }

        // Registered assets (with the objects and components of registered prefabs), loaded texts and every live object.
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            Object[] all = FindObjectsOfTypeAll(typeof(T));
            T[] result = new T[all.Length];
            for (int i = 0; i < all.Length; i++)
            {
                result[i] = (T)all[i];
            }
            return result;
        }

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            List<Object> found = new List<Object>();
            HashSet<Object> seen = new HashSet<Object>(ReferenceEqualityComparer.Instance);
            foreach (KeyValuePair<string, Object> entry in s_Assets)
            {
                GameObject go = entry.Value as GameObject;
                if (go != null)
                {
                    foreach (GameObject g in World.Subtree(go))
                    {
                        Collect(g, type, found, seen);
                    }
                }
                else if (type.IsInstanceOfType(entry.Value) && seen.Add(entry.Value))
                {
                    found.Add(entry.Value);
                }
            }
            foreach (TextAsset text in s_Texts.Values)
            {
                if (text != null && type.IsInstanceOfType(text) && seen.Add(text))
                {
                    found.Add(text);
                }
            }
            foreach (GameObject go in World.LiveObjects())
            {
                if (!go.m_Destroyed)
                {
                    Collect(go, type, found, seen);
                }
            }
            return found.ToArray();
        }

        private static void Collect(GameObject go, Type type, List<Object> found, HashSet<Object> seen)
        {
            if (type.IsInstanceOfType(go) && seen.Add(go))
            {
                found.Add(go);
            }
            foreach (Component c in go.m_Components)
            {
                if (type.IsInstanceOfType(c) && seen.Add(c))
                {
                    found.Add(c);
                }
            }
        }

        private static TextAsset LoadText(string path)
        {
            TextAsset cached;
            if (s_Texts.TryGetValue(path, out cached))
            {
                return cached;
            }
            string file = FindTextFile(path);
            TextAsset text = null;
            if (file != null)
            {
                text = new TextAsset(File.ReadAllBytes(file));
                text.name = Path.GetFileNameWithoutExtension(file);
                s_Texts[path] = text;
            }
            return text;
        }

        // Unity's resource paths ignore case; the file system here does not, so each part is matched without case.
        private static string FindTextFile(string path)
        {
            string dir = Path.Combine(Application.dataPath, "Resources");
            string[] parts = path.Split('/');
            for (int i = 0; i < parts.Length; i++)
            {
                if (!Directory.Exists(dir))
                {
                    return null;
                }
                bool last = i == parts.Length - 1;
                string next = null;
                foreach (string entry in last ? Directory.GetFiles(dir) : Directory.GetDirectories(dir))
                {
                    string entryName = Path.GetFileName(entry);
                    if (last)
                    {
                        string ext = Path.GetExtension(entryName).ToLowerInvariant();
                        if (Array.IndexOf(s_TextExtensions, ext) < 0 || !string.Equals(Path.GetFileNameWithoutExtension(entryName), parts[i], StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }
                    }
                    else if (!string.Equals(entryName, parts[i], StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    next = entry;
                    if (entryName.StartsWith(parts[i], StringComparison.Ordinal))
                    {
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                dir = next;
            }
            return dir;
        }
    }
}
