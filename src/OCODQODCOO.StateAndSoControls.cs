/*
 * Holds the editor state for this inspector and draws its side object controls, and it also runs
 * the join, split and connector actions on roads. Instance fields keep labels and pending new-road
 * values. Static fields are shared by every instance of the editor, so selection indices and flags
 * survive between inspector redraws. DisplayRoadSoControls writes each edit back to the bound
 * values, sets a matching flag and reports the change through a ref bool. InsertIConnector calls
 * SplitRoad, which clears the current road and marker selection, so it reads that selection before
 * the split.
 */
using EasyRoads3Dv3;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEditor;
using UnityEngine;

namespace EasyRoads3Dv3Editor
{
    public partial class OCODQODCOO : Editor
    {
        /// <summary>
        /// Identity defaults: no rotation and a uniform scale of one on every axis.
        /// </summary>
        public Vector3 networkRotation = Vector3.zero;
        public Vector3 networkScale = new Vector3(1f, 1f, 1f);

        /// <summary>
        /// Labels are listed in a fixed order, so adding or reordering entries changes which index
        /// each label maps to.
        /// </summary>
        public string[] ODQCOQOOCQ = new string[]
        {
            "Free Move Handle",
            " Position Handle"
        };

        public string[] indentOptionStrings = new string[]
        {
            "Align with the road",
            "Align with the terrain",
            "Align with the surrounding position"
        };

        public string[] controlTypeStrings = new string[]
        {
            "Spline Controller",
            "Straight XZ",
            "Straight XZY",
            "Circular"
        };

        public string[] exitTypeStrings = new string[]
        {
            "Right Exit",
            "Right Entry",
            "Left Exit",
            "Left Entry",
            "Right Bus stop",
            "Left Bus stop"
        };

        public string[] exitGeometryStrings = new string[]
        {
            "Include Exit Lane",
            "No Exit Lane"
        };

        public string[] extrusionTypeStrings = new string[]
        {
            "Lineair",
            "Smooth Curve"
        };

        public string[] uv4Strings = new string[]
        {
            "None",
            "Detail",
            "Terrain"
        };

        public string[] soCategoriesStrings = new string[]
        {
            "Barriers",
            "Fences",
            "Walls",
            "Bridges",
            "Props",
            "Terrain",
            "Misc"
        };

        public string[] soShapeStrings = new string[]
        {
            "Spine Curve",
            "Smooth",
            "Lineair"
        };
        /// <summary>
        /// Private per-instance working state; the fields below keep the default values shown until
        /// other code assigns them.
        /// </summary>
        private bool returnFlag = false;
        private GameObject gb = null;
        private bool BFAAA = false;
        private bool newRoadItemFlag = false;
        private int gc = 0;
        private float gd = 0f;
        private float ge = 0.25f;
        private bool gf = false;
        private bool gg = false;
        private List<Vector3> gh = new List<Vector3>();
        /// <summary>
        /// The tmp-prefixed fields start at fixed defaults: width 5, UV tiling 1, resolution 45,
        /// splat opacity 1 and smooth level 1.
        /// </summary>
        private string tmpNewRoadName = "";
        private float tmpFaceCamera = 2f;
        private float tmpNewRoadWidth = 5f;
        private float tmpNewRoadUVTiling = 1f;
        private bool tmpNewPlanarUVRoad = false;
        private bool showRoadTypeUVTilingButton = false;
        private double tmpRoadType = 0.0;
        private bool tmpRoadSplatMapActive = false;
        private int tmpSplatMapSplatIndex = 0;
        private int tmpSplatMapExpandLevel = 0;
        private int tmpSplatMapSmoothLevel = 1;
        private float tmpSplatMapOpacity = 1f;
        private float tmpNewRoadResolution = 45f;
        /// <summary>
        /// These shape lists start empty, so counting or iterating them before they are filled
        /// finds nothing.
        /// </summary>
        private List<Vector2> tmpRoadShape = new List<Vector2>();
        private List<bool> tmpdoConnectionTri = new List<bool>();
        private List<float> tmpRoadShapeUVs = new List<float>();
        private List<float> tmpRoadShapeUVs2 = new List<float>();
        private List<bool> tmpHardEdge = new List<bool>();
        private int tmpTris = 1;
        private bool tmpIsCustomRoad = false;
        private int tmpNewRoadUV4Type = 0;
        private float tmpNewRoadUV4TileDistance = 50f;
        private bool tmpRoadSO = false;
        private int tempLayer = 0;
        private float tmpNewRandomYPosition = 0f;
        private float tmpNewRandomMinYPosition = 0f;
        private float BA0AA = 0f;
        private float CA0A0 = 0f;
        private float tmpNewMaxRandomYPositionDistance = 0f;
        private float tmpNewRandomMinRotation = 0f;
        private float tmpNewRandomMaxRotation = 0f;
        private float tmpNewMinRandomRotationDistance = 0f;
        private float tmpNewMaxRandomRotationDistance = 0f;
        /// <summary>
        /// Each Vegetation Studio perimeter has its own default: 2 for grass, 3 for plants and
        /// objects, and 4 for trees and large objects.
        /// </summary>
        private float tmpVegetationStudioGrassPerimeter = 2f;
        private float tmpVegetationStudioPlantPerimeter = 3f;
        private float tmpVegetationStudioTreePerimeter = 4f;
        private float tmpVegetationStudioObjectPerimeter = 3f;
        private float tmpVegetationStudioLargeObjectPerimeter = 4f;
        private bool B00AA = false;

        /// <summary>
        /// Static fields are shared by every instance of this editor class and are not tied to any
        /// one inspector.
        /// </summary>
        public static Vector3 rayStart = Vector3.zero;

        public static Vector3 rayEnd = Vector3.zero;
        /// <summary>
        /// An index default of -1 lies outside any valid list position.
        /// </summary>
        public static int OQDODCQDOOElement = -1;
        public static int OCDQQOCDDO = -1;
        public static int OOOQOOCQCQ = 0;
        public static ERCrossingPrefabs OQDDCQDQDC = null;
        public static int OQDDCQDQDCElement = -1;
        public static Vector3 OCCDCOODQD = Vector3.zero;
        public static ERCrossingPrefabs OCQOOOCDDQ = null;
        public static int OCQOOOCDDQElement = -1;
        /// <summary>
        /// These static lists are shared across instances; each starts empty.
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

        public static int ODQQDQQDDQ = -1;

        public static int roadMarkerWithinRange = -1;

        public static bool markerChange = false;

        public static Quaternion positionHandleQuat = Quaternion.identity;

        public static bool showRoadSettings = false;

        public static bool showMarkerSettings = false;

        public static string OOQODODODC = "";

        public static bool OOOCDOQCCQ = false;

        public static Vector3 ODDOCQOCQD = Vector3.zero;

        public static Vector3 OOOQOOCQCQPosition = Vector3.zero;

        public static bool OCDDQOQOCO = false;

        public static bool wasDraggedFlag = false;

        public static bool OQODQQQDOD = false;

        public static bool oKeyDown = false;

        public static bool lockMarkerShortcut = false;

        /// <summary>
        /// The prefab, name and texture arrays start as zero-length arrays rather than null, so
        /// reading Length before they are filled gives 0.
        /// </summary>
        public static string[] OCDQDOOOCO = new string[0];

        public static ERCrossingPrefabs[] dynamicPrefabs = new ERCrossingPrefabs[0];

        public static string[] dynamicPrefabNames = new string[0];

        public static ERCrossingPrefabs[] customPrefabsTmp = new ERCrossingPrefabs[0];

        public static string[] customPrefabNames = new string[0];

        public static Texture2D[] OCOODDOOOQ = new Texture2D[0];

        public static Texture2D[] OCODDOOQDC = new Texture2D[0];

        public static int textureCounter = 0;

        public static string[] dynamicPrefabNamesTmp = new string[0];

        public static string[] customPrefabNamesTmp = new string[0];

        public static ERCrossingPrefabs[] dynamicPrefabsTmp = new ERCrossingPrefabs[0];

        public static ERCrossingPrefabs[] customPrefabs = new ERCrossingPrefabs[0];

        public static float OCOCOQODDQ = 1000f;

        public static int OQDCOQCDOQ = -1;

        public static int OQQCQCCDCD = -1;

        public static bool shiftKey = false;

        public bool noTerrain = false;

        public bool terrainsUpdated = false;

        public bool initDone = false;

        public bool terrainTreeCheck = false;

        public List<GameObject> soDeformationObjects = new List<GameObject>();

        public bool zoomView = false;

        public int tmpSoCategoryInt = -1;

        public int tmpSelSubSideObject = -1;

        private static bool C00A0 = false;
        private bool hr = false;
        private bool hs = false;
        private bool ht = false;

        /// <summary>
        /// SplitRoad adds each road it creates here, and InsertIConnector adds each connector it
        /// attaches to prefabScripts.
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

        public static float scalerFloatX = 1f;

        public static float scalerFloatY = 1f;

        public static bool activatedFlag = false;

        public static bool gridKPress = false;

        public static bool meshBridgeFlag = false;

        public static bool meshBridgeHeightFlag = false;

        public static bool meshBridgeLengthFlag = false;

        public static bool meshBridgeAlignRoadFlag = false;

        /// <summary>
        /// Passed as the width argument to each min/max slider in DisplayRoadSoControls; it starts
        /// at 0.
        /// </summary>
        public static int currentViewWidth = 0;

        public static bool detachFlag = false;

        public static bool debugHandles = false;

        private static bool hu = false;

        /// <summary>
        /// Draws the position, random offset, rotation and lock controls for one side object on a
        /// road. Each edited value is written straight back to its bound value, and the matching
        /// bool flag is set. hasChanged is only set to true here and never cleared, so the caller
        /// must reset it. isScene adds the scene-only buttons and makes the background box taller.
        /// </summary>
        public void DisplayRoadSoControls(ERSORoadExt soData, ERModularRoad roadScr, int index, ref bool hasChanged,
            bool isScene)
        {
            // The background texture is built on first use and then cached, so later redraws skip
            // the pixel fill.
            if (soTex == null)
            {
                soTex = new Texture2D(128, 128);
                // A light grey for the default editor skin; the Pro skin gets a dark grey so the
                // box matches that theme.
                var color = new Color(.85f, .85f, .85f, 1f);
                if (EditorGUIUtility.isProSkin)
                    color = new Color(0.245f, 0.245f, 0.245f, 1);
                for (var i = 0; i < 128; i++)
                for (var k = 0; k < 128; k++)
                    soTex.SetPixel(i, k, color);
                // Apply uploads the SetPixel changes; without it the texture would not show the
                // fill colour.
                soTex.Apply();
            }

            float w = EditorGUIUtility.currentViewWidth;
            var w2 = 115;
            var w3 = (int)(w - 115);
            // Narrow screens keep a fixed 115 indent. Otherwise the indent scales with view width:
            // for w = 900, num = 623 / 1238 ≈ 0.503, the lerp gives about 0.390, and w2 =
            // (int)(0.390 × 900) = 351. Mathf.Lerp clamps num to the range 0 to 1, so very wide
            // views stay at 0.42 × w.
            if (Screen.width < 375)
            {
                w2 = 115;
            }
            else
            {
                var num = (w - 277f) / (1520f - 282f);
                w2 = (int)(Mathf.Lerp(0.36f, 0.42f, num) * w);
            }

            var guiStyle = new GUIStyle();
            guiStyle.normal.background = soTex;

            //Region Position
            GUILayout.Box(new GUIContent(""), guiStyle, GUILayout.Height(isScene ? 310 : 225));
            // Moves the layout back up by the box height minus 10, so the fields that follow draw
            // on top of the grey box instead of below it.
            GUILayout.Space(isScene ? -300 : -215);

            // Keeps the old value so the edit can be detected after the field returns.
            var value = B4AAA.floatValue;

            B4AAA.floatValue =
                EditorGUILayout.FloatField("   X Position", B4AAA.floatValue);
            // Sets ci and reports a change only when the number actually differed, so plain
            // redraws leave hasChanged untouched.
            if (
                value != B4AAA.floatValue)

            {
                ci.boolValue =
                    true;

                hasChanged = true;
            }

            var min = co.floatValue;
            var max = cp.floatValue;
            // The slider covers -5 to 5. A change is found by comparing against soData's stored
            // randomMinXPosition and randomMaxXPosition.
            EREditorUtility.ERMinMaxSlider("     Random X Position", currentViewWidth,
                ref min, ref max, -5f, 5f);
            if (min !=
                soData.randomMinXPosition || soData.randomMaxXPosition !=
                max)
            {
                this.co.floatValue = min;
                this.cp.floatValue = max;
                this.B5AAA.boolValue = true;
                hasChanged = true;
            }

            var min2 = this.cq.floatValue;
            var max2 = this.cs.floatValue;
            // The distance band spans 0 to 50. A change writes both ends and sets C5AA0.
            EREditorUtility.ERMinMaxSlider("     Min/Max Distance", currentViewWidth, ref min2,
                ref max2, 0f, 50f);
            if (
                min2 != this.cq.floatValue || this.cs.floatValue != max2)
            {
                this.cq.floatValue = min2;
                this.cs.floatValue = max2;
                this.C5AA0.boolValue = true;
                hasChanged = true;
            }

            // Reuses value to hold the Y position from before the edit.
            value = C4AA0.floatValue;

            C4AA0.floatValue =
                EditorGUILayout.FloatField("   Y Position", C4AA0.floatValue);
            if (
                value != C4AA0.floatValue)

            {
                cj.boolValue =
                    true;

                hasChanged = true;
            }

            //Random
            var min3 = this.cw.floatValue;
            var max3 = this.cx.floatValue;
            // The random Y offset also spans -5 to 5, and the change test again reads soData's
            // stored fields.
            EREditorUtility.ERMinMaxSlider("     Random Y Position", currentViewWidth,
                ref min3, ref max3, -5f, 5f);
            if (min3 !=
                soData.randomMinYPosition || soData.randomMaxYPosition !=
                max3)
            {
                this.cw.floatValue = min3;
                this.cx.floatValue = max3;
                this.ct.boolValue = true;
                hasChanged = true;
            }

            //Min 
            var min4 = this.B6AAA.floatValue;
            var max4 = this.C6AA0.floatValue;
            // A second 0 to 50 distance band, with its own flag cu.
            EREditorUtility.ERMinMaxSlider("     Min/Max Distance", currentViewWidth, ref min4,
                ref max4, 0f, 50f);
            if (
                min4 != this.B6AAA.floatValue || this.C6AA0.floatValue != max4)
            {
                this.B6AAA.floatValue = min4;
                this.C6AA0.floatValue = max4;
                this.cu.boolValue = true;
                hasChanged = true;
            }

            //Rotation
            var min5 = this.ce.floatValue;
            var max5 = this.cf.floatValue;
            // The random rotation spans -90 to 90 degrees. Its distance band at the next slider
            // reaches 150.
            EREditorUtility.ERMinMaxSlider("   Random Rotation Angle", currentViewWidth,
                ref min5, ref max5, -90f, 90f);
            if (min5 !=
                this.ce.floatValue || this.cf.floatValue != max5)
            {
                this.ce.floatValue = min5;
                this.cf.floatValue = max5;
                this.ck.boolValue = true;
                hasChanged = true;
            }

            //Min
            var min6 = this.cg.floatValue;
            var max6 = this.ch.floatValue;
            EREditorUtility.ERMinMaxSlider("     Min/Max Distance", currentViewWidth, ref min6,
                ref max6, 0f, 150f);
            if (
                min6 != this.cg.floatValue || this.ch.floatValue != max6)
            {
                this.cg.floatValue = min6;
                this.ch.floatValue = max6;
                this.cl.boolValue = true;
                hasChanged = true;
            }

            // The Lock toggle is written back directly; toggling it does not set hasChanged or any
            // flag.
            cm.boolValue =
                EditorGUILayout.Toggle("   Lock",cm.boolValue);
            if (isScene)
            {
                EditorGUILayout.BeginHorizontal();

                // An empty label of width w2 pushes the button right, lining it up with the field
                // column above. The same pattern repeats for each button row.
                GUILayout.Label("", GUILayout.Width(w2));

                if (GUILayout.Button("Refresh Side Object"))
                {
                    // The two builder calls run in this order, both for the same road and side
                    // object.
                    ERSideObjectBuilder.ODCCQDQODD(scr, roadScr, soData.sideObject);
                    ERSideObjectBuilder.OCCDOQCQDO(scr, roadScr, soData.sideObject);
                }

                EditorGUILayout.EndHorizontal();
            }

            EditorGUILayout.BeginHorizontal();

            GUILayout.Label("", GUILayout.Width(w2));

            if (GUILayout.Button("Reset"))
            {
                // Resets through SynchSoData with true, then flags the change so the caller can
                // react.
                ERSideObjectUtility.SynchSoData(soData, true);

                hasChanged = true;
            }

            EditorGUILayout.EndHorizontal();

            //Side object buttons

            if (scr.OQODDCQDQQ == null)
                GUI.enabled = false;
            // In the scene view the Update Road Type button is drawn disabled. GUI is then turned
            // back on only when a road is selected, so the later buttons stay greyed out without
            // one.
            if (isScene)
            {
                GUI.enabled = false;

                EditorGUILayout.BeginHorizontal();

                GUILayout.Label("", GUILayout.Width(w2));

                if (GUILayout.Button("Update Road Type"))
                {
                }

                EditorGUILayout.EndHorizontal();
                if (scr.OQODDCQDQQ != null)
                    GUI.enabled = true;

                EditorGUILayout.BeginHorizontal();
                GUILayout.Label("", GUILayout.Width(w2));


                if (GUILayout.Button("Export Side Object"))
                {
                    // Exports the side object at this control's index on the selected road.
                    EREditorUtility.ExportSO(scr.OQODDCQDQQ, index);
                }

                EditorGUILayout.EndHorizontal();


                EditorGUILayout.BeginHorizontal();

                GUILayout.Label("", GUILayout.Width(w2));

                if (GUILayout.Button("Select Side Object in Hierarchy"))
                {
                    var transform = scr.OQODDCQDQQ.transform;
                    ERSideObjectInstance component = null;
                    // Only the road's direct children are searched; the first one whose
                    // ERSideObjectInstance refers to this side object is selected. If none
                    // matches, the selection is unchanged.
                    foreach (Transform item in transform)
                    {
                        // The bool cast uses Unity's object check, so children without the
                        // component are skipped.
                        if ((bool)(item.GetComponent<ERSideObjectInstance>()))
                        {
                            component = item.GetComponent<ERSideObjectInstance>();

                            if (component.so == soData.sideObject)
                            {
                                Selection.activeGameObject = item.gameObject;

                                break;
                            }
                        }
                    }
                }

                EditorGUILayout.EndHorizontal();

                EditorGUILayout.BeginHorizontal();

                GUILayout.Label("", GUILayout.Width(w2));

                if (GUILayout.Button("View in Side Object Manager"))
                {
                    ERSideObjectsManager.SetSideObjectByInsp(scr, this, soData.sideObject, index);
                    m_toolbarInt.intValue = 5;
                }

                EditorGUILayout.EndHorizontal();
            }

            // Turns the GUI back on so controls drawn after this method are not left disabled.
            GUI.enabled = true;

            GUILayout.Space(20f);
        }

        /// <summary>
        /// Joins the first two entries of scr.selectedObjects, so at least two must be selected.
        /// The surviving road and the marker at the joint become the new single selection.
        /// </summary>
        public void JoinSelectedRoads()
        {
            // Both roads and the editor target are recorded before JoinRoads changes them, so one
            // undo step restores the state before the join.
            Undo.RegisterCompleteObjectUndo(scr.selectedObjects[0].roadScr, "Join Roads");
            Undo.RegisterCompleteObjectUndo(scr.selectedObjects[1].roadScr, "Join Roads");
            Undo.RecordObject(scr, "Join Roads");
            ERModularRoad firstJoinScr = null;
            var joinedMarker = 0;
            // JoinRoads returns, through its ref parameters, the road that survives and the marker
            // index at the joint. Its return value is the object that is then destroyed.
            var gameObject =
                ERRoadUtility.JoinRoads(ref scr.selectedObjects, ref firstJoinScr, ref joinedMarker);
            // Pending serialized edits are pulled in only when the surviving road differs from the
            // current one, before the inspector is rebound to that road and marker.
            if (firstJoinScr != this.scr.OQODDCQDQQ)
            {
                if (m_SerRoad.targetObject != null)
                    m_SerRoad.Update();
                this.scr.OQODDCQDQQ = firstJoinScr;
                scr.OCQQOOQCDQ = joinedMarker;
                SetSerializedRoad(firstJoinScr, joinedMarker);
            }
            // The object is destroyed through Undo, so undoing the join brings it back.
            Undo.DestroyObjectImmediate(gameObject);
            EREditorUtility.UpdateSideObjectsInScene(scr);

            // Clears the list and re-adds only the joined road. joinRoadsFlag is cleared after the
            // call, since AddRoadToSelected takes it by ref.
            scr.selectedObjects.Clear();
            scr.OQODDCQDQQ = firstJoinScr;
            this.scr.OCQQOOQCDQ = joinedMarker;
            EREditorUtility.AddRoadToSelected(ref scr.selectedObjects, firstJoinScr, joinedMarker, ref joinRoadsFlag,
                ref alignMarkersFlag);
            joinRoadsFlag = false;
        }


        /// <summary>
        /// Splits the selected road at the selected marker and returns the new road. It also clears
        /// the road, marker and node selection, so callers must read those values before calling.
        /// </summary>
        public ERModularRoad SplitRoad()
        {
            Undo.RegisterCompleteObjectUndo(scr.OQODDCQDQQ, "Split Road");
            if (scr.OQODDCQDQQ.endPrefabScript != null)
            {
            }

            Undo.RecordObject(scr, "Split Road");
            // A closed road cannot stay closed once it is cut, so the user is warned before the
            // split.
            if (scr.OQODDCQDQQ.closedTrack)
                Debug.LogWarning(
                    "EasyRoads3Dv3: This road was closed. This has been undo because the road is spliy. You may want to join the two new road segments");
            // The split point is the marker index held in scr.OCQQOOQCDQ.
            var newRoad = ERRoadUtility.SplitRoad(scr.OQODDCQDQQ, scr.OCQQOOQCDQ);
            // Registering the new road's GameObject lets undo remove it again.
            Undo.RegisterCreatedObjectUndo(newRoad.gameObject, "Split Road");


            EREditorUtility.UpdateSideObjectsInScene(scr);

            roadScripts.Add(newRoad);

            // The selection is reset with null and -1 values and emptied lists, because the old
            // indices may no longer match the shortened road.
            scr.OQODDCQDQQ = null;

            scr.OCQQOOQCDQ = scr.selectedRoadSOMarker = -1;
            scr.selectedMarkerNode = -1;
            scr.selectedMarkerSONode = -1;
            scr.selectedObjects.Clear();

            scr.selectedMarkerSONodes.Clear();
            scr.selectedMarkerNodes.Clear();
            return newRoad;
        }

        /// <summary>
        /// Attaches a connector at the selected marker, splitting the road first when the marker is
        /// an inner one.
        /// </summary>
        public void InsertIConnector()
        {
            Undo.RegisterCompleteObjectUndo(scr.OQODDCQDQQ, "Split Road");

            Undo.RecordObject(scr.OQODDCQDQQ, "Attach Connection");
            // The road and marker index are read into locals first, because SplitRoad nulls and
            // clears them on scr.
            var intMnung = scr.OCQQOOQCDQ;
            var ERMODROAD = scr.OQODDCQDQQ;
            var i = 0;
            ERModularRoad newMod = null;

            // Only an inner marker causes a split. With 5 markers, index 2 splits the road, while
            // index 0 or 4 attaches the connector at an existing end.
            if (scr.OCQQOOQCDQ != 0 && scr.OCQQOOQCDQ != (scr.OQODDCQDQQ.markersExt.Count - 1))
                newMod = SplitRoad();

            // The connector is attached to the road from before the split, at the captured marker
            // index.
            var component =
                scr.AttachConnector(ERMODROAD, intMnung);


            // After a split, the new road's node 0 is linked to the connector's position so both
            // halves meet at it.
            if (newMod != null)
            {
                newMod.nodeWithinRange = 0;
                ERRoadUtility.OCQOCCQQOO(newMod, component.transform.position, component, 1, true,
                    true, false);
            }

            prefabScripts.Add(component);
            Undo.RegisterCreatedObjectUndo(component.gameObject, "Attach Connection");
            // Rebuilds the original road after the connector is attached, then refreshes the side
            // objects in the scene.
            ERMODROAD.UpdateRoad(false, false);
            EREditorUtility.UpdateSideObjectsInScene(scr);
        }

        /// <summary>
        /// Draws a header row inside an empty help-box frame. The negative space pulls the texture
        /// and title up into that frame. A ? button opening url appears only when url is not empty.
        /// </summary>
        public void TopBanner(string text, string url, Texture tex)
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
                    Application.OpenURL(url);

                GUILayout.Space(10f);
            }

            GUILayout.Space(0f);
            EditorGUILayout.EndHorizontal();
        }

        /// <summary>
        /// Draws a framed foldout header and returns the new open state; callers must store the
        /// result or the foldout will not stay toggled. An empty url hides the help button.
        /// </summary>
        public bool DrawFoldout(bool status, string text, string url)
        {
            EditorGUILayout.HelpBox("\n   \n", MessageType.None, true);
            // Pulls the foldout row up into the empty help-box frame; the 24-pixel space indents
            // it past the frame edge.
            GUILayout.Space(-32f);
            EditorGUILayout.BeginHorizontal();
            GUILayout.Space(24f);
            status = EditorGUILayout.Foldout(status, text);
            if (url != "")
            {
                if (GUILayout.Button("?", GUILayout.Width(20f)))
                    Application.OpenURL(url);

                GUILayout.Space(10f);
            }

            EditorGUILayout.EndHorizontal();
            GUILayout.Space(12f);
            return status;
        }
    }
}
