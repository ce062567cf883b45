// Stand-in of the Unity editor (UnityEditorInternal): the project's tags and layers.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEditorInternal
{
    public static class InternalEditorUtility
    {
        // the built-in tags, plus tags added by the host
        public static readonly List<string> Tags = new List<string> { "Untagged", "Respawn", "Finish", "EditorOnly", "MainCamera", "Player", "GameController" };
        public static string[] tags { get { return Tags.ToArray(); } }
        public static string[] layers { get { return Enumerable.Range(0, 32).Select(LayerMask.LayerToName).Where(n => n != "").ToArray(); } }
        public static void AddTag(string tag) { if (!Tags.Contains(tag)) Tags.Add(tag); }
        public static void RepaintAllViews() { }
        public static bool isApplicationActive { get { return true; } }
        public static bool inBatchMode { get { return true; } }
    }
}
