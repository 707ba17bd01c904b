/*
 * Holds scoring settings as a singleton that survives scene loads: the first instance becomes
 * Instance, and callers read the points per frame, the best-score register and the kill rewards
 * from it. A kill reward depends on the enemy's travel direction. That direction is found by
 * walking from the given object up through its parents to the first constant-velocity enemy
 * movement component. Right gets the right-hand reward, and anything else gets the left-hand one,
 * including the case where no component is found.
 */
using Enemies.Movement;
using Physics.SpeedBehavior;
using Scoring.BestScorerRegister;
using UnityEngine;

namespace Scoring.Managers
{
	public class ScoringManager : MonoBehaviour
	{
		[Header("Score Register")]
		[SerializeField]
		private BaseBestScoreRegister scoreRegister;
		public IBestScorerRegister BestScoreRegister => scoreRegister;

		[Header("Points per frame")] [SerializeField] [Range(0, 10)]
		private float pointsPerFrame;

		[Header("Points per enemy (left)")] [SerializeField] [Range(0, 400)]
		private int pointsPerKilledEnemyLeft;

		[Header("Points per enemy (right)")] [SerializeField] [Range(0, 400)]
		private int pointsPerKilledEnemyRight;

		public static ScoringManager Instance { get; private set; }

		private void Awake()
		{
			if (Instance == null)
			{
				Instance = this;
				DontDestroyOnLoad(this);
			}
			else
			{
				// A later copy only disables itself, and Instance keeps pointing at the first one.
				enabled = false;
			}
		}

		public float PointsPerFrame => pointsPerFrame;

		public int PointsPerKilledEnemyLeft => pointsPerKilledEnemyLeft;

		public int PointsPerKilledEnemyRight => pointsPerKilledEnemyRight;

		public int GetPointsPerKilledEnemy(GameObject enemyGameObject)
		{
			var direction = GetEnemyDirection(enemyGameObject);
			return GetPointsPerKilledEnemy(direction);
		}

		public int GetPointsPerKilledEnemy(DisplacementDirection direction)
		{
			return direction == DisplacementDirection.Right ? pointsPerKilledEnemyRight : pointsPerKilledEnemyLeft;
		}

		private DisplacementDirection GetEnemyDirection(GameObject enemyGameObject)
		{
			for (GameObject gameObject = enemyGameObject;
				 gameObject != null;
				 gameObject = gameObject.transform.parent.gameObject)
			{
				var constantVelocity = gameObject.GetComponent<ConstantRigidBodyVelocityEnemyMovement>();
				if (constantVelocity != null)
				{
					return constantVelocity.Direction;
				}
				else if (gameObject.transform.parent == null)
				{
					// Stopping at the root is required, because the loop's step reads
					// parent.gameObject and would throw on a null parent.
					break;
				}
			}

			return DisplacementDirection.Left;
		}
	}
}
