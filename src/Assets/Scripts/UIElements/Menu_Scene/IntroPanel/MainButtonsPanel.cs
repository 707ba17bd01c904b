/*
 * Handlers for the menu's main buttons. One shows the discover panel, and the other starts
 * competition mode. Competition mode needs both the level manager and the game mode manager
 * singletons. It sets the mode first and then goes to the first level in the manager's list.
 */
using System.Linq;
using LevelManagement;
using UnityEngine;

namespace Assets.Scripts.UIElements.Menu_Scene.IntroPanel
{
    public class MainButtonsPanel : MonoBehaviour
    {
        #region SerializeField
        [Header("Discover Panel")]
        [SerializeField] private GameObject discoverPanel;
        #endregion

        #region Public Methods
        public void OpenDiscoverPanel()
        {
            discoverPanel.SetActive(true);
        }
        #endregion

        #region Competition
        /// <summary>
        /// Mètodo que se debe llamar cuando empieza el modo competición
        /// </summary>
        public void StartCompetitionMode()
        {
            // Each missing singleton logs an error and returns before any state changes.
            if (LevelManager.Instance == null)
            {
                Debug.LogError(gameObject.name +
                               " - There's no instance of LevelManager");
                return;
            }
            if (GameModeManager.Instance == null)
            {
                Debug.LogError(gameObject.name +
                               " - There's no instance of GameModeManager");
                return;
            }
            GameModeManager.Instance.SetGameMode(GameMode.Competition);
            // First throws if Levels is empty.
            var level = LevelManager.Instance.Levels.First();
            LevelManager.Instance.GoToLevel(level);
        }
        #endregion

    }
}
