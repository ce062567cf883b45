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
    }
}
