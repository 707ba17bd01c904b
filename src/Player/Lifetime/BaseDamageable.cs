/*
 * Tracks an integer health value clamped between 0 and maxHealth and raises events when damage,
 * healing or death happens. Damage never takes health below 0; for example, 3 health hit for 5
 * reports 3 damage, reaches 0 and raises OnKill. Heal is ignored once dead and caps at maxHealth,
 * but OnHealed reports the requested amount rather than the amount applied.
 */
using System;
using UnityEngine;

namespace Player.Lifetime {
    public class BaseDamageable : MonoBehaviour, IDamageable, IHealable {
        [Header("Health")] 
        [SerializeField] private int health = 0;
        public int Health => health;

        [Header("Max health")] 
        [SerializeField] private int maxHealth = 0;
        public int MaxHealth => maxHealth;

        public bool IsDead => Health <= 0;

        public event EventHandler<int> OnHealed;
        public event EventHandler<int> OnDamaged;
        public event EventHandler OnKill;
        
        public virtual void Damage(int damage) {
            if (damage > health) damage = health;
            health -= damage;
            OnDamaged?.Invoke(this, damage);
            // At 0 health, a further Damage call is clamped to 0, reports 0 damage and raises
            // OnKill again.
            if (health == 0) {
                OnKill?.Invoke(this, EventArgs.Empty);
            }
        }
        
        public virtual void Heal(int amount) {
            if (IsDead) return;
            
            health += amount;
            if (health > maxHealth) health = maxHealth;
            
            OnHealed?.Invoke(this, amount);
        }
    }
}
