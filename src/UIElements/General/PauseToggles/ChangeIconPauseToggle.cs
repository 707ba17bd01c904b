/*
 * Adds icon switching to the pause toggle: after the base pause call, the image shows the play
 * icon while the toggle is on and the pause icon while it is off.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UIElements.General.PauseToggles
{
	[RequireComponent(typeof(Toggle))]
	internal class ChangeIconPauseToggle : BasePauseToggle
	{
		[Header("Sprite")] [SerializeField]
		private Image image;

		[Header("Pause Icon")] [SerializeField]
		private Sprite pauseIcon;

		[Header("Play Icon")] [SerializeField]
		private Sprite playIcon;

		protected override void Pause(bool val)
		{
			base.Pause(val);
			image.sprite = val ? playIcon : pauseIcon;
		}
	}
}
