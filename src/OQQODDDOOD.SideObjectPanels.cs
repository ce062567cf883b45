/*
 * Draws two inspector sections for side objects: a road-level list filtered by category, and a
 * settings panel for the selected marker's side-object entry. Road entries are bound through
 * SetSerializedRoadSO and edited through the B4AAA and C4AA1 handles, then written back with
 * ApplyModifiedProperties. An activation change records undo and refreshes marker data. The marker
 * panel relies on the marker and side-object layers bound by the setters of this class, and pushes
 * some edits to neighbouring or co-selected markers through the second side-object binding. Both
 * methods share the road OCQDDODOQO, the marker index OCCDCQCOQC and the road's selectedSO.
 */
using UnityEngine;
using UnityEditor;
using System;
using System.Collections.Generic;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor
{
	public partial class OQQODDDOOD : Editor 
	{	
        /// <summary>
        /// Draws the road-level side-object list. Only entries whose side object's category equals
        /// the toolbar choice are counted and drawn, so switching the toolbar hides the others
        /// without changing them.
        /// </summary>
        public void OCODQDQCDQ()
		{		//side objects
			// The section's open state is read from and written back to the an handle, and the
			// body below runs only while it is open.
			an.boolValue = OCQODCQDQD(an.boolValue, " Side Objects", "http://docs.roadtools.example/EasyRoads3D/v3/html/scene.html#QOQDQOOQDDQOOQ");
			
			if(an.boolValue)
			{
				GUILayout.Space(10);
                // The toolbar width follows the view, for example a 345-pixel-wide view gives a
                // 300-pixel toolbar.
                scr.soRoadCategoryInt = GUILayout.Toolbar(scr.soRoadCategoryInt, soCategoriesStrings, GUILayout.Width(EditorGUIUtility.currentViewWidth - 45f), GUILayout.Height(30f));
				GUILayout.Space(10);
                // Counts only the entries drawn for the current category, so a non-empty list with
                // no match in this category still ends with the "No Side Objects Available" label.
                int displayCounter = 0;
                for(int i = 0; i < scr.OCQDDODOQO.soDataExt.Count; i++)
				{
                    // prevActive is taken before any toggle and later compared with the entry's
                    // own active field, not the local copy, so the activation branch runs only
                    // after the write-back has really changed the entry.
                    var prevActive = scr.OCQDDODOQO.soDataExt[i].active;
					var active = scr.OCQDDODOQO.soDataExt[i].active;
					bool okayToDisplay = true;
					bool roadUpdated = false;
					// A lost sideObject reference is looked up again from the entry's id. If that
					// still yields null, two lines are logged and the entry is skipped for this
					// draw; the lookup is retried on every later draw.
					if(scr.OCQDDODOQO.soDataExt[i].sideObject == null)
					{
						scr.OCQDDODOQO.soDataExt[i].sideObject = OCQQOCDCQQ.OQCQCDDODO(scr.OCQDDODOQO.soDataExt[i].id, scr.QOQDQOOQDDQOOQ);
                        if(scr.OCQDDODOQO.soDataExt[i].sideObject == null)
                        {
                            Debug.Log("Missing side objects: Please report with information about the last steps taken");
                            Debug.Log("To Do: add more info in the manual, steps to take to restore missing side objects");
                            okayToDisplay = false;
                        }
					}

                    if(okayToDisplay == true)
                    {
                        SideObject soObj = scr.OCQDDODOQO.soDataExt[i].sideObject;
                        if (soObj.category == scr.soRoadCategoryInt)
                        {
                            displayCounter++;
                            EditorGUILayout.BeginHorizontal();

                            // The condition `active != prevActive || active` holds whenever the
                            // toggle is on, so an active entry is rebound on every draw, while an
                            // inactive one is rebound only in the frame it is switched on.
                            if (scr.OCQDDODOQO.soDataExt[i].active == true)
                            {
                                active = EditorGUILayout.Toggle(active, GUILayout.Width(15f));
                                if (active != prevActive || active)
                                {
                                    SetSerializedRoadSO(i, true);
                                    // Update pulls the entry's current values into m_serSORoad
                                    // before B4AAA and C4AA1 are read, so values changed elsewhere
                                    // are not overwritten by stale handle data.
                                    m_serSORoad.Update();

                                    roadUpdated = true;
                                    B4AAA.boolValue = active;
                                    GUILayout.Label("", GUILayout.Width(15f));

                                    // Only opening the foldout (false to true) calls SynchSoData
                                    // for this entry; closing it does nothing extra.
                                    bool prevLi = C4AA1.boolValue;

                                    C4AA1.boolValue = EditorGUILayout.Foldout(C4AA1.boolValue, scr.OCQDDODOQO.soDataExt[i].sideObject.name);


                                    if (prevLi != C4AA1.boolValue)
                                    {
                                        if (C4AA1.boolValue)
                                        {
                                            ODQQOQOCQC.SynchSoData(scr.OCQDDODOQO.soDataExt[i], false);
                                        }

                                    }
                                }

                            }
                            else
                            {
                                active = EditorGUILayout.Toggle(active, GUILayout.Width(15f));
                                GUILayout.Label("  " + scr.OCQDDODOQO.soDataExt[i].sideObject.name);
                                if (active != prevActive || active)
                                {
                                    SetSerializedRoadSO(i, true);
                                    m_serSORoad.Update();
                                    roadUpdated = true;
                                    B4AAA.boolValue = active;
                                }
                            }

                            EditorGUILayout.EndHorizontal();

                            // changed is set through ref by DisplayRoadSoControls. Those detail
                            // controls appear only when the local toggle, the serialized active
                            // flag and the foldout flag are all true.
                            bool changed = false;
                            if (active == true)
                            {
                                if (B4AAA.boolValue == true)
                                {
                                    if (C4AA1.boolValue == true)
                                    {
                                        DisplayRoadSoControls(scr.OCQDDODOQO.soDataExt[i], scr.OCQDDODOQO, i, ref changed, true);
                                    }
                                }
                            }

                            // Written back only when this pass bound and refreshed m_serSORoad,
                            // and only while its target object still exists.
                            if (roadUpdated) if (m_serSORoad.targetObject != null) m_serSORoad.ApplyModifiedProperties();

                            // A reported detail change runs two OCOQOQODDC updates for this side
                            // object and then repaints the scene view.
                            if (changed)
                            {
                                OCOQOQODDC.OQODDQDOCD(scr, scr.OCQDDODOQO, scr.OCQDDODOQO.soDataExt[i].sideObject);
                                OCOQOQODDC.OCODDOQCOO(scr, scr.OCQDDODOQO, scr.OCQDDODOQO.soDataExt[i].sideObject);
                                SceneView.lastActiveSceneView.Repaint();
                            }

                            // Because the write-back above has already stored B4AAA in the entry,
                            // a mismatch here means the entry was toggled in this draw. The undo
                            // list gathers each marker, each non-null marker side-object entry and
                            // scr.
                            if (prevActive != scr.OCQDDODOQO.soDataExt[i].active)
                            {
                                List<UnityEngine.Object> undoObjects = new List<UnityEngine.Object>();

                                foreach (ERMarkerExt markerExt in scr.OCQDDODOQO.markersExt)
                                {
                                    undoObjects.Add(markerExt);
                                    foreach (ERSOMarkerExt erSO in markerExt.soData)
                                    {
                                        if (erSO != null) undoObjects.Add(erSO);
                                    }
                                }

                                undoObjects.Add(scr);

                                // On activation, pending marker side-object edits are applied
                                // first, because SetSerializedSOMarker below builds a new
                                // SerializedObject and any unapplied edits on the old one would be
                                // dropped. aj takes the result of OQOOOODQQD, and the marker layer
                                // is rebound with the road's selectedSO from bq.
                                if (scr.OCQDDODOQO.soDataExt[i].active == true)
                                {
                                    if (m_serERSOMarker != null) if (m_serERSOMarker.targetObject != null) m_serERSOMarker.ApplyModifiedProperties();
                                    Undo.RecordObject(scr, "Activate Side Object");
                                    Undo.RegisterCompleteObjectUndo(scr.OCQDDODOQO, "Activate Side Object");

                                    aj.boolValue = OCOQOQODDC.OQOOOODQQD(scr.OCQDDODOQO, scr.OCQDDODOQO.soDataExt[i].sideObject);

                                    SetSerializedSOMarker(scr.OCQDDODOQO, scr.OCCDCQCOQC, bq.intValue);
                                }
                                else
                                {

                                    // On deactivation, all gathered objects are recorded under one
                                    // undo step. ODQDCQDOOO can request a rebuild flag through
                                    // alsoActivateSO, and m_serERSOMarker is set to null, so later
                                    // drawing code must rebind it before use.
                                    Undo.RecordObjects(undoObjects.ToArray(), "Deactivate Side Object");
                                    bool alsoActivateSO = false;


                                    ERSOMarkerExt[] erSOmarkersExt = OCOQOQODDC.ODQDCQDOOO(scr.OCQDDODOQO, scr.OCQDDODOQO.soDataExt[i].sideObject, ref alsoActivateSO);

                                    if (alsoActivateSO) aj.boolValue = true;

                                    m_serERSOMarker = null;
                                }

                                // For markers after the first, a selectedSO past that marker's
                                // soData list is reset to 0; for example, selectedSO 3 on a marker
                                // with 2 entries becomes 0.
                                if (scr.OCCDCQCOQC > 0)
                                {
                                    if (scr.OCQDDODOQO.selectedSO >= scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData.Count)
                                    {
                                        scr.OCQDDODOQO.selectedSO = 0;
                                    }
                                }

                            }
                        }
					}
				}

				if(scr.OCQDDODOQO.soDataExt.Count == 0 || displayCounter == 0)
				{
					GUILayout.Label("  No Side Objects Available");
				}

				GUILayout.Space(30);
			}
			
		}

		/// <summary>
		/// Draws the settings of the selected marker's side-object entry. It returns roadUpdate
		/// unchanged on every early exit (no road, a marker index out of range, null or empty
		/// soData). It sets roadUpdate to true when Active is toggled or any control in the panel
		/// changes.
		/// </summary>
		public bool OQCCCOQQQQ(ref bool roadUpdate)
		{	
			if(scr.OCQDDODOQO == null || scr.OCCDCQCOQC == -1) return roadUpdate;
			if(scr.OCQDDODOQO.markersExt.Count == 0) return roadUpdate;
			if(scr.OCCDCQCOQC >= scr.OCQDDODOQO.markersExt.Count || scr.OCCDCQCOQC < 0) return roadUpdate;
			
			if(scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData == null) return roadUpdate;
			
			// The name list is rebuilt on every draw. A selectedSO at or past its length is reset
			// to 0 and the marker layer is rebound; if index 0 is still out of range (an empty
			// list), the panel is not drawn.
			scr.OCQDDODOQO.sideObjectNames = OCOQOQODDC.OCCQQOQQCD(scr.OCQDDODOQO);
					
			if(scr.OCQDDODOQO.selectedSO >= scr.OCQDDODOQO.sideObjectNames.Length)
			{
                bq.intValue = 0;
                SetSerializedSOMarker(scr.OCQDDODOQO, scr.OCCDCQCOQC, bq.intValue);

                if (bq.intValue >= scr.OCQDDODOQO.sideObjectNames.Length)
                {
                    return roadUpdate;
                }
            }
			
			if(scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData.Count == 0) return roadUpdate;
			
			if(scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData.Count > 0)
			{
				// multiple is true when the first selected object spans more than one marker. It
				// disables the offset fields and copies the Active flag to the other selected
				// markers.
				bool multiple = false;
				
				if(scr.selectedObjects.Count > 0)
				{
					if(scr.selectedObjects[0].markers.Count > 1)
					{
						multiple = true;
					}
				}

                EditorGUILayout.Space();
                EditorGUILayout.Space();
                //marker special
                B0AAA.boolValue = OCQODCQDQD(B0AAA.boolValue, " Marker Side Object Settings", "http://docs.roadtools.example/EasyRoads3D/v3/html/scene.html#markerSideObjectSettings");		
				
				if(B0AAA.boolValue)
				{
					GUILayout.Space(20);
					
					// prevIndent holds the previous bq value. A new popup choice rebinds the
					// marker layer to that entry, clears selectedRoadSOMarker to -1 and recomputes
					// soMarkerVecs, soMarkerDir and soMarkerInt.
					var prevIndent = bq.intValue;
					
					bq.intValue = EditorGUILayout.Popup("Selected Side Object", bq.intValue, scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].SoNames());
					
					if(prevIndent != bq.intValue)
					{
						SetSerializedSOMarker(scr.OCQDDODOQO, scr.OCCDCQCOQC, bq.intValue);
						
						scr.selectedRoadSOMarker = -1;
						OQQCQCOCOQ.CheckGetSoMarkerPositionVecs(scr.OCQDDODOQO, scr.OCCDCQCOQC, ref soMarkerVecs, ref soMarkerDir, ref soMarkerInt);
						SceneView.lastActiveSceneView.Repaint();
					}
										
					// GUI.changed is saved and cleared so the check near the end sees only changes
					// made in this panel. It is restored afterwards, so this panel's changes reach
					// the caller through roadUpdate and not through GUI.changed.
					bool guiChange = GUI.changed;
					
					GUI.changed = false;
					
					// Keeps soData[selectedSO] inside the list before the many lookups below index
					// it.
					if(scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData.Count <= scr.OCQDDODOQO.selectedSO)
					{
						scr.OCQDDODOQO.selectedSO = 0;
					}

                    // A null fr means the marker side-object layer has not been bound yet, so it
                    // is bound now before fr is read.
                    if (fr == null)
                    {
                        SetSerializedSOMarker(scr.OCQDDODOQO, scr.OCCDCQCOQC, scr.OCQDDODOQO.selectedSO);
                    }
					
					var prevActive = fr.boolValue;
										
					fr.boolValue = EditorGUILayout.Toggle("Active", fr.boolValue);
					
					// Toggling Active marks the road and aj for an update, then changes marker
					// indent or bridge settings according to the side object's flags.
					if(prevActive != fr.boolValue)
					{
						roadUpdate = true;
						
						aj.boolValue = true;

                        SideObject obj = scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData[scr.OCQDDODOQO.selectedSO].sideObject;
						
						// For an indent controller this acts on the first marker of the first
						// selection, not on OCCDCQCOQC. Activating sets its indent alignment;
						// deactivating zeroes both alignments.
						if(obj.indentController)
						{
							if(fr.boolValue)
							{
								OOCCQCCCQO.SetMarkerIndentAlignment(scr.selectedObjects[0].roadScr.markersExt[scr.selectedObjects[0].markers[0]], scr.selectedObjects[0].roadScr);
							}
							else
							{
								scr.selectedObjects[0].roadScr.markersExt[scr.selectedObjects[0].markers[0]].leftIndentAlignment = 0;
								scr.selectedObjects[0].roadScr.markersExt[scr.selectedObjects[0].markers[0]].rightIndentAlignment = 0;
							}
						}
						
						// Activating a bridge object saves, for objectType 0, the marker's control
						// type, indents and surroundings into its prev fields, then overwrites
						// them; a markerIndent or markerSurrounding of 0 keeps the current value.
						// The bridge level distances take deformationOffset, and the marker's
						// random Y and rotation ranges are zeroed.
						if(obj.bridgeObject)
						{
							if(fr.boolValue)
							{
								
								ERMarkerExt markerExt = scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC];
								Undo.RecordObject(markerExt, "Road Changes");
								
								if(obj.objectType == 0)	
								{
									markerExt.prevControlType 		= markerExt.controlType;
									markerExt.prevLeftIndent 		= markerExt.leftIndent;
									markerExt.prevRightIndent 		= markerExt.rightIndent;
									markerExt.prevLeftSurrounding 	= markerExt.leftSurrounding;
									markerExt.prevRightSurrounding 	= markerExt.rightSurrounding;
																		
									de.intValue						= obj.markerSplineController;


									markerExt.controlType 			= markerExt.prevControlType;
									
									if(obj.markerIndent != 0)
									{
										dg.floatValue				= obj.markerIndent;
										di.floatValue				= obj.markerIndent;
									}
									
									if(obj.markerSurrounding != 0)
									{
										C7AA1.floatValue			= obj.markerSurrounding;
										dj.floatValue				= obj.markerSurrounding;
									}
								}
								
								dm.floatValue						= obj.deformationOffset;
								dn.floatValue						= obj.deformationOffset;
								
								eb.floatValue						= 0;
								ec.floatValue						= 0;
								ed.floatValue						= 0;
								
								
								B9AAA.floatValue					= 0;
								C9AA1.floatValue					= 0;
								ee.floatValue						= 0;
								
								ef.floatValue						= 0;
								eg.floatValue						= 0;
								
								// The next marker, if there is one, gets the same
								// save-and-overwrite, written straight to the object after
								// recording it for undo.
								if(scr.OCQDDODOQO.markersExt.Count > scr.OCCDCQCOQC+1)
								{
									markerExt = scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC+1];
									Undo.RecordObject(markerExt, "Road Changes");
									
									if(obj.objectType == 0)	
									{
										markerExt.prevControlType 		= markerExt.controlType;
									}
									
									markerExt.prevLeftIndent 		= markerExt.leftIndent;
									markerExt.prevRightIndent 		= markerExt.rightIndent;
									markerExt.prevLeftSurrounding 	= markerExt.leftSurrounding;
									markerExt.prevRightSurrounding 	= markerExt.rightSurrounding;
									
									if(obj.markerIndent != 0)
									{
										markerExt.leftIndent				= obj.markerIndent;
										markerExt.rightIndent				= obj.markerIndent;
									}

									if(obj.markerSurrounding != 0)
									{
										markerExt.leftSurrounding				= obj.markerSurrounding;
										markerExt.rightSurrounding				= obj.markerSurrounding;
									}
								}
								
							}
							else if(!fr.boolValue)
							{
								
								
								// Deactivating restores the saved prev values through the handles.
								// The random ranges are copied back from the road-level values (bt
								// through cb), and the next marker is restored from its own prev
								// fields.
								ERMarkerExt markerExt = scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC];
								Undo.RecordObject(markerExt, "Road Changes");
								
								if(obj.objectType == 0)	
								{
									de.intValue						= markerExt.prevControlType;
									dg.floatValue					= markerExt.prevLeftIndent;
									di.floatValue					= markerExt.prevRightIndent;
									C7AA1.floatValue				= markerExt.prevLeftSurrounding;
									dj.floatValue					= markerExt.prevRightSurrounding;
								}
								
								eb.floatValue						= bt.floatValue;
								ec.floatValue						= bu.floatValue;
								ed.floatValue						= bv.floatValue;
								
								
								B9AAA.floatValue					= bw.floatValue;
								C9AA1.floatValue					= bx.floatValue;
								ee.floatValue						= bz.floatValue;
								
								ef.floatValue						= ca.floatValue;
								eg.floatValue						= cb.floatValue;
								
								if(scr.OCQDDODOQO.markersExt.Count > scr.OCCDCQCOQC+1)
								{
									markerExt = scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC+1];
									Undo.RecordObject(markerExt, "Road Changes");
									
									if(obj.objectType == 0)	
									{
										markerExt.controlType 			= markerExt.prevControlType;
									}
									
									markerExt.leftIndent 			= markerExt.prevLeftIndent;
									markerExt.rightIndent 			= markerExt.prevRightIndent;
									markerExt.leftSurrounding 		= markerExt.prevLeftSurrounding;
									markerExt.rightSurrounding 		= markerExt.prevRightSurrounding;
								}
								
							}
						}
							
						// Each other selected marker gets the second side-object layer bound to
						// its entry at the road's selectedSO. The Active flag is copied into gc,
						// the same indent rule is applied, and the change is written back.
						if(multiple)
						{
							for(int i = 0; i < scr.selectedObjects[0].markers.Count; i++)
							{
								if(scr.selectedObjects[0].markers[i] != scr.OCCDCQCOQC)
								{
									SetSerializedSOMarker2(scr.selectedObjects[0].roadScr, scr.selectedObjects[0].markers[i], scr.selectedObjects[0].roadScr.selectedSO);
									
									gc.boolValue = fr.boolValue;

                                    if (obj.indentController)
                                    {
                                        if (fr.boolValue)
                                        {
                                            OOCCQCCCQO.SetMarkerIndentAlignment(scr.selectedObjects[0].roadScr.markersExt[scr.selectedObjects[0].markers[i]], scr.selectedObjects[0].roadScr);
                                        }
                                        else
                                        {
                                            scr.selectedObjects[0].roadScr.markersExt[scr.selectedObjects[0].markers[i]].leftIndentAlignment = 0;
                                            scr.selectedObjects[0].roadScr.markersExt[scr.selectedObjects[0].markers[i]].rightIndentAlignment = 0;
                                        }
                                    }

                                    if (m_serERSOMarker2.targetObject != null) m_serERSOMarker2.ApplyModifiedProperties();
                                }
							}
						}
					}
					
					// Start Offset is locked when ODOQQQQQOD holds for the previous marker; for
					// marker 0 on a closed track it wraps to the last marker. For example, with 5
					// closed-track markers, marker 0 checks marker 4. When locked, the offset is
					// forced to 0 and startOffsetActive is set to false.
					if(scr.OCCDCQCOQC != 0 || scr.OCQDDODOQO.closedTrack)
					{						
						
						if(scr.OCCDCQCOQC == 0)
						{
							if(scr.OCQDDODOQO.closedTrack && OCOQOQODDC.ODOQQQQQOD(scr.OCQDDODOQO, scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData[scr.OCQDDODOQO.selectedSO].sideObject, scr.OCQDDODOQO.markersExt.Count-1))
							{
								GUI.enabled = false;
								fs.floatValue = 0;
								BEAAA.boolValue = false;
							}
							else
							{
								BEAAA.boolValue = true;
							}
						}
						else
						{
							if(OCOQOQODDC.ODOQQQQQOD(scr.OCQDDODOQO, scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData[scr.OCQDDODOQO.selectedSO].sideObject, scr.OCCDCQCOQC-1))
							{
								GUI.enabled = false;
								fs.floatValue =  0;
								BEAAA.boolValue = false;
							}
							else
							{
								BEAAA.boolValue = true;
							}
						}
					}
					else
					{
						BEAAA.boolValue = true;
					}
					
					// Start Offset is read-only when the entry is inactive or several markers are
					// selected.
					if(!fr.boolValue || multiple) 
					{
						GUI.enabled = false;
					}
					
					fs.floatValue = EditorGUILayout.FloatField("Start Offset", fs.floatValue);
					
					// The first marker cannot have a negative start offset, so -2 becomes 0.
					if(scr.OCCDCQCOQC == 0 && fs.floatValue < 0)
					{
						fs.floatValue = 0;
					}
					
					// This re-enables the GUI for a single selection, even after the lock above
					// disabled it for the Start Offset field.
					if(!multiple) GUI.enabled = true;
					
					// End Offset mirrors the start logic, checking the next marker and wrapping to
					// marker 0 for the last marker of a closed track.
					if(scr.OCCDCQCOQC != scr.OCQDDODOQO.markersExt.Count - 1 || scr.OCQDDODOQO.closedTrack)
					{
						if(scr.OCQDDODOQO.markersExt.Count - 1 == scr.OCCDCQCOQC)
						{
							if(scr.OCQDDODOQO.closedTrack && OCOQOQODDC.ODOQQQQQOD(scr.OCQDDODOQO, scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData[scr.OCQDDODOQO.selectedSO].sideObject, 0))
							{
								GUI.enabled = false;
								CEAA1.floatValue= 0;
								ft.boolValue = false;
							}
							else
							{
								ft.boolValue = true;
							}
						}
						else
						{
							
							if(OCOQOQODDC.ODOQQQQQOD(scr.OCQDDODOQO, scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData[scr.OCQDDODOQO.selectedSO].sideObject, scr.OCCDCQCOQC+1))
							{
								GUI.enabled = false;
								// On an open track, when the next marker is the last one, the
								// field stays enabled and endOffsetActive stays true despite the
								// check.
								if(!scr.OCQDDODOQO.closedTrack && scr.OCQDDODOQO.markersExt.Count-2 == scr.OCCDCQCOQC)
								{
									GUI.enabled = true;
									ft.boolValue = true;
								}
								else
								{
									CEAA1.floatValue= 0;
									ft.boolValue = false;
								}
								
							}
							else
							{
								ft.boolValue = true;
							}
						}
					}
					
					// End Offset is also read-only while the road's locked flag is set.
					if(!fr.boolValue || multiple || aw.boolValue)
					{
						GUI.enabled = false;
					}
					
					CEAA1.floatValue = EditorGUILayout.FloatField("End Offset", CEAA1.floatValue);
					
					// On an open track, the second-to-last marker's end offset drives the last
					// marker's same entry. For example, with 4 markers, a nonzero end offset on
					// marker 2 switches marker 3's entry off, and setting it back to 0 switches it
					// on again.
					if(!scr.OCQDDODOQO.closedTrack && scr.OCCDCQCOQC == scr.OCQDDODOQO.markersExt.Count - 2)
					{
						if(CEAA1.floatValue != 0 && scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC+1].soData[scr.OCQDDODOQO.selectedSO].active)
						{
							SetSerializedSOMarker2(scr.OCQDDODOQO, scr.OCCDCQCOQC+1, scr.OCQDDODOQO.selectedSO);
							m_serERSOMarker2.Update();
							
							gc.boolValue = false;
							if (m_serERSOMarker2.targetObject != null) m_serERSOMarker2.ApplyModifiedProperties();
						}
						else if(CEAA1.floatValue == 0 && !scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC+1].soData[scr.OCQDDODOQO.selectedSO].active)
						{
							SetSerializedSOMarker2(scr.OCQDDODOQO, scr.OCCDCQCOQC+1, scr.OCQDDODOQO.selectedSO);
							m_serERSOMarker2.Update();
							
							gc.boolValue = true;
							if (m_serERSOMarker2.targetObject != null) m_serERSOMarker2.ApplyModifiedProperties();
						}
					}
					

                    // Re-enables the remaining controls only for a single, active, unlocked
                    // selection.
                    if (!multiple && fr.boolValue && !aw.boolValue) GUI.enabled = true;


					var shapeActive = fu.boolValue;

                    fu.boolValue = EditorGUILayout.Toggle("Include in Spline Shape", fu.boolValue);
					
					// The first and last markers always stay in the spline shape, so unticking the
					// box there is undone in the same draw.
					if(scr.OCCDCQCOQC == 0 || scr.OCCDCQCOQC == scr.OCQDDODOQO.markersExt.Count - 1) fu.boolValue = true;

                    fv.floatValue = EditorGUILayout.FloatField("Sideways Distance", fv.floatValue);



					fw.floatValue = EditorGUILayout.FloatField("Rotation Angle", fw.floatValue);
					// Rotation Distance and Rotation Center Position are disabled while Rotation
					// Angle is 0.
					if(fw.floatValue == 0) GUI.enabled = false;
					fx.floatValue = EditorGUILayout.FloatField("  Rotation Distance", fx.floatValue);
					fy.floatValue = EditorGUILayout.FloatField("  Rotation Center Position", fy.floatValue);
					
					GUILayout.Space(5);
					


					if(!multiple && !aw.boolValue) GUI.enabled = true;
					
					// The shape-node block appears only when a node is selected and the side
					// object has objectType 1.
					if(scr.OCQDDODOQO != null && scr.OCCDCQCOQC != -1 && scr.selectedMarkerSONode != -1 && scr.OCCDCQCOQC < scr.OCQDDODOQO.markersExt.Count)
					{
						
						ERSOMarkerExt erSO = scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData[scr.OCQDDODOQO.selectedSO];
						
						if (erSO.sideObject != null)
						{
							if(erSO.sideObject.objectType == 1)
							{
								EditorGUILayout.Space();
								GUILayout.Label("Shape Node Settings", EditorStyles.boldLabel);
								EditorGUILayout.BeginHorizontal();
                                // Shows the node index one-based, so node 0 appears as "Selected
                                // Node: 1".
                                GUILayout.Label("Selected Node: " + (scr.selectedMarkerSONode + 1));
								// Reset copies the side object's default offsets into each
								// selected node. Each index goes through
								// SetSerializedMarkerSOShapeNode, which leaves ga unchanged when
								// the index is out of range.
								if (GUILayout.Button("Reset"))
								{
									for(int i = 0; i < scr.selectedMarkerSONodes.Count; i++)
									{
										scr.selectedMarkerSONode = scr.selectedMarkerSONodes[i];
										SetSerializedMarkerSOShapeNode();
										ga.vector2Value = erSO.sideObject.nodeList[scr.selectedMarkerSONode];
									}
									aj.boolValue = true;
								}
								// Reset All does the same for every node of this entry's nodeList.
								if (GUILayout.Button("Reset All"))
								{
									for(int i = 0; i < erSO.nodeList.Count; i++)
									{
										scr.selectedMarkerSONode = i;
										SetSerializedMarkerSOShapeNode();
										ga.vector2Value = erSO.sideObject.nodeList[i];
									}
									aj.boolValue = true;
								}
								EditorGUILayout.EndHorizontal();
								
								// The edit is applied to every selected node, but only on the
								// changed axis. For example, with nodes (1,2) and (3,4) and the
								// field changed from (1,2) to (5,2), both nodes get x = 5 and keep
								// y values 2 and 4.
								var vects = erSO.nodeList[scr.selectedMarkerSONode];
								
								vects = EditorGUILayout.Vector2Field("Node Offset Values", vects);
								
								if(erSO.nodeList[scr.selectedMarkerSONode] != vects)
								{
									Vector2 vecs = erSO.nodeList[scr.selectedMarkerSONode];
								
									// After this loop, selectedMarkerSONode is left at the last
									// index in selectedMarkerSONodes.
									for(int i = 0; i < scr.selectedMarkerSONodes.Count; i++)
									{
										scr.selectedMarkerSONode = scr.selectedMarkerSONodes[i];
										SetSerializedMarkerSOShapeNode();
										
										var vecs2 = ga.vector2Value;
										
										if(vecs.x != vects.x) vecs2.x = vects.x;
										else vecs2.y = vects.y;
										
										ga.vector2Value = vecs2;
									}
								}
								
								
								// A new shape transition only sets aj; the value itself reaches
								// the entry when m_serERSOMarker is applied below.
								var prevShape = gb.intValue;
								
								gb.intValue = EditorGUILayout.Popup("Shape Transition", gb.intValue, soShapeStrings);
								
								if(prevShape != gb.intValue) aj.boolValue = true;
								
							}
						}
					}
					
					
					GUILayout.Space(5);
					
					// For a road that is not itself a side object, toggling a bridge side object
					// sets the marker's bridgeObject both directly and through dl. The road and
					// scene side objects are then refreshed.
					if(GUI.changed)
					{
						if(!scr.OCQDDODOQO.isSideObject && prevActive != fr.boolValue)
						{
							if(scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData[scr.OCQDDODOQO.selectedSO].sideObject.bridgeObject)
							{
								
								if(!prevActive)
								{

									scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].bridgeObject = true;
									dl.boolValue = true;
								}
								else
								{

									scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].bridgeObject = false;
									dl.boolValue = false;
								}
							}
						
							scr.OCQDDODOQO.ODDCCOOQQD(false, false);
						
							OCQQOCDCQQ.UpdateSideObjectsInScene(scr);
						}
						
						// Changing spline inclusion moves the side-object marker positions, so
						// they are recomputed and the road-marker selection is cleared.
						if(shapeActive != fu.boolValue)
						{
							scr.selectedRoadSOMarker = -1;
							OQQCQCOCOQ.CheckGetSoMarkerPositionVecs(scr.OCQDDODOQO, scr.OCCDCQCOQC, ref soMarkerVecs, ref soMarkerDir, ref soMarkerInt);
						}

                        // The side-object edits are applied before the following update calls,
                        // because those calls take the road and its markers rather than the
                        // handles.
                        if (m_serERSOMarker != null) m_serERSOMarker.ApplyModifiedProperties();

                        OCOQOQODDC.OCCCCQCCQD(scr.OCQDDODOQO, scr.OCCDCQCOQC);
						OCOQOQODDC.OQODDQDOCD(scr, scr.OCQDDODOQO, scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData[scr.OCQDDODOQO.selectedSO].sideObject);
						OCOQOQODDC.OCODDOQCOO(scr, scr.OCQDDODOQO, scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].soData[scr.OCQDDODOQO.selectedSO].sideObject);
						SceneView.lastActiveSceneView.Repaint();
						roadUpdate = true;
					}
					
					// Restores the GUI.changed value the caller had before this panel drew.
					GUI.changed = guiChange;
					
					EditorGUILayout.Space();
					
				}
			}
			
			return roadUpdate;
		}
    }
}
