// Stand-in of the Unity engine (UnityEngine): reader / writer of the asset files (prefabs, resources, assets).
// Format: JSON. A GameObject file (".prefab", or any resource) is a node
//   {"GameObject": "ER Road Network", "active": true, "tag": "Untagged", "layer": 0,
//    "position": [0,0,0], "rotation": [0,0,0] (euler), "scale": [1,1,1],
//    "components": [{"type": "EasyRoads3Dv3.ERModularBase", "fields": {"roadWidth": 6, "roadTypes": ["a","b"]}}],
//    "children": [ <node>, ... ]}
// Any other asset (ScriptableObject, Material, Mesh, ...) is {"type": "<type full or short name>", "name": "...", "fields": {...}}.
// Field values follow the field's type: numbers, bools, strings, enums by name, Vector2/3/4 Quaternion Color Rect as number
// arrays, Bounds [cx,cy,cz,ex,ey,ez], arrays / lists as JSON arrays, [Serializable] classes as objects of their fields,
// Object references as "res:<Resources path>", "asset:<Assets/... path>", "node:<child path>[#<component type>]" (inside this
// file's tree; "" is the root), or an inline {"type": ..., "fields": ...} object. Missing fields keep their defaults.
// Files that are not JSON load as TextAsset (text) or Texture2D (.png/.jpg/.tga/.psd).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    /// <summary>
    /// Loads each asset file once per full path and writes objects back, with Read choosing image,
    /// JSON or text by extension and content. JSON reading builds the whole GameObject tree first
    /// and then fills component fields, queuing node: references as fixups that run at the end.
    /// Writing turns references into node paths, res:/asset: paths of cached main assets, or inline
    /// objects, and moves files of package Resources folders into the project.
    /// </summary>
    public static class AssetStore
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.Ordinal);
        // a new editor session (the host) starts with nothing loaded
        public static void ClearCache() { loaded.Clear(); }
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        // maps an asset path ("Assets/...") to a file path; set by the editor stand-in
        public static Func<string, string> ResolveAssetPath = DefaultResolve;
        // "Assets/..." lies in Application.dataPath; other paths are files as given
        public static string DefaultResolve(string p)
        {
            if (p == null) return null;
            p = p.Replace('\\', '/');
            if (!(p == "Assets" || p.StartsWith("Assets/"))) return p;
            string file = Application.dataPath + p.Substring(6);
            // a file of the package's Resources folder in the project (PackageFolder) that the project lacks: the package's copy
            string pkg = PackageFolder(), rel = pkg == null ? ".." : Path.GetRelativePath(pkg, file);
            if (!rel.StartsWith("..") && !File.Exists(file) && !Directory.Exists(file))
                foreach (string root in Resources.Root)
                {
                    string f = Path.Combine(root, rel);
                    if (File.Exists(f) || Directory.Exists(f)) return f;
                }
            return file;
        }
        static readonly string[] imageExt = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".tif", ".bmp", ".exr" };
        static readonly string[] textExt = { ".txt", ".json", ".xml", ".csv", ".bytes", ".html", ".htm", ".yaml", ".md", ".kml", ".osm" };

        static string Key(string file) { return Path.GetFullPath(file); }

        // the object stored in a file (cached: the same file gives the same object while it lives)
        public static Object Load(string file, Type wanted)
        {
            if (file == null || !File.Exists(file)) return null;
            string key = Key(file);
            // An entry that tests false, as a destroyed object does, is read from the file again
            // and replaces the cached one.
            if (!loaded.TryGetValue(key, out Object o) || !o)
            {
                o = Read(file);
                if (o == null) return null;
                loaded[key] = o;
            }
            if (wanted != null && !wanted.IsInstanceOfType(o) && o is GameObject go && typeof(Component).IsAssignableFrom(wanted))
                return go.GetComponent(wanted);
            return o;
        }
        public static Object Cached(string file) { loaded.TryGetValue(Key(file), out Object o); return o ? o : null; }
        public static void SetCached(string file, Object o) { if (o == null) loaded.Remove(Key(file)); else loaded[Key(file)] = o; }
        public static void Forget(string file) { loaded.Remove(Key(file)); }

        static Object Read(string file)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            if (imageExt.Contains(ext))
            {
                var t = new Texture2D(2, 2);
                t.LoadImage(File.ReadAllBytes(file));
                t.name = Path.GetFileNameWithoutExtension(file);
                t.AssetPath = file;
                return t;
            }
            string text = File.ReadAllText(file);
            JsonNode root = null;
            // A file with a text extension other than .json is never parsed, so a .txt holding
            // JSON still loads as a TextAsset.
            if (!textExt.Contains(ext) || ext == ".json")
            {
                try { root = JsonNode.Parse(text); } catch (JsonException) { root = null; }
            }
            if (root is JsonObject jo && (jo.ContainsKey("GameObject") || jo.ContainsKey("type")))
            {
                Object o = FromJson(jo, file);
                if (o != null && string.IsNullOrEmpty(o.m_Name)) o.m_Name = Path.GetFileNameWithoutExtension(file);
                return o;
            }
            var ta = TextAsset.FromBytes(File.ReadAllBytes(file));
            ta.name = Path.GetFileNameWithoutExtension(file);
            ta.AssetPath = file;
            return ta;
        }

        // ---------------- reading
        sealed class ReadContext
        {
            public string file;
            public GameObject root;
            public readonly List<Action> fixups = new List<Action>();
        }

        public static Object FromJson(JsonObject jo, string file)
        {
            var ctx = new ReadContext { file = file };
            Object result;
            if (jo.ContainsKey("GameObject"))
            {
                var pending = new List<KeyValuePair<Component, JsonObject>>();
                ctx.root = ReadNode(jo, null, ctx, pending);
                foreach (var p in pending) ReadFields(p.Key, p.Value, ctx);
                foreach (Component c in ctx.root.GetComponentsInChildren<Component>(true)) Cloner.FillNulls(c, 0);
                result = ctx.root;
            }
            else result = ReadObject(jo, ctx);
            // Fixups run last, after ctx.root is set and every field is filled, so node:
            // references resolve against the finished tree.
            foreach (Action a in ctx.fixups) a();
            return result;
        }

        static GameObject ReadNode(JsonObject n, Transform parent, ReadContext ctx, List<KeyValuePair<Component, JsonObject>> pending)
        {
            GameObject g = GameObject.CreateAssetObject((string)n["GameObject"] ?? "GameObject");
            g.AssetPath = ctx.file;
            if (parent != null) { g.transform.m_Parent = parent; parent.m_Children.Add(g.transform); }
            if (n["active"] != null) g.m_Active = (bool)n["active"];
            if (n["tag"] != null) g.tag = (string)n["tag"];
            if (n["layer"] != null) g.layer = (int)n["layer"];
            if (n["isStatic"] != null) g.isStatic = (bool)n["isStatic"];
            if (n["position"] is JsonArray pa) g.transform.localPosition = (Vector3)ReadValue(pa, typeof(Vector3), ctx);
            if (n["rotation"] is JsonArray ra)
                g.transform.localRotation = ra.Count == 4 ? (Quaternion)ReadValue(ra, typeof(Quaternion), ctx) : Quaternion.Euler((Vector3)ReadValue(ra, typeof(Vector3), ctx));
            if (n["scale"] is JsonArray sa) g.transform.localScale = (Vector3)ReadValue(sa, typeof(Vector3), ctx);
            if (n["components"] is JsonArray comps)
                foreach (JsonNode cn in comps)
                {
                    if (!(cn is JsonObject co)) continue;
                    Type t = FindType((string)co["type"]);
                    if (t == null || !typeof(Component).IsAssignableFrom(t)) continue;
                    // A Transform entry reuses the node's own transform rather than adding a
                    // second one.
                    Component c = t == typeof(Transform) ? g.transform : (Component)Activator.CreateInstance(t, true);
                    if (!(c is Transform)) g.AttachComponent(c);
                    c.AssetPath = ctx.file;
                    if (co["fields"] is JsonObject fo) pending.Add(new KeyValuePair<Component, JsonObject>(c, fo));
                }
            if (n["children"] is JsonArray kids)
                foreach (JsonNode k in kids) if (k is JsonObject ko) ReadNode(ko, g.transform, ctx, pending);
            return g;
        }

        static Object ReadObject(JsonObject jo, ReadContext ctx)
        {
            Type t = FindType((string)jo["type"]);
            if (t == null || !typeof(Object).IsAssignableFrom(t) || t.IsAbstract) return null;
            Object o;
            if (typeof(ScriptableObject).IsAssignableFrom(t)) o = (Object)Activator.CreateInstance(t, true);
            else if (t == typeof(Texture2D)) o = new Texture2D(2, 2);
            else o = (Object)Activator.CreateInstance(t, true);
            o.m_Name = (string)jo["name"] ?? "";
            o.AssetPath = ctx.file;
            if (jo["fields"] is JsonObject fo) ReadFields(o, fo, ctx);
            Cloner.FillNulls(o, 0);
            if (o is ScriptableObject) { Component.CallMessage(o, "Awake"); Component.CallMessage(o, "OnEnable"); }
            return o;
        }

        static void ReadFields(object target, JsonObject fields, ReadContext ctx)
        {
            FieldInfo[] fs = Cloner.SerializedFields(target.GetType());
            foreach (var kv in fields)
            {
                FieldInfo f = fs.FirstOrDefault(x => x.Name == kv.Key) ?? fs.FirstOrDefault(x => BackingName(x) == kv.Key);
                if (f == null) continue;
                try
                {
                    object v = ReadValue(kv.Value, f.FieldType, ctx);
                    if (v is Deferred d) { object tgt = target; ctx.fixups.Add(() => f.SetValue(tgt, d.Resolve())); }
                    else f.SetValue(target, v);
                }
                catch (Exception) { }
            }
        }
        /// <summary>
        /// Turns an auto-property's backing field name into the property name, so
        /// "&lt;speed&gt;k__BackingField" is matched and written as "speed".
        /// </summary>
        static string BackingName(FieldInfo f)
        {
            string n = f.Name;
            return n.StartsWith("<") && n.Contains(">k__BackingField") ? n.Substring(1, n.IndexOf('>') - 1) : n;
        }

        sealed class Deferred { public Func<object> Resolve; }

        static float F(JsonNode n) { return n == null ? 0f : (float)n.GetValue<double>(); }
        static float[] Floats(JsonNode n) { return n is JsonArray a ? a.Select(F).ToArray() : new float[0]; }
        static float At(float[] a, int i, float d = 0f) { return i < a.Length ? a[i] : d; }

        static object ReadValue(JsonNode n, Type t, ReadContext ctx)
        {
            if (n == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return n is JsonValue ? n.ToString() : n.ToJsonString();
            if (t == typeof(bool)) { JsonValue jv = n.AsValue(); return jv.TryGetValue(out bool b) ? b : F(n) != 0; }
            if (t.IsEnum)
            {
                if (n is JsonValue ev && ev.TryGetValue(out string es)) return Enum.Parse(t, es, true);
                return Enum.ToObject(t, (long)n.GetValue<double>());
            }
            if (t.IsPrimitive || t == typeof(decimal))
            {
                if (n is JsonValue sv && sv.TryGetValue(out string s)) return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
                return Convert.ChangeType(n.GetValue<double>(), t, CultureInfo.InvariantCulture);
            }
            if (t == typeof(Vector2)) { float[] a = Floats(n); return new Vector2(At(a, 0), At(a, 1)); }
            if (t == typeof(Vector3)) { float[] a = Floats(n); return new Vector3(At(a, 0), At(a, 1), At(a, 2)); }
            if (t == typeof(Vector4)) { float[] a = Floats(n); return new Vector4(At(a, 0), At(a, 1), At(a, 2), At(a, 3)); }
            // Three numbers are Euler degrees; otherwise they are x, y, z, w with w defaulting to
            // 1, the form the writer uses.
            if (t == typeof(Quaternion)) { float[] a = Floats(n); return a.Length == 3 ? Quaternion.Euler(a[0], a[1], a[2]) : new Quaternion(At(a, 0), At(a, 1), At(a, 2), At(a, 3, 1f)); }
            if (t == typeof(Color)) { float[] a = Floats(n); return new Color(At(a, 0), At(a, 1), At(a, 2), At(a, 3, 1f)); }
            if (t == typeof(Color32)) { float[] a = Floats(n); return new Color32((byte)At(a, 0), (byte)At(a, 1), (byte)At(a, 2), (byte)At(a, 3, 255)); }
            if (t == typeof(Rect)) { float[] a = Floats(n); return new Rect(At(a, 0), At(a, 1), At(a, 2), At(a, 3)); }
            if (t == typeof(Bounds)) { float[] a = Floats(n); var b = new Bounds(new Vector3(At(a, 0), At(a, 1), At(a, 2)), Vector3.zero); b.extents = new Vector3(At(a, 3), At(a, 4), At(a, 5)); return b; }
            if (t == typeof(Matrix4x4)) { float[] a = Floats(n); var m = new Matrix4x4(); for (int i = 0; i < 16 && i < a.Length; i++) m[i] = a[i]; return m; }
            if (t == typeof(LayerMask)) return (LayerMask)(int)F(n);
            if (typeof(Object).IsAssignableFrom(t)) return ReadReference(n, t, ctx);
            if (t.IsArray)
            {
                Type et = t.GetElementType();
                if (t.GetArrayRank() > 1)
                {
                    var o = (JsonObject)n;
                    int[] dims = ((JsonArray)o["dims"]).Select(x => (int)x).ToArray();
                    Array arr = Array.CreateInstance(et, dims);
                    var data = (JsonArray)o["data"];
                    int[] idx = new int[dims.Length];
                    for (int i = 0; i < data.Count; i++)
                    {
                        int r = i;
                        // Flat data is laid out row-major: with dims [2,3], i = 4 gives idx [1,1].
                        // Unity's own serializer skips multidimensional arrays.
                        for (int d = dims.Length - 1; d >= 0; d--) { idx[d] = r % dims[d]; r /= dims[d]; }
                        arr.SetValue(ReadValue(data[i], et, ctx), idx);
                    }
                    return arr;
                }
                var ja = n as JsonArray ?? new JsonArray();
                Array res = Array.CreateInstance(et, ja.Count);
                for (int i = 0; i < ja.Count; i++) SetDeferred(res, i, ReadValue(ja[i], et, ctx), ctx);
                return res;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = t.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(t);
                var ja = n as JsonArray ?? new JsonArray();
                for (int i = 0; i < ja.Count; i++)
                {
                    object v = ReadValue(ja[i], et, ctx);
                    // A null placeholder keeps the slot so that the fixup can fill index k later.
                    if (v is Deferred d) { list.Add(null); int k = i; ctx.fixups.Add(() => list[k] = d.Resolve()); }
                    else list.Add(v);
                }
                return list;
            }
            if (n is JsonObject jo)
            {
                object o = t.IsValueType ? Activator.CreateInstance(t) : CreatePlain(t);
                ReadFields(o, jo, ctx);
                if (!t.IsValueType) Cloner.FillNulls(o, 1);
                return o;
            }
            return t.IsValueType ? Activator.CreateInstance(t) : null;
        }
        static object CreatePlain(Type t)
        {
            // Types without a usable constructor are created uninitialized, so their field
            // initializers do not run.
            try { return Activator.CreateInstance(t, true); }
            catch { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
        }
        static void SetDeferred(Array arr, int i, object v, ReadContext ctx)
        {
            if (v is Deferred d) ctx.fixups.Add(() => arr.SetValue(d.Resolve(), i));
            else arr.SetValue(v, i);
        }

        static object ReadReference(JsonNode n, Type t, ReadContext ctx)
        {
            if (n is JsonObject inline)
            {
                Object o = ReadObject(inline, ctx);
                return o != null && t.IsInstanceOfType(o) ? o : null;
            }
            string s = n.ToString();
            if (s.StartsWith("node:"))
            {
                string path = s.Substring(5), comp = null;
                int h = path.IndexOf('#');
                if (h >= 0) { comp = path.Substring(h + 1); path = path.Substring(0, h); }
                return new Deferred
                {
                    Resolve = () =>
                    {
                        if (ctx.root == null) return null;
                        Transform tr = path.Length == 0 ? ctx.root.transform : ctx.root.transform.Find(path);
                        if (tr == null) return null;
                        object r;
                        if (comp != null) { Type ct = FindType(comp); r = ct == null ? null : tr.gameObject.GetComponent(ct); }
                        else if (t == typeof(Transform)) r = tr;
                        else if (typeof(Component).IsAssignableFrom(t)) r = tr.gameObject.GetComponent(t);
                        else r = tr.gameObject;
                        return r != null && t.IsInstanceOfType(r) ? r : null;
                    }
                };
            }
            Object res = null;
            if (s.StartsWith("res:")) res = Resources.Load(s.Substring(4), t);
            else if (s.StartsWith("asset:")) res = Load(ResolveAssetPath(s.Substring(6)), t);
            return res != null && t.IsInstanceOfType(res) ? res : null;
        }

        public static Type FindType(string name)
        {
            Type r = FindLoadedType(name);
            if (r != null || string.IsNullOrEmpty(name)) return r;
            // load the assemblies that the loaded ones reference, then look again
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                foreach (AssemblyName an in a.GetReferencedAssemblies())
                    try { Assembly.Load(an); } catch (Exception) { }
            return FindLoadedType(name);
        }
        static Type FindLoadedType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            lock (types)
            {
                if (types.TryGetValue(name, out Type t) && t != null) return t;
                t = typeof(Object).Assembly.GetType("UnityEngine." + name, false);
                if (t == null)
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    t = a.GetType(name, false);
                    if (t != null) break;
                }
                if (t == null) t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType("UnityEditor." + name, false)).FirstOrDefault(x => x != null);
                if (t == null)
                    foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        t = ScriptableObject.SafeTypes(a).FirstOrDefault(x => x.Name == name || x.FullName == name);
                        if (t != null) break;
                    }
                if (t != null) types[name] = t;
                return t;
            }
        }

        // ---------------- writing
        sealed class WriteContext
        {
            public GameObject root;
            public string file;
            public readonly HashSet<object> inline = new HashSet<object>(ReferenceEqualityComparer.Instance);
        }

        // writes o to file and returns the file written: a file of a Resources.Root folder (read-only package content)
        // is written to the package's Resources folder in the project instead (PackageFolder, else Application.dataPath/Resources)
        public static string Save(Object o, string file)
        {
            file = WritableFile(file);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            File.WriteAllText(file, ToJson(o, file).ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
            return file;
        }
        public static string WritableFile(string file)
        {
            string full = Path.GetFullPath(file);
            string data = Path.GetRelativePath(Path.GetFullPath(Application.dataPath), full);
            // A file inside Application.dataPath is written where it is; only a file under a
            // Resources.Root folder is moved, keeping its path relative to that root.
            if (!data.StartsWith("..") && !Path.IsPathRooted(data)) return file;
            foreach (string root in Resources.Root)
            {
                string rel = Path.GetRelativePath(root, full);
                if (!rel.StartsWith("..") && !Path.IsPathRooted(rel)) return Path.Combine(PackageFolder() ?? Resources.ProjectFolder, rel);
            }
            return file;
        }
        // the package's Resources folder in the project: the Resources.Root folder under Application.dataPath (the runtime adds it)
        static string PackageFolder()
        {
            string data = Path.GetFullPath(Application.dataPath) + Path.DirectorySeparatorChar;
            // The trailing separator keeps a sibling folder whose name merely starts with the data
            // folder's name from counting as inside it.
            return Resources.Root.FirstOrDefault(r => Path.GetFullPath(r).StartsWith(data, StringComparison.Ordinal));
        }

        public static JsonObject ToJson(Object o, string file)
        {
            var ctx = new WriteContext { file = file };
            if (o is Component c) o = c.gameObject;
            if (o is GameObject g) { ctx.root = g; return WriteNode(g, ctx); }
            return WriteObject(o, ctx);
        }

        static JsonObject WriteNode(GameObject g, WriteContext ctx)
        {
            var n = new JsonObject
            {
                ["GameObject"] = g.m_Name,
                ["active"] = g.m_Active,
                ["tag"] = g.tag,
                ["layer"] = g.layer
            };
            if (g.isStatic) n["isStatic"] = true;
            Transform t = g.transform;
            n["position"] = WriteValue(t.localPosition, ctx);
            n["rotation"] = WriteValue(t.localRotation, ctx);
            n["scale"] = WriteValue(t.localScale, ctx);
            var comps = new JsonArray();
            foreach (Component c in g.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                comps.Add(new JsonObject { ["type"] = c.GetType().FullName, ["fields"] = WriteFields(c, ctx) });
            }
            n["components"] = comps;
            var kids = new JsonArray();
            foreach (Transform k in t.m_Children) if (!k.m_Destroyed) kids.Add(WriteNode(k.gameObject, ctx));
            n["children"] = kids;
            return n;
        }

        static JsonObject WriteObject(Object o, WriteContext ctx)
        {
            ctx.inline.Add(o);
            return new JsonObject { ["type"] = o.GetType().FullName, ["name"] = o.m_Name, ["fields"] = WriteFields(o, ctx) };
        }

        static JsonObject WriteFields(object o, WriteContext ctx)
        {
            var fo = new JsonObject();
            foreach (FieldInfo f in Cloner.SerializedFields(o.GetType()))
            {
                if (!Cloner.IsSerializableType(f.FieldType)) continue;
                try { fo[BackingName(f)] = WriteValue(f.GetValue(o), ctx); } catch (Exception) { }
            }
            return fo;
        }

        static JsonNode Arr(params float[] v) { var a = new JsonArray(); foreach (float x in v) a.Add(JsonValue.Create(x)); return a; }

        static JsonNode WriteValue(object v, WriteContext ctx)
        {
            if (v == null) return null;
            switch (v)
            {
                case string s: return JsonValue.Create(s);
                case bool b: return JsonValue.Create(b);
                // Enums are written by name, which ReadValue parses case-insensitively, where
                // Unity's serializer stores the number.
                case Enum e: return JsonValue.Create(e.ToString());
                // Non-finite floats become strings such as "NaN", which ReadValue turns back
                // through Convert.ChangeType.
                case float f: return float.IsFinite(f) ? JsonValue.Create(f) : JsonValue.Create(f.ToString(CultureInfo.InvariantCulture));
                case double d: return double.IsFinite(d) ? JsonValue.Create(d) : JsonValue.Create(d.ToString(CultureInfo.InvariantCulture));
                case Vector2 v2: return Arr(v2.x, v2.y);
                case Vector3 v3: return Arr(v3.x, v3.y, v3.z);
                case Vector4 v4: return Arr(v4.x, v4.y, v4.z, v4.w);
                case Quaternion q: return Arr(q.x, q.y, q.z, q.w);
                case Color c: return Arr(c.r, c.g, c.b, c.a);
                case Color32 c32: return Arr(c32.r, c32.g, c32.b, c32.a);
                case Rect r: return Arr(r.x, r.y, r.width, r.height);
                case Bounds bo: return Arr(bo.center.x, bo.center.y, bo.center.z, bo.extents.x, bo.extents.y, bo.extents.z);
                case Matrix4x4 m: { var a = new float[16]; for (int i = 0; i < 16; i++) a[i] = m[i]; return Arr(a); }
                case LayerMask lm: return JsonValue.Create(lm.value);
                case Object uo: return WriteReference(uo, ctx);
            }
            Type t = v.GetType();
            if (t.IsPrimitive || v is decimal) return JsonValue.Create(Convert.ToDouble(v, CultureInfo.InvariantCulture));
            if (v is Array arr)
            {
                if (arr.Rank > 1)
                {
                    var dims = new JsonArray(); for (int d = 0; d < arr.Rank; d++) dims.Add(arr.GetLength(d));
                    var data = new JsonArray(); foreach (object e in arr) data.Add(WriteValue(e, ctx));
                    return new JsonObject { ["dims"] = dims, ["data"] = data };
                }
                var ja = new JsonArray(); foreach (object e in arr) ja.Add(WriteValue(e, ctx)); return ja;
            }
            if (v is IList list) { var ja = new JsonArray(); foreach (object e in list) ja.Add(WriteValue(e, ctx)); return ja; }
            // An object already being written inline is cut off as null, so a cycle cannot recurse
            // forever.
            if (!Cloner.IsSerializableType(t) || ctx.inline.Contains(v)) return null;
            ctx.inline.Add(v);
            JsonObject res = WriteFields(v, ctx);
            ctx.inline.Remove(v);
            return res;
        }

        static JsonNode WriteReference(Object o, WriteContext ctx)
        {
            if (!o) return null;
            GameObject g = o as GameObject ?? (o is Component c ? c.gameObject : null);
            if (g != null)
            {
                if (ctx.root != null && g.transform.IsChildOf(ctx.root.transform))
                {
                    string path = PathIn(g.transform, ctx.root.transform);
                    // A component reference gets its type after "#"; a Transform stays a bare path
                    // and is read back by the field's type.
                    if (o is Component cc && !(o is Transform)) path += "#" + cc.GetType().FullName;
                    return JsonValue.Create("node:" + path);
                }
                string ap = MainAssetPath(g);
                return ap == null ? null : JsonValue.Create(ap);
            }
            string p = MainAssetPath(o);
            if (p != null) return JsonValue.Create(p);
            if (ctx.inline.Contains(o)) return null;
            return WriteObject(o, ctx);
        }

        // "res:..." / "asset:..." when o is the main object of a file
        static string MainAssetPath(Object o)
        {
            string file = o.AssetPath;
            if (file == null) return null;
            Object main;
            string full = File.Exists(file) ? file : ResolveAssetPath(file);
            // Only an object stored as the main object of a loaded file gets a path; anything else
            // is written inline.
            if (!loaded.TryGetValue(Key(full), out main) || !ReferenceEquals(main, o is Component c ? (Object)c.gameObject : o)) return null;
            foreach (string root in new[] { Resources.ProjectFolder }.Concat(Resources.Root))
            {
                string rel = Path.GetRelativePath(root, Path.GetFullPath(full));
                if (!rel.StartsWith("..") && !Path.IsPathRooted(rel))
                {
                    rel = rel.Replace('\\', '/');
                    // The extension is dropped for Resources paths, so
                    // ProjectFolder/Roads/a.prefab becomes "res:Roads/a".
                    return "res:" + rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
                }
            }
            return "asset:" + file;
        }

        static string PathIn(Transform t, Transform root)
        {
            var parts = new List<string>();
            // Collects names from t up to but not including root, so root itself gives "" and a
            // grandchild gives "Child/Grandchild".
            for (Transform x = t; x != null && x != root; x = x.parent) parts.Insert(0, x.gameObject.m_Name);
            return string.Join("/", parts);
        }
    }
}
