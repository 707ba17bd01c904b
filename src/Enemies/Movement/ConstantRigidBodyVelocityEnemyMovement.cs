/*
 * Each physics step overwrites the horizontal velocity with +speed for Right or -speed for Left,
 * so forces and collisions change it for at most one step. The vertical velocity is kept, so
 * gravity still acts. Example: speed 5 and Left give x velocity -5.
 */
using Physics.SpeedBehavior;
using UnityEngine;

namespace Enemies.Movement
{
    /// <summary>
    /// Keeps the rigidbody's horizontal velocity at a constant speed in its direction.
    /// </summary>
    [RequireComponent(typeof(Rigidbody2D))]
    public class ConstantRigidBodyVelocityEnemyMovement : MonoBehaviour
    {
        [Header("Speed")] [SerializeField] private float speed = 5f;
        [Header("Direction")] [SerializeField] private DisplacementDirection direction;

        public DisplacementDirection Direction => direction;

        private Rigidbody2D rigidBody;

        private void Awake()
        {
            rigidBody = GetComponent<Rigidbody2D>();
        }

        private void FixedUpdate()
        {
            var sign = direction == DisplacementDirection.Right ? 1 : -1;
            rigidBody.velocity = new Vector2(sign * speed, rigidBody.velocity.y);
        }
    }
}
