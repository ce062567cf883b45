// Stand-in of the Unity editor (UnityEditor): the scene view (a fixed camera above the scene) and the active tool.
using UnityEngine;

namespace UnityEditor
{
    /// <summary>
    /// Scene view whose framing values are plain properties, whose camera is made on first use, and
    /// whose repaints are only counted.
    /// </summary>
    public class SceneView : EditorWindow
    {
        static SceneView s_Last;
        Camera m_Camera;

        public static SceneView lastActiveSceneView
        {
            // When no view has been set, this creates one, where Unity gives null.
            get { if (ReferenceEquals(s_Last, null)) s_Last = new SceneView(); return s_Last; }
            set { s_Last = value; }
        }

        // the scene camera is not part of the scene (like the engine's hidden scene camera)
        public Camera camera
        {
            get
            {
                if (ReferenceEquals(m_Camera, null))
                {
                    m_Camera = GameObject.CreateAssetObject("SceneCamera").AddComponent<Camera>();
                    m_Camera.transform.position = new Vector3(0f, 1000f, 0f);
                    m_Camera.transform.rotation = Quaternion.LookRotation(Vector3.down, Vector3.forward);
                }
                return m_Camera;
            }
        }

        public Vector3 pivot { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public float size { get; set; } = 10f;

        public void LookAtDirect(Vector3 point, Quaternion direction, float newSize)
        {
            pivot = point;
            rotation = direction;
            size = newSize;
            camera.transform.rotation = direction;
        }

        public int repaintCount { get; private set; }
        public void Repaint() { repaintCount++; }
        public bool FrameSelected() { return true; }
        public static void RepaintAll() { if (!ReferenceEquals(s_Last, null)) s_Last.Repaint(); }
    }

    public enum Tool { View = 0, Move = 1, Rotate = 2, Scale = 3, None = -1 }

    public sealed class Tools
    {
        public static Tool current = Tool.Move;
        public static bool hidden;
    }
}
