// Stand-in of the Unity editor (UnityEditor): editor GUI metrics (fixed values of a plain inspector).
using UnityEngine;

namespace UnityEditor
{
    public class EditorGUIUtility : GUIUtility
    {
        public static float currentViewWidth { get; set; } = 400f;
        public static bool isProSkin { get { return false; } }
    }
}
