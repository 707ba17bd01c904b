/*
 * Maps input buttons onto the level panel: left and right step to the previous and next level,
 * either main button starts the selected level, and escape closes the panel. Each override calls
 * its base first. The Android and iOS handlers are empty, so those platforms send no input through
 * this class.
 */
using Inputs;
using Inputs.HandlerCheckers;
using UnityEngine;

namespace UIElements.LevelPicker
{
	[RequireComponent(typeof(IsObjectActiveHandlerChecker))]
	[RequireComponent(typeof(LevelPanel))]
	public class LevelPanelInputManager : InputManager
	{
		[SerializeField] private LevelPanel panel;

		protected override void HandleAndroidInput()
		{
		}

		protected override void HandleiOSInput()
		{
		}

		protected override void LeftActionButtonDown()
		{
			base.LeftActionButtonDown();
			panel.Prev();
		}

		protected override void RightActionButtonDown()
		{
			base.RightActionButtonDown();
			panel.Next();
		}

		protected override void MainActionButtonDown()
		{
			base.MainActionButtonDown();
			panel.GoToLevel();
		}

		protected override void SecondMainActionButtonDown()
		{
			base.SecondMainActionButtonDown();
			panel.GoToLevel();
		}

		protected override void EscapeButtonDown()
		{
			base.EscapeButtonDown();
			panel.ExitPanel();
		}
	}
}
