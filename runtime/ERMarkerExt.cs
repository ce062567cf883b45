using System;
using System.Collections.Generic;
using UnityEngine;
namespace EasyRoads3Dv3
{
    // One road marker (spline node) with its shape, terrain and side object settings.
    [Serializable]
    public class ERMarkerExt : ScriptableObject
    {
        public enum ControlType { SplineController = 0, StraightXZ = 1, StraightXZY = 2, Circular = 3 }

        public Vector3 position;
        public float rotation;
        public float rotationCenter;
        public List<float> rotations = new List<float>();
        public int controlType;
        public int prevControlType;
        public float splineStrength = 0.5f;
        public float leftIndent;
        public int leftIndentAlignment;
        public float rightIndent;
        public int rightIndentAlignment;
        public float leftSurrounding;
        public float rightSurrounding;
        public float prevLeftIndent;
        public float prevRightIndent;
        public float prevLeftSurrounding;
        public float prevRightSurrounding;
        public bool followTerrainContours;
        public bool bridgeObject;
        public float bridgeStartLevelDistance;
        public float bridgeEndLevelDistance;
        public bool activeSplineNode = true;
        public float circularRadius;
        public float circularAngle;
        public int circularSegments;
        public Vector3 direction;
        public Vector3 perpDir;
        public Vector3 perpDirRotated;
        public int startSplinePoint;
        public float startDistance;
        public float startUVY;
        public float totalDistance;
        public string totalDistanceString = "";
        public string angleString = "";
        public string gradeString = "";
        public List<ERSOMarkerExt> soData = new List<ERSOMarkerExt>();
        public int controllerType;
        public bool attachExit;
        public int exitType;
        public int exitGeometryType;
        public int startExitInt;
        public int endExitInt;
        public float startExitOffset;
        public float extrusionDistance;
        public int extrusionType;
        public float fixedDistance;
        public float connectionAngle;
        public float connectionRadius;
        public Material exitMaterial;
        public Material connectionMaterial;
        public int exitRoadType;
        public int connectionRoadType;
        public List<List<Vector3>> exitOuterVerticesExtrusion = new List<List<Vector3>>();
        public List<List<Vector3>> exitOuterVerticesFixed = new List<List<Vector3>>();
        public List<List<Vector3>> exitOuterVerticesCurve = new List<List<Vector3>>();
        public List<Vector3> exitInnerVertices = new List<Vector3>();
        public List<Vector2> roadShape = new List<Vector2>();
        public List<Vector3> roadShapeVecsGlobal = new List<Vector3>();
        public float roadShapeDistanceMin;
        public float roadShapeDistanceMax;
        public bool randomnessFlag;
        public float randomYPosition;
        public float randomMinYPosition;
        public float randomMaxYPosition;
        public float minRandomYPositionDistance;
        public float maxRandomYPositionDistance;
        public float randomMinRotation;
        public float randomMaxRotation;
        public float minRandomRotationDistance;
        public float maxRandomRotationDistance;
        public Color customColor;

        // a new marker at pos for road, with the road's default indent, surrounding, shape and side objects
        public static ERMarkerExt CreateInstance(Vector3 pos, ERModularRoad road, int type)
        {
            ERMarkerExt m = ScriptableObject.CreateInstance<ERMarkerExt>();
            m.position = pos;
            m.controlType = type;
            if (road != null)
            {
                road.FindBase();
                // the road's first marker: the road stores its default cross-section, as a width change does
                if (road.markersExt.Count == 0 && (road.roadShape == null || road.roadShape.Count < 2)) ERRoadTools.GetRoadShape(road.roadWidth, road.subSegments, ref road.roadShape, ref road.roadShapeUVs, ref road.roadShapeUVs2, -1);
                m.leftIndent = m.rightIndent = m.prevLeftIndent = m.prevRightIndent = road.indent;
                m.leftSurrounding = m.rightSurrounding = m.prevLeftSurrounding = m.prevRightSurrounding = road.surrounding;
                m.followTerrainContours = road.followTerrainContours;
                if (road.roadShape != null) m.roadShape = new List<Vector2>(road.roadShape);
                if (road.soDataExt != null)
                {
                    foreach (ERSORoadExt so in road.soDataExt)
                    {
                        if (so == null) continue;
                        ERSOMarkerExt mso = ERSOMarkerExt.CreateInstance(so.sideObject, false);
                        mso.active = so.active;
                        m.soData.Add(mso);
                    }
                }
            }
            return m;
        }

        public string[] SoNames()
        {
            string[] names = new string[soData.Count];
            for (int i = 0; i < soData.Count; i++)
            {
                names[i] = (soData[i] != null && soData[i].sideObject != null) ? soData[i].sideObject.name : "";
            }
            return names;
        }
    }
}
