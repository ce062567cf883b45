/*
 * Editor window that edits a texture and three width values and labels the texture's pixel width
 * per unit of road width; a static field points at the open window.
 */
using UnityEditor;
using UnityEngine;

namespace EasyRoads3Dv3Editor
{
    // Texture utility window: shows the road texture with its width and indents.
    public class ERTextureUtility : EditorWindow
    {
        public static ERTextureUtility instance;
        public float roadWidth;
        public float leftIndent;
        public float rightIndent;
        public Texture2D sourceTex;

        void OnEnable()
        {
            instance = this;
        }

        void OnDestroy()
        {
            instance = null;
        }

        void OnGUI()
        {
            sourceTex = (Texture2D)EditorGUILayout.ObjectField("Source Texture", sourceTex, typeof(Texture2D), false);
            roadWidth = EditorGUILayout.FloatField("Road Width", roadWidth);
            leftIndent = EditorGUILayout.FloatField("Left Indent", leftIndent);
            rightIndent = EditorGUILayout.FloatField("Right Indent", rightIndent);
            // Skipped without a texture or a positive width, which avoids a division by zero; for
            // example, 512 px over a width of 8 shows 64.
            if (sourceTex != null && roadWidth > 0)
            {
                GUILayout.Label("Texture width per meter: " + (sourceTex.width / roadWidth));
            }
        }
    }
}
