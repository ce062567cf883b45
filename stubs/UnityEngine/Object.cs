// Stand-in of the Unity engine (UnityEngine): Object base, scene registry, attributes and small enums.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1 }

    public class Object
    {
        static int nextId = 1;
        internal string m_Name = "";
        internal bool m_Destroyed;
        int id;
        // asset file path ("Assets/..." or a Resources file) when this object was loaded from / saved to a file
        internal string AssetPath;
        // the prefab asset object this scene object was instantiated from (PrefabUtility.InstantiatePrefab)
        internal Object PrefabSource;

        public Object() { id = nextId++; }

        public string name
        {
            get { if (this is Component c && !ReferenceEquals(c.m_GameObject, null)) return c.m_GameObject.m_Name; return m_Name; }
            set { if (this is Component c && !ReferenceEquals(c.m_GameObject, null)) c.m_GameObject.m_Name = value; else m_Name = value ?? ""; }
        }
        public HideFlags hideFlags { get; set; }
        public override int GetHashCode() { return id; }
        public override bool Equals(object other) { return other == null ? !IsAlive(this) : ReferenceEquals(this, other); }
        public override string ToString() { return IsAlive(this) ? name + " (" + GetType().FullName + ")" : "null"; }

        internal static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o.m_Destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = !IsAlive(a), bn = !IsAlive(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return IsAlive(o); }

        // ---- destroy
        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        /// <summary>
        /// allowDestroyingAssets is ignored, so an asset is destroyed like a scene object, where
        /// Unity refuses without it; a Transform here takes its whole GameObject tree with it,
        /// where Unity refuses to destroy a Transform.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (!IsAlive(obj)) return;
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Transform t) { if (!ReferenceEquals(t.m_GameObject, null)) t.m_GameObject.DestroyTree(); }
            else if (obj is Component c)
            {
                c.m_Destroyed = true;
                if (!ReferenceEquals(c.m_GameObject, null)) c.m_GameObject.m_Components.Remove(c);
            }
            else obj.m_Destroyed = true;
        }

        // ---- find
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { return FindObjectOfType(type, false); }
        public static Object FindObjectOfType(Type type, bool includeInactive) { return FindObjectsOfType(type, includeInactive).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type) { return FindObjectsOfType(type, false); }
        public static Object[] FindObjectsOfType(Type type, bool includeInactive)
        {
            var res = new List<Object>();
            foreach (GameObject go in SceneRegistry.AllGameObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) res.Add(go);
                foreach (Component c in go.m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) res.Add(c);
            }
            return TypedArray(res, type);
        }

        // ---- instantiate (deep copy of a GameObject tree, or a copy of a plain object)
        public static Object Instantiate(Object original) { return Cloner.Clone(original, null, true); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        // like the engine: the array's element type is the requested type, so (T[])FindObjectsOfType(typeof(T)) casts
        internal static Object[] TypedArray(IList<Object> items, Type type)
        {
            if (!typeof(Object).IsAssignableFrom(type)) type = typeof(Object);
            var a = (Object[])Array.CreateInstance(type, items.Count);
            for (int i = 0; i < a.Length; i++) a[i] = items[i];
            return a;
        }
        internal static Component[] TypedComponents(IList<Component> items, Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type)) type = typeof(Component);
            var a = (Component[])Array.CreateInstance(type, items.Count);
            for (int i = 0; i < a.Length; i++) a[i] = items[i];
            return a;
        }
    }

    // the open scene: every live GameObject that is not an asset
    public static class SceneRegistry
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        // path of the open scene file (a saved scene; "" = untitled)
        public static string Path = "Assets/Scene.unity";
        public static IEnumerable<GameObject> AllGameObjects()
        {
            all.RemoveAll(g => g.m_Destroyed);
            return all.ToArray();
        }
        public static GameObject[] Roots()
        {
            return AllGameObjects().Where(g => g.transform.parent == null).ToArray();
        }
        // empties the scene (host / tests)
        public static void Clear()
        {
            foreach (GameObject g in all.ToArray()) g.m_Destroyed = true;
            all.Clear();
        }
    }

    // attributes
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeReference : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteAlways : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
    }

}

// the namespace the editor code imports (it holds a type, so that it exists)
namespace UnityEngine.SceneManagement
{
    public struct Scene { }
}
