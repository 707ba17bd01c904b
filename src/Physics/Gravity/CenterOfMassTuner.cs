/*
 * Overrides the Rigidbody2D's center of mass with a marker's local position at Start and draws a
 * red sphere there in the scene view. Without a marker, the body keeps its own center.
 */
using UnityEngine;

namespace Physics.Gravity
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class CenterOfMassTuner : MonoBehaviour
    {
        [SerializeField] private Transform centerOfMassMarker;
        [SerializeField] private Rigidbody2D rb;

        private void OnValidate()
        {
            if (rb == null)
            {
                rb = GetComponent<Rigidbody2D>();
            }
        }

        private void Start()
        {
            if (centerOfMassMarker != null)
            {
                // localPosition is relative to the marker's parent, so it matches the body's local
                // space only when the marker is a direct child.
                rb.centerOfMass = centerOfMassMarker.localPosition;
            }
        }

        private void OnDrawGizmos()
        {
            if (centerOfMassMarker != null)
            {
                Gizmos.color = Color.red;
                // Converts the point to world space through this transform, matching where the
                // body places its center.
                Gizmos.DrawSphere(transform.TransformPoint(centerOfMassMarker.localPosition), .1f);
            }
        }
    }
}
