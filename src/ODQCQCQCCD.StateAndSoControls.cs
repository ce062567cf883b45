/*
 * Holds the editor state that this partial Editor class shares, and draws or runs several road
 * tools: the per-road side object panel, joining selected roads, splitting a road at its selected
 * marker, inserting a connector, and header boxes for help sections. The static fields are shared
 * by every instance of ODQCQCQCCD, while instance fields belong to one inspector. The methods read
 * and write the selection held on scr: the road in scr.OCCQDDCDOD, its marker index in
 * scr.OQQCDOODQD, and the scr.selectedObjects list. Each road edit first registers undo on the
 * objects it will change, then calls the geometry routine, and ends by calling
 * ODQOOOQCDQ.UpdateSideObjectsInScene so side objects follow the new road layout.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEditor;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor
{
    public partial class ODQCQCQCCD : Editor
    {
        public Vector3 ODOOQOCDOD = Vector3.zero, ODDDCCOOOQ = new Vector3(1, 1, 1);
        public static Vector3 rayStart = Vector3.zero, rayEnd = Vector3.zero;
        public string[] OCDCCOCCOD = new string[2] { "Free Move Handle", " Position Handle" };
        public string[] indentOptionStrings = new string[] { "Align with the road", "Align with the terrain", "Align with the surrounding position" };
        public string[] OOOOQODOOO = new string[4] { "Spline Controller", "Straight XZ", "Straight XZY", "Circular" };
        /// <summary>
        /// Both start at -1, which is never a valid list index.
        /// </summary>
        public static int OQCOODCOCQElement = -1, OCOODDODOQ = -1;
        public static int OQCCCOQCDC = 0;
        public static ERCrossingPrefabs OCOCCCOCQD = null, OOQDDCQDQO = null;
        public static int OCOCCCOCQDElement = -1, OOQDDCQDQOElement = -1;
        public static UnityEngine.Vector3 ODDDDCOCCQ = UnityEngine.Vector3.zero;
        /// <summary>
        /// Grows when ODOCOCDQDQ appends each road it splits off, and is shared by all instances
        /// because it is static.
        /// </summary>
        public static List<ERModularRoad> roadScripts = new List<ERModularRoad>();
        /// <summary>
        /// Grows when InsertIConnector appends each connector it creates.
        /// </summary>
        public static List<ERCrossingPrefabs> prefabScripts = new List<ERCrossingPrefabs>();
        public static List<SelectedObject> tmpSelectedObjects = new List<SelectedObject>();
        public static List<Vector3> soMarkerVecs = new List<Vector3>();
        public static List<Vector3> soMarkerDir = new List<Vector3>();
        public static List<int> soMarkerInt = new List<int>();
        public static int hashCode;
        /// <summary>
        /// JoinSelectedRoads passes joinRoadsFlag and alignMarkersFlag by ref to AddRoadToSelected,
        /// then clears joinRoadsFlag afterwards.
        /// </summary>
        public static bool joinRoadsFlag = false, alignMarkersFlag = false, hotControlFlag = false, nodeHandleMouseOver = false, soNodeHandleMouseOver = false;
        public static bool actionActiveFlag = true;
        public static bool lockPrefabSelection = false, prefabClicked = false;
        public static int ODCOCCDCDD = -1, roadMarkerWithinRange = -1;
        public static bool markerChange = false;
        public static bool mouseUpEvent = false;
        public static bool unselect = false;
        private bool ignoreSelectionFlag = false;
        private GameObject instantiatedPrefab = null;
        private bool prefabSetSkipFirstOnScene = false;
        public static Vector2 oldMousePos = new Vector2(), mousePos = new Vector2();
        public static float scalerFloatX = 1f, scalerFloatY = 1f;

        public static Quaternion positionHandleQuat = Quaternion.identity;
        public static bool OQCOCOODQC = false, ODDDCQCQQD = false;
        public static string ODQDQCQQDD = "";
        public static bool OODCQCOCCO = false;
        public static Vector3 OODDCDCQQO = Vector3.zero, OQCCCOQCDCPosition = Vector3.zero;
        public static bool OCCCQQQQCQ = false, wasDraggedFlag = false;
        public static bool activatedFlag = false;
        public static bool OCODCCDCOC = false, gridKPress = false;
        public static bool oKeyDown = false;
        public static bool lockMarkerShortcut = false;
        /// <summary>
        /// These arrays start empty rather than null, so Length reads work before anything fills
        /// them.
        /// </summary>
        public static string[] OOQOQDQQDQ = new string[0], OOOCODCQCC = new string[0], OQQDOQCOCC = new string[0];
        public static ERCrossingPrefabs[] dynamicPrefabs = new ERCrossingPrefabs[0], customPrefabsTmp = new ERCrossingPrefabs[0];
        public static Texture2D[] OCCQDODOQC = new Texture2D[0], OCQDQQDDDQ = new Texture2D[0];
        public static int textureCounter = 0;
        public static string[] OOOCODCQCCTmp = new string[0], OQQDOQCOCCTmp = new string[0];
        public static ERCrossingPrefabs[] dynamicPrefabsTmp = new ERCrossingPrefabs[0], customPrefabs = new ERCrossingPrefabs[0];
        public static float OOQDCCCQCO = 1000f;
        public static int OQQQDCOQCC = -1, OOCDDDQCQD = -1;
        public static bool shiftKey = false;
        private static bool shiftDragAddMarkerFlag = false;
        public string[] exitTypeStrings = new string[] { "Right Exit", "Right Entry", "Left Exit", "Left Entry", "Right Bus stop", "Left Bus stop" };
        public string[] exitGeometryStrings = new string[] { "Include Exit Lane", "No Exit Lane" };
        public string[] extrusionTypeStrings = new string[] { "Lineair", "Smooth Curve" };
        public string[] uv4Strings = new string[] { "None", "Detail", "Terrain" };
        public string[] soCategoriesStrings = new string[] { "Barriers", "Fences", "Walls", "Bridges", "Props", "Terrain", "Misc" };
        public string[] soShapeStrings = new string[] { "Spine Curve", "Smooth", "Lineair" };
        public static bool meshBridgeFlag = false, meshBridgeHeightFlag = false, meshBridgeLengthFlag = false, meshBridgeAlignRoadFlag = false;
        public static int currentViewWidth = 0;
        public static bool mouseDragStart = false;
        public static int soHandleYdir = 0, soHandleXdir = 0;
        public static bool detachFlag = false;
        public static bool debugHandles = false;
        private static bool emptyMarkersFlag = false;
        public static bool lockInspector = false;
        public bool noTerrain = false, terrainsUpdated = false, initDone = false, terrainTreeCheck = false;
        public List<GameObject> soDeformationObjects = new List<GameObject>();
        public bool zoomView = false;
        public int tmpSoCategoryInt = -1, tmpSelSubSideObject = -1;

        private bool newRoadFlag = false;
        private int mouseClicks = 0;
        private float mouseTimer = 0f;
        private float mouseTimerLimit = 0.25f;
        private bool mouseWasDown = false;
        private bool rightMouseWasDown = false;
        private bool doubleTerrainClick = false;
        private List<Vector3> vecs = new List<Vector3>();
        private string roadName = "";
        private float faceDistance = 2f;
        private float roadWidth = 5f;
        private float uvTiling = 1f;
        private bool planarUVs = false;
        private bool updateTilingFlag = false;
        private double roadType = 0d;
        private bool splatMapActive = false;
        private int splatIndex = 0;
        private int expandLevel = 0;
        private int smoothLevel = 1;
        private float splatOpacity = 1f;
        private float angleTreshold = 45f;
        private List<Vector2> roadShape = new List<Vector2>();
        private List<bool> doConnectionTri = new List<bool>();
        private List<float> roadShapeUVs = new List<float>();
        private List<float> roadShapeUVs2 = new List<float>();
        private List<bool> hardEdge = new List<bool>();
        private int subSegments = 1;
        private bool isCustomRoad = false;
        private int uv4Type = 0;
        private float detailDistance = 50f;
        private bool isSideObject = false;
        private int layer = 0;
        private float randomYPosition = 0f;
        private float randomMinYPosition = 0f;
        private float randomMaxYPosition = 0f;
        private float minRandomYPositionDistance = 0f;
        private float maxRandomYPositionDistance = 0f;
        private float randomMinRotation = 0f;
        private float randomMaxRotation = 0f;
        private float minRandomRotationDistance = 0f;
        private float maxRandomRotationDistance = 0f;
        private float vegetationStudioGrassPerimeter = 2f;
        private float vegetationStudioPlantPerimeter = 3f;
        private float vegetationStudioTreePerimeter = 4f;
        private float vegetationStudioObjectPerimeter = 3f;
        private float vegetationStudioLargeObjectPerimeter = 4f;
        private bool markerInsertedFlag = false;
        private bool ctrlZUndoFlag = false;
        private bool deselectFlag = false;
        private bool delayedSliderUpdate = false;

        /// <summary>
        /// Draws the settings for one side object on a road and writes the edits into the rso_*
        /// serialized properties. Every edited value also sets its matching *Change flag and sets
        /// hasChanged to true. hasChanged is never set back to false here, so a true value from the
        /// caller survives. When isScene is true, a taller panel is drawn with Refresh, Export and
        /// Select buttons; otherwise only Reset is added. index is used only for the export call.
        /// </summary>
        public void DisplayRoadSoControls(ERSORoadExt soData, ERModularRoad roadScr, int index, ref bool hasChanged, bool isScene)
        {
            // The background texture is built once, the first time it is null, and reused after
            // that. The skin is checked only then, so its gray (0.85 light, 0.245 dark) stays as
            // chosen at creation.
            if (soTex == null)
            {
                soTex = new Texture2D(128, 128);
                Color col = new Color(0.85f, .85f, .85f, 1);
                if (EditorGUIUtility.isProSkin) col = new Color(.245f, .245f, .245f, 1);
                for (int x = 0; x < 128; x++)
                {
                    for (int y = 0; y < 128; y++)
                    {
                        soTex.SetPixel(x, y, col);
                    }
                }
                // SetPixel only changes the CPU copy; without Apply the texture would not show the
                // filled color.
                soTex.Apply();
            }

            float screenWidth = EditorGUIUtility.currentViewWidth;
            int labelWidth = 115;
            if (Screen.width < 375) labelWidth = 115;
            else
            {
                // Maps widths 277 to 1515 onto 0 to 1. Mathf.Lerp clamps t, so the factor stays
                // between 0.36 and 0.42. Example: a width of 896 gives t2 = 619/1238 = 0.5, a
                // factor of 0.39, and a label width of (int)349.44 = 349.
                float t2 = (screenWidth - 277) / 1238;
                labelWidth = (int)(Mathf.Lerp(.36f, .42f, t2) * screenWidth);
            }

            // The box is drawn first and the negative space then pulls the following controls back
            // up over it, so the box acts as a backdrop. The pairs 310/-300 and 225/-215 must
            // change together, or the controls will drift off the panel.
            GUIStyle backStyle = new GUIStyle();
            backStyle.normal.background = soTex;
            if (isScene) GUILayout.Box(new GUIContent(""), backStyle, GUILayout.Height(310));
            else GUILayout.Box(new GUIContent(""), backStyle, GUILayout.Height(225));
            if (isScene) GUILayout.Space(-300);
            else GUILayout.Space(-215);

            // The value is saved before the field is drawn, so an edit can be found by comparing
            // it afterwards.
            float val = rso_xPosition.floatValue;
            rso_xPosition.floatValue = EditorGUILayout.FloatField(new GUIContent("   X Position", "The position sideways relative to the default position set in the Side Object Manager"), rso_xPosition.floatValue);
            if (val != rso_xPosition.floatValue)
            {
                rso_xPosChange.boolValue = true;
                hasChanged = true;
            }

            // The values are copied to locals because ERMinMaxSlider takes them by ref. They are
            // written back, and the change is flagged, only when the slider moved them. The range
            // is -5 to 5.
            float min = rso_randomMinXPosition.floatValue;
            float max = rso_randomMaxXPosition.floatValue;
            ODQOOOQCDQ.ERMinMaxSlider(new GUIContent("     Random X Position", "The Min Max random sideway positions"), currentViewWidth, ref min, ref max, -5, 5);
            if (min != soData.randomMinXPosition || soData.randomMaxXPosition != max)
            {
                rso_randomMinXPosition.floatValue = min;
                rso_randomMaxXPosition.floatValue = max;
                rso_randomXPositionChange.boolValue = true;
                hasChanged = true;
            }

            min = rso_minRandomXPositionDistance.floatValue;
            max = rso_maxRandomXPositionDistance.floatValue;
            // The distance sliders use a range of 0 to 50, except the rotation distance below,
            // which uses 0 to 150.
            ODQOOOQCDQ.ERMinMaxSlider(new GUIContent("     Min/Max Distance", "The Min Max distance over which each X position change will take place"), currentViewWidth, ref min, ref max, 0, 50);
            if (min != rso_minRandomXPositionDistance.floatValue || rso_maxRandomXPositionDistance.floatValue != max)
            {
                rso_minRandomXPositionDistance.floatValue = min;
                rso_maxRandomXPositionDistance.floatValue = max;
                rso_xPositionDistanceChange.boolValue = true;
                hasChanged = true;
            }

            val = rso_yPosition.floatValue;
            rso_yPosition.floatValue = EditorGUILayout.FloatField(new GUIContent("   Y Position", "The position on the y axis relative to the default position set in the Side Object Manager"), rso_yPosition.floatValue);
            if (val != rso_yPosition.floatValue)
            {
                rso_yPosChange.boolValue = true;
                hasChanged = true;
            }

            min = rso_randomMinYPosition.floatValue;
            max = rso_randomMaxYPosition.floatValue;
            ODQOOOQCDQ.ERMinMaxSlider(new GUIContent("     Random Y Position", "The Min Max height offsets for random Y positions"), currentViewWidth, ref min, ref max, -5, 5);
            if (min != soData.randomMinYPosition || soData.randomMaxYPosition != max)
            {
                rso_randomMinYPosition.floatValue = min;
                rso_randomMaxYPosition.floatValue = max;
                rso_randomYPositionChange.boolValue = true;
                hasChanged = true;
            }

            min = rso_minRandomYPositionDistance.floatValue;
            max = rso_maxRandomYPositionDistance.floatValue;
            ODQOOOQCDQ.ERMinMaxSlider(new GUIContent("     Min/Max Distance", "The Min Max distance over which the Y position change will take place"), currentViewWidth, ref min, ref max, 0, 50);
            if (min != rso_minRandomYPositionDistance.floatValue || rso_maxRandomYPositionDistance.floatValue != max)
            {
                rso_minRandomYPositionDistance.floatValue = min;
                rso_maxRandomYPositionDistance.floatValue = max;
                rso_yPositionDistanceChange.boolValue = true;
                hasChanged = true;
            }

            min = rso_randomMinRotation.floatValue;
            max = rso_randomMaxRotation.floatValue;
            // The rotation range is -90 to 90 degrees.
            ODQOOOQCDQ.ERMinMaxSlider(new GUIContent("   Random Rotation Angle", "The Min Max random Z rotation angle"), currentViewWidth, ref min, ref max, -90, 90);
            if (min != rso_randomMinRotation.floatValue || rso_randomMaxRotation.floatValue != max)
            {
                rso_randomMinRotation.floatValue = min;
                rso_randomMaxRotation.floatValue = max;
                rso_rotationAngleChange.boolValue = true;
                hasChanged = true;
            }

            min = rso_minRandomRotationDistance.floatValue;
            max = rso_maxRandomRotationDistance.floatValue;
            ODQOOOQCDQ.ERMinMaxSlider(new GUIContent("     Min/Max Distance", "The Min Max distance over which the rotation change will take place"), currentViewWidth, ref min, ref max, 0, 150);
            if (min != rso_minRandomRotationDistance.floatValue || rso_maxRandomRotationDistance.floatValue != max)
            {
                rso_minRandomRotationDistance.floatValue = min;
                rso_maxRandomRotationDistance.floatValue = max;
                rso_rotationDistanceChange.boolValue = true;
                hasChanged = true;
            }

            // Unlike the other controls, this toggle writes directly and sets neither a change
            // flag nor hasChanged.
            rso_lockRandomRotations.boolValue = EditorGUILayout.Toggle(new GUIContent("   Lock", "Lock the current random rotations (this is currently inactive)"), rso_lockRandomRotations.boolValue);

            if (isScene)
            {
                EditorGUILayout.BeginHorizontal();
                GUILayout.Label("", GUILayout.Width(labelWidth));
                if (GUILayout.Button(new GUIContent("Refresh Side Object", "Rebuilds this side object")))
                {
                    // Both calls take the same arguments and run in this order whenever the button
                    // is pressed.
                    OQOCQQDOOQ.ODDQOCDQDO(scr, roadScr, soData.sideObject);
                    OQOCQQDOOQ.OQODOOOCQC(scr, roadScr, soData.sideObject);
                }
                EditorGUILayout.EndHorizontal();
            }

            EditorGUILayout.BeginHorizontal();
            GUILayout.Label("", GUILayout.Width(labelWidth));
            if (GUILayout.Button(new GUIContent("Reset", "Reset the side object to the default settings in the Side Object Managar")))
            {
                // Passing true to SynchSoData brings the side object back to its defaults, and
                // hasChanged tells the caller to rebuild.
                OOQQCDDQCC.SynchSoData(soData, true);
                hasChanged = true;
            }
            EditorGUILayout.EndHorizontal();

            // With no road in scr.OCCQDDCDOD, the controls below are drawn disabled until
            // GUI.enabled is restored at the end of the method.
            if (scr.OCCQDDCDOD == null) GUI.enabled = false;


            if (isScene)
            {
                // GUI is disabled for the spacer label and then enabled again only when a road
                // exists. This gives the same result as the check above.
                GUI.enabled = false;
                GUILayout.Label("", GUILayout.Width(labelWidth));
                if (scr.OCCQDDCDOD != null) GUI.enabled = true;

                EditorGUILayout.BeginHorizontal();
                GUILayout.Label("", GUILayout.Width(labelWidth));
                if (GUILayout.Button(new GUIContent("Export Side Object", "Exports this side object to .obj"))) ODQOOOQCDQ.ExportSO(scr.OCCQDDCDOD, index);
                EditorGUILayout.EndHorizontal();

                EditorGUILayout.BeginHorizontal();
                GUILayout.Label("", GUILayout.Width(labelWidth));
                if (GUILayout.Button(new GUIContent("Select Side Object in Hierarchy", "Select this side object in Hierarchy and depending on the side object type, edit manually")))
                {
                    // Searches the direct children of the road's transform. The assignment inside
                    // the if stores the component and uses Unity's object-to-bool test, so
                    // children without ERSideObjectInstance are skipped. The first child whose so
                    // matches is selected. If no child matches, the selection stays as it was.
                    Transform sideObjects = scr.OCCQDDCDOD.transform;
                    ERSideObjectInstance soInstance = null;
                    foreach (Transform sideObject in sideObjects)
                    {
                        if (soInstance = sideObject.GetComponent<ERSideObjectInstance>())
                        {
                            if (soInstance.so == soData.sideObject)
                            {
                                Selection.activeGameObject = sideObject.gameObject;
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
                    // Writes 5 into the serialized toolbar index, which switches the inspector's
                    // toolbar selection.
                    m_toolbarInt.intValue = 5;
                }
                EditorGUILayout.EndHorizontal();
            }

            // Restores GUI.enabled so that disabled state does not carry over to controls drawn
            // after this panel.
            GUI.enabled = true;
            GUILayout.Space(20);
        }

        /// <summary>
        /// Needs at least two entries in scr.selectedObjects and does nothing otherwise. Undo
        /// snapshots are taken of the first two selected roads and of scr before JoinRoads changes
        /// them. JoinRoads returns, through its ref parameters, the road and marker to select
        /// afterwards, and returns a GameObject that is then destroyed through Undo so that Ctrl+Z
        /// can bring it back.
        /// </summary>
        public void JoinSelectedRoads()
        {
            if (scr.selectedObjects.Count < 2) return;

            Undo.RegisterCompleteObjectUndo(scr.selectedObjects[0].roadScr, "Join Roads");
            Undo.RegisterCompleteObjectUndo(scr.selectedObjects[1].roadScr, "Join Roads");
            Undo.RecordObject(scr, "Join Roads");

            ERModularRoad selectedRoadObject = null;
            int selectedRoadMarker = 0;
            GameObject selectedtransform = OOCQDDOCOO.JoinRoads(ref scr.selectedObjects, ref selectedRoadObject, ref selectedRoadMarker);

            // If the selected road changes, the old serialized object is refreshed only if its
            // target still exists, and then the serialized bindings are switched to the joined
            // road.
            if (selectedRoadObject != scr.OCCQDDCDOD)
            {
                if (m_SerRoad.targetObject != null) m_SerRoad.Update();
                scr.OCCQDDCDOD = selectedRoadObject;
                scr.OQQCDOODQD = selectedRoadMarker;
                SetSerializedRoad(selectedRoadObject, selectedRoadMarker);
            }

            Undo.DestroyObjectImmediate(selectedtransform);

            ODQOOOQCDQ.UpdateSideObjectsInScene(scr);

            // The selection is rebuilt to hold only the joined road and its marker. The road and
            // marker are set again because the branch above sets them only when the road changed.
            // joinRoadsFlag is cleared last, whatever AddRoadToSelected left in it.
            scr.selectedObjects.Clear();

            scr.OCCQDDCDOD = selectedRoadObject;
            scr.OQQCDOODQD = selectedRoadMarker;
            ODQOOOQCDQ.AddRoadToSelected(ref scr.selectedObjects, selectedRoadObject, selectedRoadMarker, ref joinRoadsFlag, ref alignMarkersFlag);

            joinRoadsFlag = false;
        }

        /// <summary>
        /// Splits the road in scr.OCCQDDCDOD at marker scr.OQQCDOODQD, so that road must not be
        /// null. The new road's creation is registered for undo and the road is added to
        /// roadScripts. Afterwards every selection field is cleared: the road becomes null, marker
        /// indices become -1 and the node lists are emptied. Callers that need the old road or
        /// marker must read them before calling.
        /// </summary>
        public ERModularRoad ODOCOCDQDQ() //split road
        {
            Undo.RegisterCompleteObjectUndo(scr.OCCQDDCDOD, "Split Road");
            if (scr.OCCQDDCDOD.endPrefabScript != null)
            {
            }
            Undo.RecordObject(scr, "Split Road");
            // A closed road only triggers a logged warning, and the split still goes ahead.
            if (scr.OCCQDDCDOD.closedTrack) Debug.LogWarning("EasyRoads3Dv3: This road was closed. This has been undo because the road is spliy. You may want to join the two new road segments");
            ERModularRoad newRoad = OOCQDDOCOO.ODOCOCDQDQ(scr.OCCQDDCDOD, scr.OQQCDOODQD);
            Undo.RegisterCreatedObjectUndo(newRoad.gameObject, "Split Road");

            ODQOOOQCDQ.UpdateSideObjectsInScene(scr);

            roadScripts.Add(newRoad);

            scr.OCCQDDCDOD = null;
            scr.OQQCDOODQD = scr.selectedRoadSOMarker = -1;
            scr.selectedMarkerNode = -1;
            scr.selectedMarkerSONode = -1;

            scr.selectedObjects.Clear();
            scr.selectedMarkerSONodes.Clear();
            scr.selectedMarkerNodes.Clear();
            return newRoad;
        }

        public void InsertIConnector()
        {
            Undo.RegisterCompleteObjectUndo(scr.OCCQDDCDOD, "Split Road");
            Undo.RecordObject(scr.OCCQDDCDOD, "Attach Connection");

            // The road and marker index are saved first, because ODOCOCDQDQ clears them from scr.
            int rightLeftInt = scr.OQQCDOODQD;
            ERModularRoad orgRoad = scr.OCCQDDCDOD;
            ERModularRoad newRoad = null;
            // The road is split only at an inner marker. For example, with 5 markers, marker 2
            // splits the road, while marker 0 or 4 attaches the connector at the existing end.
            if (scr.OQQCDOODQD != 0 && scr.OQQCDOODQD != scr.OCCQDDCDOD.markersExt.Count - 1)
            {
                newRoad = ODOCOCDQDQ();
            }
            ERCrossingPrefabs newConnection = scr.AttachConnector(orgRoad, rightLeftInt);

            // After a split, node 0 of the new road is attached to the connector's position.
            if (newRoad != null)
            {
                newRoad.nodeWithinRange = 0;
                OOCQDDOCOO.ODDCCOOCDO(newRoad, ((Component)newConnection).transform.position, newConnection, 1, true, true, false);
            }

            // The connector is added to prefabScripts and its creation is registered for undo.
            // Then the original road is rebuilt through OCDQDDOCOO, and side objects are updated
            // last so they use the final geometry.
            prefabScripts.Add(newConnection);

            Undo.RegisterCreatedObjectUndo(((Component)newConnection).gameObject, "Attach Connection");

            orgRoad.OCDQDDOCOO(false, false);
            ODQOOOQCDQ.UpdateSideObjectsInScene(scr);
        }

        /// <summary>
        /// An empty help box draws the framed background, and the -34 space pulls the header row up
        /// inside it. scr.headerTexture and the bold text are drawn on the left. The "?" button
        /// appears only when url is not empty, and it opens the url with Application.OpenURL.
        /// </summary>
        public void OOOQQCQDDQ(string text, string url, Texture tex) //endodeBoxHeaderText
        {
            EditorGUILayout.HelpBox("\n   \n", MessageType.None, true);
            GUILayout.Space(-34);
            EditorGUILayout.BeginHorizontal();
            GUILayout.Space(5);
            GUILayout.Label(scr.headerTexture);
            GUILayout.Label(text, EditorStyles.boldLabel);
            GUILayout.FlexibleSpace();
            if (url != "")
            {
                if (GUILayout.Button(new GUIContent("?"), GUILayout.Width(20)))
                {
                    Application.OpenURL(url);
                }
                GUILayout.Space(10);
            }
            GUILayout.Space(0);
            EditorGUILayout.EndHorizontal();
        }

        /// <summary>
        /// The foldout version of the header. Because status is passed by value, the caller must
        /// store the returned value for the foldout to stay open or closed. The 24-pixel indent
        /// makes room for the foldout arrow, and the 12-pixel space below clears the box.
        /// </summary>
        public bool OOOOOQOCQQ(bool status, string text, string url) //endodeBoxHeaderTextFoldout
        {
            EditorGUILayout.HelpBox("\n   \n", MessageType.None, true);
            GUILayout.Space(-32);
            EditorGUILayout.BeginHorizontal();
            GUILayout.Space(24);
            status = EditorGUILayout.Foldout(status, text);
            if (url != "")
            {
                if (GUILayout.Button(new GUIContent("?"), GUILayout.Width(20)))
                {
                    Application.OpenURL(url);
                }
                GUILayout.Space(10);
            }
            EditorGUILayout.EndHorizontal();
            GUILayout.Space(12);
            return status;
        }
    }
}
