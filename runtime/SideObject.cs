/*
 * A serializable side object definition (placement, random variation, colliders, UV and bridge
 * settings, and a 2D node shape) plus a helper for ids and copying. SetSideObject gives a fresh
 * definition a name, a category and a new id; OQOCQQCDQQ duplicates another definition under a new
 * id, while OQQCCQOOCC takes every matching field from a log entry. OQQOOCCCQQ and OQOOQQDQCQ set
 * the object type and supply a default node shape when fewer than two nodes exist. ERFieldCopy
 * copies public instance fields by reflection, matching them by name and type, and hands out ids
 * that keep rising within one run.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
namespace EasyRoads3Dv3
{
    // A side object definition (fence, wall, bridge, prop ...) placed along roads.
    [Serializable]
    public class SideObject : ScriptableObject
    {
        // objectType values: 0 mesh copies (the only kind that is combined into one mesh), 1 shape (track), 2 procedural (wall)
        public static class objTypes
        {
            /// <summary>
            /// UnityGameObject, Mesh and Decal all hold 0, so objectType alone cannot tell them
            /// apart.
            /// </summary>
            public const int UnityGameObject = 0;
            public const int Mesh = 0;
            public const int Decal = 0;
            public const int Track = 1;
            public const int Wall = 2;
            public const int PrefabMarker = 3;
        }

        /// <summary>
        /// `new` hides UnityEngine.Object.name, so this serialized label is separate from the name
        /// of the object itself.
        /// </summary>
        public new string name = "";
        public double id;
        public double timestamp;
        public int category;
        public int objectType;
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
        public Vector3 boxColliderScale = new Vector3(1f, 1f, 1f);
        public bool isStatic;
        public bool castShadows = true;
        public bool bridgeObject;
        public bool deformationObject;
        public float deformationOffset;
        public bool meshBoundsAlignment;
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
        /// Shape nodes with x across and y up; the track and wall defaults below are written here.
        /// </summary>
        public List<Vector2> nodeList = new List<Vector2>();
        public List<float> uvList = new List<float>();

        // new side object number nr in category cat
        public void SetSideObject(int nr, int cat)
        {
            // For example, nr 3 gives "New Side Object 3".
            name = "New Side Object " + nr;
            category = cat;
            id = ERFieldCopy.NewID();
            UpdateTimeStamp();
        }

        public void UpdateTimeStamp()
        {
            timestamp = ERFieldCopy.NewTimestamp();
        }

        // copy of another side object, new id
        public void OQOCQQCDQQ(SideObject so)
        {
            // Copies every public field with the same name and type, id and timestamp included;
            // the next lines then rename the copy (e.g. "Fence (copy)") and give it its own id and
            // timestamp.
            ERFieldCopy.Copy(so, this);
            name = so.name + " (copy)";
            id = ERFieldCopy.NewID();
            UpdateTimeStamp();
        }

        // restore from a log entry, keeps the log's id and timestamp
        public void OQQCCQOOCC(SideObjectLog log)
        {
            // No new timestamp is set; fields the log lacks, or holds with another type, keep
            // their current values.
            ERFieldCopy.Copy(log, this);
        }

        // a track (texture strip) is a flat shape across its width
        public void OQQOOCCCQQ(bool update)
        {
            objectType = objTypes.Track;
            // An existing shape of two or more nodes is kept as it is, so only a missing or
            // single-node shape becomes the default strip one unit wide, centred on 0.
            if (nodeList == null || nodeList.Count < 2)
            {
                nodeList = new List<Vector2> { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };
            }
            if (update) UpdateTimeStamp();
        }

        // a wall is an extruded closed shape; offset moves all its nodes
        public void OQOOQQDQCQ(Vector3 offset, bool update)
        {
            objectType = objTypes.Wall;
            if (nodeList == null || nodeList.Count < 2)
            {
                // Default is a closed rectangle 0.2 wide and 1 high, listed up, across and down.
                nodeList = new List<Vector2> { new Vector2(0f, 0f), new Vector2(0f, 1f), new Vector2(0.2f, 1f), new Vector2(0.2f, 0f) };
            }
            // Only x and y are used; offset.z is ignored. A newly created default shape is shifted
            // too.
            if (offset.x != 0f || offset.y != 0f)
            {
                // Vector2 is a struct and the list indexer returns a copy, so each element has to
                // be replaced. For example, offset (0.1, 0.5) turns (0, 1) into (0.1, 1.5).
                for (int i = 0; i < nodeList.Count; i++) nodeList[i] = new Vector2(nodeList[i].x + offset.x, nodeList[i].y + offset.y);
            }
            if (update) UpdateTimeStamp();
        }
    }

    // copies fields with equal names and types between side object / road type holders
    internal static class ERFieldCopy
    {
        /// <summary>
        /// Last id handed out, shared by every caller of NewID.
        /// </summary>
        static double lastID;

        public static double NewID()
        {
            double t = NewTimestamp();
            // Two calls within the same millisecond, or a clock that goes back, still get rising
            // ids: for example, after 1000 the next id is 1001.
            if (t <= lastID) t = lastID + 1;
            lastID = t;
            return t;
        }

        public static double NewTimestamp()
        {
            // Whole milliseconds elapsed since a fixed UTC epoch.
            return Math.Floor((DateTime.UtcNow - new DateTime(2000, 1, 1)).TotalMilliseconds);
        }

        public static void Copy(object src, object dst)
        {
            if (src == null || dst == null) return;
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
            foreach (FieldInfo df in dst.GetType().GetFields(flags))
            {
                // Readonly and const fields cannot be set and are skipped.
                if (df.IsInitOnly || df.IsLiteral) continue;
                FieldInfo sf = src.GetType().GetField(df.Name, flags);
                // Fields are looked up by the destination's names, so src and dst can be unrelated
                // types; a field with the same name but another type is left untouched.
                if (sf == null || sf.FieldType != df.FieldType) continue;
                object v = sf.GetValue(src);
                // Arrays also implement IList, so they are excluded here and cloned below.
                if (v is System.Collections.IList list && !(v is Array))
                {
                    // Builds a new list of the same type from the old one. The copy is shallow:
                    // reference elements are shared, while value elements such as Vector2 are
                    // copied.
                    v = Activator.CreateInstance(v.GetType(), list);
                }
                else if (v is Array arr)
                {
                    v = arr.Clone();
                }
                df.SetValue(dst, v);
            }
        }
    }
}
