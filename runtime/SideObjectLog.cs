/*
 * Holds a serializable copy of one side object's settings for the project log. The only behaviour
 * is OQOCQQCDQQ, which fills these fields from a live SideObject through ERFieldCopy.Copy. Every
 * other member is a plain public field with a default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace EasyRoads3Dv3
{
    // The stored copy of a side object in the project log.
    [Serializable]
    public class SideObjectLog
    {
        /// <summary>
        /// Starts as an empty string, not null, so a new entry can be shown or compared before
        /// anything is copied in.
        /// </summary>
        public string name = "";
        public double id;
        public double timestamp;
        public int category;
        public int objectType;
        /// <summary>
        /// markerActive and castShadows start true, while the other flags start false.
        /// </summary>
        public bool markerActive = true;
        public GameObject sourceObject;
        public GameObject startObject;
        public GameObject endObject;
        public GameObject connectionObject;
        public GameObject targetObject;
        public Material material;
        public int position;
        public int childOrder;
        public bool childOrderActive;
        public int terrainTree;
        /// <summary>
        /// Both scale bounds start at 1, so an entry that was never filled still has a unit scale
        /// range.
        /// </summary>
        public float minScale = 1f;
        public float maxScale = 1f;
        public float m_distance = 5f;
        public float xPosition;
        public float yPosition;
        public float yRotation;
        public int selectedRotation;
        public float splinePosition;
        public float oldSidwaysDistance;
        public int sidewaysDistanceUpdate;
        public float density = 1f;
        public float sidewaysOffset;
        public int align;
        public int alignPoint;
        public bool combine;
        public bool weld;
        public int layer;
        public int relativeTo;
        public bool collider;
        public bool boxcollider;
        /// <summary>
        /// Set to (1,1,1) here because a plain Vector3 field would otherwise default to
        /// Vector3.zero.
        /// </summary>
        public Vector3 boxColliderScale = new Vector3(1f, 1f, 1f);
        public bool isStatic;
        public bool castShadows = true;
        public bool bridgeObject;
        public bool deformationObject;
        public float deformationOffset;
        public bool meshBoundsAlignment;
        /// <summary>
        /// uvy and clampUVYValue start at 1, not at the numeric default of 0.
        /// </summary>
        public float uvy = 1f;
        public bool snapToTerrain;
        public bool reverseUVs;
        public bool scaleToRoad;
        public bool clampUVY;
        public float clampUVYValue = 1f;
        public bool randomRotation;
        public float minRandomRotationDistance;
        public float maxRandomRotationDistance;
        public float randomMinRotation;
        public float randomMaxRotation;
        public bool randomXPosition;
        public float minRandomXPositionDistance;
        public float maxRandomXPositionDistance;
        public float randomMinXPosition;
        public float randomMaxXPosition;
        public bool randomYPosition;
        public float minRandomYPositionDistance;
        public float maxRandomYPositionDistance;
        public float randomMinYPosition;
        public float randomMaxYPosition;
        public bool indentController;
        public float bridgeHeight;
        public int markerSplineController;
        public float bridgeLength;
        public float markerIndent;
        public float markerSurrounding;
        public float scale = 1f;
        /// <summary>
        /// Both lists are created inline, so a new entry has empty lists rather than null ones
        /// before any copy runs.
        /// </summary>
        public List<Vector2> nodeList = new List<Vector2>();
        public List<float> uvList = new List<float>();

        // store the side object's current data (id and timestamp included)
        public void OQOCQQCDQQ(SideObject so)
        {
            // Fields here are filled only through this helper, with the SideObject as source and
            // this entry as target; which fields it matches is decided inside ERFieldCopy.
            ERFieldCopy.Copy(so, this);
        }
    }
}
