/*
 * At start, reads the current input environment and enables only the button controller that
 * matches it, either touch-based highlighting or pointer-driven reactions, while disabling the
 * other. Both controllers are switched off again when this object is destroyed.
 */
using Global.Environments;
using UnityEngine;

namespace UIElements.Menu_Scene.ButtonControllers
{
	public class ButtonBehaviorPicker : MonoBehaviour
	{
		[Header("Editor Environment")]
		[SerializeField]
		private BehaviorEnvironment editorEnvironment;

		private BehaviorEnvironment currentEnvironment;

		[Header("Behavior Controllers")]
		[SerializeField]
		private HighlightableButtonController touchableEnvironmentController;

		[SerializeField] private OnPointerEnterButtonController pointableEnvironmentController;

		private void Start()
		{
			currentEnvironment = EnvironmentFuncs.GetCurrentEnvironment();

			touchableEnvironmentController.Enable(currentEnvironment == BehaviorEnvironment.Touchable);
			pointableEnvironmentController.Enable(currentEnvironment == BehaviorEnvironment.Pointable);
		}

		private void OnDestroy()
		{
			// The null checks cover controllers that were already destroyed during teardown.
			if (touchableEnvironmentController != null)
			{
				touchableEnvironmentController.Enable(false);
			}

			if (pointableEnvironmentController != null)
			{
				pointableEnvironmentController.Enable(false);
			}
		}
	}
}
