/*
 * Connects one level's score to the shared best-score register. On Start it asks the
 * ScoringManager's register to read the stored score, keeps that value as the previous best and
 * then sets IsInitialized. SaveScore later writes the merged level score through the same register
 * and raises OnScoreSaved. GetPreviousBestScore returns 0 until initialization finishes, so
 * callers should check IsInitialized first.
 */
using System;
using System.Collections;
using GameBehaviour.RunnerScene.Endgame;
using Scoring.LevelScorerControllers;
using Scoring.Managers;
using UnityEngine;

namespace Scoring.BestScorerRegister{
    public class BaseBestScoreController : MonoBehaviour {
        [SerializeField] private BaseEndgameController endgameController;
        [SerializeField] private MergedLevelScorer levelScorer;
    
        public bool IsInitialized { get; private set; } 
        
        public event Action OnInitializationFailed;

        private int PreviousBestScore { get; set; }
        public bool HasError { get; private set; }
        public event Action OnScoreSaved;
       
        
        private void Start() {
            StartCoroutine(InitializeScore());
        }

        private IEnumerator InitializeScore() {
            // ScoringManager.Instance itself is used without a check; only a null register
            // disables this component, sets HasError and raises OnInitializationFailed.
            var register = ScoringManager.Instance.BestScoreRegister;
            if (register == null) {
                Debug.LogError($"{name} - ScoringManager or BestScoreRegister is missing.");
                enabled = false;
                HasError = true;
                OnInitializationFailed?.Invoke();
                yield break;
            }

            // The read runs on the persistent ScoringManager, so leaving the scene mid-read does
            // not leave the register marked as reading forever.
            yield return ScoringManager.Instance.StartCoroutine(register.ReadUserScore());
            // The callback stores the value; IsInitialized only becomes true after both reads have
            // completed.
            yield return register.GetBestScore(score => PreviousBestScore = score);

            IsInitialized = true;
        }

        public int GetPreviousBestScore() {
            return PreviousBestScore;
        }

        public int GetCurrentScore() {
            return levelScorer.GetScore();
        }

        public IEnumerator SaveScore() {
            // Before initialization or after an error, this ends without saving and without
            // raising OnScoreSaved.
            if (!IsInitialized || HasError) yield break;

            var register = ScoringManager.Instance.BestScoreRegister;
            if (register != null)
                yield return register.SetBestScore(GetCurrentScore());

            // OnScoreSaved is raised even when the register is null at this point.
            OnScoreSaved?.Invoke();
        }
    }
}
