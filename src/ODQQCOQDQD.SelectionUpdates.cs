/*
 * Applies edits to the current selection in a road-editing inspector. Two methods add a 2D offset
 * to the cross-section nodes of every selected marker. One deletes the selected markers, and when
 * a road is left with no markers it hides and destroys that road along with any connector used
 * only by it. The last draws a camera fly-over panel that moves the scene camera along the road.
 * Every method that changes data first hands the affected objects to Undo.RecordObjects, so one
 * undo step reverts the change. State is shared through scr: its selectedObjects list,
 * scr.OOCCOCQODO and the marker index scr.OODOQODCCO, which deletion resets to null and -1.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEditor;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor
{		
	public partial class ODQQCOQDQD : Editor {
		  
		/// <summary>
		/// Adds shape to the roadShape nodes of each selected marker except the marker at index
		/// scr.OODOQODCCO on road scr.OOCCOCQODO. A marker is skipped when its roadShape count
		/// differs from that road's, because node index i must mean the same node on every marker.
		/// Nothing happens when selectedObjects is empty.
		/// </summary>
		public void UpdateShapeNodesSelectedObjects(ERModularBase scr, Vector2 shape, Vector2 originalShape)
		{
			if(scr.selectedObjects.Count > 0) 
			{
				// The undo snapshot holds scr plus every marker of each selected road, not only
				// the selected ones, so a single undo restores all the shape changes made below.
				List<UnityEngine.Object> objectList = new List<UnityEngine.Object>();
				objectList.Add(scr);
				foreach(SelectedObject so in scr.selectedObjects)
				{
					foreach(ERMarkerExt m in so.roadScr.markersExt)
					{
						objectList.Add(m);
					
					}	
				}
				Undo.RecordObjects(objectList.ToArray(), "Road shape changes");
				
				// This is the reference node count; any marker with a different number of nodes is
				// left unchanged.
				int roadShapeCnt = scr.OOCCOCQODO.roadShape.Count;
				
				for(int s=0;s<scr.selectedObjects.Count;s++)
				{
					for(int m=0;m<scr.selectedObjects[s].markers.Count;m++)
					{	
						// Excludes the one marker identified by the pair (scr.OOCCOCQODO,
						// scr.OODOQODCCO). Every other selected marker, on any selected road, gets
						// the offset here.
						if(scr.selectedObjects[s].roadScr != scr.OOCCOCQODO || scr.selectedObjects[s].markers[m] != scr.OODOQODCCO) 
						{									
							ERMarkerExt marker = scr.selectedObjects[s].roadScr.markersExt[scr.selectedObjects[s].markers[m]];
							
							if(marker.roadShape.Count == roadShapeCnt) 
							{								
								for(int i=0;i<marker.roadShape.Count;i++) 
								{
									// Nodes listed in scr.selectedMarkerNodes move by the full
									// offset.
									if(EROCOCCQQDODEditor.IsNodeSelected(i, scr.selectedMarkerNodes)) {
										marker.roadShape[i] += shape;
									}
									else
									{
										// With Shift held, unselected nodes beyond the dragged
										// node's x on the same side also move. With
										// originalShape.x = 2, a node at x = 3 moves and a node at
										// x = 1 does not. With -2, only nodes with x < -2 move.
										// When originalShape.x is exactly 0, no unselected node
										// moves.
										if(shiftKey)
										{
											if(originalShape.x > 0f)
											{
												if(marker.roadShape[i].x > originalShape.x) {
													marker.roadShape[i] += shape;
												}
											}
											else if(originalShape.x < 0f)
											{
												if(marker.roadShape[i].x < originalShape.x) {
													marker.roadShape[i] += shape;
												}
											}
										}
									}
								}
							}
						}
					}
					
					// Only roads other than scr.OOCCOCQODO are rebuilt here, through OCDQCQCQDQ
					// and then OOCDQDQQDO.
					if(scr.selectedObjects[s].roadScr != scr.OOCCOCQODO) 
					{
						scr.selectedObjects[s].roadScr.OCDQCQCQDQ(false, scr.OODOQODCCO);
						scr.selectedObjects[s].roadScr.OOCDQDQQDO(false, false);
					}
					
					
				}
			}
		}
		
		
		/// <summary>
		/// Follows the same flow as UpdateShapeNodesSelectedObjects. The offset goes to nodeList of
		/// each marker's soData entry at scr.OOCCOCQODO.selectedSO, and the selection is read from
		/// scr.selectedMarkerSONodes. Only markers on road scr.OOCCOCQODO qualify, again excluding
		/// index scr.OODOQODCCO, and no node-count check is made.
		/// </summary>
		public void UpdateSoShapeNodesSelectedObjects(ERModularBase scr, Vector2 shape, Vector2 originalShape)
		{
			if(scr.selectedObjects.Count > 0) 
			{
				List<UnityEngine.Object> objectList = new List<UnityEngine.Object>();
				objectList.Add(scr);
				foreach(SelectedObject so in scr.selectedObjects)
				{
					foreach(ERMarkerExt m in so.roadScr.markersExt)
					{
						objectList.Add(m);
					
					}	
				}
				Undo.RecordObjects(objectList.ToArray(), "Road shape changes");
				
				int roadShapeCnt = scr.OOCCOCQODO.roadShape.Count;
				
				for(int s=0;s<scr.selectedObjects.Count;s++)
				{
					for(int m=0;m<scr.selectedObjects[s].markers.Count;m++)
					{
						if(scr.selectedObjects[s].roadScr == scr.OOCCOCQODO && scr.selectedObjects[s].markers[m] != scr.OODOQODCCO) 
						{																	
							ERMarkerExt marker = scr.selectedObjects[s].roadScr.markersExt[scr.selectedObjects[s].markers[m]];
							// Each qualifying marker must hold more than selectedSO entries in
							// soData for this lookup to succeed.
							ERSOMarkerExt soMarker = scr.selectedObjects[s].roadScr.markersExt[scr.selectedObjects[s].markers[m]].soData[scr.OOCCOCQODO.selectedSO];

								for(int i=0;i<soMarker.nodeList.Count;i++)
								{										
									// The Shift rule below matches the road-shape variant and
									// compares nodeList x values against originalShape.x.
									if(EROCOCCQQDODEditor.IsNodeSelected(i, scr.selectedMarkerSONodes)) {
										soMarker.nodeList[i] += shape;
									}
									else
									{
										if(shiftKey)
										{
											if(originalShape.x > 0f)
											{
												if(soMarker.nodeList[i].x > originalShape.x) {
													soMarker.nodeList[i] += shape;
												}
											}
											else if(originalShape.x < 0f)
											{
												if(soMarker.nodeList[i].x < originalShape.x) {
													soMarker.nodeList[i] += shape;
												}
											}
										}
									}
								}
						}

					}
					
					// Roads other than scr.OOCCOCQODO get the same two rebuild calls as in the
					// road-shape variant.
					if(scr.selectedObjects[s].roadScr != scr.OOCCOCQODO) 
					{
						scr.selectedObjects[s].roadScr.OCDQCQCQDQ(false, scr.OODOQODCCO);
						scr.selectedObjects[s].roadScr.OOCDQDQQDO(false, false);
					}
					
					
				}						
			}
		}
		
		/// <summary>
		/// For each selected road, removes its selected markers from the highest index down. It
		/// then repairs the end connection and the control types of the end markers. If no markers
		/// remain, it hides, unlinks and destroys the road instead. At the end the selection is
		/// cleared and rebuilt around scr.OOCCOCQODO when that road still exists.
		/// </summary>
		public void RemoveSelectedObjects() 
		{
					
			// The snapshot is taken before any removal and covers scr and every selected road.
			List<UnityEngine.Object> objectList = new List<UnityEngine.Object>();
			objectList.Add(scr);
			foreach(SelectedObject so in scr.selectedObjects)
			{
				objectList.Add(so.roadScr);
			}
			Undo.RecordObjects(objectList.ToArray(), "Delete Marker(s)");
			
			
			for(int i=0;i<scr.selectedObjects.Count;i++) 
			{
				OCDDCOCOOO.UnlockSORotation(scr.selectedObjects[i].roadScr.soDataExt);
				
				bool checkMarkers = true;
				// Each pass finds the largest marker index and removes it, so the indices still
				// waiting stay valid. With markers {1, 4, 2}, the passes remove markersExt[4],
				// then markersExt[2], then markersExt[1]. Because the test uses >=, the last
				// occurrence of the highest value wins a tie.
				while(checkMarkers) 
				{
					int highestVal=0;
					int highestScene=0;
					for(int s=0;s<scr.selectedObjects[i].markers.Count;s++) 
					{
						if(scr.selectedObjects[i].markers[s] >= highestVal) 
						{								
							highestVal = scr.selectedObjects[i].markers[s];
							highestScene = s;
						}
					}
					// When markers is non-empty, highestScene is always a valid position. An empty
					// markers list lands in the else branch, which clears the whole selection and
					// leaves the method at once.
					if(scr.selectedObjects[i].markers.Count > highestScene) 
					{
						scr.selectedObjects[i].markers.RemoveAt(highestScene);
						scr.selectedObjects[i].roadScr.markersExt.RemoveAt(highestVal);
						
						if(scr.selectedObjects[i].markers.Count == 0) { checkMarkers = false; }
					}
					else
					{
						scr.selectedObjects.Clear();
						scr.OOCCOCQODO = null;
						scr.OODOQODCCO =  soSectionListIndex = scr.selectedExitRoad = -1;
						checkMarkers = false;
						return;
					}
				}
				
				// A road with a start or end prefab that is down to one marker loses that marker
				// as well, which sends it to the deletion branch below.
				if(scr.selectedObjects[i].roadScr.markersExt.Count == 1) 
				{
					if(scr.selectedObjects[i].roadScr.startPrefabScript != null || scr.selectedObjects[i].roadScr.endPrefabScript != null) {
						scr.selectedObjects[i].roadScr.markersExt.RemoveAt(0);
					}						
				}
				
				if(scr.selectedObjects[i].roadScr.endPrefabScript != null) {
					// Points the end connector's element at endConnectionSegment to the new last
					// marker. For example, 5 remaining markers give index 4.
					if(scr.selectedObjects[i].roadScr.markersExt.Count > 1) {
						scr.selectedObjects[i].roadScr.endPrefabScript.crossingElements[scr.selectedObjects[i].roadScr.endConnectionSegment].connectedMarker = scr.selectedObjects[i].roadScr.markersExt.Count -1;
					}
				}	
				
				bool deleteGameObject = false;
				
				if(scr.selectedObjects[i].roadScr.markersExt.Count > 0) 
				{
					// Clamps the marker index into range on the shortened road.
					if(scr.OODOQODCCO >= scr.selectedObjects[i].roadScr.markersExt.Count) {
						scr.OODOQODCCO = scr.selectedObjects[i].roadScr.markersExt.Count -1;
					}
					
					// The first and last markers cannot keep autoFlexible, so they are set to the
					// enum's zero value.
					if(scr.selectedObjects[i].roadScr.markersExt[0].controlType == EcontrolType.autoFlexible) 
					{
						scr.selectedObjects[i].roadScr.markersExt[0].controlType = 0;			
					}
					
					if(scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].roadScr.markersExt.Count-1].controlType == EcontrolType.autoFlexible) 
					{
						scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].roadScr.markersExt.Count-1].controlType = 0;			
					}
					
					// Rebuilds the road, then refreshes side objects through OQDDDQQCCO.
					scr.selectedObjects[i].roadScr.OOCDQDQQDO(false, false);			
					OQDDDQQCCO.UpdateSideObjectsInScene(scr);
					
				}
				else 
				{
					deleteGameObject = true;
				}
				
				// Reached only when the road has no markers left.
				if(deleteGameObject) 
				{
					Undo.RecordObject(scr, "Delete Object");
					if((bool)scr.selectedObjects[i].roadScr.gameObject.GetComponent<MeshRenderer>()) { scr.selectedObjects[i].roadScr.gameObject.GetComponent<MeshRenderer>().enabled = false; }
					if((bool)scr.selectedObjects[i].roadScr.gameObject.GetComponent<MeshCollider>()) { scr.selectedObjects[i].roadScr.gameObject.GetComponent<MeshCollider>().enabled = false; }
					
					if((bool)scr.selectedObjects[i].roadScr.surfaceMesh) 
					{
						if((bool)scr.selectedObjects[i].roadScr.surfaceMesh.GetComponent<MeshRenderer>()) { scr.selectedObjects[i].roadScr.surfaceMesh.GetComponent<MeshRenderer>().enabled = false; }
						if((bool)scr.selectedObjects[i].roadScr.surfaceMesh.GetComponent<MeshCollider>()) { scr.selectedObjects[i].roadScr.surfaceMesh.GetComponent<MeshCollider>().enabled = false; }
					}
					
					// A start connector is destroyed only when it isIConnector, this road is one
					// of its first two crossingElements, and the other element is null or this
					// same road. A connector still joined to another road is kept. The code
					// indexes crossingElements at 0 and 1, so it must hold at least two entries.
					if(scr.selectedObjects[i].roadScr.startPrefabScript) 
					{
						if(scr.selectedObjects[i].roadScr.startPrefabScript.isIConnector) 
						{
							if(scr.selectedObjects[i].roadScr.startPrefabScript.crossingElements[0].connectedRoad == scr.selectedObjects[i].roadScr) 
							{
								if(scr.selectedObjects[i].roadScr.startPrefabScript.crossingElements[1].connectedRoad == null || scr.selectedObjects[i].roadScr.startPrefabScript.crossingElements[1].connectedRoad == scr.selectedObjects[i].roadScr) 
								{
									Undo.RecordObject(scr.selectedObjects[i].roadScr.startPrefabScript, "Delete Object");
									Undo.DestroyObjectImmediate(scr.selectedObjects[i].roadScr.startPrefabScript.gameObject);
								}
							}
							else if(scr.selectedObjects[i].roadScr.startPrefabScript.crossingElements[1].connectedRoad == scr.selectedObjects[i].roadScr) 
							{
								if(scr.selectedObjects[i].roadScr.startPrefabScript.crossingElements[0].connectedRoad == null || scr.selectedObjects[i].roadScr.startPrefabScript.crossingElements[0].connectedRoad == scr.selectedObjects[i].roadScr) 
								{
									Undo.RecordObject(scr.selectedObjects[i].roadScr.startPrefabScript, "Delete Object");
									Undo.DestroyObjectImmediate(scr.selectedObjects[i].roadScr.startPrefabScript.gameObject);
								}
							}
						}
						
					}
					
					// Applies the same rule to the end connector.
					if(scr.selectedObjects[i].roadScr.endPrefabScript) 
					{
						if(scr.selectedObjects[i].roadScr.endPrefabScript.isIConnector) 
						{
							if(scr.selectedObjects[i].roadScr.endPrefabScript.crossingElements[0].connectedRoad == scr.selectedObjects[i].roadScr) 
							{
								if(scr.selectedObjects[i].roadScr.endPrefabScript.crossingElements[1].connectedRoad == null  || scr.selectedObjects[i].roadScr.endPrefabScript.crossingElements[1].connectedRoad == scr.selectedObjects[i].roadScr) 
								{
									Undo.RecordObject(scr.selectedObjects[i].roadScr.endPrefabScript, "Delete Object");
									Undo.DestroyObjectImmediate(scr.selectedObjects[i].roadScr.endPrefabScript.gameObject);
								}
							}
							else if(scr.selectedObjects[i].roadScr.endPrefabScript.crossingElements[1].connectedRoad == scr.selectedObjects[i].roadScr) 
							{
								if(scr.selectedObjects[i].roadScr.endPrefabScript.crossingElements[0].connectedRoad == null || scr.selectedObjects[i].roadScr.endPrefabScript.crossingElements[0].connectedRoad == scr.selectedObjects[i].roadScr) 
								{
									Undo.RecordObject(scr.selectedObjects[i].roadScr.endPrefabScript, "Delete Object");
									Undo.DestroyObjectImmediate(scr.selectedObjects[i].roadScr.endPrefabScript.gameObject);
								}
							}
						}
					}	
					
					// Destroying through Undo lets an undo bring the road object back.
					Undo.DestroyObjectImmediate(scr.selectedObjects[i].roadScr.gameObject);				
					
					// After a deletion the selection references are cleared, so no road is
					// reselected at the end.
					scr.OOCCOCQODO = null;
					scr.OODOQODCCO =  soSectionListIndex = scr.selectedExitRoad = scr.selectedRoadSOMarker = -1;
					// Clearing only on the last iteration keeps the for loop running over the
					// remaining selected roads. Clearing any earlier would end the loop.
					if (i == scr.selectedObjects.Count - 1) scr.selectedObjects.Clear();					

				}
				
				
				
			}
			scr.selectedObjects.Clear();	
			
			// Only when no road was deleted are the road and its clamped marker index put back
			// into the selection.
			if(scr.OOCCOCQODO != null && scr.OODOQODCCO != -1) 
			{
				OQDDDQQCCO.AddRoadToSelected(ref scr.selectedObjects, scr.OOCCOCQODO, scr.OODOQODCCO, ref joinRoadsFlag, ref alignMarkersFlag);			
			}	
			
			
		}
		
		/// <summary>
		/// Draws the fly-over panel. A toggle labelled " Cam Fly Over" is stored in C0AA0. When it
		/// is on, sliders set the position along scr.OOCCOCQODO and the height, and any change
		/// moves the scene camera through OCCDOQOOOQ.FlyOver. scr.OOCCOCQODO must be non-null while
		/// the toggle is on.
		/// </summary>
		public void OCQOQQQQQO(Event cEvent)
		{
			// Keeps the value from before drawing so a toggle change can be detected.
			bool dontClearValue = C0AA0.boolValue;
			C0AA0.boolValue = OQOCDCCQCO(C0AA0.boolValue, " Cam Fly Over", "http://roadtool.example/v3/html/scene.html#camFlyOver");
			
			if(dontClearValue != C0AA0.boolValue) 
			{
				// A Shift-click on the toggle also sets the listed bool properties to false.
				if(cEvent.shift) 
				{
					B0AAA.boolValue = bg.boolValue = bi.boolValue = bh.boolValue = bj.boolValue = bk.boolValue = false;
				}
			}
			
			if(C0AA0.boolValue) 
			{
				GUILayout.Space(20f);	
				// A splinePos of 0 is raised to 0.001, the slider's minimum.
				if(scr.OOCCOCQODO.splinePos == 0) scr.OOCCOCQODO.splinePos = 0.001f;
				
				float lastSplinePos = scr.OOCCOCQODO.splinePos;
				
				// While jt is true, splinePos advances by 0.25 for each second of editor time
				// since js; two seconds add 0.5. jt becomes false at 0.99999 or above. js is reset
				// each pass, and the scene view is repainted and scr marked dirty.
				if(jt) 
				{
					scr.OOCCOCQODO.splinePos+= (((float)EditorApplication.timeSinceStartup-js)*0.25f);
					if(scr.OOCCOCQODO.splinePos >= 0.99999f)
					{
						jt=false;
					}
					js = (float)EditorApplication.timeSinceStartup;
					SceneView.lastActiveSceneView.Repaint();
					EditorUtility.SetDirty(scr);
				}
				
				// The slider keeps splinePos within [0.001, 0.9999].
				scr.OOCCOCQODO.splinePos = EditorGUILayout.Slider(new GUIContent("Position", "The cam position relative to the length of the road"), scr.OOCCOCQODO.splinePos, 0.001f, 0.9999f);
				if(scr.OOCCOCQODO.markersExt.Count > 1)
				{				
					if(lastSplinePos != scr.OOCCOCQODO.splinePos)
					{
						// The data behind GetPosition is rebuilt through OOOOCQQQQQ(true) and
						// OQODDDOQDO when flyOverPoints is null or markerDistances is empty.
						if(scr.OOCCOCQODO.flyOverPoints == null || scr.OOCCOCQODO.markerDistances.Count == 0) 
						{
							scr.OOCCOCQODO.OOOOCQQQQQ(true);
							scr.OOCCOCQODO.OQODDDOQDO();
						}
					
						ERRoad erRoad = new ERRoad(scr.OOCCOCQODO);
						int segment=0;
						// splinePos is a fraction of totalDistance; 0.5 on a 200-unit road gives
						// 100. The look-at point is read at that distance minus 1.
						scr.OOCCOCQODO.splinePosV3 = erRoad.GetPosition(scr.OOCCOCQODO.splinePos*scr.OOCCOCQODO.totalDistance, ref segment);
						Vector3 lookAtPos = erRoad.GetPosition(scr.OOCCOCQODO.splinePos*scr.OOCCOCQODO.totalDistance-1, ref segment);
						
						OCCDOQOOOQ.FlyOver(scr.OOCCOCQODO.splinePosV3, lookAtPos, scr.OOCCOCQODO.camHeight);
							
					}
					
					// lastSplinePos is reused to hold the previous camHeight so a change can be
					// detected. The height slider runs from 1 to 10.
					lastSplinePos = scr.OOCCOCQODO.camHeight;				
					scr.OOCCOCQODO.camHeight = EditorGUILayout.Slider(new GUIContent("Height", "The cam height above the road"), scr.OOCCOCQODO.camHeight, 1f, 10f);
								
					if(lastSplinePos != scr.OOCCOCQODO.camHeight)
					{
						if(scr.OOCCOCQODO.flyOverPoints == null || scr.OOCCOCQODO.markerDistances.Count == 0) 
						{
							scr.OOCCOCQODO.OOOOCQQQQQ(true);
							scr.OOCCOCQODO.OQODDDOQDO();
						}
						
						ERRoad erRoad = new ERRoad(scr.OOCCOCQODO);
						int segment=0;
						scr.OOCCOCQODO.splinePosV3 = erRoad.GetPosition(scr.OOCCOCQODO.splinePos*scr.OOCCOCQODO.totalDistance, ref segment);
						Vector3 lookAtPos = erRoad.GetPosition(scr.OOCCOCQODO.splinePos*scr.OOCCOCQODO.totalDistance-1, ref segment);
						
						OCCDOQOOOQ.FlyOver(scr.OOCCOCQODO.splinePosV3, lookAtPos, scr.OOCCOCQODO.camHeight);
							
					}	
					
					if(!jt) 
					{
						if(GUILayout.Button(new GUIContent("Play", "Play Scene Cam"))) 
						{
							// Play at 0.999 or beyond restarts from 0, which the check above
							// raises to 0.001 on the next draw. js is set to now so the first step
							// adds almost nothing.
							if(scr.OOCCOCQODO.splinePos >= 0.999f) 
							{
								scr.OOCCOCQODO.splinePos = 0f;
							}
							jt = true;
							js = (float)EditorApplication.timeSinceStartup;							    
						}
						
					}
					else 
					{
						if(GUILayout.Button(new GUIContent("Stop", "Stop Play Mode "))) 
						{
							jt = false;
						}
					}
				}
			}
		}
		
	}
}
