/*
 * Spreads best-score work across a list of child registers, skipping null entries. Its read runs
 * each child's ReadUserScore in list order, then keeps the highest child best score, or 0 if there
 * is none. SetBestScore forwards the score to every child in order, and each child applies its own
 * rules. Initialization and error state are computed from the children, not stored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Player.Info;
using UnityEngine;
using UnityEngine.Serialization;

namespace Scoring.BestScorerRegister {
    public class CompositeBestScoreRegister : BaseBestScoreRegister {
        [Header("Best score registers")]
        [SerializeField] private List<BaseBestScoreRegister> scoreRegisters = new();

        /// <summary>
        /// An empty list counts as initialized, because All returns true, and as error-free,
        /// because Any returns false.
        /// </summary>
        public override bool IsInitialized => scoreRegisters.All(x => x == null || x.IsInitialized);
        public override bool InitializationError => scoreRegisters.Any(x => x != null && x.InitializationError);

        private void Start() {
            StartCoroutine(ReadUserScore());
        }

        protected override IEnumerator InternalReadUserScore() {
            BestScore = 0;

            foreach (var register in scoreRegisters) {
                if (register == null) continue;
                // Children are read one after another; a child that is already reading returns at
                // once.
                yield return register.ReadUserScore();
            }

            int highest = 0;
            foreach (var register in scoreRegisters) {
                if (register == null) continue;
                yield return register.GetBestScore(score => {
                    // For example, children reporting 120 and 90 leave highest at 120.
                    if (score > highest) highest = score;
                });
            }

            BestScore = highest;
            // This assignment only raises OnInitializationError when the value changes; the
            // InitializationError getter still reads the children.
            InitializationError = scoreRegisters.Any(x => x != null && x.InitializationError);
        }


        public override IEnumerator GetBestScore(Action<int> onBestScoreObtained) {
            // The wait ends when the composite read has finished or any child has flagged an
            // error.
            yield return new WaitUntil(() => HasReadScore || InitializationError);
            onBestScoreObtained?.Invoke(BestScore);
        }

        public override IEnumerator SetBestScore(int score) {
            yield return new WaitUntil(() => HasReadScore || InitializationError);

            foreach (var register in scoreRegisters) {
                if (register == null) continue;
                yield return register.SetBestScore(score);
            }
        }

        public override void UpdatePlayerContext(PlayerInfo info) {
            foreach (var register in scoreRegisters) {
                if (register == null) continue;
                register.UpdatePlayerContext(info);
            }

            // Children update their player first, then the composite rereads all of them through
            // ReadUserScore.
            StartCoroutine(ReadUserScore());
        }
    }
}
