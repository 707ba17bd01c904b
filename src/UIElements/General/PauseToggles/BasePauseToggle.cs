/*
 * Forwards each value change of the attached Toggle to the pause manager. Pause is virtual so that
 * subclasses can add behavior after it.
 */
using GameBehaviour.Pausing;
using UnityEngine;
using UnityEngine.UI;

namespace UIElements.General.PauseToggles
{
	[RequireComponent(typeof(Toggle))]
	internal class BasePauseToggle : MonoBehaviour
	{
		[Header("Toggle")] [SerializeField] private Toggle toggle;

		protected Toggle Toggle => toggle;

		private void Start()
		{
			toggle.onValueChanged.AddListener(Pause);
		}

		protected virtual void Pause(bool val)
		{
			PauserManager.Instance.Pause(val);
		}
	}
}
