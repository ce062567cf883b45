/*
 * Draws the marker side-object settings section of the road inspector and copies edits from the
 * active marker onto the other selected markers. The drawing method checks the current road and
 * marker index, then shows a foldout with a side-object popup, an Active toggle, start and end
 * offsets, spline-shape and rotation fields and, for one object type, shape-node offsets. Turning
 * Active on for a bridge object saves marker indent and surrounding values into prev* fields on
 * this marker and the next one, and turning it off restores them. GUI.changed is saved on entry
 * and restored on exit, so only this section's edits trigger the rebuild at its end. The two
 * UpdateSelected methods visit every marker of every unlocked selected road except the active
 * marker: one writes through serialized properties, the other writes fields directly after
 * recording Undo, and both then rebuild the roads they touched.
 */
using EasyRoads3Dv3;

using System.Collections.Generic;

using UnityEditor;
using UnityEngine;

namespace EasyRoads3Dv3Editor
{
	public partial class ODQQCOQDQD : UnityEditor.Editor
	{

/// <summary>
/// Returns roadUpdate as it came in when there is no road, no marker index, an out-of-range index
/// or no side-object data on the marker. Otherwise it draws the section and may set the ref flag to
/// true, which tells the caller the road needs a rebuild.
/// </summary>
public bool ODOQODQDQQ(ref bool roadUpdate, UnityEngine.Event cEvent)
		{
			// Each guard returns before markersExt is indexed, so the lookups by OODOQODCCO below
			// stay in range. For example, a road with 3 markers and index 3 stops at the third
			// check.
			if (scr.OOCCOCQODO == null || scr.OODOQODCCO == -1)
				return roadUpdate;
			else if (scr.OOCCOCQODO.markersExt.Count == 0)
				return roadUpdate;
			else if (scr.OODOQODCCO >= scr.OOCCOCQODO.markersExt.Count || scr.OODOQODCCO < 0)
				return roadUpdate;
			else if (scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData == null)
				return roadUpdate;
			else
			{
				// Side-object names are fetched again on each draw. If the stored selectedSO index
				// is not below the name count (for example 2 names and selectedSO 2), the
				// selection is reset below.
				scr.OOCCOCQODO.sideObjectNames = OCCCDOQDOC.ODCDDQQQCC(scr.OOCCOCQODO);
				if (scr.OOCCOCQODO.sideObjectNames.Length <= scr.OOCCOCQODO.selectedSO)
				{
					// Falls back to entry 0 and rebinds the serialized side-object marker to it.
					// If the name list is empty, even index 0 is invalid and the whole section is
					// skipped.
					cq.intValue=0;
					SetSerializedSOMarker(scr.OOCCOCQODO, scr.OODOQODCCO, cq.intValue);
					if (scr.OOCCOCQODO.sideObjectNames.Length <= cq.intValue)
						{
						return roadUpdate;
					}
				}
				
				if (scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData.Count == 0)
					return roadUpdate;
				else
				{
					if (scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData.Count > 0)
					{
						// Only the first selected road is checked: the selection counts as
						// multi-marker when that road holds more than one selected marker. Markers
						// in other selected roads do not count here.
						bool multiMarkerSelection = false;
						if (scr.selectedObjects.Count > 0)
						{
							if (scr.selectedObjects[0].markers.Count > 1)
							{
								multiMarkerSelection = true;
							}
						}
						
						bool soFoldOutState = bi.boolValue;
						
						bi.boolValue = OQOCDCCQCO(bi.boolValue," Marker Side Object Settings", "http://help.example/v3/html/scene.html#markerSideObjectSettings");
						
						// A shift-click that toggles this foldout also sets six other boolean
						// properties to false in one chained assignment.
						if (soFoldOutState != bi.boolValue && cEvent.shift)
						{
							bg.boolValue = C0AA0.boolValue = bh.boolValue = bj.boolValue = bk.boolValue = B0AAA.boolValue = false;
						}
						
						if (bi.boolValue)
						{
							GUILayout.Space(20f);
							int selectedSide = cq.intValue;
							// Changing the popup rebinds the serialized objects to the chosen
							// entry, clears selectedRoadSOMarker to -1, recomputes the scene
							// position vectors for the side-object markers and repaints, so the
							// scene view follows the new choice straight away.
							cq.intValue = EditorGUILayout.Popup("Selected Side Object", cq.intValue, scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].SoNames());
							if (selectedSide != cq.intValue)
							{
								SetSerializedSOMarker(scr.OOCCOCQODO, scr.OODOQODCCO, cq.intValue);
								scr.selectedRoadSOMarker = -1;
								OQDCCQOOOC.CheckGetSoMarkerPositionVecs(scr.OOCCOCQODO, scr.OODOQODCCO, ref soMarkerVecs, ref soMarkerDir, ref soMarkerInt);
								SceneView.lastActiveSceneView.Repaint();
							}
							
							// GUI.changed is saved and cleared so that the "if (GUI.changed)"
							// block further down reacts only to edits made in this section. The
							// saved value is put back before the section ends.
							bool prevChangeState = GUI.changed;
							
							GUI.changed = false;
							
							// Keeps selectedSO inside this marker's soData before it is used as an
							// index on the next lines.
							if (scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData.Count <= scr.OOCCOCQODO.selectedSO)
							{
								scr.OOCCOCQODO.selectedSO = 0;
							}
							
							// Binds the serialized side-object marker when it has not been bound
							// yet, because hq is read immediately afterwards.
							if (hq == null)
							{
								SetSerializedSOMarker(scr.OOCCOCQODO, scr.OODOQODCCO, scr.OOCCOCQODO.selectedSO);
							}
							
							ERSOMarkerExt markerSoData = scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData[scr.OOCCOCQODO.selectedSO];
							SideObject markerSoSo = scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData[scr.OOCCOCQODO.selectedSO].sideObject;
							bool prevSOActiveState = hq.boolValue;
							
							hq.boolValue = EditorGUILayout.Toggle("Active", hq.boolValue);
							
							// Check for transition of active settings
							if (prevSOActiveState != hq.boolValue)
							{
								// Any change of the Active toggle flags a road rebuild and sets
								// bf, whatever kind of object the side object is.
								roadUpdate = true;
								bf.boolValue = true;
								// For indent controllers the alignment is applied to, or zeroed
								// on, the first selected marker of the first selected road
								// (markers[0]), not to the marker index used elsewhere in this
								// method.
								if (markerSoSo.indentController)
								{
									if (hq.boolValue)
									{
										OCCQDCDOOD.SetMarkerIndentAlignment(scr.selectedObjects[0].roadScr.markersExt[scr.selectedObjects[0].markers[0]], scr.selectedObjects[0].roadScr);
									}
									else
									{
										scr.selectedObjects[0].roadScr.markersExt[scr.selectedObjects[0].markers[0]].leftIndentAlignment = 0;
										scr.selectedObjects[0].roadScr.markersExt[scr.selectedObjects[0].markers[0]].rightIndentAlignment = 0;
									}
								}
								
								if (markerSoSo.bridgeObject && hq.boolValue)
								{
									// Activating a bridge records Undo and then, for objectType 0,
									// copies the current control type, indents and surroundings
									// into the prev* fields. The deactivation branch below writes
									// these values back.
									ERMarkerExt tempMarkerE = scr.OOCCOCQODO.markersExt[scr.OODOQODCCO];
									Undo.RecordObject(tempMarkerE, "Road Changes");
									
									if (markerSoSo.objectType == 0)
									{
										tempMarkerE.prevControlType = tempMarkerE.controlType;
										tempMarkerE.prevLeftIndent = tempMarkerE.leftIndent;
										tempMarkerE.prevRightIndent = tempMarkerE.rightIndent;
										tempMarkerE.prevLeftSurrounding = tempMarkerE.leftSurrounding;
										tempMarkerE.prevRightSurrounding = tempMarkerE.rightSurrounding;
										
										fe.intValue = markerSoSo.markerSplineController;
										tempMarkerE.controlType = tempMarkerE.prevControlType;
										
										// A zero markerIndent or markerSurrounding on the side
										// object leaves the marker's own values unchanged. For
										// example, markerIndent 2.5 writes 2.5 to both sides,
										// while 0 writes nothing.
										if (markerSoSo.markerIndent != 0)
										{
											fg.floatValue = markerSoSo.markerIndent;
											fi.floatValue = markerSoSo.markerIndent;
										}
										
										if (markerSoSo.markerSurrounding != 0)
										{
											fk.floatValue = markerSoSo.markerSurrounding;
											BBAAA.floatValue = markerSoSo.markerSurrounding;
										}
									}
									
									// The deformation offset is written to two properties and
									// eight others are zeroed. On deactivation those eight are
									// copied back from the cv…C4AA0 properties.
									fm.floatValue = markerSoSo.deformationOffset;
									fn.floatValue = markerSoSo.deformationOffset;

									ga.floatValue = 0;
									gb.floatValue = 0;
									gc.floatValue = 0;
									gd.floatValue = 0;
									ge.floatValue = 0;
									BDAAA.floatValue = 0;
									CDAA0.floatValue = 0;
									gf.floatValue = 0;
									
									fl.boolValue = true;

									// Do the next marker
									if (scr.OOCCOCQODO.markersExt.Count > scr.OODOQODCCO + 1)
									{
										tempMarkerE = scr.OOCCOCQODO.markersExt[scr.OODOQODCCO + 1];
										Undo.RecordObject(tempMarkerE, "Road Changes");
										
										if (markerSoSo.objectType == 0)
										{
											tempMarkerE.prevControlType = tempMarkerE.controlType;
										}
										tempMarkerE.prevLeftIndent = tempMarkerE.leftIndent;
										tempMarkerE.prevRightIndent = tempMarkerE.rightIndent;
										tempMarkerE.prevLeftSurrounding = tempMarkerE.leftSurrounding;
										tempMarkerE.prevRightSurrounding = tempMarkerE.rightSurrounding;
										
										if (markerSoSo.markerIndent != 0)
										{
											tempMarkerE.leftIndent = markerSoSo.markerIndent;
											tempMarkerE.rightIndent = markerSoSo.markerIndent;
										}
										if (markerSoSo.markerSurrounding != 0)
										{
											tempMarkerE.leftSurrounding = markerSoSo.markerSurrounding;
											tempMarkerE.rightSurrounding = markerSoSo.markerSurrounding;
										}
									}
								}
								else if (markerSoSo.bridgeObject && !hq.boolValue)
								{
									// Mirrors the activation branch: restores the prev* values on
									// this marker (for objectType 0) and on the next marker, and
									// puts the eight zeroed properties back from their
									// counterparts.
									ERMarkerExt tempMarkerE = scr.OOCCOCQODO.markersExt[scr.OODOQODCCO];
									
									Undo.RecordObject(tempMarkerE, "Road Changes");
									
									if (markerSoSo.objectType == 0)
									{
										fe.intValue = tempMarkerE.prevControlType;
										fg.floatValue = tempMarkerE.prevLeftIndent;
										fi.floatValue = tempMarkerE.prevRightIndent;
										fk.floatValue = tempMarkerE.prevLeftSurrounding;
										BBAAA.floatValue = tempMarkerE.prevRightSurrounding;
									}
									
									ga.floatValue = cv.floatValue;
									gb.floatValue = cw.floatValue;
									gc.floatValue = cx.floatValue;
									gd.floatValue = cy.floatValue;
									ge.floatValue = cz.floatValue;
									BDAAA.floatValue = da.floatValue;
									CDAA0.floatValue = B4AAA.floatValue;
									gf.floatValue = C4AA0.floatValue;
									
									fl.boolValue = false;
									
									// Do the next marker
									if (scr.OOCCOCQODO.markersExt.Count > scr.OODOQODCCO + 1)
									{
										tempMarkerE = scr.OOCCOCQODO.markersExt[scr.OODOQODCCO + 1];
										Undo.RecordObject(tempMarkerE, "Road Changes");
										
										if (markerSoSo.objectType == 0)
										{
											tempMarkerE.controlType = tempMarkerE.prevControlType;
										}
										tempMarkerE.leftIndent = tempMarkerE.prevLeftIndent;
										tempMarkerE.rightIndent = tempMarkerE.prevRightIndent;
										tempMarkerE.leftSurrounding = tempMarkerE.prevLeftSurrounding;
										tempMarkerE.rightSurrounding = tempMarkerE.prevRightSurrounding;
									}
								}
								
								// Tunnel Object
								if (markerSoSo.tunnelObject && hq.boolValue)
								{
									fl.boolValue = true;
								}
								else if (markerSoSo.tunnelObject && !hq.boolValue)
								{
									fl.boolValue = false;
								}
								
								// Apply to other flagged markers
								if (multiMarkerSelection)
								{
									// Copies the new Active state and the fl value to every other
									// selected marker of the first selected road. The active
									// marker is skipped because the main serialized objects
									// already hold its edit. Each marker is bound and updated
									// before its properties are set and applied.
									for (int i = 0; i < scr.selectedObjects[0].markers.Count; i++)
									{
										if (scr.selectedObjects[0].markers[i] != scr.OODOQODCCO)
										{
											SetSerializedSOMarker2(scr.selectedObjects[0].roadScr, scr.selectedObjects[0].markers[i], scr.selectedObjects[0].roadScr.selectedSO);

											B00AA.boolValue = hq.boolValue;

											SetSerializedMarker2(scr.selectedObjects[0].roadScr, scr.selectedObjects[0].markers[i]);
											m_SerMarker2.Update();
											
											gu.boolValue = fl.boolValue;
											

											if (m_SerMarker2.targetObject != null) m_SerMarker2.ApplyModifiedProperties();
											
											if (markerSoSo.indentController)
											{
												if (hq.boolValue)
												{
													OCCQDCDOOD.SetMarkerIndentAlignment(scr.selectedObjects[0].roadScr.markersExt[scr.selectedObjects[0].markers[i]], scr.selectedObjects[0].roadScr);
												}
												else
												{
													scr.selectedObjects[0].roadScr.markersExt[scr.selectedObjects[0].markers[i]].leftIndentAlignment = 0;
													scr.selectedObjects[0].roadScr.markersExt[scr.selectedObjects[0].markers[i]].rightIndentAlignment = 0;
												}
											}
											
											if (m_serERSOMarker2.targetObject != null) m_serERSOMarker2.ApplyModifiedProperties();
											if (mOther_serERSOMarker2 != null && mOther_serERSOMarker2.targetObject != null) mOther_serERSOMarker2.ApplyModifiedProperties();
										}
									}
								}
							}

							// Add user friendly 'turn off' feature
							if (scr.OODOQODCCO != 0 || scr.OOCCOCQODO.closedTrack)
							{
								if (scr.OODOQODCCO == 0)
								{
									// Closed track and is first marker
									if (scr.OOCCOCQODO.closedTrack && OCCCDOQDOC.OQDCDCOQDO(scr.OOCCOCQODO, scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData[scr.OOCCOCQODO.selectedSO].sideObject, scr.OOCCOCQODO.markersExt.Count - 1, false))
									{
										GUI.enabled = false;
										hs.boolValue = false;
									}
									else
									{
										hs.boolValue = true;
									}
								}
								else
								{
									// Is not on  first
									if (OCCCDOQDOC.OQDCDCOQDO(scr.OOCCOCQODO, scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData[scr.OOCCOCQODO.selectedSO].sideObject, scr.OODOQODCCO - 1, false))
									{
										GUI.enabled = false;
										hs.boolValue = false;
									}
									else
									{
										hs.boolValue = true;
									}
								}
							}
							else
							{
								hs.boolValue = true;
							}

							// The start offset can only be edited while the side object is active
							// and a single marker is selected.
							if (!hq.boolValue || multiMarkerSelection)
							{
								GUI.enabled = false;
							}
							
							hr.floatValue = EditorGUILayout.FloatField("Start Offset", hr.floatValue);
							
							// Marker 0 cannot have a negative start offset. For example, -1.5
							// becomes 0.
							if (scr.OODOQODCCO == 0 && hr.floatValue < 0)
							{
								hr.floatValue = 0;
							}
							
							// With a single selection this enables the GUI again, which also
							// cancels any disabling done by the start-offset checks above.
							if (!multiMarkerSelection)
								GUI.enabled = true;
							
							// End offset mirrors the start offset: it checks the next marker, or
							// marker 0 when the last marker is on a closed track. On an open road
							// the second-to-last marker keeps the field enabled and BHAAA true
							// even when the check returns true.
							if (scr.OODOQODCCO != scr.OOCCOCQODO.markersExt.Count - 1 || scr.OOCCOCQODO.closedTrack)
							{
								// Add user friendly 'turn off' feature
								if (scr.OOCCOCQODO.markersExt.Count - 1 == scr.OODOQODCCO)
								{
									// Closed track and is last marker
									if (scr.OOCCOCQODO.closedTrack && OCCCDOQDOC.OQDCDCOQDO(scr.OOCCOCQODO, scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData[scr.OOCCOCQODO.selectedSO].sideObject, 0, false))
									{
										GUI.enabled = false;
										BHAAA.boolValue = false;
									}
									else
									{
										BHAAA.boolValue = true;
									}
								}
								else
								{
									if (OCCCDOQDOC.OQDCDCOQDO(scr.OOCCOCQODO, scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData[scr.OOCCOCQODO.selectedSO].sideObject, scr.OODOQODCCO + 1, false))
									{
										GUI.enabled = false;
										if (!scr.OOCCOCQODO.closedTrack && scr.OOCCOCQODO.markersExt.Count - 2 == scr.OODOQODCCO)
										{
											GUI.enabled = true;
											BHAAA.boolValue = true;
										}
										else
											BHAAA.boolValue = false;
									}
									else
									{
										BHAAA.boolValue = true;
									}
								}
							}
							
							if (!hq.boolValue || multiMarkerSelection || r_locked.boolValue)
							{
								GUI.enabled = false;
							}
							
							ht.floatValue = EditorGUILayout.FloatField("End Offset", ht.floatValue);
							
							// On an open road with the second-to-last marker active, the last
							// marker's soData is first matched in count through OCOOQDQCDD. Only
							// then is it indexed by selectedSO. A nonzero end offset then sets
							// B00AA to false on the last marker's entry when that entry is active.
							if (!scr.OOCCOCQODO.closedTrack && scr.OODOQODCCO == scr.OOCCOCQODO.markersExt.Count - 2)
							{
								if (scr.OOCCOCQODO.markersExt[scr.OODOQODCCO + 1].soData.Count != scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData.Count)
								{
									ERMarkerExt.OCOOQDQCDD(scr.OOCCOCQODO.markersExt[scr.OODOQODCCO], scr.OOCCOCQODO.markersExt[scr.OODOQODCCO + 1],scr.OOCCOCQODO.gameObject.name);
								}
								if (ht.floatValue != 0 && scr.OOCCOCQODO.markersExt[scr.OODOQODCCO + 1].soData[scr.OOCCOCQODO.selectedSO].active)
								{
									SetSerializedSOMarker2(scr.OOCCOCQODO, scr.OODOQODCCO + 1, scr.OOCCOCQODO.selectedSO);
									m_serERSOMarker2.Update();
									B00AA.boolValue = false;
									if (m_serERSOMarker2.targetObject != null) m_serERSOMarker2.ApplyModifiedProperties();
								}
							}
							
							if (!multiMarkerSelection && hq.boolValue && !r_locked.boolValue)	GUI.enabled = true;
							
							bool prevSplineShapeState = CHAA0.boolValue;

							CHAA0.boolValue = EditorGUILayout.Toggle("Include in Spline Shape", CHAA0.boolValue);
							// The first and last markers always stay in the spline shape, whatever
							// the toggle shows.
							if (scr.OODOQODCCO == 0 || scr.OODOQODCCO == scr.OOCCOCQODO.markersExt.Count - 1)
								CHAA0.boolValue = true;
							hw.floatValue = EditorGUILayout.FloatField("Rotation Angle", hw.floatValue);
							// A rotation angle of 0 disables the rotation distance and center
							// fields, since they are left unedited in that case.
							if (hw.floatValue == 0)
								GUI.enabled = false;
							hx.floatValue = EditorGUILayout.FloatField("  Rotation Distance", hx.floatValue);
							hy.floatValue = EditorGUILayout.FloatField("  Rotation Center Position", hy.floatValue);
							
							GUILayout.Space(5f);
							
							if (!multiMarkerSelection && !r_locked.boolValue)
								GUI.enabled = true;
							
							// The shape-node block needs a selected node (not -1) and a marker
							// index that is still in range. It only appears for side objects with
							// objectType 1.
							if (scr.OOCCOCQODO != null && scr.OODOQODCCO != -1 && scr.selectedMarkerSONode != -1 && scr.OODOQODCCO < scr.OOCCOCQODO.markersExt.Count)
							{
								ERSOMarkerExt markerSoE = scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData[scr.OOCCOCQODO.selectedSO];

								if (markerSoE.sideObject != null)
								{
									if (markerSoE.sideObject.objectType == 1)
									{
										List<Vector3> soShapeNodes = markerSoE.nodeShapeVecsGlobal;
										
										// Shape node setting
										EditorGUILayout.Space();
										GUILayout.Label("Shape Node Settings", EditorStyles.boldLabel);
										EditorGUILayout.BeginHorizontal();
										GUILayout.Label("Selected Node: " + (scr.selectedMarkerSONode + 1));
										// Reset copies the side object's default node value onto
										// each node in selectedMarkerSONodes. It leaves
										// selectedMarkerSONode pointing at the last node in that
										// list.
										if (GUILayout.Button("Reset"))
										{
											for (int i = 0; i < scr.selectedMarkerSONodes.Count; i++)
											{
												scr.selectedMarkerSONode = scr.selectedMarkerSONodes[i];
												SetSerializedMarkerSOShapeNode();
												ia.vector2Value = markerSoE.sideObject.nodeList[scr.selectedMarkerSONode];
											}
											
											bf.boolValue = true;
										}
										// Reset All does the same for every node in the marker's
										// nodeList. selectedMarkerSONode ends at the last index.
										if (GUILayout.Button("Reset All"))
										{
											for (int i = 0; i < markerSoE.nodeList.Count; i++)
											{
												scr.selectedMarkerSONode = i;
												SetSerializedMarkerSOShapeNode();
												ia.vector2Value = markerSoE.sideObject.nodeList[i];
											}
											
											bf.boolValue = true;
										}
										EditorGUILayout.EndHorizontal();
										
										Vector2 nodeOffset = markerSoE.nodeList[scr.selectedMarkerSONode];
										nodeOffset = EditorGUILayout.Vector2Field("Node Offset Values", nodeOffset);

										// Check the offset changes, and apply to sidenode serialized
										if (markerSoE.nodeList[scr.selectedMarkerSONode] != nodeOffset)
										{
											Vector2 prevValue = markerSoE.nodeList[scr.selectedMarkerSONode];
											
											for (int i = 0; i < scr.selectedMarkerSONodes.Count; i++)
											{
												scr.selectedMarkerSONode = scr.selectedMarkerSONodes[i];
												SetSerializedMarkerSOShapeNode();
												
												Vector2 tempV = ia.vector2Value;
												if (prevValue.x != nodeOffset.x)
													tempV.x = nodeOffset.x;
												else
													tempV.y = nodeOffset.y;
												
												ia.vector2Value = tempV;
											}
										}
										
										int transitionType = ib.intValue;
										ib.intValue = EditorGUILayout.Popup("Shape Transition", ib.intValue, soShapeStrings);
										
										// A new shape transition sets bf so that the shape gets
										// rebuilt.
										if (transitionType != ib.intValue)
											bf.boolValue = true;
									}
								}
							}
							
							// Edit the road attributes if any
							if (GUI.changed)
							{
								// For roads that are not side objects, a changed Active state on a
								// bridge side object sets the marker's bridgeObject and fl to the
								// new state. The road and its side objects are then rebuilt.
								if(!scr.OOCCOCQODO.isSideObject && prevSOActiveState != hq.boolValue)
								{
									if(scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData[scr.OOCCOCQODO.selectedSO].sideObject.bridgeObject)
									{
										if (!prevSOActiveState)
										{
										scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].bridgeObject = true;
										fl.boolValue = true;
										}
										else
										{
										scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].bridgeObject = false;
										fl.boolValue = false;
										}
									}
									
									scr.OOCCOCQODO.OOCDQDQQDO(false, false);
									OQDDDQQCCO.UpdateSideObjectsInScene(scr);
								}
								
								// Including or excluding the marker from the spline shape moves
								// the side-object markers, so their scene vectors are recomputed.
								if (prevSplineShapeState != CHAA0.boolValue)
								{
									scr.selectedRoadSOMarker = -1;
									OQDCCQOOOC.CheckGetSoMarkerPositionVecs(scr.OOCCOCQODO, scr.OODOQODCCO, ref soMarkerVecs, ref soMarkerDir, ref soMarkerInt);
								}
								
								// Pending serialized edits are applied before the helper calls
								// below, which read the marker data.
								if (m_serERSOMarker != null) m_serERSOMarker.ApplyModifiedProperties();
								if (mOther_serERSOMarker != null) mOther_serERSOMarker.ApplyModifiedProperties();
								
								OCCCDOQDOC.OCQCQODDOQ(scr.OOCCOCQODO, scr.OODOQODCCO);
								OCCCDOQDOC.OCOODOOOCD(scr, scr.OOCCOCQODO, scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData[scr.OOCCOCQODO.selectedSO].sideObject);
								OCCCDOQDOC.OOODQDQOQO(scr, scr.OOCCOCQODO, scr.OOCCOCQODO.markersExt[scr.OODOQODCCO].soData[scr.OOCCOCQODO.selectedSO].sideObject);
								SceneView.lastActiveSceneView.Repaint();
								roadUpdate = true;
							}
							
							// Puts back the GUI.changed value from before this section, so the
							// caller's own change check is unaffected by the internal clear.
							GUI.changed = prevChangeState;
							
							EditorGUILayout.Space();
						}
					}
					
					return roadUpdate;
				}
			}
		}
		
		void SOActiveState()
		{
		}
		
		
/// <summary>
/// The updateType code selects which serialized marker property gets the value. Code 0 adds v3Value
/// as an offset, and code 12 sets a flag and then re-evaluates the marker position through
/// OOOQOCQDCQ. Locked roads and the active marker itself are skipped.
/// </summary>
public  void UpdateSelectedObjects(ERModularBase scr, int updateType, Vector3 v3Value, float floatValue, bool boolValue, int intValue, Color c)
		{
			if (scr.selectedObjects.Count > 0)
			{
				// Loop through all the selected objects
				scr.UpdateQueue();
				for (int so = 0; so < scr.selectedObjects.Count; so++)
				{
					// If road is not locked, apply update
					if (!scr.selectedObjects[so].roadScr.locked)
					{
						for (int i = 0; i < scr.selectedObjects[so].markers.Count; i++)
						{
							if (scr.selectedObjects[so].roadScr != scr.OOCCOCQODO || scr.selectedObjects[so].markers[i] != scr.OODOQODCCO)
							{
								SetSerializedMarker2(scr.selectedObjects[so].roadScr, scr.selectedObjects[so].markers[i]);
								m_SerMarker2.Update();
								
								if (updateType == 0)
								{
									// Position is moved by an offset, not set. For example, a
									// marker at (10,0,5) moved by (1,0,0) ends at (11,0,5).
									gj.vector3Value = gj.vector3Value + v3Value;
								}
								else if (updateType == 1)
								{
									gk.floatValue = floatValue;
								}
								else if (updateType == 2)
								{
									gl.floatValue = floatValue;
								}
							else if (updateType == 3)
								{
									gl.floatValue = floatValue;
								}
								else if (updateType == 4)
								{

								}
								else if (updateType == 5)
								{
									gn.floatValue = floatValue;
								}
								else if (updateType == 6)
								{
									gp.floatValue = floatValue;
								}
								else if (updateType == 7)
								{
									BEAAA.intValue = intValue;
								}
								else if (updateType == 8)
								{
									CEAA0.floatValue = floatValue;
								}
								else if (updateType == 9)
								{
									gq.intValue = intValue;
								}
								else if (updateType == 10)
								{
									gr.floatValue = floatValue;
								}
								else if (updateType == 11)
								{
									gs.floatValue = floatValue;
								}
								else if (updateType == 12)
								{
									gt.boolValue = boolValue;
									Vector3 v3 = scr.selectedObjects[so].roadScr.markersExt[scr.selectedObjects[so].markers[i]].position;
									
									scr.selectedObjects[so].roadScr.baseScript.OOOQOCQDCQ(ref v3);
									
									gj.vector3Value = v3;
								}
								else if (updateType == 13)
								{
									gu.boolValue = boolValue;
								}
							else if (updateType == 14)
								{
									hn.colorValue = c;
								}

							if (m_SerMarker2.targetObject != null) m_SerMarker2.ApplyModifiedProperties();
							}
						}
						
						// The active marker's serialized object is applied once per visited road,
						// after that road's other markers are written.
						if (m_SerMarker != null && m_SerMarker.targetObject != null) m_SerMarker.ApplyModifiedProperties();
						
						// Only roads other than the active one are rebuilt here, using the active
						// marker index.
						if (scr.selectedObjects[so].roadScr != scr.OOCCOCQODO)
						{
							scr.selectedObjects[so].roadScr.OCDQCQCQDQ(false, scr.OODOQODCCO);
							scr.selectedObjects[so].roadScr.OOCDQDQQDO(false, false);
							OQDDDQQCCO.UpdateSideObjectsInScene(scr.selectedObjects[so].roadScr.baseScript);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Static version that writes ERMarkerExt fields directly. Codes map as follows: 0 adds to
		/// position, 1 sets rotation, 2 and 3 set rotationCenter, 5 sets splineStrength, 6 to 11
		/// set the left and right indents, alignments and surroundings, 12 sets
		/// followTerrainContours and re-evaluates position, and 13 and 14 set bridgeObject.
		/// </summary>
		public static void UpdateSelectedObjectsOnScene(ERModularBase scr, int updateType, Vector3 v3Value, float floatValue, bool boolValue, int intValue)
		{
			List<UnityEngine.Object> objectList = new List<UnityEngine.Object>();
			objectList.Add(scr);


			foreach (SelectedObject selObj in scr.selectedObjects)
			{
				foreach (ERMarkerExt markerExt in selObj.roadScr.markersExt)
				{
					objectList.Add(markerExt);
				}
			}
			// Undo is recorded for scr and every marker of every selected road, locked ones
			// included, before anything changes. One undo step therefore reverts the whole batch.
			Undo.RecordObjects(objectList.ToArray(), "Road Marker Change");

			
			if (scr.selectedObjects.Count > 0)
			{
				// Loop through all the selected objects
				for (int so = 0; so < scr.selectedObjects.Count; so++)
				{
					// If road is not locked, apply update
					if (!scr.selectedObjects[so].roadScr.locked)
					{
						for (int i = 0; i < scr.selectedObjects[so].markers.Count; i++)
						{
							if (scr.selectedObjects[so].roadScr != scr.OOCCOCQODO || scr.selectedObjects[so].markers[i] != scr.OODOQODCCO)
							{
								if (updateType == 0)
								{
									scr.selectedObjects[so].roadScr.markersExt[scr.selectedObjects[so].markers[i]].position +=  v3Value;
								}
								else if (updateType == 1)
								{
									scr.selectedObjects[so].roadScr.markersExt[scr.selectedObjects[so].markers[i]].rotation = floatValue;;
								}
								else if (updateType == 2)
								{
									scr.selectedObjects[so].roadScr.markersExt[scr.selectedObjects[so].markers[i]].rotationCenter = floatValue;;
								}
								else if (updateType == 3)
								{
									scr.selectedObjects[so].roadScr.markersExt[scr.selectedObjects[so].markers[i]].rotationCenter = floatValue;
								}
								else if (updateType == 4)
								{

								}
								else if (updateType == 5)
								{
									scr.selectedObjects[so].roadScr.markersExt[scr.selectedObjects[so].markers[i]].splineStrength = floatValue;
								}
								else if (updateType == 6)
								{
									scr.selectedObjects[so].roadScr.markersExt[scr.selectedObjects[so].markers[i]].leftIndent = floatValue;
								}
								else if (updateType == 7)
								{
									scr.selectedObjects[so].roadScr.markersExt[scr.selectedObjects[so].markers[i]].leftIndentAlignment =  intValue;
								}
								else if (updateType == 8)
								{
									scr.selectedObjects[so].roadScr.markersExt[scr.selectedObjects[so].markers[i]].rightIndent = floatValue;
								}
								else if (updateType == 9)
								{
									scr.selectedObjects[so].roadScr.markersExt[scr.selectedObjects[so].markers[i]].rightIndentAlignment = intValue;
								}
								else if (updateType == 10)
								{
									scr.selectedObjects[so].roadScr.markersExt[scr.selectedObjects[so].markers[i]].leftSurrounding = floatValue;
								}
								else if (updateType == 11)
								{
									scr.selectedObjects[so].roadScr.markersExt[scr.selectedObjects[so].markers[i]].rightSurrounding = floatValue;
								}
								else if (updateType == 12)
								{
									scr.selectedObjects[so].roadScr.markersExt[scr.selectedObjects[so].markers[i]].followTerrainContours = boolValue;
									Vector3 v3 = scr.selectedObjects[so].roadScr.markersExt[scr.selectedObjects[so].markers[i]].position;
									
									scr.selectedObjects[so].roadScr.baseScript.OOOQOCQDCQ(ref v3);
									
									scr.selectedObjects[so].roadScr.markersExt[scr.selectedObjects[so].markers[i]].position = v3;
								}
								else if (updateType == 13)
								{
									scr.selectedObjects[so].roadScr.markersExt[scr.selectedObjects[so].markers[i]].bridgeObject = boolValue;
								}
								else if (updateType == 14)
								{
									scr.selectedObjects[so].roadScr.markersExt[scr.selectedObjects[so].markers[i]].bridgeObject = boolValue;
								}
							}
						}
						
						// Every unlocked selected road is rebuilt here, including the active one,
						// and its side objects are refreshed in the scene.
						scr.selectedObjects[so].roadScr.OCDQCQCQDQ(false, scr.OODOQODCCO);
						scr.selectedObjects[so].roadScr.OOCDQDQQDO(false, false);
						OQDDDQQCCO.UpdateSideObjectsInScene(scr.selectedObjects[so].roadScr.baseScript);
					}
				}
			}
		}


	}
}
