/*
 * Something that a power-up effect can be applied to.
 */
namespace PowerUps.Behavior {
    public interface IPowerUpReceiver {
        void ApplyPowerUp(PowerUpEffect effect);
    }
}
