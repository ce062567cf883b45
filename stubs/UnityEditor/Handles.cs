// Stand-in of the Unity editor (UnityEditor): scene-view handles (drawing is a no-op; a handle returns its value, moved by a scripted drag).
using UnityEngine;

namespace UnityEditor
{
    public sealed class Handles
    {
        public delegate void DrawCapFunction(int controlID, Vector3 position, Quaternion rotation, float size);

        public static Color color = Color.white;

        public static void BeginGUI() { }
        public static void EndGUI() { }

        public static void SphereCap(int controlID, Vector3 position, Quaternion rotation, float size) { }
        public static void RectangleCap(int controlID, Vector3 position, Quaternion rotation, float size) { }

        public static void DrawLine(Vector3 p1, Vector3 p2) { }
        public static void DrawPolyLine(params Vector3[] points) { }
        public static void DrawDottedLine(Vector3 p1, Vector3 p2, float screenSpaceSize) { }
        public static void DrawSolidDisc(Vector3 center, Vector3 normal, float radius) { }
        public static void DrawSolidRectangleWithOutline(Vector3[] verts, Color faceColor, Color outlineColor) { }

        public static Vector3 PositionHandle(Vector3 position, Quaternion rotation) { return Drag(position, Vector3.zero); }
        public static Quaternion RotationHandle(Quaternion rotation, Vector3 position) { return rotation; }
        public static Vector3 FreeMoveHandle(Vector3 position, Quaternion rotation, float size, Vector3 snap, DrawCapFunction capFunction)
        {
            if (capFunction != null) capFunction(0, position, rotation, size);
            return Drag(position, Vector3.zero);
        }
        public static Vector3 Slider(Vector3 position, Vector3 direction) { return Drag(position, direction); }
        public static float ScaleSlider(float scale, Vector3 position, Vector3 direction, Quaternion rotation, float size, float snap) { return scale; }

        // the host's mouse position is scene x z: like the engine, a layout event finds the handle nearest the mouse within
        // pickDistance (HandleUtility.nearestControl, handles told apart by their order in the event), and a mouse down
        // goes to that handle alone: it becomes the hot control (the event is used); a drag that starts at it moves it by
        // the drag in x z (along direction for a slider); mouse up releases it
        const float pickDistance = 2f;
        static Event s_GrabEvent, s_Event;
        static int s_Handle;
        static float s_NearestDistance;
        static Vector3 Drag(Vector3 position, Vector3 direction)
        {
            int id = GUIUtility.GetControlID(FocusType.Passive);
            Event e = Event.current;
            if (e == null || e.button != 0) return position;
            Vector2 p = HandleUtility.WorldToGUIPoint(position);
            if (!ReferenceEquals(s_Event, e)) { s_Event = e; s_Handle = 0; }
            int handle = s_Handle++;
            float distance = (e.mousePosition - p).magnitude;
            if (e.type == EventType.Layout && distance <= pickDistance && (HandleUtility.nearestControl < 0 || distance < s_NearestDistance))
            {
                HandleUtility.nearestControl = handle;
                s_NearestDistance = distance;
            }
            if (e.type == EventType.MouseDown && !ReferenceEquals(s_GrabEvent, e)) s_GrabEvent = null;
            if (e.type == EventType.MouseDown && handle == HandleUtility.nearestControl)
            {
                s_GrabEvent = e;
                GUIUtility.hotControl = id;
                e.Use();
            }
            else if (e.type == EventType.MouseDrag && s_GrabEvent != null && (e.mousePosition - e.delta - p).magnitude <= pickDistance)
            {
                GUIUtility.hotControl = id;
                Vector3 d = new Vector3(e.delta.x, 0f, e.delta.y);
                if (direction != Vector3.zero) d = Vector3.Project(d, direction);
                e.Use();
                GUI.changed = true;
                return position + d;
            }
            else if (e.type == EventType.MouseUp && s_GrabEvent != null)
            {
                s_GrabEvent = null;
                GUIUtility.hotControl = 0;
                e.Use();
            }
            return position;
        }
    }

    public sealed class HandleUtility
    {
        // the host passes scene x z as the mouse position: the ray goes straight down from (x, 1000, z)
        public static Ray GUIPointToWorldRay(Vector2 position) { return new Ray(new Vector3(position.x, 1000f, position.y), Vector3.down); }
        public static Vector2 WorldToGUIPoint(Vector3 world) { return new Vector2(world.x, world.z); }
        public static float GetHandleSize(Vector3 position) { return 1f; }
        // the handle a mouse down goes to (its order in the scene view's last layout event); the host clears it (-1) before each layout
        public static int nearestControl = -1;
    }
}
