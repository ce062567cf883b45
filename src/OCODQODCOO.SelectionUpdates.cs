/*
 * Copies a marker edit from the inspector to every other selected marker on the selected roads,
 * moves road-shape and side-object shape nodes on those markers, deletes selected markers or whole
 * roads, and draws the camera fly-over controls. The state these methods share is
 * scr.selectedObjects, where each entry pairs a road script (roadScr) with a list of marker
 * indices into its markersExt. Alongside it sit scr.OQODDCQDQQ and scr.OCQQOOQCDQ, the road and
 * marker index that the edit loops skip. Once a road's markers have changed, it is passed to
 * ODOQOQODDQ and then UpdateRoad. The property-update and delete paths then refresh side objects
 * through EREditorUtility.UpdateSideObjectsInScene. Edits are written either through serialized
 * properties or straight onto ERMarkerExt fields, and the direct writes are made after
 * Undo.RecordObjects.
 */
using UnityEngine;
using UnityEditor;
using System;
using System.Collections.Generic;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor
{
	/// <summary>
	/// ERModularBaseEditor for the Inspector
	/// </summary>
	public partial class OCODQODCOO : Editor
	{
		/// <summary>
		/// Writes one value to every selected marker except the active one, going through the
		/// serialized object m_SerMarker2. updateType picks the target: 0 adds v3Value to eh, 12
		/// sets er and writes a re-grounded marker position into eh, 14 writes the colour c, 4
		/// changes nothing, and every other type sets a single float, int or bool. Only the
		/// argument that matches updateType is read.
		/// </summary>
		public void UpdateSelectedObjects(ERModularBase scr, int updateType, Vector3 v3Value, float floatValue, bool boolValue, int intValue, Color c)
		{
            // With no selection nothing is written, applied or rebuilt, m_SerMarker included.
            if (scr.selectedObjects.Count > 0)
            {
                for (int sobj = 0; sobj < scr.selectedObjects.Count; sobj++)
                {
                    for (int smark =0; smark < scr.selectedObjects[sobj].markers.Count; smark++)
                    {
                        // A marker is skipped only when its road is OQODDCQDQQ and its index also
                        // equals OCQQOOQCDQ, so the same index on another selected road is still
                        // updated.
                        if (scr.selectedObjects[sobj].roadScr != scr.OQODDCQDQQ || scr.selectedObjects[sobj].markers[smark] != scr.OCQQOOQCDQ)
                        {
                            // This call is made for each marker in turn, before any of its
                            // properties are touched below.
                            SetSerializedMarker2(scr.selectedObjects[sobj].roadScr, scr.selectedObjects[sobj].markers[smark]);
                            // Update reads the target's current values into m_SerMarker2, so the
                            // relative add in case 0 starts from the marker's present value and
                            // not from a stale copy.
                            m_SerMarker2.Update();
                            if (updateType == 0)
                            {
                                // This write is relative, unlike the others, which overwrite. With
                                // v3Value (0, 2, 0), every other selected marker rises by 2 and
                                // they keep their spacing.
                                eh.vector3Value += v3Value;							 
                            }
                            else if (updateType == 1)
                            {
                                ei.floatValue = floatValue;							
                            }
                            else if (updateType == 2)
                            {
                                ej.floatValue = floatValue;
                            }
                            else if (updateType == 3)
                            {
                                ej.floatValue = floatValue;
                            }
                            else if (updateType == 4)
                            {
                                // continue jumps to the next marker before
                                // ApplyModifiedProperties, so type 4 leaves the marker untouched.
                                continue;
                            }
                            else if (updateType == 5)
                            {
                                em.floatValue = floatValue;
                            }
                            else if (updateType == 6)
                            {
                                en.floatValue = floatValue;
                            }
                            else if (updateType == 7)
                            {
                                BBAAA.intValue = intValue;
                            }
                            else if (updateType == 8)
                            {
                                CBAA0.floatValue = floatValue;
                            }
                            else if (updateType == 9)
                            {
                                eo.intValue = intValue;
                            }
                            else if (updateType == 10)
                            {
                                ep.floatValue = floatValue;
                            }
                            else if (updateType == 11)
                            {
                                eq.floatValue = floatValue;
                            }
                            else if (updateType == 12)
                            {
                                er.boolValue = boolValue;
                                // pos is read from markersExt, not from eh. FloatMarkerToGround
                                // takes it by ref and may change it, and the result then goes into
                                // eh, so toggling er also re-grounds each stored position.
                                Vector3 pos = scr.selectedObjects[sobj].roadScr.markersExt[scr.selectedObjects[sobj].markers[smark]].position;
                                scr.selectedObjects[sobj].roadScr.baseScript.FloatMarkerToGround(ref pos);
                                eh.vector3Value = pos;
                            }
                            else if (updateType == 13)
                            {
                                es.boolValue = boolValue;
                            }
                            else if (updateType == 14)
                            {
                                fl.colorValue = c;
                            }
                            // Changes are applied only while the serialized object still has a
                            // target. With a destroyed target the write is skipped.
                            if (m_SerMarker2.targetObject != null) m_SerMarker2.ApplyModifiedProperties();
                        }
                    }
                    // m_SerMarker is applied once per selected road, after that road's markers are
                    // done, not once per marker.
                    m_SerMarker.ApplyModifiedProperties();
					// Each selected road is rebuilt once, after all its markers have changed:
					// ODOQOQODDQ runs before UpdateRoad, and then side objects are refreshed from
					// baseScript.
					scr.selectedObjects[sobj].roadScr.ODOQOQODDQ(false, scr.OCQQOOQCDQ);
					scr.selectedObjects[sobj].roadScr.UpdateRoad(false, false);	
                    EREditorUtility.UpdateSideObjectsInScene(scr.selectedObjects[sobj].roadScr.baseScript);
				}
			}
		}
		
		/// <summary>
		/// Static counterpart that writes straight onto ERMarkerExt fields, with no serialized
		/// objects. Mapping: 0 offsets position, 1 sets rotation, 2 and 3 set rotationCenter, 5
		/// splineStrength, 6 and 8 the left and right indents, 7 and 9 their alignments, 10 and 11
		/// the surroundings, 12 followTerrainContours, 13 and 14 bridgeObject, and 4 changes
		/// nothing.
		/// </summary>
		public static void UpdateSelectedObjectsOnScene(ERModularBase scr, int updateType, Vector3 v3Value, float floatValue, bool boolValue, int intValue)
		{
            // The undo snapshot holds scr and every marker of each selected road, not only the
            // selected markers, so a single undo step restores them all.
            List<UnityEngine.Object> uObjects = new List<UnityEngine.Object>();
            uObjects.Add(scr);
            foreach (SelectedObject s in scr.selectedObjects)
            {
                foreach (ERMarkerExt m in s.roadScr.markersExt) uObjects.Add(m);
            }

            // Recording has to come before any field is written, because plain field writes are
            // not otherwise seen by Undo. It is recorded even when the selection is empty.
            Undo.RecordObjects(uObjects.ToArray(), "Road Marker Rotation");

            if (scr.selectedObjects.Count > 0)
            {
                for (int sobj = 0; sobj < scr.selectedObjects.Count; sobj++)
                {
                    for (int smark = 0; smark < scr.selectedObjects[sobj].markers.Count; smark++)
                    {
                        if (scr.selectedObjects[sobj].roadScr != scr.OQODDCQDQQ || scr.selectedObjects[sobj].markers[smark] != scr.OCQQOOQCDQ)
                        {
                            if (updateType == 0)
                            {
                                // Adds v3Value to the position, the same relative move as in the
                                // serialized path.
                                scr.selectedObjects[sobj].roadScr.markersExt[scr.selectedObjects[sobj].markers[smark]].position += v3Value;
                            }
                            else if (updateType == 1)
                            {
                                scr.selectedObjects[sobj].roadScr.markersExt[scr.selectedObjects[sobj].markers[smark]].rotation = floatValue;
                            }
                            else if (updateType == 2)
                            {
                                scr.selectedObjects[sobj].roadScr.markersExt[scr.selectedObjects[sobj].markers[smark]].rotationCenter = floatValue;
                            }
                            else if (updateType == 3)
                            {
                                scr.selectedObjects[sobj].roadScr.markersExt[scr.selectedObjects[sobj].markers[smark]].rotationCenter = floatValue;
                            }
                            else if (updateType == 4)
                            {
                                continue;
                            }
                            else if (updateType == 5)
                            {
                                scr.selectedObjects[sobj].roadScr.markersExt[scr.selectedObjects[sobj].markers[smark]].splineStrength = floatValue;
                            }
                            else if (updateType == 6)
                            {
                                scr.selectedObjects[sobj].roadScr.markersExt[scr.selectedObjects[sobj].markers[smark]].leftIndent = floatValue;
                            }
                            else if (updateType == 7)
                            {
                                scr.selectedObjects[sobj].roadScr.markersExt[scr.selectedObjects[sobj].markers[smark]].leftIndentAlignment = intValue;
                            }
                            else if (updateType == 8)
                            {
                                scr.selectedObjects[sobj].roadScr.markersExt[scr.selectedObjects[sobj].markers[smark]].rightIndent = floatValue;
                            }
                            else if (updateType == 9)
                            {
                                scr.selectedObjects[sobj].roadScr.markersExt[scr.selectedObjects[sobj].markers[smark]].rightIndentAlignment = intValue;
                            }
                            else if (updateType == 10)
                            {
                                scr.selectedObjects[sobj].roadScr.markersExt[scr.selectedObjects[sobj].markers[smark]].leftSurrounding = floatValue;
                            }
                            else if (updateType == 11)
                            {
                                scr.selectedObjects[sobj].roadScr.markersExt[scr.selectedObjects[sobj].markers[smark]].rightSurrounding = floatValue;
                            }
                            else if (updateType == 12)
                            {
                                scr.selectedObjects[sobj].roadScr.markersExt[scr.selectedObjects[sobj].markers[smark]].followTerrainContours = boolValue;
                                // Vector3 is a value type, so the grounded copy must be assigned
                                // back to position for the change to stick.
                                Vector3 pos = scr.selectedObjects[sobj].roadScr.markersExt[scr.selectedObjects[sobj].markers[smark]].position;
                                scr.selectedObjects[sobj].roadScr.baseScript.FloatMarkerToGround(ref pos);
                                scr.selectedObjects[sobj].roadScr.markersExt[scr.selectedObjects[sobj].markers[smark]].position = pos;
                            }
                            else if (updateType == 13)
                            {
                                scr.selectedObjects[sobj].roadScr.markersExt[scr.selectedObjects[sobj].markers[smark]].bridgeObject = boolValue;
                            }
                            else if (updateType == 14)
                            {
                                scr.selectedObjects[sobj].roadScr.markersExt[scr.selectedObjects[sobj].markers[smark]].bridgeObject = boolValue;
                            }
                        }
                    }
                    // Rebuilds each road once, after its markers change, in the same order as the
                    // serialized path.
                    scr.selectedObjects[sobj].roadScr.ODOQOQODDQ(false, scr.OCQQOOQCDQ);
                    scr.selectedObjects[sobj].roadScr.UpdateRoad(false, false);
                    EREditorUtility.UpdateSideObjectsInScene(scr.selectedObjects[sobj].roadScr.baseScript);
                }
            }
		}
		
		/// <summary>
		/// Moves road-shape nodes by shape on every selected marker except the active one. The
		/// indices in scr.selectedMarkerNodes are applied to each marker's roadShape. A marker
		/// takes part only when its roadShape count equals that of OQODDCQDQQ.roadShape; any other
		/// marker is skipped whole.
		/// </summary>
		public void UpdateShapeNodesSelectedObjects(ERModularBase scr, Vector2 shape, Vector2 originalShape)
		{
            if (scr.selectedObjects.Count > 0)
            {
                // Undo is recorded before any shape changes, and nothing is recorded when the
                // selection is empty.
                List<UnityEngine.Object> uObjects = new List<UnityEngine.Object>();
                uObjects.Add(scr);
                foreach (SelectedObject s in scr.selectedObjects)
                {
                    foreach (ERMarkerExt m in s.roadScr.markersExt) uObjects.Add(m);
                }

                Undo.RecordObjects(uObjects.ToArray(), "Road shape changes");


                int rsCount = scr.OQODDCQDQQ.roadShape.Count;
                for (int sObj = 0; sObj < scr.selectedObjects.Count; sObj++)
                {
                    for (int sMark = 0; sMark < scr.selectedObjects[sObj].markers.Count; sMark++)
                    {
						if (scr.selectedObjects[sObj].roadScr != scr.OQODDCQDQQ || scr.selectedObjects[sObj].markers[sMark] != scr.OCQQOOQCDQ)
						{
							ERMarkerExt m = scr.selectedObjects[sObj].roadScr.markersExt[scr.selectedObjects[sObj].markers[sMark]];
							if (m.roadShape.Count == rsCount)
							{
								for (int i = 0; i < m.roadShape.Count; i++)
								{
									// A node moves when its index is selected. With shiftKey set,
									// it also moves when it lies further out than originalShape.x
									// on the same side of zero. Example: originalShape.x = 2 moves
									// nodes at x 3 and 5 but not those at 1 or -4, and -2 moves a
									// node at -3. An originalShape.x of exactly 0 moves only the
									// selected nodes.
									if (ERSceneViewTools.IsNodeSelected(i, scr.selectedMarkerNodes))
									{
										m.roadShape[i] = m.roadShape[i] + shape;
									}
									else if (shiftKey && originalShape.x > 0f && m.roadShape[i].x > originalShape.x)
									{
										m.roadShape[i] = m.roadShape[i] + shape;
									}
									else if (shiftKey && originalShape.x < 0f && m.roadShape[i].x < originalShape.x)
									{
										m.roadShape[i] = m.roadShape[i] + shape;
									}
								}
							}
						}
					}
					// Only roads other than OQODDCQDQQ are rebuilt here, and this method does not
					// refresh side objects.
					if (scr.selectedObjects[sObj].roadScr != scr.OQODDCQDQQ)
					{
						scr.selectedObjects[sObj].roadScr.ODOQOQODDQ(false, scr.OCQQOOQCDQ);
						scr.selectedObjects[sObj].roadScr.UpdateRoad(false, false);
					}
				}
			}
		}
        /// <summary>
        /// Applies the same node move to side-object shapes, editing the nodeList of soData entry
        /// OQODDCQDQQ.selectedSO with indices from scr.selectedMarkerSONodes. No node-count check
        /// is made here.
        /// </summary>
        public void UpdateSoShapeNodesSelectedObjects(ERModularBase scr, Vector2 shape, Vector2 originalShape)
        {
            if (scr.selectedObjects.Count > 0)
            {
                List<UnityEngine.Object> uObjects = new List<UnityEngine.Object>();
                uObjects.Add(scr);
                foreach (SelectedObject s in scr.selectedObjects)
                {
                    foreach (ERMarkerExt m in s.roadScr.markersExt) uObjects.Add(m);
                }

                Undo.RecordObjects(uObjects.ToArray(), "Road shape changes");

                int rsCount = scr.OQODDCQDQQ.roadShape.Count;
                for (int sObj = 0; sObj < scr.selectedObjects.Count; sObj++)
                {
                    for (int sMark = 0; sMark < scr.selectedObjects[sObj].markers.Count; sMark++)
                    {
                        // The road test is ==, unlike in the road-shape method, so markers on
                        // other selected roads are left alone and only the active road's markers
                        // other than OCQQOOQCDQ are edited.
                        if (scr.selectedObjects[sObj].roadScr == scr.OQODDCQDQQ && scr.selectedObjects[sObj].markers[sMark] != scr.OCQQOOQCDQ)
                        {
                            ERMarkerExt m = scr.selectedObjects[sObj].roadScr.markersExt[scr.selectedObjects[sObj].markers[sMark]];
                            ERSOMarkerExt soM = scr.selectedObjects[sObj].roadScr.markersExt[scr.selectedObjects[sObj].markers[sMark]].soData[scr.OQODDCQDQQ.selectedSO];
                            for (int i = 0; i < soM.nodeList.Count; i++)
                            {
                                if (ERSceneViewTools.IsNodeSelected(i, scr.selectedMarkerSONodes))
                                {
                                    soM.nodeList[i] = soM.nodeList[i] + shape;
                                }
                                else if (shiftKey && originalShape.x > 0f && soM.nodeList[i].x > originalShape.x)
                                {
                                    soM.nodeList[i] = soM.nodeList[i] + shape;
                                }
                                else if (shiftKey && originalShape.x < 0f && soM.nodeList[i].x < originalShape.x)
                                {
                                    soM.nodeList[i] = soM.nodeList[i] + shape;
                                }
                            }
                        }
                    }
                    if (scr.selectedObjects[sObj].roadScr != scr.OQODDCQDQQ)
                    {
                        scr.selectedObjects[sObj].roadScr.ODOQOQODDQ(false, scr.OCQQOOQCDQ);
                        scr.selectedObjects[sObj].roadScr.UpdateRoad(false, false);
                    }
                }
            }
        }


        /// <summary>
        /// Deletes all selected markers from their roads, reading the scr field rather than a
        /// parameter. A road left with no markers is destroyed, together with any connector prefab
        /// that only it used. Afterwards the selection is rebuilt around the active marker, if one
        /// is still set.
        /// </summary>
        public void RemoveSelectedObjects()
		{
            List<UnityEngine.Object> uObjects = new List<UnityEngine.Object>();
            uObjects.Add(scr);
            // Undo covers scr and each selected road script and is recorded before any list
            // changes.
            foreach (SelectedObject s in scr.selectedObjects) uObjects.Add(s.roadScr);
            Undo.RecordObjects(uObjects.ToArray(), "Delete Marker(s)");

			for (int i = 0; i < scr.selectedObjects.Count; i++)
			{
				// Called for each road before any of its markers are removed.
				ERSideObjectUtility.UnlockSORotation(scr.selectedObjects[i].roadScr.soDataExt);
				bool remove = true;
				int high = 0;
				int sel = 0;
				// Each pass removes the highest selected index, so the lower indices stay valid,
				// because RemoveAt shifts later markers down. Example: markers [2, 5, 3] removes
				// 5, then 3, then 2, whereas removing 2 first would move the marker at 5 to index
				// 4.
				while (remove)
				{
					high = 0;
					sel = 0;
					for (int m = 0; m < scr.selectedObjects[i].markers.Count; m++)
					{
						// Since high starts at 0 and the test is >=, index 0 can still be chosen,
						// and among equal values the last list entry wins.
						if (scr.selectedObjects[i].markers[m] >= high)
						{
							high = scr.selectedObjects[i].markers[m];
							sel = m;
						}
					}
					// This check fails only when markers is already empty at the start of a pass,
					// since sel is then 0. The loop otherwise ends by itself once the last entry
					// is removed.
					if (scr.selectedObjects[i].markers.Count > sel)
					{
						scr.selectedObjects[i].markers.RemoveAt(sel);
                        scr.selectedObjects[i].roadScr.markersExt.RemoveAt (high);
						if (scr.selectedObjects[i].markers.Count == 0) remove = false;
					}
					else
					{
						// Clears the selection, unsets the active road and marker, and returns at
						// once, which skips the remaining roads and the re-selection at the end.
						scr.selectedObjects.Clear();
                        scr.OQODDCQDQQ = null;
						scr.OCQQOOQCDQ = -1;
						remove = false;
						return;
					}
				}
                // A single marker left on a road that has a start or end prefab is removed as
                // well, which leaves the road empty and sends it to the destroy branch.
                if (scr.selectedObjects[i].roadScr.markersExt.Count == 1)
                {
                    if (scr.selectedObjects[i].roadScr.startPrefabScript != null || scr.selectedObjects[i].roadScr.endPrefabScript != null)
                    {
                        scr.selectedObjects[i].roadScr.markersExt.RemoveAt(0);
                    }
                }
                // The end prefab's crossing element at endConnectionSegment is pointed at the new
                // last marker index, e.g. 3 when four markers remain.
                if (scr.selectedObjects[i].roadScr.endPrefabScript != null)
                {
                    if (scr.selectedObjects[i].roadScr.markersExt.Count > 1)
                    {
						scr.selectedObjects[i].roadScr.endPrefabScript.crossingElements[scr.selectedObjects[i].roadScr.endConnectionSegment].connectedMarker = scr.selectedObjects[i].roadScr.markersExt.Count - 1;
                    }
                }
				bool destroy = false;
                if (scr.selectedObjects[i].roadScr.markersExt.Count > 0)
                {
                    // Clamps the active marker index into range: with 4 markers left and
                    // OCQQOOQCDQ at 6, it becomes 3.
                    if (scr.OCQQOOQCDQ >= scr.selectedObjects[i].roadScr.markersExt.Count)
                    {
                        scr.OCQQOOQCDQ = scr.selectedObjects[i].roadScr.markersExt.Count - 1;
                    }
					// A controlType of 3 is reset to 0 on whichever markers are now first and
					// last.
					if (scr.selectedObjects[i].roadScr.markersExt[0].controlType == 3) scr.selectedObjects[i].roadScr.markersExt[0].controlType = 0;
					if (scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].roadScr.markersExt.Count - 1].controlType == 3) scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].roadScr.markersExt.Count - 1].controlType = 0;
					scr.selectedObjects[i].roadScr.UpdateRoad(false, false);
                    EREditorUtility.UpdateSideObjectsInScene(scr);
                }
                else
                {
					destroy = true;
                }
					if (destroy)
					{
					Undo.RecordObject (scr as UnityEngine.Object, "Delete Object");
					// The mesh renderers and colliders of the road and of its surfaceMesh are
					// disabled before the GameObject is destroyed.
					if (scr.selectedObjects[i].roadScr.gameObject.GetComponent<MeshRenderer>()) scr.selectedObjects[i].roadScr.gameObject.GetComponent<MeshRenderer>().enabled = false; 
					if (scr.selectedObjects[i].roadScr.gameObject.GetComponent<MeshCollider>()) scr.selectedObjects[i].roadScr.gameObject.GetComponent<MeshCollider>().enabled = false;
					if (scr.selectedObjects[i].roadScr.surfaceMesh)
					{
						if (scr.selectedObjects[i].roadScr.surfaceMesh.GetComponent<MeshRenderer>()) scr.selectedObjects[i].roadScr.surfaceMesh.GetComponent<MeshRenderer>().enabled = false; 
						if (scr.selectedObjects[i].roadScr.surfaceMesh.GetComponent<MeshCollider>()) scr.selectedObjects[i].roadScr.surfaceMesh.GetComponent<MeshCollider>().enabled = false;
					}
					if (scr.selectedObjects[i].roadScr.startPrefabScript)
					{
						// A connector prefab with isIConnector set is destroyed only when this
						// road sits on one of its two crossing elements and the other element is
						// empty or holds the same road. One still joined to another road is kept.
						if (scr.selectedObjects[i].roadScr.startPrefabScript.isIConnector)
						{
							if (scr.selectedObjects[i].roadScr.startPrefabScript.crossingElements[0].connectedRoad == scr.selectedObjects[i].roadScr)
							{
								if (scr.selectedObjects[i].roadScr.startPrefabScript.crossingElements[1].connectedRoad == null || scr.selectedObjects[i].roadScr.startPrefabScript.crossingElements[1].connectedRoad == scr.selectedObjects[i].roadScr)
								{	
									Undo.RecordObject(scr.selectedObjects[i].roadScr.startPrefabScript as UnityEngine.Object, "Delete Object");
									Undo.DestroyObjectImmediate (scr.selectedObjects[i].roadScr.startPrefabScript.gameObject);
								}
							}
							else if (scr.selectedObjects[i].roadScr.startPrefabScript.crossingElements[1].connectedRoad == scr.selectedObjects[i].roadScr)
							{
								if (scr.selectedObjects[i].roadScr.startPrefabScript.crossingElements[0].connectedRoad == null || scr.selectedObjects[i].roadScr.startPrefabScript.crossingElements[0].connectedRoad == scr.selectedObjects[i].roadScr)
								{	
									Undo.RecordObject(scr.selectedObjects[i].roadScr.startPrefabScript as UnityEngine.Object, "Delete Object");
									Undo.DestroyObjectImmediate (scr.selectedObjects[i].roadScr.startPrefabScript.gameObject);
								}
							}
						}
					}
					if (scr.selectedObjects[i].roadScr.endPrefabScript)
					{
						if (scr.selectedObjects[i].roadScr.endPrefabScript.isIConnector)
						{
							if (scr.selectedObjects[i].roadScr.endPrefabScript.crossingElements[0].connectedRoad == scr.selectedObjects[i].roadScr)
							{
								if (scr.selectedObjects[i].roadScr.endPrefabScript.crossingElements[1].connectedRoad == null || scr.selectedObjects[i].roadScr.endPrefabScript.crossingElements[1].connectedRoad == scr.selectedObjects[i].roadScr)
								{	
									Undo.RecordObject(scr.selectedObjects[i].roadScr.endPrefabScript as UnityEngine.Object, "Delete Object");
									Undo.DestroyObjectImmediate (scr.selectedObjects[i].roadScr.endPrefabScript.gameObject);
								}
							}
							else if (scr.selectedObjects[i].roadScr.endPrefabScript.crossingElements[1].connectedRoad == scr.selectedObjects[i].roadScr)
							{
								if (scr.selectedObjects[i].roadScr.endPrefabScript.crossingElements[0].connectedRoad == null || scr.selectedObjects[i].roadScr.endPrefabScript.crossingElements[0].connectedRoad == scr.selectedObjects[i].roadScr)
								{	
									Undo.RecordObject(scr.selectedObjects[i].roadScr.endPrefabScript as UnityEngine.Object, "Delete Object");
									Undo.DestroyObjectImmediate (scr.selectedObjects[i].roadScr.endPrefabScript.gameObject);
								}
							}
						}
					}
					// The road is destroyed through Undo so it can be restored. Afterwards the
					// active road is unset, and OCQQOOQCDQ and selectedRoadSOMarker are set to -1.
					Undo.DestroyObjectImmediate (scr.selectedObjects[i].roadScr.gameObject);
                        scr.OQODDCQDQQ = null;
						scr.OCQQOOQCDQ = scr.selectedRoadSOMarker = -1;
						if (i == scr.selectedObjects.Count - 1) scr.selectedObjects.Clear();
                    }
			}


            // Unless the method returned early, the selection is cleared here. It is then refilled
            // from the active road and marker, if both are still set, through AddRoadToSelected
            // with joinRoadsFlag and alignMarkersFlag passed by ref.
            scr.selectedObjects.Clear();

            if (scr.OQODDCQDQQ != null && scr.OCQQOOQCDQ != -1)
			{
                EREditorUtility.AddRoadToSelected (ref scr.selectedObjects, scr.OQODDCQDQQ, scr.OCQQOOQCDQ, ref joinRoadsFlag, ref alignMarkersFlag);
			}
		}

		/// <summary>
		/// Draws the fly-over fold-out and, while it is open, sliders for a position along the
		/// active road and a camera height. Moving either slider places the view at that point
		/// through ERGeneralSettingsEditor.FlyOver.
		/// </summary>
		public void MarkerPositionGUI(Event cEvent)
		{ 
			bool val = m_camFlyOver.boolValue;
			m_camFlyOver.boolValue = DrawFoldout(m_camFlyOver.boolValue, " Cam Fly Over", "http://www.help-site.example/EasyRoads3D/v3/html/scene.html#camFlyOver");
			// True only when the fold-out was open and has just closed with shift held. Every
			// fold-out in the chain below then takes the current value of m_roadOptions.
			if (val != m_camFlyOver.boolValue && val != false && cEvent.shift)
			{
				m_camFlyOver.boolValue = m_markerSOOptions.boolValue = m_roadTerrainOptions.boolValue = m_markerOptions.boolValue = m_showRoadSideObjects.boolValue = m_roadOptions.boolValue;
			}
			if (m_camFlyOver.boolValue)
			{
				GUILayout.Space (20);
				float oldV = 0f;
				// Zero is raised to 0.001, the slider's minimum, so the stored value matches the
				// slider range.
				if (scr.OQODDCQDQQ.splinePos == 0) scr.OQODDCQDQQ.splinePos = 0.001f;
				oldV = scr.OQODDCQDQQ.splinePos;
				scr.OQODDCQDQQ.splinePos = EditorGUILayout.Slider ("Position", scr.OQODDCQDQQ.splinePos, 0.001f, 0.9999f);
				// With one marker or fewer there is no stretch of road to sample, and this early
				// return also hides the height slider.
				if (scr.OQODDCQDQQ.markersExt.Count <= 1) return;
				if (oldV != scr.OQODDCQDQQ.splinePos)
				{
					// If flyOverPoints is null or markerDistances is empty, OOQCDDQCOD(true) and
					// then ODQCOQODQO are called before totalDistance is used.
					if (scr.OQODDCQDQQ.flyOverPoints == null || scr.OQODDCQDQQ.markerDistances.Count == 0)
					{
						scr.OQODDCQDQQ.OOQCDDQCOD(true);
                        scr.OQODDCQDQQ.ODQCOQODQO();
					}
                    ERRoad cRoad = new ERRoad(scr.OQODDCQDQQ);
					int nextMarker = 0;
					// splinePos is a fraction of totalDistance: 0.5 on a road of 200 gives a point
					// at distance 100. prevV3 is sampled at 99, one unit back, giving FlyOver a
					// second point behind the camera. nextMarker is passed by ref to both calls.
					scr.OQODDCQDQQ.splinePosV3 = cRoad.GetPosition(scr.OQODDCQDQQ.splinePos * scr.OQODDCQDQQ.totalDistance, ref nextMarker);
					Vector3 prevV3 = cRoad.GetPosition(scr.OQODDCQDQQ.splinePos * scr.OQODDCQDQQ.totalDistance - 1, ref nextMarker);
                    ERGeneralSettingsEditor.FlyOver(scr.OQODDCQDQQ.splinePosV3, prevV3, scr.OQODDCQDQQ.camHeight);
				}
				
				oldV = scr.OQODDCQDQQ.camHeight;
				// Height runs from 1 to 10. A change takes the same path as a position change and
				// uses the current splinePos.
				scr.OQODDCQDQQ.camHeight = EditorGUILayout.Slider ("Height", scr.OQODDCQDQQ.camHeight, 1f, 10f);
				if (oldV != scr.OQODDCQDQQ.camHeight)
				{
					if (scr.OQODDCQDQQ.flyOverPoints == null || scr.OQODDCQDQQ.markerDistances.Count == 0)
					{
						scr.OQODDCQDQQ.OOQCDDQCOD(true);
                        scr.OQODDCQDQQ.ODQCOQODQO();
					}
                    ERRoad cRoad = new ERRoad(scr.OQODDCQDQQ);
					int nextMarker = 0;
                    scr.OQODDCQDQQ.splinePosV3 = cRoad.GetPosition(scr.OQODDCQDQQ.splinePos * scr.OQODDCQDQQ.totalDistance, ref nextMarker);
					Vector3 prevV3 = cRoad.GetPosition(scr.OQODDCQDQQ.splinePos * scr.OQODDCQDQQ.totalDistance - 1, ref nextMarker);
                    ERGeneralSettingsEditor.FlyOver(scr.OQODDCQDQQ.splinePosV3, prevV3, scr.OQODDCQDQQ.camHeight);
				}
			}
		}
	}
}
