/*
 * Holds the serialized data for one connection of a prefab: which road and marker are attached,
 * the road type and shape it expects, and the local points and editor state used to place it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace EasyRoads3Dv3
{
    // one connection of a crossing prefab: where a road end attaches and the shape it expects
    [Serializable]
    public class ERCrossingElement
    {
        /// <summary>
        /// Set by the prefab when a road is attached; elements left null here are skipped when
        /// roads are updated.
        /// </summary>
        public ERModularRoad connectedRoad;
        public GameObject connectedRoadGO;
        /// <summary>
        /// -1 means no marker; otherwise this is an index into the road's markers.
        /// </summary>
        public int connectedMarker = -1;
        public double roadType;
        public Material roadMaterial;
        public Material[] roadMaterials;
        /// <summary>
        /// Compared with the road's own count to detect a shape change, but only when the road's
        /// count is nonzero.
        /// </summary>
        public int roadShapeMatchCount;

        // local positions on the prefab
        public Vector3 centerPoint;
        /// <summary>
        /// When not zero, this replaces centerPoint as the connection's position.
        /// </summary>
        public Vector3 tmpCenterPoint;
        public Vector3 alignmentHandleVec;
        public Vector3 alignmentHandleVecRotationGizmo;
        public Vector3 leftIndentV3;
        public Vector3 rightIndentV3;
        public float connectionAngle;
        public bool rotationPriority;

        public bool includeLeftSidewalk;
        public bool includeRightSidewalk;
        public List<bool> hardEdge = new List<bool>();

        // road shape of the connection (x across the road, y height)
        public List<Vector2> roadShapeVecs = new List<Vector2>();
        public List<Vector2> sidewalkLeftVecs = new List<Vector2>();
        public List<Vector2> sidewalkRightVecs = new List<Vector2>();
        public List<float> roadShapeUVY = new List<float>();
        public List<float> roadShapeUVY2 = new List<float>();

        // shape editor data
        public Vector2 stageCenterPoint;
        public Vector2 tmpStageCenterPoint;
        public List<int> connectionVecInts = new List<int>();
        public List<Vector3> blendCornerPoints = new List<Vector3>();
        public List<Vector3> blendCornerPointsTransformed = new List<Vector3>();
        public List<int> blendCornerPointInts = new List<int>();
        public List<float> blendCornerPointWeights = new List<float>();
        public float blendDistance = 2f;
        public float extendBounds = 0.5f;
        public Vector2 controlPoint;
        public Vector3 controlPointV3;

        public ERCrossingElement() { }
    }
}
