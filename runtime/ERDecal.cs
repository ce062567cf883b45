/*
 * Holds the settings of one decal preset as a ScriptableObject: the prefab or textured strip it
 * draws, where along the road it sits, its offsets, and its uv rectangles and break points.
 * CreateInstance gives each new decal an id from a static counter and names it after its prefab.
 * CopyDecal copies settings between presets, and OQOODDODDO extends that copy with the prefab and
 * base width.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace EasyRoads3Dv3
{
    public enum ERDecalType { decal, blob, connection, crosswalk }
    public enum ERDecalPosition { start, end, startAndEnd }

    // a decal preset of a road type: a prefab decal or a textured strip (blob, connection, crosswalk)
    public class ERDecal : ScriptableObject
    {
        public int id;
        public ERDecalType type = ERDecalType.decal;
        public GameObject decalPrefab;
        public float baseWidth = 6f;
        public bool collapsed;
        public int priority;
        public ERDecalPosition position = ERDecalPosition.start;
        public float scale = 1f;
        public float heightOffset = 0.02f;
        public float endRotation = 180f;
        public Material material;
        public float width = 1f;
        public float length = 1f;
        public float xOffset;
        public float startOffset;
        public float endOffset;
        /// <summary>
        /// Each uv pair defaults to the full texture, with left top (0, 1) and right bottom (1, 0).
        /// </summary>
        public Vector2 uvLeftTop = new Vector2(0, 1);
        public Vector2 uvRightBottom = new Vector2(1, 0);
        public Vector2 uvLeftTop1 = new Vector2(0, 1);
        public Vector2 uvRightBottom1 = new Vector2(1, 0);
        public Vector2 uvLeftTop2 = new Vector2(0, 1);
        public Vector2 uvRightBottom2 = new Vector2(1, 0);
        /// <summary>
        /// The y values of the break points are fractions of the decal length; MatchDistances turns
        /// them into distances.
        /// </summary>
        public List<Vector2> uvBreakPoints = new List<Vector2>();
        public List<float> distances = new List<float>();

        /// <summary>
        /// Static, so it is not saved with assets and starts again at 1 whenever the script domain
        /// reloads; ids are unique only among decals made since then.
        /// </summary>
        static int nextId = 1;

        /// <summary>
        /// Has the same name as ScriptableObject.CreateInstance but takes other parameters, so
        /// calls with a prefab and a width land here.
        /// </summary>
        public static ERDecal CreateInstance(GameObject prefab, float baseWidth)
        {
            ERDecal d = CreateInstance<ERDecal>();
            d.id = nextId++;
            d.decalPrefab = prefab;
            d.baseWidth = baseWidth;
            // The new decal takes its prefab's name when a prefab is given.
            d.OOOQQQOQDO();
            return d;
        }

        // the prefab changed: take its name
        public void OOOQQQOQDO()
        {
            // A null prefab leaves the name unchanged.
            if (decalPrefab != null) name = decalPrefab.name;
        }

        // one distance per uv break point, spread over the decal length by the break points' v
        public void MatchDistances(ref List<float> dists, List<Vector2> breakPoints, float decalLength)
        {
            // The caller's list is replaced, not filled, and null break points give an empty list:
            // break points with v 0.25 and 0.75 on an 8-unit decal give distances 2 and 6.
            List<float> res = new List<float>();
            if (breakPoints != null)
                foreach (Vector2 p in breakPoints) res.Add(p.y * decalLength);
            dists = res;
        }

        // copies every setting of source into target (prefab, id and width stay)
        public static void CopyDecal(ERDecal source, ERDecal target)
        {
            if (source == null || target == null) return;
            target.type = source.type;
            // The name is copied too, so the target shows the source's name.
            target.name = source.name;
            target.collapsed = source.collapsed;
            target.priority = source.priority;
            target.position = source.position;
            target.scale = source.scale;
            target.heightOffset = source.heightOffset;
            target.endRotation = source.endRotation;
            target.material = source.material;
            target.width = source.width;
            target.length = source.length;
            target.xOffset = source.xOffset;
            target.startOffset = source.startOffset;
            target.endOffset = source.endOffset;
            target.uvLeftTop = source.uvLeftTop;
            target.uvRightBottom = source.uvRightBottom;
            target.uvLeftTop1 = source.uvLeftTop1;
            target.uvRightBottom1 = source.uvRightBottom1;
            target.uvLeftTop2 = source.uvLeftTop2;
            target.uvRightBottom2 = source.uvRightBottom2;
            // The lists are copied so later edits to one decal's break points or distances don't
            // change the other.
            target.uvBreakPoints = new List<Vector2>(source.uvBreakPoints);
            target.distances = new List<float>(source.distances);
        }

        // duplicate of a decal into another road type: all settings, prefab and width included
        public static void OQOODDODDO(ERDecal source, ERDecal target)
        {
            if (source == null || target == null) return;
            CopyDecal(source, target);
            // The id still stays with the target.
            target.decalPrefab = source.decalPrefab;
            target.baseWidth = source.baseWidth;
        }
    }
}
