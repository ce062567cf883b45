using System.Collections.Generic;
using UnityEngine;

namespace EasyRoads3Dv3
{
    // Polygon helpers.
    public static class ERPolygonUtility
    {
        // True when (x, y) lies inside the polygon formed by the first count points (even-odd rule).
        public static bool OOCCOQQQOD(int count, List<Vector2> poly, float x, float y)
        {
            if (poly == null) return false;
            if (count > poly.Count) count = poly.Count;
            bool inside = false;
            for (int i = 0, j = count - 1; i < count; j = i++)
            {
                Vector2 a = poly[i];
                Vector2 b = poly[j];
                if ((a.y > y) != (b.y > y) && x < (b.x - a.x) * (y - a.y) / (b.y - a.y) + a.x)
                    inside = !inside;
            }
            return inside;
        }
    }
}
