/*
 * Custom Unity inspector and scene view for ERBend. OnEnable caches the serialized properties and
 * the target. OnInspectorGUI edits some of those properties with sliders and an object field, then
 * writes them back. It calls the target's OCCCCDOQDC when the GUI changed or when Rebuild is
 * pressed. OnSceneGUI draws the target's left and right segment point lists as spheres in the
 * scene view.
 */
using UnityEngine;
using UnityEditor;

using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor {
	[CustomEditor(typeof(ERBend))]
	public class ERBendEditor : Editor {
		/// <summary>
		/// Serialized view of the inspected ERBend, created once per enable and reused by every
		/// inspector redraw.
		/// </summary>
		public SerializedObject m_SerObj;
		private SerializedProperty roadWidthProp, roundaboutWidthProp, roundAboutRadiusProp;
		private SerializedProperty newSegmentIntProp;
		private SerializedProperty leftRoundingRadiusProp;
		private SerializedProperty rightRoundingRadiusProp;
		private SerializedProperty roundingSegmentsProp;
		private SerializedProperty roundAboutResolutionProp;
		private SerializedProperty selectedConnectionProp;
		private SerializedProperty lockRoundingRadiusProp;
		private SerializedProperty innerSegmentDistanceProp;
		private SerializedProperty connectionLengthProp;
		private SerializedProperty roadMaterialProp;
		private SerializedProperty bendAngleProp;
		public ERBend scr;
		private ERModularRoad modularRoad;
		/// <summary>
		/// Properties are looked up by serialized field name, so renaming a field in ERBend needs
		/// the matching string changed here, or FindProperty returns null.
		/// </summary>
		public void OnEnable() {
			m_SerObj = new SerializedObject( target );

			roadWidthProp = m_SerObj.FindProperty( "roadWidth" );
			roundaboutWidthProp = m_SerObj.FindProperty( "roundaboutWidth" );
			roundAboutRadiusProp = m_SerObj.FindProperty( "roundAboutRadius" );

			newSegmentIntProp = m_SerObj.FindProperty( "newSegmentInt" );

			leftRoundingRadiusProp = m_SerObj.FindProperty( "leftRoundingRadius" );
			rightRoundingRadiusProp = m_SerObj.FindProperty( "rightRoundingRadius" );
			roundingSegmentsProp = m_SerObj.FindProperty( "roundingSegments" );
			roundAboutResolutionProp = m_SerObj.FindProperty( "roundAboutResolution" );
			selectedConnectionProp = m_SerObj.FindProperty( "selectedConnection" );

			lockRoundingRadiusProp = m_SerObj.FindProperty( "lockLeftRightRoundingRadius" );
			innerSegmentDistanceProp = m_SerObj.FindProperty( "innerSegmentDistance" );

			connectionLengthProp = m_SerObj.FindProperty( "connectionLength" );
			roadMaterialProp = m_SerObj.FindProperty( "roadMaterial" );

			bendAngleProp = m_SerObj.FindProperty( "bendAngle" );

			scr = (ERBend)target;
		}
		public override void OnInspectorGUI() {
			EditorGUILayout.HelpBox( "\n  Road Settings \n", MessageType.None, true );

			// These writes go straight to the target before m_SerObj.Update. That way the
			// refreshed serialized state includes the one-item "None" array and the reset
			// selectedConnection whenever the array was null or empty.
			if (scr.QDOOOQOOQQQQD == null) { scr.QDOOOQOOQQQQD = new string[1] { "None" }; scr.selectedConnection = 0; } else
				if (scr.QDOOOQOOQQQQD.Length == 0) { scr.QDOOOQOOQQQQD = new string[1] { "None" }; scr.selectedConnection = 0; }

			m_SerObj.Update();

			roadWidthProp.floatValue = EditorGUILayout.Slider( new GUIContent( " Road Width:", "The default width of the roads." ), roadWidthProp.floatValue, 0, 20 );

			roundAboutRadiusProp.floatValue = EditorGUILayout.Slider( new GUIContent( " Radius:", "The default width of the roads." ), roundAboutRadiusProp.floatValue, 0, 20 );

			roundingSegmentsProp.intValue = EditorGUILayout.IntSlider( new GUIContent( " Rounding Segments:", "The default width of the roads." ), roundingSegmentsProp.intValue, 0, 10 );
			roundAboutResolutionProp.floatValue = EditorGUILayout.Slider( new GUIContent( " Resolution:", "The default width of the roads." ), roundAboutResolutionProp.floatValue, 0.5f, 10 );

			GUILayout.Space( 10 );

			// The upper limit is read straight from the target's roundaboutWidth, not from the
			// serialized copy; with a width of 8 the slider runs from 0.1 to 2.
			innerSegmentDistanceProp.floatValue = EditorGUILayout.Slider( new GUIContent( " Inner Segment Distance:", "The default width of the roads." ), innerSegmentDistanceProp.floatValue, 0.1f, 0.25f * scr.roundaboutWidth );
			bendAngleProp.floatValue = EditorGUILayout.Slider( new GUIContent( " Bend Angle:", "The default width of the roads." ), bendAngleProp.floatValue, 0, 180 );

			GUILayout.Space( 10 );

			roadMaterialProp.objectReferenceValue = EditorGUILayout.ObjectField( new GUIContent( " Road Material:", "The default width of the roads." ), roadMaterialProp.objectReferenceValue, typeof( Material ), false );

			GUI.enabled = true;

			GUILayout.Space( 20 );

			if( GUILayout.Button( "Rebuild", GUILayout.Width( 175 ) ) ) {
				scr.OCCCCDOQDC();
			}

			if( GUILayout.Button( "Rebuild segment", GUILayout.Width( 175 ) ) ) {
			}

			GUILayout.Space( 30 );

			// Edits must be applied before the rebuild call so OCCCCDOQDC works on the new values;
			// GUI.changed covers every control drawn above.
			m_SerObj.ApplyModifiedProperties();
			if( GUI.changed ) {
				scr.OCCCCDOQDC();
			}
		}

		public void OnSceneGUI() {
			Event e = Event.current;

			// Points are stored in the bend's local space and converted to world space for
			// drawing. Each inner list is indexed by its outer list's count, so it needs at least
			// as many points as that outer list.
			for( int a = 0; a < scr.rightOuterSegments.Count; a++ ) {
				Handles.color = Color.red;
				Vector3 position = scr.transform.TransformPoint( scr.rightOuterSegments[a] );
				Handles.SphereCap( 0, position, scr.transform.rotation, 0.25f );
				position = scr.transform.TransformPoint( scr.rightInnerSegments[a] );
				Handles.SphereCap( 0, position, scr.transform.rotation, 0.25f );
			}

			// Left points are drawn in blue and right points in red, all at the same 0.25 sphere
			// size.
			for( int a = 0; a < scr.leftOuterSegments.Count; a++ ) {
				Handles.color = Color.blue;
				Vector3 position = scr.transform.TransformPoint( scr.leftOuterSegments[a] );
				Handles.SphereCap( 0, position, scr.transform.rotation, 0.25f );
				position = scr.transform.TransformPoint( scr.leftInnerSegments[a] );
				Handles.SphereCap( 0, position, scr.transform.rotation, 0.25f );
			}
		}

		public Vector3 position = Vector3.zero;
		public Vector3 eulers = Vector3.zero;

		public Vector3 scale = new Vector3(1,1,1);
		private Vector3 handlePosition = Vector3.zero;
		private ERRoundabouts roundabout = null;
		private int selectedIndex = -1;
		private int hoverIndex = -1;
		private string[] segmentNames = new string[0];
		private int activeSegment = -1;
	}
}
