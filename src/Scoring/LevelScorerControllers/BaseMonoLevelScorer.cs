/*
 * Keeps a float score for subclasses to change and reports it to listeners and callers as a
 * rounded integer.
 */
using System;
using Scoring.LevelScorer;
using UnityEngine;

namespace Scoring.LevelScorerControllers
{
	public abstract class BaseMonoLevelScorer : MonoBehaviour, ILevelScorer
	{
		private float score;

		protected float Score
		{
			get => score;
			set
			{
				// Near-equal values are ignored, so adding 0 stores nothing and raises no event.
				if (Mathf.Approximately(score, value))
				{
					return;
				}

				score = value;

				OnScoreUpdated?.Invoke(this, Mathf.RoundToInt(value));
			}
		}

		public event EventHandler<int> OnScoreUpdated;

		public int GetScore() => Mathf.RoundToInt(Score);
	}
}
