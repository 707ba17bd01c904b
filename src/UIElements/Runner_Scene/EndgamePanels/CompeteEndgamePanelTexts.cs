/*
 * Adds the scorer's current score, formatted as "Score: X", to the distance text each time
 * RefreshUI runs.
 */
using Scoring.LevelScorerControllers;
using TMPro;
using UnityEngine;

namespace UIElements.Runner_Scene.EndgamePanels
{
    public class CompeteEndgamePanelTexts : BaseEndgamePanelTexts
    {
        [Header("Controllers")]
        [SerializeField] private MergedLevelScorer levelScorer;

        [SerializeField] private TextMeshProUGUI scoreText;

        public override void RefreshUI()
        {
            base.RefreshUI();

            float score = levelScorer.GetScore();
            scoreText.text = string.Format("Score: {0}", score);
        }
    }
}
