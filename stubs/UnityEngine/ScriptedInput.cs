// Stand-in of the Unity engine: the user's input as the host (example/, tests/) scripts it.
// IMGUI controls and editor dialogs of the stand-in answer from here; the console log and dialogs land in Log.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class ScriptedInput
    {
        // labels of queued clicks: a button, toggle or toolbar/popup entry whose label matches takes one
        public static readonly List<string> Clicks = new List<string>();
        // field label -> value: a field whose label matches returns it (once)
        public static readonly Dictionary<string, object> Fields = new Dictionary<string, object>();
        // answers of the next dialogs, by button index (default: the first button)
        public static readonly Queue<int> DialogAnswers = new Queue<int>();
        // file / folder panel answers, in order
        public static readonly Queue<string> Paths = new Queue<string>();
        public static readonly List<string> Log = new List<string>();
        // toolbar tabs picked by index: the next toolbar drawn without a label takes one
        public static readonly Queue<int> Tabs = new Queue<int>();

        // a label as a script names it: trimmed, without a trailing colon
        public static string Name(string label) { return label == null ? null : label.Trim().TrimEnd(':').TrimEnd(); }

        // a queued label with " #N" names only the N-th control of that label in one GUI pass (disabled ones counted,
        // clicks and fields each counted apart); without it, the first control of that label that is enabled
        static Event countEvent;
        static readonly Dictionary<string, int> clicksSeen = new Dictionary<string, int>(), fieldsSeen = new Dictionary<string, int>();

        static int Count(Dictionary<string, int> seen, string n)
        {
            if (Event.current != countEvent) { countEvent = Event.current; clicksSeen.Clear(); fieldsSeen.Clear(); }
            seen.TryGetValue(n, out int k);
            return seen[n] = k + 1;
        }

        static bool Names(string queued, string n, int no)
        {
            int h = queued.LastIndexOf(" #");
            if (h >= 0 && int.TryParse(queued.Substring(h + 2), out int k)) return k == no && Name(queued.Substring(0, h)) == n;
            return Name(queued) == n;
        }

        public static bool Click(string label)
        {
            if (label == null) return false;
            string n = Name(label);
            int no = Count(clicksSeen, n);
            int i = GUI.enabled ? Clicks.FindIndex(c => Names(c, n, no)) : -1;
            if (i < 0) return false;
            Clicks.RemoveAt(i);
            return true;
        }

        // index of the first entry that a queued click names, or the given index
        public static int Pick(int selected, IList<string> labels)
        {
            if (labels == null) return selected;
            for (int i = 0; i < labels.Count; i++)
                if (Click(labels[i])) return i;
            return selected;
        }

        public static T Field<T>(string label, T value)
        {
            return TakeField(label, out object v) ? (T)Convert(v, typeof(T)) : value;
        }

        // takes the queued value of a field with this label
        public static bool TakeField(string label, out object value)
        {
            value = null;
            if (label == null) return false;
            string n = Name(label);
            int no = Count(fieldsSeen, n);
            if (!GUI.enabled) return false;
            foreach (string k in Fields.Keys)
                if (Names(k, n, no))
                {
                    value = Fields[k];
                    Fields.Remove(k);
                    return true;
                }
            return false;
        }

        // a queued value converted to the control's type (enums by name or number)
        public static object Convert(object v, System.Type t)
        {
            if (v == null || t.IsInstanceOfType(v)) return v;
            if (t.IsEnum) return v is string s ? System.Enum.Parse(t, s.Trim(), true) : System.Enum.ToObject(t, System.Convert.ToInt64(v));
            if (t == typeof(bool) && v is string b) return b.Trim() == "1" || b.Trim().Equals("true", System.StringComparison.OrdinalIgnoreCase);
            if (v is string text && (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Color)))
            {
                // "x, y[, z[, a]]"
                string[] p = text.Split(new[] { ',', ' ', ';' }, System.StringSplitOptions.RemoveEmptyEntries);
                float[] f = new float[4];
                for (int i = 0; i < p.Length && i < 4; i++) f[i] = float.Parse(p[i], System.Globalization.CultureInfo.InvariantCulture);
                if (t == typeof(Vector2)) return new Vector2(f[0], f[1]);
                if (t == typeof(Vector3)) return new Vector3(f[0], f[1], f[2]);
                return new Color(f[0], f[1], f[2], p.Length > 3 ? f[3] : 1f);
            }
            return System.Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture);
        }

        // IMGUI helpers: a click / changed value also sets GUI.changed; a disabled control (GUI.enabled false) takes no input
        public static bool Button(string label)
        {
            if (!Click(label)) return false;
            GUI.changed = true;
            return true;
        }

        public static bool Button(GUIContent content) { return content != null && Button(content.label); }

        public static T Value<T>(string label, T value)
        {
            T v = Field(label, value);
            if (!Equals(v, value)) GUI.changed = true;
            return v;
        }

        // a toggle flips on a click of its label, or takes a queued value
        public static bool Toggle(string label, bool value)
        {
            bool v = Click(label) ? !value : Field(label, value);
            if (v != value) GUI.changed = true;
            return v;
        }

        // an unlabeled toggle is named by the caption drawn right after it in its row (a label or foldout):
        // the captions seen in a layout pass name the toggles of the later passes of the same GUI call
        static Event captionEvent;
        static int guiCall, toggleNo;
        static bool awaitingCaption;
        static readonly List<List<string>> captions = new List<List<string>>();

        static List<string> Captions()
        {
            Event e = Event.current;
            if (e != captionEvent)
            {
                guiCall = captionEvent != null && e.rawType == captionEvent.rawType ? guiCall + 1 : 0;
                if (e.rawType == EventType.Layout)
                {
                    if (guiCall == 0) captions.Clear();
                    captions.Add(new List<string>());
                }
                captionEvent = e;
                toggleNo = 0;
                awaitingCaption = false;
            }
            return guiCall < captions.Count ? captions[guiCall] : null;
        }

        public static bool Toggle(bool value)
        {
            List<string> c = Captions();
            int no = toggleNo++;
            awaitingCaption = true;
            if (Event.current.rawType == EventType.Layout) { c.Add(null); return value; }
            return c != null && no < c.Count && c[no] != null ? Toggle(c[no], value) : value;
        }

        public static void Caption(string text)
        {
            List<string> c = Captions();
            if (!awaitingCaption || string.IsNullOrEmpty(Name(text))) return;
            awaitingCaption = false;
            if (Event.current.rawType != EventType.Layout) return;
            // the toggle counts as a control of its caption, as it does in the later passes
            c[c.Count - 1] = text;
            Count(clicksSeen, Name(text));
            Count(fieldsSeen, Name(text));
        }

        // a popup / toolbar: a queued click of an entry, or a queued field value (entry text or index) under its label
        public static int Choose(string label, int selected, IList<string> options)
        {
            int i = Pick(selected, options);
            if (i == selected && TakeField(label, out object v))
            {
                i = -1;
                if (v is string s && options != null)
                    for (int k = 0; k < options.Count && i < 0; k++)
                        if (options[k] != null && options[k].Trim() == s.Trim()) i = k;
                if (i < 0) i = System.Convert.ToInt32(v, System.Globalization.CultureInfo.InvariantCulture);
            }
            if (i != selected) GUI.changed = true;
            return i;
        }

        // a toolbar: the next queued tab index, else a queued click of an entry
        public static int Toolbar(int selected, IList<string> options)
        {
            if (!GUI.enabled) return selected;
            int i = Tabs.Count > 0 ? Tabs.Dequeue() : Pick(selected, options);
            if (i != selected) GUI.changed = true;
            return i;
        }

        public static string[] Labels(Texture[] images)
        {
            if (images == null) return null;
            string[] r = new string[images.Length];
            for (int i = 0; i < r.Length; i++) r[i] = images[i] != null ? images[i].name : "";
            return r;
        }

        public static int Answer()
        {
            return DialogAnswers.Count > 0 ? DialogAnswers.Dequeue() : 0;
        }

        public static void Reset()
        {
            Clicks.Clear(); Fields.Clear(); DialogAnswers.Clear(); Paths.Clear(); Log.Clear(); Tabs.Clear();
        }
    }
}
