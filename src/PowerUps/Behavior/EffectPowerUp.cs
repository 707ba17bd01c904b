using UnityEngine;

namespace PowerUps.Behavior {
    /// <summary>
    /// Applies its effect to its receiver each time it is activated; deactivating has nothing to undo.
    /// </summary>
    public class EffectPowerUp : MonoBehaviour, IPowerUp {
        [SerializeField] private PowerUpEffect powerUpEffect;
        [SerializeField] private BasePowerUpReceiver receiver;

        public void Activate(bool value) {
            if (value) receiver.ApplyPowerUp(powerUpEffect);
        }
    }
}
