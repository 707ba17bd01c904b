/*
 * Stores the best score in a remote database through an operator obtained from WebAPIController.
 * On enable it gets the operator and starts an initial read. Each read waits for the connection,
 * looks up the trimmed player name and keeps the first result's score, or 0. SetBestScore uploads
 * only a score above the known best and toggles IsUploadingScore around the upload. GetBestScore
 * and SetBestScore wait until the register is initialized or has flagged an error.
 */
using System;
using System.Collections;
using System.Linq;
using DataAccessLayer.Operators;
using DataAccessLayer.WebAPI;
using Ranking;
using UnityEngine;

namespace Scoring.BestScorerRegister {
    public class DBBestScorerRegister : BaseBestScoreRegister {
        private IUnityDBOperator DBOperator { get; set; }

        public event EventHandler<bool> OnUploadingScoreChanged;
        private bool isUploadingScore;

        public bool IsUploadingScore {
            get => isUploadingScore;
            private set {
                if (isUploadingScore == value) return;
                isUploadingScore = value;
                OnUploadingScoreChanged?.Invoke(this, isUploadingScore);
            }
        }

        protected override void OnEnable() {
            base.OnEnable(); // ya inicializa player, suscribe eventos, etc.

            // Without an operator, the error flag is raised and the component disables itself, so
            // no read is started.
            if (!InitializeDBOperator()) {
                Debug.LogError("Initialization failed in DBBestScorerRegister.");
                InitializationError = true;
                enabled = false;
                return;
            }

            StartCoroutine(InitialScoreLoad());
        }

        private bool InitializeDBOperator() {
            DBOperator = WebAPIController.Instance.GetDBOperator();
            return DBOperator != null;
        }

        private IEnumerator WaitForConnection() {
            // If the connection is already up this returns at once; otherwise it polls every frame
            // with no timeout.
            if (WebAPIController.Instance.ConnectionStatus)
                yield break;

            if (IsDebug) Debug.Log($"{name} - Waiting for DB connection...");
            yield return new WaitUntil(() => WebAPIController.Instance.ConnectionStatus);
            if (IsDebug) Debug.Log($"{name} - DB connection established.");
        }

        private IEnumerator InitialScoreLoad() {
            // Clearing IsInitialized first makes GetBestScore and SetBestScore wait for this load.
            IsInitialized = false;
            yield return ReadUserScore();
            IsInitialized = true;
        }

        protected override IEnumerator InternalReadUserScore() {
            yield return WaitForConnection();

            // The name is trimmed, so " abc " is looked up as "abc". A null PlayerInfo or name
            // becomes empty and is handled below as an error with a best score of 0.
            var playerName = PlayerInfo?.Name?.Trim();

            if (string.IsNullOrEmpty(playerName)) {
                BestScore = 0;
                InitializationError = true;
                yield break;
            }

            bool fetchDone = false;
            // Only the first row of the result is used, and a null or empty result counts as 0.
            yield return DBOperator.GetPlayerBestScore(
                playerName,
                result => {
                    var rank = result?.FirstOrDefault();
                    BestScore = rank?.Score ?? 0;
                    fetchDone = true;
                    if (IsDebug) Debug.Log($"{name} - Fetched best score: {BestScore}");
                },
                start: 0,
                end: 1
            );

            // The read doesn't finish until the callback has stored BestScore.
            yield return new WaitUntil(() => fetchDone);
            // This clears an error left by an earlier read with an empty name; the setter raises
            // no event on false.
            InitializationError = false;
        }

        public override IEnumerator GetBestScore(Action<int> onBestScoreObtained) {
            // When already initialized, the wait is skipped and the score is returned without an
            // extra frame.
            if (!IsInitialized) {
                if (IsDebug) Debug.Log($"{name} - Waiting for score to be loaded...");
                yield return new WaitUntil(() => IsInitialized || InitializationError);
            }

            onBestScoreObtained?.Invoke(BestScore);
        }

        public override IEnumerator SetBestScore(int score) {
            yield return new WaitUntil(() => IsInitialized || InitializationError);

            if (InitializationError) {
                Debug.LogWarning($"{name} - Initialization failed. Cannot set score.");
                yield break;
            }

            var playerName = PlayerInfo?.Name?.Trim();
            // Company may be null and is passed on unchanged.
            var company = PlayerInfo?.Company?.Trim();

            if (string.IsNullOrEmpty(playerName)) {
                Debug.LogWarning($"{name} - Cannot upload score without player name.");
                yield break;
            }

            // For example, with a best of 150, a score of 150 is skipped and 151 is uploaded.
            if (score <= BestScore) {
                if (IsDebug)
                    Debug.Log($"{name} - Score {score} is not higher than existing best score {BestScore}.");
                yield break;
            }

            IsUploadingScore = true;

            bool uploadComplete = false;
            yield return DBOperator.SetPlayerScore(
                score,
                playerName,
                company,
                success => {
                    // IsUploadingScore goes back to false on success and on failure alike.
                    // BestScore only changes on success, so a failed score is tried again on the
                    // next save.
                    IsUploadingScore = false;
                    uploadComplete = true;

                    if (success) {
                        BestScore = score;
                        if (IsDebug) Debug.Log($"{name} - New best score uploaded: {score}");
                    }
                    else {
                        Debug.LogWarning($"{name} - Failed to upload score to database.");
                    }
                });

            yield return new WaitUntil(() => uploadComplete);
        }
    }
}
