/*
 * Awake keeps the first instance across scenes and disables later ones before they pick a checker.
 * The kept instance takes the checker listed for Application.platform and forwards that checker's
 * changes as UpdatesFound. Without a checker, HasUpdates is false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Updaters
{
    /// <summary>
    /// Singleton over the update checker of the running platform; platforms without one never
    /// have updates.
    /// </summary>
    public class UpdatesManager : MonoBehaviour
    {
        [Serializable]
        public class PlatformChecker
        {
            public RuntimePlatform platform;
            public BaseMonoUpdateChecker checker;
        }

        [Header("Update checkers by platform")]
        [SerializeField] private List<PlatformChecker> checkers = new List<PlatformChecker>();

        private BaseMonoUpdateChecker checker;

        public static UpdatesManager Instance { get; private set; }

        public bool HasUpdates => checker != null && checker.HasUpdates;

        public event EventHandler<bool> UpdatesFound;

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(this);
            }
            else
            {
                Debug.LogWarning(gameObject.name + " -- There's already an instance of UpdatesManager");
                enabled = false;
                return;
            }

            // Find takes the first entry for the platform; with none, the ?. leaves checker null.
            checker = checkers.Find(entry => entry.platform == Application.platform)?.checker;
            if (checker != null)
            {
                // The lambda re-sends each change with this manager as sender, not the checker.
                checker.OnHasUpdatesChanged += (_, hasUpdates) => UpdatesFound?.Invoke(this, hasUpdates);
            }
        }

        public void LaunchUpdate()
        {
            StartCoroutine(checker.UpdateGame());
        }
    }
}
