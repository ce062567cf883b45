/*
 * Imports roads from an OSM XML file into the scene's road network. Extract first takes the
 * combined XZ extent of all terrains, then gathers the node coordinates and settles the latitude /
 * longitude range. Each way whose highway class the network enables is turned into a new road
 * under "Road Objects", with one marker per usable node. OQOQDCQDDC picks the road type from the
 * network's OSM settings, and OCQDOQDDQO picks the road width. The terrain surface sets each
 * point's height, and UpdateRoad then builds the road.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using UnityEngine;

namespace EasyRoads3Dv3
{
    // OSM import.
    public static class EROSMReader
    {
        // Reads the OSM file's ways whose highway class is switched on in the network's OSM settings and adds a road
        // of the class's road type for each: latitude / longitude (the Global Terrain Coordinates if set, else the
        // file's bounds) are laid out over the terrains' extent (north = +z), heights follow the terrain.
        public static void Extract(string osmFile)
        {
            // A null, empty or missing path ends the import silently, before the scene is
            // searched.
            if (string.IsNullOrEmpty(osmFile) || !File.Exists(osmFile)) return;
            ERModularBase scr = Object.FindObjectOfType<ERModularBase>();
            Terrain[] terrains = Object.FindObjectsOfType<Terrain>();
            if (scr == null || terrains.Length == 0)
            {
                Debug.LogWarning("The OSM import needs a road network and a terrain in the scene");
                return;
            }
            // The extent starts inverted so that the first terrain sets it; several terrains are
            // treated as one rectangle covering all of them.
            Vector2 min = new Vector2(float.MaxValue, float.MaxValue), max = new Vector2(float.MinValue, float.MinValue);
            foreach (Terrain t in terrains)
            {
                Vector3 p = t.transform.position, size = t.terrainData.size;
                min = Vector2.Min(min, new Vector2(p.x, p.z));
                max = Vector2.Max(max, new Vector2(p.x + size.x, p.z + size.z));
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(osmFile);
            Dictionary<string, (double lat, double lon)> nodes = new Dictionary<string, (double lat, double lon)>();
            double minLat = double.MaxValue, maxLat = double.MinValue, minLon = double.MaxValue, maxLon = double.MinValue;
            // Only nodes with id, lat and lon are kept, and a repeated id keeps its last
            // coordinates. The node range collected here is used only when the file has no usable
            // bounds element.
            foreach (XmlNode n in doc.GetElementsByTagName("node"))
            {
                if (n.Attributes["id"] == null || n.Attributes["lat"] == null || n.Attributes["lon"] == null) continue;
                double lat = D(n, "lat"), lon = D(n, "lon");
                nodes[n.Attributes["id"].Value] = (lat, lon);
                minLat = System.Math.Min(minLat, lat);
                maxLat = System.Math.Max(maxLat, lat);
                minLon = System.Math.Min(minLon, lon);
                maxLon = System.Math.Max(maxLon, lon);
            }
            // When a bounds element carries minlat, its four values replace the range taken from
            // the nodes.
            XmlNode b = doc.GetElementsByTagName("bounds").Count > 0 ? doc.GetElementsByTagName("bounds")[0] : null;
            if (b != null && b.Attributes["minlat"] != null)
            {
                minLat = D(b, "minlat");
                maxLat = D(b, "maxlat");
                minLon = D(b, "minlon");
                maxLon = D(b, "maxlon");
            }
            // Each non-zero Global Terrain Coordinates value overrides its own bound, so one side
            // can be set while the others come from the file.
            if (scr.osmTerrainLeftLat != 0) minLat = scr.osmTerrainLeftLat;
            if (scr.osmTerrainRightLat != 0) maxLat = scr.osmTerrainRightLat;
            if (scr.osmTerrainTopLon != 0) minLon = scr.osmTerrainTopLon;
            if (scr.osmTerrainBottomLon != 0) maxLon = scr.osmTerrainBottomLon;
            // The bounds are swapped when given in reverse order, so the division below always
            // runs over a positive span.
            if (minLat > maxLat) { double t = minLat; minLat = maxLat; maxLat = t; }
            if (minLon > maxLon) { double t = minLon; minLon = maxLon; maxLon = t; }
            // An empty file or a zero-width span stops the import before any road is made, which
            // also avoids dividing by zero.
            if (nodes.Count == 0 || maxLat <= minLat || maxLon <= minLon) return;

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
                    else if (c.Name == "nd" && c.Attributes["ref"] != null && nodes.TryGetValue(c.Attributes["ref"].Value, out var ll))
                    {
                        // Nodes outside the range are dropped, so the remaining points of a way
                        // that leaves and re-enters the area are joined directly.
                        if (ll.lat < minLat || ll.lat > maxLat || ll.lon < minLon || ll.lon > maxLon) continue;
                        // Longitude maps to x and latitude to z, both linearly. With a longitude
                        // range of 10..11, lon 10.25 and terrains spanning x 0..1000, the point
                        // lands at x = 250.
                        Vector3 p = new Vector3(min.x + (float)((ll.lon - minLon) / (maxLon - minLon)) * (max.x - min.x), 0f,
                            min.y + (float)((ll.lat - minLat) / (maxLat - minLat)) * (max.y - min.y));
                        scr.FloatMarkerToGround(ref p);
                        // A point within 0.01 of the previous one is skipped, so repeated nodes
                        // give no zero-length segments.
                        if (pts.Count == 0 || Vector3.Distance(pts[pts.Count - 1], p) > 0.01f) pts.Add(p);
                    }
                }
                int roadType = OQOQDCQDDC(scr, highway);
                // Disabled or unknown classes are skipped, and so is a way with fewer than two
                // points left inside the area.
                if (roadType < 0 || pts.Count < 2) continue;
                // count rises only for roads actually created, so the numbers in the names run 0,
                // 1, 2 without gaps. An unnamed way uses its highway class instead.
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
                // A road type of 0, or one beyond the network's list, leaves the road with its
                // default settings and the class width.
                if (roadType > 0 && roadType <= scr.roadTypes.Count)
                    ERRoadTypes.OCDQCQCQDQ(scr.roadTypes[roadType - 1], road, true, 1, false);
                road.UpdateRoad(false, false);
                count++;
            }
            Debug.Log("OSM import: " + count + " roads created");
        }

        /// <summary>
        /// The invariant culture makes "52.37" parse the same on any system locale; text that is
        /// not a number throws a FormatException.
        /// </summary>
        static double D(XmlNode n, string attribute)
        {
            return double.Parse(n.Attributes[attribute].Value, CultureInfo.InvariantCulture);
        }

        // the road type (1-based, 0 = none) picked for the highway class in the OSM settings; -1 when the class is off
        static int OQOQDCQDDC(ERModularBase scr, string highway)
        {
            // A way without a highway tag passes null, which falls to the default case and is
            // skipped.
            switch (highway)
            {
                case "motorway": return scr.osmMotorwayFlag ? scr.osmMotorway : -1;
                case "motorway_link": return scr.osmMotorwayLinkFlag ? scr.osmMotorwayLink : -1;
                case "trunk": case "trunk_link": return scr.osmTrunkFlag ? scr.osmTrunk : -1;
                case "primary": case "primary_link": return scr.osmPrimaryFlag ? scr.osmPrimary : -1;
                case "secondary": case "secondary_link": return scr.osmSecondaryFlag ? scr.osmSecondary : -1;
                case "tertiary": case "tertiary_link": return scr.osmTertiaryFlag ? scr.osmTertiary : -1;
                case "residential": case "living_street": return scr.osmResidentialFlag ? scr.osmResidential : -1;
                case "service": return scr.osmServiceFlag ? scr.osmService : -1;
                case "track": return scr.osmTrackFlag ? scr.osmTrack : -1;
                case "path": case "footway": case "cycleway": return scr.osmPathFlag ? scr.osmPath : -1;
                case "unclassified": case "road": return scr.osmUnclassifiedFlag ? scr.osmUnclassified : -1;
                default: return -1;
            }
        }

        // road width by highway class
        static float OCQDOQDDQO(string highway)
        {
            // Any class not listed here, such as motorway_link or residential, gets 6.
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
