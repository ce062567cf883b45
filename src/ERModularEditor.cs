/*
 * Builds part of a road editor's inspector and runs road edits from it. DisplayRoadSoControls lays
 * out a shaded panel of position, random-offset, distance and rotation range controls for one side
 * object; each edit is written into serialized properties, a matching flag property is set, and
 * the change is reported through the hasChanged ref flag. In scene mode the panel adds buttons
 * that refresh, export, select or open that side object. JoinSelectedRoads, SplitSelectedRoad and
 * InsertIConnector work on scr's selected road and marker, register Undo records first, then
 * rebuild side objects and reset or replace scr's selection, and InsertIConnector calls
 * SplitSelectedRoad when the marker is interior. DisplayHeader and DisplayFoldoutHeader draw boxed
 * section titles with an optional help button.
 */
using UnityEngine;
using UnityEditor;
using System;
using System.Collections.Generic;
using EasyRoads3Dv3;
namespace EasyRoads3Dv3Editor
{
    public partial class ERModularEditor : Editor
    {
        /// <summary>
        /// Static fields are shared by every instance of this editor and outlive any one inspector,
        /// so values set while one road is inspected are still there when Unity rebuilds the
        /// inspector. They reset only on a script domain reload.
        /// </summary>
        public static Vector3 rayStart = Vector3.zero;
        public static Vector3 rayEnd = Vector3.zero;
        /// <summary>
        /// Marker and element indices here start at -1, the same value SplitSelectedRoad writes
        /// into scr's marker indices to mean that nothing is selected.
        /// </summary>
        public static int sideObjectMarkerWithinRange = -1;
        public static int prefabMarkerWithinRange = -1;
        public static int prefabMarkerElement = 0;
        public static ERCrossingPrefabs prevPrefabScript = null;
        public static int prevPrefabMarkerElement = -1;
        public static Vector3 prevPrefabMarkerPos = Vector3.zero;
        public static ERCrossingPrefabs prevPrefabScriptCopy = null;
        public static int prevPrefabMarkerElementCopy = -1;
        /// <summary>
        /// These lists are static, so contents added by one inspector are seen by all of them until
        /// they are cleared.
        /// </summary>
        public static List<SelectedObject> tmpSelectedObjects = new List<SelectedObject>();
        public static List<Vector3> soMarkerVecs = new List<Vector3>();
        public static List<Vector3> soMarkerDir = new List<Vector3>();
        public static List<int> soMarkerInt = new List<int>();
        public static bool joinRoadsFlag = false;
        public static bool alignMarkersFlag = false;
        public static bool actionActiveFlag = true;
        public static bool lockPrefabSelection = false;
        public static bool prefabClicked = false;
        public static int oldRoadMarkerWithinRange = -1;
        public static int roadMarkerWithinRange = -1;
        public static bool markerChange = false;
        public static Quaternion positionHandleQuat = Quaternion.identity;
        public static bool extraControl = false;
        public static bool shiftKey = false;
        public static bool PkeyPress = false;
        public static string toolTip = "";
        public static bool markerLockFlag = false;
        public static Vector3 prevMarkerPos = Vector3.zero;
        public static Vector3 oldPosition = Vector3.zero;
        public static bool prevConnectionLock = false;
        public static bool wasDraggedFlag = false;
        public static bool dragStartedFlag = false;
        public static bool oKeyDown = false;
        public static bool lockMarkerShortcut = false;
        /// <summary>
        /// Instance fields, unlike the static ones above, start again from these initial values
        /// whenever Unity creates a new inspector instance.
        /// </summary>
        private bool activateProjectPath = false;
        private GameObject selBrush = null;
        /// <summary>
        /// Label arrays like this one feed popup-style controls, where the chosen entry is stored
        /// as an index, so reordering entries changes what stored indices mean.
        /// </summary>
        public string[] handleStrings = new string[] { "Free Move Handle", " Position Handle" };
        public Vector3 tmpAotuJoinPos = Vector3.zero;
        public Vector3 oldHandlePos = new Vector3(1f, 1f, 1f);
        public string[] indentOptionStrings = new string[] { "Align with the road",
                                                            "Align with the terrain",
                                                            "Align with the surrounding position" };
        public string[] roadMovementStrings = new string[] { "Spline Controller",
                                                             "Straight XZ",
                                                             "Straight XZY",
                                                             "Circular" };
        private bool generateHfCoords = false;
        private bool generateMeshCoords = false;
        private int addToHeightMap = 0;
        private float addHeight = 0f;
        private float smooth = 0.25f;
        private bool mirrorObject = false;
        private bool importHfFlag = false;
        private List<Vector3> hfImportList = new List<Vector3>();
        private string prevFolderLoc = "";
        private float pillarRadius = 2f;
        private float pillarCreationDistance = 5f;
        private float pillarHeight = 1f;
        private bool generatePillar = false;
        private bool cap = false;
        private double roadMeshDetail = 0;
        private bool terrainAlignMeshBridge = false;
        private int generatePropsMeshBridge = 0;
        private int meshBridgeMeshPosition = 0;
        private int meshBridgeMeshType = 1;
        private float meshBridgeMeshScale = 1f;
        private float meshBridgeMeshRotation = 45f;
        private List<Vector2> meshBridgeMeshProps = new List<Vector2>();
        private List<bool> meshBridgeMeshPropsSec = new List<bool>();
        private List<float> meshBridgeMeshRotProps = new List<float>();
        private List<float> meshBridgeMeshPosProps = new List<float>();
        private List<bool> meshBridgeSec = new List<bool>();
        private int meshBridgeGenerationMethod = 1;
        private int meshBridgePropUV2 = 0;
        private float meshBridgePropclampValue = 50f;
        private bool isoInformation = false;
        private int regionIndentOption = 0;
        private float regionIndentMin = 0f;
        private float regionIndentMax = 0f;
        private float regionIndentMinTerrain = 0f;
        private float regionIndentMaxTerrain = 0f;
        private float regionIndentMinSurrounding = 0f;
        private float regionIndentMaxSurrounding = 0f;
        private float regionIndentBlend = 0f;
        private float regionIndentOffset = 0f;
        private float regionIndentSmooth = 0f;
        private bool randomAlignToIntUsed = false;
        public bool noTerrain = false;
        public bool terrainsUpdated = false;
        public bool initDone = false;
        public bool terrainTreeCheck = false;
        public List<GameObject> soDeformationObjects = new List<GameObject>();
        public bool zoomView = false;
        public int tmpSoCategoryInt = -1;
        public int tmpSelSubSideObject = -1;
        private bool showSplacingInformation = false;
        private bool foldoutState8 = false;
        private bool foldoutState9 = false;

        public static int textureCounter = 0;

        /// <summary>
        /// These start as empty arrays rather than null, so code can read Length or loop over them
        /// before they are filled.
        /// </summary>
        public static string[] roadTypeStrings = new string[0];
        public static string[] handleStringsList = new string[0];
        public static string[] roadMovementStringsList = new string[0];
        public static string[] handleStringsTmp = new string[0];
        public static string[] roadMovementStringsTmp = new string[0];
        public string[] exitTypeStrings = new string[] { "Right Exit",
                                                              "Right Entry",
                                                              "Left Exit",
                                                              "Left Entry",
                                                              "Right Bus stop",
                                                              "Left Bus stop" };
        public string[] exitGeometryStrings = new string[] { "Include Exit Lane",
                                                                    "No Exit Lane" };
        public string[] extrusionTypeStrings = new string[] { "Lineair",
                                                                     "Smooth Curve" };
        public string[] uv4Strings = new string[] { "None",
                                                           "Detail",
                                                           "Terrain" };

        public string[] soCategoriesStrings = new string[] { "Barriers",
                                                                         "Fences",
                                                                         "Walls",
                                                                         "Bridges",
                                                                         "Props",
                                                                         "Terrain",
                                                                         "Misc" };

        public string[] soShapeStrings = new string[] { "Spine Curve",
                                                                    "Smooth",
                                                                    "Lineair"};




        /// <summary>
        /// Also empty at start instead of null, for the same reason as the string arrays above.
        /// </summary>
        public static Texture2D[] aotoTiles = new Texture2D[0];
        public static Texture2D[] aotoCache = new Texture2D[0];


        public static float checkMouseVal = 1000f;
        public static int picMatIndex = -1;
        public static int picMatSecIndex = -1;

        /// <summary>
        /// SplitSelectedRoad appends each newly created road to roadScripts, and InsertIConnector
        /// appends each attached connector to prefabScripts; nothing in these methods removes
        /// entries.
        /// </summary>
        public static List<ERModularRoad> roadScripts = new List<ERModularRoad>();
        public static List<ERCrossingPrefabs> prefabScripts = new List<ERCrossingPrefabs>();
        public static int hashCode = 0;

        public static bool hotControlFlag = false;
        public static bool nodeHandleMouseOver = false;
        public static bool soNodeHandleMouseOver = false;
        public static bool unselect = false;
        public static Vector2 oldMousePos = Vector2.zero;
        public static Vector2 mousePos = Vector2.zero;
        public static bool activatedFlag = false;
        public static bool gridKPress = false;
        public static bool meshBridgeFlag = false;
        public static bool meshBridgeHeightFlag = false;
        public static bool meshBridgeLengthFlag = false;
        public static bool meshBridgeAlignRoadFlag = false;
        public static int currentViewWidth = 0;
        public static bool detachFlag = false;
        public static bool debugHandles = false;
        private static bool detachMarkerFlag = false;
        private static bool selectProp = false;

        /// <summary>
        /// Draws one side object's settings. Each control edits a serialized property and compares
        /// the value before and after drawing; on a difference it sets a matching flag property and
        /// hasChanged. isScene picks the taller panel and adds the scene-only buttons. index is
        /// passed to the export and side object manager calls.
        /// </summary>
        public void DisplayRoadSoControls(ERSORoadExt soData, ERModularRoad roadScr, int index, ref bool hasChanged, bool isScene)
        {

            // The background texture is built once and reused on every later repaint. The colour
            // is chosen by skin when it is built, so a skin switch takes effect only once soTex is
            // rebuilt.
            if (soTex == null)
            {
                soTex = new Texture2D(128, 128);
                Color color = new Color(0.85f, 0.85f, 0.85f, 1);
                if(EditorGUIUtility.isProSkin) color = new Color(0.245f, 0.245f, 0.245f, 1);
                for (int i = 0; i < 128; i++)
                {
                    for (int l = 0; l < 128; l++)
                    {
                        soTex.SetPixel(i, l, color);
                    }
                }
                // SetPixel changes only the CPU copy of the texture; Apply uploads it so the box
                // style can draw it.
                soTex.Apply();
            }

            // Label column width is derived from the inspector width. Example: contentWidth 500
            // gives factor (500-277)/1238 ≈ 0.18, Lerp(0.36, 0.42, 0.18) ≈ 0.371, times 500 ≈ 185
            // pixels. Mathf.Lerp clamps its factor to 0..1, so the ratio stays between 0.36 and
            // 0.42.
            float contentWidth = EditorGUIUtility.currentViewWidth;
            int labelRangeWidth = 115;
            var availableControlWidth = (int)(contentWidth - labelRangeWidth);
            if (Screen.width < 375)
                labelRangeWidth = 115;
            else
            {
                float factor = (contentWidth - 277) / 1238f;
                labelRangeWidth = (int)(Mathf.Lerp(0.36f, 0.42f, factor) * contentWidth);
            }

            // The empty box is only a shaded backdrop. The negative space that follows moves the
            // layout cursor back up, so the controls below are drawn on top of it, about 10 pixels
            // from its top edge in both modes.
            GUIStyle st = new GUIStyle();
            st.normal.background = soTex;
            if (isScene)
                GUILayout.Box(new GUIContent(""), st, GUILayout.Height(310));
            else
                GUILayout.Box(new GUIContent(""), st, GUILayout.Height(225));

            if (isScene)
            {
                GUILayout.Space(-300);

            }
            else
            {
                GUILayout.Space(-215);

            }



            //x pos


            var oldFloat = ce.floatValue;
            // Changing X Position sets cl to true and hasChanged; when the value is unchanged
            // neither is touched, so hasChanged keeps whatever the caller passed in.
            ce.floatValue = EditorGUILayout.FloatField("   X Position", ce.floatValue);
            if (oldFloat != ce.floatValue)
            {
                cl.boolValue = true;
                hasChanged = true;
            }
            float currentMinValue = cs.floatValue;
            float currentMaxValue = ct.floatValue;
            // ERMinMaxSlider receives the current pair by ref with a -5..5 range, and the pair is
            // written back only when one end moved. This avoids writing the properties, and
            // setting their flag, on every repaint.
            OCQQOCDCQQ.ERMinMaxSlider("     Random X Position", currentViewWidth, ref currentMinValue, ref currentMaxValue, -5f, 5f);
            if (currentMinValue != soData.randomMinXPosition || soData.randomMaxXPosition != currentMaxValue)
            {
                cs.floatValue = currentMinValue;
                ct.floatValue = currentMaxValue;
                co.boolValue = true;
                hasChanged = true;
            }

            currentMinValue = cu.floatValue;
            currentMaxValue = cv.floatValue;
            // Distance ranges use 0..50 here and for Y, and 0..150 for rotation; the new pair is
            // compared against the properties and copied back only on a difference.
            OCQQOCDCQQ.ERMinMaxSlider("     Min/Max Distance", currentViewWidth, ref currentMinValue, ref currentMaxValue, 0f, 50f);
            if (currentMinValue != cu.floatValue || cv.floatValue != currentMaxValue)
            {
                cu.floatValue = currentMinValue;
                cv.floatValue = currentMaxValue;
                cp.boolValue = true;
                hasChanged = true;
            }

            //ypos

            oldFloat = cf.floatValue;
            // The Y block repeats the X pattern: value field, random range, then distance range,
            // each with its own flag property.
            cf.floatValue = EditorGUILayout.FloatField("   Y Position", cf.floatValue);
            if (oldFloat != cf.floatValue)
            {
                cm.boolValue = true;
                hasChanged = true;
            }

            currentMinValue = B6AAA.floatValue;
            currentMaxValue = C6AA1.floatValue;
            OCQQOCDCQQ.ERMinMaxSlider("     Random Y Position", currentViewWidth, ref currentMinValue, ref currentMaxValue, -5f, 5f);
            if (currentMinValue != soData.randomMinYPosition || soData.randomMaxYPosition != currentMaxValue)
            {
                B6AAA.floatValue = currentMinValue;
                C6AA1.floatValue = currentMaxValue;
                cw.boolValue = true;
                hasChanged = true;
            }

            currentMinValue = cz.floatValue;
            currentMaxValue = da.floatValue;
            OCQQOCDCQQ.ERMinMaxSlider("     Min/Max Distance", currentViewWidth, ref currentMinValue, ref currentMaxValue, 0f, 50f);
            if (currentMinValue != cz.floatValue || da.floatValue != currentMaxValue)
            {
                cz.floatValue = currentMinValue;
                da.floatValue = currentMaxValue;
                cx.boolValue = true;
                hasChanged = true;
            }

            currentMinValue = ch.floatValue;
            currentMaxValue = ci.floatValue;
            // Rotation range runs from -90 to 90, with its own distance range below.
            OCQQOCDCQQ.ERMinMaxSlider("   Random Rotation Angle", currentViewWidth, ref currentMinValue, ref currentMaxValue, -90f, 90f);
            if (currentMinValue != ch.floatValue || ci.floatValue != currentMaxValue)
            {
                ch.floatValue = currentMinValue;
                ci.floatValue = currentMaxValue;
                cn.boolValue = true;
                hasChanged = true;
            }

            currentMinValue = cj.floatValue;
            currentMaxValue = ck.floatValue;
            OCQQOCDCQQ.ERMinMaxSlider("     Min/Max Distance", currentViewWidth, ref currentMinValue, ref currentMaxValue, 0f, 150f);
            if (currentMinValue != cj.floatValue || ck.floatValue != currentMaxValue)
            {
                cj.floatValue = currentMinValue;
                ck.floatValue = currentMaxValue;
                B5AAA.boolValue = true;
                hasChanged = true;
            }

            // Unlike the controls above, toggling Lock writes C5AA1 directly and sets no flag and
            // no hasChanged.
            C5AA1.boolValue = EditorGUILayout.Toggle("   Lock", C5AA1.boolValue);



            if (isScene)
            {
                EditorGUILayout.BeginHorizontal();
                // The blank label of labelRangeWidth pushes each button right so it lines up with
                // the control column above.
                GUILayout.Label("", GUILayout.Width(labelRangeWidth));
                if (GUILayout.Button("Refresh Side Object"))
                {
                    // Both calls take scr, the road and the same side object, and run in this
                    // order each time the button is pressed.
                    OCOQOQODDC.OQODDQDOCD(scr, roadScr, soData.sideObject);
                    OCOQOQODDC.OCODDOQCOO(scr, roadScr, soData.sideObject);
                }
                EditorGUILayout.EndHorizontal();
            }

            EditorGUILayout.BeginHorizontal();
            GUILayout.Label("", GUILayout.Width(labelRangeWidth));
            if (GUILayout.Button("Reset"))
            {
                // SynchSoData is called with true on soData, and hasChanged is set so the caller
                // treats the reset as an edit.
                ODQQOQOCQC.SynchSoData(soData, true);
                hasChanged = true;
            }
            EditorGUILayout.EndHorizontal();

            // With no selected road, the buttons below are drawn disabled. GUI.enabled is restored
            // to true at the end, so later inspector controls are not left greyed out.
            if (scr.OCQDDODOQO == null)
                GUI.enabled = false;

            if (isScene)
            {
                // This button is always drawn disabled. Enabling is then restored only when a road
                // is selected, so Export, Select and View stay disabled without one.
                GUI.enabled = false;
                EditorGUILayout.BeginHorizontal();
                GUILayout.Label("", GUILayout.Width(labelRangeWidth));
                if (GUILayout.Button("Update Road Type"))
                {
                }
                EditorGUILayout.EndHorizontal();
                if (scr.OCQDDODOQO != null)
                    GUI.enabled = true;

                EditorGUILayout.BeginHorizontal();
                GUILayout.Label("", GUILayout.Width(labelRangeWidth));
                if (GUILayout.Button("Export Side Object"))
                {
                    OCQQOCDCQQ.ExportSO(scr.OCQDDODOQO, index);
                }
                EditorGUILayout.EndHorizontal();


                EditorGUILayout.BeginHorizontal();
                GUILayout.Label("", GUILayout.Width(labelRangeWidth));
                // Searches only the direct children of the selected road's transform. The first
                // child whose ERSideObjectInstance refers to this side object becomes the active
                // selection; when none matches, the selection is left as it was.
                if (GUILayout.Button("Select Side Object in Hierarchy"))
                {
                    Transform insts = scr.OCQDDODOQO.transform;
                    ERSideObjectInstance soInsts = null;
                    foreach (Transform c in insts)
                    {
                        // The assignment inside the condition uses Unity's object-to-bool
                        // conversion, so children without the component are skipped.
                        if (soInsts = c.GetComponent<ERSideObjectInstance>())
                        {
                            if (soInsts.so == soData.sideObject)
                            {
                                Selection.activeGameObject = c.gameObject;
                                break;
                            }
                        }
                    }
                }
                EditorGUILayout.EndHorizontal();

                EditorGUILayout.BeginHorizontal();
                GUILayout.Label("", GUILayout.Width(labelRangeWidth));
                if (GUILayout.Button("View in Side Object Manager"))
                {
                    // The manager receives scr, this editor, the side object and index, and then ᙅ
                    // is set to 5.
                    ERSideObjectsManager.SetSideObjectByInsp(scr, this, soData.sideObject, index);
                    ᙅ.intValue = 5;
                }
                EditorGUILayout.EndHorizontal();

            }



            GUI.enabled = true;
            GUILayout.Space(20);
        }

        /// <summary>
        /// Needs at least two entries in scr.selectedObjects, because indices 0 and 1 are read
        /// before anything else. Fewer entries throw before any change is made. Both roads and scr
        /// are recorded before the join, so one undo restores all three.
        /// </summary>
        public void JoinSelectedRoads()
        {
            Undo.RegisterCompleteObjectUndo(scr.selectedObjects[0].roadScr, "Join Roads");
            Undo.RegisterCompleteObjectUndo(scr.selectedObjects[1].roadScr, "Join Roads");
            Undo.RecordObject(scr, "Join Roads");
            ERModularRoad newScr = null;
            int newr = 0;
            // JoinRoads may rewrite scr.selectedObjects through the ref. It hands back the
            // resulting road in newScr and a marker index in newr, and returns a GameObject that
            // is destroyed below.
            GameObject g = OOCQCDDQQQ.JoinRoads(ref scr.selectedObjects, ref newScr, ref newr);


            // When the resulting road differs from the one being inspected, the old serialized
            // object is synced first (only if its target still exists). Then scr's road and marker
            // are switched and SetSerializedRoad rebinds the inspector to newScr.
            if (newScr != scr.OCQDDODOQO)
            {
                if (m_SerRoad.targetObject != null)
                    m_SerRoad.Update();
                scr.OCQDDODOQO = newScr;
                scr.OCCDCQCOQC = newr;
                SetSerializedRoad(newScr, newr);
            }
            // Destroying through Undo, rather than Object.DestroyImmediate, lets the same undo
            // step bring the returned object back.
            Undo.DestroyObjectImmediate(g);

            OCQQOCDCQQ.UpdateSideObjectsInScene(scr);
            // The selection is rebuilt so that the joined road at marker newr is its only entry.
            // joinRoadsFlag is cleared afterwards, whatever AddRoadToSelected wrote into it
            // through its ref.
            scr.selectedObjects.Clear();
            scr.OCQDDODOQO = newScr;
            scr.OCCDCQCOQC = newr;
            OCQQOCDCQQ.AddRoadToSelected(ref scr.selectedObjects, newScr, newr, ref joinRoadsFlag, ref alignMarkersFlag);
            joinRoadsFlag = false;


        }

        /// <summary>
        /// Splits the selected road at scr.OCCDCQCOQC and returns the new road. Both the old road
        /// and scr are recorded before the split, and the new GameObject is registered as created,
        /// so one undo removes it and restores the original.
        /// </summary>
        public ERModularRoad SplitSelectedRoad()
        {

            Undo.RegisterCompleteObjectUndo(scr.OCQDDODOQO, "Split Road");
            Undo.RecordObject(scr, "Split Road");
            ERModularRoad newScriptInst = OOCQCDDQQQ.OCOCCDCCDD(scr.OCQDDODOQO, scr.OCCDCQCOQC);
            // The creation can only be registered once the object exists, so this call must follow
            // the split.
            Undo.RegisterCreatedObjectUndo(newScriptInst.gameObject, "Split Road");

            OCQQOCDCQQ.UpdateSideObjectsInScene(scr);
            roadScripts.Add(newScriptInst);

            //init settings
            scr.OCQDDODOQO = null;
            // Chained assignment: both OCCDCQCOQC and selectedRoadSOMarker become -1.
            scr.OCCDCQCOQC = scr.selectedRoadSOMarker = -1;
            scr.selectedMarkerNode = -1;
            scr.selectedMarkerSONode = -1;
            scr.selectedObjects.Clear();
            scr.selectedMarkerSONodes.Clear();
            scr.selectedMarkerNodes.Clear();
            return newScriptInst;
        }

        /// <summary>
        /// Attaches a connector at the selected marker of the selected road, which must not be null
        /// because markersExt is read. At an interior marker the road is split first; at the first
        /// or last marker the connector is attached directly.
        /// </summary>
        public void InsertIConnector()
        {
            Undo.RegisterCompleteObjectUndo(scr.OCQDDODOQO, "Split Road");
            Undo.RecordObject(scr.OCQDDODOQO, "Attach Connection");
            // Road and marker index are copied here because SplitSelectedRoad sets scr.OCQDDODOQO
            // to null and the index to -1.
            int tmpR = scr.OCCDCQCOQC;
            ERModularRoad tmpRoad = scr.OCQDDODOQO;
            ERModularRoad NewRoad = null;

            // Example: with 5 markers, index 2 splits the road, while index 0 or 4 does not.
            if (scr.OCCDCQCOQC != 0 && scr.OCCDCQCOQC != scr.OCQDDODOQO.markersExt.Count - 1)
            {
                NewRoad = SplitSelectedRoad();
            }
            // The connector is attached to the original road at the saved index, even after a
            // split.
            ERCrossingPrefabs v = scr.AttachConnector(tmpRoad, tmpR);
            // After a split, the new road gets nodeWithinRange 0 and is passed with the
            // connector's position to OQOQQCDDCC. This call is skipped when no split happened.
            if (NewRoad != null)
            {
                NewRoad.nodeWithinRange = 0;
                OOCQCDDQQQ.OQOQQCDDCC(NewRoad, v.transform.position, v, 1, true, true, false);
            }
            prefabScripts.Add(v);
            Undo.RegisterCreatedObjectUndo(v.gameObject, "Attach Connection");

            // The original road is passed false, false after the connector is attached, and before
            // side objects are refreshed.
            tmpRoad.ODDCCOOQQD(false, false);

            OCQQOCDCQQ.UpdateSideObjectsInScene(scr);
        }

        /// <summary>
        /// The HelpBox with blank lines draws an empty framed box. Space(-34) moves the following
        /// row up into it, so the header texture, bold title and optional "?" button appear inside
        /// the frame.
        /// </summary>
        public void DisplayHeader(string text, string url, Texture tex)
        {
            EditorGUILayout.HelpBox("\n   \n", MessageType.None, true);
            GUILayout.Space(-34);
            EditorGUILayout.BeginHorizontal();
            GUILayout.Space(5);
            GUILayout.Label(scr.headerTexture);
            GUILayout.Label(text, EditorStyles.boldLabel);
            GUILayout.FlexibleSpace();
            // An empty url leaves out the help button and its trailing space. A non-empty one
            // opens in the system browser when clicked.
            if (url != "")
            {
                if (GUILayout.Button("?", GUILayout.Width(20)))
                {
                    Application.OpenURL(url);
                }
                GUILayout.Space(10);
            }
            GUILayout.Space(0);
            EditorGUILayout.EndHorizontal();
        }

        /// <summary>
        /// Foldout version of DisplayHeader. The row is pulled up 32 pixels into the box and
        /// indented 24 so the foldout arrow sits inside the frame. It returns the new state, and
        /// the caller must store that value or the foldout will not stay open.
        /// </summary>
        public bool DisplayFoldoutHeader(bool status, string text, string url)
        {
            EditorGUILayout.HelpBox("\n   \n", MessageType.None, true);
            GUILayout.Space(-32);
            EditorGUILayout.BeginHorizontal();
            GUILayout.Space(24);
            status = EditorGUILayout.Foldout(status, text);
            if (url != "")
            {
                if (GUILayout.Button("?", GUILayout.Width(20)))
                {
                    Application.OpenURL(url);
                }
                GUILayout.Space(10);
            }
            EditorGUILayout.EndHorizontal();
            // Adds a gap below the box so the next controls do not overlap its frame.
            GUILayout.Space(12);
            return status;
        }

    }
}
