using System;

namespace Scoring.LevelScorer
{
	/// <summary>
	/// A run's score, reported as an int whenever it changes.
	/// </summary>
	public interface ILevelScorer
	{
		event EventHandler<int> OnScoreUpdated;
		int GetScore();
	}
}
