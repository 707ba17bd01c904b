/*
 * Keeps a Score equal to the sum of its child scorers. While enabled it listens to each child's
 * OnScoreUpdated and recomputes the whole sum on every update, so children at 30 and 12 give 42.
 * The updated value passed with the event is ignored.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Scoring.LevelScorerControllers{
    public class MergedLevelScorer : BaseMonoLevelScorer {
        [SerializeField] private List<BaseMonoLevelScorer> levelScorers;

        private void OnEnable() {
            foreach (var levelScorer in levelScorers) {
                levelScorer.OnScoreUpdated += UpdateScore;
            }
        }

        private void OnDisable() {
            foreach (var levelScorer in levelScorers) {
                levelScorer.OnScoreUpdated -= UpdateScore;
            }
        }

        private void UpdateScore(object sender, int e) {
            Score = levelScorers.Sum(x => x.GetScore());
        }
    }
}
