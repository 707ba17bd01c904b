/*
 * Drives a 2D character's jump from trigger contacts and a jump request. Entering or staying in a
 * trigger on one of the jumpable layers sets the grounded flag. Leaving one starts a short
 * coroutine that clears the flag after groundedDelay, so a jump still works just after stepping
 * off an edge. Jump needs the grounded flag and an elapsed cooldown, then applies an upward
 * impulse and plays an optional sound. The component disables itself when the linked damageable
 * raises OnKill, which also unsubscribes the handler and stops the pending coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Audio.Effects;
using Player.Lifetime;
using UnityEngine;
using UnityEngine.Serialization;

namespace Player.Movement {
    public class PlayerMovementController : MonoBehaviour {
        [Header("Rigid Body")] [SerializeField]
        private Rigidbody2D rigidBody;

        [Header("Base Damageable")] [SerializeField]
        private BaseDamageable damageable;

        /// <summary>
        /// Layer names are turned into a bitmask once in Awake, so changing this array at runtime
        /// has no effect.
        /// </summary>
        [SerializeField] private string[] jumpableLayerMasks;

        [Header("Variables")] [SerializeField] private float jumpForce = 20;
        /// <summary>
        /// This is the grace period after leaving ground contact during which a jump is still
        /// allowed.
        /// </summary>
        [Header("Ground delay")] private float groundedDelay = 0.045f;

        /// <summary>
        /// This starts at 0, so CanJump also refuses jumps until Time.time reaches jumpCooldown.
        /// </summary>
        private float LastJumpTime { get; set; }

        private int JumpableLayerMask { get; set; }

        [Header("Jump Cooldown")] [SerializeField]
        private float jumpCooldown = 0.2f;

        [Header("Audio")]
        [SerializeField]
        [Tooltip("Efecto de sonido que se reproduce cuando el jugador salta")]
        private AudioClip jumpSoundEffect;

        private bool isGrounded;

        [Header("Enable Debug")] [SerializeField] private bool enableDebugEvents;
        /// <summary>
        /// The setter only writes and logs on a real change, so repeated trigger-stay calls don't
        /// flood the log.
        /// </summary>
        private bool IsGrounded {
            get => isGrounded;
            set {
                if (isGrounded != value) {
                    isGrounded = value;
                    if (enableDebugEvents) {
                        Debug.Log($"IsGrounded changed to: {value}");
                    }
                }
            }
        }

        private Coroutine DelayGroundedCoroutine { get; set; } = null;

        /// <summary>
        /// In the editor, missing references are filled from components on the same GameObject.
        /// </summary>
        private void OnValidate() {
            if (rigidBody == null) rigidBody = GetComponent<Rigidbody2D>();
            if (damageable == null) damageable = GetComponent<BaseDamageable>();
        }

        void Awake() {
            JumpableLayerMask = LayerMask.GetMask(jumpableLayerMasks);
        }

        private void OnEnable() {
            // The subscription is paired with the removal in OnDisable, so enabling the component
            // again doesn't add a second handler.
            damageable.OnKill += OnKilled;
        }

        private void OnKilled(object sender, System.EventArgs e) => enabled = false;

        void OnTriggerEnter2D(Collider2D collision) {
            CheckIfGroundHit(collision);
        }

        /// <summary>
        /// Re-asserting ground on every stay cancels a pending ungrounding when the character
        /// leaves one jumpable collider while still overlapping another.
        /// </summary>
        void OnTriggerStay2D(Collider2D collision) {
            CheckIfGroundHit(collision);
        }

        void OnTriggerExit2D(Collider2D collision) {
            // A layer maps to one bit of the mask; for example, layer 8 tests bit 256.
            if ((JumpableLayerMask & (1 << collision.gameObject.layer)) != 0) {
                if (DelayGroundedCoroutine != null) {
                    StopCoroutine(DelayGroundedCoroutine);
                    DelayGroundedCoroutine = null;
                }

                // StartCoroutine can't run on an inactive object, so deactivating the character
                // skips the delayed clear.
                if (gameObject.activeInHierarchy)
                    DelayGroundedCoroutine = StartCoroutine(DelayedSetGrounded());
            }
        }

        private void OnDisable() {
            damageable.OnKill -= OnKilled;
            if (DelayGroundedCoroutine != null) {
                StopCoroutine(DelayGroundedCoroutine);
                DelayGroundedCoroutine = null;
            }
        }

        void CheckIfGroundHit(Collider2D collider) {
            if ((JumpableLayerMask & (1 << collider.gameObject.layer)) != 0) {
                // Any pending delayed clear is cancelled so that it can't set grounded to false
                // after fresh contact.
                if (DelayGroundedCoroutine != null) {
                    StopCoroutine(DelayGroundedCoroutine);
                    DelayGroundedCoroutine = null;
                }

                IsGrounded = true;
            }
        }

        IEnumerator DelayedSetGrounded() {
            yield return new WaitForSeconds(groundedDelay);
            IsGrounded = false;
        }

        public void Jump() {
            if (CanJump()) {
                PerformJump();
            }
        }

        private bool CanJump() {
            // With a cooldown of 0.2 s, a jump at t=1.0 blocks the next one until t=1.2.
            // The kill handler disables this controller, and a disabled one no longer jumps.
            return enabled && IsGrounded && Time.time - LastJumpTime >= jumpCooldown;
        }

        private void PerformJump() {
            LastJumpTime = Time.time;
            // With jumpForce 20, the impulse is 2000 upward; it adds to the current velocity
            // rather than replacing it.
            rigidBody.AddForce(100 * jumpForce * Vector2.up, ForceMode2D.Impulse);
            
            PlayJumpSound();
        }
        
        private void PlayJumpSound(){
            // A missing clip is silently skipped; a missing audio manager only logs when debug
            // events are enabled.
            if(jumpSoundEffect == null) return;
            
            if(AudioEffectsManager.Instance != null) {
                AudioEffectsManager.Instance.PlaySoundEffect(jumpSoundEffect);
            }else if(enableDebugEvents) {
                Debug.LogWarning("PlayerMovementController: AudioEffectsManager.Instance es null, no se puede reproducir el sonido de salto");
            }
        }
    }
}
