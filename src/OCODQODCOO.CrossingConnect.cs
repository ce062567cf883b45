/*
 * Scene-view editor logic that lets the user draw a new road out of a crossing prefab and snap its
 * far end onto another crossing element. OQCCCDQOOD runs over every entry in prefabScripts, draws
 * sphere markers for each prefab pivot and its connection elements, and ranks them by distance
 * from the mouse ray. From the winner it then reports a connection target through its ref
 * parameters, shows a move handle, or clears the target. OOQDOQOQCO, called with the cursor
 * position while dragging from a crossing element, creates a road object once the cursor is more
 * than 5 units from the element. It then keeps the road's second marker on the cursor or on the
 * snap target, and deletes the road again if the cursor comes back within 5 units. OQCCCCCDOD
 * commits that pending road ODOOQDDQQD: it links it to its start and optional end elements, makes
 * it the active road and clears the drag fields OQDODCQDOOElement, OCQOOOCDDQ and
 * OCQOOOCDDQElement that the other two methods read.
 */
using System;
using System.Collections.Generic;
using EasyRoads3Dv3;
using UnityEditor;
using UnityEngine;

namespace EasyRoads3Dv3Editor
{
	public partial class OCODQODCOO : Editor
    {
        /// <summary>
        /// distance holds the best ray distance found so far, and tmpScript with tmpElementFound
        /// hold the winner, where element -1 means the prefab pivot rather than a connection
        /// element. After the scan, exactly one of four branches runs on that winner: connect,
        /// hover, active-crossing handle, or reset of the three ref outputs to zero, null and -1.
        /// </summary>
        public static void OQCCCDQOOD(ERModularBase scr, ERCrossingPrefabs sourceCrossing, Vector3 pos, ref Vector3 OCCDCOODQD,
                                                    ref ERCrossingPrefabs OCQOOOCDDQ, ref int targetElement)
        {
            ERCrossingPrefabs tmpScript = null;
            int tmpElementFound = -1;
            Vector3 markerPosition = Vector3.zero;
            // Starting value far above any real ray distance, so the first marker inside
            // scr.markerDistance always becomes the initial winner.
            float distance = 100000f;
            // Pick radius for the hover branch; it keeps 5 unless an element wins, in which case
            // it is rescaled by that element's camera distance.
            float treshold = 5f;
            float dist = 0f;
            float markerDist = 0f;
            float camDist = 0f;
            float tmpDist = 0f;
            bool insertHandleCreated = false;
            float distScale = 0;
            bool draw = false;
            Vector3 tmpMarkerPos = Vector3.zero;
            Vector3 tmpVec3 = Vector3.zero;

            // ODCDOCDCCO is set again only when an insert handle is drawn this call, and
            // OCOCOQODDQ mirrors the winning distance, so both start each call cleared.
            ODCDOCDCCO = null;
            OCOCOQODDQ = 1000;

            Vector3 rayPos;
            Vector3 tmpPos = pos;
            Vector3 tmpRayStart = rayStart;
            Vector3 tmpRayEnd = rayEnd;
            // With an active road end (OCQQOOQCDQ is a marker index, -1 for none), the search
            // segment is rebuilt to pass through that marker with the mouse ray's direction, 5000
            // units each way. Targets are then ranked against the dragged road end instead of the
            // cursor.
            if (scr.OQODDCQDQQ != null && scr.OQODDCQDQQ.markersExt.Count > 0 && scr.OCQQOOQCDQ != -1)
            {
                tmpPos = scr.OQODDCQDQQ.markersExt[scr.OCQQOOQCDQ].position;
                Vector3 rayDir = (rayStart - rayEnd).normalized;
                tmpRayStart = tmpPos + rayDir * 5000f;
                tmpRayEnd = tmpPos + -rayDir * 5000f;
            }

            for (int i = 0; i < prefabScripts.Count; i++)
            {
                if (prefabScripts[i] != null)
                {
                    insertHandleCreated = false;
                    // dist is the distance from the pivot to the point ERNetworkTools.ODOOQOQOQQ
                    // returns for the search segment and that pivot.
                    rayPos = ERNetworkTools.ODOOQOQOQQ(tmpRayStart, tmpRayEnd, prefabScripts[i].transform.position);
                    dist = Vector3.Distance(rayPos, prefabScripts[i].transform.position);
                    // draw only affects element picking further down: elements of a prefab more
                    // than 200 units off the segment cannot win unless they hold the active road
                    // end.
                    if (dist > 200f)
                        draw = false;
                    else
                        draw = true;
                    // Prefabs farther than scr.markerDistance from the segment get no markers and
                    // cannot be picked at all.
                    if (dist < scr.markerDistance)
                    {
                        Handles.color = Color.yellow;
                        markerDist = Vector3.Distance(camPos, prefabScripts[i].transform.position);
                        // Pivot spheres shrink near the camera: at 15 units distScale is 0.65 +
                        // 0.35 * 0.5 = 0.825, from 30 units on it stays 1.
                        if (markerDist > 30f)
                            distScale = 1f;
                        else
                            distScale = 0.65f + 0.35f * (markerDist / 30f);

                        tmpDist = markerDist;

                        Handles.SphereCap(0, prefabScripts[i].transform.position, prefabScripts[i].transform.rotation, distScale * scr.markerScale);
                        // The insert-handle radius grows from 0.25 to 2 with camera distance; with
                        // the camera at half of markerDistance it is 0.25 + 1.75 * 0.5 = 1.125,
                        // and the segment must pass closer than that.
                        if (dist < 2f || scr.ODCDOCDCCOScript != null)
                        {
                            if (markerDist > scr.markerDistance)
                                markerDist = 2f;
                            else
                                markerDist = 0.25f + 1.75f * (markerDist / scr.markerDistance);

                            if (dist < markerDist)
                            {
                                // A prefab whose parent carries its own ERCrossingPrefabs gets no
                                // insert handle.
                                if (prefabScripts[i].transform.parent.GetComponent<ERCrossingPrefabs>() == null)
                                {
                                    insertHandleCreated = true;
                                    Vector3 position = prefabScripts[i].transform.position;
                                    Handles.color = Color.yellow;
                                    // Which handle appears follows the user's handle settings, and
                                    // neither appears once terrainDone is set; the position handle
                                    // is also suppressed while OCDDQOQOCO is set.
                                    if (scr.handleSelection == 1 && scr.positionHandleSelection == 0 && !scr.terrainDone)
                                    {
                                        markerDist = 0.5f + 5f * (markerDist / scr.markerDistance);
                                        position = Handles.FreeMoveHandle(position, Quaternion.identity, markerDist, Vector3.zero, Handles.RectangleCap);
                                    }
                                    else if (scr.handleSelection == 1 && scr.positionHandleSelection == 1 && !scr.terrainDone && !OCDDQOQOCO)
                                    {
                                        position = Handles.PositionHandle(position, Quaternion.identity);
                                    }

                                    ODCDOCDCCO = prefabScripts[i].gameObject;
                                }
                            }
                        }

                        // The pivot competes as a candidate with element -1, so a prefab can win
                        // even without a free element near the ray.
                        if (dist < distance)
                        {
                            tmpScript = prefabScripts[i];
                            tmpElementFound = -1;
                            OOOQOOCQCQPosition = markerPosition = prefabScripts[i].transform.position;
                            distance = OCOCOQODDQ = dist;
                        }

                        // Green marks an element the active road may join: the prefab must be a
                        // scene object, and shape match counts must be equal or either zero, or
                        // the road must have no crossing at both ends, or the prefab must be an
                        // I-connector. Without an active road every element is green.
                        for (int k = 0; k < prefabScripts[i].crossingElements.Count; k++)
                        {
                            if (scr.OQODDCQDQQ != null)
                            {
                                if (prefabScripts[i].isSceneObject && (scr.OQODDCQDQQ.roadShapeMatchCount == prefabScripts[i].crossingElements[k].roadShapeMatchCount || scr.OQODDCQDQQ.roadShapeMatchCount == 0 || prefabScripts[i].crossingElements[k].roadShapeMatchCount == 0 || (scr.OQODDCQDQQ.startPrefabScript == null && scr.OQODDCQDQQ.endPrefabScript == null || prefabScripts[i].isIConnector)))
                                    Handles.color = new Color(0.25f, 0.78f, 0.26f, 1f);
                                else
                                    Handles.color = Color.red;
                            }
                            else
                                Handles.color = new Color(0.25f, 0.78f, 0.26f, 1f);

                            tmpMarkerPos = prefabScripts[i].transform.TransformPoint(prefabScripts[i].crossingElements[k].tmpCenterPoint);

                            // A zero tmpCenterPoint counts as not set up, so such elements get
                            // neither a sphere nor a chance to be picked.
                            if (prefabScripts[i].crossingElements[k].connectedRoad == null && prefabScripts[i].crossingElements[k].tmpCenterPoint != Vector3.zero)
                            {
                                markerDist = Vector3.Distance(camPos, tmpMarkerPos);
                                if (markerDist > 30f)
                                    distScale = 0.75f;
                                else
                                    distScale = 0.20f + 0.55f * (markerDist / 30f);


                                Handles.SphereCap(0, tmpMarkerPos, prefabScripts[i].transform.rotation, distScale * scr.markerScale);
                            }

                            // Candidates are free elements of prefabs near the ray, plus the
                            // element whose connectedRoad is the active road and whose index
                            // equals OCQQOOQCDQ.
                            if ((draw && prefabScripts[i].crossingElements[k].connectedRoad == null || (prefabScripts[i].crossingElements[k].connectedRoad == scr.OQODDCQDQQ && k == scr.OCQQOOQCDQ)) && prefabScripts[i].crossingElements[k].tmpCenterPoint != Vector3.zero)
                            {
                                dist = Vector3.Distance(tmpMarkerPos, tmpPos);

                                // Elements are measured with the same segment metric as pivots, so
                                // both compete in one ranking in distance.
                                rayPos = ERNetworkTools.ODOOQOQOQQ(tmpRayStart, tmpRayEnd, tmpMarkerPos);
                                dist = Vector3.Distance(rayPos, tmpMarkerPos);

                                if (dist < distance)
                                {
                                    tmpScript = prefabScripts[i];
                                    tmpElementFound = k;
                                    OOOQOOCQCQPosition = markerPosition = tmpMarkerPos;
                                    distance = OCOCOQODDQ = dist;

                                    // Pick radius for a winning element grows with camera distance
                                    // from 0.5 to 3; at half of markerDistance it is 0.5 + 2.5 *
                                    // 0.5 = 1.75.
                                    if (markerDist > scr.markerDistance)
                                        treshold = 3f;
                                    else
                                        treshold = 0.5f + 2.5f * (markerDist / scr.markerDistance);
                                }
                            }

                            // Elements with rotationPriority also show their alignment point as a
                            // grey sphere of fixed relative size 0.5.
                            if (prefabScripts[i].crossingElements[k].rotationPriority)
                            {
                                Handles.color = new Color(0.75f, 0.8f, 0.81f, 1f);
                                tmpMarkerPos = prefabScripts[i].transform.TransformPoint(prefabScripts[i].crossingElements[k].alignmentHandleVec);
                                Handles.SphereCap(0, tmpMarkerPos, prefabScripts[i].transform.rotation, 0.5f * scr.markerScale);
                            }
                        }
                    }
                }
            }

            // Connect branch: the winner is an element within 3 units while OCDDQOQOCO is set, and
            // either a road end is active or a drag runs from a different crossing than the
            // winner.
            if (distance < 3f && OCDDQOQOCO && ((scr.OQODDCQDQQ != null && scr.OCQQOOQCDQ != -1) || (scr.OQDODCQDOOScript != null && scr.OQDODCQDOOScript != tmpScript)) && tmpElementFound != -1)
            {
                // Without an active road, the pending road drawn out of a crossing is tested
                // instead.
                ERModularRoad tmpRoad = scr.OQODDCQDQQ;
                if (tmpRoad == null)
                    tmpRoad = ODOOQDDQQD;
                // Same shape-match rule as the marker colours, and a closed track never connects.
                if (!tmpRoad.closedTrack && (tmpRoad.roadShapeMatchCount == tmpScript.crossingElements[tmpElementFound].roadShapeMatchCount || tmpRoad.roadShapeMatchCount == 0 || tmpScript.crossingElements[tmpElementFound].roadShapeMatchCount == 0 || (tmpRoad.startPrefabScript == null && tmpRoad.endPrefabScript == null || tmpScript.isIConnector)))
                {
                    Vector3 road;
                    // road is the marker next to the moving end: the second marker when marker 0
                    // is active, otherwise the second-to-last, which on a fresh two-marker road is
                    // marker 0.
                    if (scr.OCQQOOQCDQ == 0)
                        road = tmpRoad.markersExt[1].position;
                    else
                        road = tmpRoad.markersExt[tmpRoad.markersExt.Count - 2].position;

                    Vector3 newLeftIndent = tmpScript.transform.TransformPoint(tmpScript.crossingElements[tmpElementFound].leftIndentV3);
                    Vector3 newRightIndent = tmpScript.transform.TransformPoint(tmpScript.crossingElements[tmpElementFound].rightIndentV3);

                    // ERNetworkTools.ODQDOOOOOO decides from the element's right and left indent
                    // points in world space and the neighbouring marker whether the join is
                    // accepted. Only then are the outputs set and a translucent blue disc drawn.
                    if (ERNetworkTools.ODQDOOOOOO(newRightIndent, newLeftIndent, road))
                    {
                        Handles.color = new Color(0.35f, 0.5f, 0.9f, 0.35f);
                        Handles.DrawSolidDisc(markerPosition, Vector3.up, 2.5f);
                        OCCDCOODQD = markerPosition;
                        OCQOOOCDDQ = tmpScript;
                        targetElement = tmpElementFound;
                    }
                    else
                    {
                        // A rejected target shows a large red sphere and leaves the ref outputs as
                        // the caller passed them in.
                        Handles.color = Color.red;
                        Handles.SphereCap(0, markerPosition, tmpScript.transform.rotation, 1.5f * scr.markerScale);
                    }
                }
                else
                {
                    Handles.color = Color.red;
                    Handles.SphereCap(0, markerPosition, tmpScript.transform.rotation, 1.5f * scr.markerScale);
                }
            }
            else if (distance < treshold && scr.OQDODCQDOOScript == null && !scr.terrainDone && scr.OQODDCQDQQ == null)
            {
                Handles.color = Color.yellow;
                markerDist = Vector3.Distance(camPos, OOOQOOCQCQPosition);
                markerDist = 0.5f + 5f * (markerDist / scr.markerDistance);
                OOOQOOCQCQPosition = Handles.FreeMoveHandle(OOOQOOCQCQPosition, Quaternion.identity, markerDist, Vector3.zero, Handles.RectangleCap);
                OQDDCQDQDC = tmpScript;
                OQDDCQDQDCElement = tmpElementFound;
                OCDQQOCDDO = tmpElementFound;
            }
            else if (scr.OQDODCQDOOScript != null && scr.OQDODCQDOOScript == tmpScript && OQDODCQDOOElement != -1 && !scr.terrainDone)
            {
                // During a drag from the winning crossing, a handle is kept on the start element's
                // centre.
                rayPos = scr.OQDODCQDOOScript.transform.TransformPoint(scr.OQDODCQDOOScript.crossingElements[OQDODCQDOOElement].centerPoint);

                Handles.color = Color.yellow;
                markerDist = Vector3.Distance(camPos, rayPos);
                markerDist = 0.5f + 5f * (markerDist / scr.markerDistance);
                rayPos = Handles.FreeMoveHandle(rayPos, Quaternion.identity, markerDist, Vector3.zero, Handles.RectangleCap);
            }
            else
            {
                OCCDCOODQD = Vector3.zero;
                OCQOOOCDDQ = null;
                targetElement = -1;
            }
        }

        /// <summary>
        /// Expects baseScript.OQDODCQDOOScript to be set; pos is the cursor position in world
        /// space.
        /// </summary>
        public static void OOQDOQOQCO(Vector3 pos, ERModularBase baseScript, OCODQODCOO eScr)
        {
            // If the hover pass recorded no element (-1), the crossing's nodeWithinRange is used
            // instead.
            if (OCDQQOCDDO == -1 && baseScript.OQDODCQDOOScript.nodeWithinRange != -1)
                OCDQQOCDDO = baseScript.OQDODCQDOOScript.nodeWithinRange;

            // An index outside crossingElements clears OCDDQOQOCO and nothing else happens.
            if (OCDQQOCDDO < 0 || OCDQQOCDDO >= baseScript.OQDODCQDOOScript.crossingElements.Count)
            {
                OCDDQOQOCO = false;
            }
            else
            {
                Vector3 markerPos = baseScript.OQDODCQDOOScript.transform.TransformPoint(baseScript.OQDODCQDOOScript.crossingElements[OCDQQOCDDO].centerPoint);

                // An element more than 0.1 above the cursor lifts pos to its height, so the road
                // end never starts below it.
                if (markerPos.y - pos.y > 0.1)
                    pos.y = markerPos.y;

                // Creation runs only with no pending road and a known start element, and only past
                // a 5-unit dead zone, so a click or small drag creates nothing.
                if (ODOOQDDQQD == null && OQDODCQDOOElement != -1)
                {
                    if (Vector3.Distance(markerPos, pos) > 5f)
                    {
                        if (baseScript.OQDODCQDOOScript.crossingElements[OQDODCQDOOElement].connectedRoad == null)
                        {
                            // The ERProRoad asset must be loadable from a Resources folder; the
                            // copy is registered for undo.
                            GameObject tmpObj = (GameObject)Instantiate(Resources.Load("ERProRoad"));
                            Undo.RegisterCreatedObjectUndo(tmpObj, "Create New Road Object");

                            string tmpName = baseScript.GetNewRoadName(baseScript.OQDODCQDOOScript.crossingElements[OQDODCQDOOElement].roadType);
                            tmpObj.name = tmpName;

                            // An I-connector element without materials borrows them from its other
                            // element (1 when OQDODCQDOOElement is 0, else 0). They come from the
                            // element itself unless its connected road has roadType 0, in which
                            // case they come from that road.
                            if (baseScript.OQDODCQDOOScript.crossingElements[OCDQQOCDDO].roadMaterials == null)
                            {
                                if (baseScript.OQDODCQDOOScript.isIConnector)
                                {
                                    int tmpConnectingElement = 0;
                                    if (OQDODCQDOOElement == 0)
                                        tmpConnectingElement = 1;

                                    if (baseScript.OQDODCQDOOScript.crossingElements[tmpConnectingElement].connectedRoad == null || baseScript.OQDODCQDOOScript.crossingElements[tmpConnectingElement].connectedRoad.roadType != 0)
                                    {
                                        if (baseScript.OQDODCQDOOScript.crossingElements[tmpConnectingElement].roadMaterials != null)
                                        {
                                            List<Material> mats = new List<Material>(baseScript.OQDODCQDOOScript.crossingElements[tmpConnectingElement].roadMaterials);
                                            baseScript.OQDODCQDOOScript.crossingElements[OCDQQOCDDO].roadMaterials = mats.ToArray();
                                            baseScript.OQDODCQDOOScript.crossingElements[OCDQQOCDDO].roadMaterial = baseScript.OQDODCQDOOScript.crossingElements[tmpConnectingElement].roadMaterial;
                                        }
                                    }
                                    else
                                    {
                                        List<Material> mats = new List<Material>(baseScript.OQDODCQDOOScript.crossingElements[tmpConnectingElement].connectedRoad.roadMaterials);
                                        baseScript.OQDODCQDOOScript.crossingElements[OCDQQOCDDO].roadMaterials = mats.ToArray();
                                        baseScript.OQDODCQDOOScript.crossingElements[OCDQQOCDDO].roadMaterial = baseScript.OQDODCQDOOScript.crossingElements[tmpConnectingElement].connectedRoad.roadMaterial;
                                    }
                                }
                            }

                            tmpObj.AddComponent<MeshFilter>();
                            tmpObj.AddComponent<MeshRenderer>();

                            // Without element materials the renderer keeps whatever the ERProRoad
                            // prefab carries.
                            if (baseScript.OQDODCQDOOScript.crossingElements[OCDQQOCDDO].roadMaterials != null)
                            {
                                tmpObj.GetComponent<MeshRenderer>().sharedMaterials = baseScript.OQDODCQDOOScript.crossingElements[OCDQQOCDDO].roadMaterials;
                            }

                            tmpObj.GetComponent<MeshRenderer>().useLightProbes = baseScript.useLightProbes;
                            tmpObj.GetComponent<MeshRenderer>().castShadows = false;
                            tmpObj.AddComponent<MeshCollider>();
                            // The road sits at the origin under the crossing transform until
                            // OQCCCCCDOD reparents it under roadObjectsParent.
                            tmpObj.transform.position = Vector3.zero;
                            tmpObj.transform.parent = baseScript.OQDODCQDOOScript.transform;
                            ODOOQDDQQD = tmpObj.GetComponent<ERModularRoad>();

                            ODOOQDDQQD.roadType = baseScript.OQDODCQDOOScript.crossingElements[OCDQQOCDDO].roadType;
                            ODOOQDDQQD.roadName = tmpName;
                            ODOOQDDQQD.indent = baseScript.minIndent;
                            ODOOQDDQQD.surrounding = baseScript.minSurrounding;
                            ODOOQDDQQD.isCustomRoad = baseScript.OQDODCQDOOScript.isCustomPrefab;
                            tmpObj.GetComponent<MeshRenderer>().useLightProbes = baseScript.useLightProbes;
                            tmpObj.GetComponent<MeshRenderer>().castShadows = false;
                            ODOOQDDQQD.uvTiling = 1f;
                            ODOOQDDQQD.ODODODCDDQ(baseScript.OQDODCQDOOScript, OCDQQOCDDO, true, true);
                            // Marker 0 is the element centre and marker 1 the cursor; marker 1 is
                            // the one later moved and snapped.
                            ODOOQDDQQD.markersExt.Add(ERMarkerExt.CreateInstance(markerPos, ODOOQDDQQD, 0));
                            ODOOQDDQQD.markersExt.Add(ERMarkerExt.CreateInstance(pos, ODOOQDDQQD, 0));

                            eScr.SetSerializedRoad(ODOOQDDQQD, 1);

                            if (baseScript.OQDODCQDOOScript.crossingElements[OCDQQOCDDO].roadMaterials != null)
                            {
                                // The road receives a newly allocated array, so later edits to it
                                // do not change the element's array.
                                ODOOQDDQQD.roadMaterials = new Material[baseScript.OQDODCQDOOScript.crossingElements[OCDQQOCDDO].roadMaterials.Length];
                                Array.Copy(baseScript.OQDODCQDOOScript.crossingElements[OCDQQOCDDO].roadMaterials, ODOOQDDQQD.roadMaterials, baseScript.OQDODCQDOOScript.crossingElements[OCDQQOCDDO].roadMaterials.Length);
                            }

                            // roadTypeID is filled by GetTerrainDeformationByID and then indexes
                            // baseScript.roadTypes; it stays 0 for road type 0.
                            int roadTypeID = 0;
                            if (ODOOQDDQQD.roadType != 0)
                            {
                                ODOOQDDQQD.terrainDeformation = ERRoadTypes.GetTerrainDeformationByID(baseScript.roadTypes, ODOOQDDQQD.roadType, ref roadTypeID);
                                ODOOQDDQQD.faceDistance = baseScript.roadTypes[roadTypeID].faceDistance;
                                ODOOQDDQQD.uvTiling = baseScript.roadTypes[roadTypeID].uvTiling;
                                ODOOQDDQQD.uv4Type = baseScript.roadTypes[roadTypeID].uv4Type;
                                ODOOQDDQQD.detailDistance = baseScript.roadTypes[roadTypeID].detailDistance;
                                ODOOQDDQQD.planarUVs = baseScript.roadTypes[roadTypeID].planarUVs;
                                ODOOQDDQQD.angleTreshold = baseScript.roadTypes[roadTypeID].angleTreshold;

                                if (baseScript.roadTypes[roadTypeID].roadMaterial != null)
                                {
                                    ODOOQDDQQD.roadMaterial = baseScript.roadTypes[roadTypeID].roadMaterial;
                                }
                            }

                            // For I-connectors the road type comes from ERIConnector (roadType1ID
                            // for element 0, otherwise roadType2ID), falling back to the road on
                            // the other element. UpdateRoadTypeByRoad is given roadTypeID + 1.
                            if (baseScript.OQDODCQDOOScript.isIConnector)
                            {
                                int tmpConnectingElement = 0;
                                if (OQDODCQDOOElement == 0)
                                    tmpConnectingElement = 1;

                                double tmpRoadType = 0;
                                if (baseScript.OQDODCQDOOScript.GetComponent<ERIConnector>())
                                {
                                    if (OQDODCQDOOElement == 0)
                                        tmpRoadType = baseScript.OQDODCQDOOScript.GetComponent<ERIConnector>().roadType1ID;
                                    else
                                        tmpRoadType = baseScript.OQDODCQDOOScript.GetComponent<ERIConnector>().roadType2ID;
                                }

                                if (tmpRoadType == 0 && baseScript.OQDODCQDOOScript.crossingElements[tmpConnectingElement].connectedRoad != null)
                                {
                                    tmpRoadType = baseScript.OQDODCQDOOScript.crossingElements[tmpConnectingElement].connectedRoad.roadType;
                                }

                                if (tmpRoadType != 0)
                                {
                                    ODOOQDDQQD.terrainDeformation = ERRoadTypes.GetTerrainDeformationByID(baseScript.roadTypes, tmpRoadType, ref roadTypeID);
                                    ERRoadTools.UpdateRoadTypeByRoad(baseScript, ODOOQDDQQD, roadTypeID + 1, null);
                                }
                            }

                            ODOOQDDQQD.QDDDQODQQDQDQQD = true;
                            // A known road type assigns its side objects; otherwise a road that is
                            // not a side object gets terrain deformation and its side objects are
                            // reset.
                            if (ERRoadTypes.GetRoadTypeByID(baseScript.roadTypes, ODOOQDDQQD.roadType) != 0)
                            {
                                ERRoadTypes.AssignSideObjects(baseScript, roadTypeID + 1, ODOOQDDQQD);
                            }
                            else
                            {
                                if (!ODOOQDDQQD.isSideObject)
                                    ODOOQDDQQD.terrainDeformation = true;

                                EREditorUtility.ResetSideObjectsOnRoad(baseScript, ODOOQDDQQD);
                            }

                            ODOOQDDQQD.UpdateRoad(false, false);

                            // The new road joins roadScripts and becomes the only selection, at
                            // marker 1.
                            roadScripts.Add(ODOOQDDQQD);

                            baseScript.enableShapeNodeHandles = false;
                            baseScript.selectedObjects.Clear();
                            EREditorUtility.AddRoadToSelected(ref baseScript.selectedObjects, ODOOQDDQQD, 1, ref joinRoadsFlag, ref alignMarkersFlag);
                        }
                    }
                }
                else if (ODOOQDDQQD)
                {
                    if (OQDODCQDOOElement == -1)
                    {
                        baseScript.OQDODCQDOOScript = null;
                        Debug.Log("This is a bug mentioned on the troubleshooting page in the manual: please check the green handles of the crossing object");
                    }
                    else
                    {
                        markerPos = baseScript.OQDODCQDOOScript.transform.TransformPoint(baseScript.OQDODCQDOOScript.crossingElements[OQDODCQDOOElement].centerPoint);
                    }

                    // Coming back within 5 units of the start element destroys the pending road at
                    // once.
                    if (Vector3.Distance(markerPos, pos) < 5f)
                    {
                        DestroyImmediate(ODOOQDDQQD.gameObject);
                        ODOOQDDQQD = null;
                    }
                    else if (pos != ODOOQDDQQD.markersExt[1].position)
                    {
                        if (OCQOOOCDDQ != null)
                        {
                            pos = OCQOOOCDDQ.transform.TransformPoint(OCQOOOCDDQ.crossingElements[OCQOOOCDDQElement].centerPoint);
                        }

                        ODOOQDDQQD.markersExt[1].position = pos;
                        ODOOQDDQQD.UpdateRoad(false, false);
                    }
                }
            }
        }

        /// <summary>
        /// Commits the pending road ODOOQDDQQD, which must be non-null, with scr.OQDODCQDOOScript
        /// and OQDODCQDOOElement describing its start. If a road is already active it only drops
        /// the pending reference.
        /// </summary>
        public void OQCCCCCDOD()
        {
            if (scr.OQODDCQDQQ != null)
            {
                ODOOQDDQQD = null;
                Debug.Log("This is not right, what triggered this?");
            }
            else
            {
                // Start links are set both ways: the road stores the crossing and segment, and the
                // element stores the road with connectedMarker 0.
                ODOOQDDQQD.transform.parent = scr.roadObjectsParent;
                ODOOQDDQQD.startPrefabScript = scr.OQDODCQDOOScript;
                ODOOQDDQQD.startConnectionSegment = OQDODCQDOOElement;
                scr.OQDODCQDOOScript.crossingElements[ODOOQDDQQD.startConnectionSegment].connectedRoad = ODOOQDDQQD;
                scr.OQDODCQDOOScript.crossingElements[ODOOQDDQQD.startConnectionSegment].connectedMarker = 0;

                // An end target links marker 1 the same way; without one, and with the global grid
                // on, marker 1 is snapped through ERGridUtility.OCDCQCDCOO.
                if (OCQOOOCDDQ != null)
                {
                    ODOOQDDQQD.endPrefabScript = OCQOOOCDDQ;
                    ODOOQDDQQD.endConnectionSegment = OCQOOOCDDQElement;
                    OCQOOOCDDQ.crossingElements[ODOOQDDQQD.endConnectionSegment].connectedRoad = ODOOQDDQQD;
                    OCQOOOCDDQ.crossingElements[ODOOQDDQQD.endConnectionSegment].connectedMarker = 1;

                }
                else if (scr.globalGridActive)
                {
                    Vector3 tmpP = ODOOQDDQQD.markersExt[1].position;
                    ODOOQDDQQD.markersExt[1].position = ERGridUtility.OCDCQCDCOO(scr, ODOOQDDQQD.markersExt[1].position, gridKPress);
                }

                // Drag state is cleared so the next hover and drag pass starts without a start
                // element or target.
                OQDODCQDOOElement = -1;
                OCQOOOCDDQ = null;
                OCQOOOCDDQElement = -1;

                ODOOQDDQQD.doSurroundingSurfaces = true;
                ODOOQDDQQD.UpdateRoad(false, false);

                // The road becomes active with its last marker as the active end, so OQCCCDQOOD
                // rebuilds its search segment through that marker.
                scr.OQODDCQDQQ = ODOOQDDQQD;
                scr.OCQQOOQCDQ = scr.OQODDCQDQQ.markersExt.Count - 1;

                scr.selectedObjects.Clear();
                EREditorUtility.AddRoadToSelected(ref scr.selectedObjects, scr.OQODDCQDQQ, scr.OCQQOOQCDQ, ref joinRoadsFlag, ref alignMarkersFlag);

                SetSerializedRoad(scr.OQODDCQDQQ, scr.OCQQOOQCDQ);

                // A known road type assigns its side objects; otherwise OQCOQCCCCQ fills soDataExt
                // from scr.QOQDQOOQDDQOOQ, and each active entry is then built.
                int tmpRoadType = ERRoadTypes.GetRoadTypeByID(scr.OQODDCQDQQ.baseScript.roadTypes, scr.OQODDCQDQQ.roadType);
                if (tmpRoadType > 0)
                {
                    ERRoadTypes.AssignSideObjects(scr, tmpRoadType, scr.OQODDCQDQQ);
                }
                else
                {
                    ERSideObjectBuilder.OQCOQCCCCQ(scr.QOQDQOOQDDQOOQ, ref scr.OQODDCQDQQ.soDataExt);
                }

                for (int i = 0; i < scr.OQODDCQDQQ.soDataExt.Count; i++)
                {
                    if (scr.OQODDCQDQQ.soDataExt[i].active)
                    {
                        ERSideObjectBuilder.OQDQQQQCCC(scr.OQODDCQDQQ, scr.OQODDCQDQQ.soDataExt[i].sideObject);
                    }
                }

                // With an open far end, the dynamic (mode 0) and custom (mode 1) prefab lists are
                // refreshed against the new road.
                if (scr.OQODDCQDQQ.endPrefabScript == null)
                {
                    dynamicPrefabNamesTmp = ERNetworkToolsExt.GetMatchingPrefabs(scr.OQODDCQDQQ, dynamicPrefabNames, ref dynamicPrefabsTmp, 0);
                    customPrefabNamesTmp = ERNetworkToolsExt.GetMatchingPrefabs(scr.OQODDCQDQQ, customPrefabNames, ref customPrefabsTmp, 1);
                }

                // Clearing the pending reference lets OOQDOQOQCO create a fresh road on the next
                // drag.
                ODOOQDDQQD = null;
            }
        }
    }
}
