/*
 * Waits until every registered loadable manager reports loaded, then loads the configured scene.
 * Awake registers the level manager and checks at once. It then subscribes to OnLoaded only on
 * managers not yet loaded, so each later load triggers another full check.
 */
using System.Collections.Generic;
using System.Linq;
using Abstraction;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Management
{
    public class ManagerLoader : MonoBehaviour
    {
        [SerializeField] private LevelManagement.LevelManager levelManager;

        public List<ILoadable> Loadables { get; set; }

        [Header("Scene")]
        [SerializeField] private string sceneName;

        private void OnValidate()
        {
        }

        public void Awake()
        {
            Loadables = new List<ILoadable>
            {
                levelManager
            };

            // Checking first covers managers already loaded, and subscribing afterwards covers
            // those that load later.
            CheckIfAllManagersAreLoaded();
            StartListeningToLoaders();
        }

        private void StartListeningToLoaders()
        {
            foreach (var loadable in Loadables)
            {
                if (loadable.IsLoaded)
                {
                    continue;
                }

                loadable.OnLoaded += (e, args) =>
                {
                    CheckIfAllManagersAreLoaded();
                };
            }
        }

        private void CheckIfAllManagersAreLoaded()
        {
            // An empty list loads the scene at once.
            if (Loadables.Count == 0)
            {
                LoadScene();
                return;
            }

            // Any manager still unloaded postpones the scene until its OnLoaded fires.
            if (Loadables.Any(x => x.IsLoaded == false))
            {
                return;
            }

            LoadScene();
        }

        private void LoadScene()
        {
            SceneManager.LoadScene(sceneName);
        }
    }
}
