/*
 * Serialized settings of one sidewalk corner: the indexes of the two crossing elements it joins,
 * its handle positions, and its sidewalk, curb and bevel dimensions. The class has no logic of its
 * own, so code that reads these fields decides what they mean; a new corner starts 2 wide with a
 * curb 0.15 high and 0.2 deep.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace EasyRoads3Dv3
{
    // one sidewalk corner of a crossing prefab, between two neighbouring connections
    [Serializable]
    public class ERSidewalkCorner
    {
        public int crossingElementLeftIndex;
        public int crossingElementRightIndex;
        public bool renderFlag;
        public bool leftConnectionHandle;
        public bool rightConnectionHandle;
        public Vector3 centerHandleV3;
        public Vector3 centerHandleV3_2;
        public Vector3 leftHandleV3;
        public Vector3 rightHandleV3;

        public float sidewalkWidth1 = 2f;
        public float curbHeight = 0.15f;
        public float curbDepth = 0.2f;
        public bool beveledCurb;
        public float beveledHeight;
        public float beveledDepth;
        public bool outerCurb;
        public bool lockUVs;
        public Material sidewalkMaterial;
        public List<float> sidewalkUVs = new List<float>();

        public ERSidewalkCorner() { }
        /// <summary>
        /// Sets renderFlag to false, which is also its default, and does not store baseScript.
        /// </summary>
        public ERSidewalkCorner(ERModularBase baseScript)
        {
            renderFlag = false;
        }
    }
}
