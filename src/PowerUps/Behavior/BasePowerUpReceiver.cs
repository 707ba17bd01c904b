/*
 * Marks a GameObject as able to receive power-ups and applies each effect it gets to that same
 * GameObject.
 */
using UnityEngine;

namespace PowerUps.Behavior{
    public class BasePowerUpReceiver : MonoBehaviour, IPowerUpReceiver{
        public void ApplyPowerUp(PowerUpEffect effect) {
            effect.ApplyEffect(gameObject);
        }
    }
}
