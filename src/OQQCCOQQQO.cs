/*
 * Draws the general settings inspector for a road network component, draws scene-view handles for
 * sidewalk offsets, and backs up or restores terrain data. ODDOCODDCQ is called with the network
 * component and its editor helper on each inspector repaint. It draws collapsible sections whose
 * open flags live on the component, and opening most sections clears the other flags. Values are
 * read before a control is drawn and compared afterwards, so rebuilds, shared road list updates
 * and scene repaints run only on a change. BackUpTerrains and the Restore button use the same
 * per-terrain folder, named after the GUID of the terrain data asset, so a restore finds a backup
 * only while that asset keeps its GUID.
 */
using UnityEngine;
using UnityEditor;
using System;
using System.Collections.Generic;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor {
/// <summary>
/// Derives from MonoBehaviour but is driven only through its static members here; the unqualified
/// FindObjectsOfType calls resolve through that base class.
/// </summary>
public class OQQCCOQQQO : MonoBehaviour{

	public static string ODQDQCQQDD = "";
	public static int OCODOCOCQQ = 0;
	public static string[] OCDCDCDDCD = new string[]{"Crossing", "Roundabout"};
	/// <summary>
	/// Read by OnSceneGUI: the value 1 enables the sidewalk offset handles, matching the
	/// "Sidewalks" entry at index 1 of roadShapeModeStrings.
	/// </summary>
	public static int roadShapeModeInt = 0;
	public static string[] roadTypeStrings = new string[]{"Motorway", "Primary Road", "Secondary Road", "Tertiary Road", "Dirt Track"};
	public static string[] roadShapeModeStrings = new string[]{"Road Shape", "Sidewalks", "Lane Info"};
	public static int OCQOOCOOCD = 0;
    public static string[] OODCQQCCOQ = new string[]{"p1", "p2"};

    /// <summary>
    /// Created lazily on the first call to ODDOCODDCQ, because converting the string "Button" to a
    /// GUIStyle looks it up in the current GUI skin, which is only reachable while GUI code is
    /// running.
    /// </summary>
    private static GUIStyle buttonStyleDefault = null;
	private static GUIStyle buttonStyleToggled = null;

	private static bool sidewalkVisualFlag = false;
	/// <summary>
	/// OnSceneGUI draws nothing unless this is true.
	/// </summary>
	private static bool roadShapeVisualFlag = false;

	/// <summary>
	/// Draws every section of the settings inspector for scr, using eScr for the headers and
	/// fold-outs. eScr.OOOOOQOCQQ returns each section's new open state, which is stored back on
	/// scr so the state survives between repaints.
	/// </summary>
	public static void ODDOCODDCQ(ERModularBase scr, ODQCQCQCCD eScr){		
		// Both styles are built once and then reused; the toggled copy takes the pressed (active)
		// background as its normal background, so a button drawn with it looks held down.
		if(buttonStyleDefault == null){
			buttonStyleDefault = "Button";
			buttonStyleToggled = new GUIStyle(buttonStyleDefault);
			buttonStyleToggled.normal.background = buttonStyleToggled.active.background;
		}

		EditorGUILayout.Space();

		eScr.OOOQQCQDDQ(" General Settings", "http://www.roadmaker.example/EasyRoads3D/v3/html/general_settings.html", scr.menuTexs[4]);
		
		GUILayout.Space(20);
		
		scr.sceneSettingsFoldOut  = eScr.OOOOOQOCQQ(scr.sceneSettingsFoldOut, " Scene Settings", "http://www.roadmaker.example/EasyRoads3D/v3/html/general_settings.html#sceneSettings");
		// Opening this section clears the flags of the other sections, so they draw closed from
		// the next repaint on.
		if(scr.sceneSettingsFoldOut){
			scr.sceneRoadsFoldOut = false;
			scr.scenePrefabsFoldOut = false;
			scr.sidewalksFoldOut = false;
			scr.terrainManagementFoldOut = false;
			scr.importRoadDataFoldOut = false;
			scr.lodGroupsFoldOut = false;
			scr.defaultMaterialsFoldOut = false;
			
			EROQODQOQQQOEditor.OOQDQCCCCQ(scr);
			GUILayout.Space(10);

			scr.minIndent = EditorGUILayout.FloatField("Default Indent: ", scr.minIndent);
			// The default indent can't go below the terrain minimum; with terrainMinIndent 2 and a
			// typed value of 1, the field reverts to 2.
			if(scr.terrainMinIndent > scr.minIndent)
				scr.minIndent = scr.terrainMinIndent;
			
			scr.minSurrounding = EditorGUILayout.FloatField("Default Surrounding: ", scr.minSurrounding);
			
			scr.maxIndentSurrounding = EditorGUILayout.FloatField("Max Indent / Surrounding: ", scr.maxIndentSurrounding);
			// This runs after the indent clamp, so it compares against the clamped value; with
			// minIndent 3 and a typed maximum of 2, the maximum becomes 3.
			if(scr.maxIndentSurrounding < scr.minIndent)
				scr.maxIndentSurrounding = scr.minIndent;
			
			EditorGUILayout.Space();
				
			// The old value is kept so that side objects are rebuilt only when the user actually
			// flips the toggle, not on every repaint.
			bool sideObjectsEditMode = scr.buildSOinEditMode;
			scr.buildSOinEditMode = EditorGUILayout.ToggleLeft(" Build Side Objects in Edit Mode", scr.buildSOinEditMode);
			if(sideObjectsEditMode != scr.buildSOinEditMode){
				ERModularRoad[] roads = scr.gameObject.GetComponentsInChildren<ERModularRoad>();				
				// Cleared first so the queue holds only roads from this change and none left from
				// an earlier one.
				scr.RoadObjectsSoUpdates.Clear();
				foreach(ERModularRoad road in roads){
					if(!road.isSideObject){
						// Side-object roads are skipped. Switching off hands each other road to
						// OQOCQQDOOQ.ODCCDOCDQQ at once, while switching on only queues it for the
						// batch update below.
						if(!scr.buildSOinEditMode){
							OQOCQQDOOQ.ODCCDOCDQQ(scr, road);				
						}else{
							scr.RoadObjectsSoUpdates.Add(road);
						}
					}
				}				
				// The batch update runs only when at least one road was queued, which never
				// happens when switching off or when the network has no regular roads.
				if(scr.RoadObjectsSoUpdates.Count > 0){
					ODQOOOQCDQ.UpdateSideObjectsInScene(scr);
				}
			}

			
			if(!scr.buildSOinEditMode) GUI.enabled = false;
			if(!scr.buildSOinEditMode) GUI.enabled = true;
			
			// scr.ODQQDDCQOC runs only when the light probe toggle changes value.
			bool useLightProbes = scr.useLightProbes;
			scr.useLightProbes = EditorGUILayout.ToggleLeft(" Use Light Probes", scr.useLightProbes);
			if(useLightProbes != scr.useLightProbes){
				scr.ODQQDDCQOC();
			}

			scr.enableBackWithoutRestore = EditorGUILayout.ToggleLeft(" Enable Back to Edit Mode without Terrain Restore", scr.enableBackWithoutRestore);

			EditorGUILayout.Space();

			// scene settings here
			GUILayout.Label ("Scene View Settings", EditorStyles.boldLabel);
			// For each highlight toggle, turning it on sets hideSurfaceHandles to false; turning
			// one off leaves hideSurfaceHandles as it was.
			bool currentFlag = scr.highlightRoad;
			scr.highlightRoad = EditorGUILayout.ToggleLeft(" Highlight Selected Road", scr.highlightRoad);
			if(currentFlag != scr.highlightRoad && scr.highlightRoad)
				scr.hideSurfaceHandles = false;
			
			currentFlag = scr.highlightIndents;
			scr.highlightIndents = EditorGUILayout.ToggleLeft(" Highlight Indents", scr.highlightIndents);
			if(currentFlag != scr.highlightIndents && scr.highlightIndents)
				scr.hideSurfaceHandles = false;
			
			currentFlag = scr.highlightSurroundings;
			scr.highlightSurroundings = EditorGUILayout.ToggleLeft(" Highlight Surroundings", scr.highlightSurroundings);
			if(currentFlag != scr.highlightSurroundings && scr.highlightSurroundings)
				scr.hideSurfaceHandles = false;
			
			// scr.OQCOQCQCCO runs only when the surface visibility toggle changes value.
			bool newFlag = scr.hideSurfaces;
			scr.hideSurfaces = EditorGUILayout.ToggleLeft(" Hide White Surfaces", scr.hideSurfaces);
			if(newFlag != scr.hideSurfaces){
				scr.OQCOQCQCCO();
			}
			
			newFlag = scr.enableSOHandles;
			scr.enableSOHandles = EditorGUILayout.ToggleLeft(" Enable Side Object Handles", scr.enableSOHandles);
			// These scene-view options only affect drawing, so a change just repaints the last
			// active scene view.
			if(newFlag != scr.enableSOHandles)
				SceneView.lastActiveSceneView.Repaint();
			
			newFlag = scr.displayCriticalPoints;
			scr.displayCriticalPoints = EditorGUILayout.ToggleLeft(" Display Critical Areas", scr.displayCriticalPoints);
			if(newFlag != scr.displayCriticalPoints)
				SceneView.lastActiveSceneView.Repaint();
			
			newFlag = scr.onlyShowSelectedRoad;
			scr.onlyShowSelectedRoad = EditorGUILayout.ToggleLeft(" Only Display Markers Selected Road", scr.onlyShowSelectedRoad);
			if(newFlag != scr.onlyShowSelectedRoad)
				SceneView.lastActiveSceneView.Repaint();
			
			float currentSize = scr.markerScale;
			scr.markerScale = EditorGUILayout.Slider("Marker Handle Size: ", scr.markerScale, 0.5f, 5.0f);
			if(scr.markerScale < 0.5) scr.markerScale = 0.5f;
			if(scr.markerScale != currentSize)
				SceneView.lastActiveSceneView.Repaint();
			
			currentSize = scr.markerDistance;
			// The slider bounds come from scr, so the allowed display distance range is set by the
			// component and not by this inspector.
			scr.markerDistance = EditorGUILayout.Slider("Marker Display Distance: ", scr.markerDistance, scr.minMarkerDistance, scr.maxMarkerDistance);
			if(scr.markerDistance != currentSize)
				SceneView.lastActiveSceneView.Repaint();
			
			newFlag = scr.hideLockedObjects;
			scr.hideLockedObjects = EditorGUILayout.ToggleLeft(" Exclude Locked Objects", scr.hideLockedObjects);
			if(newFlag != scr.hideLockedObjects){
				// Rebuilds the shared static ODQCQCQCCD.roadScripts from the network's child roads
				// with the new locked-object setting, so code that reads that list sees the new
				// filter.
				ODQCQCQCCD.roadScripts = ODQOOOQCDQ.GetActiveRoads(scr.gameObject.GetComponentsInChildren<ERModularRoad>(), scr.hideLockedObjects, null, false);
				SceneView.lastActiveSceneView.Repaint();
			}

			// mesh surface
			EditorGUILayout.Space();
			
			GameObject tempGO = scr.meshSurface;
			scr.meshSurface = EditorGUILayout.ObjectField("Mesh Terrain", scr.meshSurface, typeof(GameObject), true) as GameObject;
			// On a change to a non-null object, its MeshCollider is cached on scr; an error is
			// logged if the object has none, and the cached collider is then null.
			if(tempGO != scr.meshSurface){
				if(scr.meshSurface != null){
					scr.meshTerrainCollider = scr.meshSurface.GetComponent<MeshCollider>();
					if(scr.meshTerrainCollider == null){
						Debug.LogError("No Mesh Collider component found!");
					}
				}
			}
			
			// grid control
			GUILayout.Space(30);
			// The grid fold-out is drawn with GUI disabled and has no contents in this method.
			GUI.enabled = false;
			scr.gridGUIActive = EditorGUILayout.Foldout(scr.gridGUIActive, "Grid Control");
			GUI.enabled = true;
			
			// refresh data
			GUILayout.Space(30);
			// ODQOOOQCDQ.ODQCDODCDO is called with scr only when the button is clicked.
			if(GUILayout.Button("Refresh Road Network"))
				ODQOOOQCDQ.ODQCDODCDO(scr);
			EditorGUILayout.Space();
		}	
		
		// The Road Types header and its contents are drawn with GUI disabled; opening it clears
		// the other section flags and calls EROQODQOQQQOEditor.OCDQCCDDDO before the notice label.
		GUI.enabled = false;
		scr.sceneRoadsFoldOut  = eScr.OOOOOQOCQQ(scr.sceneRoadsFoldOut, " Road Types", "http://www.roadmaker.example/EasyRoads3D/v3/html/general_settings.html#roadtypes");	
		if(scr.sceneRoadsFoldOut){
			scr.sceneSettingsFoldOut = false;
			scr.scenePrefabsFoldOut = false;
			scr.sidewalksFoldOut = false;
			scr.defaultMaterialsFoldOut = false;
			scr.terrainManagementFoldOut = false;
			scr.importRoadDataFoldOut = false;
			scr.lodGroupsFoldOut = false;
			EROQODQOQQQOEditor.OCDQCCDDDO(scr);
		}
		
		if(scr.sceneRoadsFoldOut){
			EditorGUILayout.Space();
			GUILayout.Label("Not available in the free version");
			EditorGUILayout.Space();
		}
		
		GUI.enabled = true;
		// Each of the next sections sets GUI.enabled to false before its header and back to true
		// after it, so the header and its notice are greyed out. The prefab and material sections
		// don't clear the other sections' flags.
		GUI.enabled = false;
		scr.scenePrefabsFoldOut  =  eScr.OOOOOQOCQQ(scr.scenePrefabsFoldOut, " Crossing / Connection Prefabs", "http://www.roadmaker.example/EasyRoads3D/v3/html/general_settings.html#sceneprefabs");
		if(scr.scenePrefabsFoldOut){
			EditorGUILayout.Space();
			GUILayout.Label("Not available in the free version");
			EditorGUILayout.Space();
		}

		GUI.enabled = true;
		GUI.enabled = false;
		scr.defaultMaterialsFoldOut  =  eScr.OOOOOQOCQQ(scr.defaultMaterialsFoldOut, " Materials & Textures", "http://www.roadmaker.example/EasyRoads3D/v3/html/general_settings.html#materials");
		if(scr.defaultMaterialsFoldOut){
			EditorGUILayout.Space();
			GUILayout.Label("Not available in the free version");
			EditorGUILayout.Space();
		}
		
		GUI.enabled = true;
		GUI.enabled = false;
		// Opening this disabled section clears the other section flags like the Scene Settings
		// section does.
		scr.lodGroupsFoldOut  =  eScr.OOOOOQOCQQ(scr.lodGroupsFoldOut, " LOD Groups", "http://www.roadmaker.example/EasyRoads3D/v3/html/general_settings.html#lodgroups");	
		if(scr.lodGroupsFoldOut){
			scr.sceneSettingsFoldOut = false;
			scr.sceneRoadsFoldOut = false;
			scr.scenePrefabsFoldOut = false;
			scr.sidewalksFoldOut = false;
			scr.defaultMaterialsFoldOut = false;
			scr.importRoadDataFoldOut = false;
			scr.terrainManagementFoldOut = false;
			scr.importRoadDataFoldOut = false;
			
			EROQODQOQQQOEditor.OOQDQCCCCQ(scr);
			GUILayout.Space(10);
			
			EditorGUILayout.Space();
			GUILayout.Label("Not available in the free version");
			EditorGUILayout.Space();
			GUI.enabled = true;
			GUILayout.Space(25);
		}
		
		// Terrain Management is the one section here drawn with GUI enabled apart from Scene
		// Settings.
		GUI.enabled = true;
		
		scr.terrainManagementFoldOut  =  eScr.OOOOOQOCQQ(scr.terrainManagementFoldOut, " Terrain Management", "http://www.roadmaker.example/EasyRoads3D/v3/html/general_settings.html#terrain");
		if(scr.terrainManagementFoldOut){
			scr.sceneSettingsFoldOut = false;
			scr.sceneRoadsFoldOut = false;
			scr.scenePrefabsFoldOut = false;
			scr.sidewalksFoldOut = false;
			scr.defaultMaterialsFoldOut = false;
			scr.importRoadDataFoldOut = false;
			scr.lodGroupsFoldOut = false;
			
			EROQODQOQQQOEditor.OOQDQCCCCQ(scr);
			GUILayout.Space(10);

			// Passing null makes BackUpTerrains back up every ERTerrain in the open scenes, with
			// the general confirmation text.
			if(GUILayout.Button("Backup Terrains"))
				BackUpTerrains(null);
			EditorGUILayout.Space();
			if(GUILayout.Button("Restore Terrains")){
				// The backup folder is looked up before the confirmation dialog, so it is fetched
				// even if the user cancels.
				string backupTerrainLocation = ERFileHandling.GetBackupFolder();
				if(EditorUtility.DisplayDialog("EasyRoads3D", "This will restore the terrains(s) from the backup data.\n\nClick Confirm if the backup data is accurate and if you would like to continue.", "Confirm", "Cancel")){
					// Restore always covers every ERTerrain found, not a chosen subset.
					ERTerrain[] terrains = FindObjectsOfType(typeof(ERTerrain)) as ERTerrain[];
					int nr = 0;
					foreach(ERTerrain t in terrains){
						// The bar advances in three stages per terrain: stage s of terrain nr
						// shows (nr*3+s)/(count*3). With two terrains, the vegetation stage of the
						// second shows (3+1)/6, about 0.67.
						EditorUtility.DisplayProgressBar("Restore Terrain Object(s)", "Restoring Terrain Heightmap " + (nr+1) + " of " + terrains.Length, (((float)nr*3)+0)/(terrains.Length*3));
						Terrain terrain = t.gameObject.GetComponent<Terrain>();
						string guid = AssetDatabase.AssetPathToGUID(AssetDatabase.GetAssetPath(terrain.terrainData));
						Terrain terrainData = t.gameObject.GetComponent<Terrain>();
						// The folder key is the GUID of the terrain data asset, the same key
						// BackUpTerrains writes to, so restore reads the matching backup.
						string terrainFolder = backupTerrainLocation + "/" + guid + "/";
						ERFileHandling.CheckTerrainBackupFolder(terrainFolder);
						// Each restore step has its own try/catch, so a failed step logs an error
						// naming the terrain and the remaining steps and terrains still run.
						try{
							ERTerrainHandling.SetHeightData(terrainData, terrainFolder);
						}catch{
							UnityEngine.Debug.LogError("EasyRoads3Dv3: the heightmap Restore for terrain: " + t.gameObject.name + "failed!");
						}
						
						EditorUtility.DisplayProgressBar("Restore Terrain Object(s)", "Restoring Terrain Vegetation " + (nr+1) + " of " + terrains.Length, (((float)nr*3)+1)/(terrains.Length*3));
						try{
							ERTerrainHandling.SetVegetation(terrainData, terrainFolder);
						}catch{
							UnityEngine.Debug.LogError("EasyRoads3Dv3: the trees Restore for terrain: " + t.gameObject.name + "failed!");
						}
						try{
							// Runs in the vegetation progress stage; a failure here is logged as
							// the detail restore.
							ERTerrainBuilder.OQCQDCODOQ(t, terrainFolder);
						}catch{
							UnityEngine.Debug.LogError("EasyRoads3Dv3: the detail Restore for terrain: " + t.gameObject.name + "failed!");
						}
						
						EditorUtility.DisplayProgressBar("Restore Terrain Object(s)", "Restoring Terrain Splatmaps " + (nr+1) + " of " + terrains.Length, (((float)nr*3)+2)/(terrains.Length*3));
						try{
							ERTerrainHandling.OQQCDOOQQQ(terrainData, terrainFolder);
						}catch{
							UnityEngine.Debug.LogError("EasyRoads3Dv3: the splatmap Restore for terrain: " + t.gameObject.name + "failed!");
						}
						nr++;
					}
					// The completion message is logged and the progress bar cleared even if
					// individual steps failed.
					UnityEngine.Debug.Log("Restore completed");
					EditorUtility.ClearProgressBar();
				}
			}

			GUILayout.Space(25);
			// Tree and detail perimeters are stored on scr only; nothing here rebuilds the terrain
			// when they change.
			scr.treeDistance = EditorGUILayout.FloatField(" Tree Perimeter: ", scr.treeDistance);
			scr.detailDistance = EditorGUILayout.FloatField(" Detail Perimeter: ", scr.detailDistance);
			GUILayout.Space(25);
			
			// The extra perimeter settings appear only when scr.vegetationStudio is true.
			if(scr.vegetationStudio){
				GUILayout.Label(" Vegetation Studio", EditorStyles.boldLabel);
				scr.vegetationStudioActive = EditorGUILayout.Toggle(" Active", scr.vegetationStudioActive);
				scr.vegetationStudioGrassPerimeter = EditorGUILayout.FloatField(" Grass Perimeter: ", scr.vegetationStudioGrassPerimeter);
				scr.vegetationStudioPlantPerimeter = EditorGUILayout.FloatField(" Plant Perimeter: ", scr.vegetationStudioPlantPerimeter);
				scr.vegetationStudioTreePerimeter = EditorGUILayout.FloatField(" Tree Perimeter: ", scr.vegetationStudioTreePerimeter);
				scr.vegetationStudioObjectPerimeter = EditorGUILayout.FloatField(" Object Perimeter: ", scr.vegetationStudioObjectPerimeter);
				scr.vegetationStudioLargeObjectPerimeter = EditorGUILayout.FloatField(" Large Object Perimeter: ", scr.vegetationStudioLargeObjectPerimeter);
				GUILayout.Space(25);
			}
		}	
		
		// The Import Road Data header and its contents start out with GUI disabled.
		GUI.enabled = false;
		scr.importRoadDataFoldOut  =  eScr.OOOOOQOCQQ(scr.importRoadDataFoldOut, " Import Road Data", "http://www.roadmaker.example/EasyRoads3D/v3/html/general_settings.html#importData");
		if(scr.importRoadDataFoldOut){
			scr.sceneSettingsFoldOut = false;
			scr.sceneRoadsFoldOut = false;
			scr.scenePrefabsFoldOut = false;
			scr.sidewalksFoldOut = false;
			scr.defaultMaterialsFoldOut = false;
			scr.terrainManagementFoldOut = false;
			scr.lodGroupsFoldOut = false;
			EROQODQOQQQOEditor.OOQDQCCCCQ(scr);
			GUILayout.Space(10);

			GUILayout.Label ("Global Terrain Coordinates (optional)", EditorStyles.boldLabel);
			EditorGUILayout.Space();
			// The four bounds are stored as plain floats on scr without checks on their order or
			// range.
			scr.osmTerrainRightLat = EditorGUILayout.FloatField ("Top Latitude", scr.osmTerrainRightLat);
			scr.osmTerrainLeftLat = EditorGUILayout.FloatField ("Bottom Latitude", scr.osmTerrainLeftLat);
			scr.osmTerrainTopLon = EditorGUILayout.FloatField ("Left Longitude", scr.osmTerrainTopLon);
			scr.osmTerrainBottomLon = EditorGUILayout.FloatField ("Right Longitude", scr.osmTerrainBottomLon);
			EditorGUILayout.Space();
			
			GUILayout.Space(10);
			
			// kmlFlag is reset to false on each repaint while this section is open.
			scr.kmlFlag = false;

			EditorGUILayout.LabelField("OSM Settings: ", EditorStyles.boldLabel);
			EditorGUILayout.Space();
			
			// Each row pairs an OSM road category with an enable toggle and a popup of the
			// network's road type names; the popup result is stored as an index into
			// scr.roadTypes.
			EditorGUILayout.BeginHorizontal();
			GUILayout.Label ("Motorway", GUILayout.Width(125));
			scr.osmMotorwayFlag = EditorGUILayout.Toggle("", scr.osmMotorwayFlag, GUILayout.Width(20));
			// Clearing a category's toggle sets GUI.enabled to false before its popup is drawn.
			if(!scr.osmMotorwayFlag)
				GUI.enabled = false;
			scr.osmMotorway = EditorGUILayout.Popup("", scr.osmMotorway, ERRoadTypes.RoadNames(scr.roadTypes));
			EditorGUILayout.EndHorizontal();
			
			EditorGUILayout.BeginHorizontal();
			GUILayout.Label ("Motorway Link", GUILayout.Width(125));
			scr.osmMotorwayLinkFlag = EditorGUILayout.Toggle("", scr.osmMotorwayLinkFlag, GUILayout.Width(20));
			if(!scr.osmMotorwayLinkFlag)
				GUI.enabled = false;
			scr.osmMotorwayLink = EditorGUILayout.Popup("", scr.osmMotorwayLink, ERRoadTypes.RoadNames(scr.roadTypes));
			EditorGUILayout.EndHorizontal();
			
			EditorGUILayout.BeginHorizontal();
			GUILayout.Label ("Trunk Road", GUILayout.Width(125));
			scr.osmTrunkFlag = EditorGUILayout.Toggle("", scr.osmTrunkFlag, GUILayout.Width(20));
			if(!scr.osmTrunkFlag)
				GUI.enabled = false;	
			scr.osmTrunk = EditorGUILayout.Popup("", scr.osmTrunk, ERRoadTypes.RoadNames(scr.roadTypes));
			EditorGUILayout.EndHorizontal();
			
			EditorGUILayout.BeginHorizontal();
			GUILayout.Label ("Primary Road", GUILayout.Width(125));
			scr.osmPrimaryFlag = EditorGUILayout.Toggle("", scr.osmPrimaryFlag, GUILayout.Width(20));
			if(!scr.osmPrimaryFlag)
				GUI.enabled = false;	
			scr.osmPrimary = EditorGUILayout.Popup("", scr.osmPrimary, ERRoadTypes.RoadNames(scr.roadTypes));
			EditorGUILayout.EndHorizontal();
			
			EditorGUILayout.BeginHorizontal();
			GUILayout.Label ("Secondary Road", GUILayout.Width(125));
			scr.osmSecondaryFlag = EditorGUILayout.Toggle("", scr.osmSecondaryFlag, GUILayout.Width(20));
			if(!scr.osmSecondaryFlag)
				GUI.enabled = false;	
			scr.osmSecondary = EditorGUILayout.Popup("", scr.osmSecondary, ERRoadTypes.RoadNames(scr.roadTypes));
			EditorGUILayout.EndHorizontal();
			
			EditorGUILayout.BeginHorizontal();
			GUILayout.Label ("Tertiary Road", GUILayout.Width(125));
			scr.osmTertiaryFlag = EditorGUILayout.Toggle("", scr.osmTertiaryFlag, GUILayout.Width(20));
			if(!scr.osmTertiaryFlag)
				GUI.enabled = false;	
			scr.osmTertiary = EditorGUILayout.Popup("", scr.osmTertiary, ERRoadTypes.RoadNames(scr.roadTypes));
			EditorGUILayout.EndHorizontal();
			
			EditorGUILayout.BeginHorizontal();
			GUILayout.Label ("Residential Road", GUILayout.Width(125));
			scr.osmResidentialFlag = EditorGUILayout.Toggle("", scr.osmResidentialFlag, GUILayout.Width(20));
			if(!scr.osmResidentialFlag)
				GUI.enabled = false;	
			scr.osmResidential = EditorGUILayout.Popup("", scr.osmResidential, ERRoadTypes.RoadNames(scr.roadTypes));
			EditorGUILayout.EndHorizontal();
			
			EditorGUILayout.BeginHorizontal();
			GUILayout.Label ("Service Road", GUILayout.Width(125));
			scr.osmServiceFlag = EditorGUILayout.Toggle("", scr.osmServiceFlag, GUILayout.Width(20));
			if(!scr.osmServiceFlag)
				GUI.enabled = false;	
			scr.osmService = EditorGUILayout.Popup("", scr.osmService, ERRoadTypes.RoadNames(scr.roadTypes));
			EditorGUILayout.EndHorizontal();
			
			EditorGUILayout.BeginHorizontal();
			GUILayout.Label ("Dirt Road", GUILayout.Width(125));
			scr.osmTrackFlag = EditorGUILayout.Toggle("", scr.osmTrackFlag, GUILayout.Width(20));
			if(!scr.osmTrackFlag)
				GUI.enabled = false;	
			scr.osmTrack = EditorGUILayout.Popup("", scr.osmTrack, ERRoadTypes.RoadNames(scr.roadTypes));
			EditorGUILayout.EndHorizontal();
			
			EditorGUILayout.BeginHorizontal();
			GUILayout.Label ("Path", GUILayout.Width(125));
			scr.osmPathFlag = EditorGUILayout.Toggle("", scr.osmPathFlag, GUILayout.Width(20));
			if(!scr.osmPathFlag)
				GUI.enabled = false;
			scr.osmPath = EditorGUILayout.Popup("", scr.osmPath, ERRoadTypes.RoadNames(scr.roadTypes));
			EditorGUILayout.EndHorizontal();
			
			EditorGUILayout.BeginHorizontal();
			GUILayout.Label ("Unclassified", GUILayout.Width(125));
			scr.osmUnclassifiedFlag = EditorGUILayout.Toggle("", scr.osmUnclassifiedFlag, GUILayout.Width(20));
			if(!scr.osmUnclassifiedFlag)
				GUI.enabled = false;	
			scr.osmUnclassified = EditorGUILayout.Popup("", scr.osmUnclassified, ERRoadTypes.RoadNames(scr.roadTypes));
			EditorGUILayout.EndHorizontal();
			EditorGUILayout.Space();
			
			scr.useOSMHeights = EditorGUILayout.ToggleLeft(" Use Source Data Height Info (KML)", scr.useOSMHeights);
			// Height Ratio is drawn disabled unless source height data is in use.
			if(!scr.useOSMHeights) GUI.enabled = false;
			scr.heightRatio = EditorGUILayout.FloatField("Height Ratio", scr.heightRatio);
			EditorGUILayout.Space();
			if(GUILayout.Button("Open OSM File")){
				EditorUtility.OpenFilePanel("Road Data Importer","Select the OSM file", "osm, xml");
			}
			// The streaming button is always disabled and its click result is ignored.
			GUI.enabled = false;
			GUILayout.Button("Stream OSM Data");
			GUI.enabled = true;

			GUI.enabled = false;
			GUILayout.Space(5);
			scr.osmFlag = false;
			if(GUILayout.Button("Open KML File")){
					EditorUtility.OpenFilePanel("Road Data  Importer","Select the KML file", "kml");
			}
		}
		
		EditorGUILayout.Space();
	}

	/// <summary>
	/// Moves the last active scene view to a point height units above splinePosV3, looking along
	/// the direction from prefPosV3 to splinePosV3. Yaw comes from the flattened direction and
	/// pitch from the direction's tilt above or below the horizontal.
	/// </summary>
	public static void FlyOver(Vector3 splinePosV3, Vector3 prefPosV3, float height){		
		SceneView sceneView = SceneView.lastActiveSceneView;
		sceneView.pivot = (splinePosV3);
		Vector3 newPos = splinePosV3;
		// Only the height changes; the camera keeps the spline point's x and z.
		newPos.y = splinePosV3.y + height;
		Camera cam = sceneView.camera;
		cam.transform.position = newPos;
		Quaternion targetRot = Quaternion.identity;
		Vector3 newSplineP = splinePosV3;
		newSplineP.y = 0;
		Vector3 newPrefP = prefPosV3;
		newPrefP.y = 0;
		// Both points are flattened to y = 0 so the yaw angle ignores height; if the two points
		// share x and z, the normalized vector is zero.
		Vector3 dirVec = (newSplineP - newPrefP).normalized;
		float angle = Vector3.Angle(Vector3.forward, dirVec);
		// Vector3.Angle gives only 0 to 180 degrees, so the side test turns it into a full 0 to
		// 360 yaw. Example: from (0,0,0) to (-10,0,0) the angle is 90, the cross product with
		// forward is (0,-1,0), the sign is -1, and the yaw becomes 270, facing -X.
		if(ODCDOCQDOO(Vector3.forward, dirVec, Vector3.up) == -1)
			angle = 360 - angle;
		
		newSplineP = splinePosV3;
		newPrefP = prefPosV3;
		// The unflattened direction is used for pitch; v2 keeps its height while dirVec is
		// flattened for comparison.
		dirVec = (newSplineP - newPrefP).normalized;
		Vector3 v2 = dirVec;
		dirVec.y = 0;
		float angleX = Vector3.Angle(dirVec, v2);
		// A positive Euler x tilts the view downward, so a direction rising toward the spline
		// point needs a negative pitch. Example: normalized direction (0,0.6,0.8) gives about 36.9
		// degrees, so angleX becomes -36.9.
		if(v2.y > 0) angleX *= -1;
		
		Vector3 targetEuler = new Vector3(angleX, angle, 0);

		targetRot.eulerAngles = targetEuler;
		// The view is placed at the raised camera position with the computed rotation and a view
		// size of 10, then repainted.
		sceneView.LookAtDirect(cam.transform.position, targetRot, 10);
		sceneView.Repaint();
	}

    /// <summary>
    /// Writes heightmap, vegetation and splatmap/detail data for each terrain to its own backup
    /// folder. A null list means all ERTerrain objects in the open scenes, with a plain
    /// confirmation. A list means newly detected terrains, with a different prompt. Answering No
    /// does nothing.
    /// </summary>
    public static void BackUpTerrains(List<ERTerrain> terrainList) {
		ERTerrain[] terrains = null;
		string msg = "";
		if(terrainList == null){
			terrains = FindObjectsOfType(typeof(ERTerrain)) as ERTerrain[];
			msg = "This will backup the terrains(s).\n\nClick Confirm if you would like to continue.";
		}else{
			terrains = terrainList.ToArray();
			msg = "New terrains(s) have been detected.\n\nClick Yes if you would like EasyRoads3Dv3 to backup these terrains(s).";
		}
		// With an empty list the loop is skipped, and the completion message still logs.
		if(EditorUtility.DisplayDialog("EasyRoads3D", msg, "Yes", "No")){
			string backupTerrainLocation = ERFileHandling.GetBackupFolder();
			int nr = 0;
			foreach(ERTerrain t in terrains){
				Terrain terrain = t.gameObject.GetComponent<Terrain>();
				// The folder key is the GUID of the terrain data asset; the Restore button uses
				// the same key to find this backup.
				string guid = AssetDatabase.AssetPathToGUID(AssetDatabase.GetAssetPath(terrain.terrainData));
				// Progress uses three stages per terrain, (nr*3+stage)/(count*3); the first
				// terrain of four starts at 0 and reaches 2/12 at its splatmap stage.
				EditorUtility.DisplayProgressBar("Backup Terrain Object(s)", "Backing up Terrain Heightmap" + (nr+1) + " of " + terrains.Length, ((float)(nr*3))/(float)(terrains.Length*3));
				Terrain terrainData = t.gameObject.GetComponent<Terrain>();
				string terrainFolder = backupTerrainLocation + "/" + guid + "/";
				ERFileHandling.CheckTerrainBackupFolder(terrainFolder);
				try{
					ERTerrainHandling.GetHeightData(terrainData,terrainFolder);
				}catch{
					UnityEngine.Debug.LogError("EasyRoads3Dv3: the heightmap backup for terrain: " + t.gameObject.name + "failed!");
				}
				
				EditorUtility.DisplayProgressBar("Backup Terrain Object(s)", "Backing up Terrain Vegetation" + (nr+1) + " of " + terrains.Length, ((float)((float)nr*3f)+1f)/((float)terrains.Length*3f));
				try{
					ERTerrainHandling.GetVegetation(terrainData,terrainFolder);
				}catch{
					UnityEngine.Debug.LogError("EasyRoads3Dv3: the trees backup for terrain: " + t.gameObject.name + "failed!");
				}
				
				EditorUtility.DisplayProgressBar("Backup Terrain Object(s)", "Backing up Terrain Splatmap " + (nr+1) + " of " + terrains.Length, ((float)((float)nr*3f)+2f)/((float)terrains.Length*3f));
				// Both calls share one try/catch, so if GetSplatmaps throws,
				// ERTerrainHandling.ODCCQCCOOD is skipped for that terrain and one combined error
				// is logged.
				try{
					ERTerrainHandling.GetSplatmaps(terrainData,terrainFolder);
					ERTerrainHandling.ODCCQCCOOD(terrainData,terrainFolder);
				}catch{
					UnityEngine.Debug.LogError("EasyRoads3Dv3: the splatmap / detail backup for terrain: " + t.gameObject.name + "failed!");
				}
				nr++;
			}
			
			UnityEngine.Debug.Log("Backup completed");
			EditorUtility.ClearProgressBar();
		}
	}

	/// <summary>
	/// Draws the cross-section outline of the object held in OQOQCQDOOO.rtg and, in sidewalk mode,
	/// two slider handles that set the left and right sidewalk offsets of the selected road type.
	/// OQOQCQDOOO.vecs holds rows of points in that object's local space, and each row is turned
	/// into world space through its transform.
	/// </summary>
	public static void OnSceneGUI(ERModularBase scr){
        if (roadShapeVisualFlag){
            GameObject rtg = OQOQCQDOOO.rtg;
            // Without an object there is nothing to draw or edit, so the method returns before
            // touching vecs.
            if(rtg == null) return;
            // The object's selection wireframe is hidden so the yellow outline drawn next is not
            // covered.
            EditorUtility.SetSelectedWireframeHidden(rtg.GetComponent<Renderer>(), true);
            Transform tempT = rtg.transform;
            Handles.color = Color.yellow;
            for (int i = 0; i < OQOQCQDOOO.vecs.Count; i++){
                // Joins the first point of each row to the first point of the next row, so the
                // last row draws no such line.
                if (i < OQOQCQDOOO.vecs.Count - 1){
                    Vector3 p1 = tempT.TransformPoint(OQOQCQDOOO.vecs[i][0]);
                    Vector3 p2 = tempT.TransformPoint(OQOQCQDOOO.vecs[i + 1][0]);
                    Handles.DrawLine(p1, p2);
                }
                // Joins consecutive points within row i, using the point count of the first row
                // for every row.
                for (int p = 0; p < OQOQCQDOOO.vecs[0].Count - 1; p++){
                    Vector3 p1 = tempT.TransformPoint(OQOQCQDOOO.vecs[i][p]);
                    Vector3 p2 = tempT.TransformPoint(OQOQCQDOOO.vecs[i][p+1]);
                    Handles.DrawLine(p1, p2);
                }
            }
            // Sidewalk handles appear only in mode 1 and with a sidewalk selected.
            // selectedRoadTypeSidewalk and selectedRoadType are 1-based, which is why both are
            // reduced by one when indexing.
            if(roadShapeModeInt == 1 && scr.selectedRoadTypeSidewalk > 0){  // sidewalk
                Vector3 tempHandlePos01 = tempT.TransformPoint(OQOQCQDOOO.vecs[0][2]);
                Vector3 tempHandlePos02 = tempHandlePos01;
                // (z,0,-x) is perpendicular to camdir in the horizontal plane, since x*z - z*x =
                // 0, so the handle slides sideways across the road; the right handle below uses
                // the opposite vector.
                Vector3 tempDirV3 = new Vector3(OQOQCQDOOO.camdir.z, 0, -OQOQCQDOOO.camdir.x);
                tempHandlePos02 += tempDirV3 * scr.roadTypes[scr.selectedRoadType-1].roadShapeData.leftSidewalkOffset;
                Vector3 tempHandlePos03 = tempHandlePos02;
                // Handles.Slider constrains the drag to the sideways direction; comparing against
                // the position before the slider detects a drag in this event.
                tempHandlePos02 = Handles.Slider(tempHandlePos02, tempDirV3);
                if(tempHandlePos02 != tempHandlePos03){
                    Vector3 tempHandlePosL = tempT.TransformPoint(OQOQCQDOOO.vecs[0][3]);
                    Vector3 tempCP = tempT.TransformPoint(OQOQCQDOOO.vecs[0][0]);
                    // The new offset is kept only when ODDQQCQQCO.OODQOOOQOC returns true for row
                    // point 3, row point 0 and the dragged position; otherwise the offset is reset
                    // to zero. The right handle accepts on false.
                    if(ODDQQCQQCO.OODQOOOQOC(tempHandlePosL, tempCP, tempHandlePos02)){
                        float dist = (float)Vector3.Distance(tempHandlePos01, tempHandlePos02);
                        float preDist = 1000;
                        float newDist = dist;
                        // Snaps the dragged distance to a shape vertex's horizontal distance from
                        // the first shape vertex when within 0.025, picking the closest. Example:
                        // vertex x values 0, 0.5 and 3.0 with a drag of 2.99 give 0.01 for 3.0, so
                        // the offset becomes 3.0; a drag of 2.9 matches none and stays 2.9.
                        foreach(Vector2 vec in scr.roadTypes[scr.selectedRoadType-1].roadShape){
                            Vector2 tempDis2 = vec;	
                            float tempD1 = Mathf.Abs(scr.roadTypes[scr.selectedRoadType-1].roadShape[0].x-tempDis2.x);
                            float tempD2 = Mathf.Abs(newDist-tempD1);
                            if(tempD2 < preDist && tempD2 < 0.025){
                                preDist = tempD2;
                                dist = tempD1;
                            }
                        }
                        scr.roadTypes[scr.selectedRoadType-1].roadShapeData.leftSidewalkOffset = dist;
                       
                        // The row is copied before its first point is removed, so the shared vecs
                        // data is left intact.
                        List<Vector3> tempV3 = new List<Vector3>(OQOQCQDOOO.vecs[0]);
                        tempV3.RemoveAt(0);
                        ERSideWalk tempSW = scr.sidewalks[scr.selectedRoadTypeSidewalk-1];
                        // The left side is passed with side value -1 and the negated offset, using
                        // the left sidewalk object held in OQOQCQDOOO.swgLeft.
                        ERSideWalkVecs.OQODOODOOQ(scr, tempSW, OQOQCQDOOO.swgLeft, tempV3, -1, -scr.roadTypes[scr.selectedRoadType-1].roadShapeData.leftSidewalkOffset);
                    }else{
                        // A rejected drag sets the left offset to zero, so the handle returns to
                        // row point 2 on the next repaint.
                        scr.roadTypes[scr.selectedRoadType-1].roadShapeData.leftSidewalkOffset = 0;
                    }							
                }
                // The right handle works from the last row instead of the first, mirroring the
                // left side step for step.
                tempHandlePos01 = tempT.TransformPoint(OQOQCQDOOO.vecs[OQOQCQDOOO.vecs.Count-1][2]);
                tempHandlePos02 = tempHandlePos01;
                tempDirV3 = new Vector3(-OQOQCQDOOO.camdir.z, 0, OQOQCQDOOO.camdir.x);
                tempHandlePos02 += tempDirV3 * scr.roadTypes[scr.selectedRoadType-1].roadShapeData.rightSidewalkOffset;
                tempHandlePos03 = tempHandlePos02;
                tempHandlePos02 = Handles.Slider(tempHandlePos02, tempDirV3);
                if(tempHandlePos02 != tempHandlePos03){
                    Vector3 tempHandlePosL = tempT.TransformPoint(OQOQCQDOOO.vecs[OQOQCQDOOO.vecs.Count-1][3]);
                    Vector3 tempCP = tempT.TransformPoint(OQOQCQDOOO.vecs[OQOQCQDOOO.vecs.Count-1][0]);
                    // The acceptance test is the inverse of the left side's, matching the mirrored
                    // slide direction.
                    if(!ODDQQCQQCO.OODQOOOQOC(tempHandlePosL, tempCP, tempHandlePos02)){
                        float dist = (float)Vector3.Distance(tempHandlePos01, tempHandlePos02);
                        float preDist = 1000;
                        float newDist = dist;
                        foreach(Vector2 vec in scr.roadTypes[scr.selectedRoadType-1].roadShape){
                            Vector2 tempDis2 = vec;	
                            float tempD1 = Mathf.Abs(scr.roadTypes[scr.selectedRoadType-1].roadShape[0].x-tempDis2.x);
                            float tempD2 = Mathf.Abs(newDist-tempD1);
                            if(tempD2 < preDist && tempD2 < 0.025){
                                preDist = tempD2;
                                dist = tempD1;
                            }
                        }
                        scr.roadTypes[scr.selectedRoadType-1].roadShapeData.rightSidewalkOffset = dist;
                               
                        List<Vector3> tempV3 = new List<Vector3>(OQOQCQDOOO.vecs[OQOQCQDOOO.vecs.Count-1]);
                        tempV3.RemoveAt(0);
                        ERSideWalk tempSW = scr.sidewalks[scr.selectedRoadTypeSidewalk-1];
                        // The right side is passed with side value 1, the negated right offset and
                        // OQOQCQDOOO.swgRight.
                        ERSideWalkVecs.OQODOODOOQ(scr, tempSW, OQOQCQDOOO.swgRight, tempV3, 1, -scr.roadTypes[scr.selectedRoadType-1].roadShapeData.rightSidewalkOffset);
                    }else{
                        scr.roadTypes[scr.selectedRoadType-1].roadShapeData.rightSidewalkOffset = 0;
                    }							
                }
            }	
		}
	}

	/// <summary>
	/// Returns 1, -1 or 0 for the sign of up · (fwd × targetDir), telling on which side of fwd
	/// around the up axis targetDir lies. FlyOver uses -1 to turn a 0 to 180 angle into a 0 to 360
	/// yaw.
	/// </summary>
	public static float ODCDOCQDOO (Vector3 fwd, Vector3 targetDir, Vector3 up){
		Vector3 perp = Vector3.Cross(fwd, targetDir);
		float dir = Vector3.Dot(perp, up);	
		// Parallel or opposite vectors give a zero cross product and return 0, so FlyOver leaves
		// their angle of 0 or 180 unchanged.
		if (dir > 0.0f) {
			return 1.0f;
		} else if (dir < 0.0f) {
			return -1.0f;
		} else {
			return 0.0f;
		}
	}
}
}
