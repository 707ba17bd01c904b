using Assets.Scripts.Audio.Effects;
using Enemies.CollisionBehavior;
using Player.Lifetime;
using UnityEngine;

namespace Assets.Scripts.Enemies.CollisionBehavior
{
    /// <summary>
    ///     Comportamiento del enemigo X al entrar en colision con el collider del jugador
    ///     Este comportamiento se encarga de llamar a la vida del jugador para que se le reste
    /// </summary>
    public class DamagePlayerCollisionBehavior : BaseEnemyPlayerCollisionBehavior
    {
        #region SerializeField

        [Header("Destroy Game Object on Collision")]
        [SerializeField] private GameObject destroyOnCollision;

        [Header("Audio")]
        [SerializeField]
        [Tooltip("Efecto de sonido que se reproduce cuando el enemigo choca con el jugador")]
        private AudioClip crashSoundEffect;

        #endregion

        protected override void Interact(GameObject player)
        {
            // Only objects with an IDamageable are hit. The sound plays before the damage, so it
            // still plays if Damage destroys the player.
            if (player.TryGetComponent(out IDamageable damageable))
            {
                PlayCrashSound();
                damageable.Damage(1);
                // Optional; a null field leaves the enemy in place after it hits.
                if (destroyOnCollision != null) Destroy(destroyOnCollision);
            }
        }

        private void PlayCrashSound()
        {
            if (crashSoundEffect == null)
                return;
            
            if (AudioEffectsManager.Instance != null)
            {
                AudioEffectsManager.Instance.PlaySoundEffect(crashSoundEffect);
            }
        }
    }
}
