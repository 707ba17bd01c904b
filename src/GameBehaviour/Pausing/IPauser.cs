/*
 * Turns pausing on with true and off with false.
 */
namespace GameBehaviour.Pausing
{
    internal interface IPauser
    {
        void Pause(bool value);
    }
}
