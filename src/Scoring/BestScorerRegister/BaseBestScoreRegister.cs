/*
 * Shared base for best-score stores. On enable it takes the current player from PlayerInfoManager
 * and rereads the score whenever that manager reports new info. ReadUserScore wraps the subclass
 * read with flags so that only one read runs at a time, then sets HasReadScore and IsInitialized.
 * IsInitialized and InitializationError raise their events only when they change to true.
 * Subclasses supply the actual read, get and set.
 */
using System;
using System.Collections;
using Player.Info;
using UnityEngine;
using UnityEngine.Serialization;
using Object = UnityEngine.Object;

namespace Scoring.BestScorerRegister {
    public abstract class BaseBestScoreRegister : MonoBehaviour, IBestScorerRegister {
        [SerializeField, Header("Debug")] private bool isDebug;
        protected bool IsDebug => isDebug;
        protected IPlayerInfoManager PlayerManager { get; private set; }

        /// <summary>
        /// This starts as an empty PlayerInfo until OnEnable copies the manager's current player.
        /// </summary>
        protected PlayerInfo PlayerInfo { get; private set; } = new();

        private bool isInitialized;
        public virtual bool IsInitialized {
            get => isInitialized;
            protected set {
                if (isInitialized == value) return;
                isInitialized = value;
                // Setting the value to false raises nothing, so a sequence of true, false, true
                // raises OnInitialized twice.
                if (isInitialized) OnInitialized?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler OnInitialized;

        private bool initializationError;
        public virtual bool InitializationError {
            get => initializationError;
            protected set {
                if (initializationError == value) return;
                initializationError = value;
                if (initializationError) OnInitializationError?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler OnInitializationError;

        public int BestScore { get; protected set; }

        private bool isReadingScore;
        protected bool IsReadingScore {
            get => isReadingScore;
            set {
                if(isReadingScore == value) return;
                isReadingScore = value;
            }
        }

        private bool hasReadScore;
        protected bool HasReadScore => hasReadScore;

        
        void Awake() {
            // Outside the editor and development builds the debug flag is forced off, so IsDebug
            // logging happens only there.
            if (!Debug.isDebugBuild && !Application.isEditor)
                isDebug = false;
        }

        protected virtual void OnEnable() {
            // Without the manager this register disables itself and PlayerManager stays null,
            // which OnDisable checks before unsubscribing.
            if(PlayerInfoManager.Instance == null) {
                Debug.LogError($"{name} - No player info manager assigned");
                enabled = false;
                return;
            }
            PlayerManager = PlayerInfoManager.Instance;
            PlayerManager.OnInfoUpdated += OnInfoUpdatedHandler;
            PlayerInfo = PlayerInfoManager.Instance.CurrentPlayer;
        }

        protected virtual void OnDisable() {
            if (PlayerManager != null) PlayerManager.OnInfoUpdated -= OnInfoUpdatedHandler;
        }
        
        protected void OnInfoUpdatedHandler(object sender, Unity.VisualScripting.EmptyEventArgs args) {
            // The player is swapped before the reread, so the read uses the new player's info.
            PlayerInfo = PlayerManager.CurrentPlayer;
            StartCoroutine(ReadUserScore());
        }

        public IEnumerator ReadUserScore() {
            // A call made while a read is running returns at once, without waiting for that read
            // to finish.
            if (isReadingScore) yield break;

            isReadingScore = true;
            // Clearing hasReadScore makes subclasses that wait on HasReadScore block until this
            // read completes.
            hasReadScore = false;

            yield return StartCoroutine(InternalReadUserScore());

            isReadingScore = false;
            hasReadScore = true;
            // IsInitialized becomes true even if the subclass read flagged InitializationError, so
            // waiters need to check both.
            IsInitialized = true;
        }



        protected abstract IEnumerator InternalReadUserScore();
        

        public virtual void UpdatePlayerContext(PlayerInfo info) {
            Debug.Log($"{name} - Updating player context.");
            // Only the stored player changes here; the score is not reread.
            PlayerInfo = info;
        }
        
        public abstract IEnumerator GetBestScore(Action<int> onBestScoreObtained);
        public abstract IEnumerator SetBestScore(int score);
    }
}
