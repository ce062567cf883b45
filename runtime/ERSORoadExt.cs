/*
 * One side object's settings on a road or road type, held as a ScriptableObject.
 * ERSideObjectBuilder adds an entry for each side object that lacks one and sets active when the
 * side object is switched on or off. On each build it adds xPosition to each marker's sideways
 * distance and uses yPosition as the height.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace EasyRoads3Dv3
{
    // Side object settings held by a road or a road type.
    [Serializable]
    public class ERSORoadExt : ScriptableObject
    {
        public SideObject sideObject;
        public double id;
        /// <summary>
        /// CreateInstance leaves this false, so a new entry builds nothing until it is activated.
        /// </summary>
        public bool active;
        public List<Vector3> vecPositions = new List<Vector3>();
        public bool toggleActive;
        public float xPosition;
        public float oldXPosition;
        public float yPosition;
        public bool randomRotation;
        public float randomMinRotation;
        public float randomMaxRotation;
        public float minRandomRotationDistance;
        public float maxRandomRotationDistance;
        /// <summary>
        /// While false, each build resets xPosition to the side object's xPosition; yPosChange does
        /// the same for yPosition.
        /// </summary>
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
        public bool randomYPositionChange;
        public bool yPositionDistanceChange;
        public bool randomYPosition;
        public float randomMinYPosition;
        public float randomMaxYPosition;
        public float minRandomYPositionDistance;
        public float maxRandomYPositionDistance;

        public static ERSORoadExt CreateInstance(SideObject so)
        {
            ERSORoadExt r = ScriptableObject.CreateInstance<ERSORoadExt>();
            r.sideObject = so;
            if (so != null)
            {
                r.id = so.id;
                // oldXPosition starts equal to xPosition, and SynchSoData resets it the same way.
                r.xPosition = r.oldXPosition = so.xPosition;
                r.yPosition = so.yPosition;
            }
            return r;
        }
    }
}
