/*
 * Once the web API controller reports its database operator ready, this starts a coroutine that
 * stores a score of 100 with fixed string arguments.
 */
using DataAccessLayer.Operators;
using DataAccessLayer.WebAPI;
using UnityEngine;

namespace Test
{
	public class PlayerScoreTest : MonoBehaviour
	{
		private void Start()
		{
			var instance = WebAPIController.Instance;
			instance.OnDBOperatorInitialized += ((sender, dbOperator) =>
			{
				StartCoroutine(dbOperator.SetPlayerScore(100, "XYZ", "PELMEVO", null));
			});
		}
	}
}
