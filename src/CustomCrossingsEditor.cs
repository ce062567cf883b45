using System.Collections.Generic;
using UnityEditor;
using UnityEngine;
using EasyRoads3Dv3;

namespace EasyRoads3Dv3Editor
{
    // Custom crossings editor: the connection prefab being edited, its crossing elements and mesh data,
    // shared by the custom prefab window and its UV editor.
    [System.Serializable]
    public class CustomCrossingsEditor
    {
        public SidewalkUVEditor guiEditor;
        public ERCrossingPrefabs prefabsScript;
        public ERRoadTypes roadType;
        public List<ERCrossingElement> crossingElements = new List<ERCrossingElement>();
        public List<Vector3> indentVecs = new List<Vector3>();
        public Vector3[] meshVecsV3 = new Vector3[0];
        public Vector2[] meshUVsV3 = new Vector2[0];
        public Vector3[] fullMeshVecsV3 = new Vector3[0];
        public int selectedConnection = -1;
        public int selectedUVNode = -1;

        // Loads the crossing elements and the mesh data of a connection prefab.
        public void OODODODDCQ(ERCrossingPrefabs prefab, ERRoadTypes rt)
        {
            prefabsScript = prefab;
            roadType = rt;
            crossingElements = prefab.crossingElements;
            selectedConnection = crossingElements.Count > 0 ? 0 : -1;
            selectedUVNode = -1;
            meshVecsV3 = prefab.meshVecs;
            MeshFilter mf = prefab.GetComponent<MeshFilter>();
            if (mf != null && mf.sharedMesh != null)
            {
                fullMeshVecsV3 = mf.sharedMesh.vertices;
                meshUVsV3 = mf.sharedMesh.uv;
            }
            else
            {
                fullMeshVecsV3 = meshVecsV3;
                meshUVsV3 = new Vector2[meshVecsV3.Length];
            }
            CrossingPrefabsUtility.UpdateIndentAndSurfaceVectors(this);
        }
    }
}
