/*
 * Plain serializable record of one side object's settings on a road: active flag, sideways and
 * vertical position, and the switches and ranges for random rotation and random sideways position.
 * It has no methods; ERSORoadExt has the same fields plus oldXPosition and the random vertical
 * position settings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace EasyRoads3Dv3
{
    // Side object settings of a road in the older data layout (upgraded to ERSORoadExt).
    [Serializable]
    public class ERSORoad
    {
        public SideObject sideObject;
        public double id;
        /// <summary>
        /// Defaults to false, unlike ERSOMarker.active.
        /// </summary>
        public bool active;
        public List<Vector3> vecPositions = new List<Vector3>();
        public bool toggleActive;
        public float xPosition;
        public float yPosition;
        public bool randomRotation;
        public float randomMinRotation;
        public float randomMaxRotation;
        public float minRandomRotationDistance;
        public float maxRandomRotationDistance;
        public bool xPosChange;
        public bool yPosChange;
        public bool rotationAngleChange;
        public bool rotationDistanceChange;
        public bool lockRandomRotations;
        public bool randomXPositionChange;
        public bool xPositionDistanceChange;
        public bool randomXPosition;
        public float randomMinXPosition;
        public float randomMaxXPosition;
        public float minRandomXPositionDistance;
        public float maxRandomXPositionDistance;
    }
}
