/*
 * Fires the base power-up trigger, after an optional pickup sound, when an object on the layer
 * named Player hits this one in a physics collision rather than a trigger overlap.
 */
using Assets.Scripts.Audio.Effects;
using GameBehaviour;
using UnityEngine;

namespace PowerUps.Triggers{
    public class PlayerTouchedPowerUpTrigger : BasePowerUpTrigger{
        [Header("Audio")]
        [SerializeField] [Tooltip("Efecto de sonido que se reproduce cuando el jugador recoge el power-up")]
        private AudioClip powerUpPickupSoundEffect;
        
        private LayerMask playerMask;
        void Start(){
            playerMask = LayerMask.GetMask("Player");
        }

        void OnCollisionEnter2D(Collision2D collision){
            // The check passes only when the other object's layer bit is already in playerMask.
            // For example, Player on layer 6 gives a mask of 64, and 64 | 64 equals 64; any other
            // layer adds a new bit and fails.
            if(playerMask == (playerMask | (1 << collision.gameObject.layer))){
                PlayPowerUpPickupSound();
                Trigger();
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
