/*
 * Per-marker settings of one side object, held as a ScriptableObject and made through the static
 * CreateInstance, which links the side object, takes its id and copies its node list.
 * ERSideObjectBuilder finds an instance in a marker's soData by side object reference or id, reads
 * its active flag, offsets and sideways distance while building, and writes the handle fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace EasyRoads3Dv3
{
    // Side object settings held by one marker.
    [Serializable]
    public class ERSOMarkerExt : ScriptableObject
    {
        public SideObject sideObject;
        public double id;
        public bool active = true;
        public float startOffset;
        public bool startOffsetActive;
        public float endOffset;
        public bool endOffsetActive;
        public bool splineActive;
        public float sidewaysDistance;
        public Vector3 startOffsetV3;
        public Vector3 endOffsetV3;
        public Vector3 startOffsetDir;
        public Vector3 endOffsetDir;
        public Vector3 startOffsetV3nb;
        public Vector3 endOffsetV3nb;
        public int curStartInt;
        public int curEndInt;
        public List<Vector2> nodeList = new List<Vector2>();
        public List<Vector3> nodeShapeVecsGlobal = new List<Vector3>();
        public float rotation;
        public float rotationAngle;
        public float rotationDistance;
        public float rotationCenter;
        public int shapeTransitionType;

        public static ERSOMarkerExt CreateInstance(SideObject so, bool otherSideFlag)
        {
            // Unity requires ScriptableObject.CreateInstance rather than new for this type.
            ERSOMarkerExt m = ScriptableObject.CreateInstance<ERSOMarkerExt>();
            m.sideObject = so;
            if (so != null)
            {
                m.id = so.id;
                // A copy of the list, so shape edits on this marker leave the side object's own
                // node list unchanged.
                if (so.nodeList != null) m.nodeList = new List<Vector2>(so.nodeList);
            }
            return m;
        }
    }
}
