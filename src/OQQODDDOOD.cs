/*
 * Drives the inspector for the single road network component. OnEnable binds serialized properties
 * to the target, clears the remembered selection on first activation and fills the prefab name
 * lists and material arrays. In the scene-only branch it backs up terrains, offers one-time
 * imports from the side object log resource and runs the numbered upgrade steps. It then resets
 * the two child containers to the network's base offset. Selection state lives on the target
 * component and in static fields shared by every instance of this inspector, and the undo callback
 * that OnEnable registers relies on that state until OnDisable removes it.
 */
using UnityEditor;
using UnityEngine;
using System.Collections.Generic;
using EasyRoads3Dv3;
using Debug = UnityEngine.Debug;
using EasyRoads3Dv3Editor;

namespace EasyRoads3Dv3Editor
{
    [CustomEditor(typeof(ERModularBase))]
    public partial class OQQODDDOOD : Editor
    {
        /// <summary>
        /// m_SerObj wraps the target and is the source of every FindProperty lookup in OnEnable;
        /// m_SerSOObj is only released here, in OnDestroy.
        /// </summary>
        public SerializedObject m_SerObj, m_SerSOObj, m_SerRoad, m_SerMarker, m_SerMarker2, m_serERSOMarker, m_serERSOMarker2, m_serSORoad;

        /// <summary>
        /// Each property is found by the exact serialized field name on ERModularBase, so renaming
        /// a field there makes FindProperty return null for the matching property here.
        /// </summary>
        SerializedProperty ResolveWarningsProp, handleSelProp, toolbarIntProp;
        //Road objects properties
        SerializedProperty roadToolbarIntProp;
        SerializedProperty terrainDoneProp;
        SerializedProperty onFlyOverBoolProp;
        SerializedProperty heightmapProp, treesProp, soTreesProp, detailProp, raiseProp;
        SerializedProperty tangentsProp;
        SerializedProperty lightmapUVsProp;
        SerializedProperty lodGroupsProp;
        SerializedProperty splatMapsProp;
        SerializedProperty vectorProp;
        SerializedProperty dirtyProp;
        SerializedProperty dirtyOnSceneBoolProp;
        SerializedProperty roadUpdatedBoolProp;
        //Road Options properties
        SerializedProperty OptionsProp;
        //Marker Options properties
        SerializedProperty MarkerOptionsProp, MarkerSOPropsSO;
        //Terrain Options properties
        SerializedProperty TerrainOptionsProp;
        SerializedProperty camFlyProp;
        SerializedProperty newRoadProp;
        SerializedProperty showRoadSideObjectsProp;
        SerializedProperty waypointDistProp, selectedMatProp, selectedRoadsOnlyProp, selectedRoadTypeProp;
        public SerializedProperty m_soCategoryInt;
        SerializedProperty showNotificationsProp;

        SerializedProperty extraProp1, extraProp2, extraProp3, extraProp4, extraProp5, extraProp6, extraProp7, extraProp8, extraProp9, extraProp10;
        SerializedProperty extraProp11, extraProp12, extraProp13, extraProp14, extraProp15, extraProp16, extraProp17, extraProp18, extraProp19, extraProp20;
        SerializedProperty extraProp21, extraProp22, extraProp23, extraProp24, extraProp25, extraProp26, extraProp27, extraProp28, extraProp29, extraProp30;
        SerializedProperty extraProp31, extraProp32, extraProp33, extraProp34, extraProp35, extraProp36, extraProp37, extraProp38, extraProp39, extraProp40;
        SerializedProperty extraProp41, extraProp42, extraProp43, extraProp44, extraProp45, extraProp46, extraProp47, extraProp48, extraProp49, extraProp50;
        SerializedProperty extraProp51, extraProp52, extraProp53, extraProp54, extraProp55, extraProp56, extraProp57, extraProp58, extraProp59, extraProp60;
        SerializedProperty extraProp61, extraProp62, extraProp63, extraProp64, extraProp65, extraProp66, extraProp67, extraProp68, extraProp69, extraProp70;
        SerializedProperty extraProp71, extraProp72, extraProp73, extraProp74, extraProp75, extraProp76, extraProp77, extraProp78, extraProp79, extraProp80;
        SerializedProperty extraProp81, extraProp82, extraProp83, extraProp84, extraProp85, extraProp86, extraProp87, extraProp88, extraProp89, extraProp90;
        SerializedProperty extraProp91, extraProp92, extraProp93, extraProp94, extraProp95, extraProp96, extraProp97, extraProp98, extraProp99, extraProp100;
        SerializedProperty extraProp101, extraProp102, extraProp103, extraProp104, extraProp105, extraProp106, extraProp107, extraProp108, extraProp109, extraProp110;
        SerializedProperty extraProp111, extraProp112, extraProp113, extraProp114, extraProp115, extraProp116, extraProp117, extraProp118, extraProp119, extraProp120;
        SerializedProperty extraProp121, extraProp122, extraProp123, extraProp124, extraProp125, extraProp126, extraProp127, extraProp128, extraProp129, extraProp130;
        SerializedProperty extraProp131, extraProp132, extraProp133, extraProp134, extraProp135, extraProp136, extraProp137, extraProp138, extraProp139, extraProp140;
        SerializedProperty extraProp141, extraProp142, extraProp143, extraProp144, extraProp145, extraProp146, extraProp147, extraProp148, extraProp149, extraProp150;
        SerializedProperty extraProp151, extraProp152, extraProp153, extraProp154, extraProp155, extraProp156, extraProp157, extraProp158;

        /// <summary>
        /// The target cast to ERModularBase. It is set first in OnEnable and null-checked in
        /// OnDestroy and in the undo callback before use.
        /// </summary>
        public ERModularBase scr;
        /// <summary>
        /// Both are captured in OnEnable, one from the live component field and one through the
        /// serialized property.
        /// </summary>
        public int tmpToolbarInt, tempToolbarInt;

        /// <summary>
        /// Static fields are shared by all instances of this inspector and outlive each one, so
        /// values set while one network inspector is open are still present when the inspector is
        /// rebuilt on reselection.
        /// </summary>
        public static ERModularRoad newRoadScript;
        public static float leftTopViewPort;
        public static float rightTopViewPort;
        public static float rightBottomViewPort;
        public static float leftBottomViewPort;

        public static ERModularRoad scriptFloatingLabel;
        public GameObject currentRoad;
        public static ERModularRoad tempRoadScript;
        public static GameObject tempRoad;
        public static ERCrossings crossingsScript;

        public static Texture2D tex;
        public static Texture2D soTex;
        GUIStyle centeredStyle;
        public bool terrainDeformation, castShadows;
        Material mat;
        public Material[] roadMaterials;

        public static Texture2D icon;
        public static GameObject objToStick;
        public static UnityEngine.Vector3 camPos = new UnityEngine.Vector3();
        /// <summary>
        /// Static like the fields above, so the toolbar and material indices persist when the
        /// inspector object is recreated.
        /// </summary>
        public static int toolbarInt, prevToolbarInt, materialInt, prevMaterialInt, colIndex;

        /// <summary>
        /// Both log updates run only for scene objects, never for an asset stored on disk.
        /// </summary>
        public void OnDestroy()
        {
            m_SerSOObj = null;
            if (scr != null)
            {
                if (!EditorUtility.IsPersistent(scr.gameObject))
                {
                    // Both results are stored before the test so that each update always runs;
                    // putting both calls inside one || expression would skip the second whenever
                    // the first returned true.
                    bool updateLists = OCQQOCDCQQ.OQQOCQDQDQ(scr);
                    bool updateLists2 = ODQQOQQQDD.UpdateRoadPresetsLog(scr);

                    // The combined write-back happens once, whether one log changed or both.
                    if (updateLists || updateLists2) ODQQOQQQDD.OCOCQQDQDC(scr);
                }
            }
        }

        private void OnApplicationQuit()
        {

        }

        /// <summary>
        /// Pairs with the += in OnEnable; without this removal each re-enable would add another
        /// handler, and a disabled inspector would keep reacting to undo.
        /// </summary>
        void OnDisable()
        {
            Undo.undoRedoPerformed -= ERUndoRedoCallback;
        }

        void OnSceneLoaded()
        {
            // The same call OnEnable uses to collect the network's terrains; here the returned
            // list is not kept.
            scr.OQQCOQQCDD();
        } //OnSceneLoaded

        public void OnEnable()
        {
            scr = target as ERModularBase;

            // FindObjectsOfType returns only loaded, active objects, so a second network that is
            // present but inactive does not trigger this dialog.
            ERModularBase[] objs = FindObjectsOfType(typeof(ERModularBase)) as ERModularBase[];
            if (objs.Length > 1)
            {
                if (EditorUtility.DisplayDialog("EasyRoads3Dv3 Alert", "Multiple Road Network game objects were detected in the scene. A scene can only have one active Road Network. Do you want to remove this Road Network object?", "yes", "no"))
                {
                    unselect = true;
                    // Selection is cleared before the object is destroyed, and the return skips
                    // all setup, so nothing below touches the destroyed target.
                    Selection.activeGameObject = null;
                    DestroyImmediate(scr.gameObject);
                    return;
                }
            }

            if (target == null)
            {
                Selection.activeGameObject = null;  
            }          
            else
            {
                // The serialized object must exist before any FindProperty call below.
                m_SerObj = new SerializedObject(scr);
                ResolveWarningsProp = m_SerObj.FindProperty("cprefab"); 
                handleSelProp = m_SerObj.FindProperty("handleSelection");
                toolbarIntProp = m_SerObj.FindProperty("toolbarInt");

                //Roads objects  
                roadToolbarIntProp = m_SerObj.FindProperty("roadToolbarInt");
                terrainDoneProp = m_SerObj.FindProperty("terrainDone");
                vectorProp = m_SerObj.FindProperty("baseVector");                
                onFlyOverBoolProp = m_SerObj.FindProperty("isInBuildMode");
                heightmapProp = m_SerObj.FindProperty("doHeightmap");
                treesProp = m_SerObj.FindProperty("doTrees");
                soTreesProp = m_SerObj.FindProperty("soTrees");
                detailProp = m_SerObj.FindProperty("doDetail");
                tangentsProp = m_SerObj.FindProperty("doTangents");
                lightmapUVsProp = m_SerObj.FindProperty("doLightmapUVs");
                lodGroupsProp = m_SerObj.FindProperty("doLODGroups");
                splatMapsProp = m_SerObj.FindProperty("doSplatmaps");
                raiseProp = m_SerObj.FindProperty("raise");
                dirtyProp = m_SerObj.FindProperty("dirtyBool");
                dirtyOnSceneBoolProp = m_SerObj.FindProperty("dirtyOnSceneBool");
                roadUpdatedBoolProp = m_SerObj.FindProperty("roadUpdated");
                OptionsProp = m_SerObj.FindProperty("roadOptions");                
                MarkerOptionsProp = m_SerObj.FindProperty("markerOptions");
                MarkerSOPropsSO = m_SerObj.FindProperty("markerSOOptions");
                TerrainOptionsProp = m_SerObj.FindProperty("roadTerrainOptions");               
                camFlyProp = m_SerObj.FindProperty("camFlyOver");
                newRoadProp = m_SerObj.FindProperty("newRoadFlag");
                showRoadSideObjectsProp = m_SerObj.FindProperty("showRoadSideObjects");
                waypointDistProp = m_SerObj.FindProperty("waypointDistance");
                selectedMatProp = m_SerObj.FindProperty("selectedMaterial");
                selectedRoadsOnlyProp = m_SerObj.FindProperty("selectedRoadsOnly");
                selectedRoadTypeProp = m_SerObj.FindProperty("selectedRoadRoadType");
                m_soCategoryInt = m_SerObj.FindProperty("soCategoryInt");
                showNotificationsProp = m_SerObj.FindProperty("showNotifications");
               
                tmpToolbarInt = scr.toolbarInt;
                tempToolbarInt = toolbarIntProp.intValue;

                // The selection reset runs only while activatedFlag is false; because the flag is
                // set right after, later enables keep the remembered road, marker and object
                // selection.
                if (!activatedFlag)
                {

                    scr.OCQDDODOQO = null;
                    // The chained assignment sets all three indices to -1, the value used
                    // throughout for no selection.
                    scr.selectedMarkerNode = scr.selectedRoadSOMarker = scr.OCCDCQCOQC = -1;
                    scr.selectedMarkerNodes.Clear();
                    scr.selectedMarkerSONodes.Clear();
                    scr.selectedObjects.Clear();
                    scr.OQCQDCCDQCScript = null;
                    OQCQDCCDQCElement = -1;
                    ODDOQOCOCD = -1;
                    tempRoadScript = null;
                }
                activatedFlag = true;

                // Unlike the block above, these flags and the texture counter are reset on every
                // enable.
                scr.newRoadFlag = false;
                terrainTreeCheck = false;
                OQOOCDCDCO = false;
                gq = false;

                textureCounter = 0;

                scr.ODQDDDOCCC();

                EROperations.ODQDOCCDOQ(MonoScript.FromScriptableObject(this));

                // Both arrays start empty so each ref call receives a non-null array, and names
                // left over from an earlier enable are dropped.
                OCOCOQDQCD = new string[0];
                OODDCQDOQO = new string[0];
                EROperations.OOOODQDCDD("dynamic prefabs", ref OCOCOQDQCD);
                EROperations.OOOODQDCDD("custom prefabs", ref OODDCQDOQO);

                scr.OCOCOCDCQQ();
                EROperations.OQDQCQQDOQ(ref scr.roadMaterials);
                EROperations.ODQODDQCCO(ref scr.connectionMaterials);

                // The terrain list also drives the backup below, which is skipped when the network
                // has no terrains.
                List<ERTerrain> terrs = scr.OQQCOQQCDD();

                if (terrs.Count != 0)
                {
                    OCQCQODOQD.BackUpTerrains(terrs);
                }

                // FindObjectOfType returns just one terrain, so with several terrains only that
                // one's height is stored in terrainY.
                Terrain tempTerrain = FindObjectOfType(typeof(Terrain)) as Terrain;
                if (tempTerrain != null)
                {
                    scr.terrainY = tempTerrain.transform.position.y;
                }
                else
                {
                    // Setup continues without a terrain; only noTerrain records the case.
                    Debug.LogWarning("No terrain found, EasyRoads3D for standard road networks at least one terrain object is required!");
                    noTerrain = true;
                }

                scr.activeTerrain = null;

                scr.OOOOCODDCQ();

                // LOD level values are filled only when the list is empty, so values the user has
                // already set are kept.
                if (scr.LODLevelValues.Count == 0)
                {
                    scr.ODDCCDDOQD();
                }

                // The log checks, import prompts and upgrades run only when the network is a scene
                // object, never a stored asset.
                if (!EditorUtility.IsPersistent(scr.gameObject))
                {

                    bool updateLists = false;
                    // Stepping i back after RemoveAt keeps the next element from being skipped:
                    // with [A, null, null, B], removing at 1 shifts the second null to 1, and i--
                    // makes the loop test index 1 again.
                    for (int i = 0; i < scr.QOQDQOOQDDQOOQ.Count; i++)
                    {
                        if (scr.QOQDQOOQDDQOOQ[i] == null)
                        {
                            scr.QOQDQOOQDDQOOQ.RemoveAt(i);
                            i--;
                            updateLists = true;
                        }
                    }
                    // The side object log is rewritten only when at least one null entry was
                    // removed.
                    if (updateLists) OCQQOCDCQQ.OQCDQCQCDC(scr);

                    // If the log resource cannot be loaded, the OCQQOCDCQQ.OCOCQQDQDC call runs
                    // and the load is retried; logObj can still be null afterwards, which every
                    // later use checks.
                    GameObject logObj = Resources.Load("ERSideObjectsLog") as GameObject;
                    if (logObj == null)
                    {
                        OCQQOCDCQQ.OCOCQQDQDC();
                        logObj = Resources.Load("ERSideObjectsLog") as GameObject;
                    }

                    // The import prompt appears at most once per network, since
                    // importSideObjectsAlert is set true whatever the answer, even when the log is
                    // missing or empty.
                    if (scr.QOQDQOOQDDQOOQ.Count == 0 && !scr.importSideObjectsAlert)
                    {
                        if (logObj != null)
                        {
                            ERSideObjectLog log = logObj.GetComponent<ERSideObjectLog>();
                            if (log != null)
                            {
                                if (log.QOQDQOOQDDQOOQ.Count > 0)
                                {
                                    if (EditorUtility.DisplayDialog("Side Objects", "Currently no side objects are added. Do you want to import the side objects from the project folder?", "yes", "no"))
                                    {
                                        OCQQOCDCQQ.OOOODDDQCQ(scr);
                                    }
                                    else
                                    {
                                        // Declining keeps updateSideObjectsAlert true, recording
                                        // that the log holds side objects that were not imported.
                                        scr.updateSideObjectsAlert = true;
                                    }
                                }
                            }
                        }


                        scr.importSideObjectsAlert = true;
                    }
                    else
                    {
                        // The flag is cleared first and passed by ref, so only the OCOCDDQODD
                        // check decides whether it ends up true.
                        scr.updateSideObjectsAlert = false;
                        OCQQOCDCQQ.OCOCDDQODD(scr, ref scr.updateSideObjectsAlert);
                    }



                    // Same once-only pattern as the side objects, keyed on importRoadPresetsAlert.
                    if (!scr.importRoadPresetsAlert)
                    {
                        if (logObj != null)
                        {
                            ERSideObjectLog log = logObj.GetComponent<ERSideObjectLog>();
                            if (log != null)
                            {
                                if (log.roadPresets.Count > 0)
                                {
                                    if (EditorUtility.DisplayDialog("Road Presets", "Road type presets are available in this project. Do you want to import the road types from the project folder?", "yes", "no"))
                                    {
                                        // Accepting replaces rather than merges: existing road
                                        // types are cleared before every preset in the log is
                                        // added.
                                        scr.roadTypes.Clear();
                                        ODQQOQQQDD.AddAllRoadPresetsFromLog(scr);
                                    }
                                    else
                                    {
                                        scr.updateRoadPresetsAlert = true;
                                    }
                                }
                            }
                        }

                        scr.importRoadPresetsAlert = true;
                    }
                    else
                    {
                        scr.updateRoadPresetsAlert = false;
                        ODQQOQQQDD.CheckRoadPresetsLog(scr, ref scr.updateRoadPresetsAlert);
                    }

                    // This search covers every road in the scene, not only children of this
                    // network.
                    ERModularRoad[] tempRoads = FindObjectsOfType(typeof(ERModularRoad)) as ERModularRoad[];
                    foreach (ERModularRoad tempRoad in tempRoads)
                    {
                        tempRoad.doSurroundingSurfaces = true;
                    }

                    // updateInt works as an upgrade counter. Each step below runs only while the
                    // counter is under its number and then raises it, so steps run once and in
                    // order. For example, a network at 3 runs the crossing and terrain backup
                    // steps and then reaches the upgrade prompt. Step 2 is keyed on the log's own
                    // counter and stored on both.
                    if (logObj != null)
                    {
                        if (logObj.GetComponent<ERSideObjectLog>().updateInt < 2)
                        {
                            OOCOCDQOOD.SetRoadShapeMatchCount(OCOCOQDQCD, OODDCQDOQO);
                            scr.updateInt = 2;
                            logObj.GetComponent<ERSideObjectLog>().updateInt = 2;
                        }
                    }
                    
                    if (scr.updateInt < 3)
                    {
                        OOCOCDQOOD.UpdateSideObjectsID(scr);
                        scr.updateInt = 3;
                    }

                    if (scr.updateInt < 4)
                    {
                        OOCOCDQOOD.UpdateCrossings();
                        scr.updateInt = 4;
                    }

                    if (scr.updateInt < 5)
                    {
                        OOCOCDQOOD.DoTerrainBackups(scr);
                        scr.updateInt = 5;
                    }

                    // No step sets 6, so a network at 5 goes straight to the confirmation for step
                    // 7. Declining leaves the counter below 7, so the dialog returns on the next
                    // enable, and both answers clear the selection.
                    if (scr.updateInt < 7)
                    {
                        bool result3 = EditorUtility.DisplayDialog("Road Network Upgrade", "Upgrading the Road Network. It is recommended to backup your project first.\n\nWould you like to continue upgrading the road network?", "yes", "no");
                        if (result3)
                        {
                            OOCOCDQOOD.ConvertMarkers(scr);
                            scr.updateInt = 7;
                            Selection.activeGameObject = null;
                            hr = true;
                        }
                        else
                        {
                            Selection.activeGameObject = null;
                        }
                    }
                }


                // After this block, roadTypes always has an entry at index 0 with a road material,
                // loaded from Resources when missing.
                if (scr.roadTypes.Count == 0)
                {
                    scr.roadTypes.Add(new ERRoadTypes(1));
                    scr.roadTypes[0].roadMaterial = Resources.Load("Materials/roads/road material") as Material;
                }
                else
                {
                    if (scr.roadTypes[0].roadMaterial == null)
                    {
                        scr.roadTypes[0].roadMaterial = Resources.Load("Materials/roads/road material") as Material;
                    }
                    if (scr.roadTypes[0].connectionMaterial == null)
                    {
                        scr.roadTypes[0].connectionMaterial = Resources.Load("Materials/crossings/crossing material") as Material;
                    }
                }

                // The base offset lifts the containers by raise only once terrainDone is set; for
                // example, raise 0.1 gives (0, 0.1, 0).
                if (scr.terrainDone) scr.baseVector = new Vector3(0, scr.raise, 0);
                else scr.baseVector = Vector3.zero;

                // The Connection Objects and Road Objects children are both brought to the base
                // offset and to the same rotation and scale values.
                Transform conObj = scr.transform.Find("Connection Objects");

                // Unity's Vector3 != compares approximately, so drift below its tolerance leaves
                // the transform untouched.
                if (conObj.position != scr.baseVector)
                {
                    conObj.position = scr.baseVector;
                }
                if (conObj.eulerAngles != OOOOOCQCDO)
                {
                    conObj.eulerAngles = OOOOOCQCDO;
                }
                if (conObj.localScale != ODOOQQQOOD)
                {
                    conObj.localScale = ODOOQQQOOD;
                }


                Transform roadObj = scr.transform.Find("Road Objects");

                if (roadObj.position != scr.baseVector)
                {
                    roadObj.position = scr.baseVector;
                }
                if (roadObj.eulerAngles != OOOOOCQCDO)
                {
                    roadObj.eulerAngles = OOOOOCQCDO;
                }
                if (roadObj.localScale != ODOOQQQOOD)
                {
                    roadObj.localScale = ODOOQQQOOD;
                }

                // The root is placed at the origin after its two children have been reset.
                scr.transform.position = new Vector3(0, 0, 0);

                OCQDDCCDCQ = false;
                scr.selectedNewRoadType = 0;
                gn = 1;

                // The road list honours hideLockedObjects, while the crossing prefab list takes
                // every ERCrossingPrefabs child; the undo callback rebuilds both lists the same
                // way.
                roadScripts = OCQQOCDCQQ.GetActiveRoads(scr.gameObject.GetComponentsInChildren<ERModularRoad>(), scr.hideLockedObjects, null, false);
                prefabScripts = new List<ERCrossingPrefabs>(scr.gameObject.GetComponentsInChildren<ERCrossingPrefabs>());

                // Every active road starts the session with sosCleared false.
                foreach (ERModularRoad road in roadScripts)
                {
                    road.sosCleared = false;
                }

                scr.debugFlag = false;
                C00A1 = false;

                Undo.undoRedoPerformed += ERUndoRedoCallback;

                // A road remembered from an earlier session is rebound to its serialized form with
                // the stored marker index.
                if (scr.OCQDDODOQO != null)
                {
                    SetSerializedRoad(scr.OCQDDODOQO, scr.OCCDCQCOQC);
                }
                
                // Notifications are checked only when the network's showNotifications setting is
                // on.
                if (scr.showNotifications) OCQQOCDCQQ.CheckNotifications(scr);

            } // if else
        }

        /// <summary>
        /// Runs after every editor undo or redo. It rebuilds the selected roads from their restored
        /// fields, prunes destroyed markers, clamps the selected marker index and refreshes the
        /// road and crossing lists. A locked network or a missing target makes it return at once.
        /// </summary>
        public void ERUndoRedoCallback()
        {
            if (scr == null) return;
            if (scr.lockRoadNetwork) return;

            // Only the first entry is tested here; a destroyed first entry clears the whole
            // selection together with the selected road.
            if (scr.selectedObjects.Count > 0)
            {
                if (scr.selectedObjects[0] == null)
                {
                    scr.selectedObjects.Clear();
                    scr.OCQDDODOQO = null;
                }
            }

            if (scr.selectedObjects.Count > 0)
            {
                foreach (SelectedObject road in scr.selectedObjects)
                {
                    if (road.roadScr != null)
                    {
                        // Undo can restore the field without the object name, so the name and
                        // shadow mode are written again from the road's own fields.
                        road.roadScr.gameObject.name = road.roadScr.roadName;

                        if (road.roadScr.gameObject.GetComponent<MeshRenderer>())
                        {
                            road.roadScr.gameObject.GetComponent<MeshRenderer>().castShadows = road.roadScr.castShadow;
                        }

                        road.roadScr.sosCleared = false;

                        // The same step-back removal as in OnEnable, so adjacent null markers are
                        // all removed.
                        for (int i = 0; i < road.roadScr.markersExt.Count; i++)
                        {
                            if (road.roadScr.markersExt[i] == null)
                            {
                                road.roadScr.markersExt.RemoveAt(i);
                                i--;
                            }
                        }

                        // The road is rebuilt only after null markers are gone, and side objects
                        // are then refreshed for the whole network on each pass.
                        road.roadScr.ODDCCOOQQD(false, false);
                        OCQQOCDCQQ.UpdateSideObjectsInScene(scr);
                    }
                    else
                    {
                        // A road whose script is gone clears the selection, and the break is
                        // required, since a foreach cannot continue over a list that was just
                        // cleared.
                        scr.selectedObjects.Clear();
                        break;
                    }

                }

                if (scr.OCQDDODOQO != null)
                {
                    // The marker index is clamped to the last marker: with 5 markers an index of 6
                    // becomes 4, and with no markers it becomes -1, the none value.
                    if (scr.OCCDCQCOQC > scr.OCQDDODOQO.markersExt.Count - 1)
                    {
                        scr.OCCDCQCOQC = scr.OCQDDODOQO.markersExt.Count - 1;
                    }
                    scr.OCQDDODOQO.sosCleared = false;
                }

                // Rebinding happens after the clamp so the serialized road always receives an
                // index within its marker list.
                SetSerializedRoad(scr.OCQDDODOQO, scr.OCCDCQCOQC);                 
            }

            // Undo can add or remove roads and crossings, so both lists are rebuilt whether or not
            // anything was selected.
            roadScripts = OCQQOCDCQQ.GetActiveRoads(scr.gameObject.GetComponentsInChildren<ERModularRoad>(), scr.hideLockedObjects, null, false);
            prefabScripts = new List<ERCrossingPrefabs>(scr.gameObject.GetComponentsInChildren<ERCrossingPrefabs>());


            // The OOOQDDOCOD call and the side object refresh run only when ODDDDDOCCDScript is
            // set.
            if (scr.ODDDDDOCCDScript != null)
            {
                scr.ODDDDDOCCDScript.OOOQDDOCOD(true, null);
                OCQQOCDCQQ.UpdateSideObjectsInScene(scr);
            }

            hq = true;
            // All scene views are redrawn so the restored roads appear without waiting for the
            // next input event.
            SceneView.RepaintAll();

        }//ERUndoRedoCallback


    }
}
