// Stand-in of the Unity editor (UnityEditor): drag and drop state (the host sets the dragged objects).
using UnityEngine;

namespace UnityEditor
{
    public enum DragAndDropVisualMode { None = 0, Copy = 1 }

    public class DragAndDrop
    {
        public static Object[] objectReferences { get; set; } = new Object[0];
        public static DragAndDropVisualMode visualMode { get; set; }
        public static bool accepted { get; private set; }

        public static void AcceptDrag() { accepted = true; }
    }
}
