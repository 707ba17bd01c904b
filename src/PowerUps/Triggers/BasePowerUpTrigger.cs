/*
 * Base for components that fire an assigned power-up container. Subclasses decide when to call
 * Trigger, which passes true to the container's Activate.
 */
using Assets.Scripts.Audio.Effects;
using PowerUps.Behavior;
using UnityEngine;

namespace PowerUps.Triggers{
    public abstract class BasePowerUpTrigger : MonoBehaviour {
        [SerializeField] private BasePowerUpObjectContainer powerUp;
        protected BasePowerUpObjectContainer PowerUp{get => powerUp; set { if(powerUp == value) return; powerUp = value; } }

        protected void Trigger() {
            powerUp.Activate(true);
        }
    }
}
