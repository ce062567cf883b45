using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using UnityEngine;

namespace EasyRoads3Dv3
{
    // OSM import.
    public static class OQQQQCDOQC
    {
        // Reads the OSM file's ways that carry a highway tag and adds a road for each to the road network in the
        // scene: latitude / longitude are laid out in metres around the centre of the data (north = +z), heights
        // follow the terrain.
        public static void Extract(string osmFile)
        {
            if (string.IsNullOrEmpty(osmFile) || !File.Exists(osmFile)) return;
            ERModularBase scr = Object.FindObjectOfType<ERModularBase>();
            if (scr == null)
            {
                Debug.LogWarning("No road network found in the scene");
                return;
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(osmFile);
            Dictionary<string, Vector2> nodes = new Dictionary<string, Vector2>();
            double minLat = double.MaxValue, maxLat = double.MinValue, minLon = double.MaxValue, maxLon = double.MinValue;
            foreach (XmlNode n in doc.GetElementsByTagName("node"))
            {
                if (n.Attributes["id"] == null || n.Attributes["lat"] == null || n.Attributes["lon"] == null) continue;
                double lat = double.Parse(n.Attributes["lat"].Value, CultureInfo.InvariantCulture);
                double lon = double.Parse(n.Attributes["lon"].Value, CultureInfo.InvariantCulture);
                nodes[n.Attributes["id"].Value] = new Vector2((float)lat, (float)lon);
                if (lat < minLat) minLat = lat;
                if (lat > maxLat) maxLat = lat;
                if (lon < minLon) minLon = lon;
                if (lon > maxLon) maxLon = lon;
            }
            if (nodes.Count == 0) return;
            double lat0 = (minLat + maxLat) * 0.5, lon0 = (minLon + maxLon) * 0.5;
            double mPerLat = 110540.0, mPerLon = 111320.0 * System.Math.Cos(lat0 * System.Math.PI / 180.0);

            Transform parent = scr.transform.Find("Road Objects");
            if (parent == null) parent = scr.transform;
            int count = 0;
            foreach (XmlNode way in doc.GetElementsByTagName("way"))
            {
                string highway = null, name = null;
                List<Vector3> pts = new List<Vector3>();
                foreach (XmlNode c in way.ChildNodes)
                {
                    if (c.Name == "tag" && c.Attributes["k"] != null && c.Attributes["v"] != null)
                    {
                        if (c.Attributes["k"].Value == "highway") highway = c.Attributes["v"].Value;
                        else if (c.Attributes["k"].Value == "name") name = c.Attributes["v"].Value;
                    }
                    else if (c.Name == "nd" && c.Attributes["ref"] != null && nodes.TryGetValue(c.Attributes["ref"].Value, out Vector2 ll))
                    {
                        Vector3 p = new Vector3((float)((ll.y - lon0) * mPerLon), 0f, (float)((ll.x - lat0) * mPerLat));
                        p.y = OOOCQCQDDO.ODOODDDDQD(p, scr);
                        if (pts.Count == 0 || Vector3.Distance(pts[pts.Count - 1], p) > 0.01f) pts.Add(p);
                    }
                }
                if (highway == null || pts.Count < 2) continue;
                GameObject go = new GameObject("road_" + count + "_" + (name ?? highway));
                go.AddComponent<MeshFilter>();
                go.AddComponent<MeshRenderer>().sharedMaterial = Resources.Load("Materials/roads/road material") as Material;
                go.AddComponent<MeshCollider>();
                go.transform.SetParent(parent, false);
                ERModularRoad road = go.AddComponent<ERModularRoad>();
                road.baseScript = scr;
                road.roadName = go.name;
                road.roadWidth = OCQDOQDDQO(highway);
                foreach (Vector3 p in pts)
                {
                    ERMarkerExt m = ERMarkerExt.CreateInstance(p, road, 0);
                    m.leftIndent = m.rightIndent = scr.minIndent;
                    m.leftSurrounding = m.rightSurrounding = scr.minSurrounding;
                    road.markersExt.Add(m);
                }
                road.ODDQOOCQDC(false, false);
                count++;
            }
            Debug.Log("OSM import: " + count + " roads created");
        }

        // road width by highway class
        static float OCQDOQDDQO(string highway)
        {
            switch (highway)
            {
                case "motorway": case "trunk": return 10f;
                case "primary": return 8f;
                case "secondary": case "tertiary": return 7f;
                case "footway": case "path": case "cycleway": return 2f;
                case "track": case "service": return 4f;
                default: return 6f;
            }
        }
    }
}
