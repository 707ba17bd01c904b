using UnityEngine;

namespace GameBehaviour.Pausing
{
    /// <summary>
    /// Stops scaled time while paused.
    /// </summary>
    internal class ZeroTimeScalePauser : IPauser
    {
        public void Pause(bool value)
        {
            Time.timeScale = value ? 0f : 1f;
        }
    }
}
