/*
 * Custom Unity inspector and scene view for ERBend components. OnEnable binds serialized
 * properties of the inspected component by field name and keeps a typed reference in scr.
 * OnInspectorGUI refreshes those properties, draws sliders and a material field, writes the edits
 * back, and then calls scr.ODCCODDQQO either when Rebuild is pressed or when any control changed.
 * OnSceneGUI draws a small sphere at every stored segment point, red for the right side and blue
 * for the left. Only values written back through ApplyModifiedProperties reach the component
 * before it rebuilds.
 */
using UnityEngine;
using UnityEditor;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor
{
    [CustomEditor(typeof(ERBend))]
    public class OCQDDOQQDC : Editor
    {
        /// <summary>
        /// Serialized view of the inspected ERBend. The properties below are looked up from it by
        /// field name, and FindProperty returns null for a name the component does not have.
        /// </summary>
        public SerializedObject m_SerObj;
        private SerializedProperty m_roadWidth;
        private SerializedProperty m_roundaboutWidth;
        private SerializedProperty m_roundAboutRadius;
        private SerializedProperty m_newSegmentInt;
        private SerializedProperty m_leftRoundingRadius;
        private SerializedProperty m_rightRoundingRadius;
        private SerializedProperty m_roundingSegments;
        private SerializedProperty m_roundAboutResolution;
        private SerializedProperty m_selectedConnection;
        private SerializedProperty m_lockLeftRightRoundingRadius;
        private SerializedProperty m_innerSegmentDistance;
        private SerializedProperty m_connectionLength;
        private SerializedProperty m_roadMaterial;
        private SerializedProperty m_bendAngle;

        /// <summary>
        /// Same object as target, cast once in OnEnable, so the GUI methods can read fields and
        /// call methods directly without going through serialized properties.
        /// </summary>
        public ERBend scr;
        private ERModularRoad roadScript;

        public void OnEnable()
        {
            // This must run before either GUI method, because both dereference the properties and
            // scr that are assigned here.
            m_SerObj = new SerializedObject(target);
            m_roadWidth = m_SerObj.FindProperty("roadWidth");
            m_roundaboutWidth = m_SerObj.FindProperty("roundaboutWidth");
            m_roundAboutRadius = m_SerObj.FindProperty("roundAboutRadius");
            m_newSegmentInt = m_SerObj.FindProperty("newSegmentInt");
            m_leftRoundingRadius = m_SerObj.FindProperty("leftRoundingRadius");
            m_rightRoundingRadius = m_SerObj.FindProperty("rightRoundingRadius");
            m_roundingSegments = m_SerObj.FindProperty("roundingSegments");
            m_roundAboutResolution = m_SerObj.FindProperty("roundAboutResolution");
            m_selectedConnection = m_SerObj.FindProperty("selectedConnection");
            m_lockLeftRightRoundingRadius = m_SerObj.FindProperty("lockLeftRightRoundingRadius");
            m_innerSegmentDistance = m_SerObj.FindProperty("innerSegmentDistance");
            m_connectionLength = m_SerObj.FindProperty("connectionLength");
            m_roadMaterial = m_SerObj.FindProperty("roadMaterial");
            m_bendAngle = m_SerObj.FindProperty("bendAngle");

            scr = (ERBend)target;

        }
        public override void OnInspectorGUI()
        {
            EditorGUILayout.HelpBox("\n  Road Settings \n", MessageType.None, true);
            // A null or zero-length QDOOOQOOQQQQD is replaced with a single "None" entry and
            // selectedConnection is reset to 0. After this check the array always has at least one
            // element, and index 0 is valid.
            if (scr.QDOOOQOOQQQQD == null)
            {
                scr.QDOOOQOOQQQQD = new string[] { "None" };
                scr.selectedConnection = 0;
            }
            else if (scr.QDOOOQOOQQQQD.Length == 0)
            {
                scr.QDOOOQOOQQQQD = new string[] { "None" };
                scr.selectedConnection = 0;
            }
            // Pulls the current component values into the serialized object, so the sliders start
            // from values changed elsewhere and not from stale ones.
            m_SerObj.Update();
            // Each slider returns the clamped value the user set, and the property holds it until
            // ApplyModifiedProperties runs further down.
            m_roadWidth.floatValue = EditorGUILayout.Slider(new GUIContent(" Road Width:", "The default width of the roads."), m_roadWidth.floatValue, 0f, 20f);
            m_roundAboutRadius.floatValue = EditorGUILayout.Slider(new GUIContent(" Radius:", "The default width of the roads."), m_roundAboutRadius.floatValue, 0f, 20f);
            m_roundingSegments.intValue = EditorGUILayout.IntSlider(new GUIContent(" Rounding Segments:", "The default width of the roads."), m_roundingSegments.intValue, 0, 10);
            m_roundAboutResolution.floatValue = EditorGUILayout.Slider(new GUIContent(" Resolution:", "The default width of the roads."), m_roundAboutResolution.floatValue, 0.5f, 10f);
            GUILayout.Space(10);
            // The upper limit is read from scr.roundaboutWidth directly and not from the
            // serialized property, so it follows the value last applied to the component. For
            // example, a width of 8 gives a range of 0.1 to 2.
            m_innerSegmentDistance.floatValue = EditorGUILayout.Slider(new GUIContent(" Inner Segment Distance:", "The default width of the roads."), m_innerSegmentDistance.floatValue, 0.1f, 0.25f*scr.roundaboutWidth);
            m_bendAngle.floatValue = EditorGUILayout.Slider(new GUIContent(" Bend Angle:", "The default width of the roads."), m_bendAngle.floatValue, 0f, 180f);
            GUILayout.Space(10);
            // allowSceneObjects is false, so only Material assets can be picked here, not objects
            // in the scene.
            m_roadMaterial.objectReferenceValue = EditorGUILayout.ObjectField(new GUIContent(" Road Material:", "The default width of the roads."), m_roadMaterial.objectReferenceValue, typeof(Material), false);
            GUI.enabled = true;
            GUILayout.Space(20);
            if (GUILayout.Button("Rebuild", GUILayout.Width(175f)))
            {
                scr.ODCCODDQQO();
            }

            if (GUILayout.Button("Rebuild segment", GUILayout.Width(175f)))
            {
            }

            GUILayout.Space(30);
            // Edits are applied before the rebuild check below, so ODCCODDQQO reads the new values
            // and not the previous ones.
            m_SerObj.ApplyModifiedProperties();
            // GUI.changed becomes true after any control edit in this pass, so moving a slider
            // rebuilds straight away without pressing Rebuild.
            if(GUI.changed)
            {
                scr.ODCCODDQQO();
            }
        }

        public void OnSceneGUI()
        {
            Event e = Event.current;

            // The right inner list is indexed with the count of the right outer list, so it must
            // hold at least as many points as the outer list. The left loop below has the same
            // requirement.
            for(int i = 0; i < scr.rightOuterSegments.Count; i++)
            {
                Handles.color = Color.red;
                // Segment points are stored in the bend's local space, and TransformPoint places
                // them in world space so the markers follow the object's position, rotation and
                // scale.
                var handlePosition = scr.transform.TransformPoint(scr.rightOuterSegments[i]);
                Handles.SphereCap(0, handlePosition, scr.transform.rotation, 0.25f);
                handlePosition = scr.transform.TransformPoint(scr.rightInnerSegments[i]);
                Handles.SphereCap(0, handlePosition, scr.transform.rotation, 0.25f);  
            }

            for (int i = 0; i < scr.leftOuterSegments.Count; i++)
            {
                Handles.color = Color.blue;
                var handlePosition = scr.transform.TransformPoint(scr.leftOuterSegments[i]);
                Handles.SphereCap(0, handlePosition, scr.transform.rotation, 0.25f);
                handlePosition = scr.transform.TransformPoint(scr.leftInnerSegments[i]);
                Handles.SphereCap(0, handlePosition, scr.transform.rotation, 0.25f);
            }
        }

        public Vector3 position = Vector3.zero;
        public Vector3 eulers = Vector3.zero;
        public Vector3 ODDDCCOOOQ = new Vector3(1f, 1f, 1f);
        private Vector3 storedOffset = Vector3.zero;
        private ERRoundabouts roundabout = null;
        private int targetElement = -1;
        private int targetIndex = -1;
        private string[] connectionNames = new string[0];
        private int selectedConnection = -1;
    }
}
