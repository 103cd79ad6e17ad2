// Stand-in for the Unity engine (UnityEngine): Resources.Load over <dataPath>/Resources, the assets it returns,
// and the view text format that stands for prefabs and scenes (one node a line: path, component types, field=value;
// a Vector3 value is written x,y,z; the path "." is the prefab's root).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly string[] extensions = { ".prefab", ".xml", ".txt", ".bytes", ".renderTexture", ".png", ".jpg", ".mp3", ".ogg", ".wav" };

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        /// <summary>The asset at the path, or null when there is none of that type.</summary>
        public static Object Load(string path, Type type)
        {
            string key = path + "|" + type.FullName;
            if (loaded.TryGetValue(key, out Object cached)) return cached;
            string basePath = Path.Combine(Application.dataPath, "Resources", path);
            foreach (string ext in extensions)
            {
                if (!File.Exists(basePath + ext)) continue;
                Object asset = Read(basePath + ext, ext, Path.GetFileName(path));
                if (!type.IsInstanceOfType(asset)) continue;
                loaded[key] = asset;
                return asset;
            }
            return null;
        }

        static Object Read(string file, string ext, string name)
        {
            switch (ext)
            {
                case ".prefab": return ViewFile.Build(File.ReadAllLines(file), name, true);
                // Render textures, images and sound files are not read, and each asset is an empty
                // object that carries only its name; in Unity, textures hold their pixels and
                // clips hold their samples.
                case ".renderTexture": return new RenderTexture { name = name };
                case ".png":
                case ".jpg": return new Texture2D { name = name };
                case ".mp3":
                case ".ogg":
                case ".wav": return new AudioClip { name = name };
                default: return new TextAsset(File.ReadAllBytes(file)) { name = name };
            }
        }
    }

    /// <summary>Builds a tree of GameObjects from the view text: a prefab under one root, or a scene's roots.</summary>
    internal static class ViewFile
    {
        internal static GameObject Build(string[] lines, string name, bool asset)
        {
            GameObject root = asset ? new GameObject(name, true) : null;
            foreach (string raw in lines)
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                List<string> tokens = Tokens(line);
                GameObject node = asset && tokens[0] == "." ? root : asset ? Node(root.transform, tokens[0]) : SceneNode(tokens[0]);
                for (int i = 1; i < tokens.Count; i++)
                {
                    int eq = tokens[i].IndexOf('=');
                    if (eq < 0) node.AddComponent(FindType(tokens[i]));
                    else Set(node, tokens[i].Substring(0, eq), tokens[i].Substring(eq + 1));
                }
            }
            return root;
        }

        static GameObject SceneNode(string path)
        {
            string[] parts = path.Split(new[] { '/' }, 2);
            GameObject root = null;
            foreach (GameObject r in PlayerLoop.roots) if (r.name == parts[0] && !r.keepOnLoad) root = r;
            if (root == null) root = new GameObject(parts[0]);
            return parts.Length == 1 ? root : Node(root.transform, parts[1]);
        }

        static GameObject Node(Transform root, string path)
        {
            Transform current = root;
            foreach (string part in path.Split('/'))
            {
                Transform next = current.Find(part);
                if (next == null)
                {
                    GameObject go = new GameObject(part, current.gameObject.isAsset);
                    go.transform.SetParent(current, false);
                    next = go.transform;
                }
                current = next;
            }
            return current.gameObject;
        }

        /// <summary>Splits on spaces; a token in double quotes may hold spaces (a node name such as "bg 1").</summary>
        static List<string> Tokens(string line)
        {
            List<string> tokens = new List<string>();
            StringBuilder sb = new StringBuilder();
            bool quoted = false, any = false;
            foreach (char ch in line)
            {
                if (ch == '"') { quoted = !quoted; any = true; }
                else if (ch == ' ' && !quoted)
                {
                    if (any) tokens.Add(sb.ToString());
                    sb.Clear();
                    any = false;
                }
                else { sb.Append(ch); any = true; }
            }
            if (any) tokens.Add(sb.ToString());
            return tokens;
        }

        /// <summary>A component type of a loaded assembly, or of one they reference (loaded on first use, as NGUI's).</summary>
        static Type FindType(string name)
        {
            for (int pass = 0; pass < 2; pass++)
            {
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
                    if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
                }
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                    foreach (AssemblyName r in a.GetReferencedAssemblies())
                        try { Assembly.Load(r); } catch (System.IO.IOException) { }
            }
            throw new InvalidOperationException("view: no component type " + name);
        }

        /// <summary>active=false hides the node; any other field=value goes to the node's component that has that field or property.</summary>
        static void Set(GameObject node, string field, string value)
        {
            if (field == "active")
            {
                node.SetActive(bool.Parse(value));
                return;
            }
            foreach (Component c in node.components)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public;
                FieldInfo f = c.GetType().GetField(field, flags);
                PropertyInfo p = c.GetType().GetProperty(field, flags);
                if (f != null) f.SetValue(c, Convert(value, f.FieldType));
                else if (p != null && p.CanWrite) p.SetValue(c, Convert(value, p.PropertyType));
                else continue;
                return;
            }
            throw new InvalidOperationException("view: no component of " + node.name + " has " + field);
        }

        static object Convert(string value, Type type)
        {
            if (type.IsEnum) return Enum.Parse(type, value);
            if (type == typeof(Vector3))
            {
                string[] xyz = value.Split(',');
                return new Vector3(float.Parse(xyz[0], CultureInfo.InvariantCulture), float.Parse(xyz[1], CultureInfo.InvariantCulture), float.Parse(xyz[2], CultureInfo.InvariantCulture));
            }
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset(byte[] data) { this.data = data; }

        public string text { get { return Encoding.UTF8.GetString(data); } }
        public byte[] bytes { get { return data; } }
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class RenderTexture : Texture { }

    public class AudioClip : Object { }
}
