/*
 * Reshapes a polygon collider to match the physics shape of the latest sprite it was given.
 * UpdatePolygonCollider only records the sprite. The next FixedUpdate rebuilds the paths when that
 * sprite differs from the last one applied, simplifying each outline with the configured
 * tolerance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Physics.Colliders
{
    public class SpriteUpdatedCollider : MonoBehaviour
    {
        [Header("Polygon collider")]
        [SerializeField] private PolygonCollider2D polygonCollider;

        [Range(0, .1f)]
        [SerializeField] private float tolerance  = 0.05f;

        /// <summary>
        /// Buffers reused and cleared for each shape, so rebuilds don't allocate new lists.
        /// </summary>
        private readonly List<Vector2> points = new();
        private readonly List<Vector2> pointsToKeep = new();
        
        private Sprite previousSprite;
        private Sprite nextSprite;

        public void UpdatePolygonCollider(Sprite sprite)
        {
            nextSprite = sprite;
        }

        private void FixedUpdate()
        {
            UpdatePhysics();
        }

        private void UpdatePhysics()
        {
            // An unchanged sprite skips the rebuild, including when none has been set, since both
            // start null.
            if (nextSprite == previousSprite)
            {
                previousSprite = nextSprite;
                return;
            }

            var shapeCount = nextSprite.GetPhysicsShapeCount();
            // The path count follows the sprite's shape count, dropping any extra paths left from
            // an earlier sprite.
            polygonCollider.pathCount = shapeCount;

            for (var i = 0; i < shapeCount; i++)
            {
                points.Clear();
                pointsToKeep.Clear();

                nextSprite.GetPhysicsShape(i, points);

                // A larger tolerance removes more points and gives a coarser outline.
                LineUtility.Simplify(points, tolerance, pointsToKeep);

                polygonCollider.SetPath(i, pointsToKeep);
            }
            
            previousSprite = nextSprite;
        }
        

        }
}
