// Stand-in of the Unity editor (UnityEditor): SerializedObject / SerializedProperty over the targets' fields by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace UnityEditor
{
    public enum SerializedPropertyType { Generic = -1, Integer = 0, Boolean = 1, Float = 2, String = 3, Color = 4, ObjectReference = 5, LayerMask = 6, Enum = 7, Vector2 = 8, Vector3 = 9, Vector4 = 10, Rect = 11, ArraySize = 12, Character = 13, AnimationCurve = 14, Bounds = 15, Gradient = 16, Quaternion = 17 }

    public sealed class SerializedObject : IDisposable
    {
        readonly UnityEngine.Object[] m_Targets;
        public SerializedObject(UnityEngine.Object obj) { m_Targets = new[] { obj }; }
        public SerializedObject(UnityEngine.Object[] objs) { m_Targets = objs ?? new UnityEngine.Object[0]; }
        public UnityEngine.Object targetObject { get { return m_Targets.Length > 0 ? m_Targets[0] : null; } }
        public UnityEngine.Object[] targetObjects { get { return m_Targets; } }
        public bool isEditingMultipleObjects { get { return m_Targets.Length > 1; } }
        public bool hasModifiedProperties { get { return false; } }
        public UnityEngine.Object context { get { return null; } }

        // the target's field of that name, or null
        public SerializedProperty FindProperty(string propertyPath)
        {
            if (targetObject == null || string.IsNullOrEmpty(propertyPath)) return null;
            var steps = SerializedProperty.ParsePath(propertyPath);
            var p = new SerializedProperty(this, steps);
            return p.Resolves() ? p : null;
        }
        public SerializedProperty GetIterator() { return new SerializedProperty(this, new List<object>()); }
        public void Update() { }
        public bool UpdateIfRequiredOrScript() { return true; }
        public void UpdateIfDirtyOrScript() { }
        public bool ApplyModifiedProperties() { return true; }
        public bool ApplyModifiedPropertiesWithoutUndo() { return true; }
        public void SetIsDifferentCacheDirty() { }
        public bool CopyFromSerializedProperty(SerializedProperty prop) { return true; }
        public void Dispose() { }
    }

    public class SerializedProperty
    {
        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        readonly SerializedObject m_Owner;
        // steps: field names (string) and array indices (int)
        readonly List<object> m_Steps;
        int m_IterIndex = -1;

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

        public SerializedObject serializedObject { get { return m_Owner; } }
        public string propertyPath
        {
            get
            {
                var sb = new System.Text.StringBuilder();
                foreach (object s in m_Steps)
                {
                    if (s is int i) sb.Append(".Array.data[" + i + "]");
                    else { if (sb.Length > 0) sb.Append('.'); sb.Append((string)s); }
                }
                return sb.ToString();
            }
        }
        public string name { get { object s = m_Steps.LastOrDefault(); return s is int i ? "data[" + i + "]" : (string)s ?? ""; } }
        public string displayName { get { return ObjectNames.NicifyVariableName(name); } }
        public string tooltip { get { return ""; } }
        public int depth { get { return m_Steps.Count - 1; } }
        public bool editable { get { return true; } }
        public bool isExpanded { get; set; }
        public bool hasMultipleDifferentValues
        {
            get
            {
                if (m_Owner.targetObjects.Length < 2) return false;
                object first = Get(m_Owner.targetObjects[0]);
                return m_Owner.targetObjects.Skip(1).Any(t => !Equals(Get(t), first));
            }
        }
        public bool prefabOverride { get; set; }
        public bool isInstantiatedPrefab { get { return false; } }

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
        Type ValueType { get { return StaticType(m_Steps.Count); } }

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

        // ---- typed values
        public SerializedPropertyType propertyType
        {
            get
            {
                Type t = ValueType;
                if (t == null) return SerializedPropertyType.Generic;
                if (t == typeof(bool)) return SerializedPropertyType.Boolean;
                if (t.IsEnum) return SerializedPropertyType.Enum;
                if (t == typeof(float) || t == typeof(double)) return SerializedPropertyType.Float;
                if (t == typeof(char)) return SerializedPropertyType.Character;
                if (t.IsPrimitive) return SerializedPropertyType.Integer;
                if (t == typeof(string)) return SerializedPropertyType.String;
                if (t == typeof(Color)) return SerializedPropertyType.Color;
                if (typeof(UnityEngine.Object).IsAssignableFrom(t)) return SerializedPropertyType.ObjectReference;
                if (t == typeof(LayerMask)) return SerializedPropertyType.LayerMask;
                if (t == typeof(Vector2)) return SerializedPropertyType.Vector2;
                if (t == typeof(Vector3)) return SerializedPropertyType.Vector3;
                if (t == typeof(Vector4)) return SerializedPropertyType.Vector4;
                if (t == typeof(Rect)) return SerializedPropertyType.Rect;
                if (t == typeof(Bounds)) return SerializedPropertyType.Bounds;
                if (t == typeof(Quaternion)) return SerializedPropertyType.Quaternion;
                if (t == typeof(AnimationCurve)) return SerializedPropertyType.AnimationCurve;
                return SerializedPropertyType.Generic;
            }
        }
        public string type { get { Type t = ValueType; return t == null ? "" : t.Name; } }
        public bool boolValue { get { object v = Value; return v is bool b ? b : v != null && System.Convert.ToBoolean(v); } set { SetValue(value); } }
        public int intValue { get { object v = Value; return v == null ? 0 : System.Convert.ToInt32(v); } set { SetValue(value); } }
        public long longValue { get { object v = Value; return v == null ? 0 : System.Convert.ToInt64(v); } set { SetValue(value); } }
        public float floatValue { get { object v = Value; return v == null ? 0f : System.Convert.ToSingle(v); } set { SetValue(value); } }
        public double doubleValue { get { object v = Value; return v == null ? 0.0 : System.Convert.ToDouble(v); } set { SetValue(value); } }
        public string stringValue { get { object v = Value; return v == null ? "" : v.ToString(); } set { SetValue(value); } }
        public Vector2 vector2Value { get { object v = Value; return v is Vector2 x ? x : default(Vector2); } set { SetValue(value); } }
        public Vector3 vector3Value { get { object v = Value; return v is Vector3 x ? x : default(Vector3); } set { SetValue(value); } }
        public Vector4 vector4Value { get { object v = Value; return v is Vector4 x ? x : default(Vector4); } set { SetValue(value); } }
        public Quaternion quaternionValue { get { object v = Value; return v is Quaternion x ? x : Quaternion.identity; } set { SetValue(value); } }
        public Color colorValue { get { object v = Value; return v is Color x ? x : default(Color); } set { SetValue(value); } }
        public Rect rectValue { get { object v = Value; return v is Rect x ? x : default(Rect); } set { SetValue(value); } }
        public Bounds boundsValue { get { object v = Value; return v is Bounds x ? x : default(Bounds); } set { SetValue(value); } }
        public AnimationCurve animationCurveValue { get { return Value as AnimationCurve; } set { SetValue(value); } }
        public UnityEngine.Object objectReferenceValue { get { return Value as UnityEngine.Object; } set { SetValue(value); } }
        public int objectReferenceInstanceIDValue { get { UnityEngine.Object o = objectReferenceValue; return o == null ? 0 : o.GetInstanceID(); } }
        public int enumValueIndex
        {
            get
            {
                object v = Value; Type t = ValueType;
                if (v == null || t == null || !t.IsEnum) return v == null ? 0 : System.Convert.ToInt32(v);
                return Array.IndexOf(Enum.GetValues(t), v);
            }
            set
            {
                Type t = ValueType;
                if (t != null && t.IsEnum) { Array vals = Enum.GetValues(t); if (value >= 0 && value < vals.Length) SetValue(vals.GetValue(value)); }
                else SetValue(value);
            }
        }
        public int enumValueFlag { get { return intValue; } set { SetValue(value); } }
        public string[] enumNames { get { Type t = ValueType; return t != null && t.IsEnum ? Enum.GetNames(t) : new string[0]; } }
        public string[] enumDisplayNames { get { return enumNames.Select(ObjectNames.NicifyVariableName).ToArray(); } }

        // ---- arrays
        public bool isArray { get { Type t = ValueType; return t != null && ElementType(t) != null; } }
        public bool hasChildren { get { Type t = ValueType; return t != null && !t.IsPrimitive && !t.IsEnum && t != typeof(string); } }
        public bool hasVisibleChildren { get { return hasChildren; } }
        public int arraySize
        {
            get { return Value is IList l ? l.Count : 0; }
            set
            {
                Type t = ValueType;
                if (t == null || value < 0) return;
                Type et = ElementType(t);
                if (et == null) return;
                foreach (UnityEngine.Object tg in m_Owner.targetObjects)
                {
                    if (tg == null) continue;
                    IList cur = Get(tg) as IList;
                    if (t.IsArray)
                    {
                        Array na = Array.CreateInstance(et, value);
                        for (int i = 0; i < value; i++)
                            na.SetValue(cur != null && cur.Count > 0 ? cur[Math.Min(i, cur.Count - 1)] : Default(et), i);
                        Set(tg, na);
                    }
                    else
                    {
                        if (cur == null) { cur = (IList)Activator.CreateInstance(t); Set(tg, cur); }
                        while (cur.Count > value) cur.RemoveAt(cur.Count - 1);
                        while (cur.Count < value) cur.Add(cur.Count > 0 ? cur[cur.Count - 1] : Default(et));
                    }
                }
            }
        }
        static object Default(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            if (t == typeof(string)) return "";
            if (typeof(UnityEngine.Object).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface) return null;
            try { return Activator.CreateInstance(t, true); } catch { return null; }
        }
        public SerializedProperty GetArrayElementAtIndex(int index)
        {
            var steps = new List<object>(m_Steps) { index };
            return new SerializedProperty(m_Owner, steps);
        }
        public void InsertArrayElementAtIndex(int index)
        {
            foreach (UnityEngine.Object tg in m_Owner.targetObjects) Modify(tg, l => { object e = l.Count > 0 ? l[Math.Min(index, l.Count - 1)] : Default(ElementType(ValueType)); l.Insert(Math.Min(index, l.Count), e); });
        }
        public void DeleteArrayElementAtIndex(int index)
        {
            foreach (UnityEngine.Object tg in m_Owner.targetObjects) Modify(tg, l => { if (index >= 0 && index < l.Count) l.RemoveAt(index); });
        }
        public bool MoveArrayElement(int srcIndex, int dstIndex)
        {
            foreach (UnityEngine.Object tg in m_Owner.targetObjects)
                Modify(tg, l => { if (srcIndex < 0 || srcIndex >= l.Count || dstIndex < 0 || dstIndex >= l.Count) return; object e = l[srcIndex]; l.RemoveAt(srcIndex); l.Insert(dstIndex, e); });
            return true;
        }
        public void ClearArray() { arraySize = 0; }
        void Modify(UnityEngine.Object tg, Action<List<object>> change)
        {
            if (tg == null) return;
            Type t = ValueType; Type et = ElementType(t);
            IList cur = Get(tg) as IList;
            var l = cur == null ? new List<object>() : cur.Cast<object>().ToList();
            change(l);
            if (t.IsArray)
            {
                Array na = Array.CreateInstance(et, l.Count);
                for (int i = 0; i < l.Count; i++) na.SetValue(l[i], i);
                Set(tg, na);
            }
            else
            {
                if (cur == null) { cur = (IList)Activator.CreateInstance(t); Set(tg, cur); }
                cur.Clear();
                foreach (object o in l) cur.Add(o);
            }
        }

        // ---- children
        public SerializedProperty FindPropertyRelative(string relativePropertyPath)
        {
            var steps = new List<object>(m_Steps);
            steps.AddRange(ParsePath(relativePropertyPath));
            var p = new SerializedProperty(m_Owner, steps);
            return p.Resolves() ? p : null;
        }
        public SerializedProperty Copy() { return new SerializedProperty(m_Owner, new List<object>(m_Steps)) { isExpanded = isExpanded }; }
        public bool DuplicateCommand() { return false; }
        public bool DeleteCommand() { return false; }
        // iterates the serialized fields of the target (top level)
        public bool Next(bool enterChildren) { return NextVisible(enterChildren); }
        public bool NextVisible(bool enterChildren)
        {
            UnityEngine.Object tg = m_Owner.targetObject;
            if (tg == null) return false;
            FieldInfo[] fs = Cloner.SerializedFields(tg.GetType()).Where(f => !f.Name.StartsWith("<")).ToArray();
            m_IterIndex++;
            if (m_IterIndex >= fs.Length) return false;
            m_Steps.Clear();
            m_Steps.Add(fs[m_IterIndex].Name);
            return true;
        }
        public void Reset() { m_IterIndex = -1; m_Steps.Clear(); }
        public int CountInProperty() { return 1; }
        public SerializedProperty GetEndProperty() { return new SerializedProperty(m_Owner, new List<object>()); }
        public static bool EqualContents(SerializedProperty x, SerializedProperty y) { return x != null && y != null && x.propertyPath == y.propertyPath && Equals(x.Value, y.Value); }
    }

    public static class ObjectNames
    {
        public static string NicifyVariableName(string name)
        {
            if (string.IsNullOrEmpty(name)) return name ?? "";
            string n = name;
            if (n.StartsWith("m_")) n = n.Substring(2);
            else if (n.StartsWith("_")) n = n.Substring(1);
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < n.Length; i++)
            {
                char c = n[i];
                if (i == 0) { sb.Append(char.ToUpperInvariant(c)); continue; }
                if (char.IsUpper(c) && !char.IsUpper(n[i - 1])) sb.Append(' ');
                sb.Append(c);
            }
            return sb.ToString();
        }
        public static string GetClassName(UnityEngine.Object obj) { return obj == null ? "" : obj.GetType().Name; }
        public static string GetInspectorTitle(UnityEngine.Object obj) { return obj == null ? "" : obj.name + " (" + obj.GetType().Name + ")"; }
        public static string GetUniqueName(string[] existingNames, string name)
        {
            if (!existingNames.Contains(name)) return name;
            for (int i = 1; ; i++) { string n = name + " (" + i + ")"; if (!existingNames.Contains(n)) return n; }
        }
    }
}
