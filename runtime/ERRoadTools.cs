using System.Collections.Generic;
using UnityEngine;

namespace EasyRoads3Dv3
{
    // Road shape helpers: the cross-section of a road type and its preview object.
    public static class ERRoadTools
    {
        // Preview of the road type being edited: rows of cross-section points (local to rtg).
        public static List<List<Vector3>> vecs = new List<List<Vector3>>();
        public static GameObject rtg;
        public static GameObject swgLeft;
        public static GameObject swgRight;
        public static Vector3 camdir = Vector3.forward;

        // Flat cross-section of the given width split in subSegments parts; uvs run 0..1 across.
        public static void GetRoadShape(float width, int subSegments, ref List<Vector2> roadShape, ref List<float> roadShapeUVs, ref List<float> roadShapeUVs2, float uvScale)
        {
            if (subSegments < 1) subSegments = 1;
            roadShape = new List<Vector2>();
            roadShapeUVs = new List<float>();
            roadShapeUVs2 = new List<float>();
            for (int i = 0; i <= subSegments; i++)
            {
                float t = (float)i / subSegments;
                roadShape.Add(new Vector2(-width * 0.5f + width * t, 0f));
                roadShapeUVs.Add(t * uvScale);
                roadShapeUVs2.Add(t * uvScale);
            }
        }

        // The road type's width changed from oldWidth: its own cross-section and the shape editor's nodes are scaled across
        // to the new width, the uvs spread over it (0..uvScale). A road type without a shape (or width) gets a flat one.
        public static void GetRoadShape(float oldWidth, ERRoadTypes roadType, float uvScale)
        {
            if (roadType.roadShape.Count < 2 || oldWidth <= 0f)
            {
                GetRoadShape(roadType.roadWidth, roadType.subSegments, ref roadType.roadShape, ref roadType.roadShapeUVs, ref roadType.roadShapeUVs2, uvScale);
                return;
            }
            float f = roadType.roadWidth / oldWidth;
            for (int i = 0; i < roadType.roadShape.Count; i++) roadType.roadShape[i] = new Vector2(roadType.roadShape[i].x * f, roadType.roadShape[i].y);
            if (roadType.roadShapeData != null)
            {
                List<Vector2> nodes = roadType.roadShapeData.nodes;
                for (int i = 0; i < nodes.Count; i++) nodes[i] = new Vector2(nodes[i].x * f, nodes[i].y);
            }
            roadType.roadShapeUVs = ERNetworkTools.OCOCCQOCCQ(roadType.roadShape).ConvertAll(u => u * uvScale);
            roadType.roadShapeUVs2 = new List<float>(roadType.roadShapeUVs);
        }

        // Rebuilds the preview of the road type being edited: rtg gets a short straight piece of road made from the
        // road type's shape; vecs holds one row per shape point (left to right), each row running along the piece.
        public static void OCQOCCDOQO(ERRoadTypes roadType)
        {
            if (roadType == null) return;
            if (rtg == null) rtg = new GameObject("Road Type Preview");
            camdir = Vector3.forward;
            List<Vector2> shape = roadType.roadShape;
            if (shape == null || shape.Count < 2)
            {
                List<Vector2> tmp = null;
                List<float> u1 = null, u2 = null;
                GetRoadShape(roadType.roadWidth, roadType.subSegments, ref tmp, ref u1, ref u2, 1f);
                shape = tmp;
            }
            const int length = 4;
            float step = Mathf.Max(1f, roadType.roadWidth);
            vecs = new List<List<Vector3>>();
            List<Vector3> verts = new List<Vector3>();
            List<Vector2> uvs = new List<Vector2>();
            List<int> tris = new List<int>();
            for (int k = 0; k < shape.Count; k++)
            {
                List<Vector3> row = new List<Vector3>();
                float u = roadType.roadShapeUVs != null && k < roadType.roadShapeUVs.Count ? roadType.roadShapeUVs[k] : (float)k / (shape.Count - 1);
                for (int c = 0; c < length; c++)
                {
                    Vector3 v = new Vector3(shape[k].x, shape[k].y, c * step);
                    row.Add(v);
                    verts.Add(v);
                    uvs.Add(new Vector2(u, c * step / Mathf.Max(0.01f, roadType.roadWidth) * roadType.uvTiling));
                }
                vecs.Add(row);
            }
            for (int k = 0; k < shape.Count - 1; k++)
            {
                for (int c = 0; c < length - 1; c++)
                {
                    int a = k * length + c, b = (k + 1) * length + c;
                    tris.Add(a); tris.Add(a + 1); tris.Add(b);
                    tris.Add(b); tris.Add(a + 1); tris.Add(b + 1);
                }
            }
            Mesh mesh = new Mesh();
            mesh.name = "road type preview";
            mesh.vertices = verts.ToArray();
            mesh.uv = uvs.ToArray();
            mesh.triangles = tris.ToArray();
            OQQQODDQQD(mesh);
            MeshFilter mf = rtg.GetComponent<MeshFilter>();
            if (mf == null) mf = rtg.AddComponent<MeshFilter>();
            mf.sharedMesh = mesh;
            MeshRenderer mr = rtg.GetComponent<MeshRenderer>();
            if (mr == null) mr = rtg.AddComponent<MeshRenderer>();
            if (roadType.roadMaterial != null) mr.sharedMaterial = roadType.roadMaterial;
        }

        // Recomputes the normals and bounds of a mesh.
        public static void OQQQODDQQD(Mesh mesh)
        {
            if (mesh == null) return;
            mesh.RecalculateNormals();
            mesh.RecalculateBounds();
        }

        // Gives the road the settings of road type roadTypeID (1-based) of the network and rebuilds it.
        public static void UpdateRoadTypeByRoad(ERModularBase scr, ERModularRoad road, int roadTypeID, Object undoObject)
        {
            if (scr == null || road == null || roadTypeID < 1 || roadTypeID > scr.roadTypes.Count) return;
            ERRoadTypes.OCDQCQCQDQ(scr.roadTypes[roadTypeID - 1], road, false, 1, true);
        }

        // Gives the selected road road type roadTypeID (1-based).
        public static void UpdateRoadType(ERModularBase scr, int roadTypeID)
        {
            if (scr == null) return;
            UpdateRoadTypeByRoad(scr, scr.OQODDCQDQQ, roadTypeID, null);
        }

        // Aligns, per road, the markers between the lowest and the highest selected index (the ends stay):
        // mode 0 on the straight line (XYZ), 1 on the line in XZ snapped to the terrain, 2 heights spread evenly.
        public static void AlignMarkers(List<SelectedObject> selectedObjects, int mode)
        {
            if (selectedObjects == null) return;
            foreach (SelectedObject so in selectedObjects)
            {
                if (so == null || so.roadScr == null) continue;
                int lo = so.roadScr.markersExt.Count, hi = -1;
                foreach (int i in so.markers)
                {
                    if (i >= 0 && i < so.roadScr.markersExt.Count)
                    {
                        lo = Mathf.Min(lo, i);
                        hi = Mathf.Max(hi, i);
                    }
                }
                if (hi - lo >= 2) AlignMarkers(so.roadScr.markersExt.GetRange(lo, hi - lo + 1), mode);
            }
        }

        // Aligns the markers between the first and the last one of ms.
        static void AlignMarkers(List<ERMarkerExt> ms, int mode)
        {
            Vector3 a = ms[0].position, b = ms[ms.Count - 1].position;
            float total = 0f;
            List<float> acc = new List<float> { 0f };
            for (int i = 1; i < ms.Count; i++)
            {
                Vector3 d = ms[i].position - ms[i - 1].position;
                total += new Vector2(d.x, d.z).magnitude;
                acc.Add(total);
            }
            for (int i = 1; i < ms.Count - 1; i++)
            {
                Vector3 p = ms[i].position;
                if (mode == 0)
                {
                    ms[i].position = ERNetworkTools.ODOOQOQOQQ(a, b, p);
                }
                else if (mode == 1)
                {
                    Vector3 q = ERNetworkTools.ODOOQOQOQQ(new Vector3(a.x, 0f, a.z), new Vector3(b.x, 0f, b.z), new Vector3(p.x, 0f, p.z));
                    // snapped to the terrain surface below the aligned position
                    float y = ERNetworkTools.ODOODDDDQD(new Vector3(q.x, p.y, q.z), null);
                    ms[i].position = new Vector3(q.x, y, q.z);
                }
                else
                {
                    float t = total > 0f ? acc[i] / total : (float)i / (ms.Count - 1);
                    ms[i].position = new Vector3(p.x, Mathf.Lerp(a.y, b.y, t), p.z);
                }
            }
        }

        // The shape editor moved a node: the road type's cross-section takes the edited nodes (roadShapeData),
        // with the uvs spread by distance across the shape.
        public static void OCCQQOOCCQ(ERRoadTypes roadType)
        {
            if (roadType == null || roadType.roadShapeData == null || roadType.roadShapeData.nodes.Count < 2) return;
            List<Vector2> nodes = roadType.roadShapeData.nodes;
            roadType.roadShape = new List<Vector2>(nodes);
            float total = 0f;
            List<float> acc = new List<float> { 0f };
            for (int i = 1; i < nodes.Count; i++)
            {
                total += Vector2.Distance(nodes[i - 1], nodes[i]);
                acc.Add(total);
            }
            roadType.roadShapeUVs = new List<float>();
            roadType.roadShapeUVs2 = new List<float>();
            for (int i = 0; i < nodes.Count; i++)
            {
                float u = total > 0f ? acc[i] / total : 0f;
                roadType.roadShapeUVs.Add(u);
                roadType.roadShapeUVs2.Add(u);
            }
            roadType.roadWidth = Mathf.Abs(nodes[nodes.Count - 1].x - nodes[0].x);
            roadType.roadShapeExt2 = new List<Vector2>(nodes);
            roadType.roadShapeExtUVs2 = new List<float>(roadType.roadShapeUVs);
        }

        // The road type's shape changed: its main shape is made from the shape editor's nodes and their uvs (roadShapeExt2,
        // roadShapeExtUVs2); every road of that type in the scene takes it and is rebuilt.
        public static void RebuildMainRoadShape(ERRoadTypes roadType)
        {
            if (roadType == null) return;
            roadType.roadShape = new List<Vector2>(roadType.roadShapeExt2);
            roadType.roadShapeUVs = new List<float>(roadType.roadShapeExtUVs2);
            foreach (ERModularRoad road in Object.FindObjectsOfType<ERModularRoad>())
            {
                if (road != null && road.roadType == roadType.id) ERRoadTypes.OCDQCQCQDQ(roadType, road, false, 1, true);
            }
        }
    }
}
