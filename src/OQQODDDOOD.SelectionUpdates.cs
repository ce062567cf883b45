/*
 * Propagates an edit made on the marker held in OCQDDODOQO/OCCDCQCOQC to every other marker listed
 * in scr.selectedObjects, shifts road-shape and side-object nodes on those markers, deletes the
 * selected markers, and draws the fly-over camera controls. Edits go one of two ways: through
 * m_SerMarker2 and ApplyModifiedProperties, or directly on the ERMarkerExt objects after
 * Undo.RecordObjects. After the markers of a road are changed, OOOOQQDCOO and ODDCCOOQQD are
 * called on that road. All the methods share scr.selectedObjects and the OCQDDODOQO/OCCDCQCOQC
 * pair.
 */
#pragma warning disable 219
#pragma warning disable 162
#pragma warning disable 109
using UnityEngine;
using UnityEditor;
using System.Collections.Generic;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor 
{
	public partial class OQQODDDOOD: Editor 
	{
		/// <summary>
		/// updateType picks one marker property, and only the matching argument among v3Value,
		/// floatValue, boolValue, intValue and c is used. Type 0 adds v3Value as an offset, so
		/// moving by (0,1,0) raises each other selected marker by one unit. The other types
		/// overwrite with the given value.
		/// </summary>
		public void UpdateSelectedObjects (ERModularBase scr, int updateType, Vector3 v3Value, float floatValue, bool boolValue, int intValue, Color c)
		{
			if (scr.selectedObjects.Count > 0)
			{
				for (int i = 0 ; i < scr.selectedObjects.Count ; i++)
				{
					for (int i2 = 0 ; i2 < scr.selectedObjects[i].markers.Count ; i2++)
					{
						// Only the exact road and marker pair in OCQDDODOQO/OCCDCQCOQC is skipped.
						// Other markers on that same road are still edited.
						if (scr.selectedObjects[i].roadScr != scr.OCQDDODOQO || scr.selectedObjects[i].markers[i2] != scr.OCCDCQCOQC)
						{
							SetSerializedMarker2 (scr.selectedObjects[i].roadScr, scr.selectedObjects[i].markers[i2]);
							// Update reloads m_SerMarker2 from its target before anything is
							// written. Without it, the type 0 addition could start from stale
							// serialized data.
							m_SerMarker2.Update ();
							if (updateType == 0)
							{
								ek.vector3Value += v3Value;
							}
								
							else if (updateType == 1)
								em.floatValue = floatValue;
							else if (updateType == 2)
								en.floatValue = floatValue;
							else if (updateType == 3)
								en.floatValue = floatValue;
							else if (updateType == 4)
							{
								
							}
							else if (updateType == 5)
								BBAAA.floatValue = floatValue;
							else if (updateType == 6)
								CBAA1.floatValue = floatValue;
							else if (updateType == 7)
								ep.intValue = intValue;
							else if (updateType == 8)
								eq.floatValue = floatValue;
							else if (updateType == 9)
								er.intValue = intValue;
							else if (updateType == 10)
							{
								es.floatValue = floatValue;
							}
							else if (updateType == 11)
							{
								et.floatValue = floatValue;
							}
							else if (updateType == 12)
							{
								eu.boolValue = boolValue;
								// The position is read from the marker object, not the serialized
								// copy. It is passed by ref to OCDQCQOCCD, which may rewrite it,
								// and the result is stored back through the serialized property.
								Vector3 followPosition = scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[i2]].position;
								scr.selectedObjects[i].roadScr.baseScript.OCDQCQOCCD (ref followPosition);
								ek.vector3Value = followPosition;
							}
							else if (updateType == 13)
								ev.boolValue = boolValue;
							else if (updateType == 14)
								fo.colorValue = c;
							// Writes the changed properties back to the marker through Unity's
							// serialization. The null check skips markers that m_SerMarker2 could
							// not target.
							if (m_SerMarker2.targetObject != null) m_SerMarker2.ApplyModifiedProperties ();
						}
					}
					m_SerMarker.ApplyModifiedProperties ();
					// The road is rebuilt once after all of its selected markers have been edited,
					// not once per marker.
					scr.selectedObjects[i].roadScr.OOOOQQDCOO (false, scr.OCCDCQCOQC);
					scr.selectedObjects[i].roadScr.ODDCCOOQQD (false, false);
					OCQQOCDCQQ.UpdateSideObjectsInScene (scr.selectedObjects[i].roadScr.baseScript);
				}
			}
		}
		
		/// <summary>
		/// Static variant that sets the ERMarkerExt fields directly. Undo therefore has to be
		/// recorded before any field changes, which is why the recording comes first.
		/// </summary>
		public static void UpdateSelectedObjectsOnScene (ERModularBase scr, int updateType, Vector3 v3Value, float floatValue, bool boolValue, int intValue)
		{
			// Collects scr and every marker of every selected road, not only the selected markers,
			// so one undo step restores all of them.
			List<Object> artiList = new List<Object>();
			artiList.Add (scr);
			
			foreach (SelectedObject selOb in scr.selectedObjects)
			{
				foreach (ERMarkerExt me in selOb.roadScr.markersExt)
				{
					artiList.Add (me);
				}
			}
			
			// Recorded under the same label whatever updateType is. A change made before this call
			// would not be undoable.
			UnityEditor.Undo.RecordObjects (artiList.ToArray (), "Road Marker Rotation");
			
			if (scr.selectedObjects.Count > 0)
			{
				for (int i = 0 ; i < scr.selectedObjects.Count ; i++)
				{
					for (int i2 = 0 ; i2 < scr.selectedObjects[i].markers.Count ; i2++)
					{
						if (scr.selectedObjects[i].roadScr != scr.OCQDDODOQO || scr.selectedObjects[i].markers[i2] != scr.OCCDCQCOQC)
						{
							if (updateType == 0)
								scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[i2]].position += v3Value;
							else if (updateType == 1)
								scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[i2]].rotation = floatValue;
							else if (updateType == 2)
								scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[i2]].rotationCenter = floatValue;
							else if (updateType == 3)
								scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[i2]].rotationCenter = floatValue;
							else if (updateType == 4)
							{
								
							}
							else if (updateType == 5)
								scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[i2]].splineStrength = floatValue;
							else if (updateType == 6)
								scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[i2]].leftIndent = floatValue;
							else if (updateType == 7)
								scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[i2]].leftIndentAlignment = intValue;
							else if (updateType == 8)
								scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[i2]].rightIndent = floatValue;
							else if (updateType == 9)
								scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[i2]].rightIndentAlignment = intValue;
							else if (updateType == 10)
								scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[i2]].leftSurrounding = floatValue;
							else if (updateType == 11)
								scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[i2]].rightSurrounding = floatValue;
							else if (updateType == 12)
							{
								// Same as the serialized path: the flag is set first, then the
								// marker position is passed through OCDQCQOCCD and written back.
								scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[i2]].followTerrainContours = boolValue;
								Vector3 followPosition = scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[i2]].position;
								scr.selectedObjects[i].roadScr.baseScript.OCDQCQOCCD (ref followPosition);
								scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[i2]].position = followPosition;
							}
							else if (updateType == 13)
								scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[i2]].bridgeObject = boolValue;
							else if (updateType == 14)
								scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[i2]].bridgeObject = boolValue;
						}
					}
					// Each selected road is rebuilt after its markers have changed.
					scr.selectedObjects[i].roadScr.OOOOQQDCOO (false, scr.OCCDCQCOQC);
					scr.selectedObjects[i].roadScr.ODDCCOOQQD (false, false);
					OCQQOCDCQQ.UpdateSideObjectsInScene (scr.selectedObjects[i].roadScr.baseScript);
				}	
			}		
		}
		
		/// <summary>
		/// Adds shape to road-shape nodes on every other selected marker, using the node indices
		/// chosen on the road in OCQDDODOQO.
		/// </summary>
		public void UpdateShapeNodesSelectedObjects (ERModularBase scr, Vector2 shape, Vector2 originalShape)
		{
			if (scr.selectedObjects.Count > 0)
			{
				List<Object> artiList = new List<Object>();
				artiList.Add (scr);
				
				foreach (SelectedObject selOb in scr.selectedObjects)
				{
					foreach (ERMarkerExt me in selOb.roadScr.markersExt)
					{
						artiList.Add (me);
					}
				}
				
				UnityEditor.Undo.RecordObjects (artiList.ToArray (), "Road shape changes");
				
				// Node indices in scr.selectedMarkerNodes only match markers whose node count
				// equals the count on the road in OCQDDODOQO. For example, with 6 reference nodes,
				// a marker that has 4 is skipped.
				int roadShapeCount = scr.OCQDDODOQO.roadShape.Count;
				
				for (int i = 0 ; i < scr.selectedObjects.Count ; i ++)
				{
					for (int i2 = 0 ; i2 < scr.selectedObjects[i].markers.Count ; i2 ++)
					{
						if (scr.selectedObjects[i].roadScr != scr.OCQDDODOQO || scr.selectedObjects[i].markers[i2] != scr.OCCDCQCOQC)
						{
							ERMarkerExt currentMark = scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[i2]];
							if (currentMark.roadShape.Count != roadShapeCount) continue;
							for (int j = 0 ; j < currentMark.roadShape.Count ; j ++)
							{
								// Selected nodes always move. With shiftKey held, unselected nodes
								// lying strictly further out on the same side as originalShape.x
								// move too. For example, with originalShape.x = 2 and shape
								// (0.5,0), a node at x 3 goes to 3.5, while nodes at x 2 and -3
								// stay where they are.
								if (ERODDQOQDDQCEditor.IsNodeSelected (j, scr.selectedMarkerNodes))
                                {
									currentMark.roadShape[j] = currentMark.roadShape[j] + shape;
                                }
								else if (shiftKey && originalShape.x > 0 && currentMark.roadShape[j].x > originalShape.x)
                                {
									currentMark.roadShape[j] = currentMark.roadShape[j] + shape;
                                }
								else if (shiftKey && originalShape.x < 0 && currentMark.roadShape[j].x < originalShape.x)
                                {
									currentMark.roadShape[j] = currentMark.roadShape[j] + shape;
                                }
							}
						}
					}
					// The road in OCQDDODOQO is not rebuilt here, only the other selected roads.
					if (scr.selectedObjects[i].roadScr != scr.OCQDDODOQO)
					{
						scr.selectedObjects[i].roadScr.OOOOQQDCOO (false, scr.OCCDCQCOQC);
						scr.selectedObjects[i].roadScr.ODDCCOOQQD (false, false);
					}
				}	
			}
		}
		
		/// <summary>
		/// Same node shift as above, applied to the side-object node list chosen by selectedSO.
		/// Only markers on the road in OCQDDODOQO are edited, and the marker in OCCDCQCOQC is
		/// excluded.
		/// </summary>
		public void UpdateSoShapeNodesSelectedObjects (ERModularBase scr, Vector2 shape, Vector2 originalShape)
		{
			if (scr.selectedObjects.Count > 0)
			{
				List<Object> artiList = new List<Object>();
				artiList.Add (scr);
				
				foreach (SelectedObject selOb in scr.selectedObjects)
				{
					foreach (ERMarkerExt me in selOb.roadScr.markersExt)
					{
						artiList.Add (me);
					}
				}
				
				UnityEditor.Undo.RecordObjects (artiList.ToArray (), "Road shape changes");

				int roadShapeCount = scr.OCQDDODOQO.roadShape.Count;
				
				for (int i = 0 ; i < scr.selectedObjects.Count ; i ++)
				{
					for (int i2 = 0 ; i2 < scr.selectedObjects[i].markers.Count ; i2 ++)
					{
						if (scr.selectedObjects[i].roadScr == scr.OCQDDODOQO && scr.selectedObjects[i].markers[i2] != scr.OCCDCQCOQC)
						{
							ERMarkerExt currentMark = scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[i2]];														
							// soData is indexed with the selectedSO of the road in OCQDDODOQO, so
							// every edited marker must have at least that many soData entries.
							ERSOMarkerExt currentSo = scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[i2]].soData[scr.OCQDDODOQO.selectedSO];
							
							for (int j = 0 ; j < currentSo.nodeList.Count ; j ++)
							{
								if (ERODDQOQDDQCEditor.IsNodeSelected (j, scr.selectedMarkerSONodes))
                                {
									currentSo.nodeList[j] = currentSo.nodeList[j] + shape;
                                }
								else if (shiftKey && originalShape.x > 0 && currentSo.nodeList[j].x > originalShape.x)
                                {
									currentSo.nodeList[j] = currentSo.nodeList[j] + shape;
                                }
								else if (shiftKey && originalShape.x < 0 && currentSo.nodeList[j].x < originalShape.x)
                                {
									currentSo.nodeList[j] = currentSo.nodeList[j] + shape;
                                }
							}
						}
					}
					
					if (scr.selectedObjects[i].roadScr != scr.OCQDDODOQO)
					{
						scr.selectedObjects[i].roadScr.OOOOQQDCOO (false, scr.OCCDCQCOQC);
						scr.selectedObjects[i].roadScr.ODDCCOOQQD (false, false);
					}
				}	
			}
		}
		
		/// <summary>
		/// Deletes every selected marker. A road left with no markers has its game object
		/// destroyed. Afterwards the selection is rebuilt from OCQDDODOQO/OCCDCQCOQC when these are
		/// still set.
		/// </summary>
		public void RemoveSelectedObjects ()
		{
			List<Object> artiList = new List<Object>();
			artiList.Add (scr);
			
			foreach (SelectedObject sOb in scr.selectedObjects) artiList.Add (sOb.roadScr);
			
			// Records scr and each selected road before any marker is removed, so the whole
			// deletion is one undo step.
			UnityEditor.Undo.RecordObjects (artiList.ToArray (), "Delete Marker(s)");
			
			for (int i = 0 ; i < scr.selectedObjects.Count ; i ++)
			{
				ODQQOQOCQC.UnlockSORotation (scr.selectedObjects[i].roadScr.soDataExt);
				
				bool removeMarkers = true;
				int lastNr = 0;
				int lastI = 0;
				// Each pass removes the highest remaining marker index first, so lower indices
				// still point at the same markers. For example, {2,5,3} is removed as 5, then 3,
				// then 2. Removing 2 first would shift 3 and 5 down, and the wrong markers would
				// be deleted.
				while (removeMarkers)
				{
					lastNr = 0;
					lastI = 0;
					
					for (int i2 = 0 ; i2 < scr.selectedObjects[i].markers.Count ; i2 ++)
					{
						// The >= comparison with lastNr starting at 0 means even a list holding
						// only index 0 finds a match.
						if (scr.selectedObjects[i].markers[i2] >= lastNr)
						{				
							lastNr = scr.selectedObjects[i].markers[i2];
							lastI = i2;
						}
					}
					// When the list is non-empty, lastI is always in range. The else branch is
					// reached only when a selected road starts with an empty markers list. It
					// clears the selection, resets both fields and leaves the whole method.
					if (scr.selectedObjects[i].markers.Count > lastI)
					{
						scr.selectedObjects[i].markers.RemoveAt (lastI);
						scr.selectedObjects[i].roadScr.markersExt.RemoveAt (lastNr);
						if (scr.selectedObjects[i].markers.Count == 0) removeMarkers = false;	
					}
					else
					{
						scr.selectedObjects.Clear ();
						scr.OCQDDODOQO = null;
						scr.OCCDCQCOQC = -1;
						removeMarkers = false;
						return;
					}
				}
				
				// Marker removal changes the count, so the end connection is re-pointed at the new
				// last marker index.
				if (scr.selectedObjects[i].roadScr.endPrefabScript != null)
					scr.selectedObjects[i].roadScr.endPrefabScript.crossingElements[scr.selectedObjects[i].roadScr.endConnectionSegment].connectedMarker = scr.selectedObjects[i].roadScr.markersExt.Count - 1;
				if (scr.selectedObjects[i].roadScr.markersExt.Count > 0)
				{
					// Clamps OCCDCQCOQC into the shortened marker list.
					if (scr.OCCDCQCOQC >= scr.selectedObjects[i].roadScr.markersExt.Count) 
						scr.OCCDCQCOQC = scr.selectedObjects[i].roadScr.markersExt.Count - 1;	
						
					// After deletion, the first and last markers are set to controlType 0 if they
					// now carry controlType 3.
					if (scr.selectedObjects[i].roadScr.markersExt[0].controlType == 3)
						scr.selectedObjects[i].roadScr.markersExt[0].controlType = 0;
					if (scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].roadScr.markersExt.Count - 1].controlType == 3)
						scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].roadScr.markersExt.Count - 1].controlType = 0;
						
					scr.selectedObjects[i].roadScr.ODDCCOOQQD (false, false);
					OCQQOCDCQQ.UpdateSideObjectsInScene (scr);
				}
				else
				{
					// No markers remain, so the road object itself is removed. Its renderers and
					// colliders are disabled, any connector prefabs are recorded, and the object
					// is destroyed through Undo so it can be restored.
					UnityEditor.Undo.RecordObject (scr, "Delete Object");
					
					if (scr.selectedObjects[i].roadScr.gameObject.GetComponent<MeshRenderer>()) (scr.selectedObjects[i].roadScr.gameObject.GetComponent<MeshRenderer>()).enabled = false;
					if (scr.selectedObjects[i].roadScr.gameObject.GetComponent<MeshCollider>()) (scr.selectedObjects[i].roadScr.gameObject.GetComponent<MeshCollider>()).enabled = false;					
					if (scr.selectedObjects[i].roadScr.surfaceMesh) 
					{
						if (scr.selectedObjects[i].roadScr.surfaceMesh.GetComponent<MeshRenderer>()) (scr.selectedObjects[i].roadScr.surfaceMesh.GetComponent<MeshRenderer>()).enabled = false;
						if (scr.selectedObjects[i].roadScr.surfaceMesh.GetComponent<MeshCollider>()) (scr.selectedObjects[i].roadScr.surfaceMesh.GetComponent<MeshCollider>()).enabled = false;
					}
					
					if (scr.selectedObjects[i].roadScr.startPrefabScript) 
					    if (scr.selectedObjects[i].roadScr.startPrefabScript.isIConnector) { UnityEditor.Undo.RecordObject  (scr.selectedObjects[i].roadScr.startPrefabScript, "Delete Object"); }
					if (scr.selectedObjects[i].roadScr.endPrefabScript) 
					    if (scr.selectedObjects[i].roadScr.endPrefabScript.isIConnector) { UnityEditor.Undo.RecordObject (scr.selectedObjects[i].roadScr.endPrefabScript, "Delete Object"); }
										
					// DestroyObjectImmediate through Undo lets an undo bring back the whole game
					// object, not only its fields.
					UnityEditor.Undo.DestroyObjectImmediate (scr.selectedObjects[i].roadScr.gameObject);
					scr.OCQDDODOQO = null;
					scr.OCCDCQCOQC = scr.selectedRoadSOMarker = -1;
					if (i == scr.selectedObjects.Count - 1) scr.selectedObjects.Clear ();
				}
			}
			
			scr.selectedObjects.Clear ();

			// After a road is destroyed, these fields are null and -1, so nothing is reselected.
			// Otherwise the road in OCQDDODOQO is added back with the marker in OCCDCQCOQC.
			if (scr.OCQDDODOQO != null && scr.OCCDCQCOQC != -1)
			{
				bool addResult = OCQQOCDCQQ.AddRoadToSelected (ref scr.selectedObjects, scr.OCQDDODOQO, scr.OCCDCQCOQC, ref joinRoadsFlag, ref alignMarkersFlag);		
			}
		}

		/// <summary>
		/// Draws the fly-over controls for the road in OCQDDODOQO. The camera is moved only when a
		/// slider value actually changes.
		/// </summary>
		public void OQOQCOCCDO ()
		{
			am.boolValue = OCQODCQDQD (am.boolValue, " Cam Fly Over", "http://www.docs.example/EasyRoads3D/v3/html/scene.html#camFlyOver");
			
			if (am.boolValue)
			{
				GUILayout.Space(20);
				// A stored position of 0 is raised to 0.001, the lower bound of the slider.
				if (scr.OCQDDODOQO.splinePos == 0) scr.OCQDDODOQO.splinePos = 0.001f;
				float lastPos = scr.OCQDDODOQO.splinePos;
				scr.OCQDDODOQO.splinePos = EditorGUILayout.Slider ("Position" , scr.OCQDDODOQO.splinePos, 0.001f , 0.9999f);
				// A road needs at least two markers for the fly-over.
				if (scr.OCQDDODOQO.markersExt.Count > 1)
				{
					if (lastPos != scr.OCQDDODOQO.splinePos)
					{
						// GetPosition relies on totalDistance, so the distance data is rebuilt
						// first when flyOverPoints or markerDistances is missing.
						if (scr.OCQDDODOQO.flyOverPoints == null || scr.OCQDDODOQO.markerDistances.Count == 0)
						{
							scr.OCQDDODOQO.ODCQDQOQDO (true);
							scr.OCQDDODOQO.OQCCOQDDDC ();
						}
						ERRoad road = new ERRoad(scr.OCQDDODOQO);
                        int testInt = 0;
						// splinePos is a fraction of the road length. The second point, one unit
						// earlier along the road, gives the viewing direction. For example,
						// splinePos 0.5 with totalDistance 200 samples at distances 100 and 99.
						scr.OCQDDODOQO.splinePosV3 = road.GetPosition(scr.OCQDDODOQO.splinePos * scr.OCQDDODOQO.totalDistance, ref testInt);
						Vector3 lastPositionV3 = road.GetPosition(scr.OCQDDODOQO.splinePos * scr.OCQDDODOQO.totalDistance - 1f, ref testInt);
						OCQCQODOQD.FlyOver (scr.OCQDDODOQO.splinePosV3, lastPositionV3, scr.OCQDDODOQO.camHeight);
					}
					// lastPos is reused to hold the previous height, which the 1 to 10 slider
					// below compares against to detect a change.
					lastPos = scr.OCQDDODOQO.camHeight;
					scr.OCQDDODOQO.camHeight = EditorGUILayout.Slider ("Height" , scr.OCQDDODOQO.camHeight, 1f , 10f);
					if (lastPos != scr.OCQDDODOQO.camHeight)
					{
						if (scr.OCQDDODOQO.flyOverPoints == null || scr.OCQDDODOQO.markerDistances.Count == 0)
						{
							scr.OCQDDODOQO.ODCQDQOQDO (true);
							scr.OCQDDODOQO.OQCCOQDDDC ();
						}
						ERRoad road = new ERRoad(scr.OCQDDODOQO);
						int testInt = 0;
                        scr.OCQDDODOQO.splinePosV3 = road.GetPosition(scr.OCQDDODOQO.splinePos * scr.OCQDDODOQO.totalDistance, ref testInt);
						Vector3 lastPositionV3 = road.GetPosition(scr.OCQDDODOQO.splinePos * scr.OCQDDODOQO.totalDistance - 1f, ref testInt);
						OCQCQODOQD.FlyOver (scr.OCQDDODOQO.splinePosV3, lastPositionV3, scr.OCQDDODOQO.camHeight);
					}
				}					
			}
		}
	}
}
