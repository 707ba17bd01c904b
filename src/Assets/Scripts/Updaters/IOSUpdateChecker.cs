/*
 * iOS update checker that never reports updates. It clears HasUpdates once and then only idles,
 * waking every CheckForUpdatesSpan seconds of real time until disabled. UpdateGame only waits one
 * frame.
 */
using System.Collections;
using UnityEngine;
using Updaters;

namespace Assets.Scripts.Updaters
{
    /// <summary>
    /// Checkear updates de la versión para Ios
    /// </summary>
    public class IOSUpdateChecker : BaseMonoUpdateChecker
    {
        public override IEnumerator UpdateGame()
        {
            yield return null;
        }

        protected override IEnumerator CheckForUpdatesCoroutine()
        {
            HasUpdates = false;
            while (enabled)
            {
                // A realtime wait ignores Time.timeScale.
                yield return new WaitForSecondsRealtime(CheckForUpdatesSpan);
            }
        }
    }
}
