/*
 * Draws and edits road markers in the Unity scene view. ODOOCCDQQQ resets the hover state and
 * fills OCCDCOODQD, OCQOOOCDDQ and OCQOOOCDDQElement through OQCCCDQOOD. Outside the drag stage it
 * then calls OOCQCODQQQ, which draws markers, finds the one nearest the mouse ray and shows
 * handles for the selected marker. After that, ODOOCCDQQQ may hand an end marker and that target
 * to ERRoadUtility.OCQOCCQQOO under a "Split Road" undo entry. Fields such as ODDOCQOCQD,
 * detachFlag, hotControlFlag and positionHandleQuat are written in both methods and keep their
 * values between calls, so one repaint can depend on what an earlier one left there.
 */
using UnityEngine;
using UnityEditor;
using System.Collections.Generic;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor
{
	public partial class OCODQODCOO : Editor
	{
		/// <summary>
		/// pos is passed by reference to OOCQCODQQQ, so later steps here see any position that was
		/// floated to the ground. OCDDQOQOCO is a copy, so clearing it below only affects the rest
		/// of this call.
		/// </summary>
		public void ODOOCCDQQQ(Vector3 pos, bool OCDDQOQOCO, Event cEvent, ERModularBase scr, bool dragStageFlag)
		{
			// Hover results are cleared on every call so that a marker found on an earlier repaint
			// is not reused when nothing is near the mouse now.
			OQDDCQDQDC = null;
			OQDDCQDQDCElement = -1;
			roadMarkerWithinRange = -1;
			// Fills three fields by reference: OCCDCOODQD, OCQOOOCDDQ and the element index
			// OCQOOOCDDQElement. The split step below runs only if OCQOOOCDDQ is non-null and the
			// index is not -1.
			OQCCCDQOOD(scr, scr.OQDODCQDOOScript, pos, ref OCCDCOODQD, ref OCQOOOCDDQ, ref OCQOOOCDDQElement); 
			
			// While dragStageFlag is set, no markers are drawn or picked, and pos reaches the
			// later steps unchanged.
			if(!dragStageFlag)
			{
				OOCQCODQQQ(ref pos, OCDDQOQOCO, cEvent, scr);
			}
				
			if(scr.OQODDCQDQQ!=null)
			{
				// Side-object roads stop here, so they never reach the split step or OOQDOQOQCO.
				if(scr.OQODDCQDQQ.isSideObject) return;
			}
			
			// The split step needs OCDDQOQOCO to be set. It also needs either a selected road with
			// a selected marker or a non-null ODOOQDDQQD, plus a target from OQCCCDQOOD.
			if(OCDDQOQOCO && ( ( scr.OQODDCQDQQ!=null && scr.OCQQOOQCDQ!=-1) || ODOOQDDQQD!=null ) && OCQOOOCDDQ!=null && OCQOOOCDDQElement!=-1)
			{
				// When only ODOOQDDQQD is set and no road is selected, OQCCCCCDOD runs and
				// OQDODCQDOOScript is cleared before the end-marker test.
				if(ODOOQDDQQD!=null && scr.OQODDCQDQQ==null)
				{
					OQCCCCCDOD();
					scr.OQDODCQDOOScript = null; 
				}
				
				// Only the first marker (index 0) or the last marker (index Count-1) qualifies.
				// Interior markers fall through with no change.
				if(scr.OCQQOOQCDQ==0 || scr.OQODDCQDQQ.markersExt.Count-1==scr.OCQQOOQCDQ)
				{
					// The start case needs three things: no detach in this drag, marker index 0,
					// and no start prefab. It passes true, true to OCQOCCQQOO, where the end case
					// passes false, false.
					if(!detachFlag && OCDDQOQOCO!=false && scr.OCQQOOQCDQ==0 && scr.OQODDCQDQQ.startPrefabScript==null)
					{
						Undo.RegisterCompleteObjectUndo(scr.OQODDCQDQQ, "Split Road");
						Undo.RegisterCompleteObjectUndo(OCQOOOCDDQ, "Split Road");
						// nodeWithinRange is set to the dragged marker's index before the utility
						// call, so OCQOCCQQOO gets it from the road.
						scr.OQODDCQDQQ.nodeWithinRange = scr.OCQQOOQCDQ;
						ERRoadUtility.OCQOCCQQOO(scr.OQODDCQDQQ, OCCDCOODQD, OCQOOOCDDQ, OCQOOOCDDQElement, true, true, false);
						
						ODDOCQOCQD = OCCDCOODQD;
						
						
						// An IConnector target has the road rebuilt at once.
						if(OCQOOOCDDQ.isIConnector) scr.OQODDCQDQQ.UpdateRoad(false, false);
						// Selection is cleared and OCDDQOQOCO is set to false, so OOQDOQOQCO at
						// the end of this method does not run after a split.
						scr.OQODDCQDQQ = null;
						scr.OCQQOOQCDQ = scr.selectedRoadSOMarker = -1; 
						scr.selectedObjects.Clear();
						OCDDQOQOCO = false;
						scr.dirtyOnSceneBool = false;
					}
					else if(!detachFlag && OCDDQOQOCO!=false && scr.OQODDCQDQQ.markersExt.Count-1==scr.OCQQOOQCDQ && scr.OQODDCQDQQ.endPrefabScript==null)
					{
						Undo.RegisterCompleteObjectUndo(scr.OQODDCQDQQ, "Split Road");
						Undo.RegisterCompleteObjectUndo(OCQOOOCDDQ, "Split Road");
						scr.OQODDCQDQQ.nodeWithinRange = scr.OCQQOOQCDQ;
						bool newRoad = false; 
						ERRoadUtility.OCQOCCQQOO(scr.OQODDCQDQQ, OCCDCOODQD, OCQOOOCDDQ, OCQOOOCDDQElement, newRoad, false, false);
						
						ODDOCQOCQD = OCCDCOODQD;
						
						if(OCQOOOCDDQ.isIConnector) scr.OQODDCQDQQ.UpdateRoad(false, false);
						scr.OQODDCQDQQ = null;
						scr.OCQQOOQCDQ = scr.selectedRoadSOMarker = -1; 
						scr.selectedObjects.Clear();
						OCDDQOQOCO = false;
						scr.dirtyOnSceneBool = false;
					}

				}
			}
			
			// Runs only when OQDODCQDOOScript is set and no split happened in this call.
			if(scr.OQDODCQDOOScript!=null && OCDDQOQOCO)
			{
				OOQDOQOQCO(pos, scr, this);
			}
		}
		
		/// <summary>
		/// Static, so everything it changes is shared by every inspector instance. hitPos is
		/// written only when a moved marker is floated to the ground.
		/// </summary>
		public static void OOCQCODQQQ(ref Vector3 hitPos, bool OCDDQOQOCO, Event cEvent, ERModularBase scr)
		{
                    if (hu) return; 
			Vector3 oldPos = Vector3.zero; 
			
			float distToCam;
			float distToCamHandleScale;
			// closestDistance starts very large, so the first marker near the ray always becomes
			// the candidate.
			float closestDistance = 100000f;
			// handleScale is the pick radius. It is recomputed for each new nearest marker, so the
			// final test uses the value of the marker that was chosen last.
			float handleScale = 5f;
			// markerScale is reused as a distance. Below it holds the gap between a marker and the
			// point ODOOQOQOQQ returns for the mouse ray; later it holds the distance to a
			// crossing centre.
			float markerScale = 100000f;
			
			Handles.color = new Color(0.35f, 0.5f, 0.9f, 0.9f);
			
			
			
			int closestMarker = -1;
			ERModularRoad closestRoadScr = null;
			Vector3 tempPos = Vector3.zero;
			Vector3 closestPolyLinePosition = Vector3.zero; 
			
			float largeZoneDistance;
			float smallZoneDistance;
			float opacity = 0;
			
			// With markerDistance 200, the fade zone starts at 150 and is 50 wide. Markers fade
			// from 0.9 opacity at 150 to 0 at 200.
			largeZoneDistance = scr.markerDistance * .75f;
			smallZoneDistance = scr.markerDistance * .25f;
			
			for(int roadID=0; roadID<roadScripts.Count; roadID++){

				if(roadScripts[roadID]!=null)
				{
					// With onlyShowSelectedRoad set and a road selected, other roads are neither
					// drawn nor pickable.
					if(scr.onlyShowSelectedRoad && roadScripts[roadID]!=scr.OQODDCQDQQ && scr.OQODDCQDQQ!=null) continue;
					Color roadSegmentColor = new Color(0.35f, 0.5f, 0.9f, 0.9f);
					Handles.color = new Color(0.35f, 0.5f, 0.9f, 0.9f);
					

					for(int i=0; i<roadScripts[roadID].markersExt.Count; i++)
					{
						markerScale = 100000f;
						if(roadScripts[roadID].markersExt[i]!=null)
						{
							closestPolyLinePosition = ERNetworkTools.ODOOQOQOQQ(rayStart, rayEnd, roadScripts[roadID].markersExt[i].position);
							// The gap is the distance from the marker to the point ODOOQOQOQQ
							// returns for rayStart, rayEnd and the marker position. Only markers
							// whose gap is below markerDistance are drawn.
							markerScale = Vector3.Distance(closestPolyLinePosition, roadScripts[roadID].markersExt[i].position);    
						}
						else
						{
                                                    // A null marker sets the flag checked at the start
                                                    // of this method and then returns. Every later call
                                                    // ends at that check, so the dialog appears once
                                                    // instead of on each repaint.
                                                    hu = true;
                                                        if(EditorUtility.DisplayDialog("EasyRoads3Dv3 Error", "Empty markers found - do NOT save the scene, close it and try reopening it. Please report with details of the processes prior to this error message", 
                                                                                        "Report", "Close"))
                                                                Application.OpenURL("http://support.example/contact1.php");                           
                                                        return; 
                                                }
						if(markerScale < scr.markerDistance){
							distToCam = Vector3.Distance(camPos, roadScripts[roadID].markersExt[i].position);
							
							if(distToCam > 30) // zoome out
							{
								// Clamping to markerDistance keeps the fade term at or above zero.
								// Example with markerDistance 200 and a distance of 175: opacity =
								// 0.9*(1-25/50) = 0.45, and scale = 0.85 + 1.1*0.875 ≈ 1.81.
								if(distToCam > scr.markerDistance) distToCam = scr.markerDistance;
								if(distToCam >= largeZoneDistance) opacity = 0.9f*(1 - ((distToCam-largeZoneDistance)/smallZoneDistance));
								else opacity = 0.9f;
								distToCamHandleScale = 0.85f + (1.1f*(distToCam/scr.markerDistance));
								Handles.color = new Color(0.35f, 0.5f, 0.9f, opacity);
							}
							else // zoomed in
							{
								// At distance 30 this gives 0.15 + 0.865 = 1.015. At distance 0 it
								// gives 0.15, so close markers shrink but never vanish.
								distToCamHandleScale = 0.15f + (.865f*(distToCam/30)); // when camdist to marker is 30 then = 1
								Handles.color = new Color(0.35f, 0.5f, 0.9f, 0.9f);
							}
							// Default markers
							Handles.SphereCap(0, roadScripts[roadID].markersExt[i].position, roadScripts[roadID].transform.rotation, distToCamHandleScale*scr.markerScale);
							
							// Picking is skipped while OCDDQOQOCO is set. Drawing still happens,
							// but the nearest-marker search does not run during that state.
							if(closestDistance > markerScale && !OCDDQOQOCO)
							{
								closestPolyLinePosition = ERNetworkTools.ODOOQOQOQQ(rayStart, rayEnd, roadScripts[roadID].markersExt[i].position);
								markerScale = Vector3.Distance(closestPolyLinePosition, roadScripts[roadID].markersExt[i].position);
								closestDistance = markerScale;
								// The pick radius grows with camera distance. Example: with
								// markerDistance 200 and distance 100, it is 0.25 + 4.75*0.5 =
								// 2.625. Beyond markerDistance it is fixed at 5.
								if(distToCam > scr.markerDistance) handleScale = 5;
								else handleScale = 0.25f + (4.75f*(distToCam/scr.markerDistance));
								
								closestMarker = i;
								closestRoadScr = roadScripts[roadID];
								tempPos = roadScripts[roadID].markersExt[i].position;
							}
							
						}

					}

                                        // Points in vecsBelowTerrain are drawn as red spheres.
                                        // Their size is not multiplied by markerScale.
                                        if (scr.displayCriticalPoints)
                                        {
                                            Handles.color = Color.red;
                                            for (int i = 0; i < roadScripts[roadID].vecsBelowTerrain.Count; i++)
                                            {
                                                distToCam = Vector3.Distance(camPos, roadScripts[roadID].vecsBelowTerrain[i]);

                                                if (distToCam > 30) // zoome out
                                                {
                                                    // Beyond 30 units the size is 0.1 + d/230, so at 230
                                                    // units it is 1.1. Up to 30 units it is 0.3*d/30,
                                                    // which reaches 0.3 at 30.
                                                    distToCamHandleScale = 0.1f + (1f * (distToCam / 230f));
                                                }
                                                else // zoomed in
                                                {
                                                    distToCamHandleScale = 0.0f + (.3f * (distToCam / 30)); // when camdist to marker is 30 then = 1
                                                }
                                                // Default markers
                                                Handles.SphereCap(0, roadScripts[roadID].vecsBelowTerrain[i], roadScripts[roadID].transform.rotation, distToCamHandleScale);
                                            }

                                        }
				}
			}
			
			// roadMarkerWithinRange holds only a marker index, not which road it belongs to.
			if(closestDistance<handleScale)
			{
				roadMarkerWithinRange = closestMarker;
			}
			
			Vector3 selectedMarkerPos = Vector3.zero;
			if(scr.OQODDCQDQQ!=null && scr.OCQQOOQCDQ>=0 && scr.OQODDCQDQQ.markersExt.Count > 0)
			{
				// An index past the end, for example after markers were removed, is pulled back to
				// the last marker before it is read.
				if(scr.OCQQOOQCDQ>=scr.OQODDCQDQQ.markersExt.Count)
				{
					scr.OCQQOOQCDQ = scr.OQODDCQDQQ.markersExt.Count-1; 
				}
                            selectedMarkerPos = scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].position; 
			}
			
			
			
			// The highlight choice has a fixed order: a hovered marker inside both handleScale and
			// OCOCOQODDQ comes first, then the selected marker, otherwise none. ODDOCQOCQD takes
			// the chosen marker's position.
			ODQQDQQDDQ = -1;
			bool markerFlag = false;
			if(closestRoadScr!=null && closestDistance < handleScale && (closestDistance < OCOCOQODDQ))
			{
				if(closestRoadScr.markersExt.Count > 0)
				{
					OOODODOQOD = closestRoadScr;
					ODQQDQQDDQ = closestMarker;
					ODDOCQOCQD = OOODODOQOD.markersExt[ODQQDQQDDQ].position;
					markerFlag = true;
				}
			}
			else if(scr.OQODDCQDQQ!=null && scr.OCQQOOQCDQ!=-1){
				if(scr.OQODDCQDQQ.markersExt.Count > 0)
				{
					OOODODOQOD = scr.OQODDCQDQQ;
					ODQQDQQDDQ = scr.OCQQOOQCDQ; 
					ODDOCQOCQD = OOODODOQOD.markersExt[ODQQDQQDDQ].position;
				}
			}
			else
			{
				OOODODOQOD = null;
				ODQQDQQDDQ = -1;
			}
			
			bool tempOne = false; 
			bool tempTwo = false; 
			
			if(OOODODOQOD!=null && OOODODOQOD.markersExt.Count > 0)
			{
				Handles.color = new Color(0.55f, 0.7f, 0.85f, 0.9f);
				distToCam = Vector3.Distance(camPos, ODDOCQOCQD);
				
				if(distToCam > 30) // zoome out
				{
					distToCamHandleScale = 1 + (1.1f*(distToCam/scr.markerDistance));
				}
				else // zoomed in
				{
					distToCamHandleScale = 0.3f + (.865f*(distToCam/30));
				}
				
				// The lighter highlight sphere is drawn only when OCDDQOQOCO is not set.
				if(OOODODOQOD!=null && !OCDDQOQOCO) Handles.SphereCap(0, OOODODOQOD.markersExt[ODQQDQQDDQ].position, OOODODOQOD.transform.rotation, distToCamHandleScale*scr.markerScale);
				
				Handles.color = Color.yellow;
				
				// oldPos keeps the position from before any handle runs. The move step compares
				// against it and uses it to get the offset applied to other selected markers.
				oldPos = ODDOCQOCQD;
				Quaternion quat;
				// Handles appear only when all of these hold: a road marker is selected, no
				// side-object marker or node is selected, ODCDOCDCCOScript is null and terrainDone
				// is false. selectedMarkerPos stays zero when no marker is selected.
				if(scr.ODCDOCDCCOScript==null && selectedMarkerPos!=Vector3.zero  && scr.selectedRoadSOMarker == -1 && !scr.terrainDone && scr.selectedMarkerNode == -1 && scr.selectedMarkerSONode == -1)
				{	
					// The handles edit the selected marker, not the hovered one, so its position
					// replaces the highlight position here.
					ODDOCQOCQD = selectedMarkerPos;
					if(scr.handleSelection==1 && scr.positionHandleSelection==0)
					{
						// MOVE HANDLE
						int firstControlId = GUIUtility.GetControlID(hashCode, FocusType.Passive);
						bool isFirstEvent = Event.current.type == EventType.Used;
						ODDOCQOCQD = Handles.FreeMoveHandle(ODDOCQOCQD, Quaternion.identity, distToCamHandleScale, Vector3.zero, Handles.RectangleCap);
						int lastControlId = GUIUtility.GetControlID(hashCode, FocusType.Passive);
						bool isLastEvent = !isFirstEvent && Event.current.type == EventType.Used;

						if (firstControlId < GUIUtility.hotControl && GUIUtility.hotControl < lastControlId || isLastEvent)
						{
						    hotControlFlag = true;
						}
						else
						{
						    hotControlFlag = false;
						}
					}
					else if (scr.handleSelection==1 && scr.positionHandleSelection==1)
					{
						// The orientation is rebuilt only when markerChange is set. Otherwise
						// positionHandleQuat keeps the rotation from an earlier call.
						if(markerChange)
						{
							Vector3 eulers = OOODODOQOD.markersExt[ODQQDQQDDQ].direction; 
							// At the last marker of a road with an end prefab, the direction is
							// reversed before the angles are derived.
							if(ODQQDQQDDQ==OOODODOQOD.markersExt.Count-1 && OOODODOQOD.endPrefabScript!=null)
							{
								eulers *= -1;
							}
							Vector3 nEuler = ERRoadUtility.GetEulerAngles(eulers); 
						        positionHandleQuat = Quaternion.identity;
						        positionHandleQuat.eulerAngles = nEuler;
						        quat = positionHandleQuat; 
						
						}
						
						
						
						
						// POSITION HANDLE
						int firstControlId = GUIUtility.GetControlID(hashCode, FocusType.Passive);
						bool isFirstEvent = Event.current.type == EventType.Used;
						ODDOCQOCQD = Handles.PositionHandle(ODDOCQOCQD, positionHandleQuat);
						int lastControlId = GUIUtility.GetControlID(hashCode, FocusType.Passive);
						bool isLastEvent = !isFirstEvent && Event.current.type == EventType.Used;

						if (firstControlId < GUIUtility.hotControl && GUIUtility.hotControl < lastControlId || isLastEvent)
						{
						    hotControlFlag = true;
						}
						else
						{
						    hotControlFlag = false;
						}	
					}
					else if(scr.handleSelection == 2)
					{
						Vector3 euler = ERRoadUtility.GetEulerAngles(OOODODOQOD.markersExt[ODQQDQQDDQ].direction);
						// The handle's z angle is the negated marker rotation, and the result is
						// negated again when it is stored.
						euler.z = -OOODODOQOD.markersExt[ODQQDQQDDQ].rotation;
						
						Quaternion nQuat = Quaternion.identity;
					        
					        nQuat.eulerAngles = euler;
					        quat = nQuat;

						int firstControlId = GUIUtility.GetControlID(hashCode, FocusType.Passive);
						bool isFirstEvent = Event.current.type == EventType.Used;
						nQuat = Handles.RotationHandle(nQuat, ODDOCQOCQD); 
						int lastControlId = GUIUtility.GetControlID(hashCode, FocusType.Passive);
						bool isLastEvent = !isFirstEvent && Event.current.type == EventType.Used;

						if (firstControlId < GUIUtility.hotControl && GUIUtility.hotControl < lastControlId || isLastEvent)
						{
						    hotControlFlag = true;
						}
						else
						{
						    hotControlFlag = false;
						}

						// Nothing is written unless the handle returned a different rotation.
						if(quat!=nQuat)
						{
							Vector3 e = nQuat.eulerAngles;
							// Angles above 180 are mapped into -180..180, so 350 becomes -10. With
							// terrainDeformation the angle is clamped to ±30; a handle value of 40
							// becomes 30 and is stored as rotation -30.
							if(e.z > 180) e.z = e.z - 360; 
							if(e.z > 30 && OOODODOQOD.terrainDeformation) e.z = 30;
							else if (e.z < -30 && OOODODOQOD.terrainDeformation) e.z = -30;
							
							Undo.RecordObject(OOODODOQOD.markersExt[ODQQDQQDDQ], "Road Marker Rotation");
							OOODODOQOD.markersExt[ODQQDQQDDQ].rotation = e.z*-1;
                                                    UpdateSelectedObjectsOnScene(scr, 1, Vector3.zero, OOODODOQOD.markersExt[ODQQDQQDDQ].rotation, false, 0);
						}
					}
					else if (scr.handleSelection == 3)
					{
						
						if(scr.handleSelection == 3 && scr.OQODDCQDQQ!=null && scr.OCQQOOQCDQ!=-1 && scr.OCQQOOQCDQ<scr.OQODDCQDQQ.markersExt.Count)
						{
							// Only side-object entries whose objectType is 1 are scaled.
							List<ERSOMarkerExt> tempSoData = new List<ERSOMarkerExt>(); 
							
							for(int i=0; i<scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData.Count; i++)
							{
								if(scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData[i].sideObject.objectType==1) 
								tempSoData.Add(scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].soData[i]);  
							}
							
							if(tempSoData.Count>0)
							{
								Vector3 eulers = scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].direction;
							        // (x,y,z) becomes (z,0,-x), which is horizontal and at right
							        // angles to the marker direction. A direction of (1,0,0) gives
							        // the axis (0,0,-1).
							        eulers = new Vector3(eulers.z, 0, -eulers.x);
								Vector3 nEuler = ERRoadUtility.GetEulerAngles(eulers); 
							    	
							        positionHandleQuat = Quaternion.identity;
							        positionHandleQuat.eulerAngles = nEuler;
							        quat = positionHandleQuat; 	
	
								
								int firstControlId = GUIUtility.GetControlID(hashCode, FocusType.Passive);
								bool isFirstEvent = Event.current.type == EventType.Used;
								
								float prevValueX = scalerFloatX;
								float prevValueY = scalerFloatY;
								float handleSize = HandleUtility.GetHandleSize(scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].position) * 1f;
								
								float snap = 0.5f; 
								
								Handles.color = Color.white; 
								
								scalerFloatX = Handles.ScaleSlider(scalerFloatX, scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].position, eulers, positionHandleQuat, handleSize, snap);
								scalerFloatY = Handles.ScaleSlider(scalerFloatY, scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].position, Vector3.up, positionHandleQuat, handleSize, snap);

								if(prevValueX!=scalerFloatX || prevValueY!=scalerFloatY)
								{
									if(prevValueX!=scalerFloatX)
									{
										// Each change scales the stored nodes by one plus the
										// slider step. Example: a slider moving from 1 to 1.5
										// multiplies every node x by 1.5. If both sliders moved in
										// the same event, only X is applied.
										float delta = 1 + (scalerFloatX - prevValueX);
										
										foreach(ERSOMarkerExt newSO in tempSoData)
										{
											ERSOMarkerExt so = newSO; 
											
											Undo.RecordObject(so, "Scale Shape");
											
											for(int i=0; i<so.nodeList.Count; i++)
											{
												Vector2 newVec = so.nodeList[i]; 
												newVec.x = newVec.x*delta; 
												
												so.nodeList[i] = newVec;
											}
											
										}
									}
									else
									{
										float delta = 1 + (scalerFloatY - prevValueY);
										
										foreach(ERSOMarkerExt newSO in tempSoData)
										{
											ERSOMarkerExt so = newSO; 
											
											Undo.RecordObject(so, "Scale Shape");
											
											for(int i=0; i<so.nodeList.Count; i++)
											{
												Vector2 newVec = so.nodeList[i]; 
												newVec.y = newVec.y*delta; 
												
												so.nodeList[i] = newVec;
											}

										}
									}
									
									// The road and the scene side objects are rebuilt after every
									// scale step, so the new shape shows during the drag.
									scr.OQODDCQDQQ.UpdateRoad(false, false);
									EREditorUtility.UpdateSideObjectsInScene(scr);
								}
							}
						}
						
					}
					// Ground snapping applies only when the handle changed the position and the
					// road has snapToTerrain set.
					if(ODDOCQOCQD!=selectedMarkerPos && OOODODOQOD.snapToTerrain)
					{
						scr.FloatMarkerToGround(ref ODDOCQOCQD);
					}
					
				}

				if(ODDOCQOCQD != selectedMarkerPos)
				{
					if(shiftKey && C00A0)
					{
						// With shift and C00A0 held, dragging the first or last marker of an open
						// road adds a marker instead of moving this one. The method returns right
						// after adding it.
						if(!OOODODOQOD.closedTrack && (ODQQDQQDDQ==0 || OOODODOQOD.markersExt.Count-1==ODQQDQQDDQ))
						{
                                                    Undo.RecordObject(scr, "Add Marker"); 
                                                    Undo.RegisterCompleteObjectUndo(OOODODOQOD, "Add Marker"); 
							
							// If the road has at most one marker, or the selected index is above
							// 0, OQCCQQOQCD is used. Otherwise HandleAddMarkerAtStart is used.
							// Either way the returned index becomes the new selection.
							if(OOODODOQOD.markersExt.Count<=1 || scr.OCQQOOQCDQ >0)
							{
                                                            scr.OCQQOOQCDQ = OOODODOQOD.OQCCQQOQCD(ODDOCQOCQD, ODQQDQQDDQ);
							}
							else
								scr.OCQQOOQCDQ = OOODODOQOD.HandleAddMarkerAtStart(ODDOCQOCQD, ODQQDQQDDQ);
						    
							// Both keys are cleared, so one drag adds only one marker.
							shiftKey = false;
							C00A0 = false;
						    return; 
						}
					}
				}



				// tempOne and tempTwo decide whether the marker may move. Each is true only when
				// that end is not connected or was just detached. Both stay false when OCDDQOQOCO
				// is not set, so the move step below runs only while it is set.
				if(scr.OQODDCQDQQ!=null && OCDDQOQOCO)
				{
					if(scr.OCQQOOQCDQ==0 && scr.OQODDCQDQQ.startPrefabScript!=null && scr.OQODDCQDQQ.startConnectionSegment!=-1)
					{
						ERCrossingElement cElements = scr.OQODDCQDQQ.startPrefabScript.crossingElements[scr.OQODDCQDQQ.startConnectionSegment];
						Vector3 centerPoint = scr.OQODDCQDQQ.startPrefabScript.transform.TransformPoint(cElements.centerPoint);
						
						markerScale = Vector3.Distance(ODDOCQOCQD, centerPoint);
						// A connected first marker stays attached until it is dragged more than 5
						// units from the crossing element's world centre. Until then tempOne stays
						// false and the position is not applied.
						if(markerScale > 5f)
						{
							Undo.RecordObject(scr.OQODDCQDQQ, "Disconnect Road");
							GameObject prefabObj = scr.OQODDCQDQQ.startPrefabScript.gameObject; 
							scr.OQODDCQDQQ.startPrefabScript.OQCODCOOCO(scr.OQODDCQDQQ.startConnectionSegment, 0f);
							
							// IConnector prefabs are released through OQOCCQOCDC with 0 for the
							// start end. Other prefabs have the links on both sides cleared here.
							if(scr.OQODDCQDQQ.startPrefabScript.isIConnector) 
							{
								markerScale = Vector3.Distance(ODDOCQOCQD, centerPoint);
								scr.OQODDCQDQQ.startPrefabScript.OQOCCQOCDC(scr.OQODDCQDQQ.startConnectionSegment, 0);	
							}
							else
							{
								scr.OQODDCQDQQ.startPrefabScript = null; 
								scr.OQODDCQDQQ.startConnectionSegment = 0;
								cElements.connectedRoad = null; 
								cElements.connectedMarker = -1; 
								
								if(prefabObj.GetComponent<ERCrossings>())
								{
									ERCrossings tempCrossing = prefabObj.GetComponent<ERCrossings>(); 
									if(tempCrossing.tCrossing && tempCrossing.tStraightBending) tempCrossing.UpdateTerrainSplatmap(false, true);
								}
							}
							tempOne = true; 
							// detachFlag is set so that the split step in ODOOCCDQQQ does not
							// reconnect the marker in the same drag.
							detachFlag = true; 
						}
					}
					else
					{
						tempOne = true; 
					}
					
					if(scr.OCQQOOQCDQ==scr.OQODDCQDQQ.markersExt.Count-1 && scr.OQODDCQDQQ.endPrefabScript!=null)
					{
						ERCrossingElement cElements = scr.OQODDCQDQQ.endPrefabScript.crossingElements[scr.OQODDCQDQQ.endConnectionSegment];
						Vector3 centerPoint = scr.OQODDCQDQQ.endPrefabScript.transform.TransformPoint(cElements.centerPoint);
						
						markerScale = Vector3.Distance(ODDOCQOCQD, centerPoint);
						if(markerScale > 5f)
						{
							Undo.RecordObject(scr.OQODDCQDQQ, "Disconnect Road");
							GameObject prefabObj = scr.OQODDCQDQQ.endPrefabScript.gameObject; 
							scr.OQODDCQDQQ.endPrefabScript.OQCODCOOCO(scr.OQODDCQDQQ.endConnectionSegment, 0f);
							if(scr.OQODDCQDQQ.endPrefabScript.isIConnector) 
							{
								// The end side passes 1 to OQOCCQOCDC where the start side passes
								// 0.
								scr.OQODDCQDQQ.endPrefabScript.OQOCCQOCDC(scr.OQODDCQDQQ.endConnectionSegment, 1);	
							}
							else
							{
								scr.OQODDCQDQQ.endPrefabScript = null; 
								scr.OQODDCQDQQ.endConnectionSegment = 0;
								cElements.connectedRoad = null; 
								cElements.connectedMarker = -1;
								
								if(prefabObj.GetComponent<ERCrossings>())
								{
									ERCrossings tempCrossing = prefabObj.GetComponent<ERCrossings>(); 
									if(tempCrossing.tCrossing && tempCrossing.tStraightBending) tempCrossing.UpdateTerrainSplatmap(false, true);
								}
							}
							tempTwo = true; 
							detachFlag = true; 
						}
					}
					else
					{
						tempTwo = true; 
					}
				}

                                // A position is written only if it changed, both ends allow
                                // movement and a marker is selected. The height is never set below
                                // terrainY.
                                if ((ODDOCQOCQD != oldPos)&& (tempOne != false) && (tempTwo != false) && scr.OCQQOOQCDQ != -1)
				{
					if(ODDOCQOCQD.y < scr.terrainY) ODDOCQOCQD.y = scr.terrainY;
					
					Undo.RecordObject(scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ], "Marker Position Change"); 
					
					scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].position = ODDOCQOCQD;

                                        // Holding control, or a marker set to follow terrain
                                        // contours, drops the marker to the ground and passes that
                                        // position back through hitPos.
                                        if (cEvent.control || scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].followTerrainContours)
                                        {
                                            Vector3 localPos = scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].position;
                                            scr.FloatMarkerToGround(ref localPos);
                                                scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].position = ODDOCQOCQD = localPos;
                                            hitPos = localPos;
                                        }
                                        // The offset is taken after any ground snap, so the other
                                        // selected markers move by the same final amount.
                                        Vector3 changedDeltaVect = (ODDOCQOCQD - oldPos);
                                        if (scr.selectedObjects.Count > 0)
                                        {
                                            // A single selected entry is moved over to the road
                                            // being edited.
                                            if (scr.selectedObjects.Count == 1 && scr.selectedObjects[0] != null && scr.selectedObjects[0].roadScr != scr.OQODDCQDQQ)
                                            {
                                                scr.selectedObjects[0].roadScr = scr.OQODDCQDQQ;
                                            }
                                            List<Object> objectsToBeRecorded = new List<Object>();
                                            foreach (SelectedObject selectedObj in scr.selectedObjects)
                                            {
                                                // A null entry clears the whole selection and stops
                                                // the loop, so no other markers are moved.
                                                if (selectedObj != null)
                                                {
                                                    // Every marker of each selected road is recorded as
                                                    // one undo step before any of them moves.
                                                    foreach (ERMarkerExt markerExt in selectedObj.roadScr.markersExt)
                                                    {
                                                        objectsToBeRecorded.Add(markerExt);
                                                    }
                                                }
                                                else
                                                {
                                                    scr.selectedObjects.Clear();
                                                    break;
                                                }
                                            }
                                            if (scr.selectedObjects.Count > 0)
                                                Undo.RecordObjects(objectsToBeRecorded.ToArray(), "Marker Position Change");
                                            for (int i = 0; i < scr.selectedObjects.Count; i++)
                                            {
                                                for (int j = 0; j < scr.selectedObjects[i].markers.Count; j++)
                                                {
                                                    // The dragged marker is skipped because it already
                                                    // has its new position. Indices past the end of the
                                                    // road are ignored.
                                                    if (scr.selectedObjects[i].roadScr != scr.OQODDCQDQQ || scr.selectedObjects[i].markers[j] != scr.OCQQOOQCDQ)
                                                    {
                                                        if(scr.selectedObjects[i].roadScr.markersExt.Count > scr.selectedObjects[i].markers[j])
                                                            scr.selectedObjects[i].roadScr.markersExt[scr.selectedObjects[i].markers[j]].position += changedDeltaVect;
                                                    }
                                                }
                                                // Each selected road is refreshed through ODOQOQODDQ
                                                // and rebuilt, even when none of its markers moved.
                                                scr.selectedObjects[i].roadScr.ODOQOQODDQ(false, scr.OCQQOOQCDQ); 
                                                scr.selectedObjects[i].roadScr.UpdateRoad(false,false);
                                            }
                                        }
				}	
				

				
			}
			
							
		}

		
		public static bool CheckOOCDCQCQCO(List<Vector3> splinePoints, int markers)
		{
			// Returns true only when splinePoints is null and markers equals 1. Any non-null list
			// returns false.
			if(splinePoints!=null || markers!=1) return false;
			else return true;
		}
		

	}
}
