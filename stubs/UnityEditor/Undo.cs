// Stand-in of the Unity editor (UnityEditor): Undo (records nothing; calls that change the scene still do so) and Selection.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEditor
{
    /// <summary>
    /// Undo keeps nothing to undo, so undoRedoPerformed is never raised here; Selection drops null
    /// and repeated objects and raises selectionChanged only when a set changes the live list.
    /// </summary>
    public static class Undo
    {
        public delegate void UndoRedoCallback();
        public static UndoRedoCallback undoRedoPerformed;

        public static void RecordObject(Object objectToUndo, string name) { }
        public static void RecordObjects(Object[] objectsToUndo, string name) { }
        public static void RegisterCompleteObjectUndo(Object objectToUndo, string name) { }
        public static void RegisterCreatedObjectUndo(Object objectToUndo, string name) { }
        public static void DestroyObjectImmediate(Object objectToUndo) { Object.DestroyImmediate(objectToUndo); }
    }

    public static class Selection
    {
        static Object[] m_Objects = new Object[0];
        public static Action selectionChanged;

        static Object[] Live { get { return m_Objects.Where(o => o != null).ToArray(); } }
        public static Object activeObject
        {
            get { Object[] l = Live; return l.Length > 0 ? l[0] : null; }
            set { objects = value == null ? new Object[0] : new[] { value }; }
        }
        public static GameObject activeGameObject
        {
            get { Object o = activeObject; return o as GameObject ?? (o is Component c ? c.gameObject : null); }
            set { activeObject = value; }
        }
        public static Object[] objects
        {
            get { return Live; }
            set
            {
                Object[] n = value == null ? new Object[0] : value.Where(o => o != null).Distinct().ToArray();
                bool changed = !n.SequenceEqual(Live);
                m_Objects = n;
                if (changed && selectionChanged != null) selectionChanged();
            }
        }
    }
}
