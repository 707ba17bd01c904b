/*
 * Keeps the best score in PlayerPrefs under a key made from the player name plus a fixed suffix.
 * The read waits one frame, then loads that key or 0. SetBestScore waits for a finished read,
 * writes only a higher score and saves PlayerPrefs at once.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Scoring.BestScorerRegister {
    public class PlayerPrefBestScorerRegister : BaseBestScoreRegister {
        private const string BEST_SCORE_PLAYER_PREF_NAME = "BEST_SCORE_PLAYER_PREF_NAME";

        protected override IEnumerator InternalReadUserScore() {
            yield return null;
            // For example, the name P1 gives the key P1_BEST_SCORE_PLAYER_PREF_NAME; a null name
            // concatenates as empty, so the key becomes _BEST_SCORE_PLAYER_PREF_NAME.
            string key = PlayerInfo.Name + "_" + BEST_SCORE_PLAYER_PREF_NAME;
            // When no key exists, the player has no record yet and the best is 0.
            if (PlayerPrefs.HasKey(key)) {
                var playerPrefsBestScore = PlayerPrefs.GetInt(key);
                if (IsDebug) Debug.Log($"{name} - Previous best score found: {playerPrefsBestScore}");
                BestScore = playerPrefsBestScore;
            }
            else {
                BestScore = 0;
                if (IsDebug) Debug.Log($"{name} - No previous best score found");
            }

            InitializationError = false;
        }

        public override IEnumerator GetBestScore(Action<int> onBestScoreObtained) {
            // This waits only for a completed read; this register's read never sets an error.
            yield return new WaitUntil(() => HasReadScore);
            onBestScoreObtained?.Invoke(BestScore);
        }

        public override IEnumerator SetBestScore(int score) {
            yield return new WaitUntil(() => HasReadScore);
            if (InitializationError) {
                Debug.LogWarning($"{name} - Initialization error, cannot save score.");
                yield break;
            }

            // For example, with a stored best of 200, saving 200 does nothing and saving 250
            // writes 250.
            if (score > BestScore) {
                BestScore = score;

                PlayerPrefs.SetInt(PlayerInfo.Name + "_" + BEST_SCORE_PLAYER_PREF_NAME, score);
                PlayerPrefs.Save();
                if (IsDebug) Debug.Log($"{name} - New best score saved to PlayerPrefs: {score}");
            }
        }
    }
}
