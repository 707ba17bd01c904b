/*
 * Builds a ground edge collider from a chain of transforms. Each consecutive pair of points
 * defines one curve segment sampled with nCurvePoints, and the samples are joined into one edge.
 * Start creates the segments, copies point positions into them and fills the collider. The moving
 * variant calls UpdateCurves and SetColliderPoints again every frame.
 */
using System;
using System.Collections.Generic;
using Geometry.Curves;
using UnityEngine;

namespace Physics.Colliders
{
    [RequireComponent(typeof(EdgeCollider2D))]
    public class StaticCurveGroundCollider : MonoBehaviour
    {
        [SerializeField] protected Transform[] points;
        [SerializeField] private int nCurvePoints = 5;
        [SerializeField] private EdgeCollider2D edgeCollider;

        private Line[] curves;

        public Transform[] Points => points;
        public Line[] Curves => curves;

        protected void OnValidate()
        {
            if (points == null || points.Length < 2)
            {
                Debug.LogError("It is needed at least two points to create the curve for MovingCurveGroundCollider: " + name);
            }

            edgeCollider = GetComponent<EdgeCollider2D>();
        }

        protected void Start()
        {
            InitCurves();
            UpdateCurves();

            SetColliderPoints();
        }
        
        private void InitCurves()
        {
            // N points give N-1 segments; for example, four points give three segments.
            var length = Points.Length - 1;

            var linesTmp = new Line[length];
            for (var i = 0; i < length; i++)
            {
                linesTmp[i] = new Line(nCurvePoints);
            }

            curves = linesTmp;
        }

        public void UpdateCurves()
        {
            var length = Points.Length;
            for (var i = 0; i < length-1; i++)
            {
                // World positions are copied at call time, so later transform moves need another
                // call.
                Curves[i].StartPoint = Points[i].position;
                Curves[i].EndPoint = Points[i+1].position;
            }
        }
        public void SetColliderPoints()
        {
            var list = new List<Vector2>();
            var length = Curves.Length;
            for (var i = 0; i < length; i++)
            {
                var curvesPoints = Curves[i].GetCurvePoints();
                
                // Drops the last sample of every segment except the final one, since each segment
                // ends where the next starts. If each segment returns 5 samples, three segments
                // give 4+4+5 = 13 edge points.
                if (i < length - 1)
                {
                    Array.Resize(ref curvesPoints, curvesPoints.Length - 1);
                }

                list.AddRange(curvesPoints);
            }

            edgeCollider.SetPoints(list);
        }
    }
}
