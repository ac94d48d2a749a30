// Stand-in for UnityEngine (a whole engine, not rebuilt): Resources — text assets from the Resources folder
// beside the program, prefabs from their views (one text line per object), blank placeholders for missing art.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> sCache = new Dictionary<string, Object>();
        static readonly HashSet<string> sLoading = new HashSet<string>();

        /// Where Resources.Load reads: the folder `Resources` beside the program.
        internal static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        /// An asset type (the game's TextAsset, a view's font): its file or a blank one, never a view.
        public static Object Load(string path, Type systemTypeInstance)
        {
            // Unlike Unity, which returns null when the path holds no asset of that type, every
            // type other than TextAsset gets a cached blank instance made with its non-public
            // constructor. So a GameObject asked for here is never the view at that path. A
            // TextAsset with no file does give null.
            if (typeof(TextAsset).IsAssignableFrom(systemTypeInstance)) return LoadText(path, true);
            return Placeholder(path, systemTypeInstance);
        }

        /// A view (path.txt) as a prefab template, else path.json / path.bytes as a TextAsset, else a blank
        /// placeholder: an AudioClip under Music/ or Audio/, an empty GameObject template anywhere else.
        public static Object Load(string path)
        {
            Object cached;
            if (sCache.TryGetValue(path, out cached)) return cached;
            Object o;
            string view = FindFile(path, ".txt");
            if (view != null)
            {
                if (!sLoading.Add(path)) throw new InvalidOperationException("view " + path + " refers to itself; use . for its root");
                try
                {
                    o = ViewLoader.Load(view, LastPart(path));
                }
                finally
                {
                    sLoading.Remove(path);
                }
            }
            else
            {
                o = LoadText(path, false);
                // Where Unity's Resources.Load returns null for a path with no asset, this never
                // does: the path gets a blank AudioClip or an empty GameObject, cached like any
                // other result.
                if (o == null)
                {
                    string p = path.Replace('\\', '/');
                    if (p.StartsWith("Music/", StringComparison.OrdinalIgnoreCase) || p.StartsWith("Audio/", StringComparison.OrdinalIgnoreCase))
                    {
                        o = new AudioClip();
                        o.name = LastPart(path);
                    }
                    else
                    {
                        o = new GameObject(LastPart(path), false);
                    }
                }
            }
            sCache[path] = o;
            return o;
        }

        /// The views in that folder.
        public static Object[] LoadAll(string path)
        {
            List<Object> list = new List<Object>();
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return list.ToArray();
            // Only the .txt views directly in this folder are found, in ordinal name order, while
            // Unity's LoadAll returns every asset at the path, text and audio included.
            string[] files = Directory.GetFiles(dir, "*.txt");
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string f in files)
            {
                list.Add(Load(path.TrimEnd('/') + "/" + Path.GetFileNameWithoutExtension(f)));
            }
            return list.ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is unloaded here: every loaded object stays in the cache, while Unity frees
            // assets that nothing references.
            return new AsyncOperation();
        }

        static TextAsset LoadText(string path, bool withTxt)
        {
            string key = "text:" + path;
            Object cached;
            if (sCache.TryGetValue(key, out cached)) return (TextAsset)cached;
            string[] exts = withTxt ? new[] { ".json", ".txt", ".bytes" } : new[] { ".json", ".bytes" };
            foreach (string ext in exts)
            {
                string f = FindFile(path, ext);
                if (f == null) continue;
                TextAsset t = new TextAsset(LastPart(path), File.ReadAllBytes(f));
                sCache[key] = t;
                return t;
            }
            return null;
        }

        /// A blank object of the asked type for art that is not here.
        static Object Placeholder(string path, Type type)
        {
            string key = "blank:" + type.FullName + ":" + path;
            Object cached;
            if (sCache.TryGetValue(key, out cached)) return cached;
            Object o = (Object)Activator.CreateInstance(type, true);
            o.name = LastPart(path);
            sCache[key] = o;
            return o;
        }

        /// The resource file, matched without regard to case as Unity does.
        static string FindFile(string path, string ext)
        {
            string full = Path.Combine(Root, path.Replace('\\', '/') + ext);
            if (File.Exists(full)) return full;
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            string want = Path.GetFileName(full);
            foreach (string f in Directory.GetFiles(dir))
            {
                if (string.Equals(Path.GetFileName(f), want, StringComparison.OrdinalIgnoreCase)) return f;
            }
            return null;
        }

        internal static string LastPart(string path)
        {
            string p = path.Replace('\\', '/').TrimEnd('/');
            int i = p.LastIndexOf('/');
            return i < 0 ? p : p.Substring(i + 1);
        }
    }

    /// Reads a view: one line per object in hierarchy order,
    /// `<path> <Component>[{field=value;...}] ... [@active=false]`; `#` comments.
    internal static class ViewLoader
    {
        sealed class Assign
        {
            internal Component Target;
            internal string Field;
            internal string Value;
            internal int Line;
        }

        internal static GameObject Load(string file, string name)
        {
            GameObject root = new GameObject(name, false);
            List<Assign> assigns = new List<Assign>();
            string[] lines = File.ReadAllLines(file);
            for (int n = 0; n < lines.Length; n++)
            {
                string line = lines[n].Trim();
                if (line.Length == 0 || line[0] == '#') continue;
                int i = 0;
                string path = ReadToken(line, ref i);
                GameObject g = path == "." ? root : MakePath(root, path);
                while (true)
                {
                    while (i < line.Length && char.IsWhiteSpace(line[i])) i++;
                    if (i >= line.Length) break;
                    if (line[i] == '@')
                    {
                        string opt = ReadToken(line, ref i).Substring(1);
                        int eq = opt.IndexOf('=');
                        string key = eq < 0 ? opt : opt.Substring(0, eq);
                        string val = eq < 0 ? "" : opt.Substring(eq + 1);
                        if (key == "active") g.mActiveSelf = bool.Parse(val);
                        else Error(file, n, "unknown option @" + key);
                        continue;
                    }
                    int start = i;
                    while (i < line.Length && !char.IsWhiteSpace(line[i]) && line[i] != '{') i++;
                    string typeName = line.Substring(start, i - start);
                    string fields = null;
                    if (i < line.Length && line[i] == '{')
                    {
                        int close = line.IndexOf('}', i);
                        if (close < 0)
                        {
                            Error(file, n, "missing }");
                            close = line.Length - 1;
                        }
                        fields = line.Substring(i + 1, close - i - 1);
                        i = close + 1;
                    }
                    Type t = EngineLoop.FindType(typeName);
                    if (t == null || !typeof(Component).IsAssignableFrom(t))
                    {
                        Error(file, n, "unknown component " + typeName);
                        continue;
                    }
                    Component c = t == typeof(Transform) ? g.transform : g.AddComponent(t);
                    if (fields == null) continue;
                    foreach (string pair in fields.Split(';'))
                    {
                        if (pair.Trim().Length == 0) continue;
                        int eq = pair.IndexOf('=');
                        if (eq < 0)
                        {
                            Error(file, n, "field without value: " + pair);
                            continue;
                        }
                        assigns.Add(new Assign { Target = c, Field = pair.Substring(0, eq).Trim(), Value = pair.Substring(eq + 1).Trim(), Line = n });
                    }
                }
            }
            foreach (Assign a in assigns)
            {
                try
                {
                    SetMember(root, a.Target, a.Field, a.Value);
                }
                catch (Exception e)
                {
                    Error(file, a.Line, a.Target.GetType().Name + "." + a.Field + ": " + e.Message);
                }
            }
            return root;
        }

        static string ReadToken(string line, ref int i)
        {
            int start = i;
            while (i < line.Length && !char.IsWhiteSpace(line[i])) i++;
            return line.Substring(start, i - start);
        }

        static GameObject MakePath(GameObject root, string path)
        {
            Transform t = root.transform;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = t.Find(part);
                if (next == null)
                {
                    GameObject g = new GameObject(part, false);
                    g.transform.AttachInternal(t);
                    next = g.transform;
                }
                t = next;
            }
            return t.mGameObject;
        }

        static void SetMember(GameObject root, Component c, string name, string value)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy;
            // Only public fields and writable public properties can be set, whereas Unity's prefab
            // data also holds private fields marked [SerializeField] and never sets properties.
            FieldInfo f = c.GetType().GetField(name, flags);
            if (f != null)
            {
                f.SetValue(c, Convert(root, f.FieldType, value));
                return;
            }
            PropertyInfo p = c.GetType().GetProperty(name, flags);
            if (p != null && p.CanWrite)
            {
                p.SetValue(c, Convert(root, p.PropertyType, value));
                return;
            }
            throw new MissingMemberException("no public field or property " + name);
        }

        static object Convert(GameObject root, Type type, string value)
        {
            if (type == typeof(string)) return value;
            if (value.StartsWith("res:")) return ResourceRef(type, value.Substring(4));
            // A field of a Component type can be filled only through res: from another resource,
            // while Unity prefabs can also point such a field at a component inside the same
            // prefab.
            if (type == typeof(GameObject))
            {
                Transform t = value == "." ? root.transform : root.transform.Find(value);
                if (t == null) throw new ArgumentException("no object at " + value);
                return t.mGameObject;
            }
            if (type == typeof(bool)) return bool.Parse(value);
            if (type == typeof(Vector3))
            {
                string[] s = value.Split(',');
                float[] v = new float[3];
                for (int i = 0; i < s.Length && i < 3; i++) v[i] = float.Parse(s[i], CultureInfo.InvariantCulture);
                return new Vector3(v[0], v[1], v[2]);
            }
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// Another resource: the component of the field's type on its template root, or a blank asset.
        static object ResourceRef(Type type, string path)
        {
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject g = Resources.Load(path) as GameObject;
                Component c = g != null ? g.GetComponent(type) : null;
                if (c == null) throw new ArgumentException("no " + type.Name + " on resource " + path);
                return c;
            }
            return Resources.Load(path, type);
        }

        static void Error(string file, int line, string message)
        {
            Debug.LogError("View " + Path.GetFileName(file) + ":" + (line + 1) + ": " + message);
        }
    }
}
