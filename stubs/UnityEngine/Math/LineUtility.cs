// Engine stand-in: LineUtility.Simplify (Ramer-Douglas-Peucker on a 2D polyline).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class LineUtility
    {
        // Keeps the points farther than tolerance from the line between the kept neighbours; the ends always stay.
        public static void Simplify(List<Vector2> points, float tolerance, List<Vector2> pointsToKeep)
        {
            pointsToKeep.Clear();
            if (points.Count < 3) { pointsToKeep.AddRange(points); return; }
            var keep = new bool[points.Count];
            keep[0] = keep[^1] = true;
            Mark(points, 0, points.Count - 1, tolerance, keep);
            for (int i = 0; i < points.Count; i++) if (keep[i]) pointsToKeep.Add(points[i]);
        }

        private static void Mark(List<Vector2> p, int first, int last, float tolerance, bool[] keep)
        {
            float max = 0; int index = -1;
            for (int i = first + 1; i < last; i++)
            {
                var d = Distance(p[i], p[first], p[last]);
                if (d > max) { max = d; index = i; }
            }
            if (index < 0 || max <= tolerance) return;
            keep[index] = true;
            Mark(p, first, index, tolerance, keep);
            Mark(p, index, last, tolerance, keep);
        }

        private static float Distance(Vector2 p, Vector2 a, Vector2 b)
        {
            var ab = b - a;
            var len = ab.magnitude;
            if (len < 1e-6f) return (p - a).magnitude;
            return System.Math.Abs(ab.x * (p.y - a.y) - ab.y * (p.x - a.x)) / len;
        }
    }
}
