// Stand-in of the Unity engine (UnityEngine): GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_Active = true;
        // false for objects that belong to an asset (prefab / resource) and not to the scene
        internal bool m_InScene;
        Transform m_Transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool inScene)
        {
            m_Name = name ?? "";
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            m_InScene = inScene;
            if (inScene) SceneRegistry.all.Add(this);
        }
        // an object that is not part of the scene (asset content)
        public static GameObject CreateAssetObject(string name) { return new GameObject(name, false); }
        internal void SetInSceneTree(bool inScene)
        {
            if (m_InScene != inScene)
            {
                m_InScene = inScene;
                if (inScene) SceneRegistry.all.Add(this); else SceneRegistry.all.Remove(this);
            }
            foreach (Transform c in m_Transform.m_Children) c.gameObject.SetInSceneTree(inScene);
        }

        public Transform transform { get { return m_Transform; } }
        /// <summary>
        /// This stub accepts any string. Unity throws when the tag is not defined in the project's
        /// tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.parent) if (!t.gameObject.m_Active) return false;
                return true;
            }
        }
        /// <summary>
        /// This stub only stores the flag. Unlike Unity, it sends no OnEnable or OnDisable to the
        /// object's components.
        /// </summary>
        public void SetActive(bool value) { m_Active = value; }

        internal void DestroyTree()
        {
            foreach (Transform c in m_Transform.m_Children.ToArray()) c.gameObject.DestroyTree();
            if (m_Transform.m_Parent != null) m_Transform.m_Parent.m_Children.Remove(m_Transform);
            foreach (Component c in m_Components) c.m_Destroyed = true;
            m_Destroyed = true;
            SceneRegistry.all.Remove(this);
        }

        // ---- components
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return m_Transform;
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type rt in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (rt != null && GetComponent(rt) == null && !rt.IsAbstract) AddComponent(rt);
            Component c;
            if (typeof(ScriptableObject).IsAssignableFrom(componentType)) throw new ArgumentException("not a component: " + componentType);
            c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            Component.CallEditModeMessage(c, "Awake");
            Component.CallEditModeMessage(c, "OnEnable");
            return c;
        }
        internal void AttachComponent(Component c) { c.m_GameObject = this; m_Components.Add(c); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components) if (!c.m_Destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
            return null;
        }
        public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }
        public Component[] GetComponents(Type type) { return Object.TypedComponents(m_Components.Where(c => !c.m_Destroyed && type.IsInstanceOfType(c)).ToList(), type); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var res = new List<Component>();
            Collect(this, type, includeInactive, res);
            return Object.TypedComponents(res, type);
        }
        static void Collect(GameObject go, Type type, bool includeInactive, List<Component> res)
        {
            if (!includeInactive && !go.m_Active) return;
            res.AddRange(go.GetComponents(type));
            foreach (Transform c in go.m_Transform.m_Children.ToArray()) Collect(c.gameObject, type, includeInactive, res);
        }

        // ---- find
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.Contains("/"))
            {
                string n = name.TrimStart('/');
                string[] parts = n.Split('/');
                foreach (GameObject r in SceneRegistry.Roots())
                    if (r.m_Name == parts[0] && r.activeInHierarchy)
                    {
                        if (parts.Length == 1) return r;
                        Transform t = r.transform.Find(string.Join("/", parts.Skip(1)));
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            return SceneRegistry.AllGameObjects().FirstOrDefault(g => g.m_Name == name && g.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return ReferenceEquals(m_GameObject, null) ? null : m_GameObject.transform; } }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }

        // edit-mode scripts ([ExecuteInEditMode] / [ExecuteAlways]) get Awake / OnEnable like in the editor
        internal static void CallEditModeMessage(object c, string message)
        {
            Type t = c.GetType();
            if (!t.IsDefined(typeof(ExecuteInEditMode), true) && !t.IsDefined(typeof(ExecuteAlways), true)) return;
            CallMessage(c, message);
        }
        internal static void CallMessage(object c, string message)
        {
            for (Type t = c.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) { m.Invoke(c, null); return; }
            }
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting this only stores the value. Unity also sends OnEnable or OnDisable to the
        /// behaviour.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.m_Name = "";
            // editors get OnEnable once their targets are set (by the host)
            bool isEditor = false;
            for (Type t = type; t != null; t = t.BaseType) if (t.FullName == "UnityEditor.Editor") isEditor = true;
            if (!isEditor)
            {
                Component.CallMessage(so, "Awake");
                Component.CallMessage(so, "OnEnable");
            }
            return so;
        }
        internal static Type[] SafeTypes(Assembly a)
        {
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
        }
    }
}
