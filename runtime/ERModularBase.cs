using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace EasyRoads3Dv3
{
    // The road network object ("Road Network"): holds the road types, side objects, settings and the
    // editing state of the network inspector. Roads live under "Road Objects", connection prefabs under
    // "Connection Objects".
    public class ERModularBase : MonoBehaviour
    {
        // inspector state
        public int toolbarInt;
        public int roadToolbarInt;
        public int handleSelection;
        public int positionHandleSelection;
        public int updateInt = 7;
        public GameObject cprefab;
        public bool roadOptions = true;
        public bool markerOptions = true;
        public bool markerSOOptions;
        public bool roadTerrainOptions;
        public bool camFlyOver;
        public bool showRoadSideObjects = true;
        public float waypointDistance = 5f;
        public bool showNotifications = true;
        public bool dirtyBool;
        public bool dirtyOnSceneBool;
        public bool roadUpdated;
        public bool newRoadFlag;
        public bool lockRoadNetwork;
        public bool debugFlag;
        public bool kmlFlag;
        public bool osmFlag;

        // selection (this version's names: OQODDCQDQQ = selected road, OCQQOOQCDQ = selected marker)
        public ERModularRoad OQODDCQDQQ;
        public int OCQQOOQCDQ = -1;
        public int selectedMarkerNode = -1;
        public int selectedMarkerSONode = -1;
        public int selectedRoadSOMarker = -1;
        public List<int> selectedMarkerNodes = new List<int>();
        public List<int> selectedMarkerSONodes = new List<int>();
        public List<SelectedObject> selectedObjects = new List<SelectedObject>();
        public GameObject OQDODCQDOO;
        public ERCrossingPrefabs OQDODCQDOOScript;
        public ERCrossingPrefabs ODCDOCDCCOScript;
        public int selectedNewRoadType;
        public int selectedRoadType;
        public int selectedRoadTypeSidewalk;
        public int selectedRoadRoadType;
        public bool selectedRoadsOnly;

        // build / terrain state
        public bool terrainDone;
        public bool isInBuildMode;
        public Vector3 baseVector = Vector3.zero;
        public float raise;
        public float terrainY;
        public bool doHeightmap = true;
        public bool doTrees = true;
        public bool soTrees = true;
        public bool doDetail = true;
        public bool doTangents;
        public bool doLightmapUVs;
        public bool doLODGroups;
        public bool doSplatmaps;
        public float treeDistance = 1f;
        public float detailDistance = 1f;
        public float minIndent = 1f;
        public float minSurrounding = 5f;
        public float terrainMinIndent = 1f;
        public float preserveTerrainFloat = 0.5f;
        public float heightRatio = 1f;
        public bool enableBackWithoutRestore;
        public bool buildSOinEditMode = true;
        public bool displayCriticalPoints;
        public Terrain activeTerrain;
        public Terrain sourceTerrain;
        public List<Terrain> terrainObjects = new List<Terrain>();
        public int selectedTerrain;
        public string[] terrainSplatTextures = new string[0];
        public Material targetMaterial;
        public GameObject meshSurface;
        public MeshCollider meshTerrainCollider;
        public List<Vector3> terrainHits = new List<Vector3>();
        public List<GameObject> soSplatmapObjects = new List<GameObject>();
        public List<GameObject> surfaceObjects = new List<GameObject>();
        public bool progressFlag;
        public float progressStatus;
        public float progressMax = 1f;
        public int progressTerrain;
        public float terrainSmoothSurroundingDistance = 5f;
        public string assetsFolderID = "";
        public string[] terrainNames = new string[0];
        public float terrainSmoothIndentDistance = 2f;
        public int indentSmoothStep;
        public int surroundingSmoothStep;
        public List<GameObject> soDeformationObjects = new List<GameObject>();
        public bool newSplatMapRestoreCode;

        // roads, types and materials
        public List<ERRoadTypes> roadTypes = new List<ERRoadTypes>();
        public string[] roadMaterials = new string[0];
        public string[] connectionMaterials = new string[0];
        public int selectedMaterial;
        public int selectedRoadMaterial;
        public int selectedConnectionMaterial;
        public List<ERMaterial> materials = new List<ERMaterial>();
        public Material roadMaterial;
        public Material crossingMaterial;
        public Material sidewalkMaterial;
        public Material roundAboutMaterial;
        public Material roundAboutRoadMaterial;
        public Material roundAboutConnectionMaterial;
        public List<ERSideWalk> sidewalks = new List<ERSideWalk>();
        public List<SidewalkPresetClass> sidewalkPresets = new List<SidewalkPresetClass>();
        public List<ERModularRoad> RoadObjectsSoUpdates = new List<ERModularRoad>();
        public Transform roadObjectsParent;
        public float minRoadWidth = 0.5f;
        public float maxRoadWidth = 50f;
        public float minCornerRadius = 0f;
        public float maxCornerRadius = 50f;
        public ERCrossingPrefabs selectedConnection;
        public bool OOCOQOCQDC;
        public bool logChange;
        public bool vegetationStudioMaskLineActive;

        // road texture info (texture editor)
        public int roadTextureInfoIndex = -1;
        public Texture2D selectedRoadTexture;
        public float selectedRoadWidth = 6f;
        public float selectedRoadLeftOffset;
        public float selectedRoadRightOffset;
        public float selectedRoadLeftInnerOffset;
        public float selectedRoadRightInnerOffset;

        // side objects
        public List<SideObject> QOQDQOOQDDQOOQ = new List<SideObject>();
        public string[] sideObjectNames = new string[0];
        public int selSideObject;
        public int selSubSideObject;
        public int soCategoryInt;
        public int soRoadCategoryInt;
        public bool importSideObjectsAlert;
        public bool updateSideObjectsAlert;
        public bool importRoadPresetsAlert;
        public bool updateRoadPresetsAlert;
        public bool importCrossingPresetsAlert;
        public bool importSidewalkPresetsAlert;

        // the side object list under the names other parts of the tool use for it
        public List<SideObject> sideObjects { get { return QOQDQOOQDDQOOQ; } set { QOQDQOOQDDQOOQ = value; } }
        public List<SideObject> soHolders { get { return QOQDQOOQDDQOOQ; } set { QOQDQOOQDDQOOQ = value; } }

        // scene display
        public float markerDistance = 400f;
        public float minMarkerDistance = 50f;
        public float maxMarkerDistance = 2000f;
        public float markerScale = 1f;
        public bool enableShapeNodeHandles;
        public bool enableSOHandles;
        public bool enableSOShapeNodeHandles;
        public bool hideSurfaceHandles;
        public bool hideSurfaces;
        public bool hideLockedObjects;
        public bool onlyShowSelectedRoad;
        public bool highlightRoad = true;
        public bool highlightIndents;
        public bool highlightSurroundings;
        public bool useLightProbes = true;
        public Color leftLaneHandleColour = new Color(0.9f, 0.55f, 0.1f, 1f);
        public Color rightLaneHandleColour = new Color(0.1f, 0.55f, 0.9f, 1f);
        public Vector3 zoomStart;
        public Vector3 zoomEnd;
        public float zoomStartTime;

        // grids
        public bool gridGUIActive;
        public bool globalGridActive;
        public float globalGridSize = 1f;
        public float globalGridRotation;
        public Color globalGridColor = new Color(1f, 1f, 1f, 0.5f);
        public Vector3 ggTL;
        public Vector3 ggBL;
        public Vector3 ggBR;
        public bool localGridActive;
        public List<ERLocalGrid> localGrids = new List<ERLocalGrid>();
        public int selectedLocalGrid;

        // LOD
        public bool lodGroups;
        public int LODLevels = 3;
        public List<float> LODLevelValues = new List<float>();
        public List<float> LODLevelResolution = new List<float>();

        // general settings foldouts
        public bool sceneSettingsFoldOut;
        public bool sceneRoadsFoldOut;
        public bool scenePrefabsFoldOut;
        public bool sidewalksFoldOut;
        public bool defaultMaterialsFoldOut;
        public bool importRoadDataFoldOut;
        public bool terrainManagementFoldOut;
        public bool lodGroupsFoldOut;
        public float prefabsDisplayType;

        // OSM / KML import
        public bool useOSMHeights = true;
        public float osmTerrainLeftLat;
        public float osmTerrainRightLat;
        public float osmTerrainTopLon;
        public float osmTerrainBottomLon;
        public bool osmMotorwayFlag = true;
        public bool osmMotorwayLinkFlag = true;
        public bool osmTrunkFlag = true;
        public bool osmPrimaryFlag = true;
        public bool osmSecondaryFlag = true;
        public bool osmTertiaryFlag = true;
        public bool osmUnclassifiedFlag = true;
        public bool osmResidentialFlag = true;
        public bool osmServiceFlag = true;
        public bool osmTrackFlag;
        public bool osmPathFlag;
        public int osmMotorway;
        public int osmMotorwayLink;
        public int osmTrunk;
        public int osmPrimary;
        public int osmSecondary;
        public int osmTertiary;
        public int osmUnclassified;
        public int osmResidential;
        public int osmService;
        public int osmTrack;
        public int osmPath;

        // vegetation integration (filled by reflection when the package is present)
        public bool vegetationStudio;
        public bool vegetationStudioPro;
        public bool vegetationStudioActive;
        public float vegetationStudioGrassPerimeter = 1f;
        public float vegetationStudioPlantPerimeter = 1f;
        public float vegetationStudioTreePerimeter = 1f;
        public float vegetationStudioObjectPerimeter = 1f;
        public float vegetationStudioLargeObjectPerimeter = 1f;
        [NonSerialized] public MethodInfo hmMethod;
        [NonSerialized] public MethodInfo crMethod;
        [NonSerialized] public MethodInfo upMethod;

        // inspector art
        public Texture[] menuTexs = new Texture[0];
        public Texture2D headerTexture;
        public Texture2D infoTexture;
        public Texture2D selRoadTexture;
        public Texture2D tex;
        public Texture2D lockedTexture;
        public Texture2D unLockedTexture;

        // ---- network structure ----

        // makes sure the network has its "Road Objects" and "Connection Objects" children and that the
        // lists the inspector works on exist
        public void ODCCOOOQOO()
        {
            Transform roads = transform.Find("Road Objects");
            if (roads == null)
            {
                roads = new GameObject("Road Objects").transform;
                roads.SetParent(transform, false);
            }
            Transform connections = transform.Find("Connection Objects");
            if (connections == null)
            {
                connections = new GameObject("Connection Objects").transform;
                connections.SetParent(transform, false);
            }
            roadObjectsParent = roads;
            if (roadTypes == null) roadTypes = new List<ERRoadTypes>();
            if (QOQDQOOQDDQOOQ == null) QOQDQOOQDDQOOQ = new List<SideObject>();
            if (selectedObjects == null) selectedObjects = new List<SelectedObject>();
            if (selectedMarkerNodes == null) selectedMarkerNodes = new List<int>();
            if (selectedMarkerSONodes == null) selectedMarkerSONodes = new List<int>();
            if (localGrids == null) localGrids = new List<ERLocalGrid>();
            if (materials == null) materials = new List<ERMaterial>();
            if (RoadObjectsSoUpdates == null) RoadObjectsSoUpdates = new List<ERModularRoad>();
            foreach (ERModularRoad road in gameObject.GetComponentsInChildren<ERModularRoad>(true))
            {
                if (road.baseScript == null) road.baseScript = this;
            }
        }

        // the inspector art: one toolbar image per tab (scene, add new object, connections, build,
        // general settings, side objects, info) and the header / lock images; blank placeholders
        public void OOQCDQOODQ()
        {
            string[] tabs = { "Scene Tab", "Add Object Tab", "Connections Tab", "Build Tab", "Settings Tab", "Side Objects Tab", "Info Tab" };
            if (menuTexs == null || menuTexs.Length != tabs.Length)
            {
                menuTexs = new Texture[tabs.Length];
            }
            for (int i = 0; i < tabs.Length; i++)
            {
                if (menuTexs[i] == null) menuTexs[i] = BlankTexture(tabs[i]);
            }
            if (headerTexture == null) headerTexture = BlankTexture("Header");
            if (infoTexture == null) infoTexture = BlankTexture("Info");
            if (selRoadTexture == null) selRoadTexture = BlankTexture("Selected Road");
            if (lockedTexture == null) lockedTexture = BlankTexture("Locked");
            if (unLockedTexture == null) unLockedTexture = BlankTexture("Unlocked");
        }

        static Texture2D BlankTexture(string textureName)
        {
            Texture2D t = new Texture2D(16, 16);
            t.name = textureName;
            return t;
        }

        // loads the notification image (a local image file) into tex
        public void InitLoadImage(string path)
        {
            tex = new Texture2D(2, 2);
            if (!string.IsNullOrEmpty(path) && System.IO.File.Exists(path))
            {
                tex.LoadImage(System.IO.File.ReadAllBytes(path));
            }
        }

        // a unique name for a new road of the given road type
        public string GetNewRoadName(double roadTypeId)
        {
            string baseName = "Road";
            foreach (ERRoadTypes rt in roadTypes)
            {
                if (rt != null && rt.id == roadTypeId && !string.IsNullOrEmpty(rt.roadTypeName))
                {
                    baseName = rt.roadTypeName;
                    break;
                }
            }
            HashSet<string> names = new HashSet<string>();
            foreach (ERModularRoad road in gameObject.GetComponentsInChildren<ERModularRoad>(true)) names.Add(road.gameObject.name);
            int n = 1;
            string name = baseName + "_" + n.ToString("D4");
            while (names.Contains(name))
            {
                n++;
                name = baseName + "_" + n.ToString("D4");
            }
            return name;
        }

        // ---- terrains ----

        // every terrain in the scene gets an ERTerrain component; returns the ones that were new
        public List<ERTerrain> OQOOCOCCOC()
        {
            List<ERTerrain> added = new List<ERTerrain>();
            foreach (Terrain terrain in UnityEngine.Object.FindObjectsOfType<Terrain>())
            {
                if (terrain.gameObject.GetComponent<ERTerrain>() != null) continue;
                ERTerrain erTerrain = terrain.gameObject.AddComponent<ERTerrain>();
                erTerrain.terrain = terrain.terrainData;
                added.Add(erTerrain);
            }
            return added;
        }

        // collects the scene terrains (index 0 of terrainObjects / terrainNames stands for all of them),
        // the active terrain and the splatmap texture names
        public void OCOCDQDQDD()
        {
            Terrain[] terrains = UnityEngine.Object.FindObjectsOfType<Terrain>();
            terrainObjects = new List<Terrain>();
            terrainObjects.Add(null);
            List<string> names = new List<string>();
            names.Add("All Terrains");
            foreach (Terrain terrain in terrains)
            {
                terrainObjects.Add(terrain);
                names.Add(terrain.gameObject.name);
            }
            terrainNames = names.ToArray();
            if (selectedTerrain >= terrainNames.Length) selectedTerrain = 0;
            if (activeTerrain == null && terrains.Length > 0) activeTerrain = terrains[0];
            List<string> splats = new List<string>();
            if (activeTerrain != null && activeTerrain.terrainData != null)
            {
                foreach (SplatPrototype sp in activeTerrain.terrainData.splatPrototypes)
                {
                    splats.Add(sp != null && sp.texture != null ? sp.texture.name : "");
                }
            }
            terrainSplatTextures = splats.ToArray();
        }

        // makes the terrain under pos the active terrain
        public void ODCDCQDQOO(Vector3 pos)
        {
            Terrain terrain = TerrainAt(pos);
            if (terrain != null) activeTerrain = terrain;
        }

        Terrain TerrainAt(Vector3 pos)
        {
            foreach (Terrain terrain in UnityEngine.Object.FindObjectsOfType<Terrain>())
            {
                if (terrain.terrainData == null) continue;
                Vector3 p = terrain.transform.position;
                Vector3 size = terrain.terrainData.size;
                if (pos.x >= p.x && pos.x <= p.x + size.x && pos.z >= p.z && pos.z <= p.z + size.z) return terrain;
            }
            return null;
        }

        // puts pos on the ground: the mesh terrain when one is set, else the terrain under pos
        public void FloatMarkerToGround(ref Vector3 pos)
        {
            if (meshSurface != null && meshTerrainCollider != null)
            {
                RaycastHit hit;
                if (meshTerrainCollider.Raycast(new Ray(new Vector3(pos.x, pos.y + 10000f, pos.z), Vector3.down), out hit, Mathf.Infinity))
                {
                    pos.y = hit.point.y;
                    return;
                }
            }
            Terrain terrain = TerrainAt(pos);
            if (terrain != null)
            {
                pos.y = terrain.SampleHeight(pos) + terrain.transform.position.y;
            }
        }

        // back to edit mode: the network leaves build mode and the roads their LOD children; with restore the terrains
        // take back their heights, trees, detail and splat maps from before the build, without it the built terrain is kept
        public void RestoreTerrainData(bool restore)
        {
            foreach (ERTerrain erTerrain in UnityEngine.Object.FindObjectsOfType<ERTerrain>())
            {
                Terrain terrain = erTerrain.gameObject.GetComponent<Terrain>();
                if (terrain == null) continue;
                ERTerrainBuilder.RestoreHeights(erTerrain, terrain, restore);
            }
            ERTerrainBuilder.RemoveLODs(this);
            terrainDone = false;
            isInBuildMode = false;
            baseVector = Vector3.zero;
            Transform t = transform.Find("Road Objects");
            if (t != null) t.position = baseVector;
            t = transform.Find("Connection Objects");
            if (t != null) t.position = baseVector;
            soDeformationObjects.Clear();
        }

        // ---- roads and connections ----

        // reset the marker positions of the selected road onto the ground (build tab, alt + control click)
        public void OQODODQCCO(ref Vector3 hit, bool allMarkers)
        {
            FloatMarkerToGround(ref hit);
            if (OQODDCQDQQ == null) return;
            for (int i = 0; i < OQODDCQDQQ.markersExt.Count; i++)
            {
                if (!allMarkers && i != OCQQOOQCDQ) continue;
                Vector3 p = OQODDCQDQQ.markersExt[i].position;
                FloatMarkerToGround(ref p);
                OQODDCQDQQ.markersExt[i].position = p;
            }
            OQODDCQDQQ.UpdateRoad();
        }

        // close / open the road (O key): a closed road runs from its last marker back to the first
        public void RotateConnections(ERModularRoad road, int marker)
        {
            if (road == null) return;
            if (!road.closedTrack && (road.markersExt.Count < 3 || road.startPrefabScript != null || road.endPrefabScript != null)) return;
            road.closedTrack = !road.closedTrack;
            road.UpdateRoad();
        }

        // places a new connection prefab (a copy of prefab) at pos under "Connection Objects"
        public GameObject OOCQDCQDDD(GameObject prefab, Vector3 pos, ref GameObject hitObject, ref ERCrossingPrefabs prefabScript, ref ERCrossings crossingsScript)
        {
            if (prefab == null) return null;
            GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
            if (go == null) return null;
            go.name = prefab.name;
            go.transform.position = pos;
            go.transform.SetParent(ConnectionObjects(), true);
            hitObject = go;
            prefabScript = go.GetComponent<ERCrossingPrefabs>();
            crossingsScript = go.GetComponent<ERCrossings>();
            if (prefabScript != null)
            {
                prefabScript.sourcePrefab = prefab;
                prefabScript.UpdateObject(false, null);
            }
            return go;
        }

        public ERCrossingPrefabs ODDQCQCQOO(GameObject prefab, ERModularRoad road, int marker)
        {
            return ODDQCQCQOO(prefab, road, marker, -1);
        }

        // attaches a copy of the connection prefab to the road end at marker (first or last marker);
        // connection index (-1: the first one that suits the road) takes the road
        public ERCrossingPrefabs ODDQCQCQOO(GameObject prefab, ERModularRoad road, int marker, int index)
        {
            if (prefab == null || road == null || road.markersExt.Count < 2) return null;
            GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
            if (go == null) return null;
            go.name = prefab.name;
            go.transform.SetParent(ConnectionObjects(), true);
            ERCrossingPrefabs script = go.GetComponent<ERCrossingPrefabs>();
            if (script == null || script.crossingElements.Count == 0)
            {
                UnityEngine.Object.DestroyImmediate(go);
                return null;
            }
            script.sourcePrefab = prefab;
            if (index < 0 || index >= script.crossingElements.Count)
            {
                index = 0;
                for (int i = 0; i < script.crossingElements.Count; i++)
                {
                    if (script.crossingElements[i].connectedRoad == null && script.crossingElements[i].roadType == road.roadType)
                    {
                        index = i;
                        break;
                    }
                }
            }
            bool atStart = marker == 0;
            int m = atStart ? 0 : road.markersExt.Count - 1;
            Vector3 pos = road.markersExt[m].position;
            Vector3 inner = road.markersExt[atStart ? 1 : m - 1].position;
            script.OCDCDQQCQC(pos, inner, index, road);
            ConnectRoadEnd(road, atStart, script, index);
            script.UpdateObject(false, null);
            road.UpdateRoad(false, false);
            return script;
        }

        // inserts an I connector at marker of road; the road end at marker is attached to its connection 0,
        // connection 1 is free for the road that continues there
        public ERCrossingPrefabs AttachConnector(ERModularRoad road, int marker)
        {
            if (road == null || marker < 0 || marker >= road.markersExt.Count) return null;
            Vector3 pos = road.markersExt[marker].position;
            Vector3 dir = Vector3.forward;
            if (road.markersExt.Count > 1)
            {
                Vector3 a = road.markersExt[Mathf.Max(marker - 1, 0)].position;
                Vector3 b = road.markersExt[Mathf.Min(marker + 1, road.markersExt.Count - 1)].position;
                if (marker == road.markersExt.Count - 1) b = pos;
                if (marker == 0) a = pos;
                dir = b - a;
                dir.y = 0;
                if (dir.sqrMagnitude < 0.000001f) dir = Vector3.forward;
            }
            GameObject go = new GameObject("I Connector");
            go.transform.SetParent(ConnectionObjects(), true);
            go.transform.position = pos;
            go.transform.rotation = Quaternion.LookRotation(dir.normalized);
            ERCrossingPrefabs script = go.AddComponent<ERCrossingPrefabs>();
            script.isIConnector = true;
            script.isSceneObject = true;
            ERCrossingElement back = new ERCrossingElement();
            back.roadType = road.roadType;
            back.centerPoint = new Vector3(0f, 0f, -0.01f);
            back.connectionAngle = 180f;
            ERCrossingElement front = new ERCrossingElement();
            front.roadType = road.roadType;
            front.centerPoint = new Vector3(0f, 0f, 0.01f);
            script.crossingElements.Add(back);
            script.crossingElements.Add(front);
            ERIConnector connector = go.AddComponent<ERIConnector>();
            connector.road1 = road;
            connector.roadWidth1 = connector.roadWidth2 = road.roadWidth;
            connector.road1Material = connector.road2Material = road.roadMaterial;
            ConnectRoadEnd(road, marker == 0, script, marker == 0 ? 1 : 0);
            return script;
        }

        void ConnectRoadEnd(ERModularRoad road, bool atStart, ERCrossingPrefabs prefab, int index)
        {
            ERCrossingElement el = prefab.crossingElements[index];
            el.connectedRoad = road;
            el.connectedRoadGO = road.gameObject;
            el.connectedMarker = atStart ? 0 : road.markersExt.Count - 1;
            if (atStart)
            {
                road.startPrefabScript = prefab;
                road.startConnectionSegment = index;
            }
            else
            {
                road.endPrefabScript = prefab;
                road.endConnectionSegment = index;
            }
        }

        Transform ConnectionObjects()
        {
            Transform t = transform.Find("Connection Objects");
            if (t == null)
            {
                ODCCOOOQOO();
                t = transform.Find("Connection Objects");
            }
            return t;
        }

        // rebuilds the roads waiting for a side object update
        public void UpdateQueue()
        {
            for (int i = 0; i < RoadObjectsSoUpdates.Count; i++)
            {
                if (RoadObjectsSoUpdates[i] != null) ERSideObjectBuilder.ODQDCQQCDD(this, RoadObjectsSoUpdates[i], false);
            }
            RoadObjectsSoUpdates.Clear();
        }

        // ---- display ----

        // applies useLightProbes to the renderers of the network
        public void ODQQQDDCDO()
        {
            foreach (MeshRenderer r in gameObject.GetComponentsInChildren<MeshRenderer>(true))
            {
                r.useLightProbes = useLightProbes;
            }
        }

        // shows / hides the white surface meshes of the roads
        public void OODQQQODDD()
        {
            foreach (ERModularRoad road in gameObject.GetComponentsInChildren<ERModularRoad>(true))
            {
                if (road.surfaceMesh == null) continue;
                Renderer r = road.surfaceMesh.GetComponent<Renderer>();
                if (r != null) r.enabled = !hideSurfaces;
            }
            foreach (ERSurfaceScript surface in gameObject.GetComponentsInChildren<ERSurfaceScript>(true))
            {
                Renderer r = surface.gameObject.GetComponent<Renderer>();
                if (r != null) r.enabled = !hideSurfaces;
            }
        }

        public float ODOCDOODOQ(Vector3 fwd, Vector3 targetDir, Vector3 up)
        {
            return ERNetworkTools.ODOCDOODOQ(fwd, targetDir, up);
        }

        // ---- LOD ----

        // default LOD setup: three levels with descending bounds and resolutions
        public void OOCDOOCOOQ()
        {
            LODLevels = 3;
            LODLevelValues = new List<float> { 0.6f, 0.3f, 0.1f };
            LODLevelResolution = new List<float> { 1f, 0.5f, 0.25f };
        }

        // changes the number of LOD levels; new levels continue the descending series
        public void UpdateLODLevels(int levels)
        {
            if (levels < 0) levels = 0;
            while (LODLevelValues.Count > levels) LODLevelValues.RemoveAt(LODLevelValues.Count - 1);
            while (LODLevelValues.Count < levels)
            {
                float last = LODLevelValues.Count > 0 ? LODLevelValues[LODLevelValues.Count - 1] : 1f;
                LODLevelValues.Add(last * 0.5f);
            }
            while (LODLevelResolution.Count > levels) LODLevelResolution.RemoveAt(LODLevelResolution.Count - 1);
            while (LODLevelResolution.Count < levels)
            {
                float last = LODLevelResolution.Count > 0 ? LODLevelResolution[LODLevelResolution.Count - 1] * 0.5f : 1f;
                LODLevelResolution.Add(last);
            }
            LODLevels = levels;
        }
    }

    // a named sidewalk corner setup that roundabout corners can take over
    [Serializable]
    public class SidewalkPresetClass
    {
        public string presetName = "";
        public ERSidewalkCorner sidewalk;

        public SidewalkPresetClass(ERSidewalkCorner source, string name)
        {
            presetName = name;
            sidewalk = source;
        }
    }
}
