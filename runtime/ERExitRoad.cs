/*
 * Keeps the vertices, uvs, colours and triangles of an exit road section and puts them on the mesh
 * of its GameObject. BuildMeshInit copies the given lists into the section, then creates or reuses
 * the object's mesh components and mesh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace EasyRoads3Dv3
{
    // an exit road (ramp) section: its mesh data and the object that shows it
    [Serializable]
    public class ERExitRoad
    {
        public ERRoadTypes roadType;
        public GameObject road;
        public List<Vector3> vecs = new List<Vector3>();
        public List<Vector2> uvsArray = new List<Vector2>();
        public List<Color> colors = new List<Color>();
        public List<int> tris = new List<int>();

        // stores the mesh data and puts it on the road object's mesh
        public void BuildMeshInit(ERExitRoad exitRoad, List<Vector3> vecs, List<Vector2> uvs, List<int> tris, List<Color> colors, Material material, GameObject roadObject)
        {
            // A null target means this section stores the data.
            if (exitRoad == null) exitRoad = this;
            // Copies are stored, so later changes to the caller's lists don't reach the stored
            // data.
            exitRoad.vecs = new List<Vector3>(vecs);
            exitRoad.uvsArray = new List<Vector2>(uvs);
            exitRoad.tris = new List<int>(tris);
            exitRoad.colors = new List<Color>(colors);
            // Without a road object the data is only stored.
            if (roadObject == null) return;
            exitRoad.road = roadObject;
            MeshFilter mf = roadObject.GetComponent<MeshFilter>();
            if (mf == null) mf = roadObject.AddComponent<MeshFilter>();
            MeshRenderer mr = roadObject.GetComponent<MeshRenderer>();
            if (mr == null) mr = roadObject.AddComponent<MeshRenderer>();
            if (material != null) mr.sharedMaterial = material;
            Mesh mesh = mf.sharedMesh;
            if (mesh == null) { mesh = new Mesh(); mesh.name = roadObject.name; }
            mesh.Clear();
            mesh.vertices = exitRoad.vecs.ToArray();
            // Uvs and colours are set only when their count matches the vertex count, because
            // Unity rejects arrays of another length; otherwise the mesh has none.
            if (exitRoad.uvsArray.Count == exitRoad.vecs.Count) mesh.uv = exitRoad.uvsArray.ToArray();
            if (exitRoad.colors.Count == exitRoad.vecs.Count) mesh.colors = exitRoad.colors.ToArray();
            // Triangles are set after the vertices so their indices are checked against the new
            // vertex count.
            mesh.triangles = exitRoad.tris.ToArray();
            mesh.RecalculateNormals();
            mesh.RecalculateBounds();
            mf.sharedMesh = mesh;
        }
    }
}
