/*
 * Forwards a damageable's damage and kill events to abstract hooks for subclasses. The handlers
 * are stored in fields in Start so OnDestroy can remove exactly the same delegates. A subclass
 * overriding Start or OnDestroy must call the base version to keep subscription balanced.
 */
using System;
using UnityEngine;

namespace Player.Lifetime
{
    public abstract class BaseDamageableListener : MonoBehaviour
    {
        [SerializeField] private BaseDamageable damageable;

        private EventHandler<int> damagedHandler;
        private EventHandler killHandler;

        protected virtual void Start()
        {
            damagedHandler = (sender, damage) =>
            {
                OnDamaged(damage);
            };

            killHandler = (sender, args) =>
            {
                OnKilled();
            };

            damageable.OnDamaged += damagedHandler;

            damageable.OnKill += killHandler;
        }

        protected virtual void OnDestroy()
        {
            damageable.OnDamaged -= damagedHandler;

            damageable.OnKill -= killHandler;
        }

        protected abstract void OnDamaged(int damage);

        protected abstract void OnKilled();
    }
}
