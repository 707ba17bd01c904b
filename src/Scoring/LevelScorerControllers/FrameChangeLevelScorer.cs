/*
 * Adds the scoring manager's points-per-frame to the inherited score on each frame update raised
 * by the assigned image transitioner, listening only while the component is enabled.
 */
using Environment.ImageSources;
using Environment.ImageTransitioners;
using Scoring.Managers;
using UnityEngine;

namespace Scoring.LevelScorerControllers
{
	public class FrameChangeLevelScorer : BaseMonoLevelScorer
	{
		[SerializeField] private ImageTransitionerController imageTransitioner;

		private void OnEnable()
		{
			imageTransitioner.OnFrameUpdated += HandleFrameUpdated;
		}

		private void OnDisable()
		{
			imageTransitioner.OnFrameUpdated -= HandleFrameUpdated;
		}

		private void HandleFrameUpdated(object sender, Frame args)
		{
			UpdateScore();
		}

		private void UpdateScore()
		{
			var pointsPerFrame = ScoringManager.Instance.PointsPerFrame;
			// Fractions accumulate: at 0.4 per frame, five updates give a Score of 2.0 and
			// listeners receive 0, 1, 1, 2, 2.
			Score += pointsPerFrame;
		}
	}
}
