/*
 * Stores one marker of a road as plain serializable fields: position and rotations, spline
 * settings, indents and surroundings, bridge and circular settings, cached direction and distance
 * values, side object data, exit and connection settings, and road shape. The class has no
 * methods, so other code sets and reads every value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace EasyRoads3Dv3
{
    // A road marker in the older data layout (upgraded to ERMarkerExt).
    [Serializable]
    public class ERMarker
    {
        public Vector3 position;
        public float rotation;
        public float rotationCenter;
        public List<float> rotations = new List<float>();
        public int controlType;
        public float splineStrength = 0.5f;
        public float leftIndent;
        public int leftIndentAlignment;
        public float rightIndent;
        public int rightIndentAlignment;
        public float leftSurrounding;
        public float rightSurrounding;
        public bool followTerrainContours;
        public bool bridgeObject;
        public float bridgeStartLevelDistance;
        public float bridgeEndLevelDistance;
        /// <summary>
        /// New markers start as active spline nodes.
        /// </summary>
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
        /// <summary>
        /// Both strings start empty rather than null.
        /// </summary>
        public string totalDistanceString = "";
        public string angleString = "";
        public List<ERSOMarker> soData = new List<ERSOMarker>();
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
        /// <summary>
        /// These three lists have no initializer and stay null until assigned; Unity does not
        /// serialize nested lists, so their contents are not saved with the marker.
        /// </summary>
        public List<List<Vector3>> exitOuterVerticesExtrusion;
        public List<List<Vector3>> exitOuterVerticesFixed;
        public List<List<Vector3>> exitOuterVerticesCurve;
        public List<Vector3> exitInnerVertices = new List<Vector3>();
        public List<Vector2> roadShape = new List<Vector2>();
        public List<Vector3> roadShapeVecsGlobal = new List<Vector3>();
    }
}
