using UnityEngine;

namespace Enemies.CollisionBehavior
{
    /// <summary>
    /// Calls Interact with the other object when something on the "Player" layer collides with or
    /// enters the enemy.
    /// </summary>
    public abstract class BaseEnemyPlayerCollisionBehavior : MonoBehaviour
    {
        private void OnCollisionEnter2D(Collision2D collision)
        {
            CheckPlayer(collision.gameObject);
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            CheckPlayer(collision.gameObject);
        }

        private void CheckPlayer(GameObject other)
        {
            if (other.layer == LayerMask.NameToLayer("Player")) Interact(other);
        }

        protected abstract void Interact(GameObject player);
    }
}
