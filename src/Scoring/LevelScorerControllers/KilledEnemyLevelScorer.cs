/*
 * Adds the points passed to AddScore to the inherited Score. On Start it disables itself if no
 * ScoringManager instance exists; AddScore does not check the enabled state.
 */
using Scoring.Managers;
using UnityEngine;

namespace Scoring.LevelScorerControllers{
    public class KilledEnemyLevelScorer : BaseMonoLevelScorer {
        private void Start() {
            if(ScoringManager.Instance == null) {
                Debug.LogError($"{name} - No instance of ScoringManager found");
                enabled = false;
                return;
            }
        }

        public void AddScore(int scoreToAdd)
        {
            Score += scoreToAdd;
        }
    }
}
