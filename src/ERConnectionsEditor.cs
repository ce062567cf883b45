/*
 * Editor-side static helpers for connection prefabs. They draw the inspector panel that lists
 * dynamic and custom prefabs and attaches a chosen one to a road marker, and they split a road so
 * a prefab can be inserted between its two parts. They also draw scene-view handles for rotation
 * priority, roundabout rotation connections and sidewalk pieces, create prefab assets on disk and
 * run one-off data upgrades. Shared state lives in static fields: a hover found by one OnScene
 * pass is acted on at the next mouseDown, and CheckConnections sets the prefab that
 * RotateConnections and OOOQQDDDQQ read. Prefab list selections live in static fields of
 * OCODQODCOO.
 */
using UnityEngine;
using UnityEditor;
using System.Collections.Generic;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor
{
	/// <summary>
	/// Every member is static. Deriving from MonoBehaviour makes Instantiate, DestroyImmediate and
	/// FindObjectsOfType available unqualified below.
	/// </summary>
	public class ERConnectionsEditor : MonoBehaviour {
		/// <summary>
		/// Hovered handle state, with -1 meaning nothing is hovered. This field indexes
		/// ERCrossings.sidewalkControlPoints. The next two name a sidewalk control element and
		/// which of its handles is hovered: 0 centre, 1 left, 2 right.
		/// </summary>
		public static int selectedSidewalkControlPoints = -1;
		public static int selectedSidewalkControlElement = -1;
		public static int selectedSidewalkControlInt = -1;
		/// <summary>
		/// Set by CheckConnections from scr.ODCDOCDCCOScript. RotateConnections and OOOQQDDDQQ read
		/// it without setting it, so CheckConnections has to run first.
		/// </summary>
		public static ERCrossingPrefabs prefab;
		/// <summary>
		/// Result of CheckConnections: whether the prefab has another element that a connected road
		/// could be moved to.
		/// </summary>
		public static bool connectionMatches = false;
		/// <summary>
		/// Cleared by OOQDODQQQO when the chosen end of the selected road already has a prefab
		/// attached.
		/// </summary>
		public static bool attachPrefab = true;


		/// <summary>
		/// Draws the connection-prefab panel and returns false only when a prefab was attached to a
		/// road end during this call, telling the caller not to instantiate one in the scene as
		/// well. With no usable road selected (none, a closed track or a side object), it offers
		/// the full dynamic and custom lists and only records the choice. Otherwise it offers the
		/// filtered Tmp lists and attaches the pick at marker scr.OCQQOOQCDQ.
		/// </summary>
		public static bool OOQDODQQQO(ERModularBase scr,OCODQODCOO eScr){
			bool instantiateNewOnScene = true;
			
			if(scr.OQODDCQDQQ == null || scr.OQODDCQDQQ.closedTrack || scr.OQODDCQDQQ.isSideObject) {
				eScr.TopBanner(" Add New Connection Prefab","http://help.example/EasyRoads3D/v3/html/toolbar.html#addCrossing",scr.menuTexs[2]);
				
			} else {
				attachPrefab = true;
				// Marker 0 checks the road's start prefab and any other marker its end prefab.
				// Because && binds tighter than ||, the two conditions are evaluated as separate
				// cases.
				if(scr.OCQQOOQCDQ == 0 && scr.OQODDCQDQQ.startPrefabScript == null || scr.OCQQOOQCDQ != 0 && scr.OQODDCQDQQ.endPrefabScript == null){
					eScr.TopBanner(" Attach New Connection Prefab to","http://help.example/EasyRoads3D/v3/html/toolbar.html#addCrossing",scr.menuTexs[2]);
					GUILayout.Space(15);
					EditorGUILayout.BeginHorizontal();
					GUILayout.Space(0);
					GUILayout.Label(scr.selRoadTexture);
					GUILayout.Label(scr.OQODDCQDQQ.gameObject.name);
					GUILayout.FlexibleSpace();
					EditorGUILayout.EndHorizontal();
				} else{
					GUILayout.Space(15);
					GUILayout.Label("A connection prefab is already attached to this marker");
					attachPrefab = false;
				}
				
				GUILayout.Space(15);
				// Clearing the road and setting the marker to -1 sends the panel back to the full
				// prefab lists on the next repaint.
				if(GUILayout.Button("Instantiate New Connection Prefab")){
					scr.OQODDCQDQQ = null;
					scr.OCQQOOQCDQ = -1;
				}
				
			}
			GUILayout.Space(20);

			GUILayout.Space(10);
			EditorGUILayout.BeginHorizontal();
			string text = "Prefab Display: ";
			GUILayout.Label(text, GUILayout.Width(125));
			// A slider value of 0 shows plain name lists. Any other value switches to a thumbnail
			// grid whose cell size follows from the value.
			scr.prefabsDisplayType = GUILayout.HorizontalSlider(scr.prefabsDisplayType, 0, 68);
			EditorGUILayout.EndHorizontal();
			GUILayout.Space(10);
			// These stay 0 in list mode, where the grid is never drawn.
			float textureSize = 0;
			int textureCount = 0;
			int textureRows = 0;
			if(scr.prefabsDisplayType != 0) {
				// The highlight texture is created once and reused as the background of the
				// selected cell.
				if(OCODQODCOO.OOQQOCDCOO == null) OCODQODCOO.OOQQOCDCOO = EREditorUtility.OQDQDDODDC();
				// Grid layout: the first size is the slider value plus 50, which sets how many
				// cells fit in the view width less 55 pixels. The size is then stretched so that
				// many cells fill the width exactly. Example: a width of 455 and a slider of 50
				// give 100, floor(400/100) = 4 per row, and each cell is 400/4 = 100. Ten custom
				// prefabs then need ceil(10/4) = 3 rows.
				textureSize = scr.prefabsDisplayType + 50;
				textureCount = Mathf.RoundToInt(Mathf.Floor((EditorGUIUtility.currentViewWidth - 55) / textureSize));
				// This row count is for the custom list only; the dynamic list computes its own
				// below.
				textureRows = Mathf.RoundToInt(Mathf.Ceil(OCODQODCOO.customPrefabNames.Length / ((float)textureCount)));
				textureSize = (EditorGUIUtility.currentViewWidth - 55) / ((float)textureCount);
			}

			if(scr.OQODDCQDQQ == null || scr.OQODDCQDQQ.closedTrack || scr.OQODDCQDQQ.isSideObject){
				if(OCODQODCOO.dynamicPrefabNames.Length > 0) {
					GUILayout.Label("Dynamic Prefabs: ", EditorStyles.boldLabel);
					// The selection is remembered before drawing, so a change made by the grid or
					// by a click can be detected afterwards.
					int tempDynPrefabSelection = OCODQODCOO.OQDCOQCDOQ;
					if(scr.prefabsDisplayType == 0) {
						OCODQODCOO.OQDCOQCDOQ = GUILayout.SelectionGrid(OCODQODCOO.OQDCOQCDOQ, OCODQODCOO.dynamicPrefabNames, 1);
					} else {

						// Dynamic prefabs have their mesh assets created before thumbnails are
						// fetched.
						EREditorUtility.CreateDynamicMeshAssets(OCODQODCOO.dynamicPrefabNames,scr);
						// Thumbnails are refilled when their count differs from the name list.
						// While any is still null they are reloaded, but only while textureCounter
						// is below 6. That counter is shared with the custom list and rises once
						// per null slot, so reload passes stop after enough attempts across
						// repaints.
						if(OCODQODCOO.OCOODDOOOQ.Length != OCODQODCOO.dynamicPrefabNames.Length) {
							OCODQODCOO.OCOODDOOOQ = EREditorUtility.OCDCOOQDQD("dynamic prefabs",OCODQODCOO.dynamicPrefabNames);
						} else {
							if(OCODQODCOO.textureCounter < 6) {
								for(int i=0;i<OCODQODCOO.OCOODDOOOQ.Length;i++){
									if(OCODQODCOO.OCOODDOOOQ[i] == null){
										OCODQODCOO.OCOODDOOOQ = EREditorUtility.OCDCOOQDQD("dynamic prefabs",OCODQODCOO.dynamicPrefabNames);
										OCODQODCOO.textureCounter++;
									}
								}
							}
						}

						// Each row is drawn as a line of buttons followed by a line of name labels
						// of the same width. Cells past the end of the list are skipped.
						int dynamicTextureRows = Mathf.RoundToInt(Mathf.Ceil(OCODQODCOO.dynamicPrefabNames.Length / ((float)textureCount)));
						for(int i=0;i<dynamicTextureRows;i++){
							EditorGUILayout.BeginHorizontal();
							for(int j=0;j<textureCount;j++){
								if(i*textureCount+j<OCODQODCOO.dynamicPrefabNames.Length) {
									GUIStyle s = "Button";
									// The Button style is copied, so highlighting one cell does
									// not change the shared style.
									GUIStyle t = new GUIStyle(s);
									if(OCODQODCOO.OQDCOQCDOQ == i*textureCount+j) t.normal.background = OCODQODCOO.OOQQOCDCOO;
									if(GUILayout.Button(new GUIContent(OCODQODCOO.OCOODDOOOQ[i*textureCount+j],OCODQODCOO.dynamicPrefabNames[i*textureCount+j]),t,GUILayout.Width(textureSize),GUILayout.Height(textureSize))) {
										// Clicking a new cell selects it. Clicking the selected
										// cell clears it, and setting the remembered value to -1
										// as well stops the change check below from loading a
										// prefab. Either click clears the selected road.
										if(OCODQODCOO.OQDCOQCDOQ != i*textureCount+j){
											OCODQODCOO.OQDCOQCDOQ = i*textureCount+j;
										} else {
											OCODQODCOO.OQDCOQCDOQ = -1;
											tempDynPrefabSelection = -1;
											OCODQODCOO.OQDOCODQOC = null;
											OCODQODCOO.showRoadSettings = false;
										}
										scr.OQODDCQDQQ = null;
									}
								}
							}
							EditorGUILayout.EndHorizontal();
							EditorGUILayout.BeginHorizontal();
							for(int j=0;j<textureCount;j++) {
								if(i*textureCount+j<OCODQODCOO.dynamicPrefabNames.Length) {
									GUILayout.Label(OCODQODCOO.dynamicPrefabNames[i*textureCount+j],GUILayout.Width(textureSize));
								}
							}
							EditorGUILayout.EndHorizontal();
						}
					}
					// A changed selection loads that prefab from Resources/dynamic prefabs into
					// OQDOCODQOC and shows the road settings. It also clears the custom selection,
					// so only one list holds a choice.
					if(tempDynPrefabSelection != OCODQODCOO.OQDCOQCDOQ){
						OCODQODCOO.OQQCQCCDCD = -1;
						OCODQODCOO.OQDOCODQOC = Resources.Load("dynamic prefabs/" + OCODQODCOO.dynamicPrefabNames[OCODQODCOO.OQDCOQCDOQ]) as GameObject;
						OCODQODCOO.showRoadSettings = true;
					}
					
				} else {
					GUILayout.Label("No additional dynamic prefabs available");
				}

				GUILayout.Space(10);
				if(OCODQODCOO.customPrefabNames.Length > 0) {
					GUILayout.Label("Custom Prefabs: ", EditorStyles.boldLabel);
					// Same flow as the dynamic list, but it reads thumbnails from the custom
					// prefabs folder and uses the shared textureRows.
					int tempCustPrefabSelection = OCODQODCOO.OQQCQCCDCD;
					if(scr.prefabsDisplayType == 0){
						OCODQODCOO.OQQCQCCDCD = GUILayout.SelectionGrid(OCODQODCOO.OQQCQCCDCD, OCODQODCOO.customPrefabNames, 1);
					} else {
						if(OCODQODCOO.OCODDOOQDC.Length != OCODQODCOO.customPrefabNames.Length) {
							OCODQODCOO.OCODDOOQDC = EREditorUtility.OCDCOOQDQD("custom prefabs",OCODQODCOO.customPrefabNames);
						} else {
							if(OCODQODCOO.textureCounter < 6) {
								for(int i=0;i<OCODQODCOO.OCODDOOQDC.Length;i++){
									if(OCODQODCOO.OCODDOOQDC[i] == null){
										OCODQODCOO.OCODDOOQDC = EREditorUtility.OCDCOOQDQD("custom prefabs",OCODQODCOO.customPrefabNames);
										OCODQODCOO.textureCounter++;
									}
								}
							}
						}
						for(int i=0;i<textureRows;i++){
							EditorGUILayout.BeginHorizontal();
							for(int j=0;j<textureCount;j++){
								if(i*textureCount+j<OCODQODCOO.customPrefabNames.Length) {
									GUIStyle s = "Button";
									GUIStyle t = new GUIStyle(s);
									if(OCODQODCOO.OQQCQCCDCD == i*textureCount+j) t.normal.background = OCODQODCOO.OOQQOCDCOO;
									if(GUILayout.Button(new GUIContent(OCODQODCOO.OCODDOOQDC[i*textureCount+j],OCODQODCOO.customPrefabNames[i*textureCount+j]),t,GUILayout.Width(textureSize),GUILayout.Height(textureSize))) {
										if(OCODQODCOO.OQQCQCCDCD != i*textureCount+j){
											OCODQODCOO.OQQCQCCDCD = i*textureCount+j;
										} else {
											OCODQODCOO.OQQCQCCDCD = -1;
											tempCustPrefabSelection = -1;
											OCODQODCOO.OQDOCODQOC = null;
											OCODQODCOO.showRoadSettings = false;
										}
										scr.OQODDCQDQQ = null;
									}
								}
							}
							EditorGUILayout.EndHorizontal();
							EditorGUILayout.BeginHorizontal();
							for(int j=0;j<textureCount;j++) {
								if(i*textureCount+j<OCODQODCOO.customPrefabNames.Length) {
									GUILayout.Label(OCODQODCOO.customPrefabNames[i*textureCount+j],GUILayout.Width(textureSize));
								}
							}
							EditorGUILayout.EndHorizontal();
						}
					}
				// The mirror of the dynamic case: it clears the dynamic selection and loads from
				// Resources/custom prefabs.
				if(tempCustPrefabSelection != OCODQODCOO.OQQCQCCDCD){
						OCODQODCOO.OQDCOQCDOQ = -1;
						OCODQODCOO.OQDOCODQOC = Resources.Load("custom prefabs/" + OCODQODCOO.customPrefabNames[OCODQODCOO.OQQCQCCDCD]) as GameObject;
						OCODQODCOO.showRoadSettings = true;
					}
				} else {
					GUILayout.Label("No custom prefabs available");
				}





			} else {
				// With a road end selected, only the filtered Tmp lists are offered, and only as
				// name lists. In thumbnail mode no grid is drawn here, so the selection cannot
				// change and nothing is attached.
				if(OCODQODCOO.dynamicPrefabNamesTmp.Length > 0) {
					GUILayout.Label("Connect to dynamic prefab: ");
					// A placeholder first entry disables the list. GUI is turned back on after the
					// block unless r_locked is set.
					if(OCODQODCOO.dynamicPrefabNamesTmp[0] == "No matches Found") GUI.enabled = false;
					int tempDynPrefabSelection = OCODQODCOO.OQDCOQCDOQ;
					if(scr.prefabsDisplayType == 0) {
						OCODQODCOO.OQDCOQCDOQ = GUILayout.SelectionGrid(OCODQODCOO.OQDCOQCDOQ, OCODQODCOO.dynamicPrefabNamesTmp, 1);
					}
					// On a new pick, the road is recorded for undo and the prefab is loaded. The
					// selection is reset to -1 so the list shows no choice afterwards, and then
					// the prefab is attached.
					if(tempDynPrefabSelection != OCODQODCOO.OQDCOQCDOQ){
						OCODQODCOO.OQQCQCCDCD = -1;
						Undo.RecordObject(scr.OQODDCQDQQ,"Attach Connection");
						OCODQODCOO.OQDOCODQOC = Resources.Load("dynamic prefabs/" + OCODQODCOO.dynamicPrefabNamesTmp[OCODQODCOO.OQDCOQCDOQ]) as GameObject;
						OCODQODCOO.OQDCOQCDOQ = -1;
						ERCrossingPrefabs tempConnectionPrefab = null;

						// For a marker strictly between the first and last, the road is split
						// around the prefab by InsertConnection. At either end marker, ODDQCQCQOO
						// places the prefab directly with element index -1.
						if(scr.OCQQOOQCDQ != 0 && scr.OCQQOOQCDQ != (scr.OQODDCQDQQ.markersExt.Count-1)){
							Vector3 dirV3 = (scr.OQODDCQDQQ.soSplinePoints[scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].startSplinePoint] - scr.OQODDCQDQQ.soSplinePoints[scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].startSplinePoint-2]).normalized;
							int connectionIndex1 = -1;
							int connectionIndex2 = -1;
							ERCrossingPrefabs tmpPrefab = OCODQODCOO.OQDOCODQOC.GetComponent<ERCrossingPrefabs>();
							// A shape count of 0 makes GetConnectionIndexes ignore element shape
							// counts, so any straight-through pair of the road's type qualifies.
							GetConnectionIndexes(ref connectionIndex1,ref connectionIndex2,tmpPrefab,scr.OQODDCQDQQ,0);
							if(connectionIndex1 != -1){
								// widthMargin is the road width plus 10. If no straight-through
								// pair was found, nothing is placed and the error below is logged.
								InsertConnection(scr,scr.OQODDCQDQQ,scr.OCQQOOQCDQ,ref tempConnectionPrefab,connectionIndex1,connectionIndex2,null,scr.OQODDCQDQQ.roadWidth+10);
							}
						} else {
							 tempConnectionPrefab = scr.ODDQCQCQOO(OCODQODCOO.OQDOCODQOC,scr.OQODDCQDQQ,scr.OCQQOOQCDQ,-1);
						}
						// On success the new prefab becomes the selected connection and the road
						// selection is cleared. The toolbar returns to tab 0 in both the
						// serialized property and the script, and the prefab is added to the
						// shared list and registered for undo.
						if(tempConnectionPrefab != null) {
							scr.ODCDOCDCCOScript = tempConnectionPrefab;
							scr.OQODDCQDQQ = null;
							eScr.m_toolbarInt.intValue = 0;
							scr.toolbarInt = 0;
							OCODQODCOO.prefabScripts.Add(tempConnectionPrefab);
							Undo.RegisterCreatedObjectUndo(tempConnectionPrefab.gameObject,"Attach Connection");
							EREditorUtility.UpdateSideObjectsInScene(scr);
							instantiateNewOnScene = false;
						} else {
							Debug.LogError("EasyRoads3Dv3: The selected connection prefab could not be attached");
						}
					}
					// Re-enables GUI after a list that may have been disabled, unless the editor
					// is locked.
					if(!eScr.r_locked.boolValue) GUI.enabled = true;
				} else {
					GUILayout.Label("No dynamic prefabs available");
				}

				GUILayout.Space(10);
				if(OCODQODCOO.customPrefabNamesTmp.Length > 0) {
					GUILayout.Label("Connect to custom prefab: ");
					if(OCODQODCOO.customPrefabNamesTmp[0] == "No matches Found") GUI.enabled = false;
					int tempCustPrefabSelection = OCODQODCOO.OQQCQCCDCD;
					if(scr.prefabsDisplayType == 0){
						OCODQODCOO.OQQCQCCDCD = GUILayout.SelectionGrid(OCODQODCOO.OQQCQCCDCD, OCODQODCOO.customPrefabNamesTmp, 1);
					}
					if(tempCustPrefabSelection != OCODQODCOO.OQQCQCCDCD){
						OCODQODCOO.OQDCOQCDOQ = -1;
						Undo.RecordObject(scr.OQODDCQDQQ,"Attach Connection");
						OCODQODCOO.OQDOCODQOC = Resources.Load("custom prefabs/" + OCODQODCOO.customPrefabNamesTmp[OCODQODCOO.OQQCQCCDCD]) as GameObject;
						OCODQODCOO.OQQCQCCDCD = -1;
						ERCrossingPrefabs tempConnectionPrefab = null;
						if(scr.OCQQOOQCDQ != 0 && scr.OCQQOOQCDQ != (scr.OQODDCQDQQ.markersExt.Count-1)){
							Vector3 dirV3 = (scr.OQODDCQDQQ.soSplinePoints[scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].startSplinePoint] - scr.OQODDCQDQQ.soSplinePoints[scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].startSplinePoint-2]).normalized;
							int connectionIndex1 = -1;
							int connectionIndex2 = -1;
							ERCrossingPrefabs tmpPrefab = OCODQODCOO.OQDOCODQOC.GetComponent<ERCrossingPrefabs>();
							// The road's roadShapeMatchCount is passed, so custom prefabs must
							// offer elements with the same count, unless the road's count is 0.
							GetConnectionIndexes(ref connectionIndex1,ref connectionIndex2,tmpPrefab,scr.OQODDCQDQQ,scr.OQODDCQDQQ.roadShapeMatchCount);
							if(connectionIndex1 != -1){
								InsertConnection(scr,scr.OQODDCQDQQ,scr.OCQQOOQCDQ,ref tempConnectionPrefab,connectionIndex1,connectionIndex2,null,scr.OQODDCQDQQ.roadWidth+10);
							}
						} else {
							 tempConnectionPrefab = scr.ODDQCQCQOO(OCODQODCOO.OQDOCODQOC,scr.OQODDCQDQQ,scr.OCQQOOQCDQ,-1);
						}
						if(tempConnectionPrefab != null) {
							OCODQODCOO.prefabScripts.Add(tempConnectionPrefab);
							scr.ODCDOCDCCOScript = tempConnectionPrefab;
							scr.OQODDCQDQQ = null;
							// This branch also resets the selected marker to -1.
							scr.OCQQOOQCDQ = -1;
							eScr.m_toolbarInt.intValue = 0;
							scr.toolbarInt = 0;
							Undo.RegisterCreatedObjectUndo(tempConnectionPrefab.gameObject,"Attach Connection");
							EREditorUtility.UpdateSideObjectsInScene(scr);
							instantiateNewOnScene = false;
						} else {
							Debug.LogError("EasyRoads3Dv3: The selected connection prefab could not be attached");
						}
					}
					if(!eScr.r_locked.boolValue) GUI.enabled = true;
				} else {
					GUILayout.Label("No custom prefabs available");
				}

			}
			EditorGUILayout.Space();
			// Stays true unless one of the attach branches succeeded.
			return instantiateNewOnScene;
		}

		/// <summary>
		/// Splits road at marker and places prefab so that element index1 faces the first part and
		/// index2 faces the split-off part. Marker positions are pulled back along the road
		/// direction by each element's distance from the prefab origin, and markers crowding the
		/// prefab are removed or moved by ODQCQQCDOC. Any second part is then snapped to element
		/// index2. pScript receives the placed prefab, or null if placement failed.
		/// </summary>
		public static void InsertConnection(ERModularBase scr, ERModularRoad road, int marker, ref ERCrossingPrefabs pScript, int index1, int index2, ERCrossingPrefabs prefab, float widthMargin){

			Vector3 dirV3 = Vector3.zero;
			// The spline index is clamped to at least 3 and at most Count-1, so the sample two
			// points back stays in range. Example: a start point of 1 becomes 3, and the direction
			// is point 3 minus point 1. With two or fewer spline points the index ends below 2,
			// and the direction comes from this marker and the previous one instead.
			int startSplinePoint = road.markersExt[marker].startSplinePoint;
			if(startSplinePoint <= 2) startSplinePoint = 3;
			if(startSplinePoint >= road.soSplinePoints.Count) startSplinePoint = road.soSplinePoints.Count-1;
			if(startSplinePoint >= 2){
				dirV3 = (road.soSplinePoints[startSplinePoint] - road.soSplinePoints[startSplinePoint-2]).normalized;
			} else {
				dirV3 = (road.markersExt[marker].position - road.markersExt[marker-1].position).normalized;
			}
			
			// With no prefab passed, the one last loaded into OCODQODCOO.OQDOCODQOC is used.
			if(prefab == null) prefab = OCODQODCOO.OQDOCODQOC.GetComponent<ERCrossingPrefabs>();
			// The whole road and the base script are recorded for undo before any marker is
			// changed.
			Undo.RegisterCompleteObjectUndo(road,"Split Road");
			Undo.RecordObject(scr,"Split Road");
			bool createEnd = true;
			// When the marker is second to last and the last marker lies within widthMargin of it,
			// the last marker is dropped and no second road is split off.
			if(marker == road.markersExt.Count-2){
				if(Vector3.Distance(road.markersExt[marker].position,road.markersExt[marker+1].position) < widthMargin){
					createEnd = false;
					road.markersExt.RemoveAt(marker+1);
				}
			}
			// At the first marker nothing is split off. Element index2 is used for the road
			// instead of index1, and the direction is reversed.
			if(marker == 0) {
				createEnd = false;
				index1 = index2;
				dirV3 *= -1;
			}
			// The offset is the length of the element's centre from the prefab origin. Example: a
			// centre of (0,0,6) gives 6, so pos1 lies 6 units back from the marker against dirV3.
			float relCenterOffset = Vector3.Distance(Vector3.zero,prefab.crossingElements[index1].tmpCenterPoint);
			Vector3 pos1 = road.markersExt[marker].position + -dirV3*relCenterOffset;
			ERModularRoad r2 = null;
			// The split-off part is queued in RoadObjectsSoUpdates and registered for undo.
			if(createEnd) r2 = ERRoadUtility.SplitRoad(road,marker);
			if(r2 != null) scr.RoadObjectsSoUpdates.Add(r2);
			if(r2 != null) Undo.RegisterCreatedObjectUndo(r2.gameObject,"Split Road");
			// Clears markers of the first part near pos1 and leaves marker at that part's last
			// index.
			ODQCQQCDOC(road,ref marker,pos1);
			relCenterOffset = Vector3.Distance(Vector3.zero,prefab.crossingElements[index2].tmpCenterPoint);
			// pos2 is measured from the marker as it stands after that clean-up, moved forward
			// along dirV3 by element index2's offset.
			Vector3 pos2 = road.markersExt[marker].position + dirV3*relCenterOffset;
			int index = 0;
			// Index 0 makes the clean-up walk forward from the start of the split-off part.
			if(r2 != null) ODQCQQCDOC(r2,ref index,pos2);
			road.nodeWithinRange = marker;
			Undo.RecordObject(road.markersExt[marker],"Split Road");
			road.markersExt[marker].position = pos1;
			// Placement uses element index1. If it fails, the method returns before the road is
			// rebuilt or the second part is snapped.
			pScript = scr.ODDQCQCQOO(prefab.gameObject,road,marker,index1);
			if(pScript == null) return;
			// Called with pos1, a point one unit further along -dirV3, element index1 and the
			// road. The road is rebuilt only after this call.
			pScript.OCDCDQQCQC(pos1,pos1 + -dirV3,index1,road);
			road.UpdateRoad(false,false);
			if(r2 != null){
				// The split-off part's start is snapped to element index2's centre converted to
				// world space, with nodeWithinRange 0 naming its first marker. The part is then
				// added to OCODQODCOO.roadScripts.
				Vector3 endPos2 = pScript.crossingElements[index2].tmpCenterPoint;
				endPos2 = pScript.transform.TransformPoint(endPos2);
				
				r2.nodeWithinRange = 0;
				ERRoadUtility.OCQOCCQQOO(r2,endPos2,pScript,index2,true,true,false);
				OCODQODCOO.roadScripts.Add(r2);
			}
		}

		/// <summary>
		/// Draws and handles one connection prefab's handles for each scene event. There are
		/// alignment handles, where a click makes an element the sole rotation-priority element or
		/// clears it, roundabout rotation handles when menuSelection is 1, and sidewalk handles.
		/// Sidewalk hover is computed at the end of the pass and kept in static fields, so a
		/// mouseDown toggles the handle stored by the previous pass. lockPrefabSelection is set to
		/// true whenever a click on a handle is used here.
		/// </summary>
		public static void OnScene(ERModularBase baseScript,ERCrossingPrefabs scr, Vector3 hitPos, Event cEvent, ref bool lockPrefabSelection, bool skipFirstClick, int menuSelection){
			// Returns before anything is drawn.
			if(skipFirstClick) return;
			Vector3 pos;
			float sphereWidth = 1;
			bool rotationPriorityCrossing = false;

			Handles.color = new Color(0.75f,0.8f,0.81f,1f);
			for(int i=0;i<scr.crossingElements.Count;i++){
				// Elements with a zero alignmentHandleVec get no handle.
				if(scr.crossingElements[i].alignmentHandleVec != Vector3.zero){
					rotationPriorityCrossing = false;
					if(scr.crossingsScript != null){
						// On a crossing with both tCrossing and tStraightBending set, elements 0
						// and 1 get no alignment handle.
						if(scr.crossingsScript.tCrossing && scr.crossingsScript.tStraightBending){
							if(i <= 1) {
								rotationPriorityCrossing = true;
							}
						}
					}
					if(!rotationPriorityCrossing){
						// The priority element is drawn as a bright full-size sphere and the
						// others as faint half-size ones.
						if(scr.crossingElements[i].rotationPriority) {
							Handles.color = new Color(0.75f,0.8f,0.81f,1f);
							sphereWidth = 1;
						} else {
							Handles.color = new Color(0.65f,0.75f,0.95f,0.35f);
							sphereWidth = 0.5f;
						}
						pos = scr.transform.TransformPoint(scr.crossingElements[i].alignmentHandleVec);
						// Hover is measured between the handle and the point ODOOQOQOQQ returns
						// for the current mouse ray, not against hitPos. Under 0.5 counts as
						// hovered.
						Vector3 posOnPlane = ERNetworkTools.ODOOQOQOQQ(OCODQODCOO.rayStart, OCODQODCOO.rayEnd,pos);
						float dist = Vector3.Distance(pos,posOnPlane);
						if(dist < 0.5){
							if(cEvent.type == EventType.mouseDown){
								// Every element loses priority, then the clicked one gets the
								// inverse of its old value, so a click toggles it and at most one
								// element holds priority.
								bool rotationPriority = scr.crossingElements[i].rotationPriority;
								for(int j=0;j<scr.crossingElements.Count;j++){
									scr.crossingElements[j].rotationPriority = false;
								}
								scr.crossingElements[i].rotationPriority = !rotationPriority;
								if(scr.crossingsScript != null){
									if(scr.crossingsScript.tCrossing && scr.crossingsScript.tStraightBending){
										if(i <= 1) {
											scr.crossingsScript.UpdateTerrainSplatmap(false,true);
											Debug.Log("---------");
										}
									}
								}
								lockPrefabSelection = true;
							}
							// A hovered handle is drawn full size whatever its priority.
							Handles.SphereCap(0, pos, scr.transform.rotation, 1);
						} else {
							Handles.SphereCap(0, pos, scr.transform.rotation, sphereWidth);
						}
					}
				}
			}

			// These handles use plain distance to hitPos with a radius of 2. A click selects that
			// connection, or clears it if it was already selected.
			if(scr.isRoundabout && menuSelection == 1) {
				for(int i=0;i<scr.crossingElements.Count;i++){
					if(scr.crossingElements[i].alignmentHandleVecRotationGizmo != Vector3.zero){
						if(scr.selectedRotationConnection == i){
							Handles.color = new Color(0.75f,0.8f,0.81f,1f);
							sphereWidth = 1;
						} else {
							Handles.color = new Color(0.65f,0.75f,0.95f,0.65f);
							sphereWidth = 0.5f;
						}
						pos = scr.transform.TransformPoint(scr.crossingElements[i].alignmentHandleVecRotationGizmo);
						if(Vector3.Distance(pos,hitPos) < 2){
							if(cEvent.type == EventType.mouseDown){
								if(scr.selectedRotationConnection != i) scr.selectedRotationConnection = i;
								else scr.selectedRotationConnection = -1;
								lockPrefabSelection = true;
							}
							Handles.SphereCap(0, pos, scr.transform.rotation, 1);
						} else {
							Handles.SphereCap(0, pos, scr.transform.rotation, sphereWidth);
						}
					}
				}
			}

			// Acts on the handle stored as hovered by the previous pass. Handle 0 toggles the
			// whole piece, and switching it off also clears both connection handles and the
			// matching sidewalk flag on the left and right crossing elements. Handles 1 and 2
			// toggle one side on both the control element and its crossing element, and switching
			// a side on also turns the piece on.
			if(cEvent.type == EventType.mouseDown && selectedSidewalkControlElement != -1) {
				lockPrefabSelection = true;
				if(selectedSidewalkControlInt == 0) {
					scr.sidewalkControlElements[selectedSidewalkControlElement].renderFlag = !scr.sidewalkControlElements[selectedSidewalkControlElement].renderFlag;
					if(scr.sidewalkControlElements[selectedSidewalkControlElement].renderFlag == false) {
						scr.sidewalkControlElements[selectedSidewalkControlElement].leftConnectionHandle = false;
						scr.sidewalkControlElements[selectedSidewalkControlElement].rightConnectionHandle = false;
						scr.crossingElements[scr.sidewalkControlElements[selectedSidewalkControlElement].crossingElementLeftIndex].includeLeftSidewalk = false;
						scr.crossingElements[scr.sidewalkControlElements[selectedSidewalkControlElement].crossingElementRightIndex].includeRightSidewalk = false;
					}
				} else if(selectedSidewalkControlInt == 1) {
					scr.sidewalkControlElements[selectedSidewalkControlElement].leftConnectionHandle = !scr.sidewalkControlElements[selectedSidewalkControlElement].leftConnectionHandle;
					scr.crossingElements[scr.sidewalkControlElements[selectedSidewalkControlElement].crossingElementLeftIndex].includeLeftSidewalk = !scr.crossingElements[scr.sidewalkControlElements[selectedSidewalkControlElement].crossingElementLeftIndex].includeLeftSidewalk;
					if(scr.crossingElements[scr.sidewalkControlElements[selectedSidewalkControlElement].crossingElementLeftIndex].includeLeftSidewalk) {
						scr.sidewalkControlElements[selectedSidewalkControlElement].renderFlag = true;
					}
				} else if(selectedSidewalkControlInt == 2) {
					scr.sidewalkControlElements[selectedSidewalkControlElement].rightConnectionHandle = !scr.sidewalkControlElements[selectedSidewalkControlElement].rightConnectionHandle;
					scr.crossingElements[scr.sidewalkControlElements[selectedSidewalkControlElement].crossingElementRightIndex].includeRightSidewalk = !scr.crossingElements[scr.sidewalkControlElements[selectedSidewalkControlElement].crossingElementRightIndex].includeRightSidewalk;
					if(scr.crossingElements[scr.sidewalkControlElements[selectedSidewalkControlElement].crossingElementRightIndex].includeRightSidewalk) {
						scr.sidewalkControlElements[selectedSidewalkControlElement].renderFlag = true;
					}
				}
				// The stored hover is cleared so the click is not applied twice. The search below
				// may store a new hover in this same pass.
				selectedSidewalkControlElement = -1;
				selectedSidewalkControlInt = -1;
				// A roundabout runs ODQQDDOQDD and OCOQQCDODQ. Only when both leftFlag and
				// rightFlag are then true does it also run OOQCDQQCOO, OCOCOQDOCO if it has
				// connections, and a scene repaint. Otherwise the ERCrossings on the same object
				// updates its splatmap.
				if(scr.roundaboutScript != null) {
					scr.roundaboutScript.ODQQDDOQDD();
					scr.roundaboutScript.OCOQQCDODQ();
					if(scr.roundaboutScript.leftFlag && scr.roundaboutScript.rightFlag) {
						scr.roundaboutScript.OOQCDQQCOO();
						if(scr.roundaboutScript.connections.Count > 0) scr.roundaboutScript.OCOCOQDOCO();
						SceneView.lastActiveSceneView.Repaint();
					}
				} else {
					ERCrossings crossingScr = scr.gameObject.GetComponent(typeof(ERCrossings)) as ERCrossings; 
					crossingScr.UpdateTerrainSplatmap(false,true);
				}
				// After any toggle the prefab and the scene's side objects are rebuilt.
				scr.UpdateObject(true,null);
				EREditorUtility.UpdateSideObjectsInScene(baseScript);
			}

			// Each sidewalk piece offers a centre handle, a second centre handle on roundabouts,
			// and a left and a right handle. OCQCDOCDCD draws each one and keeps the nearest in
			// these variables, starting from a distance of 1000.
			float minDist = 1000f;
			int tmpElement = -1;
			int tmpInt = -1;
			Vector3 tmpV3 = Vector3.zero;
			Color tmpColor = Color.white;
			for(int j=0;j<scr.sidewalkControlElements.Count;j++){
				pos = scr.transform.TransformPoint(scr.sidewalkControlElements[j].centerHandleV3);
				OCQCDOCDCD(scr,hitPos,pos,j,0,scr.sidewalkControlElements[j].renderFlag,ref minDist,ref tmpElement,ref tmpInt,ref tmpV3,ref tmpColor);
				if(scr.roundaboutScript != null) {
					pos = scr.transform.TransformPoint(scr.sidewalkControlElements[j].centerHandleV3_2);
					OCQCDOCDCD(scr,hitPos,pos,j,0,scr.sidewalkControlElements[j].renderFlag,ref minDist,ref tmpElement,ref tmpInt,ref tmpV3,ref tmpColor);
				}
				pos = scr.transform.TransformPoint(scr.sidewalkControlElements[j].leftHandleV3);
				// Side handles are coloured by the includeLeftSidewalk or includeRightSidewalk
				// flag of their crossing element, not by the piece's renderFlag.
				bool flag = scr.crossingElements[scr.sidewalkControlElements[j].crossingElementLeftIndex].includeLeftSidewalk;
				OCQCDOCDCD(scr,hitPos,pos,j,1,flag,ref minDist,ref tmpElement,ref tmpInt,ref tmpV3,ref tmpColor);
				pos = scr.transform.TransformPoint(scr.sidewalkControlElements[j].rightHandleV3);
				flag = scr.crossingElements[scr.sidewalkControlElements[j].crossingElementRightIndex].includeRightSidewalk;
				OCQCDOCDCD(scr,hitPos,pos,j,2,flag,ref minDist,ref tmpElement,ref tmpInt,ref tmpV3,ref tmpColor);
			}
			// Within 1 unit, the nearest handle is redrawn full size in its own colour and stored
			// as hovered, and the prefab is marked dirty on every such pass. When nothing is near,
			// a stored hover is cleared and the prefab is marked dirty once.
			if(minDist < 1){
				Handles.color = tmpColor;
				Handles.SphereCap(0, tmpV3, scr.transform.rotation, 1);
				selectedSidewalkControlElement = tmpElement;
				selectedSidewalkControlInt = tmpInt;
				EditorUtility.SetDirty(scr);
			} else {
				if(selectedSidewalkControlElement != -1){
					selectedSidewalkControlElement = -1;
					selectedSidewalkControlInt = -1;
					EditorUtility.SetDirty(scr);
				}
				
			}
			
		}

		/// <summary>
		/// Draws one sidewalk handle and, if it is nearer the mouse ray than minDist, makes it the
		/// current candidate. Grey means off, green on, and red, from CheckLockHandles, means
		/// locked.
		/// </summary>
		public static void OCQCDOCDCD(ERCrossingPrefabs scr,Vector3 hitPos,Vector3 pos,int el, int handleInt,bool statusFlag,ref float minDist,ref int tmpElement,ref int tmpInt,ref Vector3 tmpV3,ref Color tmpColor){
			Color col = new Color(0.75f,0.8f,0.81f,1);
			if(statusFlag) col = new Color(0.25f,0.78f,0.26f,1f);
			
			CheckLockHandles(scr,el,handleInt,ref col);
			Handles.color = col;
			Handles.SphereCap(0, pos, scr.transform.rotation, 0.8f);
			// A red handle is moved far away, so its distance exceeds the starting minDist of 1000
			// and it can never be picked.
			if(Handles.color == Color.red)  pos = new Vector3(100000000,0,0);
			float dist = Vector3.Distance(hitPos,pos);
			Vector3 posOnPlane = ERNetworkTools.ODOOQOQOQQ(OCODQODCOO.rayStart, OCODQODCOO.rayEnd,pos);
			dist = Vector3.Distance(posOnPlane,pos);
			// Ties keep the earlier handle, because the test is strictly less than.
			if(dist < minDist){
				minDist = dist;
				tmpElement = el;
				tmpInt = handleInt;
				tmpV3 = pos;
				tmpColor = Handles.color;
			}
		}

		/// <summary>
		/// Turns color red when the crossing element behind a handle is locked. The centre handle
		/// checks the left element first and the right only if the left is not red, and turns red
		/// only when that element also has a sidewalk included. Left and right handles take
		/// GetLockStatus's colour directly, whatever the sidewalk flags.
		/// </summary>
		public static void CheckLockHandles(ERCrossingPrefabs scr, int el, int handleInt, ref Color color){
			bool sidewalksFlag = false;
			if(handleInt == 0){
				Color tmpColor = Color.white;
				GetLockStatus(scr,scr.sidewalkControlElements[el].crossingElementLeftIndex,ref tmpColor,ref sidewalksFlag);
				if(tmpColor == Color.red) {
					if(sidewalksFlag) color = Color.red;
				} else {
					GetLockStatus(scr,scr.sidewalkControlElements[el].crossingElementRightIndex,ref tmpColor,ref sidewalksFlag);
					if(tmpColor == Color.red) {
						if(sidewalksFlag) color = Color.red;
					}
				}
			} else if(handleInt == 1){
				GetLockStatus(scr,scr.sidewalkControlElements[el].crossingElementLeftIndex,ref color,ref sidewalksFlag);
			} else {
				GetLockStatus(scr,scr.sidewalkControlElements[el].crossingElementRightIndex,ref color,ref sidewalksFlag);
			}
		}

		/// <summary>
		/// An element counts as locked when the road connected to it has a custom prefab at the
		/// other end checked here. connectedMarker 0 checks the road's endPrefabScript and any
		/// other value its startPrefabScript. sidewalksFlag is only ever set here, never cleared,
		/// and only for a locked element that includes a left or right sidewalk.
		/// </summary>
		public static void GetLockStatus(ERCrossingPrefabs scr, int el, ref Color color, ref bool sidewalksFlag){
			if(scr.crossingElements[el].connectedRoad != null) {
				if(scr.crossingElements[el].connectedMarker == 0) {
					if(scr.crossingElements[el].connectedRoad.endPrefabScript != null) {
						if(scr.crossingElements[el].connectedRoad.endPrefabScript.isCustomPrefab) {
							color = Color.red;
							if(scr.crossingElements[el].includeLeftSidewalk || scr.crossingElements[el].includeRightSidewalk) {
								sidewalksFlag = true;
							}
						}
					}
				} else {
					if(scr.crossingElements[el].connectedRoad.startPrefabScript != null) {
						if(scr.crossingElements[el].connectedRoad.startPrefabScript.isCustomPrefab) {
							color = Color.red;
							if(scr.crossingElements[el].includeLeftSidewalk || scr.crossingElements[el].includeRightSidewalk) {
								sidewalksFlag = true;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Handle set for an ERCrossings: one sphere per sidewalkControlPoints entry, green when
		/// its status is on. The point nearest hitPos within 1 unit is stored as hovered. A
		/// mouseDown toggles the status of the point stored by the previous pass, runs OOODDCQQCQ
		/// for it and updates the splatmap.
		/// </summary>
		public static void OnScene(ERCrossings scr,Vector3 hitPos,Event cEvent,ref bool lockPrefabSelection){
			if(cEvent.type == EventType.mouseDown && selectedSidewalkControlPoints != -1){
				lockPrefabSelection = true;
				scr.sidewalkControlStatus[selectedSidewalkControlPoints] = !scr.sidewalkControlStatus[selectedSidewalkControlPoints];
				scr.OOODDCQQCQ(selectedSidewalkControlPoints);
				scr.UpdateTerrainSplatmap(false,true);
			}
			if(scr == null) return;
			if(scr.sidewalkControlPoints == null) return;
			float minDist = 1000;
			float dist;
			int tmpIndex = -1;
			Vector3 pos;
			for(int i=0;i < scr.sidewalkControlPoints.Length;i++){
				if(scr.sidewalkControlStatus[i]) Handles.color = new Color(0.25f,0.78f,0.26f,1);
				else Handles.color = new Color(0.75f,0.8f,0.81f,1);
				pos = scr.transform.TransformPoint(scr.sidewalkControlPoints[i]);
				Handles.SphereCap(0, pos, scr.transform.rotation, 1.5f);
				dist = Vector3.Distance(hitPos,pos);
				if(dist < minDist){
					minDist = dist;
					tmpIndex = i;
				}
			}
			// The hovered point is drawn as a larger blue sphere of size 2.
			if(minDist < 1){
				Handles.color = new Color(0.35f,0.5f,0.9f,0.9f);
				pos = scr.transform.TransformPoint(scr.sidewalkControlPoints[tmpIndex]);
				Handles.SphereCap(0, pos, scr.transform.rotation, 2);
				selectedSidewalkControlPoints = tmpIndex;
				EditorUtility.SetDirty(scr);
			} else {
				// The object is marked dirty only on the pass where a hover is lost.
				if(selectedSidewalkControlPoints != -1) EditorUtility.SetDirty(scr);
				selectedSidewalkControlPoints = -1;
			}
		}

		/// <summary>
		/// Saves a connection object as a prefab under Resources/dynamic prefabs below the
		/// EROperations.OOCCCDDCQO folder and returns the saved asset. It uses sourceObject itself
		/// when given, and that object is destroyed after saving. Otherwise it uses an instance of
		/// the resource at source. Both a MeshFilter and a MeshCollider must be present, because
		/// their meshes are cleared before saving.
		/// </summary>
		public static GameObject CreatePrefab(string prefabname,string source,GameObject sourceObject){
			GameObject newObj = null;
			if(sourceObject != null) newObj = sourceObject;
			else newObj = Instantiate(Resources.Load(source)) as GameObject;
			ERCrossingPrefabs newPrefab = newObj.GetComponent<ERCrossingPrefabs>();
			// A prefabId of 0 is replaced by a random one in [0, 1000000000), since the int
			// overload of Random.Range excludes its maximum.
			if(newPrefab.prefabId == 0) newPrefab.prefabId = Random.Range(0,1000000000);
			newObj.name = prefabname;
			newObj.GetComponent<MeshFilter>().sharedMesh = null;
			newObj.GetComponent<MeshCollider>().sharedMesh = null;
			string fileName = EROperations.OOCCCDDCQO + "Resources/dynamic prefabs/" + prefabname + ".prefab";
			PrefabUtility.CreatePrefab(fileName,newObj);
			DestroyImmediate(newObj);
			AssetDatabase.SaveAssets();
			// The asset is reloaded from disk so the caller gets the prefab asset, not the
			// destroyed scene object.
			newObj = AssetDatabase.LoadAssetAtPath(fileName, typeof(GameObject)) as GameObject;
			return newObj;
		}

		/// <summary>
		/// Variant that can bind the prefab to a road type. When a type is given and the object has
		/// ERCrossings, all four sides and every crossing element get that type, sidewalks are
		/// switched off, corners are made uniform and both scripts are marked as non-scene objects.
		/// An existing prefab (newPrefab false) is also rebuilt for the type, and its splatmap
		/// refreshed, before saving.
		/// </summary>
		public static GameObject CreatePrefab(string prefabname,string source,GameObject sourceObject,ERRoadTypes roadType,bool overwrite,bool newPrefab){
			GameObject prefab2 = null;
			if(sourceObject != null) prefab2 = sourceObject;
			else prefab2 = Instantiate(Resources.Load(source)) as GameObject;
			ERCrossingPrefabs crossingPrefabs = prefab2.GetComponent<ERCrossingPrefabs>();
			if(crossingPrefabs.prefabId == 0) crossingPrefabs.prefabId = Random.Range(0,1000000000);
			if(roadType != null && prefab2.GetComponent<ERCrossings>() != null){
				ERCrossings crossings = prefab2.GetComponent<ERCrossings>();
				crossings.isSceneObject = false;
				crossings.frontRoadTypeID = roadType.id;
				crossings.backRoadTypeID = roadType.id;
				crossings.leftRoadTypeID = roadType.id;
				crossings.rightRoadTypeID = roadType.id;
				crossings.includeSidewalks = false;
				crossings.defaultSidewalkEnabledStatus = false;
				crossings.uniformCornersFlag = true;
				// Null entries in the element list are skipped.
				for(int i = 0; i < crossingPrefabs.crossingElements.Count; i++){
					if(crossingPrefabs.crossingElements[i] != null) crossingPrefabs.crossingElements[i].roadType = roadType.id;
				}
				crossingPrefabs.isSceneObject = false;
				if(!newPrefab){
					List<ERModularRoad> tmp = new List<ERModularRoad>();
					crossings.UpdateToRoadType(roadType,ref tmp);
					crossings.UpdateTerrainSplatmap(true,false);
				}
			}
			prefab2.name = prefabname;
			prefab2.GetComponent<MeshFilter>().sharedMesh = null;
			prefab2.GetComponent<MeshCollider>().sharedMesh = null;
			string name = EROperations.OOCCCDDCQO + "Resources/dynamic prefabs/" + prefabname + ".prefab";
			string path = EROperations.OOCCCDDCQO + "Resources/dynamic prefabs/" + prefabname;
			// Without overwrite, a taken name gets a " (1)", " (2)" … suffix until a free file
			// name is found. Example: with "Cross.prefab" and "Cross (1).prefab" present, the
			// asset is saved as "Cross (2).prefab". path is used only in the log message.
			if(!overwrite){
				if(System.IO.File.Exists(name)){
					int x = 1;
					name = EROperations.OOCCCDDCQO + "Resources/dynamic prefabs/" + prefabname + " (" + x + ").prefab";
					path = "Resources/dynamic prefabs/" + prefabname + " (" + x + ")";
					while(System.IO.File.Exists(name)){
						x++;
						name = EROperations.OOCCCDDCQO + "Resources/dynamic prefabs/" + prefabname + " (" + x + ").prefab";
						path = "Resources/dynamic prefabs/" + prefabname + " (" + x + ")";
					}
				}
			}
			PrefabUtility.CreatePrefab(name, prefab2);
			DestroyImmediate(prefab2);
			AssetDatabase.SaveAssets();
			// The GUID exists only once the asset is saved. It is then written into the prefab's
			// guid field and the asset is saved again so the stored prefab carries it.
			string guid = AssetDatabase.AssetPathToGUID(name);
			prefab2 = (GameObject)AssetDatabase.LoadAssetAtPath(name,typeof(GameObject));
			prefab2.GetComponent<ERCrossingPrefabs>().guid = guid;
			PrefabUtility.SavePrefabAsset(prefab2);
			Debug.Log("EasyRoads3Dv3: new connection prefab created: " + path);
			return prefab2;
		}

		/// <summary>
		/// Builds a snap connector prefab: a new object with one ERCrossingPrefabs holding a single
		/// element of the given road type, saved under prefab sources/Snap Connectors. Returns the
		/// loaded asset, or null when the folder cannot be created.
		/// </summary>
		public static GameObject OCCODDQQCQ(string prefabname,ERRoadTypes roadType){
			GameObject prefab2 = new GameObject(prefabname);
			ERCrossingPrefabs crossingPrefabs = prefab2.AddComponent<ERCrossingPrefabs>();
			if(crossingPrefabs.prefabId == 0) crossingPrefabs.prefabId = Random.Range(0,1000000000);
			ERCrossingElement tmps = new ERCrossingElement();
			tmps.roadType = roadType.id;
			// The centre sits 0.001 above the origin rather than at zero, because
			// GetConnectionIndexes skips elements whose centre is Vector3.zero.
			tmps.centerPoint = tmps.tmpCenterPoint = new Vector3(0,0.001f,0);
			crossingPrefabs.crossingElements.Clear();
			crossingPrefabs.crossingElements.Add(tmps);
			prefab2.name = prefabname;
			crossingPrefabs.isSceneObject = true;
			crossingPrefabs.isSnapConnector = true;
			string path = EROperations.OOCCCDDCQO + "prefab sources/Snap Connectors/";
			// If the folder is missing, an existing lower-case snap connectors folder is renamed
			// to it first. A new folder is created only if neither exists.
			if(!System.IO.Directory.Exists(path)){
				string oldPath = EROperations.OOCCCDDCQO + "prefab sources/snap connectors/";
				if(System.IO.Directory.Exists(oldPath)){
					System.IO.Directory.Move(oldPath,path);
				}
				if(!System.IO.Directory.Exists(path)){
					try {
						System.IO.Directory.CreateDirectory(path);
					} catch {
						Debug.LogError("EasyRoads3D: Failed to create directory: " + path);
						return null;
					}
				}
			}
			path = path + prefabname + ".prefab";
			// name is used only in the log message.
			string name = EROperations.OOCCCDDCQO + "prefab sources\\Snap Connectors\\" + prefabname;
			PrefabUtility.CreatePrefab(path, prefab2);
			DestroyImmediate(prefab2);
			AssetDatabase.SaveAssets();
			prefab2 = (GameObject)AssetDatabase.LoadAssetAtPath(path,typeof(GameObject));
			Debug.Log("EasyRoads3Dv3: new snap connector created: " + name);
			return prefab2;
		}

		/// <summary>
		/// Fills in roadShapeMatchCount wherever it is still 0: on elements of dynamic and custom
		/// prefab assets, on ERCrossingPrefabs in the scene and on every scene road, with one
		/// progress bar per group. Counts that are already non-zero are left as they are.
		/// </summary>
		public static void SetRoadShapeMatchCount(string[] dynTextures, string[] custTextures){
			for(int i=0;i<dynTextures.Length;i++){
				// Progress is i/count, so the bar shows 0 for the first item and never quite
				// reaches 1 within a group.
				EditorUtility.DisplayProgressBar("Updating dynamic prefabs", "Processing prefab " + (i+1) + " of " + dynTextures.Length , (((float)i)/((float)(dynTextures.Length*1))));
				GameObject go = Resources.Load("dynamic prefabs/" + dynTextures[i]) as GameObject;
				if(go != null) {
					ERCrossingPrefabs cPrefab = go.GetComponent<ERCrossingPrefabs>();
					if(cPrefab != null) {
						for(int j=0;j<cPrefab.crossingElements.Count;j++){
							// Dynamic prefabs are changed on the loaded asset itself, without
							// instantiating or replacing it.
							if(cPrefab.crossingElements[j].roadShapeMatchCount == 0) cPrefab.crossingElements[j].roadShapeMatchCount = GetRoadShapeMatchCount(cPrefab.crossingElements[j].roadShapeVecs,cPrefab.crossingElements[j].sidewalkLeftVecs,cPrefab.crossingElements[j].sidewalkRightVecs);
						}
					}
				}
			}
			for(int i=0;i<custTextures.Length;i++){
				EditorUtility.DisplayProgressBar("Updating custom prefabs", "Processing prefab " + (i+1) + " of " + custTextures.Length , (((float)i)/((float)(custTextures.Length*1))));
				GameObject go = Resources.Load("custom prefabs/" + custTextures[i]) as GameObject;
				if(go != null) {
					// Custom prefabs are changed on an instance and written back to their asset
					// path only if an element changed. The instance is then destroyed.
					string prefabPath = AssetDatabase.GetAssetOrScenePath(go);
					GameObject newObject = (GameObject)Instantiate((Object)go);
					ERCrossingPrefabs cPrefab = newObject.GetComponent<ERCrossingPrefabs>();
					if(cPrefab != null) {
						bool updatedFlag = false;
						for(int j=0;j<cPrefab.crossingElements.Count;j++){
							if(cPrefab.crossingElements[j].roadShapeMatchCount == 0) {
								cPrefab.crossingElements[j].roadShapeMatchCount = GetRoadShapeMatchCount(cPrefab.crossingElements[j].roadShapeVecs,cPrefab.crossingElements[j].sidewalkLeftVecs,cPrefab.crossingElements[j].sidewalkRightVecs);
								updatedFlag = true;
							}
						}
						if(updatedFlag){
							Object prefab = PrefabUtility.CreateEmptyPrefab(prefabPath);
							PrefabUtility.ReplacePrefab(newObject,prefab);
							AssetDatabase.SaveAssets();
						}
						DestroyImmediate(newObject);
					}
				}
			}
			ERCrossingPrefabs[] prefabs = (ERCrossingPrefabs[])FindObjectsOfType(typeof(ERCrossingPrefabs));
			int counter = 0;
			foreach(ERCrossingPrefabs cPrefab in prefabs){
				counter ++;
				EditorUtility.DisplayProgressBar("Updating scene crossings", "Processing crossing " + counter + " of " + prefabs.Length , (((float)counter)/((float)(prefabs.Length*1))));
				for(int j=0;j<cPrefab.crossingElements.Count;j++){
					if(cPrefab.crossingElements[j].roadShapeMatchCount == 0) cPrefab.crossingElements[j].roadShapeMatchCount = GetRoadShapeMatchCount(cPrefab.crossingElements[j].roadShapeVecs,cPrefab.crossingElements[j].sidewalkLeftVecs,cPrefab.crossingElements[j].sidewalkRightVecs);
				}
			}
			ERModularRoad[] roads = (ERModularRoad[])FindObjectsOfType(typeof(ERModularRoad));
			counter = 0;
			foreach(ERModularRoad road in roads){
				counter++;
				EditorUtility.DisplayProgressBar("Updating roads", "Processing road " + counter + " of " + roads.Length , (((float)counter)/((float)(roads.Length*1))));
				// Roads count their road shape alone, with no sidewalk lists.
				if(road.roadShapeMatchCount == 0) road.roadShapeMatchCount = GetRoadShapeMatchCount(road.roadShape,null,null);
			}
			EditorUtility.ClearProgressBar();

			Debug.Log("EasyRoads3Dv3: Roads and crossings prefabs have been updated to beta 6.3 changes");
		}

		/// <summary>
		/// Sets the static prefab from scr.ODCDOCDCCOScript and decides connectionMatches from how
		/// many elements have a connected road. With one, it is true when another element has the
		/// same roadShapeMatchCount. Example: counts [4,6,4] with the road on element 0 match
		/// through element 2. With two, it is true when their centre directions are over 170
		/// degrees apart and their counts are equal. With none or more than two it stays false.
		/// </summary>
		public static void CheckConnections(ERModularBase scr){
			prefab = scr.ODCDOCDCCOScript;
			int connectionCounter = 0;
			connectionMatches = false;
			int connCount = 0;
			int index1 = -1;
			int index2 = -1;
			int curIndex = 0;
			foreach(ERCrossingElement element in prefab.crossingElements) {
				ERCrossingElement el = element;
				if(el.connectedRoad != null) {
					if(index1 == -1) index1 = curIndex;
					else if(index2 == -1) index2 = curIndex;
					connCount++;
				}
				curIndex++;
			}

			if(connCount == 1){
				int roadShapeMatchCount = prefab.crossingElements[index1].roadShapeMatchCount;
				connCount = 0;
				foreach(ERCrossingElement element in prefab.crossingElements) {
					ERCrossingElement el = element;
					// connCount is reused here as the running element index, so the test skips the
					// connected element itself.
					if(el.roadShapeMatchCount == roadShapeMatchCount && (connCount != index1)){
						connectionCounter++;
					}
					connCount++;
				}
				if(connectionCounter > 0){
					connectionMatches = true;
				}
			} else if(connCount == 2){
				Vector3 dir1 = prefab.crossingElements[index1].centerPoint.normalized;
				Vector3 dir2 = prefab.crossingElements[index2].centerPoint.normalized;
				float angle = Vector3.Angle(dir1,dir2);
				if(angle > 170){
					if(prefab.crossingElements[index1].roadShapeMatchCount == prefab.crossingElements[index2].roadShapeMatchCount) connectionMatches = true;
				}
			}
		}

		/// <summary>
		/// Moves the connected roads of the static prefab to other elements. With one road it goes
		/// to the next element with the same shape count. With two roads they swap elements. The
		/// prefab is realigned on the first road's new element and both road ends are snapped
		/// again. prefab must already be set by CheckConnections.
		/// </summary>
		public static void RotateConnections(ERModularBase scr){
			Vector3 pos;
			Vector3 dir;
			int connectionCounter = 0;
			int index1 = -1;
			int index2 = -1;
			ERModularRoad r1 = null;
			ERModularRoad r2 = null;
			// index1 and r1 are the first connected element, while index2 and r2 end up as the
			// last connected one.
			foreach(ERCrossingElement element in prefab.crossingElements) {
				if(element.connectedRoad != null) {
					if(index1 == -1) {
						index1 = connectionCounter;
						r1 = element.connectedRoad;
					} else{
						index2 = connectionCounter;
						r2 = element.connectedRoad;
					}
				}
				connectionCounter++;
			}
			int sourceIndex = index1;
			int swapIndex = -1;
			if(index2 == -1){
				OOOQQDDDQQ(index1,ref swapIndex);
			} else {
				swapIndex = index2;
			}
			// With no matching element found, nothing changes.
			if(swapIndex != -1){
				Undo.RecordObject(r1," Undo Connection Swap");
				Undo.RecordObject(prefab," Undo Connection Swap");
				Undo.RecordObject(prefab.transform," Undo Connection Swap");
				int r2Index = -1;
				// The second road is detached first. r2Index records which of its ends was
				// attached: 0 for the start, or its last marker index for the end.
				if(r2 != null) {
					Undo.RecordObject(r2," Undo Connection Swap");
					if(prefab.crossingElements[index2].connectedRoad.startPrefabScript == prefab) {
						prefab.crossingElements[index2].connectedRoad.startPrefabScript = null;
						prefab.crossingElements[index2].connectedRoad = null;
						r2Index = 0;
					} else {
						prefab.crossingElements[index2].connectedRoad.endPrefabScript = null;
						prefab.crossingElements[index2].connectedRoad = null;
						r2Index = r2.markersExt.Count-1;
					}
				}
				int startOrEnd = 0;
				// The end of the first road that holds the prefab decides startOrEnd and
				// nodeWithinRange. pos is that end's marker, and dir is the second spline point
				// inward, or the third if the second coincides with pos.
				if(prefab.crossingElements[sourceIndex].connectedRoad.startPrefabScript == prefab) {
					prefab.crossingElements[sourceIndex].connectedRoad.startPrefabScript = null;
					prefab.crossingElements[sourceIndex].connectedRoad.startConnectionSegment = -1;
					startOrEnd = 0;
					r1.nodeWithinRange = 0;
					pos = prefab.crossingElements[sourceIndex].connectedRoad.markersExt[0].position;
					dir = prefab.crossingElements[sourceIndex].connectedRoad.soSplinePoints[1];
					if(pos == dir){
						if(prefab.crossingElements[sourceIndex].connectedRoad.soSplinePoints.Count > 2) dir = prefab.crossingElements[sourceIndex].connectedRoad.soSplinePoints[2];
					}
				} else {
					prefab.crossingElements[sourceIndex].connectedRoad.endPrefabScript = null;
					prefab.crossingElements[sourceIndex].connectedRoad.endConnectionSegment = -1;
					startOrEnd = 1;
					r1.nodeWithinRange = r1.markersExt.Count-1;
					pos = prefab.crossingElements[sourceIndex].connectedRoad.markersExt[prefab.crossingElements[sourceIndex].connectedRoad.markersExt.Count-1].position;
					dir = prefab.crossingElements[sourceIndex].connectedRoad.soSplinePoints[prefab.crossingElements[sourceIndex].connectedRoad.soSplinePoints.Count - 2];
					if(pos == dir){
						if(prefab.crossingElements[sourceIndex].connectedRoad.soSplinePoints.Count > 2) dir = prefab.crossingElements[sourceIndex].connectedRoad.soSplinePoints[prefab.crossingElements[sourceIndex].connectedRoad.soSplinePoints.Count - 3];
					}
				}
				// The element that held the first road is fully cleared.
				prefab.crossingElements[sourceIndex].connectedRoad = null;
				prefab.crossingElements[sourceIndex].connectedMarker = -1;
				prefab.crossingElements[sourceIndex].connectedRoadGO = null;
				if(r2 != null){
					// With a second road, dir becomes pos mirrored away from that road's attached
					// marker, so the line from pos to dir points away from the second road.
					Vector3 tmpDir = pos - r2.markersExt[r2Index].position;
					dir = pos + tmpDir;
				}
				// The prefab is realigned at pos toward dir on element swapIndex. Then the first
				// road is rejoined there at the same end it used before.
				prefab.OCDCDQQCQC(pos,dir,swapIndex,r1);
				ERNetworkToolsExt.OCOQQDQCCO(prefab,r1,r1.nodeWithinRange,swapIndex);
				if(startOrEnd == 0){
					ERRoadUtility.OCQOCCQQOO(r1,pos,prefab,swapIndex,true,false,false);
				} else {
					ERRoadUtility.OCQOCCQQOO(r1,pos,prefab,swapIndex,false,false,false);
				}
				if(r2 != null){
					// The second road is rejoined at element index1's centre in world space, using
					// its original end.
					pos = prefab.transform.TransformPoint(prefab.crossingElements[index1].tmpCenterPoint);
					ERNetworkToolsExt.OCOQQDQCCO(prefab,r2,r2.nodeWithinRange,index1);
					if(r2Index == 0) {
						r2.nodeWithinRange = 0;
						ERRoadUtility.OCQOCCQQOO(r2,pos,prefab,index1,true,false,false);
					} else {
						r2.nodeWithinRange = r2Index;
						ERRoadUtility.OCQOCCQQOO(r2,pos,prefab,index1,false,false,false);
					}
				}
				EREditorUtility.UpdateSideObjectsInScene(scr);
			}
		}

		/// <summary>
		/// Finds the next element after index with the same roadShapeMatchCount, wrapping past the
		/// end, and writes it to newIndex, which must come in as -1. Example: counts [4,6,4] and
		/// index 2 wrap to 0, and element 0 matches. With counts [4,6] and index 0 only the element
		/// itself matches, so newIndex is 0 again.
		/// </summary>
		public static void OOOQQDDDQQ(int index, ref int newIndex){
			int roadShapeCount = prefab.crossingElements[index].roadShapeMatchCount;
			index ++;
			if(index >= prefab.crossingElements.Count) index = 0;
			int i = index;
			for(;i<prefab.crossingElements.Count;i++){
				if(prefab.crossingElements[i].roadShapeMatchCount == roadShapeCount){
					newIndex = i;
					break;
				}
			}
			if(newIndex == -1){
				for(i=0;i<index;i++){
					if(prefab.crossingElements[i].roadShapeMatchCount == roadShapeCount){
						newIndex = i;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Counts the points of the left sidewalk, road shape and right sidewalk joined in that
		/// order, skipping any point within 0.01 of the one before it. Example: (0,0), (0,0), (1,0)
		/// count as 2. Either sidewalk list may be null, but vecs must not be, because AddRange
		/// throws on null.
		/// </summary>
		public static int GetRoadShapeMatchCount(List<Vector2> vecs, List<Vector2> lvecs, List<Vector2> rvecs){
			List<Vector2> vecsList = new List<Vector2>();
			if(lvecs != null) vecsList.AddRange(lvecs);
			vecsList.AddRange(vecs);
			if(rvecs != null) vecsList.AddRange(rvecs);
			bool uniqueVec = true;
			int outValue = 0;

			for(int i=0;i<vecsList.Count;i++){
				uniqueVec = true;
				if(i>0){
					if(Vector2.Distance(vecsList[i-1],vecsList[i]) < 0.01) {
						uniqueVec = false;
					}
				}
				if(uniqueVec) outValue ++;
			}
			return outValue;
		}

		/// <summary>
		/// Picks the pair of elements that best forms a straight-through road. Candidates are
		/// elements of the road's type with a non-zero centre, filtered by shapeMatchCount when it
		/// is non-zero. If there are none, elements whose shape count equals the road's are used
		/// instead. Among pairs whose centre directions are over 170 degrees apart, the one with
		/// the largest angle wins, lower index first. If no pair qualifies, index1 and index2 keep
		/// their incoming values.
		/// </summary>
		public static void GetConnectionIndexes(ref int index1, ref int index2, ERCrossingPrefabs prefab, ERModularRoad road, int shapeMatchCount){
			List<ERCrossingElement> elementsList = new List<ERCrossingElement>();
			List<int> indexList = new List<int>();
			int count = 0;
			foreach(ERCrossingElement element in prefab.crossingElements) {
				ERCrossingElement el = element;
				if(el.roadType == road.roadType && el.centerPoint != Vector3.zero && (shapeMatchCount == 0 || shapeMatchCount == el.roadShapeMatchCount)) {
					elementsList.Add(el);
					indexList.Add(count);
				}
				count++;
			}

			if(elementsList.Count == 0){
				count = 0;
				foreach(ERCrossingElement element in prefab.crossingElements) {
					ERCrossingElement el = element;
					if(el.roadShapeMatchCount == road.roadShapeMatchCount && el.centerPoint != Vector3.zero && (shapeMatchCount == 0 || shapeMatchCount == el.roadShapeMatchCount)) {
						elementsList.Add(el);
						indexList.Add(count);
					}
					count++;
				}
			}

			if(elementsList.Count > 1){
				float highestAngle = 0;
				Vector3 dir1,dir2;
				for(int i=0;i<elementsList.Count-1;i++){
					for(int j=i+1;j<elementsList.Count;j++){
						dir1 = elementsList[i].centerPoint.normalized;
						dir2 = elementsList[j].centerPoint.normalized;
						float angle = Vector3.Angle(dir1,dir2);
						// Example: centres (0,0,5) and (0,0,-5) form 180 degrees and beat a pair
						// at 175. A pair at 90 degrees never qualifies.
						if(angle > 170){
							if(angle > highestAngle){
								highestAngle = angle;
								index1 = indexList[i];
								index2 = indexList[j];
							}
						}
							
					}
				}
			}

		}

		/// <summary>
		/// Clears markers that crowd a prefab at targetPos. For a non-zero index it walks back from
		/// the marker before that one, and for index 0 it walks forward from marker 1. The first
		/// and last markers are never touched. On return, index is the last marker index or 0.
		/// </summary>
		public static void ODQCQQCDOC(ERModularRoad road, ref int index, Vector3 targetPos){
			Vector3 pos;
			float distToPos;
			bool stopSearching;
			if(index != 0){
				pos = road.markersExt[index].position;
				distToPos = Vector3.Distance(pos,targetPos);
				stopSearching = false;
				index = index - 1;
				while(index > 0 && !stopSearching){
					float newDist = Vector3.Distance(road.markersExt[index].position,targetPos);
					float dist = Vector3.Distance(road.markersExt[index].position,pos);
					// A marker is handled if it is nearer targetPos than the end marker, or within
					// 5 units of it. Otherwise the walk stops.
					if(newDist < distToPos || dist < 5){
						Vector3 dir1 = road.markersExt[index].position - road.markersExt[index + 1].position;
						dir1.y = 0;
						Vector3 dir2 = road.markersExt[index].position - road.markersExt[index-1].position;
						dir2.y = 0;
						float angle = Vector3.Angle(dir1,dir2);
						// The angle is between the vectors to the two neighbours, flattened to the
						// ground plane. Over 135 degrees means the path is nearly straight there
						// (a straight line gives 180), and the marker is removed. At a sharper
						// bend the marker is instead moved 15 units from targetPos along the
						// direction from its prefab-side neighbour to it, and the walk stops.
						if (angle > 135) {
							road.markersExt.RemoveAt(index);
						} else {
							Undo.RecordObject(road.markersExt[index],"Split Road");
							road.markersExt[index].position = targetPos + Vector3.Normalize(dir1)*15;
							stopSearching = true;
						}
					} else {
						stopSearching = true;
					}
					index--;
				}
				index = road.markersExt.Count - 1;
			} else {
				pos = road.markersExt[index].position;
				distToPos = Vector3.Distance(pos,targetPos);
				stopSearching = false;
				index = index + 1;
				while(index < road.markersExt.Count - 1 && !stopSearching){
					float newDist = Vector3.Distance(road.markersExt[index].position,targetPos);
					float dist = Vector3.Distance(road.markersExt[index].position,pos);
					if(newDist < distToPos || dist < 5){
						Vector3 dir1 = road.markersExt[index].position - road.markersExt[index - 1].position;
						dir1.y = 0;
						Vector3 dir2 = road.markersExt[index].position - road.markersExt[index+1].position;
						dir2.y = 0;
						float angle = Vector3.Angle(dir1,dir2);
						if (angle > 135) {
							road.markersExt.RemoveAt(index);
						} else {
							Undo.RecordObject(road.markersExt[index],"Split Road");
							road.markersExt[index].position = targetPos + Vector3.Normalize(dir1)*15;
							stopSearching = true;
						}
					} else {
						stopSearching = true;
					}
					index++;
				}
				index = 0;
			}
		}

		/// <summary>
		/// Copies each referenced side object's id into the id kept beside it. This covers road and
		/// marker side object data on every scene road, every ERSideObjectInstance and each road
		/// type's data. Road types also get a new timestamp, and the base script is flagged to
		/// build side objects in edit mode.
		/// </summary>
		public static void UpdateSideObjectsID(ERModularBase baseScript){
			ERModularRoad[] roadObjects = (ERModularRoad[])FindObjectsOfType(typeof(ERModularRoad));

			ERSORoadExt soExt;
			foreach(ERModularRoad road in roadObjects) {
				foreach(ERSORoadExt so in road.soDataExt){
					soExt = so;
					soExt.id = soExt.sideObject.id;
				}
				foreach(ERMarkerExt marker in road.markersExt){
					foreach(ERSOMarkerExt so in marker.soData){
						so.id = so.sideObject.id;
					}
				}
			}
			ERSideObjectInstance[] roadNetworkSO = (ERSideObjectInstance[])FindObjectsOfType(typeof(ERSideObjectInstance));
			foreach(ERSideObjectInstance so in roadNetworkSO){
				so.id = so.so.id;
			}
			for(int i=0;i<baseScript.roadTypes.Count;i++){
				foreach(ERSORoadExt so in baseScript.roadTypes[i].soDataExt){
					soExt = so;
					soExt.id = soExt.sideObject.id;
				}
				baseScript.roadTypes[i].UpdateTimestamp();
			}
			baseScript.buildSOinEditMode = true;
			Debug.Log("EasyRoads3Dv3: side object data and road network instances have been updated. It is recommended to save your scene");
		}

		/// <summary>
		/// Turns tStraightBending off on every ERCrossings in the scene and on its prefab script.
		/// </summary>
		public static void OCOOQOCOOO(){
			ERCrossings[] scripts = (ERCrossings[])FindObjectsOfType(typeof(ERCrossings));
			foreach(ERCrossings el in scripts) {
				el.tStraightBending = false;
				el.prefabScript.tStraightBending = false;
			}
		}

		/// <summary>
		/// Asks whether to back up the terrains. If so, it saves the heightmap, vegetation and
		/// splatmaps of every ERTerrain into a folder named by its terrain data asset's GUID under
		/// the backup folder. Every ERTerrain gets backupFlagNotification set whatever the answer.
		/// Afterwards the base object is moved to the origin, and its Connection Objects and Road
		/// Objects children are placed at baseVector.
		/// </summary>
		public static void DoTerrainBackups(ERModularBase scr){
			ERTerrain[] terrains = (ERTerrain[])FindObjectsOfType(typeof(ERTerrain));
			bool doBackup = false;
			if(EditorUtility.DisplayDialog("Terrain Backup","Do you want EasyRoads3Dv3 to backup your terrain(s)?","yes","no")){
				doBackup = true;
			}
			string backUpFolder = ERFileHandling.GetBackupFolder();
			int progCounter = 0;
			foreach(ERTerrain terrain in terrains) {
				terrain.backupFlagNotification = true;
				if(doBackup){
					Terrain tScript = terrain.gameObject.GetComponent(typeof(Terrain)) as Terrain;
					string tGUID = AssetDatabase.AssetPathToGUID(AssetDatabase.GetAssetPath(tScript.terrainData));
					Debug.Log(tGUID);
					// Each terrain counts as three steps, so progress is (counter×3 + step) /
					// (terrains×3). Example: the vegetation step of the second of two terrains
					// shows 4/6.
					EditorUtility.DisplayProgressBar("Backup Terrain Object(s)", "Backing up Terrain Heightmap" + (progCounter+1) + " of " + terrains.Length , (((float)progCounter*3f)/((float)(terrains.Length*3))));
					Terrain tmpTerrain = terrain.gameObject.GetComponent(typeof(Terrain)) as Terrain;
					string tmpFolder = backUpFolder + "/" + tGUID + "/";
					Debug.Log(tmpFolder);
					ERFileHandling.CheckTerrainBackupFolder(tmpFolder);
					// Each part has its own try, so a failure is logged and the remaining parts
					// still run.
					try {
						ERTerrainHandling.GetHeightData(tmpTerrain ,tmpFolder);
					} catch {
						Debug.LogError("EasyRoads3Dv3: the heightmap backup for terrain: " + terrain.gameObject.name + "failed!");
					}
					EditorUtility.DisplayProgressBar("Backup Terrain Object(s)", "Backing up Terrain Vegetation" + (progCounter+1) + " of " + terrains.Length , (((float)progCounter*3f+1)/((float)(terrains.Length*3))));
					try {
						ERTerrainHandling.GetVegetation(tmpTerrain , tmpFolder);
					} catch {
						Debug.LogError("EasyRoads3Dv3: the trees backup for terrain: " + terrain.gameObject.name + "failed!");
					}
					EditorUtility.DisplayProgressBar("Backup Terrain Object(s)", "Backing up Terrain Splatmap " + (progCounter+1) + " of " + terrains.Length , (((float)progCounter*3f+2)/((float)(terrains.Length*3))));
					try {
						ERTerrainHandling.GetSplatmaps(tmpTerrain , tmpFolder);
						ERTerrainHandling.SaveSplatmapData(tmpTerrain , tmpFolder);
					} catch {
						Debug.LogError("EasyRoads3Dv3: the splatmap backup for terrain: " + terrain.gameObject.name + "failed!");
					}
					progCounter++;
				}
			}
			if(doBackup) Debug.Log("Backup completed");
			EditorUtility.ClearProgressBar();
			Transform cObjs = scr.transform.Find("Connection Objects");
			Transform rObjs = scr.transform.Find("Road Objects");
			scr.transform.position = Vector3.zero;
			// baseVector is raised by scr.raise only once terrainDone is set.
			if(scr.terrainDone) scr.baseVector = new Vector3(0,scr.raise,0);
			else scr.baseVector = Vector3.zero;
			cObjs.position = scr.baseVector;
			rObjs.position = scr.baseVector;
		}

		/// <summary>
		/// Dispatches the connection of otherRoad at element el. A negative el only turns straight
		/// bending off and returns false. A zero pos calls ERConnectionUtility.OODDDCCDQQ with the
		/// first dynamic prefab. Otherwise, while scr.OOCOQOCQDC is false,
		/// ERConnectionUtility.ODCCQOQQCD gets the first two dynamic prefabs, or failing that the
		/// first two custom ones. When OOCOQOCQDC is true, ERSceneViewTools.ODODOQOOQD decides and
		/// its result is returned.
		/// </summary>
		public static bool OOODCQOOQQ(ERModularBase scr,ERCrossingPrefabs[] dynPrefabs, ERCrossingPrefabs[] custPrefabs, string[] dynPrefabStrings, string[] custPrefabStrings, ERModularRoad otherRoad, Vector3 pos, int el, bool rFlag, bool sFlag){
			if(el < 0){
				OCOOQOCOOO();
			} else {
				if(pos == Vector3.zero){
					// Requires more than one dynamic prefab even though only the first is passed.
					// With fewer, the method falls through to false.
					if(dynPrefabs.Length > 1){
						ERConnectionUtility.OODDDCCDQQ(scr,dynPrefabs[0],el,otherRoad,0);
						return true;
					}
				
				} else if(!scr.OOCOQOCQDC){
					if(dynPrefabs.Length > 1){
						ERConnectionUtility.ODCCQOQQCD(scr,dynPrefabs[0],el,otherRoad,dynPrefabs[1],0);
						return true;
					} else if(custPrefabs.Length > 1){
						ERConnectionUtility.ODCCQOQQCD(scr,custPrefabs[0],el,otherRoad,custPrefabs[1],0);
						return true;
					}
				} else {
					return ERSceneViewTools.ODODOQOOQD(scr,dynPrefabs, custPrefabs, dynPrefabStrings, custPrefabStrings, otherRoad, pos, el, rFlag);
				}
			}
            return false;
		}

		/// <summary>
		/// Data upgrade. Each scene road's markersExt is cleared and rebuilt field by field from
		/// its markers list, with lists copied into new ones. Road side object data then moves from
		/// soData to soDataExt, and the same is done for road types that still have soData and for
		/// the road presets of the ERSideObjectsLog resource. Each old list is cleared once its
		/// contents are copied.
		/// </summary>
		public static void OOOCDCOOCD(ERModularBase scr){
			ERModularRoad[] roadObjects = (ERModularRoad[])FindObjectsOfType(typeof(ERModularRoad));
			int roadCount = roadObjects.Length;
			int progCounter = 0;
			foreach(ERModularRoad road in roadObjects) {
				EditorUtility.DisplayProgressBar("Updating Roads", "Road " + (progCounter+1) + " of " + roadCount , (((float)progCounter)/((float)(roadCount*1))));
				road.markersExt.Clear();
				int counter = 0;
				foreach(ERMarker marker in road.markers.ToArray()) {
					// The marker is created at the origin, and every field is then overwritten
					// from the old marker.
					ERMarkerExt newMarker = ERMarkerExt.CreateInstance(Vector3.zero, road, 0);
					newMarker.activeSplineNode = marker.activeSplineNode;
					newMarker.leftIndent = marker.leftIndent;
					newMarker.leftIndentAlignment = marker.leftIndentAlignment;
					newMarker.rightIndent = marker.rightIndent;
					newMarker.rightIndentAlignment = marker.rightIndentAlignment;
					newMarker.leftSurrounding = marker.leftSurrounding;
					newMarker.rightSurrounding = marker.rightSurrounding;
					newMarker.bridgeObject = marker.bridgeObject;
					newMarker.bridgeStartLevelDistance = marker.bridgeStartLevelDistance;
					newMarker.bridgeEndLevelDistance = marker.bridgeEndLevelDistance;
					newMarker.rotation = marker.rotation;
					newMarker.position = marker.position;
					newMarker.controlType = marker.controlType;
					newMarker.rotations = marker.rotations;
					newMarker.circularRadius = marker.circularRadius;
					newMarker.circularAngle = marker.circularAngle;
					newMarker.circularSegments = marker.circularSegments;
					newMarker.splineStrength = marker.splineStrength;
					newMarker.direction = marker.direction;
					newMarker.followTerrainContours = marker.followTerrainContours;
					newMarker.startSplinePoint = marker.startSplinePoint;
					newMarker.startDistance = marker.startDistance;
					newMarker.startUVY = marker.startUVY;
					newMarker.totalDistance = marker.totalDistance;
					newMarker.totalDistanceString = marker.totalDistanceString;
					newMarker.angleString = marker.angleString;
					newMarker.rotationCenter = marker.rotationCenter;
					foreach(ERSOMarker soMar in marker.soData){
						// Each old marker side object gets a fresh Ext instance whose fields are
						// copied by CopySoMarkerData.
						newMarker.soData.Add(ERSOMarkerExt.CreateInstance(soMar.sideObject,false));
						CopySoMarkerData(newMarker.soData[newMarker.soData.Count-1],soMar);
					}
					newMarker.controllerType = marker.controllerType;
					newMarker.attachExit = marker.attachExit;
					newMarker.exitType = marker.exitType;
					newMarker.exitGeometryType = marker.exitGeometryType;
					newMarker.startExitInt = marker.startExitInt;
					newMarker.endExitInt = marker.endExitInt;
					newMarker.startExitOffset = marker.startExitOffset;
					newMarker.extrusionDistance = marker.extrusionDistance;
					newMarker.extrusionType = marker.extrusionType;
					newMarker.fixedDistance = marker.fixedDistance;
					newMarker.connectionAngle = marker.connectionAngle;
					newMarker.connectionRadius = marker.connectionRadius;
					newMarker.exitMaterial = marker.exitMaterial;
					newMarker.connectionMaterial = marker.connectionMaterial;
					newMarker.exitRoadType = marker.exitRoadType;
					newMarker.connectionRoadType = marker.connectionRoadType;
					newMarker.exitOuterVerticesExtrusion = new List<List<Vector3>>();
					if(marker.exitOuterVerticesExtrusion != null) {
						foreach(List<Vector3> vecList in marker.exitOuterVerticesExtrusion) {
							List<Vector3> newVecList = vecList;
							newMarker.exitOuterVerticesExtrusion.Add(new List<Vector3>(newVecList));
						}
					}
					// Unlike the extrusion and curve lists, the fixed list is replaced only when
					// the old marker has one. Otherwise the new marker keeps what CreateInstance
					// gave it.
					if(marker.exitOuterVerticesFixed != null) {
						newMarker.exitOuterVerticesFixed = new List<List<Vector3>>();
						foreach(List<Vector3> vecList in marker.exitOuterVerticesFixed) {
							List<Vector3> newVecList = vecList;
							newMarker.exitOuterVerticesFixed.Add(new List<Vector3>(newVecList));
						}
					}
					newMarker.exitOuterVerticesCurve = new List<List<Vector3>>();
					if(marker.exitOuterVerticesCurve != null) {
						foreach(List<Vector3> vecList in marker.exitOuterVerticesCurve) {
							List<Vector3> newVecList = vecList;
							newMarker.exitOuterVerticesCurve.Add(new List<Vector3>(newVecList));
						}
					}
					newMarker.exitInnerVertices = new List<Vector3>(marker.exitInnerVertices);
					newMarker.roadShape = new List<Vector2>(marker.roadShape);
					newMarker.roadShapeVecsGlobal = new List<Vector3>(marker.roadShapeVecsGlobal);
					newMarker.perpDir = marker.perpDir;
					newMarker.perpDirRotated = marker.perpDirRotated;
					road.markersExt.Add(newMarker);
					// The old entry is set to null before the whole list is cleared below.
					road.markers[counter] = null;
					counter ++;
				}
				road.markers.Clear();
				road.soDataExt.Clear();
				foreach(ERSORoad so in road.soData){
					ERSORoad el = so;
					road.soDataExt.Add(ERSORoadExt.CreateInstance(el.sideObject));
					CopySORoadData(road.soDataExt[road.soDataExt.Count-1],el);
				}
				road.soData.Clear();
				progCounter++;
			}
			foreach(ERRoadTypes type in scr.roadTypes) {
				ERRoadTypes tmpType = type;
				// Road types without old soData keep their current soDataExt untouched.
				if(tmpType.soData.Count > 0){
					tmpType.soDataExt.Clear();
					foreach(ERSORoad el in tmpType.soData){
						ERSORoad es = el;
						tmpType.soDataExt.Add(ERSORoadExt.CreateInstance(es.sideObject));
						CopySORoadData(tmpType.soDataExt[tmpType.soDataExt.Count-1],es);
					}
					tmpType.soData.Clear();
				}
			}
			GameObject ERSideObjectsLogObject = Resources.Load("ERSideObjectsLog") as GameObject;
			if(ERSideObjectsLogObject != null){
				ERSideObjectLog logManager = ERSideObjectsLogObject.GetComponent("ERSideObjectLog") as ERSideObjectLog;
				if(logManager != null) {
					for(int i=0;i<logManager.roadPresets.Count;i++){
						logManager.roadPresets[i].soDataExt.Clear();
						int counter = 0;
						// Entries without a side object are not carried over. Each is logged with
						// its position in the old list.
						foreach(ERSORoad el in logManager.roadPresets[i].soData){
							ERSORoad es = el;
							if(es.sideObject != null) {
								logManager.roadPresets[i].soDataExt.Add(ERSORoadExt.CreateInstance(es.sideObject));
								CopySORoadData(logManager.roadPresets[i].soDataExt[logManager.roadPresets[i].soDataExt.Count-1],es);
							} else {
								Debug.Log("road preset: " + logManager.roadPresets[i].roadTypeName + " - empty side object: " + counter);
							}
							counter ++;
						}
					}
				}
				// Saves the changed log resource. The scene roads are not saved here.
				AssetDatabase.SaveAssets();
			}
			EditorUtility.ClearProgressBar();
			Debug.Log("upgrade has finished");
		}

		/// <summary>
		/// Copies one old road side object entry into its replacement. vecPositions gets a new
		/// list, and the other fields are assigned directly.
		/// </summary>
		public static void CopySORoadData(ERSORoadExt newSo,ERSORoad so){
			newSo.sideObject = so.sideObject;
			newSo.id = so.id;
			newSo.active = so.active;
			newSo.vecPositions = new List<Vector3>(so.vecPositions);
			newSo.toggleActive = so.toggleActive;
			newSo.xPosition = so.xPosition;
			newSo.yPosition = so.yPosition;
			newSo.randomRotation = so.randomRotation;
			newSo.randomMinRotation = so.randomMinRotation;
			newSo.randomMaxRotation = so.randomMaxRotation;
			newSo.minRandomRotationDistance = so.minRandomRotationDistance;
			newSo.maxRandomRotationDistance = so.maxRandomRotationDistance;
			newSo.xPosChange = so.xPosChange;
			newSo.yPosChange = so.yPosChange;
			newSo.rotationAngleChange = so.rotationAngleChange;
			newSo.rotationDistanceChange = so.rotationDistanceChange;
			newSo.lockRandomRotations = so.lockRandomRotations;
			newSo.randomXPositionChange = so.randomXPositionChange;
			newSo.xPositionDistanceChange = so.xPositionDistanceChange;
			newSo.randomXPosition = so.randomXPosition;
			newSo.randomMinXPosition = so.randomMinXPosition;
			newSo.randomMaxXPosition = so.randomMaxXPosition;
			newSo.minRandomXPositionDistance = so.minRandomXPositionDistance;
			newSo.maxRandomXPositionDistance = so.maxRandomXPositionDistance;
		}

		/// <summary>
		/// Copies one old marker side object entry into its replacement. nodeList and
		/// nodeShapeVecsGlobal get new lists, and the other fields are assigned directly.
		/// </summary>
		public static void CopySoMarkerData(ERSOMarkerExt newSo,ERSOMarker so){
			newSo.sideObject = so.sideObject;
			newSo.id = so.id;
			newSo.active = so.active;
			newSo.startOffset = so.startOffset;
			newSo.endOffset = so.endOffset;
			newSo.splineActive = so.splineActive;
			newSo.sidewaysDistance = so.sidewaysDistance;
			newSo.startOffsetV3 = so.startOffsetV3;
			newSo.endOffsetV3 = so.endOffsetV3;
			newSo.startOffsetDir = so.startOffsetDir;
			newSo.endOffsetDir = so.endOffsetDir;
			newSo.startOffsetV3nb = so.startOffsetV3nb;
			newSo.endOffsetV3nb = so.endOffsetV3nb;
			newSo.curStartInt = so.curStartInt;
			newSo.curEndInt = so.curEndInt;
			newSo.startOffsetActive = so.startOffsetActive;
			newSo.endOffsetActive = so.endOffsetActive;
			newSo.nodeList = new List<Vector2>(so.nodeList);
			newSo.nodeShapeVecsGlobal = new List<Vector3>(so.nodeShapeVecsGlobal);
			newSo.rotation = so.rotation;
			newSo.rotationAngle = so.rotationAngle;
			newSo.rotationDistance = so.rotationDistance;
			newSo.rotationCenter = so.rotationCenter;
		}
	}
}
