/*
 * Custom inspector for ERPrefab objects that edits a list of road types: shape, width, materials,
 * terrain and splatmap settings, decal presets and side objects. It can also push a road type's
 * changes to the roads, crossings and roundabouts in the open scene. OnEnable loads the
 * ERSideObjectsLog resource, takes its road presets and builds SideObject instances from its
 * entries, and OnInspectorGUI hands these lists to the static ODOQOOCCOQ with a null scr.
 * Selection state lives in static fields, so every caller of the static methods shares it.
 * OnSceneGUI draws the preview held in ERRoadTools and, depending on roadShapeModeInt, lets the
 * user drag shape nodes, sidewalk offsets or lane positions.
 */
using UnityEngine;
using UnityEditor;
using System.Xml.Serialization;
using System.Collections.Generic;
using System;
using System.Reflection;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor
{
	[CustomEditor(typeof(ERPrefab))] 
	public class ERPrefabEditor : Editor {
		/// <summary>
		/// Material names are appended to "Materials/roads/" or "Materials/crossings/" for
		/// Resources.Load. They are filled in OnEnable for road-type prefabs, or copied from scr in
		/// ODOQOOCCOQ while still null.
		/// </summary>
		public static string[] roadMaterials;
		public static string[] connectionMaterials;
		public static ERModularBase baseScript;
		public static ERPrefab _scr;
		/// <summary>
		/// Taken from the log prefab's roadPresets in OnEnable, and passed as the road type list
		/// that the inspector edits.
		/// </summary>
		private List<ERRoadTypes> roadTypeList = new List<ERRoadTypes>();
		/// <summary>
		/// OnSceneGUI indexes this list with selectedRoadTypeSidewalk - 1 when it moves sidewalk
		/// offsets.
		/// </summary>
		private List<ERSideWalk> sidewalkList = new List<ERSideWalk>();
		private List<SideObject> sideObjectList = new List<SideObject>();
		private List<SideObjectLog> sideObjectLogList = new List<SideObjectLog>();
		public int selectedSidewalk = 0;

		public static bool sidewalkVisualFlag = false;
		public static bool roadShapeVisualFlag = false;
		/// <summary>
		/// Selects what OnSceneGUI edits: 0 moves shape nodes, 1 moves sidewalk offsets (only while
		/// selectedRoadTypeSidewalk &gt; 0), and 2 moves lane positions. Reset to 0 whenever the
		/// selected road type changes.
		/// </summary>
		public static int roadShapeModeInt = 0;

		public static string[] uv4Strings = {"None","Detail","Terrain"};
		public static string[] roadTypeStrings = {"Motorway","Primary Road","Secondary Road","Tertiary Road","Dirt Track"};
		public static string[] roadShapeModeStrings = {"Road Shape","Lane Info","Material","Sidewalks"};
		public static string[] aiDriving = {"Left-hand Driving","Right-hand Driving"};
		public static string[] decalTypeStrings = {"Start / End","Line Marking","Stop Marking","Main Connection Line Marking"};
		public static string[] ODOOCDODOC = new string[]{"Spline Controller","Straight XZ","Straight XZY"};
		
        /// <summary>
        /// Filled by SetTags; selectedTagIndex indexes this array for the Tag popup.
        /// </summary>
        public static string[] tagStrings = new string[0];
		private static int selectedTagIndex = 0;
		/// <summary>
		/// Built on first use inside ODOQOOCCOQ, where the string-to-style conversion can read the
		/// current GUI skin. The active variant copies the button style and shows its pressed
		/// background as the normal one.
		/// </summary>
		private static GUIStyle buttonStyle = null;
		private static GUIStyle activeButtonStyle = null;

        /// <summary>
        /// Popup index that is one-based into the road type list: 0 means nothing is selected and
        /// disables most controls, and N selects roadTypes[N - 1].
        /// </summary>
        public static int selectedRoadType = 0;
		public static int selectedRoadTypeSidewalk = 0;
		public static int selectedMaterial = 0;
		public static int selectedConnectionMaterial = 0;
		/// <summary>
		/// Makes the scene search for an ERModularBase run at most once, even when none is found.
		/// </summary>
		public static bool baseScriptSet = false;
		/// <summary>
		/// Disables "Create New Connection Prefab" after one use. It is cleared again when a road
		/// type is added or a different one is selected.
		/// </summary>
		private static bool connectionPrefabCreated = false;
		/// <summary>
		/// Limits framing the scene view to the first road type selection made while no scene base
		/// is passed.
		/// </summary>
		private static bool sceneFramed = false;
		
		/// <summary>
		/// Places the prefab at the origin facing +Z, resets every selection index and destroys any
		/// existing preview object. If the log prefab still can't be loaded after
		/// EREditorUtility.OCOODDDDCC, the method returns with the lists left empty, but the
		/// indexes have already been reset.
		/// </summary>
		public void OnEnable() {

			_scr = (ERPrefab)target;
			_scr.transform.position = Vector3.zero;
			_scr.transform.forward = Vector3.forward;
			selectedRoadType = 0;
			selectedRoadTypeSidewalk = 0;
			selectedMaterial = 0;
			selectedConnectionMaterial = 0;

			if (ERRoadTools.rtg != null){
				DestroyImmediate(ERRoadTools.rtg);
			}
			
			GameObject logPrefab = Resources.Load("ERSideObjectsLog") as GameObject;
			
			if(logPrefab == null){
				EREditorUtility.OCOODDDDCC();
				logPrefab = Resources.Load("ERSideObjectsLog") as GameObject;
				
				if(logPrefab == null){
					Debug.Log("EasyRoads3Dv3 Warning: Missing prefab log files. Please reimport the package");
					return;
				}
			}
			
			ERSideObjectLog log = logPrefab.GetComponent<ERSideObjectLog>();
			
			if(log == null){
				Debug.Log("EasyRoads3Dv3 Warning: Missing log prefab script components. Please reimport the package");

			} else {

				roadTypeList = log.roadPresets;
		
				// The list is cleared first so that enabling the inspector again does not add a
				// second set of side objects.
				sideObjectList.Clear();
				foreach(SideObjectLog sideObjLog in log.QOQDQOOQDDQOOQ){
					sideObjectList.Add(ScriptableObject.CreateInstance(typeof(SideObject)) as SideObject);
					sideObjectList[sideObjectList.Count-1].OQQCCQOOCC(sideObjLog);
				}
				
				// Material name arrays are loaded only for road-type prefabs; ODOQOOCCOQ reads
				// them when adding a type or filling the material popups.
				if(_scr.isRoadType){

                    EROperations.OQQDQCCDCC(MonoScript.FromScriptableObject(this));
                    EROperations.OCOQODQOCD(ref roadMaterials);
                    EROperations.OQDCQDQOCD(ref connectionMaterials);
				}

				roadShapeVisualFlag = true;
				// Empties the mesh that sharedMesh refers to, not a per-object copy, each time the
				// inspector is enabled.
				if (_scr.gameObject.GetComponent<MeshFilter>() != null) {
					if (_scr.gameObject.GetComponent<MeshFilter>().sharedMesh != null) {
						_scr.gameObject.GetComponent<MeshFilter>().sharedMesh.Clear();
					}
				}
				
				// Iterating a Transform visits only its direct children, so deeper descendants
				// keep their own hide flags.
				foreach(Transform child in _scr.transform) child.gameObject.hideFlags = HideFlags.HideInHierarchy;
				
				SetTags();

			}
			
		}
		
		/// <summary>
		/// Copies the editor's current tag list. It runs only from OnEnable, so tags added later
		/// appear after the inspector is enabled again.
		/// </summary>
		public static void SetTags() {
			
			List<string> tags = new List<string>();
			
			//Add the following line to get all the current tags
			tags.AddRange(UnityEditorInternal.InternalEditorUtility.tags);
			
			tagStrings = tags.ToArray();
			
		}
		
        /// <summary>
        /// Sets the label column width kept in OCODQODCOO.currentViewWidth. Below a screen width of
        /// 375 it is 115. Otherwise pcx = (cwx - 277) / 1238, which Mathf.Lerp clamps to 0..1,
        /// selects a fraction between 0.36 and 0.42 of cwx. Example: cwx 400 gives pcx about 0.099,
        /// a fraction about 0.366, and a width of 146; cwx 1515 or more gives 0.42, so 636 at 1515.
        /// </summary>
        public override void OnInspectorGUI() {
			
			float cwx = EditorGUIUtility.currentViewWidth;
			
			OCODQODCOO.currentViewWidth = 115;
			int previewWidth = (int)(cwx - OCODQODCOO.currentViewWidth);
			
			if(Screen.width < 375) OCODQODCOO.currentViewWidth = 115;

			else {

			float pcx = (cwx-277)/1238;
			
				OCODQODCOO.currentViewWidth = (int)(Mathf.Lerp(0.36F, 0.42F, pcx)*cwx);
				
				
			}
				
            // Passes a null scr and a null eScr, which selects the prefab-only paths in
            // ODOQOOCCOQ.
            if (_scr.isRoadType){
				ODOQOOCCOQ(null, null, roadTypeList, sideObjectList, sidewalkList);
			}

			else if (_scr.isSidewalk)
			{

			}
			
		}

		/// <summary>
		/// Draws the full road type editor. A null scr means there is no scene road network, which
		/// turns off splatmap choice, scene instance removal and Vegetation Studio settings, but
		/// turns on "Add New Road Type" and rebuilding decal presets on selection. eScr supplies
		/// the serialized bindings for expanded side objects. The road type is written directly
		/// from the returned field values, and changes are detected with GUI.changed, saved and
		/// restored around the editing section.
		/// </summary>
		public static void ODOQOOCCOQ(ERModularBase scr, OCODQODCOO eScr, List<ERRoadTypes> roadTypes, List<SideObject> QOQDQOOQDDQOOQ, List<ERSideWalk> sidewalks){

			EditorGUILayout.Space();
			
			if(buttonStyle == null){
				buttonStyle = "Button";
				activeButtonStyle = new GUIStyle(buttonStyle);
				activeButtonStyle.normal.background = activeButtonStyle.active.background;
			}
			
			if(roadMaterials == null && scr != null){
				roadMaterials = scr.roadMaterials;
				connectionMaterials = scr.connectionMaterials;
			}
			
			if(scr == null){
				
				// The new type gets an id of Count + 1 before it is added, and selectedRoadType =
				// Count then selects it. An out-of-range material index becomes 0, or -1 when no
				// materials exist, and then no material is loaded. Example: 3 materials and
				// selectedMaterial 5 gives 0. The default shape is two nodes at minus and plus
				// half the road width, with UVs 0 and 1 in both UV lists.
				if (GUILayout.Button("Add New Road Type")) {
					
					roadTypes.Add(new ERRoadTypes(roadTypes.Count+1));
					selectedRoadType = roadTypes.Count;

					if(selectedMaterial < roadMaterials.Length  == false){

						if(roadMaterials.Length ==0)
							selectedMaterial = -1;
						else
							selectedMaterial = 0;
					}
					
                    if(selectedMaterial >= 0) roadTypes[selectedRoadType-1].roadMaterial = Resources.Load ("Materials/roads/" + roadMaterials[selectedMaterial]) as Material;
					
					roadTypes[selectedRoadType-1].roadShape.Clear();
					roadTypes[selectedRoadType-1].roadShape.Add(new Vector2(-roadTypes[selectedRoadType-1].roadWidth*0.5f, 0));
					roadTypes[selectedRoadType-1].roadShape.Add(new Vector2(roadTypes[selectedRoadType-1].roadWidth*0.5f, 0));
					roadTypes[selectedRoadType-1].roadShapeUVs.Clear();
					roadTypes[selectedRoadType-1].roadShapeUVs.Add(0);
					roadTypes[selectedRoadType-1].roadShapeUVs.Add(1F);
					roadTypes[selectedRoadType-1].roadShapeUVs2.Clear();
					roadTypes[selectedRoadType-1].roadShapeUVs2.Add(0);
					roadTypes[selectedRoadType-1].roadShapeUVs2.Add(1F);
					
					roadTypes[selectedRoadType-1].roadShapeData = new ERRoadShape(roadTypes[selectedRoadType-1].roadWidth);
					
					// Builds the side object data of the newly added type, the last entry, from
					// the available side objects.
					ERSideObjectBuilder.OQCOQCCCCQ(QOQDQOOQDDQOOQ, ref roadTypes[roadTypes.Count-1].soDataExt);
					
					connectionPrefabCreated = false;
					selectedTagIndex = 0;
					
				}
				
			}
			
			EditorGUILayout.Space();
			
			// tmpRT keeps the index from before the popup so that a change of selection can be
			// detected on this pass.
			int tmpRT = selectedRoadType;
			selectedRoadType = EditorGUILayout.Popup("Road Types", selectedRoadType, ERRoadTypes.RoadNames(roadTypes));
			int si = 0;
			
			if (selectedRoadType > 0)
			{
				si = selectedRoadType-1;

						// Runs only on the pass where a different road type was picked. It resets
						// visuals and derives subSegments: when it is 0 and the shape has points,
						// it becomes the point count minus 1, with a minimum of 1. Example: 4
						// shape points and subSegments 0 gives 3. Shape data that is not set yet
						// is rebuilt from roadShape.
						if(tmpRT != selectedRoadType)
						{
							
							if(scr != null){
								ERSceneViewTools.OCQCOOQCQD(scr);
								roadShapeVisualFlag = false;
							}
							
							roadShapeModeInt = 0;

							if(roadTypes[si].roadShape.Count > 0 && roadTypes[si].subSegments == 0)
								roadTypes[si].subSegments = roadTypes[si].roadShape.Count-1;

							if (roadTypes[si].subSegments == 0)
								roadTypes[si].subSegments = 1;
								
							if(!roadTypes[si].roadShapeData.isset){
								roadTypes[si].roadShapeData = new ERRoadShape(roadTypes[selectedRoadType-1].roadWidth);
								roadTypes[si].roadShapeData.OCQCODOQOD(roadTypes[si].roadShape);
							}
							
							// A NaN width is reset to 6, and the shape is rebuilt with the current
							// node count, but at least 2, before a message is logged.
							if(float.IsNaN(roadTypes[si].roadWidth)){
								
								roadTypes[si].roadWidth = 6;
								
								int iSub = roadTypes[si].roadShapeData.nodes.Count;
								
								if(roadTypes[si].roadShapeData.nodes.Count < 2) iSub = 2;
									
								ERGeneralSettingsEditor.BuildRoadShape(roadTypes, si, iSub, true);
								
								roadTypes[si].roadShapeData.selectedNode = 0;
									
								Debug.Log("EasyRoads3Dv3: invalid road width detected for this road type. The width has been reset to 6. Please report this warning message including the history of this road type and most recent changes");
								
							}
							
							// Rebuilds the shape once when any node has a NaN coordinate; the
							// break stops after the first bad node because the rebuild replaces
							// them all.
							for(int s = 0; s < roadTypes[si].roadShapeData.nodes.Count; s++){
								
								Vector2 t = roadTypes[si].roadShapeData.nodes[s];
								
								if(float.IsNaN(t.x) || float.IsNaN(t.y)){
									
									int iSub = roadTypes[si].roadShapeData.nodes.Count;
									
									if(roadTypes[si].roadShapeData.nodes.Count < 2) iSub = 2;
									
									ERGeneralSettingsEditor.BuildRoadShape(roadTypes, si, iSub, true);
									
									roadTypes[si].roadShapeData.selectedNode = 0;
									
									Debug.Log("EasyRoads3Dv3: invalid road shape date for this road type. The road shape data has been reset according the road with. It is recommended to review these settings. And please report this warning message including the history of this road type and most recent changes");
									break;
								}
								
							}

							if(ERRoadTools.rtg != null) ERRoadTools.OCQOCCDOQO(roadTypes[si]);
							
							if(scr == null && !sceneFramed){
								SceneView.lastActiveSceneView.FrameSelected();
								sceneFramed = true;
							}

							ERSideObjectBuilder.OQCOQCCCCQ(QOQDQOOQDDQOOQ, ref roadTypes[si].soDataExt);

							// Without a scene base, decal presets are recreated from
							// decalClassPresets, and each new instance gets the class preset's
							// values through CopyDecal.
							if(scr == null){
								
								roadTypes[si].decalPresets.Clear();
								
								for(int i=0; i<roadTypes[si].decalClassPresets.Count; i++){
									
									ERDecal so = ERDecal.CreateInstance(roadTypes[si].decalClassPresets[i].decalPrefab, roadTypes[si].decalClassPresets[i].baseWidth);
									
									ERDecal.CopyDecal(roadTypes[si].decalClassPresets[i], so);
									
									roadTypes[si].decalPresets.Add(so);
								}
								
							}
							
							connectionPrefabCreated = false;
							
							selectedTagIndex = roadTypes[si].GetTagIndex(tagStrings);
							
							// Indexes soDataExt with soData.Count as its bound, so soDataExt has
							// to hold at least that many entries. It records each xPosition as
							// oldXPosition at the moment of selection.
							for(int i=0; i<roadTypes[si].soData.Count; i++){
								roadTypes[si].soDataExt[i].oldXPosition = roadTypes[si].soDataExt[i].xPosition;
							}
							
						}

			} else if (tmpRT != selectedRoadType)
			{

				
				// Selecting "none": with a scene base, the scene tools are reset through
				// OCQCOOQCQD; otherwise the preview object's mesh is emptied.
				if(scr != null){
					ERSceneViewTools.OCQCOOQCQD(scr);
				}
				
				else {
				
					if (ERRoadTools.rtg != null){
						if (ERRoadTools.rtg.GetComponent<MeshFilter>() != null) {
							if (ERRoadTools.rtg.GetComponent<MeshFilter>().sharedMesh != null) {
								ERRoadTools.rtg.GetComponent<MeshFilter>().sharedMesh.Clear();
							}
						}
					}
				}
				
				roadShapeVisualFlag = false;
				roadShapeModeInt = 0;
			}
			
			// With nothing selected, si stays 0, so the disabled fields below show the first road
			// type's values.
			if(selectedRoadType == 0) {
				GUI.enabled = false;
			}

			EditorGUILayout.Space();
			
			// An empty list shows only the help box; every later control needs at least one road
			// type.
			if(roadTypes.Count == 0){
				EditorGUILayout.HelpBox("Use the above buttons to add a new road type or to add a road type already available in the project", MessageType.Info, true);
				GUILayout.Space(50);
				
			} else {
				
				EditorGUILayout.BeginHorizontal();
				
					GUILayout.Label("", GUILayout.Width(OCODQODCOO.currentViewWidth));
				
					// duplicateRoadType is read before the Add, so selectedRoadType - 1 still
					// points at the source. The new entry's id is saved before OOCCODDQQO copies
					// the source into it and is written back afterwards, so the copy keeps its own
					// id. Decals are recreated and then filled with OQOODDODDO, with each new
					// decal's id restored after copying.
					if (GUILayout.Button("Duplicate Road Type")) {
						
						ERRoadTypes duplicateRoadType = roadTypes[selectedRoadType-1];
						
						roadTypes.Add(new ERRoadTypes(roadTypes.Count+1));
						selectedRoadType = roadTypes.Count;
					
						si = selectedRoadType-1;
						
						double tmpID = roadTypes[si].id;
						
						roadTypes[si].OOCCODDQQO(duplicateRoadType, QOQDQOOQDDQOOQ, null, false);
						roadTypes[si].roadTypeName = duplicateRoadType.roadTypeName + " [duplicate]";
						roadTypes[si].id = tmpID;
						
						roadTypes[si].roadShapeData = new ERRoadShape(roadTypes[si].roadWidth);
						roadTypes[si].roadShapeData.Copy(duplicateRoadType.roadShapeData);
						
						roadTypes[si].decalPresets.Clear();
						
						for(int i=0; i<duplicateRoadType.decalPresets.Count; i++){
							roadTypes[si].decalPresets.Add(ERDecal.CreateInstance(duplicateRoadType.decalPresets[i].decalPrefab, duplicateRoadType.decalPresets[i].baseWidth));
							
							int decalId = roadTypes[si].decalPresets[roadTypes[si].decalPresets.Count-1].id;
							
							ERDecal.OQOODDODDO(duplicateRoadType.decalPresets[i], roadTypes[si].decalPresets[roadTypes[si].decalPresets.Count-1]);
							
							roadTypes[si].decalPresets[roadTypes[si].decalPresets.Count-1].id = decalId;
						}
						
						// Activates each side object in the copy whose id matches an active entry
						// of the source. Entries that are inactive in the source keep the state
						// they got when the copy was created.
						for(int i=0; i<duplicateRoadType.soDataExt.Count; i++){
							
							if(duplicateRoadType.soDataExt[i].active){
								
								for(int j=0; j<roadTypes[si].soDataExt.Count; j++){
									
									if(duplicateRoadType.soDataExt[i].id == roadTypes[si].soDataExt[j].id){
										roadTypes[si].soDataExt[j].active = true;
									}
									
								}
							}
						}

				
					}

				
				EditorGUILayout.EndHorizontal();
				
				EditorGUILayout.Space();
				EditorGUILayout.Space();
				
				// The earlier change flag is saved and cleared, so the check at the end responds
				// only to edits made in this section; it is restored afterwards.
				bool changeCheck = GUI.changed;
				GUI.changed = false;
				
				roadTypes[si].roadTypeName = EditorGUILayout.TextField("Road Type Name", roadTypes[si].roadTypeName);

				GUILayout.Label("Main Settings", EditorStyles.boldLabel);

				float oldWidth = roadTypes[si].roadWidth;
				
				roadTypes[si].roadWidth = EditorGUILayout.FloatField("Road Width", roadTypes[si].roadWidth);

				// A zero or negative width becomes 6 (for example -2 gives 6). A real change
				// rebuilds the shape from the old width through GetRoadShape and refreshes the
				// preview when it is visible.
				if(roadTypes[si].roadWidth <=0) roadTypes[si].roadWidth = 6;
				
				if(oldWidth != roadTypes[si].roadWidth) {
					ERRoadTools.GetRoadShape(oldWidth, roadTypes[si], 1);
					if(ERRoadTools.rtg != null && roadShapeVisualFlag) ERRoadTools.OCQOCCDOQO(roadTypes[si]);
				}
				
				roadTypes[si].faceDistance = EditorGUILayout.FloatField("Resolution", roadTypes[si].faceDistance);

                // A zero or negative resolution becomes 2.
                if (roadTypes[si].faceDistance <= 0) roadTypes[si].faceDistance = 2;

				roadTypes[si].angleTreshold = EditorGUILayout.FloatField("Angle Threshold", roadTypes[si].angleTreshold);
				
				float minHeightOffs = roadTypes[si].randomMinYPosition;
				float maxHeightOffs = roadTypes[si].randomMaxYPosition;
				
				// Each min/max slider works on local copies, and both values are written back only
				// when either one moved. The ranges are -1..1 for bump offset, 1..100 for bump
				// distance, -10..10 for tilting angle and 0..100 for tilting distance.
				EREditorUtility.ERMinMaxSlider(new GUIContent("     Bumpiness Y Offset", "The Min Max height offsets for random bumps"), OCODQODCOO.currentViewWidth, ref minHeightOffs, ref maxHeightOffs, -1, 1);
				
				if(minHeightOffs != roadTypes[si].randomMinYPosition || maxHeightOffs != roadTypes[si].randomMaxYPosition){
					roadTypes[si].randomMinYPosition = minHeightOffs;
					roadTypes[si].randomMaxYPosition = maxHeightOffs;
				}
				
				float minDist = roadTypes[si].minRandomYPositionDistance;
				float maxDist = roadTypes[si].maxRandomYPositionDistance;
				
				EREditorUtility.ERMinMaxSlider(new GUIContent("     Bumpiness Distance", "The Min Max distance over which each bump will take place"), OCODQODCOO.currentViewWidth, ref minDist, ref maxDist, 1, 100);

				if(minDist != roadTypes[si].minRandomYPositionDistance || maxDist != roadTypes[si].maxRandomYPositionDistance){
					roadTypes[si].minRandomYPositionDistance = minDist;
					roadTypes[si].maxRandomYPositionDistance = maxDist;
				}

				minHeightOffs = roadTypes[si].randomMinRotation;
				maxHeightOffs = roadTypes[si].randomMaxRotation;
				
				EREditorUtility.ERMinMaxSlider(new GUIContent("     Random Tilting Angle", "The Min Max random road tilting angles"), OCODQODCOO.currentViewWidth, ref minHeightOffs, ref maxHeightOffs, -10, 10);
				
				if(minHeightOffs != roadTypes[si].randomMinRotation || maxHeightOffs != roadTypes[si].randomMaxRotation){
					roadTypes[si].randomMinRotation = minHeightOffs;
					roadTypes[si].randomMaxRotation = maxHeightOffs;
				}
				
				minDist = roadTypes[si].minRandomRotationDistance;
				maxDist = roadTypes[si].maxRandomRotationDistance;

				EREditorUtility.ERMinMaxSlider(new GUIContent("     Tilting Distance", "The Min Max distance over which each tilting change will take place"), OCODQODCOO.currentViewWidth, ref minDist, ref maxDist, 0, 100);
				
				if(minDist != roadTypes[si].minRandomRotationDistance || maxDist != roadTypes[si].maxRandomRotationDistance){
					roadTypes[si].minRandomRotationDistance = minDist;
					roadTypes[si].maxRandomRotationDistance = maxDist;
				}

				// Side-object types always have Follow Terrain Contours switched off, and the
				// toggle is disabled.
				if(roadTypes[si].isSideObject){
					if(roadTypes[si].followTerrainContours) roadTypes[si].followTerrainContours = false;
					GUI.enabled = false;
				}

				roadTypes[si].followTerrainContours = EditorGUILayout.Toggle(new GUIContent("Follow Terrain Contours", "Activate/deactivate Follow Terrain Contours for this section"), roadTypes[si].followTerrainContours);

				// While contours are off, the threshold slider (range 1 to 30) is disabled, and a
				// value of 1 is moved to 5.
				if(!roadTypes[si].followTerrainContours){
					if(roadTypes[si].terrainContoursOffset == 1) roadTypes[si].terrainContoursOffset = 5;
					GUI.enabled = false;
				}
				
				roadTypes[si].terrainContoursOffset = EditorGUILayout.Slider(new GUIContent("     Contour Threshold: ", "Use lower values for roads that should match the terrain accurately, use higher values for roads like motorways"), roadTypes[si].terrainContoursOffset, 1, 30);

				// Enabling again only when a type is selected keeps the no-selection state
				// disabled.
				if(selectedRoadType != 0) GUI.enabled = true;

				roadTypes[si].layer = EditorGUILayout.IntField("Layer", roadTypes[si].layer);


				int tmpInt = selectedTagIndex;
				
				selectedTagIndex = EditorGUILayout.Popup("Tag", selectedTagIndex, tagStrings);
				
				// The tag is written only when the popup index changes, so a tag already stored on
				// the type is kept until the user picks one.
				if(tmpInt != selectedTagIndex){
					roadTypes[si].tag = tagStrings[selectedTagIndex];
				}


				if(roadTypes[si].isSideObject) GUI.enabled = false;

				roadTypes[si].castShadow = EditorGUILayout.Toggle("Cast Shadows", roadTypes[si].castShadow);

				// Sub Segments is disabled for custom roads and side-object types. A value below 1
				// is reverted to the previous one (0 gives back the old count); any other change
				// rebuilds roadShape and both UV lists through GetRoadShape.
				if(roadTypes[si].isCustomRoad || roadTypes[si].isSideObject) GUI.enabled = false;

				tmpInt = roadTypes[si].subSegments;
				
				roadTypes[si].subSegments = EditorGUILayout.IntField("Sub Segments", roadTypes[si].subSegments);
				
				if(tmpInt != roadTypes[si].subSegments){
					
					if(roadTypes[si].subSegments < 1){
						roadTypes[si].subSegments = tmpInt;
					} else{
						ERRoadTools.GetRoadShape(roadTypes[si].roadWidth, roadTypes[si].subSegments, ref roadTypes[si].roadShape, ref roadTypes[si].roadShapeUVs,ref roadTypes[si].roadShapeUVs2, 1);	
					}


				}

				// For side-object types GUI.enabled stays false here, so the controls below remain
				// disabled until the next point that enables it.
				if(selectedRoadType != 0 && !roadTypes[si].isSideObject) GUI.enabled = true;




				float fTmp = roadTypes[si].uvTiling;
				
				roadTypes[si].uvTiling = EditorGUILayout.FloatField("UV Tiling", roadTypes[si].uvTiling);
				
				if(fTmp != roadTypes[si].uvTiling) if(ERRoadTools.rtg != null && roadShapeVisualFlag) ERRoadTools.OCQOCCDOQO(roadTypes[si]);

				// uv4Type indexes uv4Strings; only 1 ("Detail") shows the tile distance field.
				roadTypes[si].uv4Type = EditorGUILayout.Popup("Additional UV Data", roadTypes[si].uv4Type, uv4Strings);
				if(roadTypes[si].uv4Type == 1){
					float detailDistance = roadTypes[si].detailDistance;
					roadTypes[si].detailDistance = EditorGUILayout.FloatField("   Tile Distance: ", roadTypes[si].detailDistance);
				}

				// Picking from the popup loads the named material and updates the preview renderer
				// when it is visible. The object field below can assign any material directly, and
				// this doesn't change the popup index.
				int intTmp = selectedMaterial;
				
				selectedMaterial = EditorGUILayout.Popup("Road Material", selectedMaterial, roadMaterials);
				
				if(intTmp != selectedMaterial){
                    roadTypes[si].roadMaterial = Resources.Load("Materials/roads/" + roadMaterials[selectedMaterial]) as Material;
					if(ERRoadTools.rtg != null && roadShapeVisualFlag) ERRoadTools.rtg.GetComponent<MeshRenderer>().sharedMaterial = roadTypes[si].roadMaterial;
				}

                roadTypes[si].roadMaterial = (Material)EditorGUILayout.ObjectField(" ", roadTypes[si].roadMaterial, typeof(Material), true);

				intTmp = selectedConnectionMaterial;
				
				selectedConnectionMaterial = EditorGUILayout.Popup("Connection Material", selectedConnectionMaterial, connectionMaterials);
				
				if(intTmp != selectedConnectionMaterial){
                    roadTypes[si].connectionMaterial = Resources.Load("Materials/crossings/" + connectionMaterials[selectedConnectionMaterial]) as Material;
				}

                roadTypes[si].connectionMaterial = (Material)EditorGUILayout.ObjectField(" ", roadTypes[si].connectionMaterial, typeof(Material), true);

				GUILayout.Space(10);
				
					EditorGUILayout.BeginHorizontal();
				
						GUILayout.Label("", GUILayout.Width(OCODQODCOO.currentViewWidth));

						// The earlier enabled state is saved in tmpBool. The button is disabled
						// unless the shape has exactly 2 points and no connection prefab was
						// created since the last selection. After creation, the dynamic prefab
						// arrays are emptied and reloaded from "dynamic prefabs" through
						// OODCCDCQQQ.
						bool tmpBool = GUI.enabled;
						if(roadTypes[si].roadShape.Count != 2 || connectionPrefabCreated) GUI.enabled = false;
						if (GUILayout.Button("Create New Connection Prefab")) {

							connectionPrefabCreated = true;

							string objType = "Connection - " + roadTypes[si].roadTypeName;
							
							GameObject go = ERConnectionsEditor.CreatePrefab(objType, "standard prefabs/X crossing", null, roadTypes[si], false, true);

							if(EditorUtility.DisplayDialog("New Connection Prefab", "To customize the new connection prefab in Unity 2018.2 and earlier versions, Press \"yes\" and Shift + click in the scene. Otherwise Press \"no\".\n\nFor Unity 2018.3 and newer versions the prefab can be edited in the new Prefab Editor introduced in Unity 2018.3", "yes", "no")){
								OCODQODCOO.OQDOCODQOC = go;
								OCODQODCOO.showRoadSettings = true;
								OCODQODCOO.showMarkerSettings = true;
							}

							OCODQODCOO.dynamicPrefabs = new ERCrossingPrefabs[0];
							OCODQODCOO.dynamicPrefabNames = new string[0];
							EROperations.OODCCDCQQQ("dynamic prefabs", ref OCODQODCOO.dynamicPrefabNames, ref OCODQODCOO.dynamicPrefabs);
													
						}
					
						GUI.enabled = tmpBool;

					EditorGUILayout.EndHorizontal();
				
				GUILayout.Space(10);
				
					// A physics material that equals the render material is cleared.
					if(roadTypes[si].roadPhysicsMaterial == roadTypes[si].roadMaterial) roadTypes[si].roadPhysicsMaterial = null;

				GUILayout.Space(10);
				roadTypes[si].terrainDeformation = EditorGUILayout.Toggle("Terrain Deformation", roadTypes[si].terrainDeformation);
				
				// Indent and surrounding values of 0 become 2 on every pass, so 0 is never kept:
				// typing 0 shows 2 on the next repaint. Both fields are disabled while terrain
				// deformation is off, and GUI.enabled then returns to tmpBool.
				if(roadTypes[si].terrainDeformation == false) GUI.enabled = false;
				
				if(roadTypes[si].defaultIndent == 0) roadTypes[si].defaultIndent = 2;
				if(roadTypes[si].defaultSurrounding == 0) roadTypes[si].defaultSurrounding = 2;
				
				roadTypes[si].defaultIndent = EditorGUILayout.FloatField(new GUIContent("     Default Indent", "The distance over which the terrain height will be levelled with the road height"), roadTypes[si].defaultIndent);
				roadTypes[si].defaultSurrounding = EditorGUILayout.FloatField(new GUIContent("     Default Surrounding", "The distance over which the terrain height will gradually adjust to the original terrain height"), roadTypes[si].defaultSurrounding);
				
				GUI.enabled = tmpBool;
				
				GUILayout.Space(40);

				// Decal presets are edited only for types that build a road, not for side-object
				// types.
				if(!roadTypes[si].isSideObject){
					ODOQCCQCOQ(scr, roadTypes[si]); 
				}

				GUILayout.Space(40);

				GUILayout.Label("Terrain Splatmap Settings", EditorStyles.boldLabel);
				
				roadTypes[si].splatMapActive = EditorGUILayout.Toggle("Activate", roadTypes[si].splatMapActive);
				
				if(!roadTypes[si].splatMapActive) GUI.enabled = false;
				
				// Choosing a splatmap texture needs the scene base's terrain texture names.
				// Without it, an empty, disabled popup and a help box are shown.
				if(scr != null){
					
					roadTypes[si].splatIndex = EditorGUILayout.Popup("Splatmap Texture", roadTypes[si].splatIndex, scr.terrainSplatTextures);
				
				} else {
					
					GUI.enabled = false;
					
					roadTypes[si].splatIndex = EditorGUILayout.Popup("Splatmap Texture", roadTypes[si].splatIndex, new string[0]);
					
					GUI.enabled = true;
					
					if(!roadTypes[si].splatMapActive) GUI.enabled = false;
					
					EditorGUILayout.HelpBox("A terrain object reference is required to set the Splatmap Texture index. This can be set in \"General Settings > Road Types\" after selecting a road network in Scene View", MessageType.Info, true);
					EditorGUILayout.Space();
				}
				
				roadTypes[si].expandLevel = EditorGUILayout.IntField("Expand", roadTypes[si].expandLevel);
				
				// Expand and Smooth Level are clamped to 0..3 and Opacity to 0..1 (for example, 5
				// becomes 3).
				if(roadTypes[si].expandLevel > 3) roadTypes[si].expandLevel = 3;
				else if(roadTypes[si].expandLevel < 0) roadTypes[si].expandLevel = 0;
				
				roadTypes[si].smoothLevel = EditorGUILayout.IntField("Smooth Level", roadTypes[si].smoothLevel);
				
				if(roadTypes[si].smoothLevel > 3) roadTypes[si].smoothLevel = 3;
				else if(roadTypes[si].smoothLevel < 0) roadTypes[si].smoothLevel = 0;
				
				roadTypes[si].splatOpacity = EditorGUILayout.FloatField("Opacity", roadTypes[si].splatOpacity);
				
				if(roadTypes[si].splatOpacity > 1) roadTypes[si].splatOpacity = 1;
				else if(roadTypes[si].splatOpacity < 0) roadTypes[si].splatOpacity = 0;
				
				EditorGUILayout.Space();
				
				if(selectedRoadType != 0) GUI.enabled = true;

				if(scr != null){
				
					// Shown only with a scene base that has Vegetation Studio or Vegetation Studio
					// Pro and the active flag set. On Pro, the mask line and biome mask toggles
					// are kept opposite: changing one sets the other to its negation, and each
					// one's fields are disabled while it is off.
					if((scr.vegetationStudio || scr.vegetationStudioPro) && scr.vegetationStudioActive){
				
						GUILayout.Label(" Vegetation Studio", EditorStyles.boldLabel);
						
						bool b = roadTypes[si].vegetationStudioMaskLineActive;
						
						if(scr.vegetationStudioPro){
							GUILayout.Space(10);
							roadTypes[si].vegetationStudioMaskLineActive = EditorGUILayout.Toggle(new GUIContent(" Vegetation Mask Line", "Add Vegetation Mask Line component"),roadTypes[si].vegetationStudioMaskLineActive);
						} else scr.vegetationStudioMaskLineActive = true;
						
						if(b != roadTypes[si].vegetationStudioMaskLineActive) roadTypes[si].vegetationStudioBiomeMaskActive = !roadTypes[si].vegetationStudioMaskLineActive;
						
						if(!roadTypes[si].vegetationStudioMaskLineActive) GUI.enabled = false;
						
						roadTypes[si].vegetationStudioGrassPerimeter = EditorGUILayout.FloatField(" Grass Perimeter: ", roadTypes[si].vegetationStudioGrassPerimeter);
						roadTypes[si].vegetationStudioPlantPerimeter = EditorGUILayout.FloatField(" Plant Perimeter: ", roadTypes[si].vegetationStudioPlantPerimeter);
						roadTypes[si].vegetationStudioTreePerimeter = EditorGUILayout.FloatField(" Tree Perimeter: ", roadTypes[si].vegetationStudioTreePerimeter);
						roadTypes[si].vegetationStudioObjectPerimeter = EditorGUILayout.FloatField(" Object Perimeter: ", roadTypes[si].vegetationStudioObjectPerimeter);
						roadTypes[si].vegetationStudioLargeObjectPerimeter = EditorGUILayout.FloatField(" Large Object Perimeter: ", roadTypes[si].vegetationStudioLargeObjectPerimeter);
						
						GUILayout.Space(10);
						
						GUI.enabled = true;
						
						if(scr.vegetationStudioPro){
							
							b = roadTypes[si].vegetationStudioBiomeMaskActive;
							roadTypes[si].vegetationStudioBiomeMaskActive = EditorGUILayout.Toggle(new GUIContent(" Biome Mask Area", "Add Biome Mask Area component"), roadTypes[si].vegetationStudioBiomeMaskActive);
							
							if(b != roadTypes[si].vegetationStudioBiomeMaskActive) roadTypes[si].vegetationStudioMaskLineActive = !roadTypes[si].vegetationStudioBiomeMaskActive;
							
							if(!roadTypes[si].vegetationStudioBiomeMaskActive) GUI.enabled = false;
							
							roadTypes[si].vegetationStudioBiomeMaskDistance = EditorGUILayout.FloatField(new GUIContent(" Distance", "Distance to the road edges"), roadTypes[si].vegetationStudioBiomeMaskDistance);
							roadTypes[si].vegetationStudioBiomeMaskBlendDistance = EditorGUILayout.FloatField(new GUIContent(" Blend Distance", "The Blend distance"), roadTypes[si].vegetationStudioBiomeMaskBlendDistance);
							roadTypes[si].vegetationStudioBiomeMaskNoiseScale = EditorGUILayout.FloatField(new GUIContent(" Noise Scale", "The noise level over the blend distance"), roadTypes[si].vegetationStudioBiomeMaskNoiseScale);
							
							GUILayout.Space(10);
							
						}
						
						GUI.enabled = true;

                    	EditorGUILayout.Space();	
					}
				}
				
					GUILayout.Space(40);

				GUILayout.Label("Side Objects", EditorStyles.boldLabel);
				
				EditorGUILayout.Space();
				
				roadTypes[si].isSideObject = EditorGUILayout.Toggle(new GUIContent("Is Side Object", "No road will be created, only the below activated side objects"), roadTypes[si].isSideObject);
				
				EditorGUILayout.Space();
				
				GUILayout.Label("Active Side Objects", EditorStyles.boldLabel);
				
				if(QOQDQOOQDDQOOQ.Count == 0){
					GUILayout.Label("No Side Objects available");
				} else if(selectedRoadType == 0){
					GUILayout.Label("No road type selected");
				} else {
					
					// Active entries show a toggle and a foldout; opening the foldout (a change
					// from false to true) calls SynchSoData once. Inactive entries show the name
					// and, with a scene base, a button that removes that side object from the
					// scene.
					for(int i=0; i<roadTypes[si].soDataExt.Count; i++){
						
						bool bForceClose = false;
						
						if(roadTypes[si].soDataExt[i] != null){

							EditorGUILayout.BeginHorizontal();
							
								if(roadTypes[si].soDataExt[i].active){
									roadTypes[si].soDataExt[i].active = EditorGUILayout.Toggle(roadTypes[si].soDataExt[i].active, GUILayout.Width(15));
									GUILayout.Label("", GUILayout.Width(15));
									
									bool b = roadTypes[si].soDataExt[i].toggleActive;
									
									roadTypes[si].soDataExt[i].toggleActive = EditorGUILayout.Foldout(roadTypes[si].soDataExt[i].toggleActive, roadTypes[si].soDataExt[i].sideObject.name, true);
									
									if(b != roadTypes[si].soDataExt[i].toggleActive && roadTypes[si].soDataExt[i].toggleActive){
										ERSideObjectUtility.SynchSoData(roadTypes[si].soDataExt[i], false);
									}
									
								} else {
						
						
									roadTypes[si].soDataExt[i].active = EditorGUILayout.Toggle(roadTypes[si].soDataExt[i].active, GUILayout.Width(15));
									GUILayout.Label("  " + roadTypes[si].soDataExt[i].sideObject.name, GUILayout.Width(200));
									
									if(scr != null){
										
										// After confirmation, every road-level side object with
										// this id in every scene road is deactivated and passed to
										// ODCDOODDQC. The road is rebuilt when bRebuild is set.
										// bRebuild is shared across all roads, so a single
										// scene-wide side object update runs at the end when any
										// call set it.
										if (GUILayout.Button("Remove Scene Instances")){
											
											if(EditorUtility.DisplayDialog("Remove Side Object", "This will check the scene and remove all '" + roadTypes[si].soDataExt[i].sideObject.name + "' side object instances currently assigned to road type '" + roadTypes[si].roadTypeName + "'.\n\nThis operation is permanent. Do you want to continue?", "yes", "no")){
												
												ERModularRoad[] roads = FindObjectsOfType(typeof(ERModularRoad)) as ERModularRoad[];
												bool bRebuild = false;
												foreach(ERModularRoad r in roads){
													
													foreach(ERSORoadExt so in r.soDataExt){
														
														if(so.id == roadTypes[si].soDataExt[i].id){
															
															so.active = false;
															
															ERSOMarkerExt[] marks = ERSideObjectBuilder.ODCDOODDQC(r, roadTypes[si].soDataExt[i].sideObject, ref bRebuild);
															
															if(bRebuild){

																r.UpdateRoad(false, false);

															}

														}
														
													}
													

													
												}

												if(bRebuild){
													EREditorUtility.UpdateSideObjectsInScene(scr);
												}
											}
											
										}
										
									}
									
								}
								
							EditorGUILayout.EndHorizontal();
							
							// SetSerializedRoadSO creates m_serSORoad, so it has to run before
							// Update. Changes are applied only while the bound target still
							// exists.
							if(roadTypes[si].soDataExt[i].active){
								
								if(roadTypes[si].soDataExt[i].toggleActive){
									
									bool foldout = false;
									
									eScr.SetSerializedRoadSO(i, false, roadTypes[si].soDataExt[i]);
									eScr.m_serSORoad.Update();
									
									eScr.DisplayRoadSoControls(roadTypes[si].soDataExt[i], null, i, ref foldout, false);
									
									if(eScr.m_serSORoad.targetObject != null) eScr.m_serSORoad.ApplyModifiedProperties();
								}
								
							}
							
						} else {
							
							// A null slot is filled, when a scene base exists, with the first
							// scene side object whose id is not yet in the list. i-- makes the
							// loop draw that slot again on the same pass. If every id is already
							// present, the slot stays null.
							if(scr != null){
							
								foreach(SideObject so in scr.QOQDQOOQDDQOOQ){
									
									bool alreadyExists = false;
									
									foreach(ERSORoadExt sox in roadTypes[si].soDataExt){
									
										if(sox != null){
										
											if(sox.id == so.id){
												alreadyExists = true;
												break;
											}
										}
										
									}
									
									if(!alreadyExists){
										roadTypes[si].soDataExt[i] = ERSORoadExt.CreateInstance(so);
										bForceClose = true;
										i--;
										break;
									}
									
								}
							
							}
						}
						
						
						
					}

				}
				
				GUI.enabled = true;

				// The remaining buttons are disabled when no type is selected.
				if(roadTypes.Count < 1 || selectedRoadType == 0) GUI.enabled = false;
				
					GUILayout.Space(40);

					if (GUILayout.Button("Create Snap Connector")) {

						string objType = roadTypes[si].roadTypeName;

						GameObject go = ERConnectionsEditor.OCCODDQQCQ(objType, roadTypes[si]);

					}
				
				EditorGUILayout.Space();
				
				// Uses scr, or else the first ERModularBase found in the scene. Roads of this type
				// whose width changed, whose road is not custom and whose point count matches ask
				// once per road when a marker has its own shape. DisplayDialogComplex returns 0
				// for "Ignore", 1 for "Use new width" and 2 for "Apply proportionally", and 1 is
				// the default when no marker differs. Crossings and roundabouts are then updated
				// one by one, each inside its own try/catch so a failure is logged and the loop
				// goes on.
				if(GUILayout.Button("Update Scene Instances")) {
					
					ERModularBase sceneBase = scr;
					if(scr == null) sceneBase = FindObjectOfType(typeof(ERModularBase)) as ERModularBase;
					else scr.UpdateQueue();
					
					double tmpID = roadTypes[si].id;
					
					ERModularRoad[] roads = FindObjectsOfType(typeof(ERModularRoad)) as ERModularRoad[];
					int curAns = 1;
					foreach(ERModularRoad road in roads){
						
						if(road.roadType == tmpID){
							
								curAns = 1;
								
								if(road.roadWidth != roadTypes[si].roadWidth && roadTypes[si].isCustomRoad == false && road.roadShape.Count == roadTypes[si].roadShape.Count){
									
									for(int i=0; i<road.markersExt.Count; i++){
										if(!ERNetworkTools.Vector2ListComparer(road.roadShape, road.markersExt[i].roadShape)){
											curAns = EditorUtility.DisplayDialogComplex(road.name, "The road includes shape changes on one or more markers.\n\nIgnore the road width change for these markers, use the new road width or apply the new road width proportionally to the customized width?", "Ignore", "Use new width", "Apply proportionally");
											break;
										}
									}
								}
									
								ERRoadTypes.OCDQCQCQDQ(roadTypes[si], road, false, curAns, true);
							
							
						}
						
					}
					
					List<ERModularRoad> otherRoads = new List<ERModularRoad>();
					
					EditorUtility.DisplayProgressBar("Update Scene Instances", "Refreshing crossings", 0);
					
					ERCrossings[] crossSegments = FindObjectsOfType(typeof(ERCrossings)) as ERCrossings[];
					
					foreach(ERCrossings crossSegment in crossSegments){
						try{
							crossSegment.UpdateToRoadType(roadTypes[si], ref otherRoads);
							
						} catch {
							Debug.LogError("EasyRoads3Dv3 ERROR: Updating crossing " + crossSegment.gameObject.name + " Failed");
						}
					}
					
				EditorUtility.DisplayProgressBar("Update Scene Instances", "Refreshing roundabouts", 0.25F);	
					ERRoundabouts[] roundaboutSegments = FindObjectsOfType(typeof(ERRoundabouts)) as ERRoundabouts[];
					
					foreach(ERRoundabouts roundaboutSegment in roundaboutSegments){
						try{
							roundaboutSegment.UpdateToRoadType(roadTypes[si]);
						} catch {
							Debug.LogError("EasyRoads3Dv3 ERROR: Updating roundabout " + roundaboutSegment.gameObject.name + " Failed");
						}
					}
					
					EditorUtility.DisplayProgressBar("Update Scene Instances", "Refreshing roads", 0.5F);
					
					foreach(ERModularRoad road in roads){
						
						if(road.roadType == tmpID){
							
							bool other = true;
							
							if(road.startPrefabScript != null){
								if(road.startPrefabScript.isIConnector == false && road.startPrefabScript.isFlexConnector == false) other = false;
							}
							
							if(road.endPrefabScript != null){
								if(road.endPrefabScript.isIConnector == false && road.endPrefabScript.isFlexConnector == false) other = false;
							}
							
							if(other){
								
								try{
									curAns = 1;
									ERRoadTypes.OCDQCQCQDQ(roadTypes[si], road, true, curAns, false);
								} catch {
									Debug.LogError("EasyRoads3Dv3 ERROR: Updating road " + road.gameObject.name + " Failed");
								}
								
							} else {
								if(sceneBase != null) ERRoadTypes.AssignSideObjects(sceneBase, si+1, road);
							}
							
						}
												
					}
					
					EditorUtility.DisplayProgressBar("Update Scene Instances", "Updating side objects", 0.75F);

					if(sceneBase != null) EREditorUtility.UpdateSideObjectsInScene(sceneBase);
					
					EditorUtility.ClearProgressBar();
					
				}

				EditorGUILayout.Space();

				// Deletion stops at the first road, crossing element or crossing sibling that uses
				// this id. Its return exits the whole method, so the rest of this pass is not
				// drawn and GUI.changed is not restored. Otherwise the type is removed, the
				// selection goes back to 0 and the preview mesh is emptied.
				if(GUILayout.Button("Remove Selected Road Type")) {
					
					ERModularRoad[] roads = FindObjectsOfType(typeof(ERModularRoad)) as ERModularRoad[];
					int curAns = 1;
					double tmpID = roadTypes[selectedRoadType-1].id;
					
					foreach(ERModularRoad road in roads){
						
						if(road.roadType == tmpID){
							
							EditorUtility.DisplayDialog("Delete Road Type", "The road type '" + roadTypes[selectedRoadType-1].roadTypeName + "' is currently being used.\n\nDeleting this road type will be aborted.", "ok");

							return;
						}
						
					}
					

					ERCrossingPrefabs[] crossings = FindObjectsOfType(typeof(ERCrossingPrefabs)) as ERCrossingPrefabs[];
					
					foreach(ERCrossingPrefabs crossing in crossings){

						foreach(ERCrossingElement oObj in crossing.crossingElements){
							
							if(oObj != null){
								
								if(oObj.roadType == tmpID){
									
									EditorUtility.DisplayDialog("Delete Road Type", "The road type '" + roadTypes[selectedRoadType-1].roadTypeName + "' is currently being used on crossings in the scene.\n\nDeleting this road type will be aborted.", "ok");
									
									return;
								}
							}
						}
						
						foreach(ERConnectionSibling oSibling in crossing.siblings){
							
							if(oSibling != null){
								
								if(oSibling.roadType.id == tmpID){
									
									EditorUtility.DisplayDialog("Delete Road Type", "The road type '" + roadTypes[selectedRoadType-1].roadTypeName + "' is currently being used on crossings in the scene.\n\nDeleting this road type will be aborted.", "ok");
									
									return;
								}
							}
						}
					}
					
					roadTypes.RemoveAt(selectedRoadType-1);
					selectedRoadType = 0;
					
					if(scr != null){
						scr.selectedNewRoadType = 0;
					}
					
					if (ERRoadTools.rtg != null){
						if (ERRoadTools.rtg.GetComponent<MeshFilter>() != null) {
							if (ERRoadTools.rtg.GetComponent<MeshFilter>().sharedMesh != null) {
								ERRoadTools.rtg.GetComponent<MeshFilter>().sharedMesh.Clear();
							}
						}
					}
				}
				
				GUI.enabled = true;
				
				// Changes made while a type is selected update its timestamp. The preview is
				// rebuilt only when sidewalkVisualFlag is set. logChange is set on the scene base
				// only while no ERPrefab inspector has stored _scr.
				if(GUI.changed && selectedRoadType != 0){
					roadTypes[si].UpdateTimestamp();

					if(sidewalkVisualFlag){
						ERRoadTools.OCQOCCDOQO(roadTypes[si]);
					}
					
					if(_scr == null && scr != null) scr.logChange = true;

				}
				
				GUI.changed = changeCheck;
				
				GUILayout.Space(25);
				
			}
			
		}
		
		public void OnSceneGUI() {

			OnSceneGUI(roadTypeList, sidewalkList);

		}

		/// <summary>
		/// Does nothing with no selection. Shape data that is not set yet is replaced by a new
		/// ERRoadShape, and the method returns for this frame, so handles appear on the next one.
		/// </summary>
		public static void OnSceneGUI(List<ERRoadTypes> roadTypes, List<ERSideWalk> sidewalks){
			
			if(selectedRoadType == 0){
			}
			
			else {
				
				if(roadTypes[selectedRoadType-1].roadShapeData.isset == false) {
					Debug.Log("road data requires update to v3.2: " + roadTypes[selectedRoadType-1].roadTypeName);
					roadTypes[selectedRoadType-1].roadShapeData = new ERRoadShape(roadTypes[selectedRoadType-1].roadWidth);
					return;
				}
				
				Vector3 v3;
				
				Vector3 v3LeftStart; Vector3 v3LeftEnd; Vector3 v3RightStart; Vector3 v3RightEnd; Vector3 v3MidStart; Vector3 v3MidEnd;
				
				GameObject rtg = ERRoadTools.rtg;
				if(rtg == null) return;
				
				EditorUtility.SetSelectedWireframeHidden(rtg.GetComponent<Renderer>(), true);
				
				Transform goTr = rtg.transform;

				int ix = roadTypes[selectedRoadType-1].roadShapeData.selectedNode;
				
				#region Visualize road data
					
					// Lines are drawn between the first points of neighbouring rows of
					// ERRoadTools.vecs and across each row. The row whose index equals the
					// selected node is drawn yellow. The across-row count comes from vecs[0], so
					// every row needs at least that many points.
					for(int i=0; i<ERRoadTools.vecs.Count; i++){
						
						Handles.color = Color.white;
						
						if(i < ERRoadTools.vecs.Count-1){
							
							v3LeftStart = goTr.TransformPoint(ERRoadTools.vecs[i][0]);
							v3LeftEnd = goTr.TransformPoint(ERRoadTools.vecs[i+1][0]);
							
							Handles.DrawLine(v3LeftStart, v3LeftEnd);
							
						}
						
						if(i == ix) Handles.color = Color.yellow;
						else Handles.color = Color.white;
						
						for(int j=0; j<ERRoadTools.vecs[0].Count-1; j++){
							
							v3LeftStart = goTr.TransformPoint(ERRoadTools.vecs[i][j]);
							v3LeftEnd = goTr.TransformPoint(ERRoadTools.vecs[i][j+1]);
							
							Handles.DrawLine(v3LeftStart, v3LeftEnd);
							
						}
						
					}
					
				#endregion
						
				if(roadTypes[selectedRoadType-1].roadShapeData.nodesV3.Count == 0) {
					return;
				}
				
				// Each node gets a position handle turned to the camera direction. A drag is
				// converted back to local space, and the x change is negated when the camera yaw
				// is strictly between 90 and 270. Example: yaw 180 and a local drag of +0.5 adds
				// -0.5. The node, preview and main shape are then rebuilt, and the timestamp is
				// updated. nodesV3 needs at least as many entries as nodes.
				if(roadShapeModeInt == 0){
					
					for(int i=0; i<roadTypes[selectedRoadType-1].roadShapeData.nodes.Count; i++){
						
						v3 = goTr.TransformPoint(roadTypes[selectedRoadType-1].roadShapeData.nodesV3[i]);
						
						Vector3 v3T = v3;
						
						Vector3 eulerAngles = ERRoadUtility.GetEulerAngles(ERRoadTools.camdir);
						
						Quaternion q = Quaternion.identity;
						q.eulerAngles = eulerAngles;
						
						v3T = Handles.PositionHandle(v3T, q);
						
						if(v3T != v3){
							
							v3 = goTr.InverseTransformPoint(v3T);
							
							float addX = v3.x - roadTypes[selectedRoadType-1].roadShapeData.nodesV3[i].x;
							
							if(addX != 0){
								if(eulerAngles.y > 90 && eulerAngles.y < 270){
									addX *= -1;
								}
							}
							
							float addY = v3.y - roadTypes[selectedRoadType-1].roadShapeData.nodesV3[i].y;
							
							if(addX != 0 || addY != 0){

								roadTypes[selectedRoadType-1].roadShapeData.nodes[i] += new Vector2(addX, addY);
								roadTypes[selectedRoadType-1].roadShapeData.selectedNode = i;

								ERRoadTools.OCCQQOOCCQ(roadTypes[selectedRoadType-1]);
								
								ERRoadTools.OCQOCCDOQO(roadTypes[selectedRoadType-1]);
								ERRoadTools.RebuildMainRoadShape(roadTypes[selectedRoadType-1]);

								roadTypes[selectedRoadType-1].UpdateTimestamp();
							}
						}
						
					}
					
				} else if(roadShapeModeInt == 1 && selectedRoadTypeSidewalk > 0){
					
					// The left handle starts at vecs[0][2], offset along the perpendicular of the
					// camera direction by the stored offset. A new position accepted by ODQDOOOOOO
					// snaps to a shape node's distance from roadShape[0].x when it is within
					// 0.025. Example: node x values -3, -1, 1, 3 give distances 0, 2, 4, 6, so a
					// drag of 2.01 stores 2 and a drag of 2.1 stores 2.1. Any other position
					// resets the offset to 0.
					v3 = goTr.TransformPoint(ERRoadTools.vecs[0][2]);
					
					Vector3 v3T = v3;
				
					Vector3 offsetDir = new Vector3(ERRoadTools.camdir.z, 0, -ERRoadTools.camdir.x);
					
					v3T += offsetDir * roadTypes[selectedRoadType-1].roadShapeData.leftSidewalkOffset;
					
					Vector3 v3TT = v3T;
					
					v3T = Handles.Slider(v3T, offsetDir);
					
					if(v3T != v3TT){
						
						Vector3 endVectorLeft = goTr.TransformPoint(ERRoadTools.vecs[0][3]);
						Vector3 endVectorRight = goTr.TransformPoint(ERRoadTools.vecs[0][0]);
						
						if(ERNetworkTools.ODQDOOOOOO(endVectorLeft, endVectorRight, v3T)){
							
							float dif = Vector3.Distance(v3, v3T);
							
							float dif1 = 1000;
							float dif2 = dif;
							
							foreach(Vector2 v2 in roadTypes[selectedRoadType-1].roadShape){
								
								float tmpDif = Mathf.Abs(roadTypes[selectedRoadType-1].roadShape[0].x - v2.x);
								
								float tmpDif2 = Mathf.Abs(dif2 - tmpDif);
								
								if(tmpDif2 < dif1 && tmpDif2 < 0.025){
									dif1 = tmpDif2;
									dif = tmpDif;
								}
								
							}
							
							roadTypes[selectedRoadType-1].roadShapeData.leftSidewalkOffset = dif;
							
							// The sidewalk is rebuilt from the first row without its first point,
							// using side -1 and the negated offset.
							List<Vector3> sideVecsLeft = new List<Vector3>(ERRoadTools.vecs[0]);
							sideVecsLeft.RemoveAt(0);
							
							ERSideWalk sidewalkLeft = sidewalks[selectedRoadTypeSidewalk-1];
							
							ERSideWalkVecs.OOQQDOOCCD(sidewalkLeft, ERRoadTools.swgLeft, sideVecsLeft, -1, -roadTypes[selectedRoadType-1].roadShapeData.leftSidewalkOffset, true);
						
						} else {
							roadTypes[selectedRoadType-1].roadShapeData.leftSidewalkOffset = 0;
						}
						
						roadTypes[selectedRoadType-1].UpdateTimestamp();
					}
					
					// Mirrors the left handle on the last row: the direction is reversed, the
					// ODQDOOOOOO test must be false instead of true, and the sidewalk is built
					// with side 1.
					v3 = goTr.TransformPoint(ERRoadTools.vecs[ERRoadTools.vecs.Count-1][2]);
					
					v3T = v3;
					
					offsetDir = new Vector3(-ERRoadTools.camdir.z, 0, ERRoadTools.camdir.x);
					
					v3T += offsetDir * roadTypes[selectedRoadType-1].roadShapeData.rightSidewalkOffset;
					
					v3TT = v3T;
					
					v3T = Handles.Slider(v3T, offsetDir);
					
					if(v3T != v3TT){
					

						Vector3 endVectorLeft = goTr.TransformPoint(ERRoadTools.vecs[ERRoadTools.vecs.Count-1][3]);
						Vector3 endVectorRight = goTr.TransformPoint(ERRoadTools.vecs[ERRoadTools.vecs.Count-1][0]);
						
						if(ERNetworkTools.ODQDOOOOOO(endVectorLeft, endVectorRight, v3T) == false){
							
							float dif = Vector3.Distance(v3, v3T);
							
							float dif1 = 1000;
							float dif2 = dif;
							
							foreach(Vector2 v2 in roadTypes[selectedRoadType-1].roadShape){
								
								float tmpDif = Mathf.Abs(roadTypes[selectedRoadType-1].roadShape[0].x - v2.x);
								
								float tmpDif2 = Mathf.Abs(dif2 - tmpDif);
								
								if(tmpDif2 < dif1 && tmpDif2 < 0.025){
									dif1 = tmpDif2;
									dif = tmpDif;
								}
								
							}
							
							roadTypes[selectedRoadType-1].roadShapeData.rightSidewalkOffset = dif;
							
							List<Vector3> sideVecsRight = new List<Vector3>(ERRoadTools.vecs[ERRoadTools.vecs.Count-1]);
							sideVecsRight.RemoveAt(0);
							
							ERSideWalk sidewalkRight = sidewalks[selectedRoadTypeSidewalk-1];
							
							ERSideWalkVecs.OOQQDOOCCD(sidewalkRight, ERRoadTools.swgRight, sideVecsRight, 1, -roadTypes[selectedRoadType-1].roadShapeData.rightSidewalkOffset, true);
						
						} else {
							roadTypes[selectedRoadType-1].roadShapeData.rightSidewalkOffset = 0;
						}

						roadTypes[selectedRoadType-1].UpdateTimestamp();
					}
					
				} else if(roadShapeModeInt == 2){
					
					// The lane frame uses the first and last points of the first and last rows.
					// width is half the distance between the two left points. Negative lane
					// positions interpolate from the mid points toward the start points by the
					// absolute value, and non-negative ones interpolate toward the end points.
					v3LeftStart = goTr.TransformPoint(ERRoadTools.vecs[0][0]);
					v3LeftEnd = goTr.TransformPoint(ERRoadTools.vecs[ERRoadTools.vecs.Count-1][0]);
					
					v3RightStart = goTr.TransformPoint(ERRoadTools.vecs[0][ERRoadTools.vecs[0].Count-1]);
					v3RightEnd = goTr.TransformPoint(ERRoadTools.vecs[ERRoadTools.vecs.Count-1][ERRoadTools.vecs[ERRoadTools.vecs.Count-1].Count-1]);
					
					v3MidStart = Vector3.Lerp(v3LeftStart, v3LeftEnd, 0.5F);
					v3MidEnd = Vector3.Lerp(v3RightStart, v3RightEnd, 0.5F);
					
					float width = Vector3.Distance(v3LeftStart, v3MidStart);
					float length = Vector3.Distance(v3LeftStart, v3LeftEnd);
					
					Color cM;
					
					Color col1 = new Color(0.5F, 0.5F, 0.5F, 0.5F);
					Color col2 = new Color(1, 1, 1, 0.5F);
					Color col3 = new Color(1F, 1, 0F, 0.5F);
					
					// Lane colours come from the first ERModularBase found, searched only once.
					// Otherwise they are grey for left lanes and white for right lanes, and the
					// selected lane is always yellow.
					if(baseScript == null && baseScriptSet == false){
						baseScript = FindObjectOfType(typeof(ERModularBase)) as ERModularBase;
						baseScriptSet = true;
					}
					
					if(baseScript != null) {
						col1 = baseScript.leftLaneHandleColour;
						col2 = baseScript.rightLaneHandleColour;
					}
					
					for(int i=0; i<roadTypes[selectedRoadType-1].roadShapeData.lanes.Count; i++){
						
						Vector3 laneStart, laneEnd;
						if(roadTypes[selectedRoadType-1].roadShapeData.lanes[i].position < 0){
							laneStart = Vector3.Lerp(v3MidStart, v3LeftStart, (-1)*roadTypes[selectedRoadType-1].roadShapeData.lanes[i].position);
							laneEnd = Vector3.Lerp(v3MidEnd, v3RightStart, (-1)*roadTypes[selectedRoadType-1].roadShapeData.lanes[i].position);
						}else{
							laneStart = Vector3.Lerp(v3MidStart, v3LeftEnd, roadTypes[selectedRoadType-1].roadShapeData.lanes[i].position);
							laneEnd = Vector3.Lerp(v3MidEnd, v3RightEnd, roadTypes[selectedRoadType-1].roadShapeData.lanes[i].position);
						}
						
						if(i == roadTypes[selectedRoadType-1].roadShapeData.selectedLaneNode) cM = col3;
						else {
							if(roadTypes[selectedRoadType-1].roadShapeData.lanes[i].direction == ERLaneDirection.left)
								cM = col1;
							else cM = col2;
						}
						
						Handles.color = cM;
						
						Handles.DrawDottedLine(laneStart, laneEnd, 5);	
						
						v3 = laneStart;
						
						Vector3 v3T = v3;
						
						Vector3 eulerAngles = ERRoadUtility.GetEulerAngles(ERRoadTools.camdir);
						
						Quaternion q = Quaternion.identity;
						q.eulerAngles = eulerAngles;
						
						v3T = Handles.PositionHandle(v3T, q);
						
						if(v3T != v3){

							ERLane tmpLane = roadTypes[selectedRoadType-1].roadShapeData.lanes[i];
							
							v3 = goTr.InverseTransformPoint(v3T);
							
							// A dragged lane is placed by its plain distance from the left start
							// point, without projecting onto the road. Under width it becomes dif
							// / width - 1, which falls in -1..0; otherwise it is the distance from
							// the mid start divided by width. Example: width 4 and a distance of 1
							// gives -0.75; a distance of 2 from the mid start gives 0.5.
							float dif = Vector3.Distance(v3T, v3LeftStart);

							if(dif < width) {
								tmpLane.position = dif/width - 1;							
							} else {
								dif = Vector3.Distance(v3T, v3MidStart);
								tmpLane.position = dif/width;						
							}
							roadTypes[selectedRoadType-1].roadShapeData.lanes[i] = tmpLane;

							roadTypes[selectedRoadType-1].roadShapeData.selectedLaneNode = i;
							roadTypes[selectedRoadType-1].UpdateTimestamp();
						}

						
					}
					
				}
				

	
			}
			
		}
		
		/// <summary>
		/// Lists the road type's decal presets, one row each. collapsed set to true shows the
		/// detail fields. Delete removes the entry and calls GUIUtility.ExitGUI, which ends this
		/// GUI pass so the shortened list is not read further. Changing a decal's prefab calls
		/// OOOQQQOQDO on it.
		/// </summary>
		public static void ODOQCCQCOQ(ERModularBase scr, ERRoadTypes roadType){

			GUILayout.Label("Start / End Decals", EditorStyles.boldLabel);
			
			List<int> deleteIndexes = new List<int>();
			
			List<float> tmpDistanceList = new List<float>();
			List<ERDecal> decalPresets = roadType.decalPresets;
			
			if(decalPresets.Count == 0){
				GUILayout.Label("No decal presets available for this road type");
			}
			
			for(int i=0; i<decalPresets.Count; i++){
				
				EditorGUILayout.BeginHorizontal();
			
					string objName = "No object selected";
					
					if(decalPresets[i].decalPrefab != null && decalPresets[i].type == ERDecalType.decal) objName = decalPresets[i].decalPrefab.name;
					else if(decalPresets[i].type != ERDecalType.decal) objName = "Name";
					
						decalPresets[i].collapsed = EditorGUILayout.Foldout(decalPresets[i].collapsed, objName, true);
					
						GUILayout.FlexibleSpace();
					
						GameObject tmpGo = null;
					
						if(decalPresets[i].type == ERDecalType.decal){
							tmpGo = decalPresets[i].decalPrefab;
							decalPresets[i].decalPrefab = (GameObject)EditorGUILayout.ObjectField(decalPresets[i].decalPrefab, typeof(GameObject), false);
						} else {
							decalPresets[i].name = EditorGUILayout.TextField(decalPresets[i].name);
						}


						if(GUILayout.Button("Delete")) {
							roadType.decalPresets.RemoveAt(i);
							GUIUtility.ExitGUI();
						}
			
				EditorGUILayout.EndHorizontal();

				if(tmpGo != decalPresets[i].decalPrefab){
					decalPresets[i].OOOQQQOQDO();
				}
				
				if(decalPresets[i].collapsed){
					
					ODCQCODDDC(scr, roadType, decalPresets[i]);
					
					EditorGUILayout.Space();
					
					// A thin separator is drawn with Handles along the top edge of an empty
					// horizontal group.
					Rect c = EditorGUILayout.BeginHorizontal();
						Handles.color = new Color(0.35F, 0.35F, 0.35F, 1);
						Handles.DrawLine(new Vector2(c.x-0, c.y), new Vector2(c.width+10, c.y));
					EditorGUILayout.EndHorizontal();
					
					EditorGUILayout.Space();
				
				}

				GUILayout.Space(5);

				
			}

			EditorGUILayout.Space();
			EditorGUILayout.Space();

			Rect r = EditorGUILayout.BeginHorizontal();
				Handles.color = new Color(0.35F, 0.35F, 0.35F, 1);
				Handles.DrawLine(new Vector2(r.x-0, r.y), new Vector2(r.width+10, r.y));
			EditorGUILayout.EndHorizontal();

			EditorGUILayout.Space();

			#region Add new decal preset
			// The field always shows null again, so dropping a prefab adds one preset sized to the
			// road width. The button below adds a preset with newPrefab, which is null unless a
			// prefab was dropped on the same pass.
			GameObject newPrefab = (GameObject)EditorGUILayout.ObjectField("New Decal Object", null, typeof(GameObject), false);

			if(newPrefab != null){
				roadType.decalPresets.Add(ERDecal.CreateInstance(newPrefab, roadType.roadWidth));
			}
			
				if(GUILayout.Button("Add New Decal Object")) {
					roadType.decalPresets.Add(ERDecal.CreateInstance(newPrefab, roadType.roadWidth));
				}
			
			#endregion
				
		}
		
		public static void ODCQCODDDC(ERModularBase scr, ERRoadTypes roadType, ERDecal decal){
			ODCQCODDDC(scr, roadType, decal, null);
		}
		
		/// <summary>
		/// Shows different fields for each decal type; the UV buttons are disabled while the decal
		/// has no material, because OQQODOQODC reads its texture. For a plain decal, End Rotation
		/// is disabled when the position is start. For a blob decal, a new length rematches its
		/// distances to the UV break points. For an exit road, any change rebuilds its mesh from
		/// copies of its current lists and clears GUI.changed; otherwise the earlier flag is
		/// restored.
		/// </summary>
		public static void ODCQCODDDC(ERModularBase scr, ERRoadTypes roadType, ERDecal decal, ERExitRoad exitRoad){
			
			string[] strings = new string[]{"High", "Medium", "Low"};
			
			bool changeCheck = GUI.changed;
			GUI.changed = false;
			
			if(decal.type == ERDecalType.decal){
				decal.priority = EditorGUILayout.Popup("  Priority", decal.priority, strings);
			
				decal.position = (ERDecalPosition)EditorGUILayout.EnumPopup("  Position", decal.position);

				decal.scale = EditorGUILayout.FloatField("  Scale", decal.scale);

                decal.baseWidth = EditorGUILayout.FloatField("  Road Section Width", decal.baseWidth);
				decal.heightOffset = EditorGUILayout.FloatField("  Height Offset", decal.heightOffset);

				bool tmpBool = GUI.enabled;
				
					if(decal.position == ERDecalPosition.start) GUI.enabled = false;

					decal.endRotation = EditorGUILayout.FloatField("  End Rotation", decal.endRotation);

				GUI.enabled = tmpBool;

			} else if(decal.type == ERDecalType.blob){
				
				decal.material = (Material)EditorGUILayout.ObjectField("  Material", decal.material, typeof(Material), false);
				decal.width = EditorGUILayout.FloatField("  Decal Width", decal.width);
				
				float tmpF = decal.length;
				
				decal.length = EditorGUILayout.FloatField("  Decal Length", decal.length);
				
				if(tmpF != decal.length){
					decal.MatchDistances(ref decal.distances, decal.uvBreakPoints, decal.length);
				}
				
				decal.xOffset = EditorGUILayout.FloatField("  X Offset", decal.xOffset);
				decal.startOffset = EditorGUILayout.FloatField("  Start Offset", decal.startOffset);
				decal.endOffset = EditorGUILayout.FloatField("  End Offset", decal.endOffset);
				decal.heightOffset = EditorGUILayout.FloatField("  Height Offset", decal.heightOffset);
				
				if(decal.material == null) GUI.enabled = false;
				
					EditorGUILayout.BeginHorizontal();
					
						GUILayout.Space(10);
						
						if(GUILayout.Button("UV Editor")) {
							OQQODOQODC(scr, roadType, decal, 0, exitRoad);
						}
					
					EditorGUILayout.EndHorizontal();
				
				GUI.enabled = true;
				
			} else if(decal.type == ERDecalType.connection){

				decal.heightOffset = EditorGUILayout.FloatField("  Height Offset", decal.heightOffset);
				decal.material = (Material)EditorGUILayout.ObjectField("  Material", decal.material, typeof(Material), false);
				
				
				GUILayout.Space(10);
				GUILayout.Label("  Exit Start / Mid section", EditorStyles.boldLabel);
				
				EditorGUILayout.BeginHorizontal();
				
					decal.width = EditorGUILayout.FloatField(new GUIContent("  Decal Width", "The width of the decal between the motorway and ramp and also represented by the UV coordinates"), decal.width);
					
					// Sets the width to the x distance between the two right lane-marking nodes,
					// and only when the shape data is set; " x 2" doubles the current width under
					// the same condition.
					if(GUILayout.Button("Edge Line Width")){
						if(roadType.roadShapeData.isset){
							decal.width = (roadType.roadShapeData.nodes[roadType.roadShapeData.outerOuterLaneMarkingRightIndex].x - roadType.roadShapeData.nodes[roadType.roadShapeData.outerLaneMarkingRightIndex].x);
						}
					}
					
					if(GUILayout.Button(" x 2")){
						if(roadType.roadShapeData.isset){
							decal.width *= 2;
						}
					}
					
				EditorGUILayout.EndHorizontal();
				
				decal.xOffset = EditorGUILayout.FloatField(new GUIContent("  X Offset", "The X offset relative to the left side of the motorway right line marking"), decal.xOffset);
				
				decal.length = EditorGUILayout.FloatField(new GUIContent("  Start Distance", "The distance starting from the save position for which the Start UV coordinates should be used. This is usually asphalt only with no line markings"), decal.length);
				
				if(decal.material == null) GUI.enabled = false;
				
				EditorGUILayout.BeginHorizontal();
				
					GUILayout.Space(10);
					
					if(GUILayout.Button("Start Section UV Coordinates")) {
						OQQODOQODC(scr, roadType, decal, 0, exitRoad);
					}
				
				EditorGUILayout.EndHorizontal();
				
				GUILayout.Space(5);
				
				EditorGUILayout.BeginHorizontal();
				
					GUILayout.Space(10);
					
					if(GUILayout.Button("Mid Section UV Coordinates")) {
						OQQODOQODC(scr, roadType, decal, 1, exitRoad);
					}
				
				EditorGUILayout.EndHorizontal();
				
				GUI.enabled = true;

				GUILayout.Space(15);
				GUILayout.Label("  End Split Section", EditorStyles.boldLabel);
				
				decal.width = EditorGUILayout.FloatField(new GUIContent("  Decal Width", "The width of the selected UV Coordinates, the actual split section width is customizable"), decal.width);
				
				decal.startOffset = EditorGUILayout.FloatField(new GUIContent("  X Offset", "The X offset relative to right side of the motorway right line marking"), decal.startOffset);
				
				if(decal.material == null) GUI.enabled = false;
				
				EditorGUILayout.BeginHorizontal();
				
					GUILayout.Space(10);
					
					if(GUILayout.Button("Split Section UV Coordinates")) {
						OQQODOQODC(scr, roadType, decal, 2, exitRoad);
					}
				
				EditorGUILayout.EndHorizontal();
				
				GUI.enabled = true;
				
			} else if(decal.type == ERDecalType.crosswalk){

				decal.heightOffset = EditorGUILayout.FloatField("  Height Offset", decal.heightOffset);
				decal.material = (Material)EditorGUILayout.ObjectField("  Material", decal.material, typeof(Material), false);
				
				decal.width = EditorGUILayout.FloatField(new GUIContent("  Decal Width", "The width of the decal represented by the UV ccordinates region"), decal.width);
				
				decal.xOffset = EditorGUILayout.FloatField(new GUIContent("  Offset", "The X offset relative to the left side of the motorway right line marking"), decal.xOffset);
				
				if(decal.material == null) GUI.enabled = false;
				
				EditorGUILayout.BeginHorizontal();
				
					GUILayout.Space(10);
					
					if(GUILayout.Button("UV Coordinates")) {
						OQQODOQODC(scr, roadType, decal, 0, exitRoad);
					}
				
				EditorGUILayout.EndHorizontal();
				
				GUI.enabled = true;
				
				GUILayout.Space(15);

				GUI.enabled = true;
			}

			if(GUI.changed && exitRoad != null){
				
				List<Vector3> vecs = new List<Vector3>(exitRoad.vecs);
				List<Vector2> uvs = new List<Vector2>(exitRoad.uvsArray);
				List<Color> colors = new List<Color>(exitRoad.colors);
				List<int> tris = new List<int>(exitRoad.tris);
				
				exitRoad.BuildMeshInit(exitRoad, vecs, uvs, tris, colors, exitRoad.roadType.roadMaterial, exitRoad.road);
				
				GUI.changed = false;
			} else {
				GUI.changed = changeCheck;
			}
		}
		
		/// <summary>
		/// Reuses the open SidewalkUVEditor or creates one, sets its size to 500 by 400 while
		/// keeping its position, and shows it. It is loaded with the road type's UV list and the
		/// decal material's main texture, so decal.material must not be null. The window is then
		/// handed the decal, its break points, the exit road and uvIndex, where 0, 1 and 2 select
		/// the start, mid and split UV regions.
		/// </summary>
		public static void OQQODOQODC(ERModularBase scr, ERRoadTypes roadType, ERDecal decal, int uvIndex, ERExitRoad exitRoad){
			
			SidewalkUVEditor oqdWindow = null;
			
			if(SidewalkUVEditor.instance == null){
				oqdWindow = (SidewalkUVEditor)ScriptableObject.CreateInstance(typeof(SidewalkUVEditor));
			} else {
				oqdWindow = SidewalkUVEditor.instance;
			}
			
			oqdWindow.position = new Rect(oqdWindow.position.x, oqdWindow.position.y, 500, 400);
			
			oqdWindow.titleContent = new GUIContent ("UV Editor");
			
			oqdWindow.Show();
			
			Material tmpMat = decal.material;
			List<float> uvX = roadType.roadShapeUVs;
			
			List<List<Vector3>> vecs2 = null;
			
			List<Vector2> uvs = new List<Vector2>();
			
			Vector2[] points2 = new Vector2[2];
			
			if(uvIndex == 0){
				points2[0] = decal.uvLeftTop;
				points2[1] = decal.uvRightBottom;
			} else if(uvIndex == 1){
				points2[0] = decal.uvLeftTop1;
				points2[1] = decal.uvRightBottom1;
			} else if(uvIndex == 2){
				points2[0] = decal.uvLeftTop2;
				points2[1] = decal.uvRightBottom2;
			}

			oqdWindow.OODODODDCQ(0, null, uvX, tmpMat.mainTexture, null, null, vecs2, null, null, null, null, null, roadType);
			if(scr != null) oqdWindow.OQCQQCODOD.lockedTexture = scr.lockedTexture;
			oqdWindow.OQCQQCODOD.decal = decal;
			oqdWindow.OQCQQCODOD.points2 = decal.uvBreakPoints;
			oqdWindow.OQCQQCODOD.uvIndex = uvIndex;
			oqdWindow.OQCQQCODOD.exitRoad = exitRoad;
		}
		

			
	}
	
}
