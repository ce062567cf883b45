// Stand-in of the Unity engine (UnityEngine): Instantiate's deep copy and the field rules it shares with the asset files.
#pragma warning disable SYSLIB0050
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("UnityEditor")]

namespace UnityEngine
{
    public static class Cloner
    {
        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly HashSet<string> EngineSkip = new HashSet<string> { "m_GameObject", "m_Destroyed", "id", "AssetPath", "m_Parent", "m_Children", "m_Components", "m_Transform", "m_InScene", "m_Name", "PrefabSource" };
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        internal static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

        // the fields that are copied / saved: all fields of engine types, serialized fields (Unity rules) of others
        public static FieldInfo[] SerializedFields(Type type)
        {
            lock (cache)
            {
                if (cache.TryGetValue(type, out FieldInfo[] r)) return r;
                var list = new List<FieldInfo>();
                var chain = new List<Type>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
                foreach (Type t in chain)
                    foreach (FieldInfo f in t.GetFields(Inst))
                    {
                        if (f.IsStatic || f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                        if (IsEngineType(t))
                        {
                            if (EngineSkip.Contains(f.Name)) continue;
                            list.Add(f);
                            continue;
                        }
                        if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true) && !f.IsDefined(typeof(SerializeReference), true)) continue;
                        // A [SerializeReference] field whose declared type is an interface or
                        // abstract class fails this check and is left out, while Unity serializes
                        // such fields and keeps the concrete instance they hold.
                        if (!IsSerializableType(f.FieldType)) continue;
                        list.Add(f);
                    }
                r = list.ToArray();
                cache[type] = r;
                return r;
            }
        }

        public static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            // Here a multi-dimensional array passes if its element type does, while Unity's
            // serializer does not save multi-dimensional arrays.
            if (t.IsArray) return IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (IsEngineType(t)) return !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t);
            if (t.IsInterface || t.IsAbstract || t.IsGenericType || typeof(Delegate).IsAssignableFrom(t)) return false;
            return (t.Attributes & TypeAttributes.Serializable) != 0 || t.IsDefined(typeof(SerializableAttribute), false);
        }

        // copy of an Object; GameObjects (and components, which bring their GameObject) copy their whole tree
        public static Object Clone(Object original, Dictionary<object, object> map, bool inScene)
        {
            if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            map = map ?? new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (original is Component comp)
            {
                GameObject g = (GameObject)Clone(comp.gameObject, map, inScene);
                return (Object)map[comp];
            }
            if (original is GameObject go)
            {
                var pairs = new List<KeyValuePair<Component, Component>>();
                GameObject copy = CreateTree(go, null, map, pairs, inScene);
                copy.m_Name = go.m_Name + "(Clone)";
                foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
                foreach (var p in pairs) { Component.CallEditModeMessage(p.Value, "Awake"); Component.CallEditModeMessage(p.Value, "OnEnable"); }
                return copy;
            }
            Object o = (Object)Activator.CreateInstance(original.GetType(), true);
            map[original] = o;
            CopyFields(original, o, map);
            o.m_Name = original.m_Name + "(Clone)";
            o.hideFlags = original.hideFlags;
            return o;
        }

        static GameObject CreateTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs, bool inScene)
        {
            var g = new GameObject(src.m_Name, inScene);
            map[src] = g;
            g.m_Active = src.m_Active; g.tag = src.tag; g.layer = src.layer; g.isStatic = src.isStatic; g.hideFlags = src.hideFlags;
            Transform st = src.transform, t = g.transform;
            map[st] = t;
            if (parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.hideFlags = c.hideFlags;
                g.AttachComponent(nc);
                map[c] = nc;
                pairs.Add(new KeyValuePair<Component, Component>(c, nc));
            }
            foreach (Transform ch in st.m_Children.ToArray()) CreateTree(ch.gameObject, t, map, pairs, inScene);
            return g;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map));
            FillNulls(dst, 0);
        }

        // like the engine's serializer: serialized strings, arrays, lists and [Serializable] class fields are never null
        public static void FillNulls(object o, int depth)
        {
            if (o == null || depth > 7 || IsEngineType(o.GetType())) return;
            foreach (FieldInfo f in SerializedFields(o.GetType()))
            {
                Type t = f.FieldType;
                if (typeof(Object).IsAssignableFrom(t) || t.IsValueType) continue;
                object v = f.GetValue(o);
                if (v != null) continue;
                if (t == typeof(string)) v = "";
                else if (t.IsArray) v = t.GetArrayRank() == 1 ? Array.CreateInstance(t.GetElementType(), 0) : null;
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
                else if (depth < 7 && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                {
                    try { v = Activator.CreateInstance(t, true); FillNulls(v, depth + 1); } catch (Exception) { v = null; }
                }
                if (v != null) f.SetValue(o, v);
            }
        }

        public static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            Type t = v.GetType();
            if (v is Object uo) return map.TryGetValue(uo, out object m) ? m : uo;
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            // One source object that two fields share gives one shared copy here. Unity, for plain
            // [Serializable] class fields without [SerializeReference], gives each field its own
            // separate copy.
            if (map.TryGetValue(v, out object done) && !t.IsValueType) return done;
            if (v is Array a)
            {
                Array na = (Array)a.Clone();
                Type et = t.GetElementType();
                if (!(et.IsPrimitive || et.IsEnum || et == typeof(string)))
                {
                    if (a.Rank == 1) for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                }
                map[v] = na;
                return na;
            }
            if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (object e in list) nl.Add(CopyValue(e, map));
                return nl;
            }
            if (t.IsValueType)
            {
                if (IsEngineType(t)) return v;
                object box = v;
                CopyFields(v, box, map);
                return box;
            }
            if (!IsSerializableType(t)) return v;
            object n;
            try { n = Activator.CreateInstance(t, true); } catch { n = RuntimeHelpers.GetUninitializedObject(t); }
            map[v] = n;
            CopyFields(v, n, map);
            return n;
        }
    }
}
