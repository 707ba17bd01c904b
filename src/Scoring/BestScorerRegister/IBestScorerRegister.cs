using System;
using System.Collections;

namespace Scoring.BestScorerRegister {
    /// <summary>
    /// A store of the current player's best score; every call is a coroutine.
    /// </summary>
    public interface IBestScorerRegister {
        IEnumerator ReadUserScore();
        IEnumerator GetBestScore(Action<int> onBestScoreObtained);
        IEnumerator SetBestScore(int score);
    }
}
