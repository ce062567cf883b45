/*
 * Handles scene-view editing of road markers: it draws them, picks one under the mouse, and moves,
 * rotates, adds, disconnects or reconnects it. OOOQQOOCDQ runs each pass: it clears the hover
 * state, calls OOQQCDCDQO (unless dragStageFlag is set), then looks for a connection target
 * through OQOCQCQDOC. If the flag OQOOCDCDCO is set, it can join the selected road's first or last
 * marker to that target. OOQQCDCDQO draws every road's markers, scaled and faded by camera
 * distance, and keeps the one nearest the mouse ray. It then draws a move or rotate handle for the
 * picked or selected marker, adds markers while shift is held, and breaks crossing links once a
 * connected end is dragged more than 3 units away. Finally it moves the marker, and any selected
 * markers by the same offset, with undo records. The static fields C00A1, OCQQDQQDDD, OQCCDOQCOQ,
 * OQQCQCDCCQ, detachFlag and hotControlFlag carry state between these steps and between passes.
 */
using UnityEngine;
using UnityEditor;
using System.Collections.Generic;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor {
	/// <summary>
	/// Scene view.
	/// </summary>
	public partial class OQQODDDOOD:Editor {
		
		public void OOOQQOOCDQ(Vector3 pos,bool OQOOCDCDCO,Event cEvent,ERModularBase scr,bool dragStageFlag)
		{
			// Hover and target state is reset first, so a target found in an earlier pass cannot
			// be used for a connection in this one.
			OOCOQCCODC = null;
			OOCOQCCODCElement = -1;
			
			roadMarkerWithinRange = -1;
			
			if (!dragStageFlag)
				OOQQCDCDQO(ref pos,OQOOCDCDCO,cEvent,scr);

			// Side objects are not joined to crossings, so the method returns before any
			// connection lookup.
			if (scr.OCQDDODOQO != null)
			{
				if(scr.OCQDDODOQO.isSideObject)
					return;
			}

			// OQOCQCQDOC fills OOCCDDCOQO, ODQDDQDCCC and ODQDDQDCCCElement by reference; the
			// checks below treat a null ODQDDQDCCC or an element of -1 as "no target".
			OQOCQCQDOC(scr,scr.OQCQDCCDQCScript,pos,ref OOCCDDCOQO,ref ODQDDQDCCC,ref ODQDDQDCCCElement);

			if (OQOOCDCDCO)
			{
				if (((scr.OCQDDODOQO != null && scr.OCCDCQCOQC != -1) || OOQOCCQDDQ != null) && ODQDDQDCCC != null && ODQDDQDCCCElement != -1)
				{

					// With OOQOCCQDDQ set and no selected road, OOQOODOQQQ runs and
					// OQCQDCCDQCScript is cleared before the end-marker test.
					if (OOQOCCQDDQ != null && scr.OCQDDODOQO == null)
					{
						this.OOQOODOQQQ();
						scr.OQCQDCCDQCScript = null;
					}

					// Only the first or last marker of a road can be connected.
					if (scr.OCCDCQCOQC == 0 || scr.OCQDDODOQO.markersExt.Count - 1 == scr.OCCDCQCOQC)
					{

						// Connection needs detachFlag to be clear, so a marker that was just
						// pulled off a crossing in this drag is not snapped straight back. The
						// start marker joins only when no start prefab is attached yet; the true
						// argument marks it as the start.
						if (!detachFlag && OQOOCDCDCO != false && scr.OCCDCQCOQC == 0 && scr.OCQDDODOQO.startPrefabScript == null)
						{
							scr.OCQDDODOQO.nodeWithinRange = scr.OCCDCQCOQC;
							OOCQCDDQQQ.OQOQQCDDCC(scr.OCQDDODOQO,OOCCDDCOQO,ODQDDQDCCC,ODQDDQDCCCElement,true,true,false);
							OCQQDQQDDD = OOCCDDCOQO;
							if(ODQDDQDCCC.isIConnector)
								scr.OCQDDODOQO.ODDCCOOQQD(false,false);
							scr.OCQDDODOQO= null;
							scr.selectedRoadSOMarker = -1;
							scr.OCCDCQCOQC = -1;
							scr.selectedObjects.Clear();
							// Clearing the local flag and the selection stops the ODQDCCCDOC call
							// below from acting on the road that was just connected.
							OQOOCDCDCO = false;
							scr.dirtyOnSceneBool = false;
						}
						else if (!detachFlag && OQOOCDCDCO != false && scr.OCQDDODOQO.markersExt.Count - 1 == scr.OCCDCQCOQC && scr.OCQDDODOQO.endPrefabScript == null)
						{
							// Same connection for the last marker, with atStart false, allowed
							// only when no end prefab is attached.
							scr.OCQDDODOQO.nodeWithinRange = scr.OCCDCQCOQC;
							bool atStart = false;
							OOCQCDDQQQ.OQOQQCDDCC(scr.OCQDDODOQO,OOCCDDCOQO,ODQDDQDCCC,ODQDDQDCCCElement,atStart,false,false);
							OCQQDQQDDD = OOCCDDCOQO;
							if (ODQDDQDCCC.isIConnector)
								scr.OCQDDODOQO.ODDCCOOQQD(false, false);
							scr.OCQDDODOQO = null;
							scr.selectedRoadSOMarker = -1;
							scr.OCCDCQCOQC = -1;
							scr.selectedObjects.Clear();
							OQOOCDCDCO = false;
							scr.dirtyOnSceneBool = false;
						}

					}
				}
			}

			// ODQDCCCDOC runs only while OQOOCDCDCO is still set and OQCQDCCDQCScript exists.
			if ((scr.OQCQDCCDQCScript != null) && OQOOCDCDCO)
			{
				this.ODQDCCCDOC(pos, scr,this);

			}
			
		}

		/// <summary>
		/// Draws markers and works out which marker is hit, then edits it. hitPos is passed by
		/// reference so a terrain-projected position can be handed back to the caller.
		/// </summary>
		public static void OOQQCDCDQO(ref Vector3 hitPos,bool OQOOCDCDCO,Event cEvent,ERModularBase scr) 
		{

			// C00A1 is set below when a null marker is found; after that, every call returns here
			// at once unless the flag is cleared.
			if (C00A1)
				return;

			Vector3 origPos = Vector3.zero;

			// Starting values of 100000 act as "nothing found yet", so the first marker in range
			// always replaces them.
			float distToRoadMarker = 100000f;
			float camDist;
			float scaleMarker = 5f;
			float roadMarkerSphereScale;
			float distToPoint = 100000f;
			
			Handles.color = new Color(0.35f,0.5f,0.9f,0.9f);

	
			int selectedRoadMarker = -1;
			ERModularRoad selectedRoad = null;
			
			Vector3 tmpPos2 = Vector3.zero;
			Vector3 tmpPos = Vector3.zero;


			// Example: markerDistance 400 gives a fade start of 300 and a fade span of 100.
			var markerDrawDist = scr.markerDistance;
			var markerFadeDist = scr.markerDistance * 0.75f;
			var markerFadeInDist = scr.markerDistance * 0.25f;

			var alpha = 0f;
			
			
			for (int i = 0;i < roadScripts.Count;i ++)
			{
				if (roadScripts[i] != null)
				{
					// With onlyShowSelectedRoad on and a road selected, every other road is
					// skipped, so it can neither be drawn nor picked.
					if (scr.onlyShowSelectedRoad && roadScripts[i] != scr.OCQDDODOQO && (scr.OCQDDODOQO != null))
						continue;

					var outlineColor = new Color(0.35f,0.5f,0.9f,0.9f);
					Handles.color = outlineColor;

					for (int j = 0;j < roadScripts[i].markersExt.Count;j ++)
					{
						distToRoadMarker = 100000f;
						
						if (roadScripts[i].markersExt[j] != null)
						{
							// The distance used is from the marker to the closest point on the
							// mouse ray (rayStart to rayEnd), not to the camera.
							Vector3 closestPointOnRay = OQQCQCOCOQ.OCCQDCDQCD(rayStart,rayEnd,roadScripts[i].markersExt[j].position);
							distToRoadMarker = Vector3.Distance(closestPointOnRay,roadScripts[i].markersExt[j].position);
						}
						else
						{
							// A null marker stops drawing for this and all later calls (see C00A1)
							// and shows a dialog.
							C00A1 = true;
							Debug.Log("EasyRoads3Dv3 Warning: Empty markers found - do NOT save the scene and please report with details of the processes prior to this error message.");
							if (EditorUtility.DisplayDialog("EasyRoads3Dv3 Error","Empty markers found - please do NOT save the scene and contact us","Report","Close"))
							{
				Application.OpenURL("http://www.roadtools.example/contact1.php");
							}
							return;
						}


						if (distToRoadMarker < markerDrawDist) //check within range 
						{


								
							camDist = Vector3.Distance(camPos, roadScripts[i].markersExt[j].position);
							if (camDist > 30f)
							{
								// Beyond 30 units, camDist is clamped to the draw distance.
								// Example with markerDistance 400 and camDist 350: alpha = 0.9 ×
								// (1 − 50/100) = 0.45, and the scale is 0.85 + 1.1 × 0.875 ≈ 1.81.
								// At 400, alpha reaches 0.
								if (camDist > markerDrawDist) camDist = markerDrawDist;
								
								if (camDist >= markerFadeDist) alpha = 0.9f * (1f - (camDist - markerFadeDist) / markerFadeInDist);
								else alpha = 0.9f;
								
								roadMarkerSphereScale = 0.85f + 1.1f * (camDist / scr.markerDistance);
								Handles.color = new Color(0.35f, 0.5f, 0.9f, alpha);
							}
							else
							{
								// Close to the camera, markers shrink towards 0.15; at camDist 15
								// the scale is 0.15 + 0.865 × 0.5 ≈ 0.58.
								roadMarkerSphereScale = 0.15f + 0.865f * (camDist / 30f);
								Handles.color = new Color(0.35f, 0.5f, 0.9f, 0.9f);
							}

							Handles.SphereCap(0, roadScripts[i].markersExt[j].position,
							                  roadScripts[i].gameObject.transform.rotation,roadMarkerSphereScale*scr.markerScale);

							// The nearest marker so far wins, but no hover pick is made while
							// OQOOCDCDCO is set.
							if (distToPoint > distToRoadMarker && !OQOOCDCDCO)
							{

								Vector3 closestPointOnRay = OQQCQCOCOQ.OCCQDCDQCD(rayStart,rayEnd,roadScripts[i].markersExt[j].position);
								distToRoadMarker = Vector3.Distance(closestPointOnRay,roadScripts[i].markersExt[j].position);

								distToPoint = distToRoadMarker;
							
								// scaleMarker is the pick radius, which grows with distance;
								// camDist 200 of 400 gives 0.25 + 4.75 × 0.5 = 2.625.
								if (camDist > markerDrawDist) scaleMarker = 5f;
								else scaleMarker = 0.25f + 4.75f * (camDist / markerDrawDist);
	
								selectedRoadMarker = j;
								selectedRoad = roadScripts[i];
								tmpPos2 = roadScripts[i].markersExt[j].position;
								
							}

						}
						
					}

					//Critical Point - debug	
					if (scr.displayCriticalPoints)
					{
						Handles.color = Color.red;

						// vecsBelowTerrain points are drawn in red; at camDist 130 the scale is
						// 0.1 + 130/230 ≈ 0.67.
						for (int j = 0; j < roadScripts [i].vecsBelowTerrain.Count; j++)
						{
							camDist = Vector3.Distance (camPos, roadScripts [i].vecsBelowTerrain [j]);
							if (camDist > 30f) {
								roadMarkerSphereScale = 0.1f + 1f * (camDist / 230f);
							} else {
								roadMarkerSphereScale = 0f + 0.3f * (camDist / 30f);
							}

							Handles.SphereCap (0, roadScripts [i].vecsBelowTerrain [j],
												  roadScripts [i].gameObject.transform.rotation, roadMarkerSphereScale);

						}
					}


				}
			}

			// A marker only counts as within range when the ray passes inside the pick radius of
			// the nearest candidate.
			if (distToPoint < scaleMarker)
			{
				roadMarkerWithinRange = selectedRoadMarker;
			}


			Vector3 OCQQDQQDDDForDrag = Vector3.zero;
			// If the selected marker index is past the end of the list, it is clamped to the last
			// marker before its position is read as the drag origin.
			if (scr.OCQDDODOQO != null && scr.OCCDCQCOQC >= 0 && scr.OCQDDODOQO.markersExt.Count > 0)
			{
				if (scr.OCCDCQCOQC < scr.OCQDDODOQO.markersExt.Count)
				{
					OCQQDQQDDDForDrag = scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].position;
				}
				else
				{
					scr.OCCDCQCOQC = scr.OCQDDODOQO.markersExt.Count - 1;
					OCQQDQQDDDForDrag = scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].position;
				}
			}

	
			OQQCQCDCCQ = -1;

			bool hitObject = false;

			// A hovered marker takes priority over the current selection. It must also be closer
			// than OODOQCQOOO. If neither applies, the static pick is cleared.
			if (selectedRoad != null && distToPoint < scaleMarker && distToPoint < OODOQCQOOO)
			{
				if (selectedRoad.markersExt.Count > 0)
				{
					OQCCDOQCOQ = selectedRoad as ERModularRoad;
					OQQCQCDCCQ = selectedRoadMarker;
					OCQQDQQDDD = OQCCDOQCOQ.markersExt[OQQCQCDCCQ].position;
					hitObject = true;
				}

			}
			else if(scr.OCQDDODOQO != null && scr.OCCDCQCOQC != -1)
			{
				if (scr.OCQDDODOQO.markersExt.Count > 0)
				{
					OQCCDOQCOQ = scr.OCQDDODOQO as ERModularRoad;
					OQQCQCDCCQ = scr.OCCDCQCOQC;
					OCQQDQQDDD = OQCCDOQCOQ.markersExt[OQQCQCDCCQ].position;
				}
			}
			else
			{
				OQCCDOQCOQ = null;
				OQQCQCDCCQ = -1;
			}
			
			
			bool selectedRoadStart = false;
			bool selectedRoadEnd = false;
			
			
			if(OQCCDOQCOQ != null && OQCCDOQCOQ.markersExt.Count > 0)
			{

				Handles.color = new Color(0.55f,0.7f,0.85f,0.9f);

				//if selected or hit - show road marker point
			
				camDist = Vector3.Distance(camPos, OCQQDQQDDD); 
				if (camDist > 30f)
				{
					// camDist is reused as the handle size; 15 units gives 0.3 + 0.865 × 0.5 ≈
					// 0.73.
					camDist = 1f + 1.1f * (camDist / scr.markerDistance);
				}
				else
				{
					camDist = 0.3f + 0.865f * (camDist / 30f);
				}


				if (OQCCDOQCOQ != null && !OQOOCDCDCO)
				{
					Handles.SphereCap(0, OQCCDOQCOQ.markersExt[OQQCQCDCCQ].position,
					                  OQCCDOQCOQ.gameObject.transform.rotation, camDist*scr.markerScale);
				}
				
				Handles.color = Color.yellow;


				// origPos keeps the pre-handle position, so later steps can tell whether the
				// handle moved the marker. Handles are drawn only when a marker is selected and no
				// node, side-object marker or ODDDDDOCCDScript is active.
				origPos = OCQQDQQDDD;
					
				//FreeMoveHandle - Road change - move the road marker around

				if (scr.ODDDDDOCCDScript == null &&
				    OCQQDQQDDDForDrag != Vector3.zero &&
				    scr.selectedRoadSOMarker == -1 &&
				    !scr.terrainDone &&
				    scr.selectedMarkerNode == -1 &&
				    scr.selectedMarkerSONode == -1)
				{

					OCQQDQQDDD = OCQQDQQDDDForDrag;

					if (scr.handleSelection == 1 && scr.positionHandleSelection == 0)
					{
						// Control IDs are taken just before and just after the handle so they
						// bracket the IDs the handle uses. If hotControl lies between them, or the
						// event became Used during the call, the handle is being dragged, and
						// hotControlFlag records it.
						int temp01 = GUIUtility.GetControlID(hashCode, FocusType.Passive);
						bool temp02 = Event.current.type == EventType.Used;
					
						OCQQDQQDDD = Handles.FreeMoveHandle(OCQQDQQDDD,Quaternion.identity,camDist,Vector3.zero,Handles.RectangleCap);
						int temp03 = GUIUtility.GetControlID(hashCode, FocusType.Passive);
						bool temp04 = (temp02 == false) && Event.current.type == EventType.Used;
						if ((temp01 < GUIUtility.hotControl && GUIUtility.hotControl < temp03) || temp04)
						{
							hotControlFlag = true;
						}
						else
						{
							hotControlFlag = false;
						}
					}
					else if (scr.handleSelection == 1 && scr.positionHandleSelection == 1)
					{

						//Only recalculate when new created.
						if (markerChange)
						{
							 
							// The handle is aligned to the marker direction. For a last marker
							// attached to an end prefab, the direction is flipped so the handle
							// faces away from that prefab.
							Vector3 dir = OQCCDOQCOQ.markersExt[OQQCQCDCCQ].direction;
							if(OQQCQCDCCQ == OQCCDOQCOQ.markersExt.Count - 1 && OQCCDOQCOQ.endPrefabScript != null)
							{
								dir *= -1;
							}
							Vector3 euler2 = OOCQCDDQQQ.GetEulerAngles(dir);
							positionHandleQuat = Quaternion.identity;
							positionHandleQuat.eulerAngles = euler2;
							
						}

						int temp11 = GUIUtility.GetControlID(hashCode, FocusType.Passive);
						bool temp12 = Event.current.type == EventType.Used;
						OCQQDQQDDD = Handles.PositionHandle(OCQQDQQDDD,positionHandleQuat);

						int temp13 = GUIUtility.GetControlID(hashCode, FocusType.Passive);
						bool temp14 = (temp12 == false) && Event.current.type == EventType.Used;
						if ((temp11 < GUIUtility.hotControl && GUIUtility.hotControl < temp13) || temp14)
						{
							hotControlFlag = true;
						}
						else
						{
							hotControlFlag = false;
						}
					}
					else if (scr.handleSelection == 2)
					{
						Vector3 euler = OOCQCDDQQQ.GetEulerAngles(OQCCDOQCOQ.markersExt[OQQCQCDCCQ].direction);
						// Marker rotation is stored with the opposite sign to the handle's z
						// angle; the write below negates it back.
						euler.z = -OQCCDOQCOQ.markersExt[OQQCQCDCCQ].rotation;
					
						Quaternion quat = Quaternion.identity;
						quat.eulerAngles = euler;

						Quaternion startQuat = quat;
						int temp21 = GUIUtility.GetControlID(hashCode, FocusType.Passive);
						bool temp22 = Event.current.type == EventType.Used;

						quat = Handles.RotationHandle(quat,OCQQDQQDDD);


						int temp23 = GUIUtility.GetControlID(hashCode, FocusType.Passive);
						bool temp24 = (temp22 == false) && Event.current.type == EventType.Used;
						if ((temp21 < GUIUtility.hotControl && GUIUtility.hotControl < temp23) || temp24)
						{
							hotControlFlag = true;
						}
						else
						{
							hotControlFlag = false;
						}

						if (startQuat != quat)
						{
							Vector3 euler2 = quat.eulerAngles;

							// z is mapped into −180 to 180, so 350 becomes −10. On roads that
							// deform terrain, it is then clamped to ±30.
							if(euler2.z > 180)
								euler2.z = euler2.z - 360;
								
							if(euler2.z > 30f && OQCCDOQCOQ.terrainDeformation)
								euler2.z = 30f;
							else if(euler2.z < -30f && OQCCDOQCOQ.terrainDeformation)
								euler2.z = -30f;
							Undo.RecordObject(OQCCDOQCOQ.markersExt[OQQCQCDCCQ], "Road Marker Rotation");
							OQCCDOQCOQ.markersExt[OQQCQCDCCQ].rotation = euler2.z * -1;
							
							// The new rotation is passed on to the other selected objects through
							// UpdateSelectedObjectsOnScene.
							UpdateSelectedObjectsOnScene(scr, 1, Vector3.zero, OQCCDOQCOQ.markersExt[OQQCQCDCCQ].rotation, false, 0);
						}
					}
										
					if (OCQQDQQDDD != OCQQDQQDDDForDrag)
					{
						// A moved handle is snapped to terrain through OCDQCQOCCD only when the
						// road has snapToTerrain set.
						if(OQCCDOQCOQ.snapToTerrain)
						{
							scr.OCDQCQOCCD(ref OCQQDQQDDD);
						}
					}
					
						
				}
				

				
				//if add marker
				if(OCQQDQQDDD != OCQQDQQDDDForDrag && shiftKey && hp)
				{

					// Markers can be added only at an open end of a road that is not a closed
					// track, and only when shiftKey and hp are both set. Both flags are cleared
					// and the method returns, so this pass does not also move a marker.
					if (!OQCCDOQCOQ.closedTrack && (OQQCQCDCCQ == 0 || OQCCDOQCOQ.markersExt.Count - 1 == OQQCQCDCCQ))
					{
						Undo.RecordObject(scr, "Add Marker");
						Undo.RegisterCompleteObjectUndo(OQCCDOQCOQ, "Add Marker");

						// Roads with at most one marker, or a selected index above 0, extend
						// through OCQOQQQCQD; otherwise HandleAddMarkerAtStart puts the marker
						// before the first one.
						if (OQCCDOQCOQ.markersExt.Count <= 1 || scr.OCCDCQCOQC > 0)
						{
							scr.OCCDCQCOQC = OQCCDOQCOQ.OCQOQQQCQD(OCQQDQQDDD,OQQCQCDCCQ);
						}
						else
						{
							scr.OCCDCQCOQC = OQCCDOQCOQ.HandleAddMarkerAtStart(OCQQDQQDDD,OQQCQCDCCQ);
						}
						
						shiftKey = false;
						hp = false;
						return;
					}
				}
				
				//Disconnect from ER Crossings
				if(scr.OCQDDODOQO != null && OQOOCDCDCO)
				{
					// A start marker attached to a crossing stays locked until it is dragged more
					// than 3 units from the crossing element's centre, converted to world space.
					// Beyond that, both sides of the link are cleared.
					if(scr.OCCDCQCOQC == 0 && scr.OCQDDODOQO.startPrefabScript != null && scr.OCQDDODOQO.startConnectionSegment != -1)
					{
						var scrPrefab = scr.OCQDDODOQO.startPrefabScript.crossingElements[scr.OCQDDODOQO.startConnectionSegment];
						Vector3 connectionPoint = scr.OCQDDODOQO.startPrefabScript.transform.TransformPoint(scrPrefab.centerPoint);
						distToPoint = Vector3.Distance(OCQQDQQDDD,connectionPoint);

						if(distToPoint > 3f)
						{
							Undo.RecordObject(scr.OCQDDODOQO,"Disconnect Road");
							GameObject prefab = scr.OCQDDODOQO.startPrefabScript.gameObject;

							scr.OCQDDODOQO.startPrefabScript.OOCCODCCDQ(scr.OCQDDODOQO.startConnectionSegment,0f);

							// IConnector prefabs release the link through OQCOQQOOOC, with 0 for
							// the start here and 1 for the end below. Other crossings clear the
							// road fields and the element's road and marker link directly.
							if(scr.OCQDDODOQO.startPrefabScript.isIConnector)
							{
								scr.OCQDDODOQO.startPrefabScript.OQCOQQOOOC(scr.OCQDDODOQO.startConnectionSegment,0);
							}
							else
							{
								scr.OCQDDODOQO.startPrefabScript = null;
								scr.OCQDDODOQO.startConnectionSegment = 0;

								scrPrefab.connectedRoad = null;
								scrPrefab.connectedMarker = -1;

								if(prefab.GetComponent<ERCrossings>())
								{
									ERCrossings scr3 = prefab.GetComponent<ERCrossings>();
									if(scr3.tCrossing && scr3.tStraightBending)
										scr3.ODOQQDOCOC(false,true);
								}
							}

							selectedRoadStart = true;
							// detachFlag blocks the reconnect in OOOQQOOCDQ for the rest of this
							// drag.
							detachFlag = true;
						}
					}
					else
					{
						// A start that is not connected, or not selected, never blocks the move.
						selectedRoadStart = true;
					}


					// Same detach test for the last marker and the end prefab.
					if(scr.OCCDCQCOQC == scr.OCQDDODOQO.markersExt.Count - 1 && scr.OCQDDODOQO.endPrefabScript != null)
					{
						var scrPrefab = scr.OCQDDODOQO.endPrefabScript.crossingElements[scr.OCQDDODOQO.endConnectionSegment];
						Vector3 connectionPoint = scr.OCQDDODOQO.endPrefabScript.transform.TransformPoint(scrPrefab.centerPoint);
						distToPoint = Vector3.Distance(OCQQDQQDDD,connectionPoint);

						if(distToPoint > 3f)
						{
							Undo.RecordObject(scr.OCQDDODOQO,"Disconnect Road");
							GameObject prefab = scr.OCQDDODOQO.endPrefabScript.gameObject;

							scr.OCQDDODOQO.endPrefabScript.OOCCODCCDQ(scr.OCQDDODOQO.endConnectionSegment,0f);

							
							if(scr.OCQDDODOQO.endPrefabScript.isIConnector)
							{
								scr.OCQDDODOQO.endPrefabScript.OQCOQQOOOC(scr.OCQDDODOQO.endConnectionSegment,1);
							}
							else
							{
								scr.OCQDDODOQO.endPrefabScript = null;
								scr.OCQDDODOQO.endConnectionSegment = 0;

								scrPrefab.connectedRoad = null;
								scrPrefab.connectedMarker = -1;

								
								if(prefab.GetComponent<ERCrossings>())
								{
									ERCrossings scr3 = prefab.GetComponent<ERCrossings>();
									if(scr3.tCrossing && scr3.tStraightBending)
										scr3.ODOQQDOCOC(false,true);
								}


							}

							selectedRoadEnd = true;
							detachFlag = true;
						}
					}
					else
					{
						selectedRoadEnd = true;
					}

				}
				// The marker moves only if both ends are free. This is also never true unless a
				// road is selected and OQOOCDCDCO is set, since the two flags start false.
				if(OCQQDQQDDD != origPos && selectedRoadStart != false && selectedRoadEnd != false && scr.OCCDCQCOQC != -1)
				{
					// The new height is never allowed below terrainY.
					if (OCQQDQQDDD.y < scr.terrainY) 
						OCQQDQQDDD.y = scr.terrainY;

					Undo.RecordObject(scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC], "Marker Position Change");
					scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].position = OCQQDQQDDD;
	
					// Holding control, or a marker that follows terrain contours, projects the
					// position onto terrain; the result is also handed back through hitPos.
					if (cEvent.control || scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].followTerrainContours)
					{
						var hitPos2 = scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].position;
						scr.OCDQCQOCCD(ref hitPos2);
						scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].position = OCQQDQQDDD = hitPos2;
						hitPos = hitPos2;
					}
	
					// This offset is added to every other selected marker, so they move as a
					// group.
					Vector3 distanceDebug = OCQQDQQDDD - origPos;
					
	
					if(scr.selectedObjects.Count > 0)
					{
	
						List<Object> undoObjects = new List<Object>();
						foreach(SelectedObject sO in scr.selectedObjects)
						{
						// A null entry empties the selection and stops collecting, so no group
						// move happens in this pass.
						if(sO != null)
						{	foreach(ERMarkerExt markers in sO.roadScr.markersExt)
							{
								undoObjects.Add(markers);
							}
						}
						else
						{
							scr.selectedObjects.Clear();
							break;
						}
						}
						if(scr.selectedObjects.Count > 0) Undo.RecordObjects(undoObjects.ToArray(),"Marker Position Change");
						
						for(int i = 0;i < scr.selectedObjects.Count;i ++)
						{
							for(int j = 0;j < scr.selectedObjects[i].markers.Count;j ++)
							{
								// The dragged marker already has its new position, so it is
								// skipped to avoid moving it twice.
								if (scr.selectedObjects [i].roadScr != scr.OCQDDODOQO || scr.selectedObjects [i].markers [j] != scr.OCCDCQCOQC) {
									scr.selectedObjects [i].roadScr.markersExt [scr.selectedObjects [i].markers [j]].position = scr.selectedObjects [i].roadScr.markersExt [scr.selectedObjects [i].markers [j]].position + distanceDebug;
								}
							}
							// Each selected road is then refreshed through OOOOQQDCOO and
							// ODDCCOOQQD.
							scr.selectedObjects[i].roadScr.OOOOQQDCOO(false,scr.OCCDCQCOQC);
							scr.selectedObjects[i].roadScr.ODDCCOOQQD(false,false);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns true only when splinePoints is null and markers equals 1; every other
		/// combination gives false.
		/// </summary>
		public static bool CheckOOQDOODCDQ(List<Vector3> splinePoints,int markers)
		{
			if(splinePoints != null || markers != 1)
				return false;
			else
				return true;
		}

	}
}
