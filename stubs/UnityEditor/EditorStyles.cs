// Stand-in of the Unity editor (UnityEditor): the editor's common GUI styles.
using UnityEngine;

namespace UnityEditor
{
    public sealed class EditorStyles
    {
        static GUIStyle s_BoldLabel;

        public static GUIStyle boldLabel { get { return s_BoldLabel ?? (s_BoldLabel = new GUIStyle(GUI.skin.label) { name = "BoldLabel", fontStyle = FontStyle.Bold }); } }
    }
}
