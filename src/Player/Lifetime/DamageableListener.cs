/*
 * Exposes damage and kill as inspector-assigned UnityEvents, passing the damage amount through to
 * damage listeners.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Player.Lifetime
{
    public class DamageableListener : BaseDamageableListener
    {
        [SerializeField] private UnityEvent<int> onDamaged;

        [SerializeField] private UnityEvent onKilled;

        protected override void OnDamaged(int damage)
        {
            onDamaged?.Invoke(damage);
        }

        protected override void OnKilled()
        {
            onKilled?.Invoke();
        }
    }
}
