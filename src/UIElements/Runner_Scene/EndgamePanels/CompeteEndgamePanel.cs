/*
 * End-of-run panel for competitive play. When shown, it reads the previous best and current
 * scores, refreshes the result texts, fills in the best-score and name fields, and fades in,
 * including the total score text. Going to the map stores the typed name and company in the player
 * manager, shows the uploading state, waits for SaveScore to finish and then loads the map.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LevelManagement.LevelPicker;
using TMPro;
using Assets.Scripts.Utils;
using Scoring.BestScorerRegister;
using Player.Info;
using LevelManagement;

namespace UIElements.Runner_Scene.EndgamePanels
{
    public class CompeteEndgamePanel : BaseEndgamePanel
    {
        [Header("UI Components")]
        [SerializeField] private TextMeshProUGUI totalScoreText;
        [SerializeField] private EndgamePanelBestScoreTexts bestScoreTexts;

        [Header("Controllers")]
        [SerializeField] private BaseBestScoreController bestScoreController;

        protected override void SetStatus(bool value)
        {
            Panel.SetActive(value);

            if (value)
            {
                // Both scores are read before RefreshUI and passed to SetupUI, which compares them
                // to decide whether a new best was reached.
                int previousBestScore = bestScoreController.GetPreviousBestScore();
                int currentScore = bestScoreController.GetCurrentScore();

                EndgamePanelTexts.RefreshUI(); // Refresh UI to update results

                bestScoreTexts.SetupUI(previousBestScore, currentScore);

                StartFadeInAnimation();
            }
        }

        protected override void StartFadeInAnimation()
        {
            base.StartFadeInAnimation();
            totalScoreText.Alpha(duration: fadeInDuration, 0, 1);
        }

        public override void GoToMap()
        {
            // The loading state shows the upload message and disables the exit button while the
            // save runs.
            bestScoreTexts.SetLoadingState(true);
            IPlayerInfoManager playerManager = PlayerInfoManager.Instance;
            playerManager.SetName(bestScoreTexts.GetPlayerName());
            playerManager.SetCompany(bestScoreTexts.GetCompanyName());
            StartCoroutine(SaveScoreAndGoToMap());
        }

        private IEnumerator SaveScoreAndGoToMap()
        {
            yield return bestScoreController.SaveScore();
            LevelManager.Instance.GoToMap();
        }
    }
}
