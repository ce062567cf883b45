/*
 * Runs the scene-view side of joining roads to junction prefabs: OQODQDDOCD draws marker,
 * connection and orientation handles for each prefab near the view ray and picks the connection
 * point closest to that ray. It either reports a valid snap target through its ref parameters or
 * clears them. OCCQQDOCOQ turns a drag out of a start connection (OQCOODCOCQScript, OCOODDODOQ,
 * OQCOODCOCQElement) into a two-marker road held in ODOOOCQQCO, and removes it if the drag comes
 * back within 5 units. OQQQDQOODQ then links that road to its start connection and, when
 * OOQDDCQDQO is set, to the end connection, selects it and resets the shared drag state. The three
 * share static members of this partial class, so ODOOOCQQCO must be set by OCCQQDOCOQ before
 * OQQQDQOODQ runs.
 */
using System;
using UnityEngine;
using UnityEditor;
using System.Collections.Generic;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor
{
	public partial class ODQCQCQCCD : Editor
	{
		/// <summary>
		/// Scans prefabScripts, drawing handles and keeping the connection point nearest the ray,
		/// then takes one of four branches: snap onto a compatible connection, show a draggable
		/// handle on a hovered free connection, show a handle on the connection being dragged from,
		/// or clear the outputs. The ref outputs are written only in the snap branch when the side
		/// test passes and in the clear branch; the other branches leave the caller's values
		/// unchanged. Inside this method OOQDDCQDQO names the parameter, which hides the class
		/// member of the same name used by the other methods.
		/// </summary>
		public static void OQODQDDOCD(ERModularBase scr, ERCrossingPrefabs sourceCrossing, Vector3 pos, ref Vector3 ODDDDCOCCQ, ref ERCrossingPrefabs OOQDDCQDQO, ref int targetElement)
		{
			ERCrossingPrefabs endPrefab = null;
			int endPrefabNode = -1;
			Vector3 endPos = Vector3.zero;
			// Best ray distance found so far; it starts high so the first candidate always wins.
			float distTmp = 100000;
			// Hover threshold for the draggable-handle branch; it is recomputed from camera
			// distance whenever a new best candidate is found.
			float distObject = 5;
			float distTmp2 = 0;
			float dist3 = 0;
			float extraLoad = 0;
			float extraLoad2 = 0;
			bool isMarker = false;
			float handleScale = 0;
			bool hitPrefab = false;

			// Cleared on every pass and set again only while the pointer is over a loose marker
			// object, so an earlier object is not kept.
			ODDCQCCQDQ = null;  //this one is active when dragging a gameobject that has a crossing prefab script attached
			// Mirrors distTmp; reset to 1000 so it reflects only this pass.
			OOQDCCCQCO = 1000;

			//if there's an existing road (one node) selected this will be the start of the ray
			Vector3 dragRef = pos;
			Vector3 rayS = rayStart;
			Vector3 rayE = rayEnd;
			// With a road end node selected, the ray is moved to pass through that node along the
			// camera ray direction, extended 5000 units each way, so candidates are measured
			// against the dragged node rather than the mouse ray.
			if (scr.OCCQDDCDOD != null && scr.OCCQDDCDOD.markersExt.Count > 0 && scr.OQQCDOODQD != -1)
			{
				dragRef = scr.OCCQDDCDOD.markersExt[scr.OQQCDOODQD].position;
				Vector3 direction = (rayStart - rayEnd).normalized;
				rayS = dragRef + direction * 5000;
				rayE = dragRef + -direction * 5000;
			}

			for (int i = 0; i < prefabScripts.Count; i++)
			{
				if (prefabScripts[i] != null)  //in case one gets deleted
				{
					isMarker = false;

					// Distance from the prefab position to the point OODOQDOQDC returns for the
					// ray; prefabs farther than 200 units cannot offer their free connections as
					// snap candidates.
					Vector3 closestPoint = ODDQQCQQCO.OODOQDOQDC(rayS, rayE, prefabScripts[i].transform.position);
					dist3 = Vector3.Distance(closestPoint, prefabScripts[i].transform.position);
					if (dist3 > 200)
					{
						hitPrefab = false;
					}
					else
					{
						hitPrefab = true;

					}
					//construction marker objects take priority when clicking nearby
					if (dist3 < scr.markerDistance)
					{
						// Only prefabs within markerDistance of the ray get handles or become
						// candidates.
						Handles.color = Color.yellow;
						distTmp2 = Vector3.Distance(camPos, prefabScripts[i].transform.position);
						// Handle size grows with camera distance up to 30 units: at 15 units the
						// scale is 0.65 + 0.35 * 0.5 = 0.825, and beyond 30 it stays 1.
						if (distTmp2 > 30)
						{
							handleScale = 1;
						}
						else
						{
							handleScale = 0.65f + 0.35f * (distTmp2 / 30);
						}
						extraLoad2 = distTmp2;

						Handles.SphereCap(0, prefabScripts[i].transform.position, prefabScripts[i].transform.rotation, handleScale * scr.markerScale);

						// Entered when within 2 units or while ODDCQCCQDQScript is set. The pick
						// radius is 2 beyond markerDistance, else it shrinks toward 0.25 near the
						// camera; with markerDistance 50 and camera distance 20 it is 0.25 + 1.75
						// * 0.4 = 0.95.
						if (dist3 < 2 || scr.ODDCQCCQDQScript != null)
						{
							if (distTmp2 > scr.markerDistance)
							{
								distTmp2 = 2;
							}
							else
							{
								distTmp2 = 0.25f + 1.75f * (distTmp2 / scr.markerDistance);
							}

							if (dist3 < distTmp2)
							{
								// Only objects whose parent has no ERCrossingPrefabs count as
								// loose markers and get a move handle.
								if (prefabScripts[i].transform.parent.GetComponent<ERCrossingPrefabs>() == null)
								{
									isMarker = true;
									Vector3 markerPos = prefabScripts[i].transform.position;
									Handles.color = Color.yellow;
									// handleSelection 1 with positionHandleSelection 0 gives a
									// free-move rectangle sized 0.5 + 5 * (pick radius /
									// markerDistance). positionHandleSelection 1 gives an axis
									// handle, but not while OCCCQQQQCQ is set. Nothing is drawn
									// once terrainDone is set.
									if (scr.handleSelection == 1 && scr.positionHandleSelection == 0 && scr.terrainDone == false)
									{
										distTmp2 = 0.5f + 5f * (distTmp2 / scr.markerDistance);
										markerPos = Handles.FreeMoveHandle(markerPos, Quaternion.identity, distTmp2, Vector3.zero, Handles.RectangleCap);
									}
									else if (scr.handleSelection == 1 && scr.positionHandleSelection == 1 && scr.terrainDone == false && OCCCQQQQCQ == false)
									{
										markerPos = Handles.PositionHandle(markerPos, Quaternion.identity);
									}
									// Remembers the hovered marker object for the rest of the
									// editor code.
									ODDCQCCQDQ = prefabScripts[i].gameObject;
								}
							}
						}

						// Connection dots are green when no road is selected, or when the selected
						// road can attach: the prefab is a scene object and either its shape match
						// count equals the road's or the prefab is an IConnector. They are red
						// otherwise.
						for (int k = 0; k < prefabScripts[i].crossingElements.Count; k++)
						{
							//draw markers for road connections and dragging roads
							if (scr.OCCQDDCDOD != null)
							{
								if (prefabScripts[i].isSceneObject && (scr.OCCQDDCDOD.roadShapeMatchCount == prefabScripts[i].crossingElements[k].roadShapeMatchCount || prefabScripts[i].isIConnector))
								{
									Handles.color = new Color(0.25f, 0.78f, 0.26f, 1);
								}
								else
								{
									Handles.color = Color.red;
								}
							}
							else
							{
								Handles.color = new Color(0.25f, 0.78f, 0.26f, 1); //greenish
							}

							Vector3 vecM4 = prefabScripts[i].transform.TransformPoint(prefabScripts[i].crossingElements[k].tmpCenterPoint);

							// Only free connections with a set tmpCenterPoint get a dot, at 0.75
							// scale beyond 30 units and 0.2 + 0.55 * (distance / 30) when closer.
							if (prefabScripts[i].crossingElements[k].connectedRoad == null && prefabScripts[i].crossingElements[k].tmpCenterPoint != Vector3.zero)
							{
								distTmp2 = Vector3.Distance(camPos, vecM4);
								if (distTmp2 > 30) handleScale = 0.75f;
								else
								{
									handleScale = 0.2f + 0.55f * (distTmp2 / 30);
								}
								Handles.SphereCap(0, vecM4, prefabScripts[i].transform.rotation, handleScale * scr.markerScale);
							}

							//select the node closest to the end node (or close to cam - habit) of the endPos road object
							if ((hitPrefab && prefabScripts[i].crossingElements[k].connectedRoad == null || prefabScripts[i].crossingElements[k].connectedRoad == scr.OCCQDDCDOD && k == scr.OQQCDOODQD) && prefabScripts[i].crossingElements[k].tmpCenterPoint != Vector3.zero)
							{
								// Candidates are free connections of prefabs within 200 units, or
								// the connection already holding the selected road at the selected
								// node index, because && binds tighter than ||. Both kinds need a
								// set tmpCenterPoint.
								extraLoad = Vector3.Distance(vecM4, dragRef);
								closestPoint = ODDQQCQQCO.OODOQDOQDC(rayS, rayE, vecM4);
								extraLoad = Vector3.Distance(closestPoint, vecM4);
								// A closer candidate replaces the best one. distObject uses the
								// latest camera distance in distTmp2: with markerDistance 50 and
								// distance 10 it becomes 0.5 + 2.5 * 0.2 = 1.
								if (extraLoad < distTmp)
								{
									endPrefab = prefabScripts[i];
									endPrefabNode = k;
									OQCCCOQCDCPosition = endPos = vecM4;
									distTmp = OOQDCCCQCO = extraLoad;
									if (distTmp2 > scr.markerDistance) distObject = 3;
									else distObject = 0.5f + 2.5f * (distTmp2 / scr.markerDistance);
								}
							}

							//center point should be the same as the handle vector
							//Here's the orientation handle
							if (prefabScripts[i].crossingElements[k].rotationPriority)
							{
								// Rotation-priority connections also get a fixed-size grey sphere
								// at alignmentHandleVec.
								Handles.color = new Color(0.75f, 0.8f, 0.81f, 1); //grey
								vecM4 = prefabScripts[i].transform.TransformPoint(prefabScripts[i].crossingElements[k].alignmentHandleVec);
								Handles.SphereCap(0, vecM4, prefabScripts[i].transform.rotation, 0.5f * scr.markerScale);
							}
						}
					}
				}
			}

			// Snap branch: the best connection must be under 3 units from the ray while OCCCQQQQCQ
			// is set. Either a road end must be selected, or a drag must have started from a
			// prefab other than the one hit.
			if (distTmp < 3f && OCCCQQQQCQ && ((scr.OCCQDDCDOD != null && scr.OQQCDOODQD != -1) || (scr.OQCOODCOCQScript != null && scr.OQCOODCOCQScript != endPrefab)) && endPrefabNode != -1)
			{
				//snap to crossing - only one node (other end) that snaps and is not a closed road
				ERModularRoad roadToCheck = scr.OCCQDDCDOD;

				// Without a selected road, the road being created by OCCQQDOCOQ is checked
				// instead.
				if (roadToCheck == null) roadToCheck = ODOOOCQQCO;

				// Closed roads never snap, and the road's shape match count must equal the
				// connection's unless the prefab is an IConnector.
				if (roadToCheck.closedTrack == false && (roadToCheck.roadShapeMatchCount == endPrefab.crossingElements[endPrefabNode].roadShapeMatchCount || endPrefab.isIConnector))
				{
					Vector3 roadEndingVec;
					// The marker next to the dragged end (the second marker for node 0, otherwise
					// the second-last) shows which side of the connection the road comes from.
					if (scr.OQQCDOODQD == 0) roadEndingVec = roadToCheck.markersExt[1].position;
					else roadEndingVec = roadToCheck.markersExt[roadToCheck.markersExt.Count - 2].position;

					//Get discs' first and second dims, center(endPos) and normal
					Vector3 discV1 = endPrefab.transform.TransformPoint(endPrefab.crossingElements[endPrefabNode].leftIndentV3);
					Vector3 discV2 = endPrefab.transform.TransformPoint(endPrefab.crossingElements[endPrefabNode].rightIndentV3);

					//Is needed position side of the disc?
					bool side = ODDQQCQQCO.OODQOOOQOC(discV2, discV1, roadEndingVec);
					// The snap is accepted only when OODQOOOQOC approves that neighbour marker
					// against the right and left indent points. The light-blue disc then marks the
					// target, and the outputs take the prefab, the element and the world position.
					if (side)
					{
						Handles.color = new Color(0.35f, 0.5f, 0.9f, 0.35f); //light blue
						Handles.DrawSolidDisc(endPos, Vector3.up, 2.5f);

						ODDDDCOCCQ = endPos;
						OOQDDCQDQO = endPrefab;
						targetElement = endPrefabNode;
					}
					else
					{
						//Draw marker sphere to indicate you can't drop a road on the connection
						Handles.color = Color.red;
						Handles.SphereCap(0, endPos, endPrefab.transform.rotation, 1.5f * scr.markerScale);
					}
				}
				else
				{
					//Draw marker sphere to indicate you can't drop a road on the connection
					Handles.color = Color.red;
					Handles.SphereCap(0, endPos, endPrefab.transform.rotation, 1.5f * scr.markerScale);
				}
			}
			//draggable markers
			else if (distTmp < distObject && scr.OQCOODCOCQScript == null && scr.terrainDone == false && scr.OCCQDDCDOD == null)
			{
				// Reached when hovering near a free connection with nothing selected or dragged
				// and terrainDone not set. The handle moves OQCCCOQCDCPosition, and the hovered
				// prefab and element are stored; OCOODDODOQ is the element OCCQQDOCOQ later drags
				// from.
				Handles.color = Color.yellow;
				distTmp2 = Vector3.Distance(camPos, OQCCCOQCDCPosition);
				distTmp2 = 0.5f + 5f * (distTmp2 / scr.markerDistance);
				OQCCCOQCDCPosition = Handles.FreeMoveHandle(OQCCCOQCDCPosition, Quaternion.identity, distTmp2, Vector3.zero, Handles.RectangleCap);
				OCOCCCOCQD = endPrefab;
				OCOCCCOCQDElement = endPrefabNode;
				OCOODDODOQ = endPrefabNode;
			}
			else if (scr.OQCOODCOCQScript != null && scr.OQCOODCOCQScript == endPrefab && OQCOODCOCQElement != -1 && scr.terrainDone == false)
			{
				//dragging from an existing node
				endPos = scr.OQCOODCOCQScript.transform.TransformPoint(scr.OQCOODCOCQScript.crossingElements[OQCOODCOCQElement].centerPoint);

				// Handle at the start connection's centerPoint, sized from camera distance: with
				// markerDistance 50 and distance 25 it is 0.5 + 5 * 0.5 = 3.
				Handles.color = Color.yellow;
				distTmp2 = Vector3.Distance(camPos, endPos);
				distTmp2 = 0.5f + 5f * (distTmp2 / scr.markerDistance);
				endPos = Handles.FreeMoveHandle(endPos, Quaternion.identity, distTmp2, Vector3.zero, Handles.RectangleCap);
			}
			else
			{
				ODDDDCOCCQ = Vector3.zero; //prevents objects connections to be remembered
				OOQDDCQDQO = null;
				targetElement = -1;
			}
		}

		/// <summary>
		/// Takes the dragged position and requires baseScript.OQCOODCOCQScript to be set, since it
		/// is dereferenced first. With no road in progress it creates one once the drag is more
		/// than 5 units from the start connection. With a road in progress it moves that road's
		/// second marker, or removes the road when the drag returns within 5 units.
		/// </summary>
		public static void OCCQQDOCOQ(Vector3 pos, ERModularBase baseScript, ODQCQCQCCD eScr)
		{
			// Falls back to the prefab's nodeWithinRange when no element was stored while
			// hovering.
			if (OCOODDODOQ == -1 && baseScript.OQCOODCOCQScript.nodeWithinRange != -1) OCOODDODOQ = baseScript.OQCOODCOCQScript.nodeWithinRange;

			// An index outside crossingElements ends the drag state and returns before anything is
			// created.
			if (OCOODDODOQ < 0 || OCOODDODOQ >= baseScript.OQCOODCOCQScript.crossingElements.Count)
			{
				OCCCQQQQCQ = false;
				return;
			}

			//Y level snapping done here - if the snap is to a prefab, then the pos is recalculated - pos will be the prefab position so level differences between prefab and terrain will not have an effect
			Vector3 posTmp = baseScript.OQCOODCOCQScript.transform.TransformPoint(baseScript.OQCOODCOCQScript.crossingElements[OCOODDODOQ].centerPoint);
			// Only raises pos: a drag point more than 0.1 below the connection is lifted to its
			// height, while a higher one keeps its own. pos is a struct copy, so the caller's
			// value is unchanged.
			if (posTmp.y - pos.y > 0.1) pos.y = posTmp.y;

			if (ODOOOCQQCO == null && OQCOODCOCQElement != -1)
			{
				if (Vector3.Distance(posTmp, pos) > 5)
				{
					// No road is created from a connection that already has one.
					if (baseScript.OQCOODCOCQScript.crossingElements[OQCOODCOCQElement].connectedRoad == null)
					{
						//create a new road object

						GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("ERProRoad"));
						// Registering the created object lets Undo remove the whole new road.
						Undo.RegisterCreatedObjectUndo(go, "Create New Road Object");
						string roadName = baseScript.GetNewRoadName(baseScript.OQCOODCOCQScript.crossingElements[OQCOODCOCQElement].roadType);
						go.name = roadName;
						// An IConnector connection without materials borrows them from the
						// opposite connection, with 0 and 1 swapped. They come from that
						// connection's own materials when it has no road or its road has a road
						// type, else from its connected road. The list copy gives the element its
						// own array.
						if (baseScript.OQCOODCOCQScript.crossingElements[OCOODDODOQ].roadMaterials == null)
						{
							if (baseScript.OQCOODCOCQScript.isIConnector)
							{
								int connectedNode = 0;
								if (OQCOODCOCQElement == 0) connectedNode = 1;
								if (baseScript.OQCOODCOCQScript.crossingElements[connectedNode].connectedRoad == null || baseScript.OQCOODCOCQScript.crossingElements[connectedNode].connectedRoad.roadType != 0)
								{
									if (baseScript.OQCOODCOCQScript.crossingElements[connectedNode].roadMaterials != null) //set the iConnector defaults
									{
										List<Material> matList = new List<Material>(baseScript.OQCOODCOCQScript.crossingElements[connectedNode].roadMaterials);
										baseScript.OQCOODCOCQScript.crossingElements[OCOODDODOQ].roadMaterials = matList.ToArray();
										baseScript.OQCOODCOCQScript.crossingElements[OCOODDODOQ].roadMaterial = baseScript.OQCOODCOCQScript.crossingElements[connectedNode].roadMaterial;
									}
								}
								else
								{
									List<Material> matList = new List<Material>(baseScript.OQCOODCOCQScript.crossingElements[connectedNode].connectedRoad.roadMaterials);
									baseScript.OQCOODCOCQScript.crossingElements[OCOODDODOQ].roadMaterials = matList.ToArray();
									baseScript.OQCOODCOCQScript.crossingElements[OCOODDODOQ].roadMaterial = baseScript.OQCOODCOCQScript.crossingElements[connectedNode].connectedRoad.roadMaterial;
								}
							}
						}


						// The road is parented to the start prefab at the origin until OQQQDQOODQ
						// moves it under roadObjectsParent.
						go.AddComponent<MeshFilter>();
						go.AddComponent<MeshRenderer>();
						if (baseScript.OQCOODCOCQScript.crossingElements[OCOODDODOQ].roadMaterials != null)
						{
							go.GetComponent<MeshRenderer>().sharedMaterials = baseScript.OQCOODCOCQScript.crossingElements[OCOODDODOQ].roadMaterials;
						}
						go.GetComponent<MeshRenderer>().useLightProbes = baseScript.useLightProbes;
						go.GetComponent<MeshRenderer>().castShadows = false;
						go.AddComponent<MeshCollider>();
						go.transform.position = Vector3.zero;
						go.transform.parent = baseScript.OQCOODCOCQScript.transform;

						// ERModularRoad is read from the instantiated resource, which must carry
						// that component.
						ODOOOCQQCO = go.GetComponent<ERModularRoad>();
						ODOOOCQQCO.roadType = baseScript.OQCOODCOCQScript.crossingElements[OCOODDODOQ].roadType;
						ODOOOCQQCO.roadName = roadName;
						ODOOOCQQCO.indent = baseScript.minIndent;
						ODOOOCQQCO.surrounding = baseScript.minSurrounding;
						ODOOOCQQCO.isCustomRoad = baseScript.OQCOODCOCQScript.isCustomPrefab;
						go.GetComponent<MeshRenderer>().useLightProbes = baseScript.useLightProbes;
						go.GetComponent<MeshRenderer>().castShadows = false;
						ODOOOCQQCO.uvTiling = 1;

						//assign data from start crossing - temporarily - will be overwritten if necessary
						ODOOOCQQCO.ODODCOQCQC(baseScript.OQCOODCOCQScript, OCOODDODOQ, true, true);

						// Marker 0 sits on the start connection's world center and marker 1 on the
						// drag point; marker 1 is the one later moved while dragging.
						ODOOOCQQCO.markersExt.Add(ERMarkerExt.CreateInstance(posTmp, ODOOOCQQCO, 0));
						ODOOOCQQCO.markersExt.Add(ERMarkerExt.CreateInstance(pos, ODOOOCQQCO, 0));

						eScr.SetSerializedRoad(ODOOOCQQCO, 1);

						// Array.Copy into a fresh array keeps the road's materials apart from the
						// connection's array.
						if (baseScript.OQCOODCOCQScript.crossingElements[OCOODDODOQ].roadMaterials != null)
						{
							ODOOOCQQCO.roadMaterials = new Material[baseScript.OQCOODCOCQScript.crossingElements[OCOODDODOQ].roadMaterials.Length];
							Array.Copy(baseScript.OQCOODCOCQScript.crossingElements[OCOODDODOQ].roadMaterials, ODOOOCQQCO.roadMaterials, baseScript.OQCOODCOCQScript.crossingElements[OCOODDODOQ].roadMaterials.Length);
						}

						// activeRoadTypeIndex is filled by the lookup through ref and indexes
						// baseScript.roadTypes directly, while UpdateRoadTypeByRoad and
						// AssignSideObjects below receive it plus one.
						int activeRoadTypeIndex = 0;
						bool roadTypeApplied = false;
						if (ODOOOCQQCO.roadType != 0)
						{
							ODOOOCQQCO.terrainDeformation = ERRoadTypes.GetTerrainDeformationByID(baseScript.roadTypes, ODOOOCQQCO.roadType, ref activeRoadTypeIndex);
							roadTypeApplied = true;
							ODOOOCQQCO.faceDistance = baseScript.roadTypes[activeRoadTypeIndex].faceDistance;
							ODOOOCQQCO.uvTiling = baseScript.roadTypes[activeRoadTypeIndex].uvTiling;
							ODOOOCQQCO.uv4Type = baseScript.roadTypes[activeRoadTypeIndex].uv4Type;
							ODOOOCQQCO.detailDistance = baseScript.roadTypes[activeRoadTypeIndex].detailDistance;
							ODOOOCQQCO.planarUVs = baseScript.roadTypes[activeRoadTypeIndex].planarUVs;
							ODOOOCQQCO.angleTreshold = baseScript.roadTypes[activeRoadTypeIndex].angleTreshold;

							if (baseScript.roadTypes[activeRoadTypeIndex].roadMaterial != null)
							{
								ODOOOCQQCO.roadMaterial = baseScript.roadTypes[activeRoadTypeIndex].roadMaterial;
							}
						}

						//If it's a custom road the road type buttons on the crossing are the correct one so reset the data based upon the crossing road type;
						if (ODOOOCQQCO.roadType != 0 && baseScript.OQCOODCOCQScript.isCustomPrefab)
						{
							// Custom prefabs then reapply the road type and take the connection's
							// doConnectionTri list in place of any entries already there.
							OQOQCQDOOO.UpdateRoadTypeByRoad(baseScript, ODOOOCQQCO, activeRoadTypeIndex + 1, null);
							ODOOOCQQCO.doConnectionTri.Clear(); //just to make sure
							ODOOOCQQCO.doConnectionTri.AddRange(baseScript.OQCOODCOCQScript.crossingElements[OCOODDODOQ].doConnectionTri);
						}

						//this allows joining of roads so the terrain deforms correctly if the IConnector is missing
						//find out which cut the perpendicular road will anchor to and apply the side object and deformation info
						if (baseScript.OQCOODCOCQScript.isIConnector)
						{
							int connectedNode = 0; //rather than trying to save the IConnector type <type1 or type2> to apply the correct node, I'll just use the opposite node for now - no real difference
							if (OQCOODCOCQElement == 0) connectedNode = 1;

							// The road type comes from the ERIConnector's roadType1ID or
							// roadType2ID for start element 0 or 1. It falls back to the opposite
							// connection's road when that is 0 or the component is missing; 0
							// after both means no type is applied.
							double roadType = 0;
							if (baseScript.OQCOODCOCQScript.GetComponent<ERIConnector>())
							{
								if (OQCOODCOCQElement == 0) roadType = baseScript.OQCOODCOCQScript.GetComponent<ERIConnector>().roadType1ID;
								else roadType = baseScript.OQCOODCOCQScript.GetComponent<ERIConnector>().roadType2ID;
							}

							if (roadType == 0 && baseScript.OQCOODCOCQScript.crossingElements[connectedNode].connectedRoad != null)
							{
								roadType = baseScript.OQCOODCOCQScript.crossingElements[connectedNode].connectedRoad.roadType;
							}

							if (roadType != 0)
							{
								ODOOOCQQCO.terrainDeformation = ERRoadTypes.GetTerrainDeformationByID(baseScript.roadTypes, roadType, ref activeRoadTypeIndex);
								roadTypeApplied = true;
								OQOQCQDOOO.UpdateRoadTypeByRoad(baseScript, ODOOOCQQCO, activeRoadTypeIndex + 1, null);
							}
						}

						ODOOOCQQCO.QDDDQODQQDQDQQD = true;
						// When a road type was looked up, its side objects and decal presets are
						// applied. Otherwise the road deforms terrain unless it is a side object,
						// and its side objects are reset.
						if (roadTypeApplied)
						{
							ERRoadTypes.AssignSideObjects(baseScript, activeRoadTypeIndex + 1, ODOOOCQQCO);
							ODOOOCQQCO.OCDCOOCQDC(baseScript.roadTypes[activeRoadTypeIndex].decalPresets);
						}
						else
						{
							if (!ODOOOCQQCO.isSideObject) ODOOOCQQCO.terrainDeformation = true;
							ODQOOOQCDQ.ResetSideObjectsOnRoad(baseScript, ODOOOCQQCO);
						}

						ODOOOCQQCO.OCDQDDOCOO(false, false);
						// The road is listed here already, which is why OQQQDQOODQ checks for
						// duplicates.
						roadScripts.Add(ODOOOCQQCO);

						// Shape node handles are turned off and only marker 1 of the new road is
						// selected, so the drag continues on the road end.
						baseScript.enableShapeNodeHandles = false;
						baseScript.selectedObjects.Clear();
						ODQOOOQCDQ.AddRoadToSelected(ref baseScript.selectedObjects, ODOOOCQQCO, 1, ref joinRoadsFlag, ref alignMarkersFlag);
					}
				}
			}
			else if (ODOOOCQQCO)
			{
				// A road in progress with no start element clears the start prefab and logs;
				// posTmp then keeps the value computed from OCOODDODOQ.
				if (OQCOODCOCQElement == -1)
				{
					baseScript.OQCOODCOCQScript = null;
					Debug.Log("This is a bug mentioned on the troubleshooting page in the manual: please check the green handles of the crossing object");
				}
				else
				{
					posTmp = baseScript.OQCOODCOCQScript.transform.TransformPoint(baseScript.OQCOODCOCQScript.crossingElements[OQCOODCOCQElement].centerPoint);
				}

				// Dragging back within 5 units of the start connection cancels the road by
				// destroying it, so a later drag can create it again.
				if (Vector3.Distance(posTmp, pos) < 5)
				{
					UnityEngine.Object.DestroyImmediate(ODOOOCQQCO.gameObject);
					ODOOOCQQCO = null;
				}
				else if (pos != ODOOOCQQCO.markersExt[1].position)
				{
					// When an end prefab is stored in OOQDDCQDQO, marker 1 is placed exactly on
					// that connection's centerPoint instead of the drag point.
					if (OOQDDCQDQO != null)
					{
						pos = OOQDDCQDQO.transform.TransformPoint(OOQDDCQDQO.crossingElements[OOQDDCQDQOElement].centerPoint); //set the position back to the global position
					}
					ODOOOCQQCO.markersExt[1].position = pos;

					ODOOOCQQCO.OCDQDDOCOO(false, false);
				}
			}
		}

		/// <summary>
		/// Finishes the road held in ODOOOCQQCO. It dereferences that road, so it must follow a
		/// creation by OCCQQDOCOQ, and scr.OCCQDDCDOD must be empty or the road is dropped with a
		/// log.
		/// </summary>
		public void OQQQDQOODQ()
		{
			if (scr.OCCQDDCDOD != null)
			{
				//somehow got here without clearing the road object variable!
				ODOOOCQQCO = null;
				Debug.Log("EasyRoads3Dv3 Error after creating new road: please report");
			}
			else
			{
				// The start connection records the road with connectedMarker 0, matching marker 0
				// placed on it; an end connection gets marker 1.
				ODOOOCQQCO.transform.parent = scr.roadObjectsParent;
				ODOOOCQQCO.startPrefabScript = scr.OQCOODCOCQScript;
				ODOOOCQQCO.startConnectionSegment = OQCOODCOCQElement;
				scr.OQCOODCOCQScript.crossingElements[ODOOOCQQCO.startConnectionSegment].connectedRoad = ODOOOCQQCO;
				scr.OQCOODCOCQScript.crossingElements[ODOOOCQQCO.startConnectionSegment].connectedMarker = 0;


				if (OOQDDCQDQO != null)
				{
					ODOOOCQQCO.endPrefabScript = OOQDDCQDQO;
					ODOOOCQQCO.endConnectionSegment = OOQDDCQDQOElement;
					OOQDDCQDQO.crossingElements[ODOOOCQQCO.endConnectionSegment].connectedRoad = ODOOOCQQCO;
					OOQDDCQDQO.crossingElements[ODOOOCQQCO.endConnectionSegment].connectedMarker = 1;

				}
				else if (scr.globalGridActive)
				{
					// An end that is not attached to a prefab is moved onto the global grid
					// instead.
					ODOOOCQQCO.markersExt[1].position = ODCCDDOCQD.OCOQCCCCQO(scr, ODOOOCQQCO.markersExt[1].position, gridKPress);
				}

				// The drag state is reset so a following drag does not reuse this start and end.
				OQCOODCOCQElement = -1;
				OOQDDCQDQO = null;
				OOQDDCQDQOElement = -1;

				ODOOOCQQCO.doSurroundingSurfaces = true;
				ODOOOCQQCO.OCDQDDOCOO(false, false);
				// The finished road becomes the selected road with its last marker as the active
				// node, which OQODQDDOCD uses to aim its ray through that node.
				scr.OCCQDDCDOD = ODOOOCQQCO;
				scr.OQQCDOODQD = scr.OCCQDDCDOD.markersExt.Count - 1; //not really needed but for good measure

				scr.selectedObjects.Clear();
				ODQOOOQCDQ.AddRoadToSelected(ref scr.selectedObjects, scr.OCCQDDCDOD, scr.OQQCDOODQD, ref joinRoadsFlag, ref alignMarkersFlag);
				SetSerializedRoad(scr.OCCQDDCDOD, scr.OQQCDOODQD);

				// A positive road type index applies that type's side objects; otherwise side
				// object data is cleared. Every active side object is then processed for the road.
				int roadTypeIndex = ERRoadTypes.GetRoadTypeByID(scr.OCCQDDCDOD.baseScript.roadTypes, scr.OCCQDDCDOD.roadType);

				if (roadTypeIndex > 0)
				{
					ERRoadTypes.AssignSideObjects(scr, roadTypeIndex, scr.OCCQDDCDOD); //this means a predefined road type was used - so the data overrides the OQQDQQOCQO calculated sides - doing this here for fresh road creation!
				}
				else
				{
					OQOCQQDOOQ.ODCQDOCQQC(scr.QOQDQOOQDDQOOQ, ref scr.OCCQDDCDOD.soDataExt); //clear SO data in case we're reusing a node that was used on another road
				}

				for (int i = 0; i < scr.OCCQDDCDOD.soDataExt.Count; i++)
				{
					if (scr.OCCQDDCDOD.soDataExt[i].active)
					{
						OQOCQQDOOQ.OQQCOCQCOO(scr.OCCQDDCDOD, scr.OCCQDDCDOD.soDataExt[i].sideObject);
					}
				}

				//If it's not a custom prefab - find the similar junction roads if a road is created from a junction
				if (scr.OCCQDDCDOD.endPrefabScript == null)
				{
					// Without an end prefab, prefabs matching the new road are collected: dynamic
					// ones with mode 0 and custom ones with mode 1.
					OOOCODCQCCTmp = ODDQQCQQCOExt.GetMatchingPrefabs(scr.OCCQDDCDOD, OOOCODCQCC, ref dynamicPrefabsTmp, 0);
					OQQDOQCOCCTmp = ODDQQCQQCOExt.GetMatchingPrefabs(scr.OCCQDDCDOD, OQQDOQCOCC, ref customPrefabsTmp, 1);
				}

				ODOOOCQQCO = null; //So you can't change it later on
				bool  checkDup = false;
				
				// The road was added to roadScripts when it was created, so it is added here only
				// if missing.
				for (int i = 0; i < roadScripts.Count; i++)
				{
					if (roadScripts[i] == scr.OCCQDDCDOD)
					{
						checkDup = true;
						break;
					}
				}

				// Clearing OCCCQQQQCQ also turns off the snap branch of OQODQDDOCD until the flag
				// is set again.
				OCCCQQQQCQ = false;
				if (!checkDup) roadScripts.Add(scr.OCCQDDCDOD);
			}
		}
	}
}
