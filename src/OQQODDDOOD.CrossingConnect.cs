using UnityEngine;
using System;
using System.Collections.Generic;
using EasyRoads3Dv3;

#if UNITY_EDITOR
using UnityEditor;

namespace EasyRoads3Dv3Editor
{
    #pragma warning disable 0219
	public partial class OQQODDDOOD : Editor
	{
        public static void OQOCQCQDOC(ERModularBase scr, ERCrossingPrefabs sourceCrossing, Vector3 pos, ref Vector3 OOCCDDCOQO, ref ERCrossingPrefabs ODQDDQDCCC, ref int targetElement)
        {
            ERCrossingPrefabs closestCrossing = null;
            int targetElement2 = -1;

            Vector3 closestPosition = Vector3.zero;
            float distance = 100000f;
            float markerDistance = 5f;
           
            float distance2 = 0; 
            float distance3 = 0; 

            float markScale = 0;

            bool rangeFound = false;

            Vector3 cNodeV3 = Vector3.zero;
            Vector3 prefPos = Vector3.zero;

            ODDDDDOCCD = null;
            OODOQCQOOO = 1000;

            int i, j;
            Vector3 pnt;
            Vector3 position = pos;

            Vector3 rS = rayStart;
            Vector3 rE = rayEnd;

            if (scr.OCQDDODOQO != null)
            {
                if (scr.OCQDDODOQO.markersExt.Count > 0)
                {
                    if (scr.OCCDCQCOQC != -1)
                    {
                        position = scr.OCQDDODOQO.markersExt[scr.OCCDCQCOQC].position;

                        Vector3 direction = (rayStart - rayEnd).normalized;

                        rS = position + (direction * 5000);
                        rE = position + (-direction * 5000);
                    }
                }
            }

#region FIND RELEVANT ROAD CROSSING

            for (i = 0; i < prefabScripts.Count; i++)
            {
                if (prefabScripts[i] != null)
                {
                    pnt = OQQCQCOCOQ.OCCQDCDQCD(rS, rE, prefabScripts[i].transform.position);

                    distance3 = Vector3.Distance(pnt, prefabScripts[i].transform.position);

                    if (distance3 > 200)
                        rangeFound = false;
                    else
                        rangeFound = true;

                    if (distance3 < scr.markerDistance)
                    {
                        Handles.color = Color.yellow;

                        distance2 = Vector3.Distance(camPos, prefabScripts[i].transform.position);

                        if (distance2 > 30)
                            markScale = 1;
                        else
                            markScale = 0.65f + 0.35f * (distance2 / 30);

                        Handles.SphereCap(0, prefabScripts[i].transform.position, prefabScripts[i].transform.rotation, markScale * scr.markerScale);

                        if (distance3 < 2 || scr.ODDDDDOCCDScript != null)
                        {
                            if (distance2 > scr.markerDistance)
                                distance2 = 2f;
                            else
                                distance2 = 0.25f + 1.75f * (distance2 / scr.markerDistance);

                            if (distance3 < distance2)
                            {
                                if (prefabScripts[i].transform.parent.GetComponent<ERCrossingPrefabs>() == null)
                                {
                                    prefPos = prefabScripts[i].transform.position;

                                    Handles.color = Color.yellow;

                                    if (scr.handleSelection == 1 && scr.positionHandleSelection == 0)
                                    {
                                        if (!scr.terrainDone)
                                        {
                                            distance2 = 0.5f + 5f * (distance2 / scr.markerDistance);

                                            prefPos = Handles.FreeMoveHandle(prefPos, Quaternion.identity, distance2, Vector3.zero, Handles.RectangleCap);
                                        }
                                    }
                                    else if (scr.handleSelection == 1 && scr.positionHandleSelection == 1)
                                    {
                                        if (!scr.terrainDone)
                                            prefPos = Handles.PositionHandle(prefPos, Quaternion.identity);
                                    }

                                    ODDDDDOCCD = prefabScripts[i].gameObject;
                                }
                            }
                        }

                        if (distance3 < distance)
                        {
                            closestCrossing = prefabScripts[i];
                            targetElement2 = -1;

                            OCDDQOCQDDPosition = closestPosition = prefabScripts[i].transform.position;

                            distance = OODOQCQOOO = distance3;
                        }

                        for (j = 0; j < prefabScripts[i].crossingElements.Count; j++)
                        {    // SHOW ALL CONNECTORS
                            if (scr.OCQDDODOQO != null)
                            {
                                if (prefabScripts[i].isSceneObject)
                                {
                                    if (scr.OCQDDODOQO.roadShapeMatchCount == prefabScripts[i].crossingElements[j].roadShapeMatchCount
                                        || scr.OCQDDODOQO.roadShapeMatchCount == 0
                                        || prefabScripts[i].crossingElements[j].roadShapeMatchCount == 0
                                        || (scr.OCQDDODOQO.startPrefabScript == null && scr.OCQDDODOQO.endPrefabScript == null)
                                        || prefabScripts[i].isIConnector)
                                        Handles.color = new Color(0.25f, 0.78f, 0.26f, 1);

                                    else
                                        Handles.color = Color.red;
                                }
                                else
                                {
                                    Handles.color = Color.red;
                                }
                            }
                            else
                            {
                                Handles.color = new Color(0.25f, 0.78f, 0.26f, 1);
                            }

                            cNodeV3 = prefabScripts[i].transform.TransformPoint(prefabScripts[i].crossingElements[j].tmpCenterPoint);

                            if (prefabScripts[i].crossingElements[j].connectedRoad == null && prefabScripts[i].crossingElements[j].tmpCenterPoint != Vector3.zero)
                            {
                                distance2 = Vector3.Distance(camPos, cNodeV3);

                                if (distance2 > 30)
                                    markScale = 0.75f;
                                else
                                    markScale = 0.2f + 0.55f * (distance2 / 30);

                                Handles.SphereCap(0, cNodeV3, prefabScripts[i].transform.rotation, markScale * scr.markerScale);
                            }

                            if ((rangeFound && prefabScripts[i].crossingElements[j].connectedRoad == null ||
                                prefabScripts[i].crossingElements[j].connectedRoad == scr.OCQDDODOQO && j == scr.OCCDCQCOQC) &&
                                prefabScripts[i].crossingElements[j].tmpCenterPoint != Vector3.zero)
                            {    // DRAW MOVE HANDLE FOR ALL
                                pnt = OQQCQCOCOQ.OCCQDCDQCD(rS, rE, cNodeV3);
                                distance3 = Vector3.Distance(pnt, cNodeV3);

                                if (distance3 < distance)
                                {
                                    closestCrossing = prefabScripts[i];
                                    targetElement2 = j;

                                    OCDDQOCQDDPosition = closestPosition = cNodeV3;

                                    distance = OODOQCQOOO = distance3;

                                    if (distance2 > scr.markerDistance)
                                        markerDistance = 3f;
                                    else
                                        markerDistance = 0.5f + 2.5f * (distance2 / scr.markerDistance);
                                }
                            }

                            if (prefabScripts[i].crossingElements[j].rotationPriority)
                            {    // DRAW ROTATION PRIORITY HANDLES
                                Handles.color = new Color(0.75f, 0.8f, 0.81f, 1);

                                cNodeV3 = prefabScripts[i].transform.TransformPoint(prefabScripts[i].crossingElements[j].alignmentHandleVec);

                                Handles.SphereCap(0, cNodeV3, prefabScripts[i].transform.rotation, 0.5f * scr.markerScale);
                            }
                        }
                    }
                }
            }

#endregion

            ERModularRoad roadForTest;
            Vector3 firstMarker;
            Vector3 indentStart;
            Vector3 indentEnd;

            if (distance < 3 && OQOOCDCDCO
                && (scr.OCQDDODOQO != null && scr.OCCDCQCOQC != -1 || scr.OQCQDCCDQCScript != null && scr.OQCQDCCDQCScript != closestCrossing)
                && targetElement2 != -1)
            {    // DETERMINE TARGET ROAD ORIENTATION

                roadForTest = scr.OCQDDODOQO;

                if (roadForTest == null)
                    roadForTest = OOQOCCQDDQ;

                if (!roadForTest.closedTrack)
                {
                    if (roadForTest.roadShapeMatchCount == closestCrossing.crossingElements[targetElement2].roadShapeMatchCount 
                        || roadForTest.roadShapeMatchCount == 0
                        || closestCrossing.crossingElements[targetElement2].roadShapeMatchCount == 0
                        || (roadForTest.startPrefabScript == null && roadForTest.endPrefabScript == null)
                        || closestCrossing.isIConnector)
                    {
                        if (scr.OCCDCQCOQC == 0)
                            firstMarker = roadForTest.markersExt[1].position;
                        else
                            firstMarker = roadForTest.markersExt[roadForTest.markersExt.Count - 2].position;

                        indentStart = closestCrossing.transform.TransformPoint(closestCrossing.crossingElements[targetElement2].leftIndentV3);
                        indentEnd = closestCrossing.transform.TransformPoint(closestCrossing.crossingElements[targetElement2].rightIndentV3);

                        if (OQQCQCOCOQ.OOOCQQQQCD(indentEnd, indentStart, firstMarker))
                        {
                            Handles.color = new Color(0.35f, 0.5f, 0.9f, 0.35f);
                            Handles.DrawSolidDisc(closestPosition, Vector3.up, 2.5f);

                            OOCCDDCOQO = closestPosition;
                            ODQDDQDCCC = closestCrossing;
                            targetElement = targetElement2;
                        }
                        else
                        {
                            Handles.color = Color.red;
                            Handles.SphereCap(0, closestPosition, closestCrossing.transform.rotation, 1.5f * scr.markerScale);                                    
                        }
                    }
                    else
                    {
                        Handles.color = Color.red;
                        Handles.SphereCap(0, closestPosition, closestCrossing.transform.rotation, 1.5f * scr.markerScale);
                    }
                }
                else
                {
                    Handles.color = Color.red;
                    Handles.SphereCap(0, closestPosition, closestCrossing.transform.rotation, 1.5f * scr.markerScale);
                }
            }
            else if (distance < markerDistance && scr.OQCQDCCDQCScript == null && !scr.terrainDone)
            {
                Handles.color = Color.yellow;

                distance2 = Vector3.Distance(camPos, OCDDQOCQDDPosition);

                distance2 = 0.5f + 5f * (distance2 / scr.markerDistance);

                OCDDQOCQDDPosition = Handles.FreeMoveHandle(OCDDQOCQDDPosition, Quaternion.identity, distance2, Vector3.zero, Handles.RectangleCap);

                OOCOQCCODC = closestCrossing;
                OOCOQCCODCElement = targetElement2;

                ODDOQOCOCD = targetElement2;
            }
            else if (scr.OQCQDCCDQCScript != null && scr.OQCQDCCDQCScript == closestCrossing && OQCQDCCDQCElement != -1 && !scr.terrainDone)
            {
                prefPos = scr.OQCQDCCDQCScript.transform.TransformPoint(scr.OQCQDCCDQCScript.crossingElements[OQCQDCCDQCElement].centerPoint);

                Handles.color = Color.yellow;

                distance2 = Vector3.Distance(camPos, prefPos);

                distance2 = 0.5f + 5f * (distance2 / scr.markerDistance);

                prefPos = Handles.FreeMoveHandle(prefPos, Quaternion.identity, distance2, Vector3.zero, Handles.RectangleCap);
            }
            else
            {
                OOCCDDCOQO = Vector3.zero;
                ODQDDQDCCC = null;
                targetElement = -1;
            }
        }

        public static void ODQDCCCDOC(Vector3 pos, ERModularBase baseScript, OQQODDDOOD eScr)
        {
            if (ODDOQOCOCD == -1 && baseScript.OQCQDCCDQCScript.nodeWithinRange != -1)
                ODDOQOCOCD = baseScript.OQCQDCCDQCScript.nodeWithinRange;

            if (ODDOQOCOCD >= 0 && ODDOQOCOCD < baseScript.OQCQDCCDQCScript.crossingElements.Count)
            {
                Vector3 shapeEnd = baseScript.OQCQDCCDQCScript.transform.TransformPoint(baseScript.OQCQDCCDQCScript.crossingElements[ODDOQOCOCD].centerPoint);

                if (shapeEnd.y - pos.y > 0.1)
                    pos.y = shapeEnd.y;

                if (OOQOCCQDDQ == null)
                {
                    if (OQCQDCCDQCElement != -1)
                    {
                        if (Vector3.Distance(shapeEnd, pos) > 5f)
                        {
                            if (baseScript.OQCQDCCDQCScript.crossingElements[OQCQDCCDQCElement].connectedRoad == null)
                            {
                                GameObject newSplitRoad = (GameObject)Instantiate(Resources.Load("ERProRoad"));
                                Undo.RegisterCreatedObjectUndo(newSplitRoad, "Create New Road Object");

                                String roadName = baseScript.GetNewRoadName(baseScript.OQCQDCCDQCScript.crossingElements[OQCQDCCDQCElement].roadType);

                                newSplitRoad.name = roadName;

                                int roadTypeIndex;
                                List<Material> matList;

                                if (baseScript.OQCQDCCDQCScript.crossingElements[ODDOQOCOCD].roadMaterials == null)
                                {
                                    if (baseScript.OQCQDCCDQCScript.isIConnector)
                                    {
                                        roadTypeIndex = 0;

                                        if (OQCQDCCDQCElement == 0)
                                            roadTypeIndex = 1;

                                        if (baseScript.OQCQDCCDQCScript.crossingElements[roadTypeIndex].connectedRoad == null || baseScript.OQCQDCCDQCScript.crossingElements[roadTypeIndex].connectedRoad.roadType != 0)
                                        {
                                            if (baseScript.OQCQDCCDQCScript.crossingElements[roadTypeIndex].roadMaterials != null)
                                            {
                                                matList = new List<Material>(baseScript.OQCQDCCDQCScript.crossingElements[roadTypeIndex].roadMaterials);

                                                baseScript.OQCQDCCDQCScript.crossingElements[ODDOQOCOCD].roadMaterials = matList.ToArray();
                                                baseScript.OQCQDCCDQCScript.crossingElements[ODDOQOCOCD].roadMaterial = baseScript.OQCQDCCDQCScript.crossingElements[roadTypeIndex].roadMaterial;
                                            }
                                        }
                                        else
                                        {
                                            matList = new List<Material>(baseScript.OQCQDCCDQCScript.crossingElements[roadTypeIndex].connectedRoad.roadMaterials);

                                            baseScript.OQCQDCCDQCScript.crossingElements[ODDOQOCOCD].roadMaterials = matList.ToArray();
                                            baseScript.OQCQDCCDQCScript.crossingElements[ODDOQOCOCD].roadMaterial = baseScript.OQCQDCCDQCScript.crossingElements[roadTypeIndex].connectedRoad.roadMaterial;
                                        }
                                    }
                                }

                                newSplitRoad.AddComponent<MeshFilter>();
                                newSplitRoad.AddComponent<MeshRenderer>();

                                if (baseScript.OQCQDCCDQCScript.crossingElements[ODDOQOCOCD].roadMaterials != null)
                                {
                                    newSplitRoad.GetComponent<MeshRenderer>().sharedMaterials = baseScript.OQCQDCCDQCScript.crossingElements[ODDOQOCOCD].roadMaterials;
                                }

                                newSplitRoad.GetComponent<MeshRenderer>().useLightProbes = baseScript.useLightProbes;                                
                                newSplitRoad.GetComponent<MeshRenderer>().castShadows = false;

                                newSplitRoad.AddComponent<MeshCollider>();

                                newSplitRoad.transform.position = Vector3.zero;
                                newSplitRoad.transform.parent = baseScript.OQCQDCCDQCScript.transform;

                                OOQOCCQDDQ = newSplitRoad.GetComponent<ERModularRoad>();

                                OOQOCCQDDQ.roadType = baseScript.OQCQDCCDQCScript.crossingElements[ODDOQOCOCD].roadType;
                                OOQOCCQDDQ.roadName = roadName;

                                OOQOCCQDDQ.indent = baseScript.minIndent;
                                OOQOCCQDDQ.surrounding = baseScript.minSurrounding;
                                OOQOCCQDDQ.isCustomRoad = baseScript.OQCQDCCDQCScript.isCustomPrefab;

                                newSplitRoad.GetComponent<MeshRenderer>().useLightProbes = baseScript.useLightProbes;
                                newSplitRoad.GetComponent<MeshRenderer>().castShadows = false;

                                OOQOCCQDDQ.uvTiling = 1;

                                OOQOCCQDDQ.OCDCCDCODC(baseScript.OQCQDCCDQCScript, ODDOQOCOCD, true, true);

                                OOQOCCQDDQ.markersExt.Add(ERMarkerExt.CreateInstance(shapeEnd, OOQOCCQDDQ, 0));
                                OOQOCCQDDQ.markersExt.Add(ERMarkerExt.CreateInstance(pos, OOQOCCQDDQ, 0));

                                eScr.SetSerializedRoad(OOQOCCQDDQ, 1);

                                if (baseScript.OQCQDCCDQCScript.crossingElements[ODDOQOCOCD].roadMaterials != null)
                                {
                                    OOQOCCQDDQ.roadMaterials = new Material[baseScript.OQCQDCCDQCScript.crossingElements[ODDOQOCOCD].roadMaterials.Length];

                                    Array.Copy(baseScript.OQCQDCCDQCScript.crossingElements[ODDOQOCOCD].roadMaterials, OOQOCCQDDQ.roadMaterials, baseScript.OQCQDCCDQCScript.crossingElements[ODDOQOCOCD].roadMaterials.Length);
                                }

                                int roadTypesIndex = 0; 

                                bool hasRoadType = OOQOCCQDDQ.roadType != 0;

                                if (OOQOCCQDDQ.roadType != 0)
                                {
                                    OOQOCCQDDQ.terrainDeformation = ERRoadTypes.GetTerrainDeformationByID(baseScript.roadTypes, OOQOCCQDDQ.roadType, ref roadTypesIndex);
                                    OOQOCCQDDQ.faceDistance = baseScript.roadTypes[roadTypesIndex].faceDistance;
                                    OOQOCCQDDQ.uvTiling = baseScript.roadTypes[roadTypesIndex].uvTiling;
                                    OOQOCCQDDQ.uv4Type = baseScript.roadTypes[roadTypesIndex].uv4Type;
                                    OOQOCCQDDQ.detailDistance = baseScript.roadTypes[roadTypesIndex].detailDistance;
                                    OOQOCCQDDQ.planarUVs = baseScript.roadTypes[roadTypesIndex].planarUVs;
                                    OOQOCCQDDQ.angleTreshold = baseScript.roadTypes[roadTypesIndex].angleTreshold;

                                    if (baseScript.roadTypes[roadTypesIndex].roadMaterial != null)
                                    {
                                        OOQOCCQDDQ.roadMaterial = baseScript.roadTypes[roadTypesIndex].roadMaterial;
                                    }
                                }

                                if (baseScript.OQCQDCCDQCScript.isIConnector)
                                {
                                    roadTypeIndex = 0;

                                    if (OQCQDCCDQCElement == 0)
                                        roadTypeIndex = 1;
                                    
                                    double thisRoadsTypeID = 0;

                                    if ((bool)baseScript.OQCQDCCDQCScript.GetComponent<ERIConnector>())
                                    {
                                        if (OQCQDCCDQCElement == 0)
                                            thisRoadsTypeID = baseScript.OQCQDCCDQCScript.GetComponent<ERIConnector>().roadType1ID;
                                        else
                                            thisRoadsTypeID = baseScript.OQCQDCCDQCScript.GetComponent<ERIConnector>().roadType2ID;
                                    }

                                    if (thisRoadsTypeID == 0 && baseScript.OQCQDCCDQCScript.crossingElements[roadTypeIndex].connectedRoad != null)
                                    {
                                        thisRoadsTypeID = baseScript.OQCQDCCDQCScript.crossingElements[roadTypeIndex].connectedRoad.roadType;
                                    }

                                    if (thisRoadsTypeID != 0)
                                    {
                                        OOQOCCQDDQ.terrainDeformation = ERRoadTypes.GetTerrainDeformationByID(baseScript.roadTypes, thisRoadsTypeID, ref roadTypesIndex);
                                        hasRoadType = true;

                                        OCCCCDCOOQ.UpdateRoadTypeByRoad(baseScript, OOQOCCQDDQ, roadTypesIndex + 1);
                                    }
                                }

                                OOQOCCQDDQ.QDDDQODQQDQDQQD = true;

                                if (hasRoadType)
                                {
                                    ERRoadTypes.AssignSideObjects(baseScript, roadTypesIndex + 1, OOQOCCQDDQ);
                                }
                                else
                                {
                                    if (!OOQOCCQDDQ.isSideObject)
                                        OOQOCCQDDQ.terrainDeformation = true;

                                    OCQQOCDCQQ.ResetSideObjectsOnRoad(baseScript, OOQOCCQDDQ);
                                }

                                OOQOCCQDDQ.ODDCCOOQQD(false);

                                roadScripts.Add(OOQOCCQDDQ);

                                baseScript.enableShapeNodeHandles = false;

                                baseScript.selectedObjects.Clear();
                                OCQQOCDCQQ.AddRoadToSelected(ref baseScript.selectedObjects, OOQOCCQDDQ, 1, ref joinRoadsFlag, ref alignMarkersFlag);
                            }
                        }
                    }
                }
                else
                {

                    if (OOQOCCQDDQ)
                    {  // REMOVE CONNECTING ROAD WHEN NOT NEEDED  
                        if (OQCQDCCDQCElement == -1)
                        {
                            baseScript.OQCQDCCDQCScript = null;
                            Debug.Log("This is a bug mentioned on the troubleshooting page in the manual: please check the green handles of the crossing object");
                        }
                        else
                        {
                            shapeEnd = baseScript.OQCQDCCDQCScript.transform.TransformPoint(baseScript.OQCQDCCDQCScript.crossingElements[OQCQDCCDQCElement].centerPoint);
                        }

                        if (Vector3.Distance(shapeEnd, pos) < 5f)
                        {
                            DestroyImmediate(OOQOCCQDDQ.gameObject);
                            OOQOCCQDDQ = null;
                        }
                        else
                        {
                            if (pos != OOQOCCQDDQ.markersExt[1].position)
                            {
                                if (ODQDDQDCCC != null)
                                {
                                    pos = ODQDDQDCCC.transform.TransformPoint(ODQDDQDCCC.crossingElements[ODQDDQDCCCElement].centerPoint);
                                }

                                OOQOCCQDDQ.markersExt[1].position = pos;
                                OOQOCCQDDQ.ODDCCOOQQD(false);
                            }
                        }
                    }
                }
            }
            else
            {
                OQOOCDCDCO = false;
            }
        }

        public void OOQOODOQQQ()
        {
            if (scr.OCQDDODOQO != null)
            {
                OOQOCCQDDQ = null;
                Debug.Log("This is not right, what triggered this?");
            }
            else
            {
                OOQOCCQDDQ.transform.parent = scr.roadObjectsParent;

                OOQOCCQDDQ.startPrefabScript = scr.OQCQDCCDQCScript;
                OOQOCCQDDQ.startConnectionSegment = OQCQDCCDQCElement;

                scr.OQCQDCCDQCScript.crossingElements[OOQOCCQDDQ.startConnectionSegment].connectedRoad = OOQOCCQDDQ;
                scr.OQCQDCCDQCScript.crossingElements[OOQOCCQDDQ.startConnectionSegment].connectedMarker = 0;

                if (ODQDDQDCCC != null)
                {
                    OOQOCCQDDQ.endPrefabScript = ODQDDQDCCC;
                    OOQOCCQDDQ.endConnectionSegment = ODQDDQDCCCElement;

                    ODQDDQDCCC.crossingElements[OOQOCCQDDQ.endConnectionSegment].connectedRoad = OOQOCCQDDQ;
                    ODQDDQDCCC.crossingElements[OOQOCCQDDQ.endConnectionSegment].connectedMarker = 1;
                }
                else
                {
                    if (scr.globalGridActive)
                    {
                        OOQOCCQDDQ.markersExt[1].position = OOOQODDQOQ.OQOOOQQCCD(scr, OOQOCCQDDQ.markersExt[1].position, gridKPress);
                    }
                }

                OQCQDCCDQCElement = -1;

                ODQDDQDCCC = null;
                ODQDDQDCCCElement = -1;

                OOQOCCQDDQ.doSurroundingSurfaces = true;
                OOQOCCQDDQ.ODDCCOOQQD(false);

                scr.OCQDDODOQO = OOQOCCQDDQ;
                scr.OCCDCQCOQC = scr.OCQDDODOQO.markersExt.Count - 1;

                scr.selectedObjects.Clear();
                OCQQOCDCQQ.AddRoadToSelected(ref scr.selectedObjects, scr.OCQDDODOQO, scr.OCCDCQCOQC, ref joinRoadsFlag, ref alignMarkersFlag);

                SetSerializedRoad(scr.OCQDDODOQO, scr.OCCDCQCOQC);

                int roadTypeIndex = ERRoadTypes.GetRoadTypeByID(scr.OCQDDODOQO.baseScript.roadTypes, scr.OCQDDODOQO.roadType);

                if (roadTypeIndex > 0)
                {
                    ERRoadTypes.AssignSideObjects(scr, roadTypeIndex, scr.OCQDDODOQO);
                }
                else
                {
                    OCOQOQODDC.OCOCOQDOQC(scr.QOQDQOOQDDQOOQ, ref scr.OCQDDODOQO.soDataExt);
                }

                for (int i = 0; i < scr.OCQDDODOQO.soDataExt.Count; i++)
                {
                    if (scr.OCQDDODOQO.soDataExt[i].active)
                    {
                        OCOQOQODDC.OQOOOODQQD(scr.OCQDDODOQO, scr.OCQDDODOQO.soDataExt[i].sideObject);
                    }
                }

                if (scr.OCQDDODOQO.endPrefabScript == null)
                {
                    OCOCOQDQCDTmp = OCQQOCDCQQ.GetMatchingPrefabs(scr.OCQDDODOQO, OCOCOQDQCD, 0);
                    OODDCQDOQOTmp = OCQQOCDCQQ.GetMatchingPrefabs(scr.OCQDDODOQO, OODDCQDOQO, 1);
                }
                
                OOQOCCQDDQ = null;
            }
        }
    }
}
#endif
