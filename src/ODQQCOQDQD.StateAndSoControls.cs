using System.Collections.Generic;
using UnityEngine;
 
#if UNITY_EDITOR
using System.Threading;
using UnityEditor;
using UnityEditor.SceneManagement;
#endif
using System;
 
using EasyRoads3Dv3;
 
namespace EasyRoads3Dv3Editor
{
	public partial class ODQQCOQDQD : Editor
	{
 
		// arrow type
		public string[] OQQDOCQDOO = new string[] { "Free Move Handle", " Position Handle" };
 
		public Vector3 ODQCCQCOCD = Vector3.zero;
		public Vector3 OOQOOQQCDO = new Vector3(1f, 1f, 1f);
 
		public bool noTerrain = false;
		public bool terrainsUpdated = false;
		public bool initDone = false;
		public bool terrainTreeCheck = false;
		public List<GameObject> soDeformationObjects = new List<GameObject>();
 
		public string[] indentOptionStrings = new string[] { "Align with the road", "Align with the terrain", "Align with the surrounding position" };
 
		public string[] ODOOCDODOC = new string[] { "Spline Controller", "Straight XZ", "Straight XZY", "Circular" };
		public string[] uv4Strings = new string[] { "None", "Detail", "Terrain" };
		public string[] soCategoriesStrings = new string[] { "Barriers", "Fences", "Walls", "Bridges", "Props", "Terrain", "Misc" };
		public string[] soCategoriesStringsFull = new string[] { "Barriers", "Fences", "Walls", "Bridges & Tunnels", "Props", "Terrain", "Misc" };
 
		public string[] soShapeStrings = new string[] { "Spine Curve", "Smooth", "Lineair" };
 
		public float defaultIndent = 2f;
		public float defaultSurrounding = 2f;
 
		public int dynamicFavIndex = -1;
		public int customFavIndex = -1;
		public int dynamicFavIndexTmp = -1;
		public int customFavIndexTmp = -1;
		public UnityEngine.GUIStyle buttonStyleDefault = null;
		public UnityEngine.GUIStyle buttonStyleToggled = null;
		private bool iu = false;
		private GameObject iv = null;
		private bool B10AA = false;
		private bool C10A0 = false;
		private bool jc = false;
		private int jk = 0;
		private bool jl = false;
		private int B20AA = 0;
		private float C20A0 = 0f;
		private float jm = 0.25f;
		private bool jo = false;
		private bool jp = false;
		private bool jr = false;
		private float js = 0f;
		private List<Vector3> ju = new List<Vector3>();
		private bool lf = false;
		private bool lg = false;
		private string jv = "";
		private float B30AA = 2f;
		private float C30A0 = 5f;
		private float jw = 1f;
		private bool jx = false;
		private bool jy = false;
		private double jz = 0.0d;
		private int ka = 0;
		private bool kb = false;
		private int kc = 0;
		private int kd = 0;
		private int ke = 1;
		private float kf = 1f;
		private float B40AA = 45f;
		private List<Vector2> C40A0 = new List<Vector2>();
		private List<bool> kg = new List<bool>();
		private List<float> kh = new List<float>();
		private List<float> ki = new List<float>();
		private List<bool> kj = new List<bool>();
		private int kk = 1;
		private bool kl = false;
		private int km = 0;
		private float kn = 50f;
		private bool B50AA = false;
		private int C50A0 = 0;
		private string kq = "Untagged";
		private float kr = 0.0f;
		private float ks = 0.0f;
		private float kt = 0.0f;
		private float ku = 0.0f;
		private float kv = 0.0f;
		private float kw = 0.0f;
		private float kx = 0.0f;
		private float ky = 0.0f;
		private float kz = 0.0f;
		private float B60AA = 2f;
		private float C60A0 = 3f;
		private float la = 4f;
		private float lb = 3f;
		private float lc = 4f;
		private float le = 5f;
 
		public bool zoomView = false;
		public int tmpSoCategoryInt = -1;
		public int tmpSelSubSideObject = -1;
		private bool li = false;
		private bool B70AA = false;
		private bool C70A0 = false;
		private int lj = 0;
 
		public static Vector3 rayStart = Vector3.zero;
		public static Vector3 rayEnd = Vector3.zero;
		public static string[] exitTypeStrings = new string[] { "Right Exit", "Right Entry", "Left Exit", "Left Entry", "Right Bus stop", "Left Bus stop" };
		public static string[] exitGeometryStrings = new string[] { "Include Exit Lane", "No Exit Lane" };
		public static string[] extrusionTypeStrings = new string[] { "Lineair", "Smooth Curve" };
		public static int OCQDCOCDODElement = -1;
		public static int OODCCDOQDD = -1;
		public static int OOCOCODDDC = 0;
		public static ERCrossingPrefabs OODCOOOQDO = null;
		public static int OODCOOOQDOElement = -1;
		public static Vector3 ODDQCCQQDQ = Vector3.zero;
		public static ERCrossingPrefabs ODDDOCOCOQ = null;
		public static int ODDDOCOCOQElement = -1;
		public static int soSectionListIndex = -1;
		public static int soSectionIndex = 0;
		public static List<SelectedObject> tmpSelectedObjects = new List<SelectedObject>();
		public static List<Vector3> soMarkerVecs = new List<Vector3>();
		public static List<Vector3> soMarkerDir = new List<Vector3>();
		public static List<int> soMarkerInt = new List<int>();
		public static bool joinRoadsFlag = false;
		public static bool alignMarkersFlag = false;
		public static bool actionActiveFlag = true;
		public static bool lockPrefabSelection = false;
		public static bool prefabClicked = false;
		public static int OQOCCCCQCC = -1;
		public static int roadMarkerWithinRange = -1;
		public static bool markerChange = false;
		public static Quaternion positionHandleQuat = Quaternion.identity;
		public static bool OCQODCODDO = false;
		public static bool ODODDDOCOD = false;
		public static string OCQCQDQOCC = "";
		public static bool OOCQQQODOD = false;
		private static ERModularRoad iw = null;
		private static int ix = 0;
		private static int iy = 0;
		public static Vector3 OOOQDDOQQC = Vector3.zero;
		public static Vector3 OOCOCODDDCPosition = Vector3.zero;
		public static bool ODQODCQODO = false;
		public static bool wasDraggedFlag = false;
		public static bool OCCDQDCQOQ = false;
		public static bool oKeyDown = false;
		public static bool lockMarkerShortcut = false;
		private static Vector3 jd = Vector3.zero;
		private static Vector3 je = Vector3.zero;
		private static float jf = 0f;
		private static Color jg = new Color(0.35f, 0.5f, 0.9f, 0.35f);
		private static ERModularRoad jh = null;
		private static ERCrossingPrefabs ji = null;
		private static Vector3 jj = Vector3.zero;
		private static bool jn = false;
		private static bool jt = false;
		public static string[] OCCCCCQDDC = new string[0];
		public static ERCrossingPrefabs[] dynamicPrefabs = new ERCrossingPrefabs[0];
		public static string[] OCDQCOQDDD = new string[0];
		public static ERCrossingPrefabs[] customPrefabsTmp = new ERCrossingPrefabs[0];
		public static string[] OCOOCCODCD = new string[0];
		public static Texture2D[] OOCCDQQCQC = new Texture2D[0];
		public static Texture2D[] OCCOQQQOOQ = new Texture2D[0];
		public static int textureCounter = 0;
		public static string[] OCDQCOQDDDTmp = new string[0];
		public static string[] OCOOCCODCDTmp = new string[0];
		public static ERCrossingPrefabs[] dynamicPrefabsTmp = new ERCrossingPrefabs[0];
		public static ERCrossingPrefabs[] customPrefabs = new ERCrossingPrefabs[0];
		public static float OCOCDCODQO = 1000f;
		public static int OOODDOQQDC = -1;
		public static int OOCCODCOQD = -1;
		public static bool shiftKey = false;
		private static bool lh = false;
		public static List<ERModularRoad> roadScripts = new List<ERModularRoad>();
		public static List<ERCrossingPrefabs> prefabScripts = new List<ERCrossingPrefabs>();
		public static int hashCode = 0;
		public static bool hotControlFlag = false;
		public static bool nodeHandleMouseOver = false;
		public static bool soNodeHandleMouseOver = false;
		public static bool mouseUpEvent = false;
		public static bool scrollWheel = false;
		public static bool sceneViewPanning = false;
		public static bool mouseDownForSnapFlag = false;
		public static bool snapRoadFlag = false;
		public static ERModularRoad targetSnapRoad = null;
		public static int targetSnapElement = 0;
		public static bool unselect = false;
		public static Vector2 oldMousePos = Vector2.zero;
		public static Vector2 mousePos = Vector2.zero;
		public static float scalerFloatX = 1f;
		public static float scalerFloatY = 1f;
		public static bool activatedFlag = false;
		public static bool gridKPress = false;
		public static bool meshBridgeFlag = false;
		public static bool meshBridgeHeightFlag = false;
		public static bool meshBridgeLengthFlag = false;
		public static bool meshBridgeAlignRoadFlag = false;
		public static int currentViewWidth = 0;
		public static bool mouseDragStart = false;
		public static bool mouseDragStartOffset = false;
		public static bool mouseDragEndOffset = false;
		public static int soHandleYdir = 0;
		public static int soHandleXdir = 0;
		public static bool detachFlag = false;
		public static bool debugHandles = false;
		private static bool lk = false;
		public static bool lockInspector = false;
		public static bool terrainAlertFlagSingle = false;
		private static int ll = 0;
 
		public void JoinSelectedRoads()
		{
 
			if (scr.selectedObjects.Count < 2)
				return;
 
			int group = Undo.GetCurrentGroup();
 
			Undo.RegisterCompleteObjectUndo(scr.selectedObjects[0].roadScr, "Join Roads");
			Undo.RegisterCompleteObjectUndo(scr.selectedObjects[1].roadScr, "Join Roads");
			Undo.RecordObject(scr, "Join Roads");
 
			ERModularRoad newRoadScript = null;
			int newIndex = 0;
			GameObject emptyObj = OCCDDDCCDC.JoinRoads(ref scr.selectedObjects, ref newRoadScript, ref newIndex);
			if (newRoadScript != scr.OOCCOCQODO)
			{
				if (m_SerRoad.targetObject)
					m_SerRoad.Update();
				scr.OOCCOCQODO = newRoadScript;
				scr.OODOQODCCO = newIndex;
				SetSerializedRoad(newRoadScript, newIndex);
			}
 
			Undo.DestroyObjectImmediate(emptyObj);
			OQDDDQQCCO.UpdateSideObjectsInScene(scr);
 
			scr.selectedObjects.Clear();
			scr.OOCCOCQODO = newRoadScript;
			scr.OODOQODCCO = newIndex;
			//update the new selected road
			OQDDDQQCCO.AddRoadToSelected(ref scr.selectedObjects,newRoadScript, newIndex, ref joinRoadsFlag, ref alignMarkersFlag);
			joinRoadsFlag = false;
 
		}
 
		static public void DisplayRoadSoControls(ERModularBase scr, ODQQCOQDQD eScr, ERSORoadExt soData, ERModularRoad roadScr, int index, ref bool hasChanged, bool isScene, ERRoadTypes rt)
		{
			if (soTex == null)
			{
				soTex = new Texture2D(128, 128);
				Color dirtTex = new Color(0.85f, 0.85f, 0.85f, 1.0f);
 
				if(EditorGUIUtility.isProSkin)
				    dirtTex = new Color(0.245f, 0.245f, 0.245f, 1.0f);
 
				for (int x = 0; x < 128; x++)
				{
					for (int y = 0; y < 128; y++)
					{
						soTex.SetPixel(x, y, dirtTex);
					}
				}
				soTex.Apply();
			}
 
			//whole panel scale calculation
			float zero = EditorGUIUtility.currentViewWidth;
			int labelWidth = 115;
			int newWidth = (int)(zero - (float)labelWidth);
 
			if (Screen.width < 375)
				labelWidth = 115;
			else
			{
				float minVal = (zero - 277f) / (1514f - 276f);
				labelWidth = (int)(Mathf.Lerp(0.36f, 0.42f, minVal) * zero);
			}
 
			EditorGUILayout.BeginVertical("box");
 
			bool defActiveState = eb.boolValue;
			if (soData.sideObject != null)
			{
				eb.boolValue = EditorGUILayout.Toggle(new GUIContent("   Default Marker Active State", "The default active state for each marker"), eb.boolValue);
 
				if (soData.sideObject.objectType == 0)
				{
					if (ec.floatValue == 0f)
						ec.floatValue = soData.sideObject.m_distance;
 
					float tmpFloat = ec.floatValue;
					ec.floatValue = EditorGUILayout.FloatField(new GUIContent("   Distance Between Objects", "The distance between each object"), ec.floatValue);
 
					if (tmpFloat != ec.floatValue)
					{
						ed.boolValue = true;
 
						hasChanged = true;
					}
 
				}
			}
			if (defActiveState != eb.boolValue && isScene)
			{
				int soIndex = 0;
				for (int i = 0; i < scr.OOCCOCQODO.markersExt[0].soData.Count; i++)
				{
					if (scr.OOCCOCQODO.markersExt[0].soData[i].id == soData.id)
					{
						soIndex = i;
						break;
					}
				}
 
				bool dualFlag = false;
				if (soData.sideObject.dualSided)
					dualFlag = true;
					
				for (int i = 0; i < scr.OOCCOCQODO.markersExt.Count; i++)
				{
					eScr.SetSerializedSOMarker2(scr.OOCCOCQODO, i, soIndex);
					eScr.B00AA.boolValue =  eb.boolValue;
 
					if(dualFlag)
					    eScr.ir.boolValue = eb.boolValue;
 
					eScr.SetSerializedMarker2(scr.OOCCOCQODO, i);
					eScr.m_SerMarker2.Update();
 
					if(eScr.m_SerMarker2.targetObject != null)
						eScr.m_SerMarker2.ApplyModifiedProperties();
 
					if (soData.sideObject.indentController)
					{
						if (eScr.hq.boolValue)
						{
							OCCQDCDOOD.SetMarkerIndentAlignment(scr.OOCCOCQODO.markersExt[i], scr.OOCCOCQODO);
						}
						else
						{
							scr.OOCCOCQODO.markersExt[i].leftIndentAlignment = 0;
							scr.OOCCOCQODO.markersExt[i].rightIndentAlignment = 0;
						}
					}
					if (eScr.m_serERSOMarker2.targetObject != null)
						eScr.m_serERSOMarker2.ApplyModifiedProperties();
						
						if(dualFlag && eScr.mOther_serERSOMarker2.targetObject != null)
							eScr.mOther_serERSOMarker2.ApplyModifiedProperties();
				}
 
				hasChanged = true;
			}
			float tmp = ee.floatValue;
			ee.floatValue = EditorGUILayout.DelayedFloatField(new GUIContent("   X Position", "The position sideways relative to the default position set in the Side Object Manager"), ee.floatValue);
 
			if (tmp != ee.floatValue && isScene)
			{
				ej.boolValue = true;
				hasChanged = true;
			}
 
			float minFloat = C8AA0.floatValue;
			float maxFloat = er.floatValue;
 
			OQDDDQQCCO.ERMinMaxSlider(new GUIContent("     Random X Position", "The Min Max random sideway positions"), currentViewWidth, ref minFloat, ref maxFloat, -5f, 5f);
			if (minFloat != soData.randomMinXPosition || soData.randomMaxXPosition != maxFloat)
			{
				C8AA0.floatValue = minFloat;
				er.floatValue = maxFloat;
				ep.boolValue = true;
				hasChanged = true;
			}
 
 
 
			minFloat = es.floatValue;
			maxFloat = et.floatValue;
			OQDDDQQCCO.ERMinMaxSlider(new GUIContent("     Min/Max Distance", "The Min Max distance over which each X position change will take place"), currentViewWidth, ref minFloat, ref maxFloat, 0f, 50f);
 
 
			if (minFloat != es.floatValue || et.floatValue != maxFloat)
			{
				es.floatValue = minFloat;
				et.floatValue = maxFloat;
				eq.boolValue = true;
				hasChanged = true;
			}
 
			tmp = ef.floatValue;
			ef.floatValue = EditorGUILayout.FloatField(new GUIContent("   Y Position", "The position on the y axis relative to the default position set in the Side Object Manager"), ef.floatValue);
 
			if (tmp != ef.floatValue)
			{
				ek.boolValue = true;
				hasChanged = true;
			}
 
 
			minFloat = ex.floatValue;
			maxFloat = ey.floatValue;
 
			OQDDDQQCCO.ERMinMaxSlider(new GUIContent("     Random Y Position", "The Min Max height offsets for random Y positions"), currentViewWidth, ref minFloat, ref maxFloat, -5f, 5f);
			if (minFloat != soData.randomMinYPosition || soData.randomMaxYPosition != maxFloat)
			{
				ex.floatValue = minFloat;
				ey.floatValue = maxFloat;
				eu.boolValue = true;
				hasChanged = true;
			}
 
			minFloat = ez.floatValue;
			maxFloat = fa.floatValue;
			OQDDDQQCCO.ERMinMaxSlider(new GUIContent("     Min/Max Distance", "The Min Max distance over which the Y position change will take place"), currentViewWidth, ref minFloat, ref maxFloat, 0f, 50f);
 
 
			if (minFloat != ez.floatValue || fa.floatValue != maxFloat)
			{
				ez.floatValue = minFloat;
				fa.floatValue = maxFloat;
				ev.boolValue = true;
				hasChanged = true;
			}
 
			float minRotationFloat = C7AA0.floatValue;
			float maxRotationFloat = eg.floatValue;
			OQDDDQQCCO.ERMinMaxSlider(new GUIContent("   Random Rotation Angle", "The Min Max random Z rotation angle"), currentViewWidth, ref minRotationFloat, ref maxRotationFloat, -90f, 90f);
			if (minRotationFloat != C7AA0.floatValue || eg.floatValue != maxRotationFloat)
			{
				C7AA0.floatValue = minRotationFloat;
				eg.floatValue = maxRotationFloat;
				em.boolValue = true;
				hasChanged = true;
			}
 
			minRotationFloat = eh.floatValue;
			maxRotationFloat = ei.floatValue;
			OQDDDQQCCO.ERMinMaxSlider(new GUIContent("     Min/Max Distance", "The Min Max distance over which the rotation change will take place"), currentViewWidth, ref minRotationFloat, ref maxRotationFloat, 0f, 150f);
			if (minRotationFloat != eh.floatValue || ei.floatValue != maxRotationFloat)
			{
				eh.floatValue = minRotationFloat;
				ei.floatValue = maxRotationFloat;
				en.boolValue = true;
				hasChanged = true;
			}
 
 
			eo.boolValue = EditorGUILayout.Toggle(new GUIContent("   Lock", "Lock the current random rotations (this is currently inactive)"), eo.boolValue);
 
			if (isScene)
			{
				EditorGUILayout.BeginHorizontal();
				GUILayout.Label("", GUILayout.Width(labelWidth));
 
				if (GUILayout.Button(new GUIContent("Refresh Side Object", "Rebuilds this side object")))
				{
					OCCCDOQDOC.OCOODOOOCD(scr, roadScr, soData.sideObject);
					OCCCDOQDOC.OOODQDQOQO(scr, roadScr, soData.sideObject);
				}
				EditorGUILayout.EndHorizontal();
 
			}
 
			EditorGUILayout.BeginHorizontal();
			GUILayout.Label("", GUILayout.Width(labelWidth));
			if (GUILayout.Button(new GUIContent("Reset", "Reset the side object to the default settings in the Side Object Manager")))
			{
				OCDDCOCOOO.SynchSoData(soData, true);
				hasChanged = true;
			}
			EditorGUILayout.EndHorizontal();
 
			if (scr.OOCCOCQODO == null)
				GUI.enabled = false;
 
			if (isScene)
			{
 
				GUI.enabled = false;
				GUILayout.Label("", GUILayout.Width(labelWidth));
				if (scr.OOCCOCQODO != null)
					GUI.enabled = true;
 
				EditorGUILayout.BeginHorizontal();
				GUILayout.Label("", GUILayout.Width(labelWidth));
 
				if (GUILayout.Button(new GUIContent("Export Side Object", "Exports this side object to .obj")))
				{
					OQDDDQQCCO.ExportSO(scr.OOCCOCQODO, index);
				}
				EditorGUILayout.EndHorizontal();
 
				EditorGUILayout.BeginHorizontal();
				GUILayout.Label("", GUILayout.Width(labelWidth));
				if (GUILayout.Button(new GUIContent("Select Side Object in Hierarchy", "Select this side object in Hierarchy and depending on the side object type, edit manually")))
				{
					Transform roadTransform = scr.OOCCOCQODO.transform;
 
					ERSideObjectInstance sideInstance = null;
					foreach (Transform transform in roadTransform)
					{
						if (sideInstance = transform.GetComponent<ERSideObjectInstance>())
						{
							if (sideInstance.so == soData.sideObject)
							{
								Selection.activeGameObject = transform.gameObject;
								break;
							}
						}
					}
				}
				EditorGUILayout.EndHorizontal();
 
				EditorGUILayout.BeginHorizontal();
				GUILayout.Label("", GUILayout.Width(labelWidth));
				if (GUILayout.Button(new GUIContent("Select in Side Object Manager", "Opens the Side Object Manager with this side object pre selected")))
				{
					eScr.m_toolbarInt.intValue = 5;
				}
				EditorGUILayout.EndHorizontal();
 
 
			}
 
			GUI.enabled = true;
			GUILayout.Space(10f);
			EditorGUILayout.EndVertical();
		}
		public EasyRoads3Dv3.ERModularRoad OQDOQDOQCD()
		{
			Undo.RegisterCompleteObjectUndo(scr.OOCCOCQODO, "Split Road");
 
			Undo.RecordObject(scr, "Split Road");
 
			if (scr.OOCCOCQODO.closedTrack)
			{
				Debug.LogWarning("EasyRoads3Dv3: This road was closed. This has been undo because the road is spliy. You may want to join the two new road segments");
			}
 
			ERModularRoad newRoadScr = OCCDDDCCDC.OQDOQDOQCD(scr.OOCCOCQODO, scr.OODOQODCCO);
 
			Undo.RegisterCreatedObjectUndo(newRoadScr.gameObject, "Split Road");
			OQDDDQQCCO.UpdateSideObjectsInScene(scr);
			
			
			roadScripts.Add(newRoadScr);
 
			//select the new road
			scr.OOCCOCQODO = null;
			scr.selectedExitRoad = scr.selectedRoadSOMarker = scr.OODOQODCCO = scr.selectedMarkerNode = -1;
			scr.selectedMarkerSONode = soSectionListIndex = -1;
			scr.selectedObjects.Clear();
			scr.selectedMarkerSONodes.Clear();
			scr.selectedMarkerNodes.Clear();
 
			return newRoadScr;
		}
 
		public ERCrossingPrefabs InsertIConnector()
		{
			Undo.RegisterCompleteObjectUndo(scr.OOCCOCQODO, "Split Road");
			Undo.RecordObject(scr.OOCCOCQODO, "Attach Connection");
 
			int prevMarkerIndex = scr.OODOQODCCO;
			ERModularRoad roadScr = scr.OOCCOCQODO;
 
			ERModularRoad newRoadScript = null;
			if (scr.OODOQODCCO != 0 && scr.OODOQODCCO != scr.OOCCOCQODO.markersExt.Count - 1)
			{
				newRoadScript = OQDOQDOQCD();
			}
 
			ERCrossingPrefabs newPrefab = scr.AttachConnector(roadScr, prevMarkerIndex);
 
			if (newRoadScript != null)
			{
				newRoadScript.nodeWithinRange = 0;
				OCCDDDCCDC.OQCOCODCCD(newRoadScript, newPrefab.transform.position, newPrefab, 1, true, true, false);
			}
 
			prefabScripts.Add(newPrefab);
 
			Undo.RegisterCreatedObjectUndo(newPrefab.gameObject, "Attach Connection");
			roadScr.OOCDQDQQDO(false, false);
			OQDDDQQCCO.UpdateSideObjectsInScene(scr);
 
			return newPrefab;
		}
		public void OQOQOQQCCC(string text, string url, UnityEngine.Texture tex)
		{
			EditorGUILayout.HelpBox("\n   \n", MessageType.None, true);
			GUILayout.Space(-34f);
			EditorGUILayout.BeginHorizontal();
			GUILayout.Space(5f);
			GUILayout.Label(scr.headerTexture);
			GUILayout.Label(text, EditorStyles.boldLabel);
			GUILayout.FlexibleSpace();
			if (url != "")
			{
				if (GUILayout.Button("?", GUILayout.Width(20f)))
				{
					Application.OpenURL(url);
				}
				GUILayout.Space(10f);
			}
			GUILayout.Space(0);
			EditorGUILayout.EndHorizontal();
		}
 
		public bool OQOCDCCQCO(bool status, string text, string url)
		{
			EditorGUILayout.HelpBox("\n   \n", MessageType.None);
			GUILayout.Space(-32f);
			EditorGUILayout.BeginHorizontal();
			GUILayout.Space(24f);
			status = EditorGUILayout.Foldout(status, text, true);
			if (url != "")
			{
				if (GUILayout.Button("?", GUILayout.Width(20f)))
				{
					Application.OpenURL(url);
				}
				GUILayout.Space(10f);
			}
			EditorGUILayout.EndHorizontal();
			GUILayout.Space(12);
			return status;
		}
	}
}
