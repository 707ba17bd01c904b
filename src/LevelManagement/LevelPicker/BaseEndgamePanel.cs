/*
 * Shows an end-of-game panel only when the current game mode matches the one configured on this
 * panel. The panel starts hidden and subscribes to the endgame controller's finish event. On
 * finish it activates, refreshes its texts and fades in the background, distance text and button.
 * The handler is kept in a field so OnDestroy can remove the same delegate. Subclasses can
 * override how the panel is shown, how it fades and where its button leads.
 */
using System;
using GameBehaviour.RunnerScene.Endgame;
using UIElements.Runner_Scene.EndgamePanels;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Assets.Scripts.Utils;

namespace LevelManagement.LevelPicker
{
    public class BaseEndgamePanel : MonoBehaviour
    {
        [Header("Endgame controller")]
        [SerializeField] private BaseEndgameController endgameController;

        [Header("Panel")]
        [SerializeField] private GameObject panel;

        [Header("GameMode")]
        [SerializeField] private GameMode gameMode;

        [Header("Fade In Animation")]
        [SerializeField] [Range(0, 5)] protected float fadeInDuration = 1.5f;

        [Header("UI Components")]
        [SerializeField] private Image background;

        [SerializeField] private TextMeshProUGUI totalDistanceText;
        [SerializeField] private Image buttonImage;
        
        [SerializeField] private BaseEndgamePanelTexts endgamePanelTexts;

        private EventHandler gameFinishedHandler;

        protected GameObject Panel => panel;
        protected BaseEndgamePanelTexts EndgamePanelTexts => endgamePanelTexts;

        protected virtual void Start()
        {
            SetStatus(false);
            // The mode is read once here, so panels for other modes never subscribe and stay
            // hidden.
            if (GameModeManager.Instance.GameMode == gameMode)
            {
                gameFinishedHandler = (sender, args) =>
                {
                    SetStatus(true);
                };
                endgameController.OnGameFinished += gameFinishedHandler;
            }
        }

        private void OnDestroy()
        {
            // Only a panel whose mode matched in Start holds a handler to remove.
            if (GameModeManager.Instance.GameMode == gameMode)
            {
                endgameController.OnGameFinished -= gameFinishedHandler;
            }
        }


        protected virtual void SetStatus(bool value)
        {
            panel.SetActive(value);
            // Hiding only deactivates the panel; texts refresh and fades run only when showing.
            if (value)
            {
                endgamePanelTexts.RefreshUI();
                StartFadeInAnimation();
            }
        }

        protected virtual void StartFadeInAnimation()
        {
            // All three elements get the same duration and the same 0-to-1 range arguments.
            background.Alpha(fadeInDuration, 0, 1f);
            totalDistanceText.Alpha(fadeInDuration, 0, 1f);
            buttonImage.Alpha(fadeInDuration, 0, 1f);
        }

        public virtual void GoToMap()
        {
            LevelManager.Instance.GoToMap();
        }
    }
}
