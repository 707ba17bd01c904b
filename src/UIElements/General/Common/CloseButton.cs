/*
 * Exposes a public method that closes the game through the shared utility call.
 */
using UnityEngine;

namespace UIElements.General.Common
{
	public class CloseButton : MonoBehaviour
	{
		public void CloseGame()
		{
			GameBehaviour.Utils.CloseGame();
		}
	}
}
