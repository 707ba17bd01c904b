/*
 * Activates the power-up supplied by the subclass through GetPowerUp, then destroys its own
 * GameObject when destroyOnTrigger is set.
 */
using UnityEngine;

namespace PowerUps.Behavior {
    public abstract class BasePowerUpObjectContainer : MonoBehaviour {
        [SerializeField] private bool destroyOnTrigger;

        public void Activate(bool value) {
            GetPowerUp().Activate(value);
            if (destroyOnTrigger) Destroy(gameObject);
        }

        public abstract IPowerUp GetPowerUp();
    }
}
