/*
 * Sets up the custom inspector for a road network component and repairs it after undo or redo.
 * OnEnable binds the target, warns about duplicate networks and mismatched terrains, and caches
 * serialized properties. It then loads favourites and materials, offers one-time imports of
 * side-object and road-type presets, and runs numbered upgrade stages keyed on updateInt. Finally
 * it normalises the two child containers, collects the road and connector lists that the static
 * marker-drawing method iterates, and subscribes ERUndoRedoCallback. That callback drops destroyed
 * selections and markers, re-links end connectors, rebuilds the selected roads and refreshes the
 * same lists. Three paths return early and skip all later setup, including the undo subscription:
 * removing a duplicate network, a null target, and declining the stage-7 upgrade.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEditor;
using UnityEditor.Experimental.SceneManagement;
using UnityEditor.SceneManagement;
using UnityEditorInternal;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Rendering;
using EasyRoads3Dv3;
using Random = UnityEngine.Random;
namespace EasyRoads3Dv3Editor
{
    public partial class ODQQCOQDQD : Editor
    {
        public void OnEnable()
        {
            // The target is shared with ERSceneGUI.scr, so scene-GUI code and this inspector work
            // on the same network object.
            scr = ERSceneGUI.scr = (ERModularBase)target;
            scr.forceRoadNetworkSelect = false;

            // Raises the number of asset preview textures Unity keeps cached to 400, so the
            // thumbnails drawn by the inspector stay loaded.
            AssetPreview.SetPreviewTextureCacheSize(400);

            // The static prefab-editor selections are reset to the first entry on every enable, so
            // indexes picked for an earlier selection do not carry over.
            ERPrefabEditor.selectedRoadType = 0;
            ERPrefabEditor.selectedRoadTypeSidewalk = 0;
            ERPrefabEditor.selectedMaterial = 0;
            ERPrefabEditor.selectedConnectionMaterial = 0;

            // The count includes this network. With two or more, answering "yes" deselects and
            // destroys this object and returns before any setup. Answering "no" continues with the
            // duplicates still in the scene.
            ERModularBase[] roadNetworks = (ERModularBase[])FindObjectsOfType(typeof(ERModularBase));
            if (roadNetworks.Length > 1)
            {
                if (EditorUtility.DisplayDialog("EasyRoads3Dv3 Alert", "Multiple Road Network game objects were detected in the scene. " +
                    "A scene can only have one active Road Network. Do you want to remove this Road Network object?", "yes", "no"))
                {
                    unselect = true;
                    Selection.activeGameObject = null;
                    DestroyImmediate(scr.gameObject);
                    return;
                }
            }

            // Stops before building a SerializedObject, which needs a live target. Deselecting
            // closes this inspector.
            if (target == null)
            {
                Selection.activeGameObject = null;
                return;
            }
            // Each FindProperty call looks up a serialized field of the target by its exact name.
            // A name that does not exist on the component yields null for that property handle.
            m_SerObj = new SerializedObject(target);
        	ᙃ = m_SerObj.FindProperty("cprefab"); 
        	ᙄ = m_SerObj.FindProperty("handleSelection");
        	m_toolbarInt = m_SerObj.FindProperty("toolbarInt");
        	ᙅ = m_SerObj.FindProperty("roadToolbarInt");
        	at = m_SerObj.FindProperty("terrainDone"); 
        	au = m_SerObj.FindProperty("baseVector");
        	av = m_SerObj.FindProperty("isInBuildMode"); 
        	aw = m_SerObj.FindProperty("doHeightmap");
        	ax = m_SerObj.FindProperty("doTrees");
        	ay = m_SerObj.FindProperty("soTrees");
        	BAAAA = m_SerObj.FindProperty("doDetail");
        	CAAA0 = m_SerObj.FindProperty("doTangents");
        	az = m_SerObj.FindProperty("doLightmapUVs");
        	ba = m_SerObj.FindProperty("doLODGroups");
        	bc = m_SerObj.FindProperty("doSplatmaps");
        	bb = m_SerObj.FindProperty("raise");
        	bd = m_SerObj.FindProperty("dirtyBool");
        	be = m_SerObj.FindProperty("dirtyOnSceneBool");
        	bf = m_SerObj.FindProperty("roadUpdated");
            bg = m_SerObj.FindProperty("roadOptions");
            bh = m_SerObj.FindProperty("markerOptions");
            bi = m_SerObj.FindProperty("markerSOOptions");
            B0AAA = m_SerObj.FindProperty("roadTerrainOptions");
            C0AA0 = m_SerObj.FindProperty("camFlyOver");
            bm = m_SerObj.FindProperty("newRoadFlag");
            bj = m_SerObj.FindProperty("showRoadSideObjects");
            bk = m_SerObj.FindProperty("sidewalkOptions");
        	bn = m_SerObj.FindProperty("waypointDistance");
        	bo = m_SerObj.FindProperty("selectedMaterial");
        	bp = m_SerObj.FindProperty("selectedRoadsOnly");
        	bq = m_SerObj.FindProperty("selectedRoadRoadType");
        	m_soCategoryInt = m_SerObj.FindProperty("soCategoryInt");
        	bs = m_SerObj.FindProperty("showNotifications");

        	// Snapshots of the toolbar index, one from the component field and one from the
        	// freshly created serialized property, taken before any GUI changes them.
        	tmpToolbarInt = scr.toolbarInt;
        	tempToolbarInt = m_toolbarInt.intValue;

            // Runs only while activatedFlag is false, that is, on the first enable of this editor.
            // It clears the current road, every selection index (-1 means none) and the selection
            // lists. Later enables keep the existing selection.
            if (!activatedFlag)
            {
                scr.OOCCOCQODO = null;
                scr.selectedExitRoad = scr.OODOQODCCO = scr.selectedMarkerNode = scr.selectedRoadSOMarker = soSectionListIndex = -1;
                scr.selectedMarkerNodes.Clear();
                scr.selectedMarkerSONodes.Clear();
                scr.selectedObjects.Clear();
                scr.OCQDCOCDODScript = null;
                OCQDCOCDODElement = -1;
                OODCCDOQDD = -1;
                OQQCDQDDCO = null;
            }
            activatedFlag = true;


        	// Per-session interaction flags and counters always start cleared, whether or not this
        	// is the first enable.
        	scr.newRoadFlag = false;
        	terrainTreeCheck = false;
        	ODQODCQODO = false;
        	scrollWheel = false;
        	sceneViewPanning = false;
        	jy = false;
        	textureCounter = 0;

        	scr.OOOOCOCCQC();

            EROperations.ODQQQOCCQQ(MonoScript.FromScriptableObject(this));

            #region CreateFavList
            // Both name arrays start empty and are filled through ref by OQDODOQOOC, which also
            // fills the matching prefab list. Its return value becomes the favourite index.
            OCDQCOQDDD = new string[0];
            OCOOCCODCD = new string[0];
            dynamicFavIndex = EROperations.OQDODOQOOC(scr.dynamicFavList, ref OCDQCOQDDD, ref dynamicPrefabs, true);
            customFavIndex = EROperations.OQDODOQOOC(scr.customFavList, ref OCOOCCODCD, ref customPrefabs, true);
            #endregion

            scr.OQODOQDQCQ();

            #region LoadMaterials
            EROperations.OCDQOCODCO(ref scr.roadMaterials);
            EROperations.OCCOQCODOQ(ref scr.connectionMaterials);
            #endregion

            // On a first enable the current road was just nulled above, so nothing happens. On
            // later enables, a kept road with one marker or none is destroyed.
            if (scr.OOCCOCQODO != null && scr.OOCCOCQODO.markersExt.Count <= 1) DestroyImmediate(scr.OOCCOCQODO.gameObject);

            #region CheckTerrains
            bool resolutions = false;
            // OCCQDDOCDC sets resolutions through ref. The dialog text below ties a true value to
            // terrain tiles whose heightmap resolutions differ. Backups are only made when at
            // least one terrain script is returned.
            List<ERTerrain> terrainScripts = scr.OCCQDDOCDC(ref resolutions);
            if (terrainScripts.Count != 0)
            {
                OCCDOQOOOQ.BackUpTerrains(terrainScripts);
            }

            // Shown at most once while terrainAlertFlagSingle stays set. It never shows again once
            // ignoreTerrainAlerts is set, because DisplayDialog returns true for its first button,
            // "do not show again".
            if (resolutions && !terrainAlertFlagSingle && !scr.ignoreTerrainAlerts)
            {
                if (EditorUtility.DisplayDialog("EasyRoads3Dv3 Terrain Alert", "The current terrain tiles in the scene have different heightmap" +
                    " resolutions\n\nIn order to guarantee the best possible results when adjusting the terrain tiles to the road" +
                    " network shape, the specifications of the terrain with the lowest resolution will be used\n\nOptionally" +
                    " lower terrain tiles can be ignored if they are not affected by the road network. Select the specific terrain tile and" +
                    " in the Inspector toggle on 'Ignore' In the EasyRoads3Dv3 component attached to the terrain",
                    "do not show again", "close"))
                {
                    scr.ignoreTerrainAlerts = true;
                }

                terrainAlertFlagSingle = true;
            }

            // The type pattern also rejects a null result. multipleTerrainsWarning is kept on the
            // component, so this dialog appears only once for a given network.
            if (FindObjectsOfType(typeof(Terrain)) is Terrain[] terrains)
            {
                if (terrains.Length > 1)
                {
                    if (scr.multipleTerrainsWarning == false)
                    {
                        scr.multipleTerrainsWarning = true;
                        EditorUtility.DisplayDialog("Terrain Objects", "Multiple Unity Terrain Objects were found in this scene.\n\n" +
                            "The free version uses Terrain.activeTerrain and does not fully support multiple terrain objects. The Pro version does fully support multiple terrain tiles", "close");
                    }
                }
            }
            #endregion

            #region TerrainsDefined
            int roadUpdatesNum = 0;
            // terrainY comes from the first terrain found. The marker-moving code later uses it as
            // a floor for marker heights. Without a terrain it stays at its stored value and
            // noTerrain is set.
            Terrain terrain = FindObjectOfType(typeof(Terrain)) as Terrain;
            if (terrain != null) scr.terrainY = terrain.transform.position.y;
            else
            {
                if (scr.meshSurface == null) Debug.LogWarning("EasyRoads3D: No terrain found, for standard road networks at least one terrain object is required");
                noTerrain = true;
            }

            scr.activeTerrain = null;
            scr.ODQCCOQCDQ();

            #endregion

            #region CheckLODs
            // LOD levels are only generated for an empty list, so values that already exist are
            // kept.
            if (scr.LODLevelValues.Count == 0) scr.OQDDCDCCQD();
            #endregion

            // IsPersistent is true for objects stored as assets on disk. Presets, imports and
            // upgrade stages 2–7 therefore only run for scene instances.
            if (!EditorUtility.IsPersistent(scr.gameObject))
            {
                bool pass = false;
                // Removes null entries in place. Stepping t back re-checks the element that moved
                // into the freed slot. Any removal triggers OQCOQQDCOO afterwards.
                for (int t = 0; t < scr.QOQDQOOQDDQOOQ.Count; t++)
                {
                    if (scr.QOQDQOOQDDQOOQ[t] == null)
                    {
                        scr.QOQDQOOQDDQOOQ.RemoveAt(t);
                        t--;
                        pass = true;
                    }
                }
                if (pass) OQDDDQQCCO.OQCOQQDCOO(scr);

                // If the resource is missing, OCDQQQOCOQ is called and the load retried. It can
                // still be null, and every later use checks for that.
                GameObject sideObjectLog = Resources.Load("ERSideObjectsLog") as GameObject;
                if (sideObjectLog == null)
                {
                    OQDDDQQCCO.OCDQQQOCOQ();
                    sideObjectLog = Resources.Load("ERSideObjectsLog") as GameObject;
                }

                // An open prefab stage means prefab editing mode. Both preset-import prompts and
                // the preset check at the end of this block are suppressed there.
                bool isPrefabMode = false;
                PrefabStage stage = PrefabStageUtility.GetCurrentPrefabStage();
                if (stage != null)
                {
                    isPrefabMode = true;
                }

                // The import offer only comes up for a network with no side objects whose
                // importSideObjectsAlert is unset. That flag is set whatever the answer, so the
                // offer appears once. Declining sets updateSideObjectsAlert. Otherwise that flag
                // is cleared and recomputed through ref by ODQQCCQOOO.
                if (scr.QOQDQOOQDDQOOQ.Count == 0 && !scr.importSideObjectsAlert && !isPrefabMode)
                {
                    if (sideObjectLog != null)
                    {
                        ERSideObjectLog log = sideObjectLog.GetComponent<ERSideObjectLog>();
                        if (log != null)
                        {
                            if (log.QOQDQOOQDDQOOQ.Count > 0)
                            {
                                if (EditorUtility.DisplayDialog("EasyRoads3Dv3", "Side object presets are available in this project. Do you want to import the side objects from the project folder?", "yes", "no")) OQDDDQQCCO.OOCCQDDCDO(scr);
                                else scr.updateSideObjectsAlert = true;
                            }
                        }
                    }
                    scr.importSideObjectsAlert = true;
                }
                else
                {
                    scr.updateSideObjectsAlert = false;
                    OQDDDQQCCO.ODQQCCQOOO(scr, ref scr.updateSideObjectsAlert);
                }

                // Same once-only pattern for road-type presets. Accepting replaces the network's
                // road types entirely: the list is cleared before every preset from the log is
                // added. checkPresets is reset here so OQDOOQDCQQ runs below.
                if (!scr.importRoadPresetsAlert && !isPrefabMode)
                {
                    ERModularBase.checkPresets = false;
                    if (sideObjectLog != null)
                    {
                        ERSideObjectLog log = sideObjectLog.GetComponent<ERSideObjectLog>();
                        if (log != null)
                        {
                            if (log.roadPresets.Count > 0)
                            {
                                if (EditorUtility.DisplayDialog("EasyRoads3Dv3", "Road type presets are available in this project. Do you want to import the road types from the project folder?", "yes", "no"))
                                {
                                    scr.roadTypes.Clear();
                                    OQCOQQQODD.AddAllRoadPresetsFromLog(scr);
                                }
                                else scr.updateRoadPresetsAlert = true;
                            }
                        }
                    }
                    scr.importRoadPresetsAlert = true;
                }
                else
                {
                    scr.updateRoadPresetsAlert = false;
                    OQCOQQQODD.CheckRoadPresetsLog(scr, ref scr.updateRoadPresetsAlert);
                }

                // checkPresets is static, so OQDOOQDCQQ runs at most once until something resets
                // the flag. It never runs in play mode, while entering play mode, or in prefab
                // mode.
                if (!isPrefabMode && !EditorApplication.isPlaying && !EditorApplication.isPlayingOrWillChangePlaymode)
                {
                    if (!ERModularBase.checkPresets) OQCOQQQODD.OQDOOQDCQQ(scr);
                    ERModularBase.checkPresets = true;
                }

                // roadUpdatesNum records how many roads exist, which decides later whether the
                // stage-10 upgrade has to ask first. Every road is flagged doSurroundingSurfaces.
                if (FindObjectsOfType(typeof(ERModularRoad)) is ERModularRoad[] roads)
                {
                    roadUpdatesNum = roads.Length;

                    foreach (ERModularRoad road in roads)
                        road.doSurroundingSurfaces = true;
                }

                // Upgrade stages are gated by a counter. Each runs only while the counter is below
                // its number and then raises it, so stages run once and in order. A network at 0
                // runs stages 3, 4 and 5 in one enable. Stage 2 is gated by the log asset's
                // counter, not the network's.
                if (sideObjectLog != null)
                {
                    if (sideObjectLog.GetComponent<ERSideObjectLog>().updateInt < 2)
                    {
                        OQDQQQCDOD.SetRoadShapeMatchCount(OCDQCOQDDD, OCOOCCODCD);
                        scr.updateInt = 2;
                        sideObjectLog.GetComponent<ERSideObjectLog>().updateInt = 2;
                    }
                }

                if (scr.updateInt < 3)
                {
                    OQDQQQCDOD.UpdateSideObjectsID(scr);
                    scr.updateInt = 3;
                }

                if (scr.updateInt < 4)
                {
                    OQDQQQCDOD.ODDDDQQQQC();
                    scr.updateInt = 4;
                }

                if (scr.updateInt < 5)
                {
                    OQDQQQCDOD.DoTerrainBackups(scr);
                    scr.updateInt = 5;
                }

                // Stage 7 needs consent. Declining deselects and returns, which skips the rest of
                // setup. The counter stays below 7, so the prompt returns on the next selection.
                if (scr.updateInt < 7)
                {
                    if (EditorUtility.DisplayDialog("Road Network Upgrade", "Upgrading the Road Network. It is recommended to backup your project first.\n\n" +
                   "Would you like to continue upgrading the road network?", "yes", "no"))
                    {
                        OQDQQQCDOD.OOOQQOQQQQ(scr);
                        scr.updateInt = 7;
                        Selection.activeGameObject = null;
                        B70AA = true;
                    }
                    else
                    {
                        Selection.activeGameObject = null;
                        return;
                    }
                }

                // Outside prefab mode, a missing favOffFreeTexture makes all three favourite icons
                // be copied from the "ER Road Network" resource prefab, when that prefab and its
                // component exist.
                if (!isPrefabMode)
                {
                    if (scr.favOffFreeTexture == null)
                    {
                        GameObject roadNetworkResource = Resources.Load("ER Road Network") as GameObject;
                        if (roadNetworkResource != null)
                        {
                            ERModularBase resourceScr = roadNetworkResource.GetComponent<ERModularBase>();
                            if (resourceScr != null)
                            {
                                scr.favOffTexture = resourceScr.favOffTexture;
                                scr.favOffFreeTexture = resourceScr.favOffFreeTexture;
                                scr.favOnTexture = resourceScr.favOnTexture;
                            }
                        }
                    }
                }
            }

            #region UpdateVersion

            // Stage 9 also runs for persistent objects. Every road in the scene passes its
            // MeshFilter's shared mesh to OQOCCQQQQQ.
            if (scr.updateInt < 9)
            {
                ERModularRoad[] roadSegs = FindObjectsOfType(typeof(ERModularRoad)) as ERModularRoad[];
                ERModularBase scr1 = FindObjectOfType(typeof(ERModularBase)) as ERModularBase;
                foreach (ERModularRoad tempScr in roadSegs)
                {
                    Mesh mesh = tempScr.GetComponent<MeshFilter>().sharedMesh;
                    tempScr.OQOCCQQQQQ(mesh);
                }
                scr.updateInt = 9;
            }
            // Stage 10 asks first only when roads or crossing prefabs exist. roadUpdatesNum is
            // only counted for scene instances, so it is 0 for a persistent object. Declining
            // locks the inspector and leaves the counter below 10, so the prompt repeats. With
            // nothing to upgrade, the refresh runs without asking.
            if (scr.updateInt < 10)
            {
                ERCrossingPrefabs[] crossScr = FindObjectsOfType(typeof(ERCrossingPrefabs)) as ERCrossingPrefabs[];
                if (roadUpdatesNum != 0 || crossScr.Length != 0)
                {
                    if (EditorUtility.DisplayDialog("Road Network Upgrade", "The selected road network will be upgraded to v3.1.\n\n" +
                        "It is recommended to backup your project first.\n\n" +
                        "Start the upgrade process now?", "yes", "no"))
                    {
                        EditorUtility.DisplayProgressBar("Refresh Road Network", "Refreshing Connection Prefabs", 0);
                        ERCrossingPrefabs.OODOOCQOQO();
                        OQDDDQQCCO.OQDQCOCCOQ(scr);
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
                else
                {
                    EditorUtility.DisplayProgressBar("Refresh Road Network", "Refreshing Connection Prefabs", 0);
                    ERCrossingPrefabs.OODOOCQOQO();
                    OQDDDQQCCO.OQDQCOCCOQ(scr);
                    scr.updateInt = 10;
                    lockInspector = false;
                }
            }
            #endregion


            // Guarantees at least one road type. An empty list gets a new entry with the default
            // road material. An existing first entry only has its null road or connection material
            // filled from Resources.
            if (scr.roadTypes.Count == 0)
            {
                scr.roadTypes.Add(new ERRoadTypes(1));
                scr.roadTypes[0].roadMaterial = (Material)Resources.Load("Materials/roads/road material");
            }
            else
            {
                if (scr.roadTypes[0].roadMaterial == null)
                    scr.roadTypes[0].roadMaterial = (Material)Resources.Load("Materials/roads/road material");
                if (scr.roadTypes[0].connectionMaterial == null)
                    scr.roadTypes[0].connectionMaterial = (Material)Resources.Load("Materials/crossings/crossing material");
            }

            // Example: with terrainDone and raise = 0.05, baseVector is (0, 0.05, 0). Otherwise it
            // is zero. Both child containers below are moved to it.
            if (scr.terrainDone) scr.baseVector = new Vector3(0, scr.raise, 0);
            else scr.baseVector = Vector3.zero;

    		// Both named child containers get an ERRoadNetworkObject component if missing. Each is
    		// set to baseVector, rotation ODQCCQCOCD and scale OOQOOQQCDO, and a value is written
    		// only when it differs.
    		Transform connectionObject = scr.transform.Find("Connection Objects");
    		if(connectionObject.GetComponent<ERRoadNetworkObject>() == null) connectionObject.gameObject.AddComponent<ERRoadNetworkObject>();
    		if(connectionObject.position != scr.baseVector) connectionObject.position = scr.baseVector;
    		if(connectionObject.eulerAngles != ODQCCQCOCD) connectionObject.eulerAngles = ODQCCQCOCD;
            if (connectionObject.localScale != OOQOOQQCDO) connectionObject.localScale = OOQOOQQCDO;
    		
    		connectionObject = scr.transform.Find("Road Objects");
    		if(connectionObject.GetComponent<ERRoadNetworkObject>() == null) connectionObject.gameObject.AddComponent<ERRoadNetworkObject>();
    		if(connectionObject.position != scr.baseVector) connectionObject.position = scr.baseVector;
    		if(connectionObject.eulerAngles != ODQCCQCOCD) connectionObject.eulerAngles = ODQCCQCOCD;
            if (connectionObject.localScale != OOQOOQQCDO) connectionObject.localScale = OOQOOQQCDO;

            // With the root at the origin, the children's world positions equal baseVector.
            scr.transform.position = Vector3.zero;

            OCQODCODDO = false;
            scr.selectedNewRoadType = 0;
            jw = 1;




            // roadScripts holds this network's roads filtered by GetActiveRoads with
            // hideLockedObjects. prefabScripts holds this network's connectors plus snap
            // connectors whose root is a different object. ODCCODQDCD iterates roadScripts.
            roadScripts = OQDDDQQCCO.GetActiveRoads(scr.gameObject.GetComponentsInChildren<ERModularRoad>(), scr.hideLockedObjects, null, false);
            prefabScripts = new List<ERCrossingPrefabs>(scr.gameObject.GetComponentsInChildren<ERCrossingPrefabs>());
            ERCrossingPrefabs[] snaps = FindObjectsOfType(typeof(ERCrossingPrefabs)) as ERCrossingPrefabs[];
            foreach (ERCrossingPrefabs prefab in snaps)
            {
                if (prefab.isSnapConnector == false || prefab.transform.root == scr.transform) continue;
                prefabScripts.Add(prefab);
            }

            foreach (ERModularRoad road in roadScripts) road.sosCleared = false;

            ERRoadTypes.OOQCOOCCDQ(scr);

            scr.debugFlag = false;
            lk = false;


            // Unity invokes ERUndoRedoCallback after every undo or redo. Each enable that reaches
            // this line adds the handler.
            UnityEditor.Undo.undoRedoPerformed += this.ERUndoRedoCallback;
            // When a current road survived the checks above, its serialized state is rebound
            // together with the current marker index OODOQODCCO.
            if (scr.OOCCOCQODO != null)
            {
                SetSerializedRoad(scr.OOCCOCQODO, scr.OODOQODCCO);
            }

        	// Notifications are checked at most once while lf stays true, and only when
        	// showNotifications is on.
        	if(scr.showNotifications && lf == false) OQDDDQQCCO.CheckNotifications(scr);
            lf = true;

            if (!ERModularBase.AssembliesSet) scr.OQDQDOCOOD();

            ERSideWalk.RefreshSidewalks(scr.sidewalks);
            ERSideWalk.RefreshSidewalks(scr.sidewalks);

            ERPrefabEditor.SetTags();
        }

        /// <summary>
        /// Runs after Unity restores objects on undo or redo. It does nothing without a network or
        /// when the network is locked.
        /// </summary>
        public void ERUndoRedoCallback()
        {
            if (scr == null) return;
            if (scr.lockRoadNetwork) return;

            // Unity reports a destroyed object as null. If the first selected entry was removed by
            // the undo, the whole selection, the current road and the section index are cleared.
            if (scr.selectedObjects.Count > 0)
            {
                if (scr.selectedObjects[0] == null)
                {
                    scr.selectedObjects.Clear();
                    scr.OOCCOCQODO = null;
                    soSectionListIndex = -1;
                }
            }

            if (scr.selectedObjects.Count > 0)
            {
                foreach (SelectedObject selected in scr.selectedObjects)
                {
                    // The road's stored name and castShadow setting are pushed back onto its
                    // GameObject and MeshRenderer, so both match the restored field values.
                    if (selected.roadScr != null)
                    {
                        selected.roadScr.gameObject.name = selected.roadScr.roadName;
                        if (selected.roadScr.gameObject.GetComponent<MeshRenderer>())
                        {
                            if (selected.roadScr.castShadow)
                                selected.roadScr.gameObject.GetComponent<MeshRenderer>().shadowCastingMode = ShadowCastingMode.On;
                            else
                                selected.roadScr.gameObject.GetComponent<MeshRenderer>().shadowCastingMode = ShadowCastingMode.Off;
                        }

                        selected.roadScr.sosCleared = false;

                        // Markers destroyed by the undo are removed in place. Stepping r back
                        // re-checks the element that moved into the freed slot.
                        for (int r = 0; r < selected.roadScr.markersExt.Count; r++)
                        {
                            if (selected.roadScr.markersExt[r] == null)
                            {
                                selected.roadScr.markersExt.RemoveAt(r);
                                r--;
                            }
                        }

                        // Re-links the end connector's profile to this road and its last marker.
                        // Example: a road with 6 markers gets connectedMarker 5. Start connections
                        // are not re-linked here.
                        if (selected.roadScr.endPrefabScript != null)
                        {
                            selected.roadScr.endPrefabScript.crossingElements[selected.roadScr.endConnectionSegment].connectedRoad = selected.roadScr;
                            selected.roadScr.endPrefabScript.crossingElements[selected.roadScr.endConnectionSegment].connectedMarker = selected.roadScr.markersExt.Count - 1;
                        }

                        selected.roadScr.OQOOCCOQDC();

                        selected.roadScr.OOCDQDQQDO(false, false);
                        OQDDDQQCCO.UpdateSideObjectsInScene(scr);
                    }
                    else
                    {
                        scr.selectedObjects.Clear();
                        break;
                    }
                }

                // Clamps the current marker index to the last valid marker. Example: index 7 on a
                // road with 5 markers becomes 4, and an empty road gives -1.
                if (scr.OOCCOCQODO != null)
                {
                    if (scr.OODOQODCCO > scr.OOCCOCQODO.markersExt.Count - 1)
                    {
                        scr.OODOQODCCO = scr.OOCCOCQODO.markersExt.Count - 1;
                    }
                    scr.OOCCOCQODO.sosCleared = false;
                }
                SetSerializedRoad(scr.OOCCOCQODO, scr.OODOQODCCO);
            }

            // The lists are rebuilt from this network's children only. Unlike OnEnable, snap
            // connectors under other roots are not added.
            roadScripts = OQDDDQQCCO.GetActiveRoads(scr.gameObject.GetComponentsInChildren<ERModularRoad>(), scr.hideLockedObjects, null, false);
            prefabScripts = new List<ERCrossingPrefabs>(scr.gameObject.GetComponentsInChildren<ERCrossingPrefabs>());

            // The current connector is refreshed. A non-flex connector with an ERCrossings
            // component first calls OOOCOCDDOO(false, true). Every connector then calls
            // OCCODCCQOO(true, null), and side objects are updated.
            if (scr.OQDOODDQCQScript != null)
            {
                if (scr.OQDOODDQCQScript.isFlexConnector == false)
                    if (scr.OQDOODDQCQScript.GetComponent<ERCrossings>())
                        scr.OQDOODDQCQScript.GetComponent<ERCrossings>().OOOCOCDDOO(false, true);
                scr.OQDOODDQCQScript.OCCODCCQOO(true, null);

                OQDDDQQCCO.UpdateSideObjectsInScene(scr);
            }

            li = true;
            OCQODCODDO = false;

            // Redraws every scene view so the marker handles reflect the restored state.
            SceneView.RepaintAll();
        }

    }
}
