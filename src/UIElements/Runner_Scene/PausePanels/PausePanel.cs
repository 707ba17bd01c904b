/*
 * Shows and hides a pause panel from a UI toggle: switching the toggle on activates the panel and
 * runs the Alpha helper on its background and map button, and switching it off deactivates it.
 * Start registers the listener and hides the panel, so it begins hidden whatever the scene says.
 */
using Assets.Scripts.Utils;
using GameBehaviour.Pausing;
using LevelManagement;
using UnityEngine;
using UnityEngine.UI;

namespace UIElements.Runner_Scene.PausePanels
{
    public class PausePanel : MonoBehaviour
    {
        [Header("Pause Toggle")]
        [SerializeField] private Toggle pauseToggle;

        [Header("UI Components")]
        [SerializeField]
        private GameObject panel;

        [SerializeField]
        private Image backgroundImage;

        [SerializeField]
        private Image goToMapImageButton;

        private void Start()
        {
            pauseToggle.onValueChanged.AddListener(TogglePauseModified);
            panel.SetActive(false);
        }

        private void TogglePauseModified(bool val)
        {
            if (val)
                OpenPanel();
            else
                ClosePanel();
        }

        public void OpenPanel()
        {
            panel.SetActive(true);
            // Each image's current alpha is passed to the helper.
            backgroundImage.Alpha(0.25f, 0, backgroundImage.color.a, true);
            goToMapImageButton.Alpha(0.25f, 0, goToMapImageButton.color.a, true);
        }

        public void ClosePanel()
        {
            panel.SetActive(false);
        }

        public void GoToMap()
        {
            LevelManager.Instance.GoToMap();
            // Pause(false) is called only after the map request. The toggle's own state is not
            // changed here.
            PauserManager.Instance.Pause(false);
        }

    }

}
