using UnityEngine;

namespace Geometry.Curves
{
    /// <summary>
    /// A straight curve sampled at n evenly spaced points, both ends included.
    /// </summary>
    public class Line
    {
        private readonly int nPoints;

        public Vector2 StartPoint { get; set; }
        public Vector2 EndPoint { get; set; }

        public Line(int nPoints)
        {
            this.nPoints = nPoints;
        }

        public Vector2[] GetCurvePoints()
        {
            var points = new Vector2[nPoints];
            for (var i = 0; i < nPoints; i++)
            {
                points[i] = Vector2.Lerp(StartPoint, EndPoint, (float)i / (nPoints - 1));
            }

            return points;
        }
    }
}
