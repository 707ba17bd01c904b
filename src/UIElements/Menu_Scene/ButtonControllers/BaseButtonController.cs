/*
 * Base for menu controllers that own an inspector-set array of level buttons of type T and can be
 * switched on or off through Enable.
 */
using UIElements.Menu_Scene.Buttons;
using UnityEngine;

namespace UIElements.Menu_Scene.ButtonControllers
{
	public abstract class BaseButtonController<T> : MonoBehaviour where T : BaseLevelButton
	{
		[Header("Buttons Parent")] [SerializeField]
		private Transform buttonsParent;

		[Header("Buttons")] [SerializeField] private T[] levelButtons;

		public T[] LevelButtons => levelButtons;

		public abstract void Enable(bool value);
	}
}
