/*
 * Enabling starts the subclass's check coroutine, and disabling stops that same one. Subclasses
 * report results by setting HasUpdates, whose setter raises OnHasUpdatesChanged only when the
 * value flips. CheckForUpdatesSpan exposes the interval to subclasses, which decide how to wait.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Updaters
{
    /// <summary>
    /// Checks for game updates while enabled and reports when the answer changes.
    /// </summary>
    public abstract class BaseMonoUpdateChecker : MonoBehaviour
    {
        [Header("Seconds between checks")]
        [SerializeField] private float checkForUpdatesSpan = 3600;

        protected float CheckForUpdatesSpan => checkForUpdatesSpan;

        private bool hasUpdates;
        public bool HasUpdates
        {
            get => hasUpdates;
            protected set
            {
                // hasUpdates starts false, so a first result of no updates raises nothing.
                if (hasUpdates == value)
                {
                    return;
                }

                hasUpdates = value;
                OnHasUpdatesChanged?.Invoke(this, value);
            }
        }

        public event EventHandler<bool> OnHasUpdatesChanged;

        private Coroutine checkCoroutine;

        private void OnEnable()
        {
            checkCoroutine = StartCoroutine(CheckForUpdatesCoroutine());
        }

        private void OnDisable()
        {
            StopCoroutine(checkCoroutine);
        }

        public abstract IEnumerator UpdateGame();

        protected abstract IEnumerator CheckForUpdatesCoroutine();
    }
}
