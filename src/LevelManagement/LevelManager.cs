/*
 * A persistent singleton that owns the ordered level list and the current level, and switches
 * between the map scene and the level scene. Every assignment to CurrentLevel raises
 * OnLevelChanged, even when the value is unchanged. A null level means the player is on the map.
 * It fulfils the loadable contract by marking itself loaded in Awake.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Abstraction;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace LevelManagement
{
    public class LevelManager : MonoBehaviour, ILoadable
    {
        [SerializeField] private List<Level> levels = new List<Level>();

        [SerializeField] private string mapSceneName;
        [SerializeField] private string levelSceneName;

        public static LevelManager Instance { get; private set; }

        /// <summary>
        /// A read-only wrapper over the serialized list, kept in inspector order, which the
        /// frame-offset calculation relies on.
        /// </summary>
        public ReadOnlyCollection<Level> Levels => levels.AsReadOnly();

        private Level currentLevel;
        public Level CurrentLevel
        {
            get => currentLevel;
            private set
            {
                currentLevel = value;
                OnLevelChanged?.Invoke(this, value);
            }
        }

        public event EventHandler<Level> OnLevelChanged;


        private bool isLoaded = false;
        public event EventHandler OnLoaded;
        public bool IsLoaded
        {
            get => isLoaded;
            set
            {
                // OnLoaded fires only on a false-to-true change, and setting the flag back to
                // false raises nothing.
                if (isLoaded == value)
                {
                    return;
                }

                isLoaded = value;

                if (isLoaded)
                {
                    OnLoaded?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        private void OnValidate()
        {
        }

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(this);
                IsLoaded = true;
            }
            else
            {
                Debug.LogWarning("Ya hay una instancia de LevelManager");
                // A duplicate is disabled but keeps its GameObject and never becomes loaded.
                enabled = false;
            }
        }

        /// <summary>
        /// Changes the current level without loading any scene.
        /// </summary>
        public void SetNextLevel(Level level)
        {
            CurrentLevel = level;
        }

        public void GoToLevel(Level level)
        {
            CurrentLevel = level;
            SceneManager.LoadScene(levelSceneName);
        }

        public void GoToMap()
        {
            // Clearing the level before loading lets listeners reset their state, for example the
            // game mode returning to None.
            CurrentLevel = null;
            SceneManager.LoadScene(mapSceneName);
        }
    }
}
