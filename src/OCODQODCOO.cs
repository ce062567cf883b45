/*
 * Custom Unity inspector for the ERModularBase road network component. OnEnable binds serialized
 * properties to the target's fields and clears selection state the first time it runs. It then
 * loads materials, prefab names and terrains, runs one-time upgrade steps gated by scr.updateInt,
 * and registers ERUndoRedoCallback with Unity's Undo system. After an undo or redo that callback
 * restores the selected roads, their markers and their crossing links, then rebuilds them;
 * OnDisable removes it again. OnDestroy writes the side-object and road-preset logs for scene
 * networks and shows Unity's transform tools again.
 */
namespace EasyRoads3Dv3Editor
{
    using EasyRoads3Dv3;
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using UnityEditor;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    [CustomEditor(typeof(ERModularBase))]
    public partial class OCODQODCOO : Editor
    {
        /// <summary>
        /// Wraps the inspected component; the property handles below are looked up from it in
        /// OnEnable and are only valid while it lives.
        /// </summary>
        public SerializedObject m_SerObj;
        public SerializedObject m_SerSOObj;
        public SerializedObject m_SerRoad;
        public SerializedObject m_SerMarker;
        public SerializedObject m_SerMarker2;
        public SerializedObject m_serERSOMarker;
        public SerializedObject m_serERSOMarker2;
        public SerializedObject m_serSORoad;

        /// <summary>
        /// Each handle comes from FindProperty with a field name string, which returns null if
        /// ERModularBase has no serialized field of that exact name.
        /// </summary>
        private SerializedProperty m_cprefab;
        private SerializedProperty m_handleSelection;
        public SerializedProperty m_toolbarInt;
        private SerializedProperty m_roadToolbarInt;
        private SerializedProperty m_terrainDone;
        private SerializedProperty m_baseVector;
        private SerializedProperty m_isInBuildMode;

        private SerializedProperty m_doHeightmap;
        private SerializedProperty m_doTrees;
        private SerializedProperty m_soTrees;
        private SerializedProperty m_doDetail;
        private SerializedProperty m_doTangents;
        private SerializedProperty m_doLightmapUVs;
        private SerializedProperty m_doLODGroups;
        private SerializedProperty m_doSplatmaps;
        private SerializedProperty m_raise;
        private SerializedProperty m_dirtyBool;
        private SerializedProperty m_dirtyOnSceneBool;
        private SerializedProperty m_roadUpdated;
        private SerializedProperty m_roadOptions;
        private SerializedProperty m_markerOptions;
        private SerializedProperty m_markerSOOptions;
        private SerializedProperty m_roadTerrainOptions;
        private SerializedProperty m_camFlyOver;

        private SerializedProperty m_newRoadFlag;
        private SerializedProperty m_showRoadSideObjects;
        private SerializedProperty m_waypointDistance;
        private SerializedProperty m_selectedMaterial;
        public SerializedProperty m_soCategoryInt;
        private SerializedProperty m_selectedRoadsOnly;
        public SerializedProperty r_locked;
        private SerializedProperty m_selectedRoadRoadType;
        private SerializedProperty m_showNotifications;

        public ERModularBase scr;
        /// <summary>
        /// Both snapshots are taken in OnEnable, one from the component field and one from the
        /// serialized property, so they start equal.
        /// </summary>
        public int tmpToolbarInt;
        public int tempToolbarInt;

        /// <summary>
        /// Static fields are shared by every instance of this editor rather than held per
        /// inspector.
        /// </summary>
        public static ERModularRoad newRoadScript;
        public static float leftTopViewPort;
        public static float rightTopViewPort;
        public static float rightBottomViewPort;
        public static float leftBottomViewPort;
        public static ERModularRoad OOODODOQOD;
        public GameObject OQCOOCCQDQ;
        public static ERModularRoad ODOOQDDQQD;
        public static GameObject ODCDOCDCCO;
        public static ERCrossings ODCDOCDCCOCrossingsScript;
        public static Texture2D tex;
        public static Texture2D soTex;
        private GUIStyle style;
        public bool terrainDeformation;
        public bool castShadows;
        private Material lineMat;
        public Material[] roadMaterials;

        public static Texture2D OOQQOCDCOO;
        public static GameObject OQDOCODQOC;
        public static Vector3 camPos;
        public static int ODQOCQDQDQ;
        public static int OOCOQDQCQQ;
        public static int OOQCDODDOC;
        public static int ODCOOCQCCQ;
        public static int OQQDDCCCDQ;


        /// <summary>
        /// Runs only for scene objects, not persistent assets.
        /// </summary>
        public void OnDestroy()
        {

            m_SerSOObj = null;

            if (scr != null)
            {
                if (!EditorUtility.IsPersistent(scr.gameObject))
                {
                    // Both updates are stored in locals first so that both always run; written
                    // inline as a || b, the preset update would be skipped whenever the first
                    // returned true. The side-objects log is saved if either reports a change.
                    bool a = EREditorUtility.ODQCDDDQQD(scr);
                    bool b = RoadPresetsLogUtility.UpdateRoadPresetsLog(scr);
                    if (a || b) RoadPresetsLogUtility.SaveSideObjectsLog(scr);
                }
            }

            // Shows Unity's scene transform handles again so they do not stay hidden after this
            // editor is gone.
            Tools.hidden = false;


        }


        void OnApplicationQuit()
        {

        }

        void OnDisable()
        {
            // Pairs with the += in OnEnable; without it the Undo event keeps calling a disposed
            // editor, and each later enable would add the handler again.
            Undo.undoRedoPerformed -= this.ERUndoRedoCallback;
        }

        void OnSceneLoaded()
        {
            scr.OQOOCOCCOC();
        }

        public void OnEnable()
        {

            scr = (ERModularBase)target;


            // Counts every ERModularBase in the open scenes; if the user agrees to remove this
            // one, it is deselected and destroyed, and setup returns before any binding.
            ERModularBase[] networks = (ERModularBase[])ERModularBase.FindObjectsOfType(typeof(ERModularBase));
            if (networks.Length > 1)
            {
                if (EditorUtility.DisplayDialog("EasyRoads3Dv3 Alert", "Multiple Road Network game objects were detected in the scene. A scene can only have one active Road Network. Do you want to remove this Road Network object?", "yes", "no"))
                {
                    unselect = true;
                    Selection.activeGameObject = null;
                    DestroyImmediate(scr.gameObject);
                    return;
                }
            }


            if (target == null)
            {
                Selection.activeGameObject = null;
                return;
            }
            else
            {
                // The strings passed to FindProperty must match the serialized field names of
                // ERModularBase exactly.
                m_SerObj = new SerializedObject(target);
                m_cprefab = m_SerObj.FindProperty("cprefab");
                m_handleSelection = m_SerObj.FindProperty("handleSelection");
                m_toolbarInt = m_SerObj.FindProperty("toolbarInt");
                m_roadToolbarInt = m_SerObj.FindProperty("roadToolbarInt");
                m_terrainDone = m_SerObj.FindProperty("terrainDone");
                m_baseVector = m_SerObj.FindProperty("baseVector");
                m_isInBuildMode = m_SerObj.FindProperty("isInBuildMode");

                m_doHeightmap = m_SerObj.FindProperty("doHeightmap");
                m_doTrees = m_SerObj.FindProperty("doTrees");
                m_soTrees = m_SerObj.FindProperty("soTrees");
                m_doDetail = m_SerObj.FindProperty("doDetail");
                m_doTangents = m_SerObj.FindProperty("doTangents");
                m_doLightmapUVs = m_SerObj.FindProperty("doLightmapUVs");
                m_doLODGroups = m_SerObj.FindProperty("doLODGroups");
                m_doSplatmaps = m_SerObj.FindProperty("doSplatmaps");
                m_raise = m_SerObj.FindProperty("raise");
                m_dirtyBool = m_SerObj.FindProperty("dirtyBool");
                m_dirtyOnSceneBool = m_SerObj.FindProperty("dirtyOnSceneBool");
                m_roadUpdated = m_SerObj.FindProperty("roadUpdated");
                m_roadOptions = m_SerObj.FindProperty("roadOptions");
                m_markerOptions = m_SerObj.FindProperty("markerOptions");
                m_markerSOOptions = m_SerObj.FindProperty("markerSOOptions");
                m_roadTerrainOptions = m_SerObj.FindProperty("roadTerrainOptions");
                m_camFlyOver = m_SerObj.FindProperty("camFlyOver");

                m_newRoadFlag = m_SerObj.FindProperty("newRoadFlag");
                m_showRoadSideObjects = m_SerObj.FindProperty("showRoadSideObjects");
                m_waypointDistance = m_SerObj.FindProperty("waypointDistance");
                m_selectedMaterial = m_SerObj.FindProperty("selectedMaterial");
                m_selectedRoadsOnly = m_SerObj.FindProperty("selectedRoadsOnly");
                m_selectedRoadRoadType = m_SerObj.FindProperty("selectedRoadRoadType");
                m_soCategoryInt = m_SerObj.FindProperty("soCategoryInt");
                m_showNotifications = m_SerObj.FindProperty("showNotifications"); ;

                tmpToolbarInt = scr.toolbarInt;
                tempToolbarInt = m_toolbarInt.intValue;

                // Selection state is reset only while activatedFlag is false; because it is set
                // true just after, later enables keep the current selection.
                if (!activatedFlag)
                {



                    scr.OQODDCQDQQ = null;
                    // The chained assignment sets all three indices to the -1 sentinel in one
                    // statement.
                    scr.selectedMarkerNode = scr.selectedRoadSOMarker = scr.OCQQOOQCDQ = -1;
                    scr.selectedMarkerNodes.Clear();
                    scr.selectedMarkerSONodes.Clear();
                    scr.selectedObjects.Clear();
                    scr.OQDODCQDOOScript = null;
                    OQDODCQDOOElement = -1;
                    OCDQQOCDDO = -1;
                    ODOOQDDQQD = null;
                }

                activatedFlag = true;

                scr.newRoadFlag = false;
                terrainTreeCheck = OCDDQOQOCO = showRoadTypeUVTilingButton = false;
                textureCounter = 0;
                scr.ODCCOOOQOO();

                EROperations.OQQDQCCDCC(MonoScript.FromScriptableObject(this));


                // The name arrays are emptied first and then filled by ref, together with the
                // matching prefab arrays, from the two named prefab folders.
                dynamicPrefabNames = new string[0];
                customPrefabNames = new string[0];
                EROperations.OODCCDCQQQ("dynamic prefabs", ref dynamicPrefabNames, ref dynamicPrefabs);
                EROperations.OODCCDCQQQ("custom prefabs", ref customPrefabNames, ref customPrefabs);

                scr.OOQCDQOODQ();

                EROperations.OCOQODQOCD(ref scr.roadMaterials);
                EROperations.OQDCQDQOCD(ref scr.connectionMaterials);

                // The terrain list returned here is backed up only when it is not empty.
                List<ERTerrain> terrains = scr.OQOOCOCCOC();

                if (terrains.Count != 0)
                {
                    ERGeneralSettingsEditor.BackUpTerrains(terrains);
                }

                // The first Terrain found supplies terrainY; with none, a warning is logged and
                // noTerrain is set.
                Terrain terrain = (Terrain)Terrain.FindObjectOfType(typeof(Terrain)) as Terrain;
                if (terrain != null)
                {
                    scr.terrainY = terrain.transform.position.y;
                }
                else
                {
                    Debug.LogWarning("No terrain found, EasyRoads3D for standard road networks at least one terrain object is required!");
                    noTerrain = true;
                }

                scr.activeTerrain = null;
                scr.OCOCDQDQDD();

                // LOD levels get their default values only when the list is empty.
                if (scr.LODLevelValues.Count == 0)
                {
                    scr.OOCDOOCOOQ();
                }

                // Persistent objects are assets such as prefabs; logs, imports and upgrades are
                // applied only to a network placed in a scene.
                if (!EditorUtility.IsPersistent(scr.gameObject))
                {

                    bool b = false;
                    // After RemoveAt the index steps back so the item that shifted into slot i is
                    // checked too; for [A, null, null, B] both nulls go and the result is [A, B].
                    for (int i = 0; i < scr.QOQDQOOQDDQOOQ.Count; i++)
                    {
                        if (scr.QOQDQOOQDDQOOQ[i] == null)
                        {
                            scr.QOQDQOOQDDQOOQ.RemoveAt(i);
                            i--;
                            b = true;
                        }
                    }
                    if (b) EREditorUtility.OODOQOQOCQ(scr);

                    GameObject sideObjectLogPrefab = Resources.Load("ERSideObjectsLog") as GameObject;
                    // If the log prefab cannot be loaded, OCOODDDDCC is called and the load is
                    // tried once more.
                    if (sideObjectLogPrefab == null)
                    {
                        EREditorUtility.OCOODDDDCC();
                        sideObjectLogPrefab = Resources.Load("ERSideObjectsLog") as GameObject;
                    }

                    // The import prompt appears only when the network has no side objects and
                    // importSideObjectsAlert is still false; the flag is set whatever the answer,
                    // so the prompt is offered once per network.
                    if(scr.QOQDQOOQDDQOOQ.Count == 0 && !scr.importSideObjectsAlert)
                    {

                        if (sideObjectLogPrefab != null)
                        {
                            ERSideObjectLog sideObjectLog = sideObjectLogPrefab.GetComponent<ERSideObjectLog>();
                            if (sideObjectLog != null)
                            {

                                if (sideObjectLog.QOQDQOOQDDQOOQ.Count > 0)
                                {
                                    if (EditorUtility.DisplayDialog("Side Objects", "Currently no side objects are added. Do you want to import the side objects from the project folder?", "yes", "no"))
                                    {
                                        EREditorUtility.OODOCODDCC(scr);
                                    }
                                    else
                                    {
                                        // Declining records that updateSideObjectsAlert should be
                                        // raised.
                                        scr.updateSideObjectsAlert = true;
                                    }
                                }
                            }
                        }
                        scr.importSideObjectsAlert = true;
                    }else
                    {
                        // The flag is cleared and then set by ref through ODOOQQOCQO.
                        scr.updateSideObjectsAlert = false;
                        EREditorUtility.ODOOQQOCQO(scr, ref scr.updateSideObjectsAlert);
                    }

                    // Road presets follow the same offer-once pattern; accepting clears the
                    // existing road types before every preset in the log is added.
                    if (!scr.importRoadPresetsAlert)
                    {
                        if (sideObjectLogPrefab != null)
                        {
                            ERSideObjectLog sideObjectLog = sideObjectLogPrefab.GetComponent<ERSideObjectLog>();
                            if (sideObjectLog != null)
                            {

                                if (sideObjectLog.roadPresets.Count > 0)
                                {
                                    if (EditorUtility.DisplayDialog("Road Presets", "Road type presets are available in this project. Do you want to import the road types from the project folder?", "yes", "no"))
                                    {
                                        scr.roadTypes.Clear();
                                        RoadPresetsLogUtility.AddAllRoadPresetsFromLog(scr);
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
                        RoadPresetsLogUtility.CheckRoadPresetsLog(scr, ref scr.updateRoadPresetsAlert);
                    }

                    // Sets doSurroundingSurfaces on every ERModularRoad in the scene, not only
                    // those under this network.
                    ERModularRoad[] sceneRoads = FindObjectsOfType(typeof(ERModularRoad)) as ERModularRoad[];
                    foreach (ERModularRoad road in sceneRoads)
                    {
                        road.doSurroundingSurfaces = true;
                    }

                    // This step depends on the log prefab's updateInt, not the network's; if the
                    // prefab is already at 2 it is skipped even when scr.updateInt is 0.
                    if (sideObjectLogPrefab != null)
                    {
                        if (sideObjectLogPrefab.GetComponent<ERSideObjectLog>().updateInt < 2)
                        {
                            ERConnectionsEditor.SetRoadShapeMatchCount(dynamicPrefabNames, customPrefabNames);
                            scr.updateInt = 2;
                            sideObjectLogPrefab.GetComponent<ERSideObjectLog>().updateInt = 2;
                        }
                    }

                    // Upgrade steps run in ascending order, each only while updateInt is below its
                    // threshold, and each raises updateInt. A network at 0 runs the steps for 3, 4
                    // and 5 in turn, while one at 5 reaches only the confirmation step below.
                    if (scr.updateInt < 3)
                    {
                        ERConnectionsEditor.UpdateSideObjectsID(scr);
                        scr.updateInt = 3;
                    }

                    if (scr.updateInt < 4)
                    {
                        ERConnectionsEditor.OCOOQOCOOO();
                        scr.updateInt = 4;
                    }

                    if (scr.updateInt < 5)
                    {
                        ERConnectionsEditor.DoTerrainBackups(scr);
                        scr.updateInt = 5;
                    }

                    // This is the only step that asks first; declining leaves updateInt below 7,
                    // so the prompt returns on the next enable. Both answers clear the selection.
                    if (scr.updateInt < 7)
                    {
                        if (EditorUtility.DisplayDialog("Road Network Upgrade", "Upgrading the Road Network. It is recommended to backup your project first.\n\nWould you like to continue upgrading the road network?", "yes", "no"))
                        {
                            ERConnectionsEditor.OOOCDCOOCD(scr);
                            scr.updateInt = 7;
                            Selection.activeGameObject = null;
                            hs = true;
                        }
                        else
                        {
                            Selection.activeGameObject = null;
                        }
                    }
                }

                // Ensures at least one road type exists; for an existing first type, only missing
                // road or crossing materials are loaded from Resources.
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

                // Both child containers are placed at baseVector, which is lifted by raise when
                // terrainDone is set and is the origin otherwise.
                if (scr.terrainDone)
                    scr.baseVector = new Vector3(0, scr.raise, 0);
                else
                    scr.baseVector = Vector3.zero;

                // Each value is compared before assigning, so transforms that already match are
                // not written. The container is looked up by exact child name.
                Transform child3 = scr.transform.Find("Connection Objects");
                if (child3.position != scr.baseVector) child3.position = scr.baseVector;
                if (child3.eulerAngles != networkRotation) child3.eulerAngles = networkRotation;
                if (child3.localScale != networkScale) child3.localScale = networkScale;

                child3 = scr.transform.Find("Road Objects");
                if (child3.position != scr.baseVector) child3.position = scr.baseVector;
                if (child3.eulerAngles != networkRotation) child3.eulerAngles = networkRotation;
                if (child3.localScale != networkScale) child3.localScale = networkScale;

                // The network root itself is kept at the world origin.
                scr.transform.position = Vector3.zero;

                showRoadSettings = false; ;
                scr.selectedNewRoadType = 0;
                tmpNewRoadUVTiling = 1f;

                // roadScripts holds only the roads GetActiveRoads returns under hideLockedObjects;
                // prefabScripts holds every crossing prefab under the network.
                roadScripts = EREditorUtility.GetActiveRoads(scr.gameObject.GetComponentsInChildren<ERModularRoad>(), scr.hideLockedObjects, null, false);
                prefabScripts = new List<ERCrossingPrefabs>(scr.gameObject.GetComponentsInChildren<ERCrossingPrefabs>());

                foreach (ERModularRoad road in roadScripts)
                {
                    road.sosCleared = false;
                }

                scr.debugFlag = hu = false;

                // Removed again in OnDisable.
                Undo.undoRedoPerformed += this.ERUndoRedoCallback;


                // Rebinds the serialized road and marker for a road that was already selected.
                if (scr.OQODDCQDQQ != null)
                {
                    SetSerializedRoad(scr.OQODDCQDQQ, scr.OCQQOOQCDQ);
                }

                if (scr.showNotifications)
                    EREditorUtility.CheckNotifications(scr);

                // Scans every type in every loaded assembly for one named ERVegetationStudio with
                // a static, parameterless VegetationStudio method that returns a bool.
                foreach (System.Reflection.Assembly a in System.AppDomain.CurrentDomain.GetAssemblies())
                {
                    foreach (Type t in a.GetTypes())
                    {
                        if (t.Name == "ERVegetationStudio")
                        {
                            if (t.GetMethod("VegetationStudio") != null)
                            {
                                //call VegetationStudio method to determine is Vegetation Studio is active
                                scr.vegetationStudio = (bool)t.GetMethod("VegetationStudio").Invoke(null, null);
                                // Only when that call returns true are the three mask and
                                // heightmap methods cached on scr.
                                if (scr.vegetationStudio)
                                {
									scr.crMethod = t.GetMethod("CreateVegetationMaskLine");
									scr.upMethod = t.GetMethod("UpdateVegetationMaskLine");
									scr.hmMethod = t.GetMethod("UpdateHeightmap");
                                }
                                // This break ends only the inner loop; the remaining assemblies
                                // are still scanned.
                                break;
							}
						}
					}
				}

			}
		}

        /// <summary>
        /// Called after every undo or redo; does nothing when the network is missing or locked.
        /// </summary>
        public void ERUndoRedoCallback()
        {

            if (scr == null) return;
            if (scr.lockRoadNetwork) return;

            // If the first selected entry was destroyed, for example by undoing its creation, the
            // whole selection and the selected road are cleared.
            if (scr.selectedObjects.Count > 0)
            {
                if (scr.selectedObjects[0] == null)
                {
                    scr.selectedObjects.Clear();
                    scr.OQODDCQDQQ = null;
                }
            }

            if (scr.selectedObjects.Count > 0)
            {

                foreach (SelectedObject selectedRoad in scr.selectedObjects)
                {
                    if (selectedRoad.roadScr != null)
                    {
                        // Undo can bring back older state, so the object name, shadow mode and
                        // marker list are taken again from the road component's own fields.
                        selectedRoad.roadScr.gameObject.name = selectedRoad.roadScr.roadName;
                        if (selectedRoad.roadScr.gameObject.GetComponent<MeshRenderer>())
                        {
                            selectedRoad.roadScr.gameObject.GetComponent<MeshRenderer>().castShadows = selectedRoad.roadScr.castShadow;
                        }

                        selectedRoad.roadScr.sosCleared = false;

                        // Null markers are removed first, stepping the index back after each
                        // removal, so the end connection below uses the correct marker count.
                        for (int i = 0; i < selectedRoad.roadScr.markersExt.Count; i++)
                        {
                            if (selectedRoad.roadScr.markersExt[i] == null)
                            {
                                selectedRoad.roadScr.markersExt.RemoveAt(i);
                                i--;
                            }

                        }
                        if (selectedRoad.roadScr.endPrefabScript != null)
                        {
                            // Connects the crossing element at endConnectionSegment back to this
                            // road and to its last marker; with five markers left, connectedMarker
                            // becomes 4.
                            selectedRoad.roadScr.endPrefabScript.crossingElements[selectedRoad.roadScr.endConnectionSegment].connectedRoad = selectedRoad.roadScr;
                            selectedRoad.roadScr.endPrefabScript.crossingElements[selectedRoad.roadScr.endConnectionSegment].connectedMarker = selectedRoad.roadScr.markersExt.Count - 1;
                        }

                        // Rebuilds the road and then refreshes the side objects in the scene, once
                        // for each selected road.
                        selectedRoad.roadScr.UpdateRoad(false, false);
                        EREditorUtility.UpdateSideObjectsInScene(scr);
                    }
                    else
                    {
                        // A road with no component clears the selection; the break is needed
                        // because changing the list inside foreach would make the next iteration
                        // throw.
                        scr.selectedObjects.Clear();
                        break;
                    }
                }

                if (scr.OQODDCQDQQ != null)
                {
                    // Clamps the selected marker index to the current list; an index of 6 with
                    // four markers becomes 3, and with no markers it becomes -1.
                    if (scr.OCQQOOQCDQ > scr.OQODDCQDQQ.markersExt.Count - 1)
                    {
                        scr.OCQQOOQCDQ = scr.OQODDCQDQQ.markersExt.Count - 1;
                    }
                    scr.OQODDCQDQQ.sosCleared = false;
                }

                // Rebinds the serialized road and marker so the inspector shows the restored
                // values.
                SetSerializedRoad(scr.OQODDCQDQQ, scr.OCQQOOQCDQ);

            }

            // Both lists are rebuilt, since undo may add or remove roads and crossing prefabs.
            roadScripts = EREditorUtility.GetActiveRoads(scr.gameObject.GetComponentsInChildren<ERModularRoad>(), scr.hideLockedObjects, null, false);
            prefabScripts = new List<ERCrossingPrefabs>(scr.gameObject.GetComponentsInChildren<ERCrossingPrefabs>());

            // A selected crossing object gets its terrain splatmap updated when it carries
            // ERCrossings, and is then rebuilt along with the side objects.
            if (scr.ODCDOCDCCOScript != null)
            {

                if (scr.ODCDOCDCCOScript.GetComponent<ERCrossings>())
                {
                    scr.ODCDOCDCCOScript.GetComponent<ERCrossings>().UpdateTerrainSplatmap(false, true);
                }
                scr.ODCDOCDCCOScript.UpdateObject();
                EREditorUtility.UpdateSideObjectsInScene(scr);
            }

            hr = true;
            // Redraws every scene view so the rebuilt geometry is visible at once.
            SceneView.RepaintAll();

        }


    }


}
