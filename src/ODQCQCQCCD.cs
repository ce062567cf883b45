/*
 * Sets up the inspector for the road network component. OnEnable binds the selected network and
 * allows only one network per scene. It then resets selection state, backs up materials and
 * terrains, runs staged upgrades keyed on updateInt, repairs default road types and holder
 * transforms, and caches the road and crossing lists. ERUndoRedoCallback is hooked to Unity's undo
 * event: after an undo or redo it repairs the selected roads and then rebuilds the same lists.
 * SetSerializedRoad calls SetSerializedMarker, which calls SetSerializedSOMarker, so one call
 * rebuilds the serialized road, marker and side object views held in fields. The two shape-node
 * setters depend on the marker view already bound for the current marker.
 */
using UnityEngine;
using UnityEditor;
using System.Collections.Generic;

namespace EasyRoads3Dv3Editor
{
    // Custom inspector script for the road network class
    public partial class ODQCQCQCCD : Editor
    {

        //Called when an instance of the road network inspector is made
        //Sets links to all variables in the road network script
        public void OnEnable()
        {

            // The cast target is the network component, and every later step reads and writes
            // through scr.
            scr = (EasyRoads3Dv3.ERModularBase)target;

            // Finds every network component in the loaded scenes. With two or more, the user may
            // delete the one being inspected; answering no keeps it and setup continues.
            EasyRoads3Dv3.ERModularBase[] all = (EasyRoads3Dv3.ERModularBase[])FindObjectsOfType(typeof(EasyRoads3Dv3.ERModularBase));
            if (all.Length > 1)
            {
                if (EditorUtility.DisplayDialog("EasyRoads3Dv3 Alert", "Multiple Road Network game objects were detected in the scene. A scene can only have one active Road Network. Do you want to remove this Road Network object?", "yes", "no"))
                {

                    // Selection is cleared before the object is destroyed. The method returns at
                    // once because scr and target no longer refer to a live object.
                    unselect = true;
                    Selection.activeGameObject = null;
                    DestroyImmediate(scr.gameObject);
                    return;
                }
            }

            // Every field bound below depends on target existing, so with no target the selection
            // is simply cleared.
            if (target == null) Selection.activeGameObject = null;
            else
            {

                //Set the m_SerObj variable in the inspector script to get access to the road network properties
                m_SerObj = new SerializedObject(target);
                //new properties have to be initiated with below code
                m_prefab = m_SerObj.FindProperty("cprefab");

                // Each FindProperty path must equal a serialized field name on the network
                // component; a path with no matching field yields a null property here rather than
                // an error.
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

                m_showNotifications = m_SerObj.FindProperty("showNotifications");

                //saved scene toolbar bool to keep sync with SceneView toolbar selection
                tmpToolbarInt = scr.toolbarInt;
                // Both copies start equal: one is read straight from the component field and one
                // through the serialized property.
                tempToolbarInt = m_toolbarInt.intValue;


                // Selection state is reset only while activatedFlag is false. Once the line below
                // sets it true, later enables keep the current road, marker and object selection.
                if (!activatedFlag)
                {
                    scr.OCCQDDCDOD = null;
                    scr.OQQCDOODQD = scr.selectedRoadSOMarker = scr.selectedMarkerNode = -1;
                    scr.selectedMarkerNodes.Clear();
                    scr.selectedMarkerSONodes.Clear();
                    scr.selectedObjects.Clear();
                    scr.OQCOODCOCQScript = null;
                    OQCOODCOCQElement = -1;
                    OCOODDODOQ = -1;
                    ODOOOCQQCO = null;
                }

                // Unlike the block above, these flags and counters are reset on every enable
                // regardless of activatedFlag.
                activatedFlag = true;
                scr.newRoadFlag = false;
                terrainTreeCheck = false;
                OCCCQQQQCQ = false;
                updateTilingFlag = false;
                textureCounter = 0;

                scr.ODDDCOQDCO();

                // Passes the MonoScript asset of this editor class, looked up from the running
                // instance.
                EROperations.OQCQDOOQDO(MonoScript.FromScriptableObject(this));

                // Both arrays start empty on every enable, and they are the arrays later handed to
                // SetRoadShapeMatchCount in the stage 2 upgrade.
                OOOCODCQCC = new string[0];
                OQQDOQCOCC = new string[0];

                //Backup all road materials
                scr.OCOCQQOCDQ();
                // The material arrays are passed by ref, so the called methods may replace the
                // arrays held by the network, not only change their contents.
                EROperations.OOQCQOCDOO(ref scr.roadMaterials);
                EROperations.OOCDCOCODC(ref scr.connectionMaterials);

                List<EasyRoads3Dv3.ERTerrain> terrains = scr.ODODDOCQQD();

                // Get all terrains in the scene and backup the ones that are modified.
                if (terrains.Count != 0)
                {
                    // Backups are requested only when the network returns at least one terrain.
                    OQQCCOQQQO.BackUpTerrains(terrains);
                }

                // Only the first terrain found is used, and its world Y becomes scr.terrainY; for
                // example, a terrain at y = 12 gives terrainY 12.
                Terrain terr = FindObjectOfType(typeof(Terrain)) as Terrain;

                //grab height of first found terrain
                if (terr != null)
                {
                    scr.terrainY = terr.transform.position.y;
                }
                else
                {
                    // The warning is skipped when a mesh surface is assigned, but noTerrain is set
                    // either way.
                    if (scr.meshSurface == null) Debug.LogWarning("No terrain found, EasyRoads3D for standard road networks at least one terrain object is required!");
                    noTerrain = true;
                }

                scr.activeTerrain = null;

                scr.OQCODOCOCC();

                // Default LOD levels are created only when the list is empty, so existing values
                // survive each enable.
                if (scr.LODLevelValues.Count == 0)
                {
                    scr.OCQQDQOCDC();
                }

                bool upgradeDeclined = false;

                //Convert old side objects scriptable object container to side objects folder method and upgrade Road Network to new version
                if (!EditorUtility.IsPersistent(scr.gameObject))
                {

                    // IsPersistent is false for scene objects, so this whole block runs only for a
                    // network placed in a scene. Null side object entries are removed in place,
                    // and j steps back after each removal so the element shifted into slot j is
                    // checked too; for example, [a, null, null, b] loses both nulls.
                    bool removeNull = false;
                    for (int j = 0; j < scr.QOQDQOOQDDQOOQ.Count; j++)
                    {
                        if (scr.QOQDQOOQDDQOOQ[j] == null)
                        {
                            scr.QOQDQOOQDDQOOQ.RemoveAt(j);
                            j--;
                            removeNull = true;
                        }
                    }
                    // If any entry was removed, ODQOOOQCDQ.ODOCOCQOQQ is called on the network
                    // once, after the loop.
                    if (removeNull) ODQOOOQCDQ.ODOCOCQOQQ(scr);

                    // If the log prefab cannot be loaded, ODDCDCQCDO is called and the load is
                    // retried. The result can still be null, and every later use checks for that.
                    GameObject logObj = Resources.Load("ERSideObjectsLog") as GameObject;
                    if (logObj == null)
                    {
                        ODQOOOQCDQ.ODDCDCQCDO();
                        logObj = Resources.Load("ERSideObjectsLog") as GameObject;
                    }
                    // The import prompt is offered only when the network has no side objects and
                    // the alert has not been shown. importSideObjectsAlert is set true whether or
                    // not the log existed or the user agreed, so the question is asked at most
                    // once per network.
                    if (scr.QOQDQOOQDDQOOQ.Count == 0 && !scr.importSideObjectsAlert)
                    {
                        if (logObj != null)
                        {
                            EasyRoads3Dv3.ERSideObjectLog log = logObj.GetComponent<EasyRoads3Dv3.ERSideObjectLog>();
                            if (log != null)
                            {
                                if (log.QOQDQOOQDDQOOQ.Count > 0)
                                {

                                    if (EditorUtility.DisplayDialog("Side Objects", "Currently no side objects are added. Do you want to import the side objects from the project folder?", "yes", "no"))
                                    {
                                        ODQOOOQCDQ.OOQDQCDDCD(scr);

                                    }
                                    else
                                    {
                                        // Declining leaves the list empty and marks
                                        // updateSideObjectsAlert instead.
                                        scr.updateSideObjectsAlert = true;
                                    }
                                }
                            }
                        }
                        scr.importSideObjectsAlert = true;
                    }
                    else
                    {
                        // On later enables the flag is cleared first and passed by ref, so
                        // ODDQDDQOCD alone decides whether it ends up set.
                        scr.updateSideObjectsAlert = false;
                        ODQOOOQCDQ.ODDQDDQOCD(scr, ref scr.updateSideObjectsAlert);
                    }

                    // Road presets follow the same once-only prompt pattern, tracked by
                    // importRoadPresetsAlert.
                    if (!scr.importRoadPresetsAlert)
                    {
                        if (logObj != null)
                        {
                            EasyRoads3Dv3.ERSideObjectLog log = logObj.GetComponent<EasyRoads3Dv3.ERSideObjectLog>();
                            if (log != null)
                            {
                                if (log.roadPresets.Count > 0)
                                {
                                    if (EditorUtility.DisplayDialog("Road Presets", "Road type presets are available in this project. Do you want to import the road types from the project folder?", "yes", "no"))
                                    {
                                        // Accepting replaces the network's road types: the list is
                                        // cleared before every preset from the log is added.
                                        scr.roadTypes.Clear();
                                        OCCCOODDCO.AddAllRoadPresetsFromLog(scr);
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
                        // As with side objects, the flag is reset and CheckRoadPresetsLog may set
                        // it again through the ref argument.
                        scr.updateRoadPresetsAlert = false;
                        OCCCOODDCO.CheckRoadPresetsLog(scr, ref scr.updateRoadPresetsAlert);
                    }

                    EasyRoads3Dv3.ERModularRoad[] allRoads = FindObjectsOfType(typeof(EasyRoads3Dv3.ERModularRoad)) as EasyRoads3Dv3.ERModularRoad[];
                    foreach (EasyRoads3Dv3.ERModularRoad roadScr in allRoads)
                    {
                        // Every road found in the scene gets doSurroundingSurfaces set, including
                        // roads that are not children of this network.
                        roadScr.doSurroundingSurfaces = true;
                    }

                    //Do updates if scene is not a prefab
                    if (logObj != null)
                    {
                        // updateInt holds a stage number that gates one-time upgrades. This step
                        // checks the shared log's stage, not the network's, and assigns 2 to both,
                        // whatever value the network held before.
                        if (logObj.GetComponent<EasyRoads3Dv3.ERSideObjectLog>().updateInt < 2)
                        {
                            OOQDQQCCOO.SetRoadShapeMatchCount(OOOCODCQCC, OQQDOQCOCC);
                            scr.updateInt = 2;
                            logObj.GetComponent<EasyRoads3Dv3.ERSideObjectLog>().updateInt = 2;
                        }
                    }

                    // Each stage runs once and raises updateInt. For example, a network at 4 skips
                    // to the terrain backups, becomes 5, and then reaches the upgrade prompt
                    // below.
                    if (scr.updateInt < 3)
                    {
                        OOQDQQCCOO.UpdateSideObjectsID(scr);
                        scr.updateInt = 3;
                    }

                    if (scr.updateInt < 4)
                    {
                        OOQDQQCCOO.OCDOCQCQQD();
                        scr.updateInt = 4;
                    }

                    if (scr.updateInt < 5)
                    {
                        //add backups to existing terrains
                        OOQDQQCCOO.DoTerrainBackups(scr);
                        scr.updateInt = 5;
                    }

                    if (scr.updateInt < 7)
                    {
                        // This stage needs consent. Yes runs OOCQDCODQO, sets stage 7, and clears
                        // the selection with deselectFlag set. No clears the selection and keeps
                        // the stage below 7, so the prompt returns on the next enable; it also
                        // sets upgradeDeclined, which skips stages 9 and 10 for this enable.
                        if (EditorUtility.DisplayDialog("Road Network Upgrade", "Upgrading the Road Network. It is recommended to backup your project first.\n\nWould you like to continue upgrading the road network?", "yes", "no"))
                        {
                            OOQDQQCCOO.OOCQDCODQO(scr);
                            scr.updateInt = 7;
                            Selection.activeGameObject = null;
                            deselectFlag = true;
                        }
                        else
                        {
                            Selection.activeGameObject = null;
                            upgradeDeclined = true;
                        }
                    }
                }

                // Stages 9 and 10 sit outside the scene-only block, so they also run for a
                // persistent network, unless the stage 7 prompt was declined in this enable. Every
                // road found in the scene has its current shared mesh passed to OOCODCODQD before
                // the stage becomes 9.
                if (!upgradeDeclined && scr.updateInt < 9)
                {

                    EasyRoads3Dv3.ERModularRoad[] allRoads = FindObjectsOfType(typeof(EasyRoads3Dv3.ERModularRoad)) as EasyRoads3Dv3.ERModularRoad[];
                    EasyRoads3Dv3.ERModularBase netScr = FindObjectOfType(typeof(EasyRoads3Dv3.ERModularBase)) as EasyRoads3Dv3.ERModularBase;

                    foreach (EasyRoads3Dv3.ERModularRoad roadScr in allRoads)
                    {
                        Mesh oldRoadMesh = roadScr.GetComponent<MeshFilter>().sharedMesh;
                        roadScr.OOCODCODQD(oldRoadMesh);
                    }

                    scr.updateInt = 9;
                }


                if (!upgradeDeclined && scr.updateInt < 10)
                {
                    // Accepting shows a progress bar at 0, refreshes the crossing prefabs, calls
                    // ODQCDODCDO on the network, sets stage 10 and unlocks the inspector.
                    // Declining deselects, sets lockInspector and asks the user to reselect, which
                    // brings the prompt back.
                    if (EditorUtility.DisplayDialog("Road Network Upgrade", "The selected road network will be upgraded to v3.1.\n\nIt is recommended to backup your project first.\n\nStart the upgrade process now?", "yes", "no"))
                    {
                        EditorUtility.DisplayProgressBar("Refresh Road Network", "Refreshing Connection Prefabs", 0.0f);

                        EasyRoads3Dv3.ERCrossingPrefabs.OQQQQOQCCQ();
                        ODQOOOQCDQ.ODQCDODCDO(scr);

                        scr.updateInt = 10;

                        lockInspector = false;
                    }
                    else
                    {
                        Selection.activeGameObject = null;
                        lockInspector = true;
                        EditorUtility.DisplayDialog("Road Network Upgrade", "Please reselect the road network object to start the upgrade process.", "close");

                    }
                }

                // A network without road types gets one built with ERRoadTypes(1) and the road
                // material from Resources. For an existing first type, only a missing road or
                // connection material is filled in, and the other types are untouched.
                if (scr.roadTypes.Count == 0)
                {
                    scr.roadTypes.Add(new EasyRoads3Dv3.ERRoadTypes(1));
                    scr.roadTypes[0].roadMaterial = Resources.Load("Materials/roads/road material") as Material;
                }
                else
                {
                    //For new roadnetworks, assign materials
                    if (scr.roadTypes[0].roadMaterial == null)
                    {
                        scr.roadTypes[0].roadMaterial = Resources.Load("Materials/roads/road material") as Material;
                    }

                    if (scr.roadTypes[0].connectionMaterial == null)
                    {
                        scr.roadTypes[0].connectionMaterial = Resources.Load("Materials/crossings/crossing material") as Material;
                    }
                }



                // The holder position is the raise height once terrain work is done, so raise 0.5
                // gives (0, 0.5, 0); otherwise it is the origin.
                if (scr.terrainDone) scr.baseVector = new Vector3(0f, scr.raise, 0f);
                else scr.baseVector = Vector3.zero;

                // Both child holders, found by name, get that position plus the rotation and scale
                // held in ODOOQOCDOD and ODDDCCOOOQ. Each value is written only when it differs
                // from the current one.
                Transform prefabHolder = scr.transform.Find("Connection Objects");
                if (prefabHolder.position != scr.baseVector)
                {
                    prefabHolder.position = scr.baseVector;
                }
                if (prefabHolder.eulerAngles != ODOOQOCDOD)
                {
                    prefabHolder.eulerAngles = ODOOQOCDOD;
                }
                if (prefabHolder.localScale != ODDDCCOOOQ)
                {
                    prefabHolder.localScale = ODDDCCOOOQ;
                }

                prefabHolder = scr.transform.Find("Road Objects");
                if (prefabHolder.position != scr.baseVector)
                {
                    prefabHolder.position = scr.baseVector;
                }
                if (prefabHolder.eulerAngles != ODOOQOCDOD)
                {
                    prefabHolder.eulerAngles = ODOOQOCDOD;
                }
                if (prefabHolder.localScale != ODDDCCOOOQ)
                {
                    prefabHolder.localScale = ODDDCCOOOQ;
                }

                // The network root itself is always placed at the world origin.
                scr.transform.position = Vector3.zero;


                OQCOCOODQC = false;
                scr.selectedNewRoadType = 0;
                uvTiling = 1f;

                // roadScripts holds the child roads that GetActiveRoads keeps, given
                // hideLockedObjects. prefabScripts holds every crossing prefab component under the
                // network. The undo callback rebuilds both lists the same way.
                roadScripts = ODQOOOQCDQ.GetActiveRoads(scr.gameObject.GetComponentsInChildren<EasyRoads3Dv3.ERModularRoad>(), scr.hideLockedObjects);
                prefabScripts = new List<EasyRoads3Dv3.ERCrossingPrefabs>(scr.gameObject.GetComponentsInChildren<EasyRoads3Dv3.ERCrossingPrefabs>());

                foreach (EasyRoads3Dv3.ERModularRoad rd in roadScripts)
                {
                    // sosCleared is reset on each listed road; the undo callback resets it again
                    // for the roads it repairs.
                    rd.sosCleared = false;
                }

                scr.debugFlag = false;
                emptyMarkersFlag = false;

                // The handler is added each time OnEnable reaches this line, and it runs after
                // each undo or redo while registered.
                Undo.undoRedoPerformed += ERUndoRedoCallback;

                // If the network still records a road, its serialized road and marker views are
                // rebuilt using the stored marker index.
                if (scr.OCCQDDCDOD != null)
                {
                    SetSerializedRoad(scr.OCCQDDCDOD, scr.OQQCDOODQD);
                }

                if (scr.showNotifications) ODQOOOQCDQ.CheckNotifications(scr);

                //check vegetation studio add-on
                scr.vegetationStudio = false;
                // Searches every loaded assembly for a type named ERVegetationStudio with a
                // VegetationStudio method. Invoke with a null target and no arguments calls it as
                // a static parameterless method, and its result is cast to bool; the three method
                // handles are stored only when it returns true. The break leaves only the inner
                // loop, so the remaining assemblies are still scanned and a later match would
                // overwrite the result.
                foreach (System.Reflection.Assembly assembly in System.AppDomain.CurrentDomain.GetAssemblies())
                {
                    foreach (System.Type type in assembly.GetTypes())
                    {
                        if (type.Name == "ERVegetationStudio")
                        {
                            if (type.GetMethod("VegetationStudio") != null)
                            {
                                scr.vegetationStudio = (bool)type.GetMethod("VegetationStudio").Invoke(null, null);

                                if (scr.vegetationStudio)
                                {
                                    scr.crMethod = type.GetMethod("CreateVegetationMaskLine");
                                    scr.upMethod = type.GetMethod("UpdateVegetationMaskLine");
                                    scr.hmMethod = type.GetMethod("UpdateHeightmap");
                                }

                                break;
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Returns early when there is no network or the network is locked. Otherwise it drops a
        /// stale selection, repairs each selected road, clamps the selected marker index and
        /// rebuilds the serialized views. It then refreshes the cached lists and the stored
        /// crossing script and repaints all scene views.
        /// </summary>
        public void ERUndoRedoCallback()
        {
            if (scr == null) return;
            if (scr.lockRoadNetwork) return;

            if (scr.selectedObjects.Count > 0)
            {
                // Only the first selected entry is tested. If its object was destroyed by the
                // undo, the whole selection and the stored road are cleared.
                if (scr.selectedObjects[0] == null)
                {
                    scr.selectedObjects.Clear();
                    scr.OCCQDDCDOD = null;
                }
            }

            if (scr.selectedObjects.Count > 0)
            {
                foreach (EasyRoads3Dv3.SelectedObject so in scr.selectedObjects)
                {
                    if (so.roadScr != null)
                    {
                        // The game object's name and shadow setting are copied back from the road
                        // component's own fields, which the undo restored.
                        so.roadScr.gameObject.name = so.roadScr.roadName;
                        if (so.roadScr.gameObject.GetComponent<MeshRenderer>())
                        {
                            so.roadScr.gameObject.GetComponent<MeshRenderer>().castShadows = so.roadScr.castShadow;
                        }

                        so.roadScr.sosCleared = false;

                        // Null markers are removed in place with the index stepped back, as in
                        // OnEnable.
                        for (int i = 0; i < so.roadScr.markersExt.Count; i++)
                        {
                            if (so.roadScr.markersExt[i] == null)
                            {
                                so.roadScr.markersExt.RemoveAt(i);
                                i--;
                            }
                        }

                        // The crossing at the road's end is relinked to this road, with its
                        // connected marker set to the last marker index; for example, 5 markers
                        // gives 4.
                        if (so.roadScr.endPrefabScript != null)
                        {
                            so.roadScr.endPrefabScript.crossingElements[so.roadScr.endConnectionSegment].connectedRoad = so.roadScr;
                            so.roadScr.endPrefabScript.crossingElements[so.roadScr.endConnectionSegment].connectedMarker = so.roadScr.markersExt.Count - 1;
                        }

                        // After relinking, the road runs its two update calls, and the side
                        // objects in the scene are updated once per selected road.
                        so.roadScr.OCDCCQCQCD();
                        so.roadScr.OCDQDDOCOO(false, false);

                        ODQOOOQCDQ.UpdateSideObjectsInScene(scr);

                    }
                    else
                    {
                        // An entry without a road clears the whole list. The break is needed
                        // because the foreach enumerator would throw on its next step over a list
                        // changed inside the loop.
                        scr.selectedObjects.Clear();
                        break;
                    }
                }

                if (scr.OCCQDDCDOD != null)
                {
                    // The marker index is clamped to the last valid index, so 6 with 4 markers
                    // becomes 3. With no markers it becomes -1, which SetSerializedRoad treats as
                    // no marker.
                    if (scr.OQQCDOODQD > scr.OCCQDDCDOD.markersExt.Count - 1)
                    {
                        scr.OQQCDOODQD = scr.OCCQDDCDOD.markersExt.Count - 1;
                    }

                    scr.OCCQDDCDOD.sosCleared = false;
                }

                // This runs even when the stored road is null, in which case the serialized road
                // and marker views are cleared.
                SetSerializedRoad(scr.OCCQDDCDOD, scr.OQQCDOODQD);
            }

            roadScripts = ODQOOOQCDQ.GetActiveRoads(scr.gameObject.GetComponentsInChildren<EasyRoads3Dv3.ERModularRoad>(), scr.hideLockedObjects);
            prefabScripts = new List<EasyRoads3Dv3.ERCrossingPrefabs>(scr.gameObject.GetComponentsInChildren<EasyRoads3Dv3.ERCrossingPrefabs>());

            // The stored crossing script is refreshed with OQDQQCQDDQ(false, true) only when it
            // has an ERCrossings component, and then always with OCDDQCQQOO(true).
            if (scr.ODDCQCCQDQScript != null)
            {
                if (scr.ODDCQCCQDQScript.GetComponent<EasyRoads3Dv3.ERCrossings>())
                {
                    scr.ODDCQCCQDQScript.GetComponent<EasyRoads3Dv3.ERCrossings>().OQDQQCQDDQ(false, true);
                }

                scr.ODDCQCCQDQScript.OCDDQCQQOO(true);

                ODQOOOQCDQ.UpdateSideObjectsInScene(scr);

            }

            // ctrlZUndoFlag records that an undo or redo has just been handled.
            ctrlZUndoFlag = true;
            OQCOCOODQC = false;

            SceneView.RepaintAll();
        }

        /// <summary>
        /// Rebuilds the serialized road view and its property handles for roadScr, and, through
        /// SetSerializedMarker, the marker view for index. A null road clears the road and marker
        /// views. An index outside 0 to marker count minus one clears the marker and side object
        /// marker views but still builds the road view.
        /// </summary>
        public void SetSerializedRoad(EasyRoads3Dv3.ERModularRoad roadScr, int index)
        {
            if (roadScr == null)
            {
                m_SerRoad = null;
                m_SerMarker = null;
            }
            else
            {
                if (roadScr.markersExt.Count > index && index >= 0)
                {
                    SetSerializedMarker(roadScr, index);
                }
                else
                {
                    m_SerMarker = null;
                    m_serERSOMarker = null;

                }
                if (roadScr != null)
                {

                    // The network's selected road type index is derived from this road's type
                    // before the road's properties are bound.
                    scr.selectedRoadRoadType = EasyRoads3Dv3.ERRoadTypes.SetRoadType(scr.roadTypes, roadScr.roadType);
                    m_SerRoad = new SerializedObject(roadScr);
                    r_name = m_SerRoad.FindProperty("roadName");
                    r_locked = m_SerRoad.FindProperty("locked");
                    r_roadWidth = m_SerRoad.FindProperty("roadWidth");
                    r_subSegments = m_SerRoad.FindProperty("subSegments");
                    r_faceDistance = m_SerRoad.FindProperty("faceDistance");
                    // The property path is the serialized field name exactly as spelled on the
                    // road component; FindProperty returns null when no field matches.
                    r_angleThreshold = m_SerRoad.FindProperty("angleTreshold");
                    r_followTerrainContours = m_SerRoad.FindProperty("followTerrainContours");
                    r_terrainContoursOffset = m_SerRoad.FindProperty("terrainContoursOffset");
                    r_uvTiling = m_SerRoad.FindProperty("uvTiling");
                    r_flipNormals = m_SerRoad.FindProperty("flipNormals");

                    r_roadMaterial = m_SerRoad.FindProperty("roadMaterial");
                    r_roadMaterials = m_SerRoad.FindProperty("roadMaterials");
                    r_closedTrack = m_SerRoad.FindProperty("closedTrack");
                    r_terrainDeformation = m_SerRoad.FindProperty("terrainDeformation");
                    r_castShadow = m_SerRoad.FindProperty("castShadow");
                    r_splatMapActive = m_SerRoad.FindProperty("splatMapActive");

                    r_splatIndex = m_SerRoad.FindProperty("splatIndex");
                    r_expandLevel = m_SerRoad.FindProperty("expandLevel");
                    r_smoothLevel = m_SerRoad.FindProperty("smoothLevel");
                    r_splatOpacity = m_SerRoad.FindProperty("splatOpacity");

                    r_splinePos = m_SerRoad.FindProperty("splinePos");

                    r_camHeight = m_SerRoad.FindProperty("camHeight");
                    r_fadeInDistance = m_SerRoad.FindProperty("fadeInDistance");
                    r_fadeOutDistance = m_SerRoad.FindProperty("fadeOutDistance");

                    r_selectedSO = m_SerRoad.FindProperty("selectedSO");

                    r_randomnessFlag = m_SerRoad.FindProperty("randomnessFlag");
                    r_randomnessMarkerFlag = m_SerRoad.FindProperty("randomnessMarkerFlag");

                    r_randomYPosition = m_SerRoad.FindProperty("randomYPosition");
                    r_randomMinYPosition = m_SerRoad.FindProperty("randomMinYPosition");
                    r_randomMaxYPosition = m_SerRoad.FindProperty("randomMaxYPosition");
                    r_minRandomYPositionDistance = m_SerRoad.FindProperty("minRandomYPositionDistance");
                    r_maxRandomYPositionDistance = m_SerRoad.FindProperty("maxRandomYPositionDistance");

                    r_randomMinRotation = m_SerRoad.FindProperty("randomMinRotation");
                    r_randomMaxRotation = m_SerRoad.FindProperty("randomMaxRotation");
                    r_minRandomRotationDistance = m_SerRoad.FindProperty("minRandomRotationDistance");
                    r_maxRandomRotationDistance = m_SerRoad.FindProperty("maxRandomRotationDistance");

                    r_uv4Type = m_SerRoad.FindProperty("uv4Type");
                    r_detailDistance = m_SerRoad.FindProperty("detailDistance");

                    r_startDecalCollapsed = m_SerRoad.FindProperty("startDecalCollapsed");
                    r_endDecalCollapsed = m_SerRoad.FindProperty("endDecalCollapsed");

                    r_startDecalID = m_SerRoad.FindProperty("startDecalID");
                    r_endDecalID = m_SerRoad.FindProperty("endDecalID");

                    r_startDecal = m_SerRoad.FindProperty("startDecal");
                    r_endDecal = m_SerRoad.FindProperty("endDecal");
                    r_startDecalPrefabSource = m_SerRoad.FindProperty("startDecalPrefabSource");
                    r_endDecalPrefabSource = m_SerRoad.FindProperty("endDecalPrefabSource");
                }
                else
                {
                    m_SerRoad = null;
                }


            }
        }

        /// <summary>
        /// Binds mk_roadShapeNode to the selected node of mk_roadShape. Only the node index is
        /// range checked, against the live marker's roadShape count. The stored road and marker
        /// index must therefore be valid, and SetSerializedMarker must already have bound
        /// mk_roadShape to the same marker. An out-of-range node leaves the previous binding.
        /// </summary>
        public void SetSerializedMarkerShapeNode()
        {
            if (scr.selectedMarkerNode >= 0 && scr.selectedMarkerNode < scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].roadShape.Count)
            {
                mk_roadShapeNode = mk_roadShape.GetArrayElementAtIndex(scr.selectedMarkerNode);

            }
        }

        /// <summary>
        /// Works like the shape node setter but for the selected side object's node list. The index
        /// is checked against nodeList of soData[selectedSO] on the selected marker, and
        /// mkso_shapeNodes must already hold that list.
        /// </summary>
        public void SetSerializedMarkerSOShapeNode()
        {
            if (scr.selectedMarkerSONode >= 0 && scr.selectedMarkerSONode < scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].soData[scr.OCCQDDCDOD.selectedSO].nodeList.Count)
            {
                mkso_shapeNode = mkso_shapeNodes.GetArrayElementAtIndex(scr.selectedMarkerSONode);

            }
        }

        /// <summary>
        /// Builds a SerializedObject over the marker at index and binds every mk_ property handle
        /// to it. An out-of-range index leaves all handles unchanged; the check is repeated here so
        /// direct callers are guarded too.
        /// </summary>
        public void SetSerializedMarker(EasyRoads3Dv3.ERModularRoad roadScr, int index)
        {
            if (roadScr.markersExt.Count > index && index >= 0)
            {
                m_SerMarker = new SerializedObject(roadScr.markersExt[index]);
                mk_position = m_SerMarker.FindProperty("position");
                mk_rotation = m_SerMarker.FindProperty("rotation");
                mk_rotationCenter = m_SerMarker.FindProperty("rotationCenter");
                mk_controlType = m_SerMarker.FindProperty("controlType");
                mk_splineStrength = m_SerMarker.FindProperty("splineStrength");


                mk_leftIndent = m_SerMarker.FindProperty("leftIndent");
                mk_leftIndentAlignment = m_SerMarker.FindProperty("leftIndentAlignment");
                mk_rightIndent = m_SerMarker.FindProperty("rightIndent");
                mk_rightIndentAlignment = m_SerMarker.FindProperty("rightIndentAlignment");
                mk_leftSurrounding = m_SerMarker.FindProperty("leftSurrounding");
                mk_rightSurrounding = m_SerMarker.FindProperty("rightSurrounding");
                mk_followTerrainContours = m_SerMarker.FindProperty("followTerrainContours");

                mk_bridgeObject = m_SerMarker.FindProperty("bridgeObject");
                mk_bridgeStartLevelDistance = m_SerMarker.FindProperty("bridgeStartLevelDistance");
                mk_bridgeEndLevelDistance = m_SerMarker.FindProperty("bridgeEndLevelDistance");

                mk_attachExit = m_SerMarker.FindProperty("attachExit");
                mk_exitType = m_SerMarker.FindProperty("exitType");
                mk_exitRoadType = m_SerMarker.FindProperty("exitRoadType");
                mk_exitGeometryType = m_SerMarker.FindProperty("exitGeometryType");
                mk_startExitOffset = m_SerMarker.FindProperty("startExitOffset");

                mk_extrusionType = m_SerMarker.FindProperty("extrusionType");
                mk_extrusionDistance = m_SerMarker.FindProperty("extrusionDistance");
                mk_fixedDistance = m_SerMarker.FindProperty("fixedDistance");
                mk_connectionAngle = m_SerMarker.FindProperty("connectionAngle");
                mk_connectionRadius = m_SerMarker.FindProperty("connectionRadius");

                // mk_roadShape is the array that SetSerializedMarkerShapeNode later indexes.
                mk_roadShape = m_SerMarker.FindProperty("roadShape");

                mk_randomnessFlag = m_SerMarker.FindProperty("randomnessFlag");
                mk_randomYPosition = m_SerMarker.FindProperty("randomYPosition");
                mk_randomMinYPosition = m_SerMarker.FindProperty("randomMinYPosition");
                mk_randomMaxYPosition = m_SerMarker.FindProperty("randomMaxYPosition");
                mk_minRandomYPositionDistance = m_SerMarker.FindProperty("minRandomYPositionDistance");
                mk_maxRandomYPositionDistance = m_SerMarker.FindProperty("maxRandomYPositionDistance");

                mk_randomMinRotation = m_SerMarker.FindProperty("randomMinRotation");
                mk_randomMaxRotation = m_SerMarker.FindProperty("randomMaxRotation");
                mk_minRandomRotationDistance = m_SerMarker.FindProperty("minRandomRotationDistance");
                mk_maxRandomRotationDistance = m_SerMarker.FindProperty("maxRandomRotationDistance");

                mk_customColor = m_SerMarker.FindProperty("customColor");

                // The ease-out handles read the roadShapeDistanceMin and roadShapeDistanceMax
                // fields.
                mk_nodesEaseOutMin = m_SerMarker.FindProperty("roadShapeDistanceMin");
                mk_nodesEaseOutMax = m_SerMarker.FindProperty("roadShapeDistanceMax");

                // Called last, so the side object marker view matches the road's selectedSO on the
                // marker just bound.
                SetSerializedSOMarker(roadScr, index, roadScr.selectedSO);
            }
        }
    }
}
