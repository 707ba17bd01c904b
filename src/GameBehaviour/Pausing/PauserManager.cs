/*
 * Keeps one lazily created instance that pauses through an IPauser and tracks a paused flag,
 * raising OnPaused when that flag changes.
 */
namespace GameBehaviour.Pausing
{
    using System;

    internal class PauserManager
    {
        private static PauserManager instance;

        private readonly IPauser pauser;
        
        private bool isPaused;

        private PauserManager()
        {
            this.pauser = new ZeroTimeScalePauser();
        }

        public static PauserManager Instance
        {
            get { return instance ?? (instance = new PauserManager()); }
        }

        public bool IsPaused
        {
            get { return this.isPaused; }
            set
            {
                // Setting the same value again returns early, so OnPaused fires only on a real
                // change.
                if (this.isPaused == value)
                {
                    return;
                }

                this.isPaused = value;
                this.OnPaused?.Invoke(this, value);
            }
        }

        public event EventHandler<bool> OnPaused;

        public void Pause(bool value)
        {
            // The pauser is called on every Pause call, even when IsPaused already matches; only
            // the event is suppressed.
            this.pauser.Pause(value);
            this.IsPaused = value;
        }

    }
}
