// Stand-in of the Unity editor (UnityEditor): SerializedObject / SerializedProperty over the targets' fields by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace UnityEditor
{
    /// <summary>
    /// Hands out properties that walk the target's fields by reflection, one step per field name or
    /// list index, and write values straight into those fields.
    /// </summary>
    public sealed class SerializedObject
    {
        readonly UnityEngine.Object[] m_Targets;
        public SerializedObject(UnityEngine.Object obj) { m_Targets = new[] { obj }; }
        public UnityEngine.Object targetObject { get { return m_Targets.Length > 0 ? m_Targets[0] : null; } }
        public UnityEngine.Object[] targetObjects { get { return m_Targets; } }

        // the target's field of that name, or null
        public SerializedProperty FindProperty(string propertyPath)
        {
            if (targetObject == null || string.IsNullOrEmpty(propertyPath)) return null;
            var steps = SerializedProperty.ParsePath(propertyPath);
            var p = new SerializedProperty(this, steps);
            return p.Resolves() ? p : null;
        }
        public void Update() { }
        /// <summary>
        /// Setters already change the target's fields, so Update reads nothing and this applies
        /// nothing, unlike Unity, where changes wait in a serialized copy until applied.
        /// </summary>
        public bool ApplyModifiedProperties() { return true; }
    }

    public class SerializedProperty
    {
        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        readonly SerializedObject m_Owner;
        // steps: field names (string) and array indices (int)
        readonly List<object> m_Steps;

        internal SerializedProperty(SerializedObject owner, List<object> steps) { m_Owner = owner; m_Steps = steps; }

        internal static List<object> ParsePath(string path)
        {
            var steps = new List<object>();
            string[] parts = path.Split('.');
            for (int i = 0; i < parts.Length; i++)
            {
                if (parts[i] == "Array" && i + 1 < parts.Length && parts[i + 1].StartsWith("data["))
                {
                    steps.Add(int.Parse(parts[i + 1].Substring(5).TrimEnd(']')));
                    i++;
                }
                else steps.Add(parts[i]);
            }
            return steps;
        }

        // ---- path walking
        static FieldInfo FindField(Type t, string name)
        {
            for (; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Inst | BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            return null;
        }
        static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetElementType();
            if (t.IsGenericType && typeof(IList).IsAssignableFrom(t)) return t.GetGenericArguments()[0];
            return null;
        }
        Type StaticType(int count)
        {
            Type t = m_Owner.targetObject.GetType();
            for (int i = 0; i < count; i++)
            {
                object s = m_Steps[i];
                if (s is int) { t = ElementType(t); if (t == null) return null; }
                else { FieldInfo f = FindField(t, (string)s); if (f == null) return null; t = f.FieldType; }
            }
            return t;
        }
        internal bool Resolves() { return m_Steps.Count > 0 && StaticType(m_Steps.Count) != null; }

        object Get(object target) { return GetAt(target, m_Steps.Count); }
        object GetAt(object cur, int count)
        {
            for (int i = 0; i < count && cur != null; i++)
            {
                object s = m_Steps[i];
                if (s is int idx) { var l = cur as IList; cur = l != null && idx < l.Count ? l[idx] : null; }
                else { FieldInfo f = FindField(cur.GetType(), (string)s); cur = f == null ? null : f.GetValue(cur); }
            }
            return cur;
        }
        // writes value at the end of the path into target, writing back struct copies on the way
        void Set(object target, object value) { SetAt(target, 0, value); }
        object SetAt(object cur, int i, object value)
        {
            if (cur == null) return null;
            object s = m_Steps[i];
            bool last = i == m_Steps.Count - 1;
            if (s is int idx)
            {
                var l = cur as IList;
                if (l == null || idx >= l.Count) return cur;
                l[idx] = last ? value : SetAt(l[idx], i + 1, value);
            }
            else
            {
                FieldInfo f = FindField(cur.GetType(), (string)s);
                if (f == null) return cur;
                f.SetValue(cur, last ? Convert(value, f.FieldType) : SetAt(f.GetValue(cur), i + 1, value));
            }
            return cur;
        }
        static object Convert(object v, Type t)
        {
            if (v == null || t.IsInstanceOfType(v)) return v;
            if (t.IsEnum) return Enum.ToObject(t, System.Convert.ToInt64(v));
            if (v is IConvertible && (t.IsPrimitive || t == typeof(string))) return System.Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture);
            return v;
        }
        object Value { get { return Get(m_Owner.targetObject); } }
        void SetValue(object v)
        {
            foreach (UnityEngine.Object t in m_Owner.targetObjects) if (t != null) Set(t, v);
        }
        public bool boolValue { get { object v = Value; return v is bool b ? b : v != null && System.Convert.ToBoolean(v); } set { SetValue(value); } }
        public int intValue { get { object v = Value; return v == null ? 0 : System.Convert.ToInt32(v); } set { SetValue(value); } }
        public float floatValue { get { object v = Value; return v == null ? 0f : System.Convert.ToSingle(v); } set { SetValue(value); } }
        public double doubleValue { get { object v = Value; return v == null ? 0.0 : System.Convert.ToDouble(v); } set { SetValue(value); } }
        public string stringValue { get { object v = Value; return v == null ? "" : v.ToString(); } set { SetValue(value); } }
        public Vector2 vector2Value { get { object v = Value; return v is Vector2 x ? x : default(Vector2); } set { SetValue(value); } }
        public Vector3 vector3Value { get { object v = Value; return v is Vector3 x ? x : default(Vector3); } set { SetValue(value); } }
        public Color colorValue { get { object v = Value; return v is Color x ? x : default(Color); } set { SetValue(value); } }
        public UnityEngine.Object objectReferenceValue { get { return Value as UnityEngine.Object; } set { SetValue(value); } }
        public SerializedProperty GetArrayElementAtIndex(int index)
        {
            var steps = new List<object>(m_Steps) { index };
            return new SerializedProperty(m_Owner, steps);
        }
    }
}
