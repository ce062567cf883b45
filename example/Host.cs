// The host's part: does what the Unity editor does for the editor code, driven by a script of user steps.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Example
{
    /// <summary>
    /// Drives editor code without the Unity editor. Each script step changes the scene, queues
    /// scripted input or sends GUI and scene events. After every step the custom inspector is
    /// matched again to the current selection.
    /// </summary>
    public class Host
    {
        /// <summary>
        /// Menu items and [CustomEditor] types are looked up only in the assembly that holds the
        /// editor code, found through one of its types.
        /// </summary>
        static readonly Assembly EditorAssembly = typeof(EasyRoads3Dv3Editor.OCODQODCOO).Assembly;
        /// <summary>
        /// The custom editor currently drawn for the selection, or null when the selected object
        /// has none.
        /// </summary>
        public Editor Inspector;
        /// <summary>
        /// The object the inspector was last chosen for; it is compared with the selection so the
        /// editor is not rebuilt needlessly.
        /// </summary>
        GameObject inspected;
        /// <summary>
        /// Report lists only files under the data folder that were last written at or after this
        /// moment.
        /// </summary>
        readonly DateTime started = DateTime.Now;

        /// <summary>
        /// Clears the shared static state that the steps touch, so nothing from an earlier host
        /// carries into this run. Windows are closed from a copied array because closing a window
        /// changes the open list.
        /// </summary>
        public Host()
        {
            SceneRegistry.Clear();
            AssetStore.ClearCache();
            foreach (EditorWindow w in EditorWindow.OpenWindows.ToArray()) w.Close();
            EditorPrefs.Reset();
            ScriptedInput.Reset();
            Selection.activeGameObject = null;
        }

        public void Run(IEnumerable<string> lines)
        {
            foreach (string raw in lines)
            {
                string line = raw.Trim();
                // After trimming, blank lines and lines starting with # count as script comments
                // and are skipped.
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Step(line);
            }
        }

        // one user step, see README (Start)
        public void Step(string line)
        {
            // The verb is the text before the first space. rest is everything after it, trimmed,
            // or empty for a bare verb such as "gui".
            string verb = line.Split(' ')[0];
            string rest = line.Length > verb.Length ? line.Substring(verb.Length).Trim() : "";
            switch (verb)
            {
                // "terrain 100 200 5 painted" has the word removed before parsing, so the floats
                // are 100, 200 and 5. Painting follows only when the word ends the line.
                case "terrain": TerrainData data = MakeTerrain(Floats(rest.Replace("painted", ""))); if (rest.EndsWith("painted")) Paint(data); break;
                case "object": MakeObject(rest.Split(' ', StringSplitOptions.RemoveEmptyEntries)); break;
                // The first token names the object; everything after the first space is the prefab
                // path.
                case "prefab": PrefabUtility.CreatePrefab(rest.Substring(rest.IndexOf(' ') + 1).Trim(), Find(rest.Split(' ')[0])); break;
                case "menu": RunMenu(rest); break;
                case "move": Move(rest); break;
                case "select": Select(rest == "none" ? null : Find(rest)); break;
                // Input steps record what the user did and then run an inspector pass, so the
                // control that reads the click, tab or field value sees it during that pass.
                case "click": ScriptedInput.Clicks.Add(rest); Inspect(); break;
                case "tab": ScriptedInput.Tabs.Enqueue(int.Parse(rest)); Inspect(); break;
                case "set":
                    // With no '=' eq is -1 and Substring(0, -1) throws, so set needs the form
                    // NAME=VALUE.
                    int eq = rest.IndexOf('=');
                    ScriptedInput.Fields[rest.Substring(0, eq).Trim()] = rest.Substring(eq + 1).Trim();
                    Inspect();
                    break;
                // Dialog answers and chosen paths are only queued, with no inspector pass, so they
                // wait for a later step that reads them.
                case "answer": ScriptedInput.DialogAnswers.Enqueue(int.Parse(rest)); break;
                case "path": ScriptedInput.Paths.Enqueue(Existing(rest)); break;
                case "gui": Inspect(); break;
                case "scene": Scene(rest); break;
                case "window": Window(Floats(rest.Substring(rest.IndexOf(' ') + 1))); break;
                case "key": Key(rest); break;
                default: throw new ArgumentException("unknown step: " + line);
            }
            // A menu item, click or scene step can change the selection, so the inspector is
            // matched to it again after every step.
            FollowSelection();
            // a click that no control took during its step is dropped
            ScriptedInput.Clicks.Clear();
        }

        // a relative path that exists above the current or the program's folder (example/data/...), else as given
        static string Existing(string path)
        {
            // Each start folder is walked up to the root, and the first folder where the relative
            // path names an existing file wins. A rooted path stops the inner loop at once and
            // comes back unchanged.
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (DirectoryInfo d = new DirectoryInfo(start); d != null && !Path.IsPathRooted(path); d = d.Parent)
                    if (File.Exists(Path.Combine(d.FullName, path))) return Path.Combine(d.FullName, path);
            return path;
        }

        static float[] Floats(string s)
        {
            // Numbers are parsed with the invariant culture, so 2.5 means two and a half whatever
            // the machine locale; runs of spaces are ignored.
            return s.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
        }

        // as the user paints a terrain: a tree every 10 m, grass on every detail cell, a second splat texture ("road")
        static void Paint(TerrainData data)
        {
            // Tree positions are normalized to 0..1 of the terrain size; a 100 x 200 terrain gets
            // 10 x 20 = 200 trees.
            List<TreeInstance> trees = new List<TreeInstance>();
            for (float x = 0; x < data.size.x; x += 10)
                for (float z = 0; z < data.size.z; z += 10) trees.Add(new TreeInstance { position = new Vector3(x / data.size.x, 0, z / data.size.z), widthScale = 1, heightScale = 1 });
            data.treePrototypes = new[] { new TreePrototype() };
            data.treeInstances = trees.ToArray();
            // Every cell of a full-resolution detail map is set to 1 and written into detail layer
            // 0.
            int[,] grass = new int[data.detailResolution, data.detailResolution];
            for (int z = 0; z < data.detailResolution; z++)
                for (int x = 0; x < data.detailResolution; x++) grass[z, x] = 1;
            data.detailPrototypes = new[] { new DetailPrototype() };
            data.SetDetailLayer(0, 0, 0, grass);
            // Two splat layers are set, so the report's alphamap check has a layer 1 to count.
            data.splatPrototypes = new[] { new SplatPrototype { texture = new Texture2D(16, 16) { name = "ground" } }, new SplatPrototype { texture = new Texture2D(16, 16) { name = "road" } } };
        }

        public static GameObject Find(string path)
        {
            // Tries a hierarchy path first, then falls back to the first registered object whose
            // name matches exactly. Throws when neither finds one.
            GameObject go = GameObject.Find(path);
            if (go == null) go = SceneRegistry.AllGameObjects().FirstOrDefault(g => g.name == path);
            if (go == null) throw new ArgumentException("no object " + path);
            return go;
        }

        // a flat terrain: size x, size z, height y of its surface
        TerrainData MakeTerrain(float[] v)
        {
            // heightmapResolution is set before size and heights, and the height array is 65 x 65
            // to match it.
            TerrainData data = new TerrainData();
            data.heightmapResolution = 65;
            data.size = new Vector3(v[0], 100, v[1]);
            // Heights are fractions of the 100 m size.y, so a surface height of 5 becomes 0.05
            // everywhere. Without a third number the terrain sits at 0.
            float h = v.Length > 2 ? v[2] / 100f : 0f;
            float[,] heights = new float[65, 65];
            for (int i = 0; i < 65; i++) for (int j = 0; j < 65; j++) heights[i, j] = h;
            data.SetHeights(0, 0, heights);
            // The same data is given to both the Terrain and its collider.
            GameObject go = new GameObject("Terrain", typeof(Terrain), typeof(TerrainCollider));
            go.GetComponent<Terrain>().terrainData = data;
            go.GetComponent<TerrainCollider>().terrainData = data;
            // the editor's Create Terrain saves the data as an asset: New Terrain, New Terrain 1, ...
            int n = SceneRegistry.AllGameObjects().Count(g => g.GetComponent<Terrain>() != null) - 1;
            // n is the number of terrains counted less one. With two counted, n = 1 and the asset
            // path is Assets/New Terrain 1.asset.
            AssetDatabase.CreateAsset(data, "Assets/New Terrain" + (n > 0 ? " " + n : "") + ".asset");
            return data;
        }

        // object NAME COMPONENT... [FIELD=VALUE...]: a GameObject with those components, serialized fields set as the debug
        // inspector sets them; a MeshFilter gets a quad (x 0..4, z 0..8) saved as Assets/NAME.asset
        void MakeObject(string[] p)
        {
            // Component names are matched by simple type name across the UnityEngine assembly and
            // the runtime road assembly; First throws when no type has that name.
            Assembly[] assemblies = { typeof(GameObject).Assembly, typeof(EasyRoads3Dv3.ERModularBase).Assembly };
            GameObject go = new GameObject(p[0], p.Skip(1).Where(n => !n.Contains('=')).Select(n => assemblies.SelectMany(a => a.GetTypes()).First(t => t.Name == n)).ToArray());
            // Each NAME=VALUE is applied to every component with a public field of that name,
            // converting the text to the field's type with Convert.ChangeType.
            foreach (string[] kv in p.Where(n => n.Contains('=')).Select(n => n.Split('=')))
                foreach (Component c in go.GetComponents<Component>())
                    if (c.GetType().GetField(kv[0]) is FieldInfo f) f.SetValue(c, Convert.ChangeType(kv[1], f.FieldType));
            MeshFilter mf = go.GetComponent<MeshFilter>();
            // Only objects with a MeshFilter get a mesh.
            if (mf == null) return;
            Mesh mesh = new Mesh();
            // A 4 x 8 quad in the xz plane: two triangles over four vertices, saved as an asset
            // before it is assigned.
            mesh.vertices = new[] { new Vector3(0, 0, 0), new Vector3(4, 0, 0), new Vector3(0, 0, 8), new Vector3(4, 0, 8) };
            mesh.triangles = new[] { 0, 2, 1, 2, 3, 1 };
            mesh.RecalculateNormals();
            mesh.RecalculateBounds();
            AssetDatabase.CreateAsset(mesh, "Assets/" + p[0] + ".asset");
            mf.sharedMesh = mesh;
        }

        // move NAME X Y Z: the move tool puts the object at world x y z
        void Move(string rest)
        {
            // The last three spaces split off the coordinates, so names may contain spaces. "move
            // Road A 1 2 3" finds "Road A" and places it at (1, 2, 3).
            int sp = rest.LastIndexOf(' '), sp2 = rest.LastIndexOf(' ', sp - 1), sp3 = rest.LastIndexOf(' ', sp2 - 1);
            float[] v = Floats(rest.Substring(sp3 + 1));
            Find(rest.Substring(0, sp3)).transform.position = new Vector3(v[0], v[1], v[2]);
        }

        public void RunMenu(string path)
        {
            // Checks every static method, public or not, of every type in the editor assembly for
            // a MenuItem whose path matches exactly. The first match is invoked without arguments.
            foreach (Type t in EditorAssembly.GetTypes())
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    MenuItem item = m.GetCustomAttribute<MenuItem>();
                    if (item != null && item.menuItem == path)
                    {
                        m.Invoke(null, null);
                        return;
                    }
                }
            // A path that no menu item carries throws.
            throw new ArgumentException("no menu item " + path);
        }

        public void Select(GameObject go)
        {
            // Selecting also rebuilds the inspector at once, not only at the end of the step.
            Selection.activeGameObject = go;
            FollowSelection();
        }

        // the inspector follows the selection: the [CustomEditor] that names a component of the selected object
        void FollowSelection()
        {
            GameObject go = Selection.activeGameObject;
            // Skipped when the selection is unchanged and already has an editor, or is still
            // empty. An object with no custom editor is therefore looked up again on every call.
            if (go == inspected && (Inspector != null || go == null)) return;
            // The old editor gets OnDisable, then OnDestroy, before it is dropped.
            if (Inspector != null)
            {
                Call(Inspector, "OnDisable");
                Call(Inspector, "OnDestroy");
                Inspector = null;
            }
            inspected = go;
            if (go == null) return;
            foreach (Component c in go.GetComponents<Component>())
            {
                // The first component, in component order, whose exact type is named by a
                // [CustomEditor] attribute gets the inspector. Subclasses of an inspected type do
                // not match.
                Type editorType = EditorAssembly.GetTypes().FirstOrDefault(t => t.GetCustomAttributes<CustomEditor>().Any(a => a.inspectedType == c.GetType()));
                if (editorType == null) continue;
                Inspector = (Editor)ScriptableObject.CreateInstance(editorType);
                Inspector.target = c;
                // The new editor is enabled and drawn once right away.
                Call(Inspector, "OnEnable");
                Inspect();
                return;
            }
        }

        static void Call(object o, string method)
        {
            // Looks for a parameterless instance method, public or not. A missing method is
            // ignored because of the null-conditional invoke.
            MethodInfo m = o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try
            {
                m?.Invoke(o, null);
            }
            catch (TargetInvocationException e)
            {
                // ExitGUIException ends a GUI pass on purpose, so it is swallowed. Any other
                // exception from the method is rethrown as itself, keeping its stack trace.
                if (e.InnerException is ExitGUIException) return;
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        // one inspector pass as the editor runs it: a layout event, then a repaint; open windows draw too
        public void Inspect()
        {
            // Layout comes before Repaint, as in the editor, so GUILayout code has its layout
            // computed before it draws.
            foreach (EventType type in new[] { EventType.Layout, EventType.Repaint })
            {
                // the editor draws each inspector and window enabled
                Event.current = new Event(type);
                GUI.enabled = true;
                if (Inspector != null && inspected != null) Call(Inspector, "OnInspectorGUI");
                // Windows are drawn from a copied array, since OnGUI can open or close windows.
                // Each window gets a fresh event, so one drawer using the event does not hide it
                // from the next.
                foreach (EditorWindow w in EditorWindow.OpenWindows.ToArray())
                {
                    Event.current = new Event(type);
                    GUI.enabled = true;
                    Call(w, "OnGUI");
                }
            }
        }

        void SceneEvent(EventType type, Vector2 pos, bool shift, Vector2 delta)
        {
            Event e = new Event(type);
            e.mousePosition = pos;
            e.shift = shift;
            e.delta = delta;
            e.button = 0;
            Event.current = e;
            // Handles code reads the camera of the last active scene view.
            Camera.current = SceneView.lastActiveSceneView.camera;
            // On Layout the nearest control is reset to none, so handles can claim it again for
            // the mouse down that follows.
            if (type == EventType.Layout) HandleUtility.nearestControl = -1;
            // Scene events reach only the current inspector's OnSceneGUI.
            if (Inspector != null) Call(Inspector, "OnSceneGUI");
        }

        // scene click x z | scene shift-click x z | scene drag x z x2 z2
        void Scene(string rest)
        {
            string[] p = rest.Split(' ', 2);
            // p[0] is the action; click needs x z, and drag needs x z x2 z2.
            float[] v = Floats(p[1]);
            Vector2 pos = new Vector2(v[0], v[1]);
            // Shift is held only for shift-click; drag events are always sent without it.
            bool shift = p[0] == "shift-click";
            SceneEvent(EventType.Layout, pos, shift, Vector2.zero);
            SceneEvent(EventType.MouseDown, pos, shift, Vector2.zero);
            // the events after a mouse down that selects another object go to the new selection's inspector
            FollowSelection();
            if (p[0] == "drag")
            {
                Vector2 to = new Vector2(v[2], v[3]);
                // The delta is the whole move: a drag from (1, 1) to (4, 5) gives (3, 4).
                SceneEvent(EventType.MouseDrag, to, false, to - pos);
                pos = to;
                // the editor lays the scene out again before the mouse up
                SceneEvent(EventType.Layout, pos, false, Vector2.zero);
            }
            SceneEvent(EventType.MouseUp, pos, shift, Vector2.zero);
            FollowSelection();
        }

        // window drag X Y X2 Y2: a mouse drag in the open editor windows, at their view's pixel x y
        void Window(float[] v)
        {
            Vector2 from = new Vector2(v[0], v[1]), to = new Vector2(v[2], v[3]);
            // Down, drag and up each go to every open window in turn, and only the drag carries a
            // delta.
            foreach ((EventType type, Vector2 pos) in new[] { (EventType.MouseDown, from), (EventType.MouseDrag, to), (EventType.MouseUp, to) })
                foreach (EditorWindow w in EditorWindow.OpenWindows.ToArray())
                {
                    Event.current = new Event(type) { mousePosition = pos, delta = type == EventType.MouseDrag ? to - from : Vector2.zero };
                    Call(w, "OnGUI");
                }
        }

        // key [shift-]KEYCODE [x z]: with the mouse at scene x z
        void Key(string rest)
        {
            string[] p = rest.Split(' ', 2);
            bool shift = p[0].StartsWith("shift-");
            // "shift-A" drops the six-character prefix and parses "A" as a KeyCode name; an
            // unknown name throws.
            KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), shift ? p[0].Substring(6) : p[0]);
            // With no coordinates the mouse sits at (0, 0).
            float[] v = p.Length > 1 ? Floats(p[1]) : new float[2];
            // Key down, then key up, both go to the current inspector's OnSceneGUI, if there is
            // one.
            foreach (EventType type in new[] { EventType.KeyDown, EventType.KeyUp })
            {
                Event e = new Event(type);
                e.keyCode = key;
                e.shift = shift;
                e.mousePosition = new Vector2(v[0], v[1]);
                Event.current = e;
                if (Inspector != null) Call(Inspector, "OnSceneGUI");
            }
        }

        // the scene as the editor would show it, files written, console log and dialogs
        public string Report()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Scene:");
            // Roots print at depth 1 (two spaces), and each child one level deeper.
            foreach (GameObject root in SceneRegistry.Roots()) Print(sb, root.transform, 1);
            sb.AppendLine("Selected: " + (Selection.activeGameObject != null ? Selection.activeGameObject.name : "none"));
            sb.AppendLine("Files written:");
            // Files are listed relative to the data folder and sorted, only when the folder
            // exists.
            if (Directory.Exists(Application.dataPath))
                foreach (string f in Directory.GetFiles(Application.dataPath, "*", SearchOption.AllDirectories).Where(f => File.GetLastWriteTime(f) >= started).OrderBy(f => f))
                    sb.AppendLine("  " + Path.GetRelativePath(Application.dataPath, f));
            sb.AppendLine("Console:");
            foreach (string l in ScriptedInput.Log) sb.AppendLine("  " + l);
            return sb.ToString();
        }

        static string V(Vector3 v)
        {
            // Up to two decimals in the invariant culture, e.g. (1.5, 0, 2.25).
            return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", v.x, v.y, v.z);
        }

        static void Print(StringBuilder sb, Transform t, int depth)
        {
            string pad = new string(' ', depth * 2);
            sb.Append(pad).Append(t.gameObject.name).Append(" ").Append(V(t.position)).Append(" [");
            // Lists components other than Transform, by type name.
            sb.Append(string.Join(", ", t.gameObject.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name)));
            sb.AppendLine("]");
            MeshFilter mf = t.gameObject.GetComponent<MeshFilter>();
            if (mf != null && mf.sharedMesh != null)
            {
                Mesh m = mf.sharedMesh;
                // The triangle count is the index count divided by three.
                sb.Append(pad).AppendFormat("  mesh: {0} vertices, {1} triangles, bounds {2} - {3}", m.vertices.Length, m.triangles.Length / 3, V(m.bounds.min), V(m.bounds.max)).AppendLine();
            }
            Terrain terrain = t.gameObject.GetComponent<Terrain>();
            if (terrain != null && terrain.terrainData != null)
            {
                TerrainData d = terrain.terrainData;
                float[,] h = d.GetHeights(0, 0, d.heightmapResolution, d.heightmapResolution);
                // Stored heights are fractions, so they are scaled by size.y back into metres.
                float min = h.Cast<float>().Min() * d.size.y, max = h.Cast<float>().Max() * d.size.y;
                sb.Append(pad).AppendFormat(CultureInfo.InvariantCulture, "  terrain heights: {0:0.###} - {1:0.###}", min, max).AppendLine();
                // Vegetation and splat counts are printed only for terrains with tree or detail
                // prototypes or more than one alphamap layer.
                if (d.treePrototypes.Length + d.detailPrototypes.Length > 0 || d.alphamapLayers > 1)
                {
                    float[,,] a = d.GetAlphamaps(0, 0, d.alphamapResolution, d.alphamapResolution);
                    int painted = 0;
                    // A cell counts when its layer 1 weight exceeds 0.5; with a single layer, no
                    // cell counts.
                    for (int z = 0; z < a.GetLength(0); z++)
                        for (int x = 0; x < a.GetLength(1); x++) if (a.GetLength(2) > 1 && a[z, x, 1] > 0.5f) painted++;
                    sb.Append(pad).AppendFormat("  terrain trees: {0}, detail cells: {1}, splat cells mostly layer 1: {2}", d.treeInstances.Length,
                        d.GetDetailLayer(0, 0, d.detailResolution, d.detailResolution, 0).Cast<int>().Count(c => c > 0), painted).AppendLine();
                }
            }
            // Children are printed in transform order, recursively.
            foreach (Transform c in t) Print(sb, c, depth + 1);
        }
    }
}
