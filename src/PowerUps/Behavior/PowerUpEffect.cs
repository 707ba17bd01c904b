/*
 * Base asset for power-up effects; each subclass decides what ApplyEffect does to the target
 * GameObject.
 */
using UnityEngine;

namespace PowerUps.Behavior{
    public abstract class PowerUpEffect : ScriptableObject{
        public abstract void ApplyEffect(GameObject target);
    }
}
