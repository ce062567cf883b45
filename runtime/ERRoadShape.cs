/*
 * Holds a road type's cross section as 2D nodes (x across, y height), with a 3D copy of them,
 * per-node hard-edge flags, lanes and index fields that mark edge and priority nodes. The
 * constructor and OCQCODOQOD both finish by rebuilding nodesV3 from nodes, so the 3D list matches
 * whatever node set they leave. Copy takes every field from another shape, nodesV3 included, into
 * new lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace EasyRoads3Dv3
{
    public enum ERLaneDirection { left, right }

    [Serializable]
    public struct ERLane
    {
        public float position;
        public ERLaneDirection direction;
    }

    // The cross section of a road type: shape nodes (x across, y height), lanes and sidewalk offsets.
    [Serializable]
    public class ERRoadShape
    {
        public bool isset;
        public List<Vector2> nodes = new List<Vector2>();
        public List<Vector3> nodesV3 = new List<Vector3>();
        public List<bool> hardEdge = new List<bool>();
        public List<ERLane> lanes = new List<ERLane>();
        public int selectedNode;
        public int selectedLaneNode;
        public float leftSidewalkOffset;
        public float rightSidewalkOffset;
        public int outerLaneMarkingLeftIndex;
        public int outerLaneMarkingRightIndex;
        public int outerOuterLaneMarkingRightIndex;
        public int priorityNodeIndexLeft;
        public int priorityNodeIndexRight;
        public bool isSymmetrical = true;
        public float width;

        /// <summary>
        /// Builds two nodes, right edge first: width 5 gives (2.5, 0) then (-2.5, 0). The left
        /// marking and priority indices point at node 1, the last node, and the right ones stay 0.
        /// isset stays false until OCQCODOQOD runs.
        /// </summary>
        public ERRoadShape(float roadWidth)
        {
            width = roadWidth;
            nodes.Add(new Vector2(roadWidth * 0.5f, 0f));
            nodes.Add(new Vector2(-roadWidth * 0.5f, 0f));
            hardEdge.Add(false);
            hardEdge.Add(false);
            outerLaneMarkingLeftIndex = 1;
            priorityNodeIndexLeft = 1;
            OQDQCDCOCD();
        }

        // take the nodes from a road shape and mark this shape as set
        public void OCQCODOQOD(List<Vector2> shape)
        {
            // A null shape or one with fewer than two nodes leaves the nodes as they are, but
            // nodesV3 is still rebuilt and the shape is still marked set.
            if (shape != null && shape.Count >= 2)
            {
                nodes = new List<Vector2>(shape);
                hardEdge = new List<bool>();
                for (int i = 0; i < nodes.Count; i++) hardEdge.Add(false);
                // The last node is the left edge and node 0 the right edge, the same order the
                // constructor uses.
                outerLaneMarkingLeftIndex = priorityNodeIndexLeft = nodes.Count - 1;
                outerLaneMarkingRightIndex = outerOuterLaneMarkingRightIndex = priorityNodeIndexRight = 0;
                // The width is the distance across the two end nodes: x from 3 to -3 gives 6.
                width = Mathf.Abs(nodes[0].x - nodes[nodes.Count - 1].x);
            }
            OQDQCDCOCD();
            isset = true;
        }

        void OQDQCDCOCD()
        {
            // A new list each time; every node becomes (x, y, 0).
            nodesV3 = new List<Vector3>();
            foreach (Vector2 n in nodes) nodesV3.Add(new Vector3(n.x, n.y, 0f));
        }

        /// <summary>
        /// Every list is copied into a new list of value-type elements, so later edits to one
        /// shape's lists leave the other unchanged. A null source changes nothing.
        /// </summary>
        public void Copy(ERRoadShape src)
        {
            if (src == null) return;
            isset = src.isset;
            nodes = new List<Vector2>(src.nodes);
            nodesV3 = new List<Vector3>(src.nodesV3);
            hardEdge = new List<bool>(src.hardEdge);
            lanes = new List<ERLane>(src.lanes);
            selectedNode = src.selectedNode;
            selectedLaneNode = src.selectedLaneNode;
            leftSidewalkOffset = src.leftSidewalkOffset;
            rightSidewalkOffset = src.rightSidewalkOffset;
            outerLaneMarkingLeftIndex = src.outerLaneMarkingLeftIndex;
            outerLaneMarkingRightIndex = src.outerLaneMarkingRightIndex;
            outerOuterLaneMarkingRightIndex = src.outerOuterLaneMarkingRightIndex;
            priorityNodeIndexLeft = src.priorityNodeIndexLeft;
            priorityNodeIndexRight = src.priorityNodeIndexRight;
            isSymmetrical = src.isSymmetrical;
            width = src.width;
        }
    }
}
