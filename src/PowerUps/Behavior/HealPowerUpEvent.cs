/*
 * Provides a power-up effect asset, creatable from the asset menu, that heals the target by
 * healPoints (1 by default). Targets without an IHealable component are ignored.
 */
using Player.Lifetime;
using UnityEngine;

namespace PowerUps.Behavior{
    [CreateAssetMenu(menuName="PowerUps/HealPowerUp")]
    public class HealPowerUpEvent : PowerUpEffect{
        public int HealPoints => healPoints;
        [SerializeField] private int healPoints = 1;
        public override void ApplyEffect(GameObject target) {
            if(target.TryGetComponent(out IHealable healable)) {
                healable.Heal(HealPoints);
            }
        }
    }
}
