using System.Collections.Generic;
using UnityEngine;

namespace EasyRoads3Dv3
{
    // Side object data of roads: which side objects a road carries, their per-marker settings and the
    // objects built along the road's spline points.
    public static class ERSideObjectBuilder
    {
        // Brings a road's (or road type's) side object list in line with the network's side objects:
        // entries are relinked by id and every side object gets an (inactive) entry.
        public static void OQCOQCCCCQ(List<SideObject> sideObjects, ref List<ERSORoadExt> soDataExt)
        {
            if (soDataExt == null) soDataExt = new List<ERSORoadExt>();
            if (sideObjects == null) return;
            foreach (SideObject so in sideObjects)
            {
                if (so == null) continue;
                ERSORoadExt entry = null;
                foreach (ERSORoadExt e in soDataExt)
                {
                    if (e != null && (e.sideObject == so || e.id == so.id)) { entry = e; break; }
                }
                if (entry == null) soDataExt.Add(ERSORoadExt.CreateInstance(so));
                else { entry.sideObject = so; entry.id = so.id; }
            }
        }

        // Activates the side object on the road: every marker gets active data for it; builds it when the
        // network builds side objects in edit mode. True when marker data was created.
        public static bool OQDQQQQCCC(ERModularRoad road, SideObject so)
        {
            if (road == null || so == null) return false;
            ERSORoadExt entry = OCQQODQQCO(road, so);
            if (entry != null) entry.active = true;
            bool created = false;
            foreach (ERMarkerExt m in road.markersExt)
            {
                if (m == null) continue;
                ERSOMarkerExt d = OQDQDCCQOQ(m, so);
                if (d == null)
                {
                    d = ERSOMarkerExt.CreateInstance(so, false);
                    d.sidewaysDistance = so.splinePosition;
                    if (so.nodeList != null && d.nodeList.Count == 0) d.nodeList = new List<Vector2>(so.nodeList);
                    m.soData.Add(d);
                    created = true;
                }
                d.active = true;
            }
            ERModularBase scr = road.baseScript;
            if (scr != null && (scr.buildSOinEditMode || road.isSideObject)) OCCDOQCQDO(scr, road, so);
            return created;
        }

        // Deactivates the side object on the road: removes its objects and its marker data; returns the
        // removed marker data. relocated is set when the selected side object index had to be reset.
        public static ERSOMarkerExt[] ODCDOODDQC(ERModularRoad road, SideObject so, ref bool relocated)
        {
            List<ERSOMarkerExt> removed = new List<ERSOMarkerExt>();
            if (road == null || so == null) return removed.ToArray();
            ERSORoadExt entry = OCQQODQQCO(road, so);
            if (entry != null) entry.active = false;
            OQDCQQQDCO(road, so);
            foreach (ERMarkerExt m in road.markersExt)
            {
                if (m == null) continue;
                for (int i = m.soData.Count - 1; i >= 0; i--)
                {
                    ERSOMarkerExt d = m.soData[i];
                    if (d != null && (d.sideObject == so || d.id == so.id))
                    {
                        removed.Add(d);
                        m.soData.RemoveAt(i);
                    }
                }
                if (road.selectedSO >= m.soData.Count && road.selectedSO > 0)
                {
                    road.selectedSO = 0;
                    relocated = true;
                }
            }
            return removed.ToArray();
        }

        // Names of the side objects in the data of the network's selected marker (marker 0 otherwise).
        public static string[] OOCOQCDODQ(ERModularRoad road)
        {
            if (road == null || road.markersExt.Count == 0) return new string[0];
            int marker = 0;
            if (road.baseScript != null && road.baseScript.OQODDCQDQQ == road && road.baseScript.OCQQOOQCDQ >= 0 && road.baseScript.OCQQOOQCDQ < road.markersExt.Count)
                marker = road.baseScript.OCQQOOQCDQ;
            List<ERSOMarkerExt> data = road.markersExt[marker].soData;
            string[] names = new string[data.Count];
            for (int i = 0; i < data.Count; i++)
                names[i] = (data[i] != null && data[i].sideObject != null) ? data[i].sideObject.name : "";
            return names;
        }

        // True when the side object runs on at the given marker (its data there is active), so the
        // neighbouring marker's section joins it without start / end offset.
        public static bool OQDQCDOQCC(ERModularRoad road, SideObject so, int marker)
        {
            if (road == null || marker < 0 || marker >= road.markersExt.Count) return false;
            ERSOMarkerExt d = OQDQDCCQOQ(road.markersExt[marker], so);
            return d != null && d.active;
        }

        // Updates the start / end offset handle positions of the marker's side object data.
        public static void ODDDQDCQDD(ERModularRoad road, int marker)
        {
            if (road == null || marker < 0 || marker >= road.markersExt.Count) return;
            ERMarkerExt m = road.markersExt[marker];
            foreach (ERSOMarkerExt d in m.soData)
            {
                if (d == null) continue;
                List<Vector3> pts = OCDQOQDQCQ(road, marker);
                if (pts.Count < 2) continue;
                Vector3 s = OOCDOQQQCO(pts, d.startOffset, out Vector3 sDir);
                Vector3 e = OOCDOQQQCO(pts, OQDDCQQCOC(pts) - d.endOffset, out Vector3 eDir);
                d.startOffsetV3 = s + OCODCDQQOO(sDir) * d.sidewaysDistance;
                d.startOffsetV3nb = s;
                d.startOffsetDir = sDir;
                d.endOffsetV3 = e + OCODCDQQOO(eDir) * d.sidewaysDistance;
                d.endOffsetV3nb = e;
                d.endOffsetDir = -eDir;
            }
        }

        // Removes the side object's objects from the road.
        public static void ODCCQDQODD(ERModularBase scr, ERModularRoad road, SideObject so)
        {
            OQDCQQQDCO(road, so);
        }

        // Builds the side object's objects along the road: on every marker section where its data is active,
        // copies of the source object every m_distance (objectType 0), or a mesh that extrudes the node list
        // along the spline points (track, wall, decal).
        public static void OCCDOQCQDO(ERModularBase scr, ERModularRoad road, SideObject so)
        {
            if (road == null || so == null) return;
            OQDCQQQDCO(road, so);
            ERSORoadExt entry = OCQQODQQCO(road, so);
            if (entry == null || !entry.active) return;
            if (road.soSplinePoints == null || road.soSplinePoints.Count < 2) return;
            // the road's own x / y position once changed on the road, else the side object's
            if (!entry.xPosChange) entry.xPosition = so.xPosition;
            if (!entry.yPosChange) entry.yPosition = so.yPosition;

            GameObject holder = new GameObject(so.name);
            holder.transform.SetParent(road.transform, false);
            holder.transform.position = road.transform.position;
            ERSideObjectInstance inst = holder.AddComponent<ERSideObjectInstance>();
            inst.so = so;
            inst.id = so.id;

            List<Vector3> verts = new List<Vector3>();
            List<Vector2> uvs = new List<Vector2>();
            List<int> tris = new List<int>();
            int last = road.closedTrack ? road.markersExt.Count : road.markersExt.Count - 1;
            // copies run on over a marker into the next active section: the distance of the next copy there (-1: none)
            float carry = -1f;
            for (int mi = 0; mi < last; mi++)
            {
                float next = carry;
                carry = -1f;
                ERSOMarkerExt d = OQDQDCCQOQ(road.markersExt[mi], so);
                if (d == null || !d.active) continue;
                List<Vector3> pts = OCDQOQDQCQ(road, mi);
                if (pts.Count < 2) continue;
                float length = OQDDCQQCOC(pts);
                float start = next >= 0f ? next : (d.startOffsetActive ? d.startOffset : 0f);
                float end = length - (d.endOffsetActive ? d.endOffset : 0f);
                if (end <= start && next < 0f) continue;
                float side = d.sidewaysDistance + entry.xPosition;
                float up = entry.yPosition;
                if (so.objectType == SideObject.objTypes.UnityGameObject)
                {
                    float step = Mathf.Max(0.1f, so.m_distance);
                    float s = start;
                    for (; s <= end + 0.0001f; s += step)
                    {
                        Vector3 p = OOCDOQQQCO(pts, s, out Vector3 dir);
                        Vector3 pos = p + OCODCDQQOO(dir) * side + Vector3.up * up;
                        if (so.snapToTerrain) pos.y = ERNetworkTools.ODOODDDDQD(pos, scr) + up;
                        GameObject go = so.sourceObject != null ? (GameObject)Object.Instantiate(so.sourceObject) : new GameObject(so.name);
                        go.name = so.name;
                        go.transform.SetParent(holder.transform, true);
                        go.transform.position = pos;
                        go.transform.rotation = Quaternion.Euler(ERRoadUtility.GetEulerAngles(new Vector3(dir.x, 0f, dir.z))) * Quaternion.Euler(0f, so.yRotation, 0f);
                        if (so.scale != 1f) go.transform.localScale = go.transform.localScale * so.scale;
                        ERPrefabInstance pi = go.AddComponent<ERPrefabInstance>();
                        pi.roadScript = road;
                        pi.so = so;
                        pi.soData = entry;
                        inst.childs.Add(go);
                    }
                    if (end >= length) carry = s - length;
                }
                else
                {
                    List<Vector2> nodes = (d.nodeList != null && d.nodeList.Count > 1) ? d.nodeList : so.nodeList;
                    if (nodes == null || nodes.Count < 2) nodes = new List<Vector2> { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };
                    float step = Mathf.Max(0.5f, (end - start) / Mathf.Max(1, pts.Count - 1));
                    int rowStart = verts.Count;
                    int rows = 0;
                    for (float s = start; ; s += step)
                    {
                        if (s > end) s = end;
                        Vector3 p = OOCDOQQQCO(pts, s, out Vector3 dir);
                        Vector3 right = OCODCDQQOO(dir);
                        for (int n = 0; n < nodes.Count; n++)
                        {
                            Vector3 v = p + right * (side + nodes[n].x) + Vector3.up * (up + nodes[n].y);
                            if (so.snapToTerrain) v.y = ERNetworkTools.ODOODDDDQD(v, scr) + up + nodes[n].y;
                            verts.Add(holder.transform.InverseTransformPoint(v));
                            uvs.Add(new Vector2((float)n / (nodes.Count - 1), s * so.uvy));
                        }
                        rows++;
                        if (s >= end) break;
                    }
                    for (int r = 0; r < rows - 1; r++)
                    {
                        for (int n = 0; n < nodes.Count - 1; n++)
                        {
                            int a = rowStart + r * nodes.Count + n;
                            int b = a + nodes.Count;
                            tris.Add(a); tris.Add(b); tris.Add(a + 1);
                            tris.Add(a + 1); tris.Add(b); tris.Add(b + 1);
                        }
                    }
                }
            }
            // combined copies: one mesh on the side object itself
            if (so.combine && so.objectType == SideObject.objTypes.UnityGameObject)
            {
                ERMeshCombineUtility.CombineMesh(holder, null, null, false);
                inst.combined = holder.GetComponent<MeshFilter>() != null;
            }
            if (verts.Count > 0)
            {
                Mesh mesh = new Mesh();
                mesh.name = so.name;
                mesh.vertices = verts.ToArray();
                mesh.uv = uvs.ToArray();
                mesh.triangles = tris.ToArray();
                mesh.RecalculateNormals();
                mesh.RecalculateBounds();
                holder.AddComponent<MeshFilter>().sharedMesh = mesh;
                MeshRenderer mr = holder.AddComponent<MeshRenderer>();
                if (so.material != null) mr.sharedMaterial = so.material;
                if (so.collider) holder.AddComponent<MeshCollider>().sharedMesh = mesh;
            }
        }

        // Removes all side objects of the road from the scene.
        public static void ODQCQODOOQ(ERModularBase scr, ERModularRoad road)
        {
            OQDCQQQDCO(road, null);
        }

        // Rebuilds all active side objects of the road.
        public static void ODQDCQQCDD(ERModularBase scr, ERModularRoad road, bool flag)
        {
            if (road == null) return;
            OQDCQQQDCO(road, null);
            foreach (ERSORoadExt e in road.soDataExt)
            {
                if (e != null && e.active && e.sideObject != null) OCCDOQCQDO(scr, road, e.sideObject);
            }
        }

        // Removes a deleted side object from every road and road type of the network.
        public static void ODCOODDQDQ(ERModularBase scr, SideObject so)
        {
            if (scr == null || so == null) return;
            foreach (ERModularRoad road in scr.gameObject.GetComponentsInChildren<ERModularRoad>())
            {
                bool relocated = false;
                ODCDOODDQC(road, so, ref relocated);
                road.soDataExt.RemoveAll(e => e == null || e.sideObject == so || e.id == so.id);
            }
            foreach (ERRoadTypes rt in scr.roadTypes)
            {
                if (rt != null && rt.soDataExt != null) rt.soDataExt.RemoveAll(e => e == null || e.sideObject == so || e.id == so.id);
            }
        }

        // Adds a new side object (inactive) to every road and road type of the network.
        public static void OOQDQQDCDO(ERModularBase scr, SideObject so)
        {
            if (scr == null || so == null) return;
            List<SideObject> one = new List<SideObject> { so };
            foreach (ERModularRoad road in scr.gameObject.GetComponentsInChildren<ERModularRoad>())
            {
                List<ERSORoadExt> list = road.soDataExt;
                OQCOQCCCCQ(one, ref list);
                road.soDataExt = list;
            }
            foreach (ERRoadTypes rt in scr.roadTypes)
            {
                if (rt == null) continue;
                List<ERSORoadExt> list = rt.soDataExt;
                OQCOQCCCCQ(one, ref list);
                rt.soDataExt = list;
            }
        }

        // The side object's sideways distance changed: every marker of the road takes it.
        public static void OCOCCDQQCC(ERModularRoad road, SideObject so)
        {
            if (road == null || so == null) return;
            foreach (ERMarkerExt m in road.markersExt)
            {
                ERSOMarkerExt d = OQDQDCCQOQ(m, so);
                if (d != null) d.sidewaysDistance = so.splinePosition;
            }
        }

        // ---- helpers

        // the road's entry for the side object
        public static ERSORoadExt OCQQODQQCO(ERModularRoad road, SideObject so)
        {
            foreach (ERSORoadExt e in road.soDataExt)
            {
                if (e != null && (e.sideObject == so || (so != null && e.id == so.id))) return e;
            }
            return null;
        }

        // the marker's data for the side object
        public static ERSOMarkerExt OQDQDCCQOQ(ERMarkerExt m, SideObject so)
        {
            if (m == null || so == null) return null;
            foreach (ERSOMarkerExt d in m.soData)
            {
                if (d != null && (d.sideObject == so || d.id == so.id)) return d;
            }
            return null;
        }

        // destroys the road's side object instances of so (all when so is null)
        static void OQDCQQQDCO(ERModularRoad road, SideObject so)
        {
            if (road == null) return;
            List<GameObject> dead = new List<GameObject>();
            foreach (Transform child in road.transform)
            {
                ERSideObjectInstance inst = child.GetComponent<ERSideObjectInstance>();
                if (inst == null) continue;
                if (so == null || inst.so == so || inst.id == so.id) dead.Add(child.gameObject);
            }
            foreach (GameObject go in dead) Object.DestroyImmediate(go);
        }

        // spline points of the section from marker to the next marker
        public static List<Vector3> OCDQOQDQCQ(ERModularRoad road, int marker)
        {
            List<Vector3> result = new List<Vector3>();
            List<Vector3> sp = road.soSplinePoints;
            if (sp == null || sp.Count < 2 || marker < 0 || marker >= road.markersExt.Count) return result;
            int a = Mathf.Clamp(road.markersExt[marker].startSplinePoint, 0, sp.Count - 1);
            int b = marker + 1 < road.markersExt.Count ? Mathf.Clamp(road.markersExt[marker + 1].startSplinePoint, 0, sp.Count - 1) : sp.Count - 1;
            if (b <= a) b = Mathf.Min(sp.Count - 1, a + 1);
            for (int i = a; i <= b; i++) result.Add(sp[i]);
            return result;
        }

        // length of a polyline on the XZ plane
        public static float OQDDCQQCOC(List<Vector3> pts)
        {
            float len = 0f;
            for (int i = 0; i < pts.Count - 1; i++) len += OCDOQCQODO(pts[i], pts[i + 1]);
            return len;
        }

        // point at distance s along the polyline (XZ distance), with the direction there
        public static Vector3 OOCDOQQQCO(List<Vector3> pts, float s, out Vector3 dir)
        {
            dir = Vector3.forward;
            if (pts.Count == 0) return Vector3.zero;
            if (pts.Count == 1) return pts[0];
            if (s < 0f) s = 0f;
            for (int i = 0; i < pts.Count - 1; i++)
            {
                float l = OCDOQCQODO(pts[i], pts[i + 1]);
                Vector3 d = pts[i + 1] - pts[i];
                if (d != Vector3.zero) dir = d.normalized;
                if (s <= l || i == pts.Count - 2)
                {
                    float t = l > 0f ? Mathf.Clamp01(s / l) : 0f;
                    return Vector3.Lerp(pts[i], pts[i + 1], t);
                }
                s -= l;
            }
            return pts[pts.Count - 1];
        }

        // right-hand direction on the XZ plane
        public static Vector3 OCODCDQQOO(Vector3 dir)
        {
            Vector3 r = new Vector3(dir.z, 0f, -dir.x);
            return r == Vector3.zero ? Vector3.right : r.normalized;
        }

        static float OCDOQCQODO(Vector3 a, Vector3 b)
        {
            float dx = b.x - a.x, dz = b.z - a.z;
            return Mathf.Sqrt(dx * dx + dz * dz);
        }
    }
}
