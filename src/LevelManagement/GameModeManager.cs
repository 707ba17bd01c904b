/*
 * Holds the current game mode as a persistent singleton and raises OnGameModeChanged only when the
 * mode actually changes. It resets to None on Start. It resets to None again whenever the
 * referenced LevelManager reports a null level, which its GoToMap does.
 */
using System;
using UnityEngine;

namespace LevelManagement
{
    public class GameModeManager : MonoBehaviour
    {
        [Header("Level Manager")]
        [SerializeField] private LevelManager levelManager;

        [SerializeField] private GameMode gameMode;
        [SerializeField] private bool debug;

        public static GameModeManager Instance { get; private set; }

        public GameMode GameMode
        {
            get => gameMode;
            private set
            {
                // Setting the same mode is a no-op, so listeners only hear real changes.
                if (value == gameMode)
                {
                    return;
                }

                gameMode = value;
                OnGameModeChanged?.Invoke(this, gameMode);
            }
        }

        public event EventHandler<GameMode> OnGameModeChanged;

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(this);
            }
            else
            {
                Debug.LogWarning(gameObject.name + " -- There's already an instance of GameModeManager");
                // A duplicate stays in the scene but is disabled in Awake, so its Start never runs
                // and it never subscribes to level changes.
                enabled = false;
            }
        }


        private void Start()
        {
            GameMode = GameMode.None;

            levelManager.OnLevelChanged += (_, level) =>
            {
                if (level == null)
                {
                    GameMode = GameMode.None;
                }
            };
        }

        
        

        public void SetGameMode(GameMode gameMode)
        {
            GameMode = gameMode;
            
            if (debug)
            {
                // This logs the requested mode even when it equalled the current one and no event
                // fired.
                Debug.Log(String.Format("Game mode changed to {0}", gameMode));
            }
        }
    }
}
