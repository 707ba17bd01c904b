/*
 * Acts as a pickup: when a collider whose GameObject has an IPowerUpReceiver enters its trigger,
 * it plays an optional sound, hands its effect asset to the receiver and destroys itself.
 * Colliders without a receiver pass through with no effect.
 */
using Assets.Scripts.Audio.Effects;
using GameBehaviour;
using UnityEngine;

namespace PowerUps.Behavior{
    public class PowerUp : MonoBehaviour{
        [SerializeField] public PowerUpEffect powerUpEffect;
        
        [Header("Audio")]
        [SerializeField] [Tooltip("Efecto de sonido que se reproduce cuando el jugador recoge el power-up")]
        private AudioClip powerUpPickupSoundEffect;
        
        protected virtual void OnTriggerEnter2D(Collider2D collision) {
            if(collision.TryGetComponent(out IPowerUpReceiver receiver)) {
                PlayPowerUpPickupSound();
                receiver.ApplyPowerUp(powerUpEffect);
                // Destroy takes effect at the end of the frame, so the sound request and the
                // effect above are already done.
                Destroy(gameObject);
            }
        }
        
        private void PlayPowerUpPickupSound(){
            if(powerUpPickupSoundEffect == null) return;
            
            if(AudioEffectsManager.Instance != null) {
                AudioEffectsManager.Instance.PlaySoundEffect(powerUpPickupSoundEffect);
            }
        }
    }
}
