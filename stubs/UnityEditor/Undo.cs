// Stand-in of the Unity editor (UnityEditor): Undo (records nothing; calls that change the scene still do so) and Selection.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEditor
{
    public static class Undo
    {
        public delegate void UndoRedoCallback();
        public delegate void WillFlushUndoRecord();
        public static UndoRedoCallback undoRedoPerformed;
        public static WillFlushUndoRecord willFlushUndoRecord;
        static int group;
        static string groupName = "";

        public static void RecordObject(Object objectToUndo, string name) { }
        public static void RecordObjects(Object[] objectsToUndo, string name) { }
        public static void RegisterCompleteObjectUndo(Object objectToUndo, string name) { }
        public static void RegisterCompleteObjectUndo(Object[] objectsToUndo, string name) { }
        public static void RegisterFullObjectHierarchyUndo(Object objectToUndo, string name) { }
        public static void RegisterFullObjectHierarchyUndo(Object objectToUndo) { }
        public static void RegisterCreatedObjectUndo(Object objectToUndo, string name) { }
        public static void RegisterUndo(Object objectToUndo, string name) { }
        public static void RegisterUndo(Object[] objectsToUndo, string name) { }
        public static void RegisterSceneUndo(string name) { }
        public static void RegisterSnapshot() { }
        public static void SetSnapshotTarget(Object objectToUndo, string name) { }
        public static void SetSnapshotTarget(Object[] objectsToUndo, string name) { }
        public static void CreateSnapshot() { }
        public static void ClearSnapshotTarget() { }
        public static void DestroyObjectImmediate(Object objectToUndo) { Object.DestroyImmediate(objectToUndo); }
        public static void SetTransformParent(Transform transform, Transform newParent, string name) { transform.SetParent(newParent, true); }
        public static T AddComponent<T>(GameObject gameObject) where T : Component { return gameObject.AddComponent<T>(); }
        public static Component AddComponent(GameObject gameObject, Type type) { return gameObject.AddComponent(type); }
        public static void MoveGameObjectToScene(GameObject go, UnityEngine.SceneManagement.Scene scene, string name) { }
        public static void FlushUndoRecordObjects() { }
        public static void IncrementCurrentGroup() { group++; }
        public static int GetCurrentGroup() { return group; }
        public static string GetCurrentGroupName() { return groupName; }
        public static void SetCurrentGroupName(string name) { groupName = name ?? ""; }
        public static void CollapseUndoOperations(int groupIndex) { }
        public static void RevertAllInCurrentGroup() { }
        public static void RevertAllDownToGroup(int group) { }
        public static void ClearUndo(Object identifier) { }
        public static void ClearAll() { }
        // nothing is recorded; the callbacks still run
        public static void PerformUndo() { if (undoRedoPerformed != null) undoRedoPerformed(); }
        public static void PerformRedo() { if (undoRedoPerformed != null) undoRedoPerformed(); }
    }

    [Flags]
    public enum SelectionMode { Unfiltered = 0, TopLevel = 1, Deep = 2, ExcludePrefab = 4, Editable = 8, Assets = 16, DeepAssets = 32, OnlyUserModifiable = 8 }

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
        public static Transform activeTransform
        {
            get { GameObject g = activeGameObject; return g != null && g.IsInScene ? g.transform : null; }
            set { activeObject = value == null ? null : value.gameObject; }
        }
        public static int activeInstanceID
        {
            get { Object o = activeObject; return o == null ? 0 : o.GetInstanceID(); }
            set { activeObject = EditorUtility.InstanceIDToObject(value); }
        }
        public static Object activeContext { get { return null; } }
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
        public static GameObject[] gameObjects { get { return Live.Select(o => o as GameObject ?? (o is Component c ? c.gameObject : null)).Where(g => g != null).Distinct().ToArray(); } }
        public static Transform[] transforms { get { return gameObjects.Where(g => g.IsInScene).Select(g => g.transform).ToArray(); } }
        public static int[] instanceIDs { get { return Live.Select(o => o.GetInstanceID()).ToArray(); } set { objects = value.Select(EditorUtility.InstanceIDToObject).ToArray(); } }
        public static string[] assetGUIDs { get { return Live.Select(o => AssetDatabase.AssetPathToGUID(AssetDatabase.GetAssetPath(o))).Where(g => g != "").ToArray(); } }
        public static int count { get { return Live.Length; } }
        public static bool Contains(Object obj) { return obj != null && Live.Contains(obj); }
        public static bool Contains(int instanceID) { return Live.Any(o => o.GetInstanceID() == instanceID); }
        public static Object[] GetFiltered(Type type, SelectionMode mode)
        {
            var res = new List<Object>();
            foreach (Object o in Live)
            {
                if ((mode & SelectionMode.ExcludePrefab) != 0 && AssetDatabase.Contains(o)) continue;
                if ((mode & SelectionMode.Deep) != 0 && o is GameObject g)
                {
                    foreach (Transform t in g.GetComponentsInChildren<Transform>(true))
                    {
                        if (type.IsInstanceOfType(t.gameObject)) res.Add(t.gameObject);
                        res.AddRange(t.GetComponents(type));
                    }
                }
                else if (type.IsInstanceOfType(o)) res.Add(o);
                else if (o is GameObject go && typeof(Component).IsAssignableFrom(type)) { Component c = go.GetComponent(type); if (c != null) res.Add(c); }
            }
            return Object.TypedArray(res.Distinct().ToList(), type);
        }
        public static T[] GetFiltered<T>(SelectionMode mode) { return GetFiltered(typeof(T), mode).Cast<T>().ToArray(); }
        public static Transform[] GetTransforms(SelectionMode mode)
        {
            Transform[] ts = transforms;
            if ((mode & SelectionMode.TopLevel) != 0) ts = ts.Where(t => !ts.Any(o => o != t && t.IsChildOf(o))).ToArray();
            if ((mode & SelectionMode.Deep) != 0) ts = ts.SelectMany(t => t.GetComponentsInChildren<Transform>(true)).Distinct().ToArray();
            return ts;
        }
    }
}
