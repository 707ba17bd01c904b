/*
 * Something switched on with true and off with false.
 */
namespace PowerUps.Behavior {
    public interface IPowerUp {
        void Activate(bool value);
    }
}
