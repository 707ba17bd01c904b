/*
 * Moves the control points of a sibling curve ground collider toward matching target transforms
 * each frame and rebuilds its edge collider. Points are paired with targets by index, so both
 * arrays need the same length. Each point eases toward its target with a frame-rate-scaled lerp
 * and stops once within DELTA.
 */
using System;
using UnityEngine;

namespace Physics.Colliders
{
    [RequireComponent(typeof(StaticCurveGroundCollider))]
    public class MovingCurveGroundCollider : MonoBehaviour
    {
        [SerializeField] private StaticCurveGroundCollider curveCollider;
        [SerializeField] private Transform[] targetPoints;

        [Range(1f, 5f)] [SerializeField] private float softness;

        /// <summary>
        /// The distance in world units below which a point counts as arrived.
        /// </summary>
        private const float DELTA = 0.1f;

        private void OnValidate()
        {
            // Fetched again on every inspector change, so the reference always matches the
            // required component.
            curveCollider = GetComponent<StaticCurveGroundCollider>();

            if (targetPoints.Length != curveCollider.Points.Length)
            {
                Debug.LogError("It is needed the same number of points than target points for MovingCurveGroundCollider: " + name);
            }
        }

        private void Update()
        {
            // The order matters: points move first, curve endpoints are copied from them, then the
            // edge is rebuilt.
            UpdatePoints();
            curveCollider.UpdateCurves();
            curveCollider.SetColliderPoints();
        }

        private void UpdatePoints()
        {
            var modified = false;
            var length = curveCollider.Points.Length;
            for (var i = 0; i < length; i++)
            {
                if ((curveCollider.Points[i].position - targetPoints[i].position).magnitude > DELTA)
                {
                    // The lerp factor is deltaTime times softness. At 60 fps with softness 3 that
                    // is 0.05, so each frame covers 5% of the remaining gap.
                    curveCollider.Points[i].position = Vector3.Lerp(curveCollider.Points[i].position,
                        targetPoints[i].position, Time.deltaTime * softness);
                    modified = true;
                }
            }

            if (modified)
            {
                curveCollider.SetColliderPoints();
            }
                
        }

        public void SetTargets(Vector3[] targets)
        {
            // This only logs. The loop below indexes targetPoints by targets.Length, so a longer
            // targets array throws.
            if (targets.Length != targetPoints.Length)
            {
                Debug.LogError("Not same length than TargetPoints for MovingCurveGroundCollider: "+ name);
            }

            for (var i = 0; i < targets.Length; i++)
            {
                targetPoints[i].position = targets[i];
            }
        }
    }
}
